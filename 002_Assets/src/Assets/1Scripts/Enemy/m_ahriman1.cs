/*
 * Enemy that does nothing on auto-attack and adds its own voice sounds to taking damage and dying
 * before deferring to the shared base handling.
 */
using System.Collections;
using UnityEngine;

class m_ahriman1 : EnemyCommonData
{
    internal override void AutoAttacking()
    {
    }

    internal override void Damaged()
    {
        SoundUtility.PlaySE(this.gameObject, "COMBAT_M_AHRIMAN_VOICE_DANAGE");

        base.Damaged();
    }

    internal override void Die()
    {
        SoundUtility.PlaySE(this.gameObject, "COMBAT_M_AHRIMAN_VOICE_DIE");

        base.Die();
    }

    IEnumerator AttackEffect()
    {
        // Waits as long as the animator state playing when the coroutine starts.
        AnimatorStateInfo stateInfo = GetCurrentAnimatorStateInfo();

        yield return new WaitForSeconds(stateInfo.length);

        yield return true;
    }

    /// <summary>
    /// After wait seconds, for example 1.5, the enemy returns to the AutoAttacking state.
    /// </summary>
    internal IEnumerator EnableToMove(float wait)
    {
        yield return new WaitForSeconds(wait);

        CurrentState = State.AutoAttacking;

        yield return true;
    }

}
