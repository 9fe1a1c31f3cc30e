/*
 * Gives the user the Enfire buff with its own sound; buffEffectTarget is not set, so the base
 * value applies.
 */
using MagicSupport;

internal class AbilityEffect_6101 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_6101()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.Self;
		base.buffType = BattleBuffType.Enfire;
		base.shotSE = "COMBAT_ENFIRE";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}
}
