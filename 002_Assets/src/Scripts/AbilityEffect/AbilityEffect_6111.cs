/*
 * Gives the user the Enspear buff with its own sound; buffEffectTarget is not set, so the base
 * value applies.
 */
using MagicSupport;

internal class AbilityEffect_6111 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_6111()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.Self;
		base.buffType = BattleBuffType.Enspear;
		base.shotSE = "COMBAT_ENSPEAR";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}
}
