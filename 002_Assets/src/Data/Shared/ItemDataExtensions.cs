internal static class ItemDataExtensions
{
	/// <summary>装備アイテムか</summary>
	internal static bool IsItemEquip(this ItemData itemData)
	{
		return itemData.category_id == ItemCategory.Equippable;
	}

	/// <summary>絆のアビリティ (NPC を呼ぶアビリティ) か</summary>
	internal static bool IsItemAbilityBond(this ItemData itemData)
	{
		return itemData.category_id == ItemCategory.Ability && itemData.abilityData != null && itemData.abilityData.GetBondNpcId() > 0;
	}

	/// <summary>アビリティか</summary>
	internal static bool IsItemAbility(this ItemData itemData)
	{
		return itemData.category_id == ItemCategory.Ability;
	}

	/// <summary>素材か</summary>
	internal static bool IsItemMaterial(this ItemData itemData)
	{
		return itemData.category_id == ItemCategory.Material;
	}

	/// <summary>合成のレシピか</summary>
	internal static bool IsItemRecipes(this ItemData itemData)
	{
		return itemData.category_id == ItemCategory.ItemSynthRecipe;
	}
}
