/*
 * Drives the raid-mission camera with a finite state machine that runs Init, StartCamera,
 * StartFollowCamera, a one-second wait, BattleCamera and EndCamera in that order.
 * RaidMissionCameraAIController creates and starts the machine and updates it every AI tick. When
 * MissionCamera.reset is raised, the controller clears the flag first and then restarts the
 * machine from Init. Each state polls MissionController flags such as raidMission,
 * openingRaidBattle, goSign and inBattle and sets TransitionValue when ready. TransitionCheck
 * advances only when the value matches the current state's own transition, and EndCamera has none.
 */
using UnityEngine;

//カメラのAI(ミッション用)
class RaidMissionCameraAIController : AIController
{
	private RaidMissionCameraAIModelFsm_RainTrace raidMissionCameraAI = null;
	
	internal override void Initialize ()
	{
		raidMissionCameraAI = new RaidMissionCameraAIModelFsm_RainTrace ();
		raidMissionCameraAI.Initialize ();
		raidMissionCameraAI.Start ();
	}

	protected override void AIUpdate (float deltaTime)
	{
		raidMissionCameraAI.Update (deltaTime);
		MissionCamera missionCamera = MissionCamera.Instance;
		if (missionCamera.reset) {
			missionCamera.reset = false;
			raidMissionCameraAI.Reset ();
			raidMissionCameraAI.Start ();
		}
	}

	internal override string DebugLogText ()
	{
		return raidMissionCameraAI.DebugLogText ();
	}
	
}

class RaidMissionCameraAIModelFsm_RainTrace : AIModelFsm
{
	internal enum State
	{
		Init,	//初期化
		StartCamera,	//スタートカメラ

		StartFollowCamera,	//追いカメラへ
		StartAfterWaitTime,	//待ち時間
		BattleCamera,	//戦闘カメラ
		EndCamera,	//終了カメラ


		Max
	}
	
	internal enum Transition
	{
		/// <summary>
		/// Transition values equal the integer of the state they end, so StartAfterWaitTimeEnd is
		/// 3, matching the wait state's index.
		/// </summary>
		InitEnd = State.Init,						//初期化終了
		StartCameraEnd = State.StartCamera,			//スタートカメラ終了

		StartFollowCameraEnd = State.StartFollowCamera,				//追いカメラ終了
		StartAfterWaitTimeEnd = State.StartAfterWaitTime,			//開幕待ち時間終了
		BattleCameraEnd = State.BattleCamera,		//戦闘カメラ
	}

	internal RaidMissionCameraAIModelFsm_RainTrace () : base (0)
	{
	}
	
	protected override void CreateStateArray ()
	{
		stateArray = new AIFsmState[(int)State.Max];
		stateArray [(int)State.Init] = new AIFsmState_RaidMissionCamera_Init ();
		stateArray [(int)State.StartCamera] = new AIFsmState_RaidMissionCamera_StartCamera ();

		stateArray [(int)State.StartFollowCamera] = new AIFsmState_RaidMissionCamera_StartFollowCamera ();
		// Built with 1 second and the StartAfterWaitTimeEnd value, which is the only value
		// TransitionCheck accepts to move this slot on to BattleCamera.
		stateArray [(int)State.StartAfterWaitTime] = new AIFsmState_Utility_WaitTime (1f, (int)RaidMissionCameraAIModelFsm_RainTrace.Transition.StartAfterWaitTimeEnd);
		stateArray [(int)State.BattleCamera] = new AIFsmState_RaidMissionCamera_BattleCamera ();
		stateArray [(int)State.EndCamera] = new AIFsmState_RaidMissionCamera_EndCamera ();
	}
	
	protected override void TransitionCheck (int currentState, int transitionValue)
	{
		switch ((State)currentState) {
			
		case State.Init:
			if (transitionValue == (int)Transition.InitEnd) {
				TransitionState ((int)State.StartCamera);
			}
			break;

		case State.StartCamera:
			if (transitionValue == (int)Transition.StartCameraEnd) {
				TransitionState ((int)State.StartFollowCamera);
			}
			break;

		case State.StartFollowCamera:
			if (transitionValue == (int)Transition.StartFollowCameraEnd) {
				TransitionState ((int)State.StartAfterWaitTime);
			}
			break;

		case State.StartAfterWaitTime:
			if (transitionValue == (int)Transition.StartAfterWaitTimeEnd) {
				TransitionState ((int)State.BattleCamera);
			}
			break;

		case State.BattleCamera:
			if (transitionValue == (int)Transition.BattleCameraEnd) {
				TransitionState ((int)State.EndCamera);
			}
			break;
						
		default:
			break;
		}
	}

	internal override string DebugLogText ()
	{
		string tmp = base.DebugLogText ();
		tmp = "--RaidMissionCameraAIModelFsm_RainTrace--\n" + tmp;
		return tmp;
	}
	
}


