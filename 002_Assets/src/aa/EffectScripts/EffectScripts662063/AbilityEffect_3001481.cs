using System.Collections;
using UnityEngine;

/// <summary>
/// レイドボスのアビリティ 3001481（3001482 はその別段階）。missing from the first commit; written from its only caller,
/// RaidMissionController.missileBreakBom, which looks the effect up on the boss (GetComponentInChildren) and, while it is
/// there, shows "FINIS_MAHOUJIN_L_DEST" instead of the usual break-sight explosion. Nothing else is known of it, so it
/// runs as its neighbours end a boss ability (3001241): wait, mark the ability resulted, end.
/// </summary>
internal class AbilityEffect_3001481 : AbilityEffectEx
{
	internal override IEnumerator MakeEffect()
	{
		if (controller == null && enemyController != null)
		{
			controller = enemyController.thisEnemy.abilityController;
		}
		yield return StartCoroutine(WaitForSecondsAndBoundByPauseAndAbility(0.8f));
		if (controller != null)
		{
			controller.status = AbilityController.AbilityStatus.Resulted;
		}
		End();
		yield return true;
	}
}

internal class AbilityEffect_3001482 : AbilityEffect_3001481
{
}
