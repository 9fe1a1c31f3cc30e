/*
 * Defines the player's state machine and the only transitions it allows. It runs Ready, StartMove,
 * a 0.75 s wait, StartCamera and TapWait in order. After that it loops TapWait, TapMove, Talk and
 * End back to TapWait for each tap. Going from TapWait to TapMove fades the content's icons out
 * and starts the menu event. Leaving Talk fades them in and ends it. Both content calls are
 * skipped when the current content is not an EvlatroContent.
 */
using UnityEngine;


internal class EvlatroPlayerAIModelFsm_RainTrace : AIModelFsm 
{
	/// <summary>
	/// The order must match the stateArray slots, with Max last as the count.
	/// </summary>
	internal enum State
	{
		Ready = 0  ,
		StartMove						,
		StartMoveAfterWaitTime			,
		StartCamera						,
		TapWait							,
		TapMove							,
		Talk							,
		End								,
		Max								,
	};

	/// <summary>
	/// These are the values the states write to TransitionValue, and each is accepted only from the
	/// one state paired with it below.
	/// </summary>
	internal enum Transition
	{
		ReadyEnd = 0,
		StartMoveEnd,
		StartMoveAfterWaitTimeEnd,
		StartCameraEnd,
		TapWaitEnd,
		TapMoveEnd,
		TalkEnd,
	};

		//コールバックメソッド
	protected EvlatroPlayer							player;

	//===========================================
	//コンストラクタ
	//===========================================
	internal EvlatroPlayerAIModelFsm_RainTrace(EvlatroPlayer player)
		: base( 0 )
	{
		this.player = player;
	}

	//===========================================
	//ステートの生成
	//===========================================
	protected override void CreateStateArray()
	{
		//ステートの数だけ確保
		this.stateArray = new AIFsmState[(int)State.Max];

		//個別保存
		stateArray[(int)State.Ready]					= new AIFsmState_EvlatroPlayer_Ready(player);
		stateArray[(int)State.StartMove]				= new AIFsmState_EvlatroPlayer_StartMove(player);
		// A 0.75 s pause after the player reaches the start point, reporting
		// StartMoveAfterWaitTimeEnd.
		stateArray[(int)State.StartMoveAfterWaitTime]	= new AIFsmState_Utility_WaitTime(0.75f, (int)Transition.StartMoveAfterWaitTimeEnd);
		stateArray[(int)State.StartCamera]				= new AIFsmState_EvlatroPlayer_StartCamera(player);
		stateArray[(int)State.TapWait]					= new AIFsmState_EvlatroPlayer_TapWait(player);
		stateArray[(int)State.TapMove]					= new AIFsmState_EvlatroPlayer_TapMove(player);
		stateArray[(int)State.Talk]						= new AIFsmState_EvlatroPlayer_Talk(player);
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
				// Any value other than the one listed leaves the state unchanged, and the same
				// holds for every state below.
				switch ((Transition)transitionValue)
				{
					case Transition.ReadyEnd	:
						TransitionState((int)State.StartMove);
						break;
				}
				break;

			//開始地点に移動
			case State.StartMove		:	
				switch ((Transition)transitionValue)
				{
					case Transition.StartMoveEnd	:
						TransitionState((int)State.StartMoveAfterWaitTime);
						break;
				}
				break;

			//開始地点に移動後の待ち時間
			case State.StartMoveAfterWaitTime	:	
				switch ((Transition)transitionValue)
				{
					case Transition.StartMoveAfterWaitTimeEnd	:		
						TransitionState((int)State.StartCamera);					
						break;
				}
				break;

			//スタートカメラ
			case State.StartCamera		:
				switch ((Transition)transitionValue)
				{
					case Transition.StartCameraEnd:
						TransitionState((int)State.TapWait);
						break;
				}
				break;

			//タップ待ち
			case State.TapWait			:	
				switch ((Transition)transitionValue)
				{
					case Transition.TapWaitEnd	:		
						
						//ペリステリウムコンテンツ取得
						EvlatroContent evlatroContetnt = ContentManager.NowContent as EvlatroContent;
						// The move still starts when the content is not an EvlatroContent. Only
						// the icon and menu calls are skipped.
						if (evlatroContetnt != null)
						{
							//アイコンを非表示に
							evlatroContetnt.FadeOutIcon();
							
							//イベント開始
							evlatroContetnt.menuContent.menu.StartEvent();
						}

						// The icon fade and the menu event start before TapMove's Start runs.
						TransitionState((int)State.TapMove);
						break;
				}
				break;
				
			//住民位置まで移動
			case State.TapMove			:	
				switch ((Transition)transitionValue)
				{
					case Transition.TapMoveEnd	:		TransitionState((int)State.Talk);		break;
				}
				break;

			//住民に対して会話
			case State.Talk				:	
				switch ((Transition)transitionValue)
				{
					case Transition.TalkEnd		:
						
						//ペリステリウムコンテンツ取得
						EvlatroContent evlatroContetnt = ContentManager.NowContent as EvlatroContent;
						if (evlatroContetnt != null)
						{
							//アイコンを表示に
							evlatroContetnt.FadeInIcon();

							//イベント終了
							evlatroContetnt.menuContent.menu.EndEvent();
						}
						// The menu event is ended before entering End, which sends the machine
						// back to TapWait.
						TransitionState((int)State.End);
						break;
				}
				break;

			// End returns to TapWait whatever the transition value is, so a later tap can start
			// the next move and talk.
			case State.End				:	TransitionState((int)State.TapWait);		break;
		}
	}

	//===========================================
	//デバッグ用条件分岐メッセージを返す
	//===========================================
	internal override string DebugLogText()
	{
		string	message = base.DebugLogText();
				// Puts a header naming this state machine above the base debug text.
				message = "--EvlatroPlayerAIModelFsm_RainTrace--\n" + message;
		return message;
	}
};
