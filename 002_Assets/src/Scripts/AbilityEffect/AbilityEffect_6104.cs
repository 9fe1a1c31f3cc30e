/*
 * Gives the user the Enaero buff with its own sound; buffEffectTarget is not set, so the base
 * value applies.
 */
using MagicSupport;

internal class AbilityEffect_6104 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_6104()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.Self;
		base.buffType = BattleBuffType.Enaero;
		base.shotSE = "COMBAT_ENAERO";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}
}
