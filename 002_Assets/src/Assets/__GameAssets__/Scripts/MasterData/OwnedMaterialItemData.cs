/*
 * Stackable owned item fixed to the Material category and counted by item_count.
 */
using System;

[global::System.Serializable]
internal sealed class OwnedMaterialItemData : OwnedStackableItemData
{
	OwnedMaterialItemData()
		: base(ItemCategory.Material)
	{
	}
}
