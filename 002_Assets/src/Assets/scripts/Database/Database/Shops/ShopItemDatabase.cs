/*
 * Builds shop item records from binary data and, after setup, checks each discount-sale item
 * against the item it discounts. Each failed check throws an Exception, so setup stops at the
 * first item that does not match.
 */
using System;
using System.IO;

/// <summary>
/// ショップ商品マスターの読み込み及び、実質的な取得を行うためのクラスです。
/// 読み込み設定などもココで行います。
/// </summary>
internal sealed class ShopItemDatabase : Database<ShopItemDatabase, ShopItemData>
{
	internal ShopItemDatabase() : base("shop_items", 1)
	{
	}

	public override void AfterSetup()
	{
		foreach (ShopItemData item in AllDataToArray)
        {
            // 特売商品の特売元商品チェック
            if (item.sale_status == ShopSaleStatus.DiscountSale)
            {
				// The original must exist before Get is called on its id.
				if (!ContainsId(item.discount_original_id))
				{
					throw new Exception( "特売商品の特売元商品IDが指定されていますが、その商品が存在しません id=" + item.id +" original_item_id="+item.discount_original_id+" item_name=["+item.name+"]");
				}

				ShopItemData originalItem = Get(item.discount_original_id);
                // Only Normal or Sale items may be discounted, so an item that discounts another
                // discount-sale item is rejected.
                if (originalItem.sale_status != ShopSaleStatus.Normal && originalItem.sale_status != ShopSaleStatus.Sale)
                {
					throw new Exception( "特売商品の特売元商品に指定できるのは、通常販売のものか、販売抑制しているもののみです id=" + item.id +" original_item_id="+item.discount_original_id+" item_name=["+item.name+"]");
				}

                // A discount must sell the same underlying item as its original.
                if( originalItem.item_id != item.item_id )
                {
					throw new Exception( "特売商品のアイテムIDと、特売元商品のアイテムIDが異なります id=" + item.id +" original_item_id="+item.discount_original_id+" item_id="+item.item_id+" original_item.item_id="+originalItem.item_id);
                }


                // Both must have the same sale_crystal value, whether it is set or not.
                if (item.sale_crystal != originalItem.sale_crystal)
                {
					throw new Exception( "特売商品の販売方法と、特売元の商品の販売方法が異なります (両方クリスタルである必要があります) id=" + item.id +" original_item_id="+item.discount_original_id+" name=["+item.name+"]");
                }
            }
        }
	}

	internal override DatabaseData Create (BinaryReader reader)
	{
		ShopItemData item = new ShopItemData ();
		// Fills the new record through ShopItemData's binary Deserialize with its default
		// arguments.
		item.Deserialize (reader);
		return item;
	}
}
