/*
 * Drives an EvlatroNpcLookAtPlayerInRange NPC through a fixed state machine. The controller builds
 * the FSM in Initialize, starts it, and forwards each AIUpdate tick to it. The FSM runs Ready,
 * then a 0.1 wait, then SetStartPos, and after that cycles through LookAtPlayerWait, LookAtPlayer
 * and End. Each state instance is created once in CreateStateArray and kept for the FSM's
 * lifetime. States report progress through transition codes, and TransitionCheck maps each code to
 * the next state.
 */
using UnityEngine;


/// <summary>
/// Evlatroの見えたら見るNPCModel
/// </summary>
class EvlatroLookAtNpcAIController : AIController
{
	/// <summary>
	/// ヘッドを見る犬
	/// </summary>
	private EvlatroNpcLookAtPlayerInRange npc;
	
	/// <summary>
	/// AI
	/// </summary>
	private EvlatroLookAtNpcAIModelFsm_RainTrace npcAI;
	
	/// <summary>
	/// Only stores the NPC. The FSM is not built until Initialize runs.
	/// </summary>
	internal EvlatroLookAtNpcAIController(EvlatroNpcLookAtPlayerInRange npc) {
		this.npc = npc;
	}

	internal EvlatroNpcLookAtPlayerInRange Npc { get {return npc;} }
	
	/// <summary>
	/// 初期化
	/// </summary>
	internal override void Initialize() {
		// AI作成
		this.npcAI = new EvlatroLookAtNpcAIModelFsm_RainTrace(this.npc);
		// The FSM is initialized and started here. The controller's Initialize must therefore run
		// before its first AIUpdate for the NPC to act.
		this.npcAI.Initialize();
		this.npcAI.Start();
	}
	
	/// <summary>
	/// ヘッドを見る雑魚AI更新
	/// </summary>
	/// <param name="deltaTime"></param>
	protected override void AIUpdate(float deltaTime) {
		// Ignores ticks that arrive before Initialize has created the FSM.
		if(npcAI != null) {
			npcAI.Update(deltaTime);
		}
	}

	internal override string DebugLogText() {
		return npcAI.DebugLogText();
	}
}

/// <summary>
/// Evlatroの見えたら見るNPCのAIステート
/// </summary>
class EvlatroLookAtNpcAIModelFsm_RainTrace : AIModelFsm
{
	/// <summary>
	/// ステート
	/// </summary>
	internal enum State {
		Ready,
		StartWaitTime,
		SetStartPos,
		LookAtPlayerWait,
		LookAtPlayer,
		End,
		
		Max,
	}
	
	/// <summary>
	/// These are the int codes the states report. TransitionCheck compares them by value, so each
	/// code must match what the corresponding state sets.
	/// </summary>
	internal enum Transition {
		ReadyEnd,
		StartWaitTimeEnd,
		SetStartPosEnd,
		LookAtPlayerWaitEnd,
		LookAtPlayerEnd,
	}
	
	/// <summary>
	/// ヘッドを見る犬
	/// </summary>
	protected EvlatroNpcLookAtPlayerInRange npc;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="npc"></param>
	internal EvlatroLookAtNpcAIModelFsm_RainTrace(EvlatroNpcLookAtPlayerInRange npc)
	: base((int)State.Ready)
	{
		this.npc = npc;
	}
	
	/// <summary>
	/// ステート配列を作る
	/// </summary>
	protected override void CreateStateArray() {
		// Max sets the array length, so each real State value is a valid index. A State added
		// before Max needs its own entry here, or that slot stays null.
		stateArray = new AIFsmState[(int)State.Max];
		
		stateArray[(int)State.Ready] = new AIFsmState_EvlatroLookAtNpc_Ready(npc);
		
		// Built with a time value of 0.1 and the StartWaitTimeEnd code. That code is what
		// TransitionCheck expects from this state before it moves on to SetStartPos.
		stateArray[(int)State.StartWaitTime] = new AIFsmState_Utility_WaitTime(0.1f, (int)Transition.StartWaitTimeEnd);
		
		stateArray[(int)State.SetStartPos] = new AIFsmState_EvlatroLookAtNpc_SetStartPos(npc);
		
		stateArray[(int)State.LookAtPlayerWait] = new AIFsmState_EvlatroLookAtNpc_LookAtPlayerWait(npc);

		stateArray[(int)State.LookAtPlayer] = new AIFsmState_EvlatroLookAtNpc_LookAtPlayer(npc);

		stateArray[(int)State.End] = new AIFsmState_Utility_End();
	}
	
	/// <summary>
	/// Each state advances only on its own matching transition code. Any other code leaves the
	/// current state unchanged.
	/// </summary>
	protected override void TransitionCheck(int currentState, int transitionValue) {
		switch((State)currentState) {
		case State.Ready:
			{
				if(transitionValue == (int)Transition.ReadyEnd) {
					TransitionState((int)State.StartWaitTime);
				}
				break;
			}
		case State.StartWaitTime:
			{
				if(transitionValue == (int)Transition.StartWaitTimeEnd) {
					TransitionState((int)State.SetStartPos);
				}
				break;
			}
		case State.SetStartPos:
			{
				if(transitionValue == (int)Transition.SetStartPosEnd) {
					TransitionState((int)State.LookAtPlayerWait);
				}
				break;
			}
		case State.LookAtPlayerWait:
			{
				if(transitionValue == (int)Transition.LookAtPlayerWaitEnd) {
					TransitionState((int)State.LookAtPlayer);
				}
				break;
			}
		case State.LookAtPlayer:
			{
				if(transitionValue == (int)Transition.LookAtPlayerEnd) {
					TransitionState((int)State.End);
				}
				break;
			}
		case State.End:
			{
				// End ignores the code and goes back to LookAtPlayerWait. After the first pass the
				// FSM cycles LookAtPlayerWait, LookAtPlayer, End indefinitely, and Ready,
				// StartWaitTime and SetStartPos run only once.
				TransitionState((int)State.LookAtPlayerWait);
				break;
			}
		}
	}

	internal override string DebugLogText() {
		string log = base.DebugLogText();
		// Puts the class name in front of the base log so this FSM's section can be found in
		// combined debug output.
		log = "--EvlatroLookAtNpcAIModelFsm_RainTrace--\n" + log;
		return log;
	}
}
