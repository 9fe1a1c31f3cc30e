// ItemPurchaseData (missing from the first commit, written from its callers): how many of a limited shop item
// the player has bought, as the server sends it in "shop_limit_item_counts" (keyed by shop_item_id).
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
