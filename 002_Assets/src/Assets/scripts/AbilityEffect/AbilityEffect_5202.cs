/*
 * Configures the shared magic-buff process to give the user the Berserk buff, shown at the hip,
 * with no start delay and a 0.8-second closing wait.
 */
using System.Collections;
using MagicSupport;

internal class AbilityEffect_5202 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_5202()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.Self;
		base.buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
		base.buffType = BattleBuffType.Berserk;
		base.shotSE = "COMBAT_BERSERK";
		base.buffStartWaitTime = 0f;
		base.buffAfterEndWaitTime = 0.8f;
	}

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}
}
