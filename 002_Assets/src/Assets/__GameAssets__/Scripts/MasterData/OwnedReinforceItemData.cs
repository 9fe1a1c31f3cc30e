/*
 * Owned items that level up: they store level, exp and limit_over, and AfterSetup builds a display
 * name while subclasses fill max level and sell price. ReinforceExp works out how much experience
 * this item gives when used as synthesis material. It takes a base value from the item's category
 * data, scales it by the level factor of its reinforcement row, then applies a same-type bonus
 * constant, and finally rounds with CeilToInt.
 */
using System;

[global::System.Serializable]
internal abstract class OwnedReinforceItemData : OwnedNonStackableItemData
{
	/// <summary>
	/// The initializer gives 1 unless the four-argument constructor sets a level.
	/// </summary>
	internal readonly int level = 1;
	internal readonly int exp;
	internal readonly int limit_over;

	/// <summary>
	/// Computed fields excluded from serialization; they hold nothing until AfterSetup runs.
	/// </summary>
	[NonSerialized]
	internal string disp_name;
	[NonSerialized]
	internal int max_level;
	[NonSerialized]
	internal int sell_price;


	protected OwnedReinforceItemData(ItemCategory itemCategory)
		: base(itemCategory)
	{
	}
	protected OwnedReinforceItemData(int ownedId, ItemCategory itemCategory, int itemId, int level)
		: base(ownedId, itemCategory, itemId)
	{
		this.level = level;

		// This is a virtual call, so subclass overrides also run here, before their own
		// constructor bodies.
		AfterSetup();
	}

	public override void AfterSetup()
	{
		base.AfterSetup();

		string[] limitOverIconNames = new string[] { string.Empty, "＋", "＋＋", "改",
			"＋４", "＋５", "＋６", "＋７", "＋８", "＋９" };
		// limit_over is clamped to 0..9 to index the ten suffixes: -1 uses the empty first entry
		// and 12 uses the last one.
		int limitOverIndex = limit_over;
		if (limitOverIndex < 0)
		{
			limitOverIndex = 0;
		}
		if (limitOverIndex > 9)
		{
			limitOverIndex = 9;
		}
		string limitOverIconName = limitOverIconNames[limitOverIndex];
		disp_name = itemData.name + limitOverIconName;
	}

	internal override string Name
	{
		get { return disp_name; }
	}

	internal override int Level
	{
		get { return level; }
	}

	internal override int MaxLevel
	{
		get { return max_level; }
	}

	internal override int Exp
	{
		get { return exp; }
	}

	internal override int SellPrice
	{
		get { return sell_price; }
	}

	internal override int ReinforceExp(ItemData baseItemData)
	{
		float result = 0;
		// One branch picks the base experience; reinforce items that are neither equippable nor
		// ability use the common item data.
		bool isEquippable = this as OwnedEquippableItemData != null;
		bool isAbility = this as OwnedAbilityData != null;
		if (isEquippable)
		{
			result = itemData.equippableItemData.ReinforceExp;
		}
		else if (isAbility)
		{
			result = itemData.abilityData.ReinforceExp;
		}
		else
		{
			result = itemData.commonItemData.ReinforceExp;
		}

		// The level factor stays 1 when no reinforcement row matches the group and level.
		float levelFactor = 1.0f;
		if (isEquippable)
		{
			int groupId = itemData.equippableItemData.reinforcement_group_id;
			ReinforceEquippableItemData reinforceData = ReinforceEquippableItemDatabase.Get(groupId, level);
			if (reinforceData != null)
			{
				levelFactor = reinforceData.exp_factor;
			}
		}
		else if (isAbility)
		{
			// Summon abilities use the summoned NPC table; other abilities use the ability
			// reinforcement table.
			if (itemData.abilityData.category_id == AbilityCategory.SummonNpc)
			{
				int groupId = itemData.abilityData.reinforcement_group_id;
				SummonedNpcData reinforceData = SummonedNpcDatabase.Get(groupId, level);
				if (reinforceData != null)
				{
					levelFactor = reinforceData.exp_factor;
				}
			}
			else
			{
				int groupId = itemData.abilityData.reinforcement_group_id;
				ReinforceAbilityData reinforceData = ReinforceAbilityDatabase.Get(groupId, level);
				if (reinforceData != null)
				{
					levelFactor = reinforceData.exp_factor;
				}
			}
		}

		result *= levelFactor;

		// The type bonus applies only when the base item and this item share a type, weapon with
		// weapon or armor with armor; abilities always match.
		if (isEquippable)
		{
			if (IsWeapon(baseItemData) && IsWeapon(itemData))
			{
				float typeFactor = Database<GameConstantDatabase, GameConstantData>.Get("SYNTH_WEAPON_TYPE_FACTOR").FloatValue;
				result *= typeFactor;
			}
			else if (IsArmor(baseItemData) && IsArmor(itemData))
			{
				float typeFactor = Database<GameConstantDatabase, GameConstantData>.Get("SYNTH_ARMOR_TYPE_FACTOR").FloatValue;
				result *= typeFactor;
			}
		}
		else if (isAbility)
		{
			if (IsAbility(baseItemData) && IsAbility(itemData))
			{
				float typeFactor = Database<GameConstantDatabase, GameConstantData>.Get("SYNTH_ABILITY_TYPE_FACTOR").FloatValue;
				result *= typeFactor;
			}
		}

		// Example: base 10, level factor 1.5 and type factor 2 give 30 before rounding.
		return MenuUtility.CeilToInt(result);
	}

	static bool IsWeapon(ItemData checkItemData)
	{
		// Weapon materials count as weapons for the type bonus.
		return	   checkItemData.equippableItemData.category_id == EquippableItemCategory.Weapon
				|| checkItemData.equippableItemData.category_id == EquippableItemCategory.WeaponMaterial;
	}

	static bool IsArmor(ItemData checkItemData)
	{
		return	   checkItemData.equippableItemData.category_id == EquippableItemCategory.Clothes
				|| checkItemData.equippableItemData.category_id == EquippableItemCategory.Hat
				|| checkItemData.equippableItemData.category_id == EquippableItemCategory.Glasses
				|| checkItemData.equippableItemData.category_id == EquippableItemCategory.Mask
				|| checkItemData.equippableItemData.category_id == EquippableItemCategory.Ring
				|| checkItemData.equippableItemData.category_id == EquippableItemCategory.Pendant
				|| checkItemData.equippableItemData.category_id == EquippableItemCategory.ClothesMaterial;
	}

	static bool IsAbility(ItemData checkItemData)
	{
		//全部のアビリティがアビリティ同士合成可能。
		return true;
	}
}
