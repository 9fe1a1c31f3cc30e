/*
 * Configures the magic-buff process to give all targets the RaidJobBerserker buff at the hip;
 * resource loading is left to the base class.
 */
using MagicSupport;

internal class AbilityEffect_60004 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_60004()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.All;
		base.buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
		base.buffType = BattleBuffType.RaidJobBerserker;
		base.shotSE = "COMBAT_RAMPAGE";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}
}
