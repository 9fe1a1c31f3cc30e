/*
 * Base for owned items held one per record: Count stays 1 unless removed_at is set, which makes
 * Count return 0 and IsDeleted true.
 */
using System;

[global::System.Serializable]
internal abstract class OwnedNonStackableItemData : OwnedItemData
{
	protected readonly UnixTimeForServer removed_at;


	protected OwnedNonStackableItemData(ItemCategory itemCategory)
		: base(itemCategory)
	{
	}
	protected OwnedNonStackableItemData(int ownedId, ItemCategory itemCategory, int itemId)
		: base(ownedId, itemCategory, itemId)
	{
	}

	protected override UnixTimeForServer RemovedAt
	{
		get { return removed_at; }
	}
}
