using System;

/// <summary>
/// まとめて売るアイテム (MessageItemSellItem の sell_items に入る)
/// </summary>
[Serializable]
internal sealed class ItemSellData : DataBasis
{
	internal ItemCategory category_id;
	internal long id;
	internal int item_count;

	internal ItemSellData()
	{
	}

	internal ItemSellData(ItemCategory categoryId, long ownedId, int count)
	{
		category_id = categoryId;
		id = ownedId;
		item_count = count;
	}
}
