// ShopItemDayLimitPurchaseData (missing from the first commit, written from its callers): how many of a shop item
// with a daily limit the player bought today, as shop/purchase sends it in "shop_day_limit_item_count".
using System;

[Serializable]
internal class ShopItemDayLimitPurchaseData : DataBasis
{
	internal int shop_item_id;
	internal int item_cnt;
}
