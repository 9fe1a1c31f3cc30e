/*
 * Non-stackable recipe item that also carries a read-only failed_count field.
 */
using System;

[global::System.Serializable]
internal sealed class OwnedItemSynthRecipeData : OwnedNonStackableItemData
{
	internal readonly int failed_count;


	OwnedItemSynthRecipeData()
		: base(ItemCategory.ItemSynthRecipe)
	{
	}
}
