/*
 * Configures the shared magic-buff process to give the user the DivineHealing buff at the root,
 * with no start delay and a longer 1.2-second closing wait.
 */
using System.Collections;
using MagicSupport;

internal class AbilityEffect_5402 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_5402()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.Self;
		base.buffEffectTarget = AbilityEffect.VisualEffectTarget.Root;
		base.buffType = BattleBuffType.DivineHealing;
		base.shotSE = "COMBAT_SEIREINOKAGO";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 1.2f;
	}

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}
}
