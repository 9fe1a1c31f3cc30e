/*
 * Configures the shared magic-buff process to give all targets the RaidJobPray buff, shown at the
 * hip, with no start delay and a 0.8-second closing wait.
 */
using System.Collections;
using MagicSupport;

internal class AbilityEffect_60003 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_60003()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.All;
		base.buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
		base.buffType = BattleBuffType.RaidJobPray;
		base.shotSE = "COMBAT_PRAY";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}
}
