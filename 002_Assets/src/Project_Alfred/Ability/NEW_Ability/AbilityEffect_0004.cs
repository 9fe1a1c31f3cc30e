/*
 * Plays a sound and attaches the mighty-strike limit-break buff to the user only, with no primary
 * effect type.
 */
using UnityEngine;

internal class AbilityEffect_0004 : AbilityEffect_ProcessLimitBreak
{
	protected override void EffectOn()
	{
		SoundUtility.PlaySE(User.gameObject, "COMBAT_MITYSTRIKE");
		AbilityEffect.EffectParam effectparam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.None, AbilityEffect.SubEffectType.BuffAttach, AbilityEffect.EffectTargetType.Self, BattleBuffType.LimitBreakMightyStrike);
		EffectOnTarget(effectparam);
	}
}
