/*
 * Discount shop entry that lazily resolves its own ShopItemData row and the original row it
 * discounts, caching both. AfterSetup clears the caches so the next read looks them up with the
 * freshly loaded id. The daily limit logic treats limit_day_cnt 0 as unlimited and otherwise
 * subtracts user_day_count from it.
 */
using System;

[Serializable]
internal class DiscountShopItemData : DataBasis
{
	internal int id;

	internal int discount_original_id;

	internal int user_day_count;

	[NonSerialized]
	private ShopItemData shopItemData;

	[NonSerialized]
	private ShopItemData originalShopItemData;

	internal DiscountShopItemData()
	{
	}

	internal ShopItemData ShopItemData
	{
		get
		{
			if (this.shopItemData == null)
			{
				this.shopItemData = Database<ShopItemDatabase, ShopItemData>.Get(this.id);
			}
			return this.shopItemData;
		}
	}

	internal ShopItemData OriginalShopItemData
	{
		get
		{
			if (this.originalShopItemData == null)
			{
				// The original row is found through the discounted row's discount_original_id, not
				// through this object's own discount_original_id field.
				this.originalShopItemData = Database<ShopItemDatabase, ShopItemData>.Get(this.ShopItemData.discount_original_id);
			}
			return this.originalShopItemData;
		}
	}

	public override void AfterSetup()
	{
		this.shopItemData = null;
		this.originalShopItemData = null;
	}

	internal int PossibleDailyPurchaseNum
	{
		get
		{
			// For example, a limit of 3 with a count of 1 leaves 2; a count of 5 gives -2, which
			// is clamped to 0.
			int num = this.ShopItemData.limit_day_cnt - this.user_day_count;
			if (num <= 0)
			{
				num = 0;
			}
			return num;
		}
	}

	internal bool IsPossibleToPurchaseAccordingToDailyLimit
	{
		get
		{
			// A limit of 0 means unlimited, whatever the count.
			return this.ShopItemData.limit_day_cnt == 0 || this.PossibleDailyPurchaseNum > 0;
		}
	}

	/// <summary>
	/// Not capped at the daily limit; PossibleDailyPurchaseNum clamps at 0 instead.
	/// </summary>
	internal void AddDailyPurchaseNum(int num)
	{
		this.user_day_count += num;
	}
}
