/// <summary>
/// Gives a summoned NPC a single ability slot together with hooks for its appearance bomb.
/// SetNpcAbilityChain keeps only the IDs before the first zero; for example, {5,7,0,9} yields two
/// abilities. Each Ability component is added to this GameObject using the matching entry of
/// abilityLevels. ThrowAbility reads that slot and forwards the result to the manager's NPC path.
/// BombInAppearance runs the summoning effect's bomb coroutine at this position.
/// </summary>
internal class NPCAbilityController : AbilityController
{
	internal AbilityEffectEx summoningAbilityEffect;

	internal Ability bombAbility;

	internal void SetNpcAbilityChain(int[] abilityIDs, int[] abilityLevels, AbilityEffectEx whatSummoning, Ability bomb)
	{
		int num = 0;
		int num2 = abilityIDs.Length;
		while (num < num2)
		{
			if (abilityIDs[num] == 0)
			{
				num2 = num;
				break;
			}
			num++;
		}
		summoningAbilityEffect = whatSummoning;
		bombAbility = bomb;
		abilitySlots = new AbilityController.abilitySlot[1];
		abilitySlots[0] = new AbilityController.abilitySlot();
		abilitySlots[0].slot = new Ability[num2];
		num = 0;
		while (num < num2)
		{
			Ability ability;
			AbilityData abData = Database<AbilityDatabase, AbilityData>.Get(abilityIDs[num]);
			ability = base.gameObject.AddComponent<Ability>();
			ability.SetAbilityData(abData, abilityLevels[num]);
			abilitySlots[0].slot[num] = ability;
			num++;
		}
	}

	internal void BombInAppearance()
	{
		summoningAbilityEffect.StartCoroutine(summoningAbilityEffect.SummonedNpcBomb(thisPlayer.attribute, base.transform.position, bombAbility));
	}

	internal override void ThrowAbility(int slotIndex, int abilityIndex, bool failed)
	{
		Ability ab = abilitySlots[slotIndex].slot[abilityIndex];
		manager.ThrowNpcAbility(ab, failed);
	}
}
