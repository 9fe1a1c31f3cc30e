using System;

[Serializable]
internal sealed class ItemPurchaseData : DataBasis
{
	internal static readonly string KEY_NAME = "shop_item_id";

	internal int shop_item_id;
	internal int total_count;

	internal ItemPurchaseData()
	{
	}

	internal ItemPurchaseData(int shopItemId)
	{
		this.shop_item_id = shopItemId;
	}
}
