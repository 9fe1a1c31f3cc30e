/*
 * Gives the user the Enlight buff with its own sound; buffEffectTarget is not set, so the base
 * value applies.
 */
using MagicSupport;

internal class AbilityEffect_6105 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_6105()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.Self;
		base.buffType = BattleBuffType.Enlight;
		base.shotSE = "COMBAT_ENLIGHT";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}
}
