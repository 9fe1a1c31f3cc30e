/*
 * A character's equipped owned-item ids per part, with ring and pendant kept in private accessory
 * fields. Get and Set map EquipmentPart values onto the fields, logging unknown parts; Get then
 * returns NOTHING_EQUIPMENT_MID. CheckPart and IsEquipped search the fields for an owned item's
 * id. CharMakeData reads these ids through Get and resolves them to item ids for rendering.
 */
using System;

[Serializable]
internal sealed class EquipmentData : DataBasis
{
	internal int weapon_item_id;

	internal int clothes_item_id;

	internal int hat_item_id;

	internal int glasses_item_id;

	internal int mask_item_id;

	private int accessory1_item_id;

	private int accessory2_item_id;

	public EquipmentData()
	{
	}

	internal int ring_item_id
	{
		get
		{
			return this.accessory1_item_id;
		}
		set
		{
			this.accessory1_item_id = value;
		}
	}

	internal int pendant_item_id
	{
		get
		{
			return this.accessory2_item_id;
		}
		set
		{
			this.accessory2_item_id = value;
		}
	}

	internal int Get(EquipmentPart equipmentPart)
	{
		switch (equipmentPart)
		{
		case EquipmentPart.Weapon:
			return this.weapon_item_id;
		case EquipmentPart.Clothes:
			return this.clothes_item_id;
		case EquipmentPart.Hat:
			return this.hat_item_id;
		case EquipmentPart.Glasses:
			return this.glasses_item_id;
		case EquipmentPart.Mask:
			return this.mask_item_id;
		case EquipmentPart.Ring:
			return this.ring_item_id;
		case EquipmentPart.Pendant:
			return this.pendant_item_id;
		default:
			Debug.LogError("wrong equipment part=" + equipmentPart);
			break;
		}
		return GlobalDefinition.NOTHING_EQUIPMENT_MID;
	}

	/// <summary>
	/// An unknown part logs an error and leaves all fields unchanged.
	/// </summary>
	internal void Set(EquipmentPart equipmentPart, int ownedItemId)
	{
		switch (equipmentPart)
		{
		case EquipmentPart.Weapon:
			this.weapon_item_id = ownedItemId;
			break;
		case EquipmentPart.Clothes:
			this.clothes_item_id = ownedItemId;
			break;
		case EquipmentPart.Hat:
			this.hat_item_id = ownedItemId;
			break;
		case EquipmentPart.Glasses:
			this.glasses_item_id = ownedItemId;
			break;
		case EquipmentPart.Mask:
			this.mask_item_id = ownedItemId;
			break;
		case EquipmentPart.Ring:
			this.ring_item_id = ownedItemId;
			break;
		case EquipmentPart.Pendant:
			this.pendant_item_id = ownedItemId;
			break;
		default:
			Debug.LogError("wrong equipment part=" + equipmentPart);
			break;
		}
	}

	/// <summary>
	/// True when CheckPart finds the item's id in any of the seven fields.
	/// </summary>
	internal bool IsEquipped(OwnedData ownedData)
	{
		return (int)this.CheckPart(ownedData) != GlobalDefinition.NOTHING_EQUIPMENT_MID;
	}

	/// <summary>
	/// Fields are compared in a fixed order and the first match wins, so an id held in two fields
	/// reports the earlier part (Weapon before Clothes, and so on through Pendant). Null or
	/// non-equippable data, or no match, gives NOTHING_EQUIPMENT_MID cast to EquipmentPart.
	/// </summary>
	internal EquipmentPart CheckPart(OwnedData ownedData)
	{
		if (ownedData != null && ownedData.ItemCategory == ItemCategory.Equippable)
		{
			int id = ownedData.id;
			if (id == this.weapon_item_id)
			{
				return EquipmentPart.Weapon;
			}
			if (id == this.clothes_item_id)
			{
				return EquipmentPart.Clothes;
			}
			if (id == this.hat_item_id)
			{
				return EquipmentPart.Hat;
			}
			if (id == this.glasses_item_id)
			{
				return EquipmentPart.Glasses;
			}
			if (id == this.mask_item_id)
			{
				return EquipmentPart.Mask;
			}
			if (id == this.ring_item_id)
			{
				return EquipmentPart.Ring;
			}
			if (id == this.pendant_item_id)
			{
				return EquipmentPart.Pendant;
			}
		}
		return (EquipmentPart)GlobalDefinition.NOTHING_EQUIPMENT_MID;
	}
}
