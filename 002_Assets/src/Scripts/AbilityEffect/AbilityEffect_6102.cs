/*
 * Gives the user the Enblizzard buff with its own sound; buffEffectTarget is not set, so the base
 * value applies.
 */
using MagicSupport;

internal class AbilityEffect_6102 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_6102()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.Self;
		base.buffType = BattleBuffType.Enblizzard;
		base.shotSE = "COMBAT_ENBLIZZARD";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}
}
