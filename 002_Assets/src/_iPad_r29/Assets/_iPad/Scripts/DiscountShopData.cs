/*
 * Discount shop schedule with its items. AfterSetup sets isRotationSchedule when schedule is 0 and
 * turns the date part of start_at and end_at into whole-day UTC bounds. It also replaces a null
 * item list with an empty one and drops null entries, so the query members can iterate items
 * without per-entry null checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

[Serializable]
internal class DiscountShopData : DataBasis
{
	internal string start_at = string.Empty;

	internal string end_at = string.Empty;

	internal string name = string.Empty;

	internal string description = string.Empty;

	internal int schedule;

	internal int schedule_id;

	internal List<DiscountShopItemData> items;

	[NonSerialized]
	internal bool isRotationSchedule;

	[NonSerialized]
	internal DateTime? startAt;

	[NonSerialized]
	internal DateTime? endAt;

	internal DiscountShopData()
	{
	}

	/// <summary>
	/// False for a missing or empty list; true as soon as one item has no daily limit or still has
	/// purchases left today.
	/// </summary>
	internal bool HasDiscountShopItemsPossibleToBuy
	{
		get
		{
			if (this.items == null || this.items.Count <= 0)
			{
				return false;
			}
			foreach (DiscountShopItemData current in this.items)
			{
				if (current.IsPossibleToPurchaseAccordingToDailyLimit)
				{
					return true;
				}
			}
			return false;
		}
	}

	internal bool HasCategoryDiscountShopItems(ItemCategory category)
	{
		if (this.items != null)
		{
			foreach (DiscountShopItemData current in this.items)
			{
				if (current.ShopItemData.category_id == category)
				{
					return true;
				}
			}
		}
		return false;
	}

	public override void AfterSetup()
	{
		this.isRotationSchedule = (this.schedule == 0);
		string format = "yyyy/MM/dd HH:mm:ss";
		DateTimeFormatInfo invariantInfo = DateTimeFormatInfo.InvariantInfo;
		// AssumeUniversal together with AdjustToUniversal yields a DateTime of Kind Utc without
		// shifting the clock value.
		DateTimeStyles styles = DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal;
		bool flag = !string.IsNullOrEmpty(this.start_at);
		if (flag)
		{
			// Only the text before the first space is kept, so a value "D T" with any time T
			// starts at D 00:00:00.
			string[] array = this.start_at.Split(" ".ToCharArray());
			if (array.Length >= 1)
			{
				// ParseExact throws FormatException when the date part is not in yyyy/MM/dd form;
				// an empty start_at leaves startAt null.
				this.startAt = new DateTime?(DateTime.ParseExact(array[0] + " 00:00:00", format, invariantInfo, styles));
			}
		}
		bool flag2 = !string.IsNullOrEmpty(this.end_at);
		if (flag2)
		{
			string[] array2 = this.end_at.Split(" ".ToCharArray());
			if (array2.Length >= 1)
			{
				// The end bound is the last second of the end date, so the whole final day is
				// included.
				this.endAt = new DateTime?(DateTime.ParseExact(array2[0] + " 23:59:59", format, invariantInfo, styles));
			}
		}
		if (this.items == null)
		{
			this.items = new List<DiscountShopItemData>();
		}
		int num = 0;
		// The index advances only when nothing was removed, so consecutive nulls are all removed.
		while (num < this.items.Count)
		{
			if (this.items[num] == null)
			{
				this.items.RemoveAt(num);
			}
			else
			{
				num++;
			}
		}
	}
}
