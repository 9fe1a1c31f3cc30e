/*
 * Gives the user the Ensword buff with its own sound; buffEffectTarget is not set, so the base
 * value applies.
 */
using MagicSupport;

internal class AbilityEffect_6110 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_6110()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.Self;
		base.buffType = BattleBuffType.Ensword;
		base.shotSE = "COMBAT_ENSWORD";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}
}
