/*
 * Fills in one reward row: the item name with a count suffix, a CP or level label, and an icon
 * chosen from the item category. LvResetResult creates one row per merged entry and calls Init on
 * it before adding it to its list.
 */
using System;
using UnityEngine;

[Serializable]
class LvResetResultRecordItem : MenuRecordBase
{
	[SerializeField]
	private UILabel paramName = null;
	[SerializeField]
	private UILabel itemName = null;
	[SerializeField]
	private UISprite icon = null;

	// Use this for initialization
	internal void Init(bool isCp, int param, string name, int num, ItemCategory category, EquippableItemCategory equipCategory, GameObject clickEventTarget, int depth)
	{
		this.clickEventTarget = clickEventTarget;
		this.itemName.FontH = 40;
		this.itemName.FontW = 40;
		// A count of 1 or less shows the bare name. A count of 3 shows the name followed by the
		// multiply text for 3.
		if (num <= 1)
			this.itemName.text = name;
		else
		{
			this.itemName.text = name + MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", num);
		}

		if (isCp)
		{
			this.paramName.text = MenuUtility.GetText("C_MENU_HOME_LV_RESET_RESULT_CP_PARAM", param);
		}
		else
		{
			this.paramName.text = MenuUtility.GetText("C_MENU_HOME_LV_RESET_RESULT_LV_PARAM", param);
			// These shifts are added to the current positions, so calling Init twice on one row in
			// level mode moves the label, name and icon 64 units left twice.
			this.paramName.transform.localPosition += new Vector3(-64, 0, 0);

			this.itemName.transform.localPosition += new Vector3(-64, 0, 0);

			this.icon.transform.localPosition += new Vector3(-64, 0, 0);
		}
		// Equippable items choose an icon by sub-category. Any other unlisted category falls back
		// to IconItem, and an unlisted equip sub-category falls back to IconEquipment.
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
			case ItemCategory.Equippable:
				switch (equipCategory)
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
					case EquippableItemCategory.Weapon:
					case EquippableItemCategory.WeaponMaterial:
						MenuUtility.ChangeSpriteTexture(this.icon, "IconWeapon");
						break;
					case EquippableItemCategory.ClothesMaterial:
					default:
						MenuUtility.ChangeSpriteTexture(this.icon, "IconEquipment");
						break;
				}
				break;
			default:
				MenuUtility.ChangeSpriteTexture(this.icon, "IconItem");
				break;
		}
	}

	/**
	 * コールバック
	 */
	internal void OnClick()
	{
		// LvResetResult passes null as the target, so the rows it creates send no message.
		if (this.clickEventTarget != null)
		{
			this.clickEventTarget.SendMessage("OnClickLoginBonusRecordItem", this);
		}
	}
}
