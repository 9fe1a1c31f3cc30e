/// <summary>
/// Chooses the ability slot a friend character uses on entering the ability-attack state, then
/// hands off to the player ability-attack state. The order of choice is: a heal slot when HP is
/// below half, then the strongest available slot matching the target's weak point, then the
/// strongest available slot of any type. Friendship slots are passed over while a summoned NPC
/// exists. In an opening raid battle, slot 0 is forced. If no slot is found, the character goes
/// idle and the state ends without running base Start.
/// </summary>
internal class AIFsmState_MissionFriend_BattleAttack_AbilityAttack : AIFsmState_MissionPlayer_BattleAttack_AbilityAttack
{
	internal AIFsmState_MissionFriend_BattleAttack_AbilityAttack(PlayerCharacterOnMission character)
		: base(character)
	{
	}

	internal override void Start()
	{
		int slotIndex = -1;
		AbilityController ability = character.ability;
		// Below half of HP_MAX (for example HP 40 of 100), a heal slot is asked for first. Its
		// result is kept only if it is zero or more, which skips both searches below.
		if (character.attribute.HP < character.attribute.HP_MAX / 2)
		{
			slotIndex = ability.SelectAbilitySlot(AbilityController.NeededAbility.Heal);
		}
		AbilitySlotType targetWeakPoint = AbilityManager.Instance.GetTargetWeakPoint(character.targetEnemy.attribute);
		if (slotIndex < 0 && targetWeakPoint != AbilitySlotType.None)
		{
			// Because the search starts at 0, a matching slot with power 0 or less never wins.
			// That case falls through to the general search.
			int bestWeakPointPower = 0;
			for (int i = 0; i < ability.abilitySlots.Length; i++)
			{
				AbilityController.abilitySlot abilitySlot = ability.abilitySlots[i];
				if (abilitySlot.chainLength <= 0 || abilitySlot.slotType == AbilitySlotType.None)
				{
					continue;
				}
				if (targetWeakPoint == abilitySlot.slotType && abilitySlot.available)
				{
					bool usable = true;
					if (abilitySlot.slotType == AbilitySlotType.Friendship && MissionController.Instance != null && MissionController.Instance.IsExistSummonedNPC())
					{
						usable = false;
					}
					if (usable && bestWeakPointPower < AbilitySlotClassifier.GetMagicPower_AND_AttackPower(abilitySlot.slot))
					{
						slotIndex = i;
						bestWeakPointPower = AbilitySlotClassifier.GetMagicPower_AND_AttackPower(abilitySlot.slot);
					}
				}
			}
		}
		if (slotIndex < 0)
		{
			// Because the search starts at -10, slots with power down to -9 can still be chosen.
			// The strict comparison keeps the earlier slot when two slots tie.
			int bestPower = -10;
			for (int j = 0; j < ability.abilitySlots.Length; j++)
			{
				AbilityController.abilitySlot abilitySlot2 = ability.abilitySlots[j];
				if (abilitySlot2.chainLength <= 0 || abilitySlot2.slotType == AbilitySlotType.None || !abilitySlot2.available)
				{
					continue;
				}
				bool usable2 = true;
				if (abilitySlot2.slotType == AbilitySlotType.Friendship && MissionController.Instance != null && MissionController.Instance.IsExistSummonedNPC())
				{
					usable2 = false;
				}
				if (usable2 && bestPower < AbilitySlotClassifier.GetMagicPower_AND_AttackPower(abilitySlot2.slot))
				{
					slotIndex = j;
					bestPower = AbilitySlotClassifier.GetMagicPower_AND_AttackPower(abilitySlot2.slot);
				}
			}
		}
		// This overrides any earlier choice, including -1, so slot 0 is used even when no slot
		// passed the filters.
		if (MissionController.Instance.openingRaidBattle)
		{
			slotIndex = 0;
		}
		if (slotIndex < 0)
		{
			character.SetState(PlayerCharacterOnMission.PlayerState.Idle);
			step = Step.End;
			return;
		}
		// The ability is queued, its cooldown started and its target set before base.Start runs
		// the shared ability-attack flow.
		ability.StartCoroutine(ability.SetAbilityToUse(slotIndex));
		ability.abilitySlots[slotIndex].StartCoolDownTime();
		ability.abilityTarget = character.targetEnemy.attribute;
		base.Start();
	}
}
