/*
 * Owned ability item whose max level and sell price depend on the kind of reinforcement row its
 * level maps to, either an ability reinforcement row or a summoned NPC row. The public constructor
 * goes through the base constructor, which calls AfterSetup, so these values are computed at
 * creation.
 */
using System;

[global::System.Serializable]
internal sealed class OwnedAbilityData : OwnedReinforceItemData
{
	OwnedAbilityData()
		: base(ItemCategory.Ability)
	{
	}
	internal OwnedAbilityData(int ownedId, int itemId, int level)
		: base(ownedId, ItemCategory.Ability, itemId, level)
	{
	}


	public override void AfterSetup()
	{
		base.AfterSetup();

		DatabaseData reinforcedData = itemData.abilityData.GetReinforcementData(Level);
		ReinforceAbilityData reinforceAbilityData = reinforcedData as ReinforceAbilityData;
		SummonedNpcData summonedNpcData = reinforcedData as SummonedNpcData;
		int groupId = itemData.abilityData.reinforcement_group_id;

		if (reinforceAbilityData != null)
		{
			max_level = ReinforceAbilityDatabase.GetMaxLevel(groupId, limit_over);
		}
		else if (summonedNpcData != null)
		{
			max_level = SummonedNpcDatabase.GetMaxLevel(groupId, limit_over);
		}

		// Stays -1 when the base price is negative; otherwise base 100 with factor 0.25 gives 25
		// after CeilToInt.
		sell_price = -1;
		int sellPriceBase = itemData.commonItemData.sell_price;
		if (sellPriceBase >= 0)
		{
			float sellPriceFactor = 1.0f;
			if (reinforceAbilityData != null)
			{
				sellPriceFactor = reinforceAbilityData.sell_price_factor;
			}
			else if (summonedNpcData != null)
			{
				sellPriceFactor = summonedNpcData.sell_price_factor;
			}
			sell_price = MenuUtility.CeilToInt(sellPriceBase * sellPriceFactor);
		}
	}
}
