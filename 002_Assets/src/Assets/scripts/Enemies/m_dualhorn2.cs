/// <summary>
/// Enemy with no auto-attack whose part break plays the damage animation, marks the running ability
/// as resulted and ends its effect. Being damaged plays a voice sound before the base handling.
/// </summary>
internal class m_dualhorn2 : EnemyCommonData
{
	internal override void AutoAttacking()
	{
	}

	internal override void BreakParticularPart(Ability ability)
	{
		RequestPlayAnimation(Animation.Damage);
		abilityController.status = AbilityController.AbilityStatus.Resulted;
		if (abilityController.effect != null && abilityController.effect.GetComponent<AbilityEffect>() != null)
		{
			abilityController.effect.GetComponent<AbilityEffect>().End();
		}
	}

	internal override void Damaged()
	{
		SoundUtility.PlaySE(base.gameObject, "COMBAT_M_DUALHORN_01_VOICE_DANAGE");
		base.Damaged();
	}

	internal override void Die()
	{
		base.Die();
	}
}
