using System;
using System.Collections.Generic;

[Serializable]
internal sealed class HouseData : DataBasis
{
	internal int room_item_id;
	internal int furnishing_item_id;

	internal int Get(HouseItemCategory category)
	{
		switch (category)
		{
		case HouseItemCategory.Room:
			return this.room_item_id;
		case HouseItemCategory.Furnishing:
			return this.furnishing_item_id;
		default:
			return 0;
		}
	}

	internal void Set(HouseItemCategory category, int ownedItemId)
	{
		switch (category)
		{
		case HouseItemCategory.Room:
			this.room_item_id = ownedItemId;
			break;
		case HouseItemCategory.Furnishing:
			this.furnishing_item_id = ownedItemId;
			break;
		}
	}

	internal bool IsEquipped(OwnedData ownedData)
	{
		if (ownedData == null || ownedData.id == 0)
		{
			return false;
		}
		return this.room_item_id == ownedData.id || this.furnishing_item_id == ownedData.id;
	}

	/// <summary>見えている (設定中、なければ既定の) 家アイテム</summary>
	internal HouseItemData GetVisibleItemData(HouseItemCategory category)
	{
		int ownedId = Get(category);
		if (ownedId != 0 && GameManager.HouseItems != null)
		{
			OwnedHouseItemData owned = GameManager.HouseItems.ReferenceListItemAtType(ownedId);
			if (owned != null && owned.itemData != null && owned.itemData.houseItemData != null)
			{
				return owned.itemData.houseItemData;
			}
		}
		return GetDefaultItemData(category);
	}

	/// <summary>カテゴリの既定 (ID が最小の) 家アイテム</summary>
	internal HouseItemData GetDefaultItemData(HouseItemCategory category)
	{
		HouseItemData found = null;
		foreach (HouseItemData data in Database<HouseItemDatabase, HouseItemData>.AllData)
		{
			if (data.house_category_id == category && (found == null || data.id < found.id))
			{
				found = data;
			}
		}
		return found;
	}
}