class AIFsmState_RaidMissionCamera_Init : AIFsmState
{
	internal AIFsmState_RaidMissionCamera_Init () : base ("Init")
	{}
	
	internal override void Update (float deltaTime)
	{
		base.Update (deltaTime);
		MissionController controller = MissionController.Instance;
		// The camera is initialized only once loading has finished and no event is playing; until
		// then this re-checks every tick.
		if (controller.everythingsLoaded && !controller.isEventPlaying) {
			MissionCamera missionCamera = MissionCamera.Instance;
			
			missionCamera.Init ();
			
			TransitionValue = ((int)RaidMissionCameraAIModelFsm_RainTrace.Transition.InitEnd);
		}
	}
}

class AIFsmState_RaidMissionCamera_StartCamera : AIFsmState
{
	internal AIFsmState_RaidMissionCamera_StartCamera () : base ("StartCamera")
	{}
	
	internal override void Start ()
	{
		base.Start ();
		MissionCamera missionCamera = MissionCamera.Instance;
		
		missionCamera.RaidStartCamera ();
		missionCamera.currentState = MissionCamera.CameraState.Target;
	}
	
	internal override void Update (float deltaTime)
	{
		base.Update (deltaTime);
		MissionController controller = MissionController.Instance;

		// && binds tighter than ||, so the start shot ends on an opening raid battle in a raid
		// mission, on goSign, or on inBattle.
		if(controller.raidMission && controller.openingRaidBattle || controller.goSign  || controller.inBattle){
			TransitionValue = ((int)RaidMissionCameraAIModelFsm_RainTrace.Transition.StartCameraEnd);
		}
	}
}

class AIFsmState_RaidMissionCamera_StartFollowCamera : AIFsmState
{
	internal AIFsmState_RaidMissionCamera_StartFollowCamera () : base ("StartFollowCamera")
	{}
	
	internal override void Start ()
	{
		base.Start ();
		MissionCamera missionCamera = MissionCamera.Instance;
		//		天井に上がり終わったらプレイヤーに寄っていく
		missionCamera.currentState = MissionCamera.CameraState.Target;
	}
	
	internal override void Update (float deltaTime)
	{
		base.Update (deltaTime);
		MissionController controller = MissionController.Instance;
		//ガイド中は無視
		if(controller.openingRaidBattle && !controller.goSign){
			return;
		}

		if(controller.inBattle){
			TransitionValue = ((int)RaidMissionCameraAIModelFsm_RainTrace.Transition.StartFollowCameraEnd);
		}
	}
}

class AIFsmState_RaidMissionCamera_BattleCamera : AIFsmState
{
	/// <summary>
	/// Latches to true on the first tick that inBattle is seen, so the end check cannot fire before
	/// any battle has begun.
	/// </summary>
	bool isInBattle = false;		//どっかのおとこがバトルに入ったか
	
	internal AIFsmState_RaidMissionCamera_BattleCamera () : base ("BattleCamera")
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
			// Both flags must be false, so an ended battle with openingRaidBattle still set keeps
			// this state.
			if (missionController.openingRaidBattle == false && missionController.inBattle == false) {
				TransitionValue = ((int)RaidMissionCameraAIModelFsm_RainTrace.Transition.BattleCameraEnd);
			}
		}
	}
}

class AIFsmState_RaidMissionCamera_EndCamera : AIFsmState
{
	internal AIFsmState_RaidMissionCamera_EndCamera () : base ("EndCamera")
	{}
	
	internal override void Start ()
	{
		base.Start ();
		
		MissionController controller = MissionController.Instance;
		
		// When CheckPlayersLife returns true outside an opening raid battle, no message is shown
		// and the camera keeps its current state.
		if(controller.CheckPlayersLife() && !controller.openingRaidBattle)return;

		RaidMissionTimeoutMonitor timeoutMonitor = controller.GetComponent<RaidMissionTimeoutMonitor> ();	//タイマー取得
		// Messages appear only when TimeLeft is below -1. Otherwise the camera switches to End
		// without one.
		if(timeoutMonitor.TimeLeft < -1)	//-1は0秒より前
		{
			//途中で死んだ場合はコンプリートしない
			var eparam = RaidMissionController.Instance.raid_enemy_paramerter_data;
			// An exception_camera value of 2 selects the wave victory message; any other value
			// shows the completion message.
			if(eparam.exception_camera != 2)
			{
				controller.ShowCompleteMessage();	//コンプリートメッセージ
			}
			else
			{
				controller.ShowWaveVictoryMessage();	//ウェーブ勝利メッセージ
			}
		}

		MissionCamera missionCamera = MissionCamera.Instance;
		
		missionCamera.currentState = MissionCamera.CameraState.End;
	}
}
