/*
 * Builds the result panel shown after buying an item that can then be used, equipped or placed,
 * and runs that follow-up action. Init fills the purchase summary and shows the action button
 * group. OnClickButtonUse runs the action through MenuDialogItem, choosing by which bought-item
 * reference is set. ChangeUseEnd rewrites the same labels into an after-action summary and swaps
 * to the end button group. IsUseOk starts false in each Init and becomes true only through
 * OnClickButtonOk, so code holding the panel can read when the user confirmed the end.
 */
using System;
using System.Collections;
using Network;
using UnityEngine;

[Serializable]
internal sealed class MenuDialogItemSubEndBuyUseable : MenuDialogItemSubBase
{
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogItem/MenuDialogItemSubEndBuyUseable";

	internal static readonly string PREFAB_NAME_FOR_SALE_SHOP = "Menu/Common/MenuDialogItem/MenuDialogItemSubSaleShopEndBuyUseable";

	private static readonly float NameMaxW = 350f;

	[SerializeField]
	private RarityWindowSetter rarityWindow;

	[SerializeField]
	private UILabel labelTitle;

	[SerializeField]
	private ItemIconSetter itemIcon;

	[SerializeField]
	private UILabel labelName;

	[SerializeField]
	private UILabel labelBuySellNumValue;

	[SerializeField]
	private UILabel labelLv;

	[SerializeField]
	private UILabel labelInfoEffect;

	[SerializeField]
	private UISprite spriteInfoBase;

	[SerializeField]
	private GameObject groupEquip;

	[SerializeField]
	private GameObject groupNotEquip;

	[SerializeField]
	private UILabel labelComfirm;

	[SerializeField]
	private GameObject groupButtonUseConfirm;

	[SerializeField]
	private GameObject groupButtonUseEnd;

	[SerializeField]
	private UISprite spriteButtonUse;

	/// <summary>
	/// Owned count after the transaction, computed in Init and kept in a field rather than a local.
	/// </summary>
	private int afterAmountNum;

	/// <summary>
	/// Reset to false by each Init and set to true by OnClickButtonOk.
	/// </summary>
	private bool isUseOk;

	internal bool IsUseOk
	{
		get
		{
			return isUseOk;
		}
	}

