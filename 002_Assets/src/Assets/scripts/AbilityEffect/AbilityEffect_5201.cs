/*
 * Configures the shared magic-buff process to give the user the Quick buff, shown at the root,
 * with no start delay and a 0.8-second closing wait.
 */
using System.Collections;
using MagicSupport;
using UnityEngine;

internal class AbilityEffect_5201 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_5201()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.Self;
		base.buffEffectTarget = AbilityEffect.VisualEffectTarget.Root;
		base.buffType = BattleBuffType.Quick;
		base.shotSE = "COMBAT_QUICK";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}
}
