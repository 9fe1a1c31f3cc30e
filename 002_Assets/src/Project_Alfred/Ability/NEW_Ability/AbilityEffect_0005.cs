/*
 * Plays a sound and attaches the invincible limit-break buff to the user only, with no primary
 * effect type.
 */
using UnityEngine;

internal class AbilityEffect_0005 : AbilityEffect_ProcessLimitBreak
{
	protected override void EffectOn()
	{
		SoundUtility.PlaySE(User.gameObject, "COMBAT_INVISIBLE");
		AbilityEffect.EffectParam effectparam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.None, AbilityEffect.SubEffectType.BuffAttach, AbilityEffect.EffectTargetType.Self, BattleBuffType.LimitBreakInvincible);
		EffectOnTarget(effectparam);
	}
}
