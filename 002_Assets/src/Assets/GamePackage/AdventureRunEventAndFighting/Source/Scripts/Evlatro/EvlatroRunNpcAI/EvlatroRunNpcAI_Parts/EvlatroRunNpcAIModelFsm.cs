/*
 * Defines the run NPC's state machine and the only transitions it accepts. Ready waits for the
 * content and the NPC, and Move runs the route from start to end. ResetWaitTime pauses for 0.1 s.
 * End goes straight back to Move, so after its first start the NPC repeats the route with a short
 * pause between runs.
 */
using UnityEngine;


internal class EvlatroRunNpcAIModelFsm_RainTrace : AIModelFsm 
{
	internal enum State
	{
		Ready = 0  ,
		Move						,
		ResetWaitTime				,
		End							,
		Max							,
	};

	internal enum Transition
	{
		ReadyEnd = 0,
		MoveEnd,
		ResetWaitTimeEnd,
	};

		//コールバックメソッド
	protected EvlatroRunNPC						npc;

	//===========================================
	//コンストラクタ
	//===========================================
	internal EvlatroRunNpcAIModelFsm_RainTrace(EvlatroRunNPC npc)
		: base( 0 )
	{
		this.npc = npc;
	}

	//===========================================
	//ステートの生成
	//===========================================
	protected override void CreateStateArray()
	{
		//ステートの数だけ確保
		this.stateArray = new AIFsmState[(int)State.Max];

		//個別保存
		stateArray[(int)State.Ready]					= new AIFsmState_EvlatroRunNpc_Ready(npc);
		stateArray[(int)State.Move]						= new AIFsmState_EvlatroRunNpc_Move(npc);
		// A 0.1 s wait between runs that reports ResetWaitTimeEnd when it finishes.
		stateArray[(int)State.ResetWaitTime]			= new AIFsmState_Utility_WaitTime(0.1f, (int)Transition.ResetWaitTimeEnd);
		stateArray[(int)State.End]						= new AIFsmState_Utility_End();
	}

	//===========================================
	//ステートの遷移先を制限して遷移
	//===========================================
	protected override void TransitionCheck(int currentState, int transitionValue)
	{
		//各状態からの遷移で 転送可能なステートはこの中で制御
		switch((State)currentState)
		{
			//準備完了
			case State.Ready			:
				// Any transition value other than the one listed is ignored, so the current state
				// stays as it is.
				switch ((Transition)transitionValue)
				{
					case Transition.ReadyEnd	:
						TransitionState((int)State.Move);
						break;
				}
				break;

			//ルートの移動
			case State.Move				:
				switch((Transition)transitionValue)
				{
					case Transition.MoveEnd			:
						TransitionState((int)State.ResetWaitTime);
						break;
				}
				break;

			//WaitTimeリセット
			case State.ResetWaitTime:
				switch ((Transition)transitionValue)
				{
					case Transition.ResetWaitTimeEnd:
						TransitionState((int)State.End);
						break;
				}
				break;

			// End moves back to Move whatever the transition value is.
			case State.End			:	TransitionState((int)State.Move);		break;
		}
	}

	//===========================================
	//デバッグ用条件分岐メッセージを返す
	//===========================================
	internal override string DebugLogText()
	{
		string	message = base.DebugLogText();
				// Puts a header naming this state machine above the base debug text.
				message = "--EvlatroRunNpcAIModelFsm_RainTrace--\n" + message;
		return message;
	}
};
