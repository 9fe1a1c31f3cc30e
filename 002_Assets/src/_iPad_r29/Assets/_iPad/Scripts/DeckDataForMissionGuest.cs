/*
 * Deck variant used for mission guests, whose slots hold owned ability records rather than ids. It
 * shares its key name, auto slot index and capacities with DeckData. AfterSetup applies the same
 * slot-count and null-slot checks, then pads the slots. There is no deck id range check, no
 * editSlots and no Recalc, so strength stays as loaded.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class DeckDataForMissionGuest : DataBasis
{
	internal static readonly string KEY_NAME = DeckData.KEY_NAME;

	internal static readonly int AUTO_SLOT_INDEX = DeckData.AUTO_SLOT_INDEX;

	internal readonly int deck_id;

	internal int strength;

	internal string name;

	internal List<DeckSlotDataForMissionGuest> slots;

	private DeckDataForMissionGuest()
	{
	}

	public override void AfterSetup()
	{
		int slotCapacity = DeckDataForMissionGuest.GetSlotCapacity();
		if (this.slots != null)
		{
			if (this.slots.Count > slotCapacity)
			{
				throw new global::System.Exception(string.Concat(new object[]
				{
					"deck wrong slots.Count=",
					this.slots.Count,
					"/",
					slotCapacity,
					" name=[",
					this.name,
					"]"
				}));
			}
			for (int i = 0; i < this.slots.Count; i++)
			{
				if (this.slots[i] == null)
				{
					throw new global::System.Exception(string.Concat(new object[]
					{
						"deck null slots index=",
						i,
						" name=[",
						this.name,
						"]"
					}));
				}
			}
		}
		// Runs only after the checks pass, so an oversized or null-containing list throws before
		// any padding.
		this.Correct();
	}

	internal void Correct()
	{
		if (this.name == null)
		{
			this.name = string.Empty;
		}
		int slotCapacity = DeckDataForMissionGuest.GetSlotCapacity();
		if (this.slots == null)
		{
			this.slots = new List<DeckSlotDataForMissionGuest>(slotCapacity);
		}
		// Pads to capacity with empty slots, like DeckData.Correct, but builds no reordered copy.
		while (this.slots.Count < slotCapacity)
		{
			this.slots.Add(DeckSlotDataForMissionGuest.CreateEmptyData());
		}
	}

	/// <summary>
	/// Delegates to DeckData, so both deck types read the same DECK_SLOT_CAPACITY constant.
	/// </summary>
	internal static int GetSlotCapacity()
	{
		return DeckData.GetSlotCapacity();
	}

	internal static int GetSlotAbilityCapacity()
	{
		return DeckData.GetSlotAbilityCapacity();
	}
}
