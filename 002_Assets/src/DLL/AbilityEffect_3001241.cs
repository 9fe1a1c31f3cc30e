/*
 * Applies the BuffAll effect for the barrier buff at the hip point, waits 0.8 seconds, then marks
 * the ability resulted and ends.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_3001241 : AbilityEffectEx
{
	private EnemyCommonData thisEnemy;

	internal override void OnDestroy()
	{
		base.OnDestroy();
	}

	internal override IEnumerator MakeEffect()
	{
		thisEnemy = enemyController.thisEnemy;
		// Falls back to the enemy's ability controller so the status update after the wait has a
		// controller to set.
		if (controller == null)
		{
			controller = thisEnemy.abilityController;
		}
		BuffAll(AbilityEffect.VisualEffectTarget.Hip, BattleBuffType.RaidBoss_NinbusBarrier, null);
		yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.8f));
		controller.status = AbilityController.AbilityStatus.Resulted;
		End();
		yield return true;
	}
}
