/*
 * An enemy type that never auto-attacks. When hurt or killed it plays soldier voice and sound cues
 * before handing off to the shared enemy logic. A part break silences it, marks its ability
 * resulted and ends any live ability effect.
 */
using System.Collections;
using UnityEngine;

internal class m_bhei_mg1 : EnemyCommonData
{
	internal override void AutoAttacking()
	{
	}

	internal IEnumerator EnableToMove(float wait)
	{
		yield return new WaitForSeconds(wait);
		CurrentState = State.AutoAttacking;
		yield return true;
	}

	internal override void Damaged()
	{
		SoundUtility.PlayRandomNpcVoice(gameObject, "MILITES_SOLDER_DAMAGE");
		base.Damaged();
	}

	internal override void Die()
	{
		SoundUtility.PlaySE(gameObject, "COMBAT_E_BHEI_BAYONET_DIE_D");
		SoundUtility.PlayRandomNpcVoice(gameObject, "MILITES_SOLDER_DEAD");
		base.Die();
	}

	internal override void BreakParticularPart(Ability ability)
	{
		AttachDebuff(BattleDebuffType.Silence, ability);
		RequestPlayAnimation(Animation.Damage);
		// The effect is only ended when both the effect object and its AbilityEffect component
		// exist.
		abilityController.status = AbilityController.AbilityStatus.Resulted;
		if (abilityController.effect != null && abilityController.effect.GetComponent<AbilityEffect>() != null)
		{
			abilityController.effect.GetComponent<AbilityEffect>().End();
		}
	}
}
