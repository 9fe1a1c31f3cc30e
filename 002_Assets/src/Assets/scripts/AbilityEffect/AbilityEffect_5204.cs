/*
 * Configures the shared magic-buff process to give the user the SoulEater buff, shown at the root,
 * with no start delay and a 0.8-second closing wait.
 */
using System.Collections;
using MagicSupport;

internal class AbilityEffect_5204 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_5204()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.Self;
		base.buffEffectTarget = AbilityEffect.VisualEffectTarget.Root;
		base.buffType = BattleBuffType.SoulEater;
		base.shotSE = "COMBAT_SOULEATER";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}
}
