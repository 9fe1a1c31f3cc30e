/*
 * Builds the confirmation panel shown before an item is bought, sold or exchanged in a shop
 * dialog. Init calls Renew to fill every label and sprite from the shared MenuDialogItem. It then
 * lays the panel out once, choosing between the plain money confirmation group and, for qualifying
 * sales, a taller group that also shows the symbol payout. ReqDisp calls Renew again each time the
 * panel slides in. OnClickButtonBuySell hides the panel, runs the transaction through
 * MenuDialogItem.RunBuySell, and brings the panel back only if that reports an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Network;
using UnityEngine;

[Serializable]
internal sealed class MenuDialogItemSubConfirmBuySellS : MenuDialogItemSubBase
{
	/// <summary>
	/// Both prefabs carry this component; Create and CreateForSaleShop differ only in which of
	/// these two paths they instantiate under parent.
	/// </summary>
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogItem/MenuDialogItemSubConfirmBuySellS";

	internal static readonly string PREFAB_NAME_FOR_SALE_SHOP = "Menu/Common/MenuDialogItem/MenuDialogItemSubSaleShopConfirmBuySellS";

	/// <summary>
	/// Maximum width handed to SetLabelName for the item name label.
	/// </summary>
	private static readonly float NameMaxW = 350f;

	[SerializeField]
	private GameObject groupPanel;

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
	private GameObject groupConfirm;

	[SerializeField]
	private UISprite spriteConfirmMoneyMark;

	[SerializeField]
	private UILabel labelComfirm;

	[SerializeField]
	private UILabel labelComfirmBatu;

	[SerializeField]
	private GameObject groupSymbolConfirm;

	[SerializeField]
	private UISprite spriteSymbolConfirmMoneyMark;

	[SerializeField]
	private UISprite spriteSymbolConfirmSymbolMark;

	[SerializeField]
	private UILabel labelSymbolComfirm;

	[SerializeField]
	private UILabel labelMoneyNum;

	[SerializeField]
	private UILabel labelSymbolNum;

	[SerializeField]
	private GameObject groupButton1;

	[SerializeField]
	private GameObject groupButton2;

	[SerializeField]
	private UISprite spriteButton1;

	[SerializeField]
	private UISprite spriteButton2;

	internal static MenuDialogItemSubConfirmBuySellS Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuDialogItemSubConfirmBuySellS>(parent, PREFAB_NAME);
	}

	internal static MenuDialogItemSubConfirmBuySellS CreateForSaleShop(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuDialogItemSubConfirmBuySellS>(parent, PREFAB_NAME_FOR_SALE_SHOP);
	}

	internal override void Init(MenuDialogItem dialogItem)
	{
		_Log.W("MenuDialogItemSubConfirmBuySellS.Init() S");
		base.Init(dialogItem);
		Renew();
		// A purchase always uses the plain confirmation group; only a sale can switch to the
		// symbol group.
		if (!base.dialogItem.IsBuy)
		{
			MenuRecordItemBase selectRecord = base.dialogItem.SelectRecord;
			// The symbol payout is the input count times the per-unit symbol value, so selling 3
			// at 20 each gives 60; zero means the sale pays no symbols.
			int symbolPrice = base.dialogItem.SubInputAmountBuySellNum * dialogItem.PriceSymbolValue;
			RarityCategory rarityCategory = MenuUtility.GetRarityCategory(selectRecord.itemData);
			// The symbol group is used only when the item's rarity category reaches the game-wide
			// minimum for symbol sales and the payout is positive; any other sale falls back to
			// the plain group.
			if (rarityCategory >= GameManager.GetSellSymbolRarityCategoryMin() && symbolPrice > 0)
			{
				// Makes room for the extra symbol row: with 60, the panel group rises 30 + 15 =
				// 45, the rarity window grows by 60 and shifts down 30, and both button groups
				// drop the full 60, all relative to their current positions.
				int addHeight = 60;
				Vector3 localPosition = groupPanel.transform.localPosition;
				localPosition.y += addHeight / 2 + addHeight / 4;
				groupPanel.transform.localPosition = localPosition;
				rarityWindow.Height += addHeight;
				localPosition = rarityWindow.transform.localPosition;
				localPosition.y -= addHeight / 2;
				rarityWindow.transform.localPosition = localPosition;
				localPosition = groupButton1.transform.localPosition;
				localPosition.y -= addHeight;
				groupButton1.transform.localPosition = localPosition;
				localPosition = groupButton2.transform.localPosition;
				localPosition.y -= addHeight;
				groupButton2.transform.localPosition = localPosition;
				// Exactly one of the two confirmation groups is active after Init.
				groupConfirm.SetActive(false);
				groupSymbolConfirm.SetActive(true);
			}
			else
			{
				groupConfirm.SetActive(true);
				groupSymbolConfirm.SetActive(false);
			}
		}
		else
		{
			groupConfirm.SetActive(true);
			groupSymbolConfirm.SetActive(false);
		}
		_Log.W("MenuDialogItemSubConfirmBuySellS.Init() E");
	}

	/// <summary>
	/// Refreshes all displayed text and sprites from dialogItem; Init calls it before choosing the
	/// layout, and ReqDisp calls it each time the panel is shown.
	/// </summary>
	internal override void Renew()
	{
		base.Renew();
		MenuRecordItemBase selectRecord = dialogItem.SelectRecord;
		int subInputAmountBuySellNum = dialogItem.SubInputAmountBuySellNum;
		int amountNum = dialogItem.AmountNum;
		bool isBuy = dialogItem.IsBuy;
		bool isEquip = selectRecord.IsEquippable || selectRecord.IsAbility;
		// A shop entry may bundle several units, so a purchase adds the input count times
		// shopItemData.quantity; a sale removes one unit per input.
		int quantity = 1;
		if (isBuy)
		{
			quantity = selectRecord.shopItemData.quantity;
		}
		bool isSymbolShop = false;
		// Exchange wording applies only when the active menu content is a ShopContent on its
		// symbol sub-scene, and it overrides the buy or sell choice in every text key below.
		if (MenuUtility.GetNowMenuContent() is ShopContent && ((ShopContent)MenuUtility.GetNowMenuContent()).IsNowSubSceneShopSymbol())
		{
			isSymbolShop = true;
		}
		int symbolPrice = subInputAmountBuySellNum * dialogItem.PriceSymbolValue;
		if (rarityWindow != null)
		{
			rarityWindow.SetRarity(selectRecord.itemData);
		}
		string textKey;
		if (isSymbolShop)
		{
			textKey = "C_MENU_DIALOG_ITEM_EXCHANGE_CONFIRM_TITLE";
		}
		else
		{
			if (isBuy)
			{
				textKey = "C_MENU_DIALOG_ITEM_BUY_CONFIRM_TITLE";
			}
			else
			{
				textKey = "C_MENU_DIALOG_ITEM_SELL_CONFIRM_TITLE";
			}
		}
		labelTitle.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText(textKey);
		itemIcon.ReqSet(selectRecord, 3);
		SetLabelName(labelName, NameMaxW);
		labelBuySellNumValue.text = MenuUtility.GetText("C_MENU_COMMON_NUM", subInputAmountBuySellNum);
		labelLv.text = selectRecord.StrLvPerMax;
		int afterAmountNum;
		if (isBuy)
		{
			// For example, owning 5 and buying 2 entries of quantity 10 shows 5 → 25; selling 2 of
			// 5 shows 5 → 3.
			afterAmountNum = amountNum + subInputAmountBuySellNum * quantity;
		}
		else
		{
			afterAmountNum = amountNum - subInputAmountBuySellNum;
		}
		labelAmountNumValue.text = MenuUtility.GetText("C_MENU_COMMON_OWNED_NUM") + GetStrAmountNum(amountNum) + MenuUtility.TextColorWhite + "→" + GetStrAmountNum(afterAmountNum);
		groupEquip.SetActive(isEquip);
		groupNotEquip.SetActive(!isEquip);
		MenuUtility.ChangeSpriteTexture(spriteConfirmMoneyMark, selectRecord.StrMoneyMarkName);
		// The second confirm label is cleared first, so only the exchange case leaves text in it.
		labelComfirmBatu.text = string.Empty;
		if (isSymbolShop)
		{
			textKey = "C_MENU_DIALOG_ITEM_PRICE_EXCHANGE?";
			labelComfirmBatu.gameObject.SetActive(true);
			labelComfirmBatu.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", string.Empty);
		}
		else
		{
			if (isBuy)
			{
				textKey = "C_MENU_DIALOG_ITEM_PRICE_BUY?";
			}
			else
			{
				textKey = "C_MENU_DIALOG_ITEM_PRICE_SELL?";
			}
		}
		// The money price is the input count times the per-unit PriceValue; "#,0" formats it with
		// group separators and no decimals, so 12345 shows as 12,345.
		int price = subInputAmountBuySellNum * dialogItem.PriceValue;
		labelComfirm.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText(textKey, price.ToString("#,0"));
		// The symbol-group labels are filled for any sale with a positive symbol payout; whether
		// that group is visible was decided in Init by the rarity check.
		if (!isBuy && symbolPrice > 0)
		{
			labelSymbolComfirm.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText("C_MENU_DIALOG_ITEM_PRICE_SELL?", string.Empty);
			labelMoneyNum.text = MenuUtility.TextColorLightYellow + price.ToString("#,0");
			labelSymbolNum.text = MenuUtility.TextColorLightYellow + symbolPrice.ToString("#,0");
			// Only Silver, Gold and Agito map to a mark texture; for any other symbol type, both
			// sprites in the symbol group keep their current textures.
			string textureName = string.Empty;
			if (selectRecord.SellSymbolType == SymbolType.Silver)
			{
				textureName = "MarkSilverSymbol";
			}
			else if (selectRecord.SellSymbolType == SymbolType.Gold)
			{
				textureName = "MarkGoldSymbol";
			}
			else if (selectRecord.SellSymbolType == SymbolType.Agito)
			{
				textureName = "MarkAgitoSymbol";
			}
			if (!string.IsNullOrEmpty(textureName))
			{
				MenuUtility.ChangeSpriteTexture(spriteSymbolConfirmMoneyMark, selectRecord.StrMoneyMarkName);
				MenuUtility.ChangeSpriteTexture(spriteSymbolConfirmSymbolMark, textureName);
			}
		}
		// Only spriteButton1 gets its label texture changed here; spriteButton2 is left as it is.
		if (isSymbolShop)
		{
			textKey = "ButtonExchange";
		}
		else
		{
			if (isBuy)
			{
				textKey = "ButtonBuy";
			}
			else
			{
				textKey = "ButtonSell";
			}
		}
		MenuUtility.ChangeSpriteTexture(spriteButton1, textKey);
	}

	public override void ReqDisp(bool blIn, float addDelay)
	{
		if (blIn)
		{
			// When sliding in, the target x is 100 if the current menu content shows avatar 0 and
			// 0 otherwise, keeping the transform's current y and z.
			float posX = 0f;
			MenuContentBase nowMenuContent = MenuUtility.GetNowMenuContent();
			if (nowMenuContent.IsAvatarDisp(0))
			{
				posX = 100f;
			}
			Vector3 localPosition = menuTween.transform.localPosition;
			localPosition.x = posX;
			menuTween.DispPos = localPosition;
		}
		// Renew runs before base.ReqDisp, so the panel shows current values when its display
		// starts.
		if (blIn)
		{
			Renew();
		}
		base.ReqDisp(blIn, addDelay);
	}

	private IEnumerator OnClickButtonBuySell()
	{
		_Log.W("MenuDialogItemSubConfirmBuySellS.OnClickButtonBuySell() S");
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		// Menu input stays disabled from here until RetControl below, covering the hide, the
		// transaction and any re-show.
		menuContent.SetControl(false);
		ReqDispOut();
		// Waits one frame at a time until the hide finishes before the transaction starts.
		while (!IsDispOutEnd())
		{
			yield return 0;
		}
		bool isError = false;
		// RunBuySell reports failure through this callback, and the result is captured in isError
		// for the check below.
		yield return StartCoroutine(dialogItem.RunBuySell(delegate(bool _isError)
		{
			isError = _isError;
		}));
		// On failure the panel slides back in and the coroutine waits for that to finish; on
		// success the panel stays hidden.
		if (isError)
		{
			ReqDispIn();
			while (!IsDispInEnd())
			{
				yield return 0;
			}
		}
		// Control is returned on both the success and the failure path.
		menuContent.RetControl();
		_Log.W("MenuDialogItemSubConfirmBuySellS.OnClickButtonBuySell() E");
	}
}
