/*
 * Guest-mission slot holding owned ability records directly. kind is read-only and comes only from
 * loaded data. AfterSetup checks the count against the shared ability capacity but does not look
 * abilities up in GameManager.Abilities; Correct then creates the list when it is missing.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class DeckSlotDataForMissionGuest : DataBasis
{
	internal readonly AbilitySlotType kind;

	internal List<OwnedAbilityData> user_abilities;

	private DeckSlotDataForMissionGuest()
	{
	}

	internal static DeckSlotDataForMissionGuest CreateEmptyData()
	{
		DeckSlotDataForMissionGuest deckSlotDataForMissionGuest = new DeckSlotDataForMissionGuest();
		deckSlotDataForMissionGuest.Correct();
		return deckSlotDataForMissionGuest;
	}

	public override void AfterSetup()
	{
		int slotAbilityCapacity = DeckSlotDataForMissionGuest.GetSlotAbilityCapacity();
		if (this.user_abilities != null && this.user_abilities.Count > slotAbilityCapacity)
		{
			throw new global::System.Exception("deck wrong user_abilities.Count=" + this.user_abilities.Count + "/" + slotAbilityCapacity);
		}
		this.Correct();
	}

	internal void Correct()
	{
		int slotAbilityCapacity = DeckSlotDataForMissionGuest.GetSlotAbilityCapacity();
		if (this.user_abilities == null)
		{
			this.user_abilities = new List<OwnedAbilityData>(slotAbilityCapacity);
		}
	}

	/// <summary>
	/// Goes through DeckDataForMissionGuest to DeckData, so every slot type reads the same
	/// DECK_SLOT_ABILITY_CAPACITY constant.
	/// </summary>
	internal static int GetSlotAbilityCapacity()
	{
		return DeckDataForMissionGuest.GetSlotAbilityCapacity();
	}
}
