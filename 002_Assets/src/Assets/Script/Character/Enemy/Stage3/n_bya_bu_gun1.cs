/*
 * Enemy that starts auto-attacking after a pause-aware delay and plays a random soldier voice
 * before the shared damage and death handling.
 */
using UnityEngine;
using System.Collections;

internal class n_bya_bu_gun1 : EnemyCommonData {

    public n_bya_bu_gun1() { }

	internal override void AutoAttacking()
    {
		base.AutoAttacking();
	}

    /// <summary>
    /// Must be run as a coroutine; the state changes only after the wait ends.
    /// </summary>
    internal IEnumerator EnableToMove(float wait)
    {
        // すぐには動かない
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(wait));

        CurrentState = State.AutoAttacking;

        yield return true;
    }

	internal override void Damaged()
    {
        // The voice plays before base handling runs.
        SoundUtility.PlayRandomNpcVoice(gameObject,"MILITES_SOLDER_S_DAMAGE");
        base.Damaged();
    }
		
	internal override void Die()
    {
        SoundUtility.PlayRandomNpcVoice(gameObject,"MILITES_SOLDER_DEAD");
        base.Die();
    }
}
