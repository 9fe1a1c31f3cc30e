/*
 * Grants a dodge buff. It waits until the enemy's animation returns to Idle, then plays the voice
 * and sound, and applies the dodge buff with the prefab found by key 5. After 0.8 s it marks the
 * ability resulted and ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class AbilityEffect_3000422 : AbilityEffectEx
{
	private EnemyCommonData thisEnemy;

	private GameObject buffPrefab;

	internal override void OnDestroy()
	{
		buffPrefab = null;
		base.OnDestroy();
	}

	internal override IEnumerator MakeEffect()
	{
		thisEnemy = enemyController.thisEnemy;
		yield return StartCoroutine(checkAttackEnd());
		StartCoroutine(MakeAbilityEffectOnTarget(rootTransform.position));
		yield return true;
	}

	internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 targetPos)
	{
		// The voice plays only once the Idle wait has finished, so it coincides with the buff
		// rather than with the ability's start.
		SoundUtility.PlayNpcVoice("QATOR_EVADE_01");
		if (controller == null)
		{
			controller = thisEnemy.abilityController;
		}
		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_ARMOR_ZERO_01_VOID");
		if (thisEnemy.GetCommonPrefabKey5() != null)
		{
			buffPrefab = AbilityEffectDefinition.GetEffectPrefab(thisEnemy.GetCommonPrefabKey5());
		}
		// buffPrefab stays null when key 5 is null, so the dodge buff is then applied without a
		// visual.
		BuffAll(VisualEffectTarget.Hip, BattleBuffType.RaidBoss_GabrielDodge, buffPrefab);
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.8f));
		controller.status = AbilityController.AbilityStatus.Resulted;
		End();
		yield return true;
	}

	private IEnumerator checkAttackEnd()
	{
		// Each yield waits one frame, so the animation is checked once per frame until it reaches
		// Idle.
		while (!thisEnemy.IsCurrentAnimation(EnemyCommonData.Animation.Idle))
		{
			yield return false;
		}
	}
}
