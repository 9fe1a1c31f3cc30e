/*
 * Sets up a magical-gun hero whose auto-attack, unless paralysis cancels it, starts the Shot
 * coroutine alongside the attack animation. Shot spawns a muzzle flash and a projectile, swaps the
 * flash for a second one and plays the shot sound, and only at its end applies unscaled damage and
 * removes both objects. The arrow_disp flag, raised for the span of Shot, is read each frame by
 * AnimationController to show or hide muzzle2. Hit reactions are skipped while any of three attack
 * animations play.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

/// <summary>
/// キャラクター「トレイ」のミッション用クラス。
/// </summary>
class TreyOnMission : PlayerCharacterOnMission
{
	/// <summary>
	/// Prefab names are resolved under Mission/System/AbilityEffect/ in Resources each time Shot
	/// runs.
	/// </summary>
	[UnityEngine.SerializeField]
	internal string muzzleFlashPrefabName;
	[UnityEngine.SerializeField]
	internal string muzzleFlashPrefabName2;
	[UnityEngine.SerializeField]
	internal string projectilePrefabName;

	[UnityEngine.SerializeField]
	internal UnityEngine.Transform muzzle2;

	/// <summary>
	/// True from the start of Shot until its last wait ends; drives muzzle2 visibility.
	/// </summary>
	bool arrow_disp;

	internal override void InitializeCharacter()
	{
		modelType = ModelType.Trey;
		attribute.HP = attribute.HP_MAX;
		AttachBuff( BattleBuffType.Ace_FastCast, 100, 0 );
		arrow_disp = false;
		// Ranged flag and weapon category are set before the base initializer runs.
		hasRangedWeapon = true;
		attribute.weaponCategory = WeaponCategory.MagicalGun;
		base.InitializeCharacter();
	}


	/// <summary>
	/// 通常攻撃時のサウンド再生。	
	/// </summary>
	internal override void PlayAttackSE()
	{
		int rand = UnityEngine.Random.Range( 1, 4 );
		var seName = "PISTOL_SHOT_0" + rand;

		// ヒットした時に出すサウンド
		normalAttackHitSE = "PISTOL_HIT_0" + rand;
	
		SoundUtility.PlaySE( gameObject,seName );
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

		// No damage is applied here; it lands when Shot finishes, after 0.1 + 0.8 + 0.6 seconds of
		// waits.
		StartCoroutine( Shot() );
		AttackAnimation();

	}


	internal override void AttackAnimation()
	{
		RequestPlayAnimation( Animation.NormalAttack );
	}


	internal override IEnumerator Shot()
	{
		arrow_disp = true;

		yield return StartCoroutine( WaitForSecondsAndBoundByPause( 0.1f ) );

		GameObject muzzleFlash = Utility.Instantiate
								(
									transform.parent.gameObject,
									Resources.Load( "Mission/System/AbilityEffect/" + muzzleFlashPrefabName ) as GameObject,
									muzzle.position + Vector3.forward*1,
									Quaternion.identity
								);

		muzzleFlash.transform.rotation = Rotation;

		GameObject projectile = Utility.Instantiate
								(
									muzzle.gameObject,
									Resources.Load( "Mission/System/AbilityEffect/" + projectilePrefabName ) as GameObject,
									Vector3.zero + Vector3.forward * 0.5f,
									Quaternion.identity
								);
		
		projectile.transform.rotation = Rotation;

		yield return StartCoroutine( WaitForSecondsAndBoundByPause( 0.8f ) );

		// Null checks cover objects already destroyed during the wait.
		if( muzzleFlash != null )
		{
			Destroy( muzzleFlash );
		}

		// ヒット音
		PlayAttackSE();

		// 再度muzzleFlashに当たるエフェクトを生成。
		muzzleFlash = Utility.Instantiate( transform.parent.gameObject, Resources.Load( "Mission/System/AbilityEffect/" + muzzleFlashPrefabName2 ) as GameObject, muzzle.position + Vector3.forward*1, Quaternion.identity );
		muzzleFlash.transform.rotation = Rotation;

		// The second flash stays for 0.6 seconds before damage is applied.
		yield return StartCoroutine( WaitForSecondsAndBoundByPause( 0.6f ) );
		arrow_disp = false;

		// Rate 0 passes the attack with no modifier.
		Damage.MeleeAttackDamage( attribute, targetEnemy.attribute, rate:0 ); // 補正なし。
		if( muzzleFlash != null )
		{
			Destroy( muzzleFlash );
		}

		if( projectile != null )
		{
			Destroy( projectile );
		}

		yield return true;
	}


	internal override void AnimationController()
	{

		base.AnimationController();

		if( arrow_disp )
		{
			muzzle2.gameObject.SetActive( true );
		}
		else
		{
			muzzle2.gameObject.SetActive( false );
		}


		if( IsCurrentAnimation( Animation.Run ) && IsFriend() && !MissionController.Instance.raidMission )
		{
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


	/// <summary>
	/// Extends the normal-attack check to the gun shoot states, so Damaged also ignores hits during
	/// Gun_Shoot and Gun_Shoot_End.
	/// </summary>
	internal override bool isPlayingNormalAttackAnimation()
	{
		if( IsCurrentAnimation( Animation.NormalAttack ) ||
			IsCurrentAnimation( Animation.Gun_Shoot ) ||
			IsCurrentAnimation( Animation.Gun_Shoot_End ) )
		{
			return true;
		}

		return false;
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
