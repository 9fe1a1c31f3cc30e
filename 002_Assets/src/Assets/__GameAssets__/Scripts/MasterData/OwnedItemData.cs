/*
 * Owned record tied to one item master row through item_id. AfterSetup loads that row and rejects
 * a mismatched category, and after that name, sell price and reinforcement experience are read
 * from it. Static helpers wrap the OwnedData searches for item records, by owned id or by master
 * item id.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[global::System.Serializable]
internal abstract class OwnedItemData : OwnedDeliverableData
{
	internal readonly int item_id;
	[NonSerialized]
	internal ItemData itemData;


	protected OwnedItemData(ItemCategory itemCategory)
		: base(OwnedCategory.Item, itemCategory)
	{
	}
	protected OwnedItemData(int ownedId, ItemCategory itemCategory, int itemId)
		: base(ownedId, OwnedCategory.Item, itemCategory)
	{
		item_id = itemId;
	}

	public override void AfterSetup()
	{
		itemData = Database<ItemDatabase, ItemData>.Get(item_id);
		// Throws when the master row's category differs from the one fixed by the subclass, for
		// example a material record pointing at an equippable row.
		if (itemData.category_id != itemCategory)
		{
			throw new Exception("not match item category. id=" + id + " item_id=" + item_id
				+ " ownedItemCategory=" + itemCategory + " dataItemCategory=" + itemData.category_id);
		}
	}

	internal override ItemData ItemData
	{
		get { return itemData; }
	}

	internal override string Name
	{
		get { return itemData.name; }
	}

	internal override int SellPrice
	{
		get { return itemData.commonItemData.sell_price; }
	}

	internal override int ReinforceExp(ItemData baseItemData)
	{
		int result = 0;
		// In this version only reinforcement catalyst consumables give experience, taken from
		// effect_value_sub; every other item gives 0.
		if (itemData.consumableItemData != null)
		{
			if (itemData.consumableItemData.category_id == ConsumableItemCategory.ReinforcementCatalyst)
			{
				result = itemData.consumableItemData.effect_value_sub;
			}
		}
		return result;
	}

	internal static T SearchOwnedItemData<T>(int ownedItemId, List<T> items)
		where T : OwnedItemData
	{
		return SearchOwnedData<T>(ownedItemId, items);
	}

	internal static int SearchOwnedItemMasterId<T>(int ownedItemId, List<T> items)
		where T : OwnedItemData
	{
		T ownedItemData = SearchOwnedItemData<T>(ownedItemId, items);
		if (ownedItemData == null)
		{
			// Missing or invalid owned ids map to the invalid value instead of null.
			return GlobalDefinition.INVALID_VALUE;
		}
		return ownedItemData.item_id;
	}

	internal static List<OwnedItemData> SearchOwnedListFromMasterId(int itemId, IList items)
	{
		List<OwnedItemData> result = SearchOwnedList<OwnedItemData>(items, (data) => { return data.item_id == itemId; });
		return result;
	}
}
