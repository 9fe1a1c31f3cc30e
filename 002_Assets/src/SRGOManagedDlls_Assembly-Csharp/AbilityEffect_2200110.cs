/*
 * Runs an enemy guard ability as a two-state machine that ProcessUpdate advances each frame.
 * ProcessStart requests the Ability3 animation and turns off facing the target. Once the animation
 * passes frame 23, a Guard buff is attached to the user itself and its guard stance starts. The
 * process then ends 0.8 seconds into WaitEnd. AbilityEffect_2200120 inherits all of this
 * unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ガード態勢
/// </summary>
internal class AbilityEffect_2200110 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		GuardBuff = 0,
		WaitEnd = 1,
	}

	// 使用アニメーションID
	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability3;
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AbilityEffect_2200110() : base()
	{
	}
	/// <summary>
	// リソースロード
	/// </summary>
	/// <returns>ロード完了</returns>
	protected override IEnumerator LoadResources()
	{
		// 基底クラスから実装されてくる場合があるので、何もしない場合でも return true をしておく
		yield return true;
	}

	/// <summary>
	/// リソースリリース
	/// </summary>
	protected override void ReleaseResources()
	{
	}
	/// <summary>
	/// 処理開始
	/// </summary>
	protected override void ProcessStart()
	{
		EnemyCommonData User = this.User as EnemyCommonData;
		User.RequestPlayAnimation(this.AnimationId);

		// ターゲットを向かない

		IsTargetLook = false;

		// ひとまず開始ステートに設定
		ProcessState = (int)State.GuardBuff;
	}
	/// <summary>
	/// 処理終了
	/// </summary>
	protected override void ProcessEnd()
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected override void ProcessUpdate()
	{
		bool isPlaying = true;

		var enemy = this.User as EnemyCommonData;
		// This runs before the switch, so if Ability3 stops early the GuardBuff step is skipped
		// for good and only the 0.8 second wait in WaitEnd remains.
		if(enemy.IsCurrentAnimation(AnimationId) != isPlaying)
		{
			ProcessState = (int)State.WaitEnd;
		}
		// 処理ステート
		switch( (State) ProcessState )
		{
			// プレイヤーバフ
			case State.GuardBuff:
				if( enemy.IsPassedCurrentAnimationFrame(23) )
				{
					// This fires only once, because the state leaves GuardBuff in the same step.
					EffectOnTarget( new EffectParam( EffectType.None, SubEffectType.BuffAttach, EffectTargetType.Self, BattleBuffType.Guard ) );
					enemy.StartGuardStance();
					ProcessState = (int)State.WaitEnd;
				}
				break;
			// 終了
			case State.WaitEnd:
				if( this.ProcessStateElapsedTime >= 0.8f )
				{
					this.SetProcessEnd();
				}
				break;
		}
	}
}
