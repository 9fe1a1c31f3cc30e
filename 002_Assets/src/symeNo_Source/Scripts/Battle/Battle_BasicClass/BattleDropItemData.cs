/*
 * Records one item drop as item id, count and the mob it came from, and loads the item's static
 * data from the item database unless the id is GlobalDefinition.INVALID_ID.
 */
using System;
using UnityEngine;

[Serializable]
internal class BattleDropItemData : DataBasis
{
	internal readonly int item_id;

	internal readonly int item_count;

	internal readonly int mob_id;

	[NonSerialized]
	internal ItemData itemData;

	private BattleDropItemData()
	{
	}

	internal BattleDropItemData(int dropItemId, int dropItemCount, int mobId)
	{
		this.item_id = dropItemId;
		this.item_count = dropItemCount;
		this.mob_id = mobId;
		this.AfterSetup();
	}

	/// <summary>
	/// With an item_id equal to INVALID_ID, itemData stays null, so callers must allow for a drop
	/// that has no item data.
	/// </summary>
	public override void AfterSetup()
	{
		if (this.item_id != GlobalDefinition.INVALID_ID)
		{
			this.itemData = Database<ItemDatabase, ItemData>.Get(this.item_id);
		}
	}
}
