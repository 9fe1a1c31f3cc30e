using UnityEngine;

/// <summary>
/// Uses AbilityEffect_5100910's timing and visuals, but its hit also attaches the Silence debuff
/// along with element damage.
/// </summary>
internal class AbilityEffect_5100920 : AbilityEffect_5100910
{
    protected override void AttackDamage()
    {
        EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage,
                       AbilityEffect.SubEffectType.BuffAttach, AbilityEffect.EffectTargetType.Target,
                       BattleDebuffType.Silence));
    }
}
