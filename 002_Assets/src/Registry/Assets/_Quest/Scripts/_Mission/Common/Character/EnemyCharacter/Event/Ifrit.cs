/*
 * Drives a summoned fighter's seven-step auto-attack cycle: each AutoAttacking call raises the
 * next attack animation flag, computes damage straight from the two attribute sets, and schedules
 * a delayed hit effect and knockback on the target. AnimationController runs each frame to clear
 * each animation flag once its state is reached and to turn Breaking Attack pivot motion into real
 * movement. attackCount is the only state carried between attacks, while prevPos and newPos carry
 * the pivot position between frames.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

class Ifrit : PlayerCharacterOnMission
{

	[SerializeField]
	GameObject	startEffectPrefab = null;
	[SerializeField]
	GameObject	sePlayer1;
	[SerializeField]
	GameObject	sePlayer2;
	[SerializeField]
	GameObject	sePlayer3;
	[SerializeField]
	GameObject	sePlayer4;
	[SerializeField]
	GameObject	sePlayer5;
	[SerializeField]
	GameObject	attackEffectPrefab = null;

	/// <summary>
	/// Index of the next attack animation, cycling 0 to 6; a value n selects the flag "attack"
	/// followed by n+1.
	/// </summary>
	internal int 	attackCount;

	internal override void InitializeCharacter()
	{
		Instantiate( startEffectPrefab, transform.position, Quaternion.identity );
		StartCoroutine( StartSEPlayer() );
	}

		
	IEnumerator StartSEPlayer()
	{
		yield return new WaitForSeconds( 1.5f );
		
		yield return new WaitForSeconds( 0.1f );
		
		yield return new WaitForSeconds( 0.1f );
		
		yield return true;
	}


	internal override void AutoAttacking()
	{
		// With attackCount 6 this builds "attack7"; the wrap below then returns the count to 0, so
		// the next call uses "attack1".
		var animParam = "attack" + (attackCount+1).ToString();
		timeAfterLastAttack = 0;
		animator.SetBool( animParam, true );
		
		IfritAttackDamage( attribute, targetEnemy.attribute);
		attackCount++;

		if( attackCount >= 7 )
		{
			attackCount = 0;
		}
	}


	/// <summary>
	/// Damage is attack power minus half the target's defense, plus a random bonus below a tenth of
	/// that; for example attack 100 and defense 40 give 80, then 80 to 87 after Random.Range(0, 8),
	/// whose int max is exclusive.
	/// </summary>
	internal void IfritAttackDamage( CombatAttributes attacker, CombatAttributes target )
	{		
		int damage = attacker.ATTACK_POWER;
		damage -= target.DEFENSE_POWER / 2;
		damage += UnityEngine.Random.Range( 0,damage / 10 );
		target.HP -= damage;

		target.thisCharacter.damageImpact = damage;
		// Stop duration scales with the hit's share of max HP: 80 damage against 400 max HP gives
		// 80/400*5 = 1.0.
		target.thisCharacter.damageStopDuration = ((float)damage / target.HP_MAX) * 5;
		target.thisCharacter.whoAttacked = attacker.gameObject;

		// HP loss above applies at once, while the visual effect and knockback follow 0.2 seconds
		// later.
		StartCoroutine( IfritAttackEffect( this, target.thisCharacter, 0.2f ) );

		KillTheEnemy();
	}

	
	/// <summary>
	/// The wait runs on the target's own coroutine runner and counts real time rather than scaled
	/// game time.
	/// </summary>
	internal IEnumerator IfritAttackEffect( CombatCharacterData attacker, CombatCharacterData chara, float wait )
	{
		yield return chara.StartCoroutine( GetRealTime.WaitForSecondsByRealTime( wait ) );

		var effectPos = chara.damageEffectRoot.position;
		var attackerPos = attacker.transform.position;
		// Flattening the attacker's height keeps the offset horizontal: root at (0,1,0), attacker
		// at (3,0,4) and radius 0.5 give direction (0.6,0,0.8) and an effect at (0.3,1,0.4).
		attackerPos.y = effectPos.y;
		effectPos += (attackerPos - effectPos).normalized * chara.damageEffectRadius;
		var effect = Instantiate(attackEffectPrefab, effectPos, Quaternion.identity) as GameObject;
		// Parenting to the target makes the effect follow it as it moves or is knocked back.
		effect.transform.parent = chara.transform;
	
		// Knockback applies only when the target carries an EnemyCommonData component.
		var enemy = chara.GetComponent<EnemyCommonData>();
		if( enemy != null ){
			enemy.MeleeDamageKnockBack();
		}
			
		yield return true;
	}


	
	/// <summary>
	/// Clears each start flag once the animator is in the matching state, so a flag set by
	/// AutoAttacking triggers its transition only once.
	/// </summary>
	internal override void AnimationController()
	{
		if( animator != null ){
			stateInfo = animator.GetCurrentAnimatorStateInfo( 0 );
		}
		
		
		// 攻撃開始用パラメータをfalseに戻す。
		if( stateInfo.IsName( "Base Layer.Attack1" ) && animator.GetBool( "attack1" ) )
		{
			animator.SetBool( "attack1", false );
		}
		if( stateInfo.IsName( "Base Layer.Attack2" ) && animator.GetBool( "attack2" ) )
		{
			animator.SetBool( "attack2", false );
		}
		if( stateInfo.IsName( "Base Layer.Attack3" ) && animator.GetBool( "attack3" ) )
		{
			animator.SetBool( "attack3", false );
		}
		if( stateInfo.IsName( "Base Layer.Attack4" ) && animator.GetBool( "attack4" ) )
		{
			animator.SetBool( "attack4", false );
		}
		if( stateInfo.IsName( "Base Layer.Attack5" ) && animator.GetBool( "attack5" ) )
		{
			animator.SetBool( "attack5", false );
		}
		if( stateInfo.IsName( "Base Layer.Attack6" ) && animator.GetBool( "attack6" ) )
		{
			animator.SetBool( "attack6", false );
		}
		if( stateInfo.IsName( "Base Layer.Attack7" ) && animator.GetBool( "attack7" ) )
		{
			animator.SetBool( "attack7", false );
		}
		
		// 走る動作開始用パラメータをfalseに戻す。
		if( stateInfo.IsName( "Base Layer.Run" ) && animator.GetBool( "run" ) )
		{
			animator.SetBool( "run", false );
		}
		
		// アイドル動作開始用パラメータをfalseに戻す。
		if( stateInfo.IsName( "Base Layer.Idle" ) )
		{
			animator.SetBool( "idle", false );
		}

		// 技
		if( stateInfo.IsName( "Base Layer.Prepare Ability" ) )
		{
			animator.SetBool( "prepare ability", false );
		}

		if( stateInfo.IsName( "Base Layer.Invoke Ability" ) )
		{
			animator.SetBool( "invoke ability", false );
		}

		// キャラクターを前に移動させる。
		if( stateInfo.IsName( "Base Layer.Breaking Attack" ) )
		{
			// Cancelling the pivot's offset on the parent holds the model in place while the
			// animation moves the pivot; forward progress is applied to the character itself
			// below.
			newPos = animationPivot.localPosition;
			transformParent.localPosition = new Vector3( -newPos.x, -newPos.y, -newPos.z );
			animator.SetBool( "breaking attack", false );
			outFromRoot = true;
			// Only frames where the pivot advanced in z move the character, and only while the
			// target is over 3 units away, so it stops short of the target.
			if( newPos.z > prevPos.z )
			{
				var toTargetDistance = GetDistanceToTarget();
				// ある程度近づいたら動かさないようにする。
				if( toTargetDistance > 3f )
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

		// Runs every frame, so the first Breaking Attack frame compares against the last stored
		// pivot position.
		prevPos = newPos;
	}

}
