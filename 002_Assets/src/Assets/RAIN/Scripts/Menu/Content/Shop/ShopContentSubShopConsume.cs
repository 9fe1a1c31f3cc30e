/*
 * Lists every shop item whose item category is Consumable, sorted by sortKey with DiscountSale
 * items moved ahead, and hands them to the base as a standard shop. The same category test decides
 * which discount items count for the sale icon.
 */
using System.Collections;

// ShopItemDataのものを購入。
// ItemDataのタイプがItemCategory.Consumableのものは全てここで取得
[System.Serializable]
internal sealed class ShopContentSubShopConsume : ShopContentSubBase {
	
#region コンストラクタ
	
	public ShopContentSubShopConsume()
	{
	}
	
#endregion

#region publicメソッド
	
	internal override IEnumerator RunInit()
	{
		int sortKeyOffsetForDiscount = -214748364;
		
		System.Collections.SortedList sortList = new System.Collections.SortedList();
		
		foreach(ShopItemData data in Database<ShopItemDatabase, ShopItemData>.AllDataToArray)
		{
			if(IsShopItemDataOnThisShop(data))
			{
				int offset = (data.sale_status == ShopSaleStatus.DiscountSale)? sortKeyOffsetForDiscount: 0;
			
				// Subtracting the offset puts DiscountSale items first; SortedList.Add throws if
				// two items end with the same key.
				sortList.Add(data.sortKey + offset, data);
			}
		}
		
		// Passing true makes the base keep only items paid with Crystal or Gill, so consumables
		// with other payment types are not listed.
		yield return StartCoroutine(base.RunInit(sortList, true));
	}

	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}

	protected override bool IsDiscountShopItemOnThisShop(DiscountShopItemData item)
	{
        var shopItem = item.ShopItemData;
        if (shopItem == null)
            return false;

        return IsShopItemDataOnThisShop(shopItem);
	}

    private bool IsShopItemDataOnThisShop(ShopItemData data)
	{
        if (data.itemData.category_id == ItemCategory.Consumable)
			return true;

		return false;
	}
	
#endregion
};
