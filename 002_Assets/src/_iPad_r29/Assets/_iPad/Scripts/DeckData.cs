/*
 * Deck of ability slots, validated on load. AfterSetup rejects a deck_id outside
 * DECK_ID1..deck_num, more slots than DECK_SLOT_CAPACITY, or a null slot. Correct then pads the
 * slots to capacity and builds editSlots, and Recalc recomputes strength and each slot's kind.
 * Capacities come from GameConstantDatabase and the deck count from the current user data, so both
 * must be loaded before any deck is constructed or set up.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class DeckData : DataBasis
{
	internal static readonly string KEY_NAME = "deck_id";

	/// <summary>
	/// Never assigned, so it keeps the default 0. Correct moves the slot at this index to the end
	/// of editSlots; with four slots A B C D, editSlots is B C D A.
	/// </summary>
	internal static readonly int AUTO_SLOT_INDEX;

	internal readonly int deck_id;

	internal string name;

	internal int strength;

	internal List<DeckSlotData> slots;

	/// <summary>
	/// The same slot objects as slots, reordered; rebuilt by every Correct call and excluded from
	/// serialization.
	/// </summary>
	[NonSerialized]
	internal List<DeckSlotData> editSlots;

	private DeckData()
	{
	}

	/// <summary>
	/// Throws when deckId is below DECK_ID1 or above the user's deck count. For example, with
	/// deck_num 3, deckId 4 throws.
	/// </summary>
	internal DeckData(int deckId)
	{
		int deckNum = DeckData.GetDeckNum();
		if (deckId < GlobalDefinition.DECK_ID1 || deckNum < deckId)
		{
			throw new global::System.Exception("wrong deckId=" + deckId);
		}
		this.deck_id = deckId;
		this.name = DeckData.GetDefaultName(deckId);
		// Correct must come first, because Recalc iterates slots, which stays null until Correct
		// creates it.
		this.Correct();
		this.Recalc();
	}

	public override void AfterSetup()
	{
		int deckNum = DeckData.GetDeckNum();
		if (this.deck_id < GlobalDefinition.DECK_ID1)
		{
			throw new global::System.Exception(string.Concat(new object[]
			{
				"wrong deck_id=",
				this.deck_id,
				" name=[",
				this.name,
				"]"
			}));
		}
		if (deckNum < this.deck_id)
		{
			throw new global::System.Exception(string.Concat(new object[]
			{
				"wrong deck_id=",
				this.deck_id,
				"/",
				deckNum,
				" name=[",
				this.name,
				"]"
			}));
		}
		int slotCapacity = DeckData.GetSlotCapacity();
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
		this.Correct();
		// Under IsSpecial, strength and slot kinds keep their loaded values; DeckSlotData skips
		// its ability check under the same flag.
		if (MessageUserGetUserFull.IsSpecial)
		{
			Debug.Log("DeckData.AfterSetup skip Recalc");
		}
		else
		{
			this.Recalc();
		}
	}

	internal void Correct()
	{
		if (this.name == null)
		{
			this.name = string.Empty;
		}
		int slotCapacity = DeckData.GetSlotCapacity();
		if (this.slots == null)
		{
			this.slots = new List<DeckSlotData>(slotCapacity);
		}
		// Pads with empty slots up to capacity; a shorter loaded list keeps its entries at the
		// front.
		while (this.slots.Count < slotCapacity)
		{
			this.slots.Add(DeckSlotData.CreateEmptyData());
		}
		this.editSlots = new List<DeckSlotData>();
		for (int i = 0; i < this.slots.Count; i++)
		{
			if (i != DeckData.AUTO_SLOT_INDEX)
			{
				this.editSlots.Add(this.slots[i]);
			}
		}
		// The auto slot is appended last, so editSlots has the same count as slots.
		this.editSlots.Add(this.slots[DeckData.AUTO_SLOT_INDEX]);
	}

	internal void Recalc()
	{
		this.strength = this.CalcDeckStrength();
		foreach (DeckSlotData current in this.slots)
		{
			current.Recalc();
		}
	}

	/// <summary>
	/// True when no slot holds an ability id, including when the list has no slots.
	/// </summary>
	internal bool IsEmpty
	{
		get
		{
			foreach (DeckSlotData current in this.slots)
			{
				if (!current.IsEmpty)
				{
					return false;
				}
			}
			return true;
		}
	}

	internal static int GetCurrentDeckId()
	{
		return GameManager.UserData.ReferenceValue.deck_id;
	}

	internal static int GetDeckNum()
	{
		return GameManager.UserData.ReferenceValue.deck_num;
	}

	/// <summary>
	/// Read from the constants table on every call, not cached.
	/// </summary>
	internal static int GetSlotCapacity()
	{
		return Database<GameConstantDatabase, GameConstantData>.Get("DECK_SLOT_CAPACITY").IntValue;
	}

	internal static int GetSlotAbilityCapacity()
	{
		return Database<GameConstantDatabase, GameConstantData>.Get("DECK_SLOT_ABILITY_CAPACITY").IntValue;
	}

	/// <summary>
	/// The text for C_INIT_DECK_NAME is used as a format string, with deckId as its only argument.
	/// </summary>
	internal static string GetDefaultName(int deckId)
	{
		string key = "C_INIT_DECK_NAME";
		string format = TextDatabase.Change(key);
		return string.Format(format, deckId);
	}

	/// <summary>
	/// Strength is the ability style power that AbilitySlotClassifier computes for the whole deck.
	/// </summary>
	internal static int CalcDeckStrength(DeckData deckData)
	{
		int abilityStylePower = AbilitySlotClassifier.GetAbilityStylePower(deckData);
		return abilityStylePower;
	}

	internal int CalcDeckStrength()
	{
		return DeckData.CalcDeckStrength(this);
	}

	/// <summary>
	/// Each owned ability id is looked up in GameManager.Abilities. The classifier receives
	/// parallel arrays of ability master data and levels, in the same order as user_ability_ids.
	/// </summary>
	internal static AbilitySlotType CalcDeckSlotType(DeckSlotData deckSlotData)
	{
		List<AbilityData> list = new List<AbilityData>();
		List<int> list2 = new List<int>();
		foreach (int current in deckSlotData.user_ability_ids)
		{
			OwnedAbilityData listItemAtType = GameManager.Abilities.GetListItemAtType(current);
			list.Add(listItemAtType.itemData.abilityData);
			list2.Add(listItemAtType.level);
		}
		AbilitySlotType result = AbilitySlotClassifier.ClaasifyTheSlot(list.ToArray(), list2.ToArray());
		return result;
	}
}
