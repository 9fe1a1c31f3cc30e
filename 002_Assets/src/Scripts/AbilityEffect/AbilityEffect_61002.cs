/*
 * Configures the magic-buff process to give all targets the RaidJobManafont_FromAnotherPlayer buff
 * at the root; no shotSE is assigned, so the base value stays in place.
 */
using System.Collections;
using MagicSupport;

internal class AbilityEffect_61002 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_61002()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.All;
		base.buffEffectTarget = AbilityEffect.VisualEffectTarget.Root;
		base.buffType = BattleBuffType.RaidJobManafont_FromAnotherPlayer;
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}
}
