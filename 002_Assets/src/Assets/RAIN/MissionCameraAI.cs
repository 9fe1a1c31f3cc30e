/*
 * Drives the mission camera through a fixed series of phases using a finite state machine.
 * MissionCameraAIController builds the machine, starts it and updates it each AI tick. It also
 * restarts the machine from its first phase whenever MissionCamera.reset is raised. Each state
 * object polls the MissionController and MissionCamera singletons and sets TransitionValue once
 * its condition holds. TransitionCheck then advances Init, StartCameraWait, StartCamera,
 * BattleCamera and EndCamera in that order. EndCamera has no outgoing case, so the machine stays
 * there until a reset.
 */
using UnityEngine;

//カメラのAI
class MissionCameraAIController : AIController
{
	/// <summary>
	/// Null until Initialize runs, and AIUpdate does nothing while it is null.
	/// </summary>
	private MissionCameraAIModelFsm_RainTrace missionCameraAI = null;
	
	internal override void Initialize ()
	{
		missionCameraAI = new MissionCameraAIModelFsm_RainTrace ();
		missionCameraAI.Initialize ();
		missionCameraAI.Start ();
	}

	protected override void AIUpdate (float deltaTime)
	{
		if (missionCameraAI != null) {
			missionCameraAI.Update (deltaTime);
			MissionCamera missionCamera = MissionCamera.Instance;
			// The flag is cleared before the restart so that one request restarts the machine only
			// once. The restart comes after this tick's Update, so the machine runs from Init
			// starting on the next tick.
			if (missionCamera.reset) {
				missionCamera.reset = false;
				missionCameraAI.Reset ();
				missionCameraAI.Start ();
			}
		}
	}

	internal override string DebugLogText ()
	{
		return missionCameraAI.DebugLogText ();
	}
	
}

class MissionCameraAIModelFsm_RainTrace : AIModelFsm
{
	internal enum State
	{
		Init ,		//初期化
		StartCameraWait,		//カメラ開始前まち
		StartCamera , 	//スタートカメラ
		BattleCamera,	//戦闘カメラー
		EndCamera,	//終了カメラ
		Max
	}
	
	internal enum Transition
	{
		/// <summary>
		/// Each transition value equals the integer of the state it ends (InitEnd is 0,
		/// BattleCameraEnd is 3), so a value only advances the machine when it comes from the
		/// current state.
		/// </summary>
		InitEnd = State.Init, //初期化終了
		StartCameraWaitEnd = State.StartCameraWait,	//カメラ開始前まち終了時
		StartCameraEnd = State.StartCamera,	//スタートカメラ完了
		BattleCameraEnd = State.BattleCamera,	//バトルカメラ終了
	}
	
	internal MissionCameraAIModelFsm_RainTrace () : base (0)
	{
	}
	
	protected override void CreateStateArray ()
	{
		// Sized by Max so that each State value indexes its own slot; Max itself gets no state
		// object.
		stateArray = new AIFsmState[(int)MissionCameraAIModelFsm_RainTrace.State.Max];
		stateArray [(int)State.Init] = new AIFsmState_MissionCamera_Init ();
		stateArray [(int)State.StartCameraWait] = new AIFsmState_MissionCamera_StartCameraWait ();
		stateArray [(int)State.StartCamera] = new AIFsmState_MissionCamera_StartCamera ();
		stateArray [(int)State.BattleCamera] = new AIFsmState_MissionCamera_BattleCamera ();
		stateArray [(int)State.EndCamera] = new AIFsmState_MissionCamera_EndCamera ();
	}
	
	/// <summary>
	/// Any value that does not match the current state's own transition is ignored, and EndCamera
	/// falls to the default case, so no transition leaves it.
	/// </summary>
	protected override void TransitionCheck (int currentState, int transitionValue)
	{
		switch ((MissionCameraAIModelFsm_RainTrace.State)currentState) {
			
		case MissionCameraAIModelFsm_RainTrace.State.Init:
			if (transitionValue == (int)MissionCameraAIModelFsm_RainTrace.Transition.InitEnd) {
				TransitionState ((int)MissionCameraAIModelFsm_RainTrace.State.StartCameraWait);
			}
			break;

		case MissionCameraAIModelFsm_RainTrace.State.StartCameraWait:
			if (transitionValue == (int)MissionCameraAIModelFsm_RainTrace.Transition.StartCameraWaitEnd) {
				TransitionState ((int)MissionCameraAIModelFsm_RainTrace.State.StartCamera);
			}
			break;

		case MissionCameraAIModelFsm_RainTrace.State.StartCamera:
			if (transitionValue == (int)MissionCameraAIModelFsm_RainTrace.Transition.StartCameraEnd) {
				TransitionState ((int)MissionCameraAIModelFsm_RainTrace.State.BattleCamera);
			}
			break;

		case MissionCameraAIModelFsm_RainTrace.State.BattleCamera:
			if (transitionValue == (int)MissionCameraAIModelFsm_RainTrace.Transition.BattleCameraEnd) {
				TransitionState ((int)MissionCameraAIModelFsm_RainTrace.State.EndCamera);
			}
			break;
			
		default:
			break;
		}
	}

