/*
 * One deck slot: a list of owned ability ids and a kind computed from them. AfterSetup rejects
 * lists longer than DECK_SLOT_ABILITY_CAPACITY and, unless IsSpecial is set, any id missing from
 * GameManager.Abilities. Correct then makes sure the list exists. Recalc, called from
 * DeckData.Recalc, sets kind through DeckData.CalcDeckSlotType.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class DeckSlotData : DataBasis
{
	internal AbilitySlotType kind;

	internal List<int> user_ability_ids;

	private DeckSlotData()
	{
	}

	internal static DeckSlotData CreateEmptyData()
	{
		DeckSlotData deckSlotData = new DeckSlotData();
		deckSlotData.Correct();
		return deckSlotData;
	}

	public override void AfterSetup()
	{
		int slotAbilityCapacity = DeckSlotData.GetSlotAbilityCapacity();
		if (this.user_ability_ids != null)
		{
			// The count check runs even under IsSpecial; only the per-id lookup is skipped.
			if (this.user_ability_ids.Count > slotAbilityCapacity)
			{
				throw new global::System.Exception(string.Concat(new object[]
				{
					"deck wrong user_ability_ids.Count=",
					this.user_ability_ids.Count,
					"/",
					slotAbilityCapacity
				}));
			}
			if (MessageUserGetUserFull.IsSpecial)
			{
				Debug.Log("DeckSlotData.AfterSetup skip check ability");
			}
			else
			{
				foreach (int current in this.user_ability_ids)
				{
					if (!GameManager.Abilities.ContainsListItem(current))
					{
						throw new global::System.Exception("deck not found ability id=" + current);
					}
				}
			}
		}
		this.Correct();
	}

	internal void Correct()
	{
		int slotAbilityCapacity = DeckSlotData.GetSlotAbilityCapacity();
		// Only creates the list, with capacity as a hint; it never pads, so an empty list means an
		// empty slot.
		if (this.user_ability_ids == null)
		{
			this.user_ability_ids = new List<int>(slotAbilityCapacity);
		}
	}

	internal void Recalc()
	{
		this.kind = this.CalcDeckSlotType();
	}

	internal bool IsEmpty
	{
		get
		{
			// Relies on Correct having created the list; a null list would throw here.
			return this.user_ability_ids.Count <= 0;
		}
	}

	internal static int GetSlotAbilityCapacity()
	{
		return DeckData.GetSlotAbilityCapacity();
	}

	internal AbilitySlotType CalcDeckSlotType()
	{
		return DeckData.CalcDeckSlotType(this);
	}
}
