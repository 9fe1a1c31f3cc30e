/*
 * Enemy with no automatic attack; breaking a part cancels its running ability, and death uses the
 * shared base handling.
 */
using UnityEngine;

class m_adamantoise1 : EnemyCommonData
{
    internal override void AutoAttacking()
    {

    }
    internal override void BreakParticularPart(Ability ability)
    {
        abilityController.status = AbilityController.AbilityStatus.Resulted;
        // End runs only when an effect exists and carries an AbilityEffect component.
        if (abilityController.effect != null && abilityController.effect.GetComponent<AbilityEffect>() != null)
        {
            abilityController.effect.GetComponent<AbilityEffect>().End();
        }
    }

    internal override void Die()
    {
        base.Die();
    }
}
