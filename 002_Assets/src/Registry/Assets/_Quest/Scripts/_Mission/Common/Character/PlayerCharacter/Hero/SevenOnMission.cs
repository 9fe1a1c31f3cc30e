/*
 * Sets up a pistol-sound hero whose auto-attack, unless paralysis cancels it, requests the normal
 * attack animation and applies melee damage at rate 0.3 at once; while running as a friend outside
 * raids it walks forward at 0.8 of its move speed, and hit reactions are skipped during its normal
 * attack.
 */
using System;

using UnityEngine;

/// <summary>
/// キャラクター「セブン」のミッション用クラス。
/// </summary>
class SevenOnMission : PlayerCharacterOnMission
{
	internal override void InitializeCharacter()
	{
		modelType = ModelType.Seven;
		// Starting HP is filled to the maximum before base initialization.
		attribute.HP = attribute.HP_MAX;
		AttachBuff( BattleBuffType.Ace_FastCast, 100, 0 );
		base.InitializeCharacter();
	}


	/// <summary>
	/// 通常攻撃時のサウンド再生。	
	/// </summary>
	internal override void PlayAttackSE()
	{
		// rand is 1 to 3 because the int max is exclusive; for example 3 picks PISTOL_SHOT_03 now
		// and PISTOL_HIT_03 for the later hit.
		int rand = UnityEngine.Random.Range( 1, 4 );
		var seName = "PISTOL_SHOT_0" + rand;

		// ヒットした時に出すサウンド
		normalAttackHitSE = "PISTOL_HIT_0" + rand;

		SoundUtility.PlaySE( gameObject, seName );
	}


	/// <summary>
	/// 通常攻撃。
	/// </summary>
	internal override void AutoAttacking()
	{
		timeAfterLastAttack = 0;
		if( IsEnableDebuff( BattleDebuffType.Paralyze ) )
		{
			var paralyze = GetEnableDebuff( BattleDebuffType.Paralyze ) as Paralyze;
			if( paralyze.IsTemporarilyParalyze( true ) )
			{
				paralyze.TemporarilyParalyze();
				return;
			}
		}

		AttackAnimation();

		Damage.MeleeAttackDamage( attribute, targetEnemy.attribute, rate:0.3f );

	}


	internal override void AttackAnimation()
	{
		RequestPlayAnimation( Animation.NormalAttack );
	}


	internal override void AnimationController()
	{

		base.AnimationController();

		if( IsCurrentAnimation( Animation.Run ) && IsFriend() && !MissionController.Instance.raidMission )
		{
			// Per-frame distance is move speed times frame time times 0.8, so running covers 80%
			// of the attribute speed.
			Move( transform.forward, attribute.GetMoveSpeed() * Time.deltaTime * 0.8f );
		}

		// キャラクターを前に移動させる。

		if( IsCurrentAnimation( Animation.BreakingAttack ) )
		{
			newPos = animationPivot.localPosition;
			transformParent.localPosition = new Vector3( -newPos.x, -newPos.y, -newPos.z );
			outFromRoot = true;
			if( newPos.z > prevPos.z )
			{
				var toTargetDistance = GetDistanceToTarget();
				// ある程度近づいたら動かさないようにする。
				if( toTargetDistance > 0.75f )
				{
					transform.position = transform.TransformPoint( newPos - prevPos );
				}
			}
		}
		else
		if( outFromRoot )
		{
			outFromRoot = false;
		}
		prevPos = newPos;
	}

	internal override void Damaged()
	{
		// 通常攻撃中はやられ動作を行わない。
		if( isPlayingNormalAttackAnimation() == true )
		{
			return;
		}

		base.Damaged();
	}
}