	internal override string DebugLogText ()
	{
		string tmp = base.DebugLogText ();
		tmp = "--MissionCameraAIModelFsm_RainTrace--\n" + tmp;
		return tmp;
	}
	
}


class AIFsmState_MissionCamera_Init : AIFsmState
{
	internal AIFsmState_MissionCamera_Init () : base ("Init")
	{}
	
	internal override void Update (float deltaTime)
	{
		base.Update (deltaTime);
		MissionController controller = MissionController.Instance;
		// Re-checked every tick, so the camera is initialized only after loading finishes and no
		// event is playing.
		if (controller.everythingsLoaded && !controller.isEventPlaying) {
			
			MissionCamera missionCamera = MissionCamera.Instance;
			
			missionCamera.Init ();
			
			TransitionValue = ((int)MissionCameraAIModelFsm_RainTrace.Transition.InitEnd);
		}
	}
	
}

class AIFsmState_MissionCamera_StartCameraWait : AIFsmState
{
	internal AIFsmState_MissionCamera_StartCameraWait () : base ("StartCameraWait")
	{}
	
	internal override void Update (float deltaTime)
	{
		base.Update (deltaTime);
		const float missionBaseScreenWaitTime = 2f;
		// Needs both at least 2 seconds spent in this state and a completed fade-in. If 2 seconds
		// pass while the screen is still fading, the state keeps waiting.
		if (ElapsedTime >= missionBaseScreenWaitTime) {
			MissionController missionController = MissionController.Instance;
			if (missionController.screen.IsFadeIn () && missionController.screen.IsFadeInEnd ()) {
				TransitionValue = ((int)MissionCameraAIModelFsm_RainTrace.Transition.StartCameraWaitEnd);
			}
		}
	}
	
}

class AIFsmState_MissionCamera_StartCamera : AIFsmState
{
	internal AIFsmState_MissionCamera_StartCamera () : base ("StartCamera")
	{}
	
	internal override void Start ()
	{
		base.Start ();
		MissionCamera missionCamera = MissionCamera.Instance;
		
		missionCamera.StartCamera ();
	}
	
	internal override void Update (float deltaTime)
	{
		base.Update (deltaTime);
		MissionController controller = MissionController.Instance;
		MissionCamera missionCamera = MissionCamera.Instance;
		// Leaves the start shot early if the opening battle begins before the camera reports that
		// its start sequence has ended.
		if (controller.openingBattle || missionCamera.IsEndStartCamera ()) {
			TransitionValue = ((int)MissionCameraAIModelFsm_RainTrace.Transition.StartCameraEnd);
		}
	}
}

class AIFsmState_MissionCamera_BattleCamera : AIFsmState
{
	/// <summary>
	/// Latches to true on the first tick that inBattle is seen, so the end check cannot fire before
	/// any battle has begun.
	/// </summary>
	bool isInBattle = false;		//どっかのおとこがバトルに入ったか

	internal AIFsmState_MissionCamera_BattleCamera () : base ("BattleCamera")
	{
	}

	internal override void Init ()
	{
		base.Init ();
		isInBattle = false;
	}

	internal override void Start ()
	{
		base.Start ();
		MissionCamera missionCamera = MissionCamera.Instance;
		missionCamera.currentState = MissionCamera.CameraState.Target;
		
		MissionController missonController = MissionController.Instance;

		// Auto camera is only switched on here, and only when an opening raid battle is flagged on
		// entry.
		if(missonController.openingRaidBattle){
			missionCamera.autoCamereaOn = true;
		}
	}
	
	internal override void Update (float deltaTime)
	{
		base.Update (deltaTime);
		MissionController missionController = MissionController.Instance;

		if (!isInBattle) {
			if (missionController.inBattle) {
				isInBattle = true;
			
			}	
		} else {
			// Both flags must be false. A battle that has ended while openingRaidBattle is still
			// set keeps the camera in this state.
			if (missionController.openingRaidBattle == false && missionController.inBattle == false) {
				TransitionValue = ((int)MissionCameraAIModelFsm_RainTrace.Transition.BattleCameraEnd);
			}
		}
	}
}

class AIFsmState_MissionCamera_EndCamera : AIFsmState
{
	internal AIFsmState_MissionCamera_EndCamera () : base ("EndCamera")
	{}
	
	internal override void Start ()
	{
		base.Start ();
		
		MissionController controller = MissionController.Instance;

		// When CheckPlayersLife returns true outside an opening raid battle, this returns early
		// and the camera keeps its current state instead of switching to End.
		if(controller.CheckPlayersLife() && !controller.openingRaidBattle){
			return;
		}

		MissionCamera missionCamera = MissionCamera.Instance;
		
		missionCamera.currentState = MissionCamera.CameraState.End;
	}
}
