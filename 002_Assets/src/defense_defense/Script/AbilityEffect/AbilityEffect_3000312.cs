/*
 * Turns the enemy toward the player and waits until its animation is back to Idle. It then plays
 * the charge sounds and the JamArmorTransform animation and waits for JamArmorIdle2 before marking
 * the ability Resulted and cleaning up. Both waits poll once per frame with no time limit and hold
 * timeAfterLastAttack at zero throughout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class AbilityEffect_3000312 : AbilityEffectEx
{
	private EnemyCommonData thisEnemy;
    private const float MINIMUM_WAIT_TIME = 2.5f;


	internal override IEnumerator MakeEffect()
	{
		thisEnemy = enemyController.thisEnemy;
		// The player becomes the enemy's target before the turn is requested.
		thisEnemy.targetPC = mission.thePlayer;
		RaidMissionAbility.Instance.SetTargetAngle(this.thisEnemy, 1f, 0.5f);
		yield return base.StartCoroutine(this.checkAttackEnd());

		SoundUtility.PlaySE(this.thisEnemy.gameObject, "COMBAT_M_BOSS_CHARGE");
		SoundUtility.PlayNpcVoice("QUNMI_ATTACK_BIG"); 
		this.thisEnemy.timeAfterLastAttack = 0f;
		
		SoundUtility.PlaySE(this.thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_06_MOVE");
		this.thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.JamArmorTransform);
		yield return base.StartCoroutine(this.checkTransformEnd());

		thisEnemy.abilityController.status = AbilityController.AbilityStatus.Resulted;
		// The timer is zeroed again after the waits, so the count restarts from the end of the
		// transform.
		thisEnemy.timeAfterLastAttack = 0f;
		this.End();
		
		yield return true;
	}

	private IEnumerator checkAttackEnd()
	{
		while (!this.thisEnemy.IsCurrentAnimation(EnemyCommonData.Animation.Idle))
		{
			this.thisEnemy.timeAfterLastAttack = 0f;
			yield return false;
		}
		yield break;
	}

	private IEnumerator checkTransformEnd()
	{
		while (!this.thisEnemy.IsCurrentAnimation(EnemyCommonData.Animation.JamArmorIdle2))
		{
			this.thisEnemy.timeAfterLastAttack = 0f;
			yield return false;
		}
		yield break;
	}
	/// <summary>
	/// Destroys only the three base objects, because this ability spawns nothing of its own.
	/// </summary>
	internal override void End()
	{
		if (this.rootEffect != null)
		{
			UnityEngine.Object.Destroy(this.rootEffect);
		}
		if (this.projectile != null)
		{
			UnityEngine.Object.Destroy(this.projectile);
		}
		if (this.hitEffect != null)
		{
			UnityEngine.Object.Destroy(this.hitEffect);
		}
		
		base.End();
	}

}
