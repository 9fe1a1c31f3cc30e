/*
 * Runs one look-at-player pass for an NPC, moving through steps. Start stops the cancel tween,
 * starts the look tween and plays an effect. Update then goes through Look, CheckRange, EndLook
 * and End. Look waits for the look-loop animation tag. CheckRange waits for npc.CheckRange() to
 * return true. EndLook turns the model back, and End reports LoohAtPlayerEnd.
 */
using UnityEngine;

internal class AIFsmState_EvlatroLookAtNpc_LookAtPlayer : AIFsmState 
{
	/// <summary>
	/// Step.None is the value between Init and Start. Update has no case for it, so nothing happens
	/// until Start sets Look.
	/// </summary>
	enum Step
	{
		None = 0  ,
		Look,
		CheckRange,
		EndLook,
		End,
	};

		//コールバックメソッド
	EvlatroNpcLookAtPlayerInRange		npc;
	Step									step;

	//===========================================
	//コンストラクタ
	//===========================================
	internal AIFsmState_EvlatroLookAtNpc_LookAtPlayer(EvlatroNpcLookAtPlayerInRange npc)
		: base( "LookAtPlayer" )
	{
		this.npc = npc;
	}

	//===========================================
	//開始処理
	//===========================================
	internal override void Init()
	{
		//基本クラスの処理
		base.Init();
		//初期化
		this.step	=	Step.None;
	}

	//===========================================
	//開始処理
	//===========================================
	internal override void Start() 
	{
		//基本クラスの処理
		base.Start();

		//アニメーションを止める
		npc.lookCancelTween.Stop();

		//見る処理
		npc.lookTween.StartITween();
		// The effect plays once per Start, together with the look tween.
		npc.PlayEffectHart();

		//見つめ始めステップに変更
		this.step = Step.Look;
	}

	//===========================================
	//更新処理
	//===========================================
	internal override void Update( float deltaTime ) 
	{
		//基本クラスの処理
		base.Update( deltaTime );

		switch (step)
		{
			//見つめ始め終了待ち
			case Step.Look:
				// The step advances only after the animator is in a state tagged with the
				// look-loop tag, so the opening look animation is never cut short by the range
				// check.
				if (npc.CheckAnimationStateTag(EvlatroNpcLookAtPlayerInRange.sStateTag_LookLoop))
				{
					step = Step.CheckRange;
				}
				break;

			//プレイヤーとの距離をチェック
			case Step.CheckRange:
				if (npc.CheckRange())
				{
					//見る処理を止める
					step = Step.EndLook;
				}
				break;

			//見つめ終了
			case Step.EndLook:
				
				//モデセット
				npc.lookTween.Stop();

				//見るのをやめる処理開始
				npc.lookCancelTween._from = npc.transform.localEulerAngles;
				// The return tween starts from wherever the look tween left the model. Its end
				// angles are set by the SetStartPos state to the start waypoint's local Euler
				// angles.
				npc.lookCancelTween.StartITween();

				//終了ステップ
				step = Step.End;
				break;

			//終了
			case Step.End:
				//終了
				TransitionValue = (int)EvlatroNpcLookAtPlayerInRange.Transition.LoohAtPlayerEnd;
				// Step never leaves End, so this value is written again on every Update until the
				// state machine leaves this state.
				break;
		}
	}

	//===========================================
	//条件分岐メッセージを返す
	//===========================================
	internal override string DebugLogText()
	{
		string	message = base.DebugLogText();
				message += "Step = "+step+"\n";
		return message;
	}
};
