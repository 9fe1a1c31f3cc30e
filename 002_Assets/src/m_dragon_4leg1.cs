/*
 * Enemy with no auto-attack that plays a random voice when damaged and a sound on death, each
 * before the base handling. A part break closes the running ability and effect, and both Run and
 * Ability2_Loop count as running.
 */
using UnityEngine;

internal class m_dragon_4leg1 : EnemyCommonData
{
	/// <summary>
	/// Set through Unity serialization, for example in the Inspector.
	/// </summary>
	[SerializeField]
	internal Transform transformRightLeg;

	[SerializeField]
	internal Transform transformLeftLeg;

	internal override void AutoAttacking()
	{
	}

	internal override void Damaged()
	{
		SoundUtility.PlayRandomNpcVoice(base.gameObject, "BAKURAI_DAMAGE");
		base.Damaged();
	}

	internal override void BreakParticularPart(Ability ability)
	{
		abilityController.status = AbilityController.AbilityStatus.Resulted;
		if (abilityController.effect != null && abilityController.effect.GetComponent<AbilityEffect>() != null)
		{
			abilityController.effect.GetComponent<AbilityEffect>().End();
		}
	}

	internal override void Die()
	{
		SoundUtility.PlaySE(base.gameObject, "COMBAT_M_BAKURAI_DEAD");
		base.Die();
	}

	internal override bool isPlayingRunAnimation()
	{
		return IsCurrentAnimation(Animation.Run) || IsCurrentAnimation(Animation.Ability2_Loop);
	}
}
