/*
 * Walks a home-screen character along waypoint paths through a looping state machine.
 * HomeMoogleAIController builds, initializes and starts the FSM in Initialize and forwards
 * AIUpdate ticks to it. The FSM first places the character at the waypoint named "Start". It then
 * loops: wait, walk to a random waypoint, pass through End, and wait again. The Init and Move
 * states both act on the shared moogle object and its pathManager. Move can remove waypoints from
 * that path manager when visitors are shown.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Homeのモグラル人Model
/// </summary>
class HomeMoogleAIController : AIController
{
	/// <summary>
	/// モグラル人
	/// </summary>
	private HomeContentMoogle moogle;

	/// <summary>
	/// AI
	/// </summary>
	private HomeMoogleAIModelFsm_RainTrace moogleAI;

	internal HomeMoogleAIController(HomeContentMoogle moogle) {
		this.moogle = moogle;
	}
	
	internal HomeContentMoogle Moogle { get {return moogle;} }
	
	/// <summary>
	/// 初期化
	/// </summary>
	internal override void Initialize() {
		// AI作成
		this.moogleAI = new HomeMoogleAIModelFsm_RainTrace(this.moogle);
		this.moogleAI.Initialize();
		this.moogleAI.Start();
	}
	
	/// <summary>
	/// モグラル人AI更新
	/// </summary>
	/// <param name="deltaTime"></param>
	protected override void AIUpdate(float deltaTime) {
		if(moogleAI != null) {
			moogleAI.Update(deltaTime);
		}
	}

	internal override string DebugLogText() {
		// Returns null before Initialize has run, rather than touching a missing FSM.
		if(moogleAI != null) {
			return moogleAI.DebugLogText();
		}
		
		return null;
	}
}

/// <summary>
/// モグラルキャラAIステート
/// </summary>
class HomeMoogleAIModelFsm_RainTrace : AIModelFsm
{
	/// <summary>
	/// ステート
	/// </summary>
	internal enum State {
		Init,
		MoveWaitTime,
		Move,
		End,
		
		Max,
	}
	
	internal enum Transition {
		InitEnd,
		MoveWaitTimeEnd,
		MoveEnd,
	}
	
	/// <summary>
	/// モグラル人
	/// </summary>
	protected HomeContentMoogle moogle;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="moogle"></param>
	internal HomeMoogleAIModelFsm_RainTrace(HomeContentMoogle moogle)
	: base((int)State.Init)
	{
		this.moogle = moogle;
	}
	
	/// <summary>
	/// ステート配列を作る
	/// </summary>
	protected override void CreateStateArray() {
		// Max sets the array length, so each real State value indexes its state instance here.
		stateArray = new AIFsmState[(int)State.Max];
		
		// ステートManagerのステートインスタンスを生成する
		stateArray[(int)State.Init] = new AIFsmState_HomeMoogle_Init(moogle);
		
		// 5 is the time value passed to the shared wait state. When the wait finishes, the state
		// reports MoveWaitTimeEnd.
		stateArray[(int)State.MoveWaitTime] = new AIFsmState_Utility_WaitTime(5, (int)Transition.MoveWaitTimeEnd);
		
		stateArray[(int)State.Move] = new AIFsmState_HomeMoogle_Move(moogle);
		
		stateArray[(int)State.End] = new AIFsmState_Utility_End();
	}
	
	/// <summary>
	/// Transitions fire only on the expected code. End returns to MoveWaitTime whatever the code,
	/// so Init runs once and the wait-then-move cycle repeats.
	/// </summary>
	protected override void TransitionCheck(int currentState, int transitionValue) {
		switch((State)currentState) {
		case State.Init:
			{
				if(transitionValue == (int)Transition.InitEnd) {
					TransitionState((int)State.MoveWaitTime);
				}
				break;
			}
		case State.MoveWaitTime:
			{
				if(transitionValue == (int)Transition.MoveWaitTimeEnd) {
					TransitionState((int)State.Move);
				}
				break;
			}
		case State.Move:
			{
				if(transitionValue == (int)Transition.MoveEnd) {
					TransitionState((int)State.End);
				}
				break;
			}
		case State.End:
			{
				TransitionState((int)State.MoveWaitTime);
				break;
			}
		}
	}

	internal override string DebugLogText() {
		string log = base.DebugLogText();
		log = "--HomeMoogleAIModelFsm_RainTrace--\n" + log;
		return log;
	}
}

/// <summary>
/// モグラル人のAI初期化ステート
/// </summary>
class AIFsmState_HomeMoogle_Init : AIFsmState
{
	/// <summary>
	/// モグラル人
	/// </summary>
	private HomeContentMoogle moogle;
	
	internal AIFsmState_HomeMoogle_Init(HomeContentMoogle moogle)
	: base("Init")
	{
		this.moogle = moogle;
	}

	/// <summary>
	/// Does all its work on its first Update, then reports 0. That value equals Transition.InitEnd,
	/// so the FSM moves straight on to MoveWaitTime. If no waypoint named Start exists, the
	/// position is left as it was.
	/// </summary>
	internal override void Update(float deltaTime) {
		base.Update(deltaTime);
		
		// 開始位置を設定
		WayPoint initWayPoint = this.moogle.pathManager.GetWayPointFromName("Start");
		if(initWayPoint != null) {
			// Lifts the character 0.05 above the waypoint. For example, a waypoint at y = 1 puts
			// the character at y = 1.05.
			this.moogle.transform.position = initWayPoint.transform.position + new Vector3(0, 0.05f, 0);
		}

		TransitionValue = 0;
	}
}

/// <summary>
/// モグラル人のAI移動ステート
/// </summary>
class AIFsmState_HomeMoogle_Move : AIFsmState
{
	/// <summary>
	/// 手順
	/// </summary>
	private enum Step {
		None,
		Move,
		End,
	}

	/// <summary>
	/// モグラル人
	/// </summary>
	private HomeContentMoogle moogle;

	/// <summary>
	/// 現在の手順
	/// </summary>
	private Step step;

	/// <summary>
	/// 加速タイマー
	/// </summary>
	private float accelTimer;

	internal AIFsmState_HomeMoogle_Move(HomeContentMoogle moogle)
		: base("Move") {
		this.moogle = moogle;
	}

	/// <summary>
	/// Clears the step and the acceleration timer, so each Init starts the speed ramp from zero.
	/// </summary>
	internal override void Init() {
		base.Init();
		step = Step.None;
		accelTimer = 0.0f;
	}
	
	/// <summary>
	/// When the current content is a HomeContent with at least one visitor, every waypoint whose
	/// name lacks "Friend" is removed from the shared path manager. A random waypoint is then
	/// chosen as the destination, and the step switches to Move.
	/// </summary>
	internal override void Start() {
		base.Start();
		
		// 現在表示しているビジターがいるなら
		HomeContent homeContent = ContentManager.NowContent as HomeContent;
		if(homeContent != null 
		&& homeContent.visitors != null && homeContent.visitors.Count > 0) {
			// 「Friend」名前の付くパス以外削除する
			List<WayPoint> deleteList = moogle.pathManager.GetWayPointListFromNameNotContain("Friend");
			if(deleteList != null) {
				foreach(WayPoint waypoint in deleteList) {
					moogle.pathManager.RemoveWayPoint(waypoint);
				}
			}
		}

		moogle.pathManager.MoveInit(moogle.pathManager.GetRandomWayPoint(),false);
		
		step = Step.Move;
	}

	internal override void Update(float deltaTime) {
		base.Update(deltaTime);
		
		// A null moogle forces the End step, so the state reports MoveEnd instead of dereferencing
		// it.
		if(this.moogle == null) {
			step = Step.End;
		}
		
		switch(step) {
		case Step.Move:
			{
				float dist = moogle.pathManager.GetMoveNextPosDistance();
				accelTimer += deltaTime;
				// lerp ramps linearly from 0 to 1 over the first second spent moving. After 0.25
				// seconds it is 0.25, and after 1.5 seconds it is clamped to 1.
				float lerp = accelTimer / 1.0f;
				if(lerp >= 1.0f) {
					lerp = 1.0f;
				}
				// The hit range narrows as the character nears the next point. It is 1.0 when
				// farther than 1.0, 0.5 within 1.0, and 0.1 within 0.5. For example, a distance of
				// 0.7 gives 0.5.
				float wayPointHitRange = 1.0f;
				if(dist <= 1.0f) {
					wayPointHitRange = 0.5f;
					if(dist <= 0.5f) {
						wayPointHitRange = 0.1f;
					}
				}
				moogle.pathManager.MoveUpdate(lerp, wayPointHitRange, 2.0f, 0.2f, deltaTime);
				if (moogle.pathManager.IsMoveEnd()) {
					step = Step.End;
				}
				break;
			}
		case Step.End:
			{
				// Keeps reporting MoveEnd on every Update until the FSM leaves this state.
				TransitionValue = (int)HomeMoogleAIModelFsm_RainTrace.Transition.MoveEnd;
				break;
			}
		}
	}
	
	internal override string DebugLogText() {
		string log = base.DebugLogText();
		log += "Step = " + step + "\n";
		
		// Path details are only added to the log while the character is moving.
		if(step == Step.Move) {
			log += moogle.pathManager.MoveDebugLogText();
		}
		
		return log;
	}
}
