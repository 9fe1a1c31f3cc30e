/*
 * Builds one battle deck slot: it keeps the slot kind and turns the slot's abilities into
 * BattleAbilityData. A normal slot holds only ability ids, which are looked up through
 * GameManager.Abilities. A mission-guest slot already carries full OwnedAbilityData entries, which
 * are used as they are. Either way the ability list keeps the order of the source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal sealed class BattleDeckSlotData : DataBasis
{
	internal readonly AbilitySlotType kind;

	internal readonly List<BattleAbilityData> abilities;

	private BattleDeckSlotData()
	{
	}

	internal BattleDeckSlotData(DeckSlotData deckSlotData)
	{
		this.kind = deckSlotData.kind;
		this.abilities = BattleDeckSlotData.ChangeDeckSlotData(deckSlotData);
	}

	internal BattleDeckSlotData(DeckSlotDataForMissionGuest deckSlotData)
	{
		this.kind = deckSlotData.kind;
		this.abilities = BattleDeckSlotData.ChangeDeckSlotData(deckSlotData);
	}

	/// <summary>
	/// Each id in user_ability_ids is a key into GameManager.Abilities, and the entry found there
	/// supplies item_id and level, so an id has to be present there for the conversion to work.
	/// </summary>
	private static List<BattleAbilityData> ChangeDeckSlotData(DeckSlotData deckSlotData)
	{
		List<BattleAbilityData> list = new List<BattleAbilityData>();
		foreach (int key in deckSlotData.user_ability_ids)
		{
			OwnedAbilityData ownedAbilityData = GameManager.Abilities.GetListItemAtType(key);
			BattleAbilityData item = new BattleAbilityData(ownedAbilityData.item_id, ownedAbilityData.level);
			list.Add(item);
		}
		return list;
	}

	/// <summary>
	/// Guest slots carry their OwnedAbilityData inline, so no lookup in GameManager.Abilities is
	/// needed.
	/// </summary>
	private static List<BattleAbilityData> ChangeDeckSlotData(DeckSlotDataForMissionGuest deckSlotData)
	{
		List<BattleAbilityData> list = new List<BattleAbilityData>();
		foreach (OwnedAbilityData ownedAbilityData in deckSlotData.user_abilities)
		{
			BattleAbilityData item = new BattleAbilityData(ownedAbilityData.item_id, ownedAbilityData.level);
			list.Add(item);
		}
		return list;
	}
}