	internal static MenuDialogItemSubEndBuyUseable Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuDialogItemSubEndBuyUseable>(parent, PREFAB_NAME);
	}

	internal static MenuDialogItemSubEndBuyUseable CreateForSaleShop(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuDialogItemSubEndBuyUseable>(parent, PREFAB_NAME_FOR_SALE_SHOP);
	}

	internal override void Init(MenuDialogItem dialogItem)
	{
		_Log.W("MenuDialogItemSubEndBuyUseable.Init() S");
		base.Init(dialogItem);
		MenuRecordItemBase selectRecord = dialogItem.SelectRecord;
		int subInputAmountBuySellNum = dialogItem.SubInputAmountBuySellNum;
		int amountNum = dialogItem.AmountNum;
		bool isBuy = dialogItem.IsBuy;
		// Equip mode depends on whether the purchase produced an owned equippable record, not on
		// the record's IsEquippable or IsAbility flags as in the other panels.
		bool isEquip = dialogItem.BuyOwnedDataEquippable != null;
		bool isHouse = selectRecord.itemData.category_id == ItemCategory.House;
		int quantity = 1;
		if (isBuy)
		{
			quantity = selectRecord.shopItemData.quantity;
		}
		bool isSymbolShop = false;
		if (MenuUtility.GetNowMenuContent() is ShopContent && ((ShopContent)MenuUtility.GetNowMenuContent()).IsNowSubSceneShopSymbol())
		{
			isSymbolShop = true;
		}
		isUseOk = false;
		if (rarityWindow != null)
		{
			rarityWindow.SetRarity(selectRecord.itemData);
		}
		string textKey;
		if (isSymbolShop)
		{
			textKey = "C_MENU_DIALOG_ITEM_EXCHANGE_END_TITLE";
		}
		else
		{
			if (isBuy)
			{
				textKey = "C_MENU_DIALOG_ITEM_BUY_END_TITLE";
			}
			else
			{
				textKey = "C_MENU_DIALOG_ITEM_SELL_END_TITLE";
			}
		}
		labelTitle.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText(textKey);
		itemIcon.ReqSet(selectRecord);
		SetLabelName(labelName, NameMaxW);
		labelBuySellNumValue.text = MenuUtility.GetText("C_MENU_COMMON_NUM", subInputAmountBuySellNum);
		labelLv.text = selectRecord.StrLvPerMax;
		if (isBuy)
		{
			// Buying adds the input count times the shop entry's quantity, so owning 1 and buying
			// 3 entries of quantity 2 gives 7; selling subtracts the input count.
			afterAmountNum = amountNum + subInputAmountBuySellNum * quantity;
		}
		else
		{
			afterAmountNum = amountNum - subInputAmountBuySellNum;
		}
		labelInfoEffect.text = MenuUtility.GetText("C_MENU_COMMON_OWNED_NUM") + GetStrAmountNum(amountNum) + MenuUtility.TextColorWhite + "→" + GetStrAmountNum(afterAmountNum);
		groupEquip.SetActive(isEquip);
		groupNotEquip.SetActive(!isEquip);
		if (isSymbolShop)
		{
			textKey = "C_MENU_BUYSELL_WAS_EXCHANGE";
		}
		else
		{
			if (isBuy)
			{
				textKey = "C_MENU_BUYSELL_WAS_BUY";
			}
			else
			{
				textKey = "C_MENU_BUYSELL_WAS_SALE";
			}
		}
		int price = subInputAmountBuySellNum * dialogItem.PriceValue;
		labelComfirm.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText(textKey, price.ToString("#,0"));
		// The action button texture: equipping takes precedence over house placement, and every
		// other item gets the use texture.
		textKey = "ButtonUse";
		if (isEquip)
		{
			textKey = "ButtonEquip";
		}
		else if (isHouse)
		{
			textKey = "ButtonLocateL";
		}
		MenuUtility.ChangeSpriteTexture(spriteButtonUse, textKey, 266, 98);
		// The button starts enabled; only equippables are rechecked below.
		MenuUtility.ButtonSpriteEnable(spriteButtonUse, true);
		if (isEquip)
		{
			// Equipping is allowed only if the item's equipment level does not exceed the user's
			// level and the user's current raid job can wear it; a level 30 item with a level 25
			// user leaves the button disabled.
			bool blEnable = false;
			int equipment_level = selectRecord.itemData.equippableItemData.equipment_level;
			Job job_id = GameManager.RaidStatusData.ReferenceValue.user_raid.job_id;
			if (equipment_level <= GameManager.UserData.ReferenceValue.level && selectRecord.itemData.equippableItemData.IsCanEquippedJob(job_id))
			{
				blEnable = true;
			}
			MenuUtility.ButtonSpriteEnable(spriteButtonUse, blEnable);
		}
		// The action buttons show now; ChangeUseEnd swaps to the end group after the action
		// completes.
		groupButtonUseConfirm.SetActive(true);
		groupButtonUseEnd.SetActive(false);
		_Log.W("MenuDialogItemSubEndBuyUseable.Init() E");
	}

	public override void ReqDisp(bool blIn, float addDelay)
	{
		if (blIn)
		{
			float posX = 0f;
			MenuContentBase nowMenuContent = MenuUtility.GetNowMenuContent();
			if (nowMenuContent.IsAvatarDisp(0))
			{
				posX = 100f;
			}
			// The target position is fixed at y -30, with x 100 when the current menu content
			// shows avatar 0.
			menuTween.DispPos = new Vector3(posX, -30f, 0f);
		}
		base.ReqDisp(blIn, addDelay);
	}

	/// <summary>
	/// Called after a use, equip or placement completes; isEquipUndress selects the undress or
	/// unlocate wording.
	/// </summary>
	internal void ChangeUseEnd(ItemCategory itemCategory, bool isEquipUndress)
	{
		MenuRecordItemBase selectRecord = dialogItem.SelectRecord;
		string text;
		// The title ignores isEquipUndress for equippables; only houses get a separate removal
		// title.
		if (itemCategory == ItemCategory.Equippable)
		{
			text = "C_MENU_DIALOG_ITEM_EQUIP_END_TITLE";
		}
		else if (itemCategory == ItemCategory.House && isEquipUndress)
		{
			text = "C_MENU_DIALOG_ITEM_UNLOCATE_END_TITLE";
		}
		else if (itemCategory == ItemCategory.House)
		{
			text = "C_MENU_DIALOG_ITEM_LOCATE_END_TITLE";
		}
		else
		{
			text = "C_MENU_DIALOG_ITEM_USE_END_TITLE";
		}
		labelTitle.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText(text);
		text = dialogItem.StrInfoEffectTitle;
		// A job-change item appends the name of the job it changes to; any other item appends
		// GetStrUseAfterNum's text after the effect title.
		if (selectRecord.IsJobChange)
		{
			text += RaidJobDatabase.GetChangeJob(selectRecord.itemData.id).name;
		}
		else
		{
			text += GetStrUseAfterNum();
		}
		labelInfoEffect.text = text;
		// The background width is the label width plus 20, but never below 280: a 200-wide label
		// gives 280, and a 300-wide label gives 320.
		int infoWidth = (int)MenuUtility.GetLabelW(labelInfoEffect) + 20;
		if (infoWidth < 280)
		{
			infoWidth = 280;
		}
		MenuUtility.SetW(spriteInfoBase, infoWidth);
		if (itemCategory == ItemCategory.Equippable && isEquipUndress)
		{
			text = "C_MENU_DIALOG_ITEM_WAS_UNDRESS";
		}
		else if (itemCategory == ItemCategory.Equippable)
		{
			text = "C_MENU_DIALOG_ITEM_WAS_EQUIP";
		}
		else if (itemCategory == ItemCategory.House && isEquipUndress)
		{
			text = "C_MENU_DIALOG_ITEM_WAS_UNLOCATE";
		}
		else if (itemCategory == ItemCategory.House)
		{
			text = "C_MENU_DIALOG_ITEM_WAS_LOCATE";
		}
		else
		{
			text = "C_MENU_DIALOG_ITEM_WAS_USE";
		}
		labelComfirm.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText(text);
		// The icon and name now come from itemData rather than the shop record, and the count
		// always reads 1.
		itemIcon.ReqSet(selectRecord.itemData);
		SetLabelName(labelName, selectRecord.itemData.name, NameMaxW);
		labelBuySellNumValue.text = MenuUtility.GetText("C_MENU_COMMON_NUM", 1);
		// The equip group shows only for equippables; the non-equip group is hidden for both
		// equippables and houses, so a house shows neither.
		groupEquip.SetActive(itemCategory == ItemCategory.Equippable);
		groupNotEquip.SetActive(itemCategory != ItemCategory.Equippable && itemCategory != ItemCategory.House);
		groupButtonUseConfirm.SetActive(false);
		groupButtonUseEnd.SetActive(true);
	}

	/// <summary>
	/// Consumables and houses are checked first and both go through RunUseItem. An equippable is
	/// dressed into a new EquipmentData and applied with RunChangeEquip. If none of the three
	/// references is set, the coroutine does nothing.
	/// </summary>
	internal IEnumerator OnClickButtonUse()
	{
		_Log.W("MenuDialogItemSubEndBuyUseable.OnClickButtonUse() S");
		OwnedConsumableItemData ownedDataUseable = dialogItem.BuyOwnedDataUseable;
		OwnedEquippableItemData ownedDataEquippable = dialogItem.BuyOwnedDataEquippable;
		OwnedHouseItemData ownedDataHouse = dialogItem.BuyOwnedDataHouse;
		if (ownedDataUseable != null || ownedDataHouse != null)
		{
			yield return StartCoroutine(dialogItem.RunUseItem());
		}
		else if (ownedDataEquippable != null)
		{
			EquipmentData equipment = MenuUtility.EquipDress(ownedDataEquippable);
			yield return StartCoroutine(dialogItem.RunChangeEquip(equipment, false));
		}
		_Log.W("MenuDialogItemSubEndBuyUseable.OnClickButtonUse() E");
	}

	/// <summary>
	/// Sets the dismissal flag and finishes without yielding a frame.
	/// </summary>
	internal IEnumerator OnClickButtonOk()
	{
		_Log.W("MenuDialogItemSubEndBuyUseable.OnClickButtonOk() S");
		isUseOk = true;
		_Log.W("MenuDialogItemSubEndBuyUseable.OnClickButtonOk() E");
		yield break;
	}
}
