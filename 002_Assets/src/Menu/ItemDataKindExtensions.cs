// Game helper (missing from the first commit), written from its callers: the award detail dialog asks an item
// its kind as itemData.IsItemEquip() and so on, MenuUtility's tests called as extension methods.
internal static class ItemDataKindExtensions
{
	internal static bool IsItemEquip(this ItemData itemData)
	{
		return MenuUtility.IsItemEquip(itemData);
	}

	internal static bool IsItemAbilityBond(this ItemData itemData)
	{
		return MenuUtility.IsItemAbilityBond(itemData);
	}

	internal static bool IsItemAbility(this ItemData itemData)
	{
		return MenuUtility.IsItemAbility(itemData);
	}

	internal static bool IsItemMaterial(this ItemData itemData)
	{
		return MenuUtility.IsItemMaterial(itemData);
	}

	internal static bool IsItemRecipes(this ItemData itemData)
	{
		return MenuUtility.IsItemRecipes(itemData);
	}
}
