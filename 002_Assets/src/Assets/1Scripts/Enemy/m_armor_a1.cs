/*
 * Armored enemy whose ability is a telegraphed cannon shot. UseAbility plays the pose animation
 * and sound, waits, then fires through the ability controller. A part break marks that ability
 * resulted and ends its effect, and death plays a sound before base handling.
 */
using System.Collections;
using UnityEngine;

class m_armor_a1 : EnemyCommonData
{
    internal override void AutoAttacking()
    {

    }

    internal override IEnumerator UseAbility()
    {
        RequestPlayAnimation(Animation.Ability1);

        SoundUtility.PlaySE(this.gameObject, "COMBAT_E_ARMAOR_CANON_POSE");

        // The 0.9 second pause is the warning window between the pose and the ability firing.
        yield return new WaitForSeconds(0.9f);     //Ability Invoke Time : Telegraph

        abilityController.Invoke();

        // A plain value yield waits one frame in Unity, so the hit sound follows Invoke by a
        // frame.
        yield return true;

        SoundUtility.PlaySE(this.gameObject, "COMBAT_E_ARMAOR_TACKLE_HIT");
    }

    IEnumerator AttackEffect()
    {
        AnimatorStateInfo stateInfo = GetCurrentAnimatorStateInfo();

        yield return new WaitForSeconds(stateInfo.length);

        yield return true;
    }

    internal IEnumerator EnableToMove(float wait)
    {
        yield return new WaitForSeconds(wait);

        CurrentState = State.AutoAttacking;

        yield return true;
    }

    internal override void Die()
    {
        SoundUtility.PlaySE(this.gameObject, "COMBAT_E_ARMAOR_DIE");

        base.Die();
    }
    internal override void BreakParticularPart(Ability ability)
    {
        abilityController.status = AbilityController.AbilityStatus.Resulted;
        // End runs only when an effect exists and has an AbilityEffect component.
        if (abilityController.effect != null && abilityController.effect.GetComponent<AbilityEffect>() != null)
        {
            abilityController.effect.GetComponent<AbilityEffect>().End();
        }
    }
}
