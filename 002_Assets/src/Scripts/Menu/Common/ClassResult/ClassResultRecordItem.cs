/*
 * One row in the class result list. Init sets the label size to 40 by 40, fills in the name and
 * count, and picks an icon sprite from the item category. OnClick reports the row to an optional
 * target object.
 */
using System;
using UnityEngine;

[System.Serializable]
sealed class ClassResultRecordItem : MenuRecordBase
{
	[SerializeField]
	UILabel itemName;
	[SerializeField]
	UISprite icon;

	internal static readonly string PREFAB_NAME = "Menu/Common/ClassResult/ClassResultRecordItem";

	internal static ClassResultRecordItem Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<ClassResultRecordItem>(parent, PREFAB_NAME);
	}

	internal void Init(string name,int num,ItemCategory category, EquippableItemCategory equipCategory,GameObject clickEventTarget,int depth)
	{
		this.clickEventTarget	= clickEventTarget;

		this.itemName.FontH	= 40;
		this.itemName.FontW	= 40;

		//文字列のセット
		if (num <= 1)
		{
    		// A count of 0 or 1 shows just the name. Larger counts add the localized multiply text
    		// formatted with the count; for example, count 4 gives the name followed by that text
    		// with 4.
    		itemName.text = name;
		}
		else
		{
    		itemName.text = name + MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM",num);
		}

		switch (category)
		{
		case ItemCategory.Ability:
			MenuUtility.ChangeSpriteTexture(this.icon, "IconAbility");
			break;
		case ItemCategory.Consumable:
			MenuUtility.ChangeSpriteTexture(this.icon, "IconItem");
			break;
        case ItemCategory.System:
            MenuUtility.ChangeSpriteTexture(this.icon, "IconMoney");
            break;
        case ItemCategory.House:
            MenuUtility.ChangeSpriteTexture(this.icon, "IconHouse");
            break;
		// Equippable items get their icon from the equip category. Rings use the accessory icon,
		// weapons and weapon materials share one icon, and any category not listed falls back to
		// the equipment icon.
		case ItemCategory.Equippable:
			switch(equipCategory)
			{
			case EquippableItemCategory.Hat:
				MenuUtility.ChangeSpriteTexture(this.icon, "IconHat");
				break;
			case EquippableItemCategory.Glasses:
				MenuUtility.ChangeSpriteTexture(this.icon, "IconGlass");
				break;
			case EquippableItemCategory.Mask:
				MenuUtility.ChangeSpriteTexture(this.icon, "IconMask");
				break;
			case EquippableItemCategory.Ring:
				MenuUtility.ChangeSpriteTexture(this.icon, "IconAccessory");
				break;
			case EquippableItemCategory.Pendant:
				MenuUtility.ChangeSpriteTexture(this.icon, "IconPendant");
				break;
			case EquippableItemCategory.ClothesMaterial:
				MenuUtility.ChangeSpriteTexture(this.icon, "IconEquipment");
				break;
			case EquippableItemCategory.Weapon:
			case EquippableItemCategory.WeaponMaterial:
				MenuUtility.ChangeSpriteTexture(this.icon, "IconWeapon");
				break;
			default:
				MenuUtility.ChangeSpriteTexture(this.icon, "IconEquipment");
				break;
			}
			break;
		// Any other item category falls back to the same icon as consumables.
		default:
			MenuUtility.ChangeSpriteTexture(this.icon, "IconItem");
			break;
		}
	}

	internal void OnClick()
	{
		// Sends "OnClickLoginBonusRecordItem" to the target with this row as the argument; with a
		// null target the click does nothing.
		if (clickEventTarget != null)
		{
			clickEventTarget.SendMessage ("OnClickLoginBonusRecordItem",this);
		}
	}
}
