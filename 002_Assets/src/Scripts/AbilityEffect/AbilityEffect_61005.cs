/*
 * Configures the magic-buff process to give all targets the RaidJobMagicSword_FromAnotherPlayer
 * buff at the hip, leaving shotSE and loading to the base class.
 */
using MagicSupport;

internal class AbilityEffect_61005 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_61005()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.All;
		base.buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
		base.buffType = BattleBuffType.RaidJobMagicSword_FromAnotherPlayer;
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}
}
