/*
 * Turns a saved deck, either a normal DeckData or a mission-guest deck, into its battle form. The
 * slot at the type's AUTO_SLOT_INDEX becomes autoSlot, and every other slot, kept in its original
 * order, becomes a command slot. Each slot is converted through BattleDeckSlotData, which resolves
 * the abilities in that slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal sealed class BattleDeckData : DataBasis
{
	internal readonly string name;

	internal readonly int strength;

	internal readonly BattleDeckSlotData autoSlot;

	internal readonly List<BattleDeckSlotData> commandSlots;

	private BattleDeckData()
	{
	}

	/// <summary>
	/// A null name is stored as an empty string, so later code can read name without a null check.
	/// </summary>
	private BattleDeckData(string name, int strength)
	{
		this.name = (name ?? string.Empty);
		this.strength = strength;
	}

	/// <summary>
	/// With AUTO_SLOT_INDEX 0 and four slots, slot 0 becomes autoSlot and slots 1, 2 and 3 fill
	/// commandSlots in that order.
	/// </summary>
	internal BattleDeckData(DeckData deckData) : this(deckData.name, deckData.strength)
	{
		this.autoSlot = new BattleDeckSlotData(deckData.slots[DeckData.AUTO_SLOT_INDEX]);
		this.commandSlots = new List<BattleDeckSlotData>();
		for (int i = 0; i < deckData.slots.Count; i++)
		{
			if (i != DeckData.AUTO_SLOT_INDEX)
			{
				BattleDeckSlotData item = new BattleDeckSlotData(deckData.slots[i]);
				this.commandSlots.Add(item);
			}
		}
	}

	/// <summary>
	/// Mirrors the DeckData constructor but uses the guest deck's own AUTO_SLOT_INDEX constant.
	/// </summary>
	internal BattleDeckData(DeckDataForMissionGuest deckData) : this(deckData.name, deckData.strength)
	{
		this.autoSlot = new BattleDeckSlotData(deckData.slots[DeckDataForMissionGuest.AUTO_SLOT_INDEX]);
		this.commandSlots = new List<BattleDeckSlotData>();
		for (int i = 0; i < deckData.slots.Count; i++)
		{
			if (i != DeckDataForMissionGuest.AUTO_SLOT_INDEX)
			{
				BattleDeckSlotData item = new BattleDeckSlotData(deckData.slots[i]);
				this.commandSlots.Add(item);
			}
		}
	}
}
