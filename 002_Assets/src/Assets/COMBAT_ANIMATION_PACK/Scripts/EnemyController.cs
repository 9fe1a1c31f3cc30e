/*
 * Generic melee enemy: each auto-attack, while alive and the target still has HP, plays the attack
 * animation, resets the attack timer and applies melee damage.
 */
using UnityEngine;
using System.Collections;

class EnemyController : EnemyCommonData
{
	internal override void AutoAttacking()
	{
		// Skips the attack when dead, without a target, or when the target's HP is zero or below.
		if (alive == true && targetPC != null && targetPC.attribute.HP > 0)
		{
			RequestPlayAnimation(Animation.NormalAttack);

			// Zeroed so the time since this attack counts from now.
			timeAfterLastAttack = 0;

			Damage.MeleeAttackDamage(this.attribute,  targetPC.attribute, 0.7f);
		}
	}

	internal override void Die()
	{
		base.Die();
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

}
