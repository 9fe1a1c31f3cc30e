/*
 * Base for owned items kept as a quantity: IsStackable is true and Count reads item_count, so a
 * zero or negative count makes IsDeleted true.
 */
using System;

[global::System.Serializable]
internal abstract class OwnedStackableItemData : OwnedItemData
{
	protected readonly int item_count;


	protected OwnedStackableItemData(ItemCategory itemCategory)
		: base(itemCategory)
	{
	}
	protected OwnedStackableItemData(int ownedId, ItemCategory itemCategory, int itemId)
		: base(ownedId, itemCategory, itemId)
	{
	}

	internal override bool IsStackable
	{
		get { return true; }
	}

	protected override int DirectCount
	{
		get { return item_count; }
	}
}
