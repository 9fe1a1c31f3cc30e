/*
 * Configures the magic-buff process to give all targets the RaidJobMagicSword buff at the hip,
 * with a 0.8-second wait; the base class handles loading.
 */
using MagicSupport;

internal class AbilityEffect_60005 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_60005()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.All;
		base.buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
		base.buffType = BattleBuffType.RaidJobMagicSword;
		base.shotSE = "COMBAT_MAGICSWORD";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}
}
