/*
 * Gives the user the Enthunder buff with its own sound; buffEffectTarget is not set, so the base
 * value applies.
 */
using MagicSupport;

internal class AbilityEffect_6103 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_6103()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.Self;
		base.buffType = BattleBuffType.Enthunder;
		base.shotSE = "COMBAT_ENTHUNDER";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}
}
