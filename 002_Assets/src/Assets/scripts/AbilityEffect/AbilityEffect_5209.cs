/*
 * Configures the shared magic-buff process to give the user the ElementalSupport buff, shown at
 * the hip, with no start delay and a 0.8-second closing wait.
 */
using System.Collections;
using MagicSupport;
using UnityEngine;

internal class AbilityEffect_5209 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_5209()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.Self;
		base.buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
		base.buffType = BattleBuffType.ElementalSupport;
		base.shotSE = "COMBAT_SEIREINOKAGO";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}
}
