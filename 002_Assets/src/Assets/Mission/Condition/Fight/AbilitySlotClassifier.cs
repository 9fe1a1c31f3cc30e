using System.Collections.Generic;

/// <summary>
/// アビリティスロット（チェーン）の分類と威力の計算.
/// </summary>
internal static class AbilitySlotClassifier
{
	// アビリティの種類 → スロットの種類.
	private static AbilitySlotType ToSlotType(Ability.AbilityType type)
	{
		switch (type)
		{
			case Ability.AbilityType.Heal:			return AbilitySlotType.Heal;
			case Ability.AbilityType.Tactics:		return AbilitySlotType.Tactics;
			case Ability.AbilityType.Shoot:			return AbilitySlotType.Shoot;
			case Ability.AbilityType.Cut:			return AbilitySlotType.Cut;
			case Ability.AbilityType.Penetration:	return AbilitySlotType.Penetration;
			case Ability.AbilityType.Shock:			return AbilitySlotType.Shock;
			case Ability.AbilityType.Fire:			return AbilitySlotType.Fire;
			case Ability.AbilityType.Ice:			return AbilitySlotType.Ice;
			case Ability.AbilityType.Thunder:		return AbilitySlotType.Thunder;
			case Ability.AbilityType.Wind:			return AbilitySlotType.Wind;
			case Ability.AbilityType.Light:			return AbilitySlotType.Light;
			case Ability.AbilityType.Dark:			return AbilitySlotType.Dark;
		}
		return AbilitySlotType.Void;
	}

	// 1つのアビリティのスロットの種類（カテゴリが優先）.
	private static AbilitySlotType ToSlotType(AbilityCategory category, Ability.AbilityType type)
	{
		switch (category)
		{
			case AbilityCategory.SummonNpc:
			case AbilityCategory.Collaboration:
				return AbilitySlotType.Friendship;
			case AbilityCategory.SummonMars:
				return AbilitySlotType.TheEnd;
			case AbilityCategory.Heal:
				return AbilitySlotType.Heal;
			case AbilityCategory.Buff:
			case AbilityCategory.Debuff:
				return AbilitySlotType.Tactics;
		}
		return ToSlotType(type);
	}

	// マスターデータからアビリティの種類を求める（Ability.SetAbilityData と同じ分け方）.
	private static Ability.AbilityType GetAbilityType(CommonAbilityData data)
	{
		switch (data.category_id)
		{
			case AbilityCategory.Heal:
				return Ability.AbilityType.Heal;
			case AbilityCategory.Buff:
			case AbilityCategory.Debuff:
				return Ability.AbilityType.Tactics;
			case AbilityCategory.MagicAttack:
				switch (data.element_type)
				{
					case AbilityElement.Fire:		return Ability.AbilityType.Fire;
					case AbilityElement.Ice:		return Ability.AbilityType.Ice;
					case AbilityElement.Thunder:	return Ability.AbilityType.Thunder;
					case AbilityElement.Wind:		return Ability.AbilityType.Wind;
					case AbilityElement.Light:		return Ability.AbilityType.Light;
					case AbilityElement.Dark:		return Ability.AbilityType.Dark;
				}
				return Ability.AbilityType.Non;
			case AbilityCategory.PhysicalAttack:
				if (data.weapon_category == WeaponCategory.MagicalGun)
				{
					return Ability.AbilityType.Shoot;
				}
				if (data.shock >= data.cut && data.shock >= data.penetration)
				{
					return Ability.AbilityType.Shock;
				}
				if (data.penetration >= data.cut)
				{
					return Ability.AbilityType.Penetration;
				}
				return Ability.AbilityType.Cut;
		}
		return Ability.AbilityType.Non;
	}

	// 種類の並びから多数決で決める.
	private static AbilitySlotType Majority(List<AbilitySlotType> types)
	{
		if (types.Count == 0)
		{
			return AbilitySlotType.Null;
		}
		if (types.Contains(AbilitySlotType.Friendship))
		{
			return AbilitySlotType.Friendship;
		}
		AbilitySlotType best = types[0];
		int bestCount = 0;
		for (int i = 0; i < types.Count; i++)
		{
			int count = 0;
			for (int j = 0; j < types.Count; j++)
			{
				if (types[j] == types[i])
				{
					count++;
				}
			}
			if (count > bestCount)
			{
				best = types[i];
				bestCount = count;
			}
		}
		return best;
	}

	internal static AbilitySlotType ClaasifyTheSlot(Ability[] slot)
	{
		List<AbilitySlotType> types = new List<AbilitySlotType>();
		if (slot != null)
		{
			foreach (Ability ability in slot)
			{
				if (ability != null)
				{
					types.Add(ToSlotType((AbilityCategory)ability.categoryID, ability.abilityType));
				}
			}
		}
		return Majority(types);
	}

	internal static AbilitySlotType ClaasifyTheSlot(AbilityData[] datas, int[] levels)
	{
		List<AbilitySlotType> types = new List<AbilitySlotType>();
		if (datas != null)
		{
			foreach (AbilityData data in datas)
			{
				if (data != null)
				{
					types.Add(ToSlotType(data.category_id, GetAbilityType(data)));
				}
			}
		}
		return Majority(types);
	}

	// チェーンの魔法攻撃力の合計.
	internal static int GetMagicAttackPower(Ability[] slot)
	{
		int power = 0;
		if (slot != null)
		{
			foreach (Ability ability in slot)
			{
				if (ability != null)
				{
					power += ability.MAGIC_POWER;
				}
			}
		}
		return power;
	}

	// チェーンの魔法攻撃力と物理攻撃力の合計.
	internal static int GetMagicPower_AND_AttackPower(Ability[] slot)
	{
		int power = 0;
		if (slot != null)
		{
			foreach (Ability ability in slot)
			{
				if (ability != null)
				{
					power += ability.MAGIC_POWER + ability.ATTACK_POWER;
				}
			}
		}
		return power;
	}

	// デッキの強さ: 各スロットのアビリティの物理攻撃と魔法攻撃の合計.
	internal static int GetAbilityStylePower(DeckData deckData)
	{
		int power = 0;
		if (deckData == null || deckData.slots == null)
		{
			return power;
		}
		foreach (DeckSlotData slotData in deckData.slots)
		{
			if (slotData == null || slotData.user_ability_ids == null)
			{
				continue;
			}
			foreach (int ownedId in slotData.user_ability_ids)
			{
				OwnedAbilityData owned = GameManager.Abilities.GetListItemAtType(ownedId);
				BattleParameterAbility parameter = BattleParameterAbility.Create(owned);
				if (parameter != null)
				{
					power += parameter.attack + parameter.magic_attack;
				}
			}
		}
		return power;
	}
}
