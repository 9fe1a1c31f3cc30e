/*
 * Builds the result panel shown after a buy, sell or exchange of an item that offers no follow-up
 * action. Everything is filled once in Init from the shared MenuDialogItem: rarity frame, title,
 * icon, name, count, level, and the owned count next to the count it becomes after the
 * transaction. ReqDisp only sets where the panel slides in and does not refresh any label. The
 * symbol-shop exchange wording takes priority over buy or sell in both the title and the
 * completion message.
 */
using System;
using Network;
using UnityEngine;

[Serializable]
internal sealed class MenuDialogItemSubEndBuyUnuseable : MenuDialogItemSubBase
{
	/// <summary>
	/// Both prefabs carry this component; the two Create methods differ only in which path they
	/// instantiate under parent.
	/// </summary>
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogItem/MenuDialogItemSubEndBuyUnuseable";

	internal static readonly string PREFAB_NAME_FOR_SALE_SHOP = "Menu/Common/MenuDialogItem/MenuDialogItemSubSaleShopEndBuyUnuseable";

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
	private UILabel labelAmountNumValue;

	[SerializeField]
	private GameObject groupEquip;

	[SerializeField]
	private GameObject groupNotEquip;

	[SerializeField]
	private GameObject groupNotEquipAmount;

	[SerializeField]
	private UILabel labelComfirm;

	internal static MenuDialogItemSubEndBuyUnuseable Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuDialogItemSubEndBuyUnuseable>(parent, PREFAB_NAME);
	}

	internal static MenuDialogItemSubEndBuyUnuseable CreateForSaleShop(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuDialogItemSubEndBuyUnuseable>(parent, PREFAB_NAME_FOR_SALE_SHOP);
	}

	internal override void Init(MenuDialogItem dialogItem)
	{
		_Log.W("MenuDialogItemSubEndBuyUnuseable.Init() S");
		base.Init(dialogItem);
		MenuRecordItemBase selectRecord = dialogItem.SelectRecord;
		int subInputAmountBuySellNum = dialogItem.SubInputAmountBuySellNum;
		int amountNum = dialogItem.AmountNum;
		bool isBuy = dialogItem.IsBuy;
		bool isEquip = selectRecord.IsEquippable || selectRecord.IsAbility;
		// Shop-entry quantity counts only when buying; a sale removes one unit per input, so
		// owning 4 and selling 1 shows 4 → 3.
		int quantity = 1;
		if (isBuy)
		{
			quantity = selectRecord.shopItemData.quantity;
		}
		bool isSymbolShop = false;
		// Exchange wording applies only when the active menu content is a ShopContent on its
		// symbol sub-scene.
		if (MenuUtility.GetNowMenuContent() is ShopContent && ((ShopContent)MenuUtility.GetNowMenuContent()).IsNowSubSceneShopSymbol())
		{
			isSymbolShop = true;
		}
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
		// Unlike the confirmation panel, the icon request passes only the record.
		itemIcon.ReqSet(selectRecord);
		SetLabelName(labelName, NameMaxW);
		labelBuySellNumValue.text = MenuUtility.GetText("C_MENU_COMMON_NUM", subInputAmountBuySellNum);
		labelLv.text = selectRecord.StrLvPerMax;
		int afterAmountNum;
		if (isBuy)
		{
			afterAmountNum = amountNum + subInputAmountBuySellNum * quantity;
		}
		else
		{
			afterAmountNum = amountNum - subInputAmountBuySellNum;
		}
		labelAmountNumValue.text = MenuUtility.GetText("C_MENU_COMMON_OWNED_NUM") + GetStrAmountNum(amountNum) + MenuUtility.TextColorWhite + "→" + GetStrAmountNum(afterAmountNum);
		groupEquip.SetActive(isEquip);
		groupNotEquip.SetActive(!isEquip);
		// The completion message key is looked up without a price argument.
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
		labelComfirm.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText(textKey);
		_Log.W("MenuDialogItemSubEndBuyUnuseable.Init() E");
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
			// The target position is fixed at y -30 and z 0, with x 100 when the current menu
			// content shows avatar 0 and 0 otherwise.
			menuTween.DispPos = new Vector3(posX, -30f, 0f);
		}
		base.ReqDisp(blIn, addDelay);
	}
}
