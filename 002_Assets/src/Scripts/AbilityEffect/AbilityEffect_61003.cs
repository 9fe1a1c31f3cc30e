/*
 * Configures the magic-buff process to give all targets the RaidJobPray_FromAnotherPlayer buff at
 * the hip; no shotSE is assigned, so the base value stays in place.
 */
using System.Collections;
using MagicSupport;

internal class AbilityEffect_61003 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_61003()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.All;
		base.buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
		base.buffType = BattleBuffType.RaidJobPray_FromAnotherPlayer;
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}
}
