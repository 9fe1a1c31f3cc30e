/*
 * Configures the shared magic-buff process to give all targets the RaidJobCover buff, shown at the
 * hip, with no start delay and a 0.8-second closing wait.
 */
using System.Collections;
using MagicSupport;

internal class AbilityEffect_60001 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_60001()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.All;
		base.buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
		base.buffType = BattleBuffType.RaidJobCover;
		base.shotSE = "COMBAT_COVER";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}
}
