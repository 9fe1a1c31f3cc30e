/*
 * Configures the shared magic-buff process to give all targets the RaidJobManafont buff, shown at
 * the root, with no start delay and a 0.8-second closing wait.
 */
using System.Collections;
using MagicSupport;

internal class AbilityEffect_60002 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_60002()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.All;
		base.buffEffectTarget = AbilityEffect.VisualEffectTarget.Root;
		base.buffType = BattleBuffType.RaidJobManafont;
		base.shotSE = "COMBAT_MANAFONT";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}
}
