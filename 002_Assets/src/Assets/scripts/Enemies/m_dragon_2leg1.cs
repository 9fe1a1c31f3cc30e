/// <summary>
/// Enemy that hits its target in melee on each auto-attack and, when a part breaks, closes its
/// running ability and effect. Damage and death keep the base behaviour.
/// </summary>
internal class m_dragon_2leg1 : EnemyCommonData
{
	internal override void AutoAttacking()
	{
		// Attacks only a living target with HP above zero, so nothing lands on a defeated one.
		if (alive && targetPC != null && targetPC.attribute.HP > 0f)
		{
			RequestPlayAnimation(Animation.NormalAttack);
			timeAfterLastAttack = 0f;
			Damage.MeleeAttackDamage(attribute, targetPC.attribute, 0.5f);
		}
	}

	internal override void Damaged()
	{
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
		base.Die();
	}
}
