/*
 * Gives the user the Enbullet buff with its own sound; buffEffectTarget is not set, so the base
 * value applies.
 */
using MagicSupport;

internal class AbilityEffect_6112 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_6112()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.Self;
		base.buffType = BattleBuffType.Enbullet;
		base.shotSE = "COMBAT_ENBULLET";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}
}
