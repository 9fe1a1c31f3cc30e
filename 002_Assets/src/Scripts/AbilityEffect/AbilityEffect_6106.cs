/*
 * Gives the user the Endark buff with its own sound; buffEffectTarget is not set, so the base
 * value applies.
 */
using MagicSupport;

internal class AbilityEffect_6106 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_6106()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.Self;
		base.buffType = BattleBuffType.Endark;
		base.shotSE = "COMBAT_ENDARK";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}
}
