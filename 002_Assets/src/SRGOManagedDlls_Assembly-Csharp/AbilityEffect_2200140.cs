/*
 * Runs an enemy melee strike on the NormalAttack animation as a two-state machine. ProcessStart
 * requests the animation, sets the Attack state and plays a sound effect and a random NPC voice.
 * ProcessUpdate then turns the user toward the target until frame 25 and deals physical damage
 * once at frame 27. The process ends as soon as the animation is no longer current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 盾攻撃
/// </summary>
internal class AbilityEffect_2200140 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Attack = 0,
		WaitEnd = 1,
	}

	// 使用アニメーションID
	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.NormalAttack;
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AbilityEffect_2200140() : base()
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

		// ひとまず開始ステートに設定
		ProcessState = (int)State.Attack;

		SoundUtility.PlaySE( User.gameObject, "COMBAT_E_BHEI_SHLD1_ATTACK" );
		SoundUtility.PlayRandomNpcVoice( "MILITES_SOLDER_ATTACK" );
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

		var chara = this.User as EnemyCommonData;
		
		// アタックアニメは彼女の方向を向きながら行います。
		// 振りが大きいので、明らかに気の向きが変わってる状態を避けるため、
		if( chara.IsCurrentAnimation(AnimationId) == isPlaying )
		{
			// 発射フレームの前までは向く
			if(!chara.IsPassedCurrentAnimationFrame(25))
			{
				IsTargetLook = true;	
			}
			else
			{
				IsTargetLook = false;
			}
		}

		// If NormalAttack ends or is replaced before frame 27, this jumps straight to WaitEnd and
		// no damage is dealt. WaitEnd then ends the process on the same update, because its
		// condition is this same test.
		if(chara.IsCurrentAnimation(AnimationId) != isPlaying)
		{
			ProcessState = (int)State.WaitEnd;
			IsTargetLook = false;
		}
		// 処理ステート
		switch( (State) ProcessState )
		{
			// ダメージ
			case State.Attack:
				// Facing stops at frame 25, two frames before the hit, so the swing no longer
				// changes direction when damage lands. Moving to WaitEnd below keeps it to one
				// hit.
				if( chara.IsPassedCurrentAnimationFrame(27) )
				{
					
					EffectOnTarget( new EffectParam( EffectType.PhysicalDamage, EffectTargetType.Target ) );
					
					SoundUtility.PlaySE( chara.gameObject, "COMBAT_E_BHEI_SHLD1_ATTACK_HIT" );

					ProcessState = (int)State.WaitEnd;
				}
				break;
			// 終了
			case State.WaitEnd:
				if( chara.IsCurrentAnimation(AnimationId) != isPlaying )
				{
					this.SetProcessEnd();
				}
				break;
		}
	}
}
