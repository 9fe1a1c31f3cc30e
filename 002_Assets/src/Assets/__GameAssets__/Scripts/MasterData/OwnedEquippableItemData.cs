/*
 * Owned equippable item whose max level comes from its reinforcement group and limit_over, and
 * whose sell price is the base item price scaled by the matching reinforcement row's factor.
 */
using System;

[global::System.Serializable]
internal sealed class OwnedEquippableItemData : OwnedReinforceItemData
{
	OwnedEquippableItemData()
		: base(ItemCategory.Equippable)
	{
	}

	public override void AfterSetup()
	{
		base.AfterSetup();

		int groupId = itemData.equippableItemData.reinforcement_group_id;

		max_level = ReinforceEquippableItemDatabase.GetMaxLevel(groupId, limit_over);

		// Stays -1 when no reinforcement row matches or the base price is negative.
		sell_price = -1;
		ReinforceEquippableItemData reinforceData = ReinforceEquippableItemDatabase.Get(this);
		if (reinforceData != null)
		{
			int sellPriceBase = itemData.commonItemData.sell_price;
			if (sellPriceBase >= 0)
			{
				float sellPriceFactor = reinforceData.sell_price_factor;
				sell_price = MenuUtility.CeilToInt(sellPriceBase * sellPriceFactor);
			}
		}
	}
}
