/*
 * Sets up and drives an ability-item detail panel inside a MenuDialogItem. Init reads the selected
 * record, its prices and the current menu content, then builds one of two status labels. It fills
 * in the name, level, description, price and reinforce cost, and picks which button group to show
 * for gacha, shop or other menus. Renew refreshes the status label and the cost and cooltime
 * values, and Init calls it once the labels exist. ReqDisp positions the panel and resets both
 * scroll bars over two frames with help from Update, and the click coroutines hand off to the
 * confirm dialog while menu control is disabled.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
internal sealed class MenuDialogItemSubChooseToDoAbility : MenuDialogItemSubBase
{
	[SerializeField]
	private RarityWindowSetter rarityWindow;

	[SerializeField]
	private GameObject groupNormal;

	[SerializeField]
	private GameObject groupBond;

	[SerializeField]
	private ItemIconSetter itemIcon;

	[SerializeField]
	private UISprite spriteRarity;

	[SerializeField]
	private UISprite spriteMoneyMarkReinforce;

	[SerializeField]
	private UISprite spriteMoneyMarkSell;

	[SerializeField]
	private UISprite spriteNameBase;

	[SerializeField]
	private UILabel labelName;

	[SerializeField]
	private UILabel labelLv;

	[SerializeField]
	private UILabel labelStyleCostValue;

	[SerializeField]
	private UILabel labelCoolTimeValue;

	[SerializeField]
	private UILabel labelOwnAbility;

	[SerializeField]
	private UIDraggablePanel dragPanelParam;

	[SerializeField]
	private UIDraggablePanel dragPanelOwnAbility;

	[SerializeField]
	private UILabel labelDescription;

	[SerializeField]
	private GameObject groupReinforceCost;

	[SerializeField]
	private UILabel labelReinforceCostTitle;

	[SerializeField]
	private UILabel labelReinforceCostValue;

	[SerializeField]
	private UILabel labelReinforceRateTitle;

	[SerializeField]
	private UILabel labelReinforceRateValue;

	[SerializeField]
	private GameObject groupPrice;

	[SerializeField]
	private UILabel labelPriceNum;

	[SerializeField]
	private GameObject groupPriceBase;

	[SerializeField]
	private UILabel labelPriceTitle;

	[SerializeField]
	private GameObject groupSymbolPrice;

	[SerializeField]
	private UILabel labelSymbolPriceNum;

	[SerializeField]
	private UISprite spriteSymbolPriceMark;

	[SerializeField]
	private GameObject groupButtonNormal;

	[SerializeField]
	private GameObject groupButtonReinforce;

	[SerializeField]
	private GameObject groupButtonGacha;

	[SerializeField]
	private GameObject groupButtonShop;

	[SerializeField]
	private GameObject groupButtonBack;

	[SerializeField]
	private UISprite spriteButtonSell;

	[SerializeField]
	private UISprite spriteButtonReinforce;

	[SerializeField]
	private UISprite spriteButtonShopSell;

	internal LabelSetterStatusAbility labelStatusAbility;

	internal LabelSetterStatusAbilityBond labelStatusAbilityBond;

	/// <summary>
	/// Set by ReqDisp when the panel is shown, and consumed by the next Update so the scroll bars
	/// get a second value one frame later.
	/// </summary>
	private bool reqResetScrollValue;

	/// <summary>
	/// Indexed by the rarity category minus one; Init falls back to index 0 when the result is
	/// outside these five entries.
	/// </summary>
	private string[] nameBaseAbilityNameData = new string[5] { "NameBaseCommon", "NameBaseUncommon", "NameBaseRare", "NameBaseSRare", "NameBaseSSRare" };

	internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogItem/MenuDialogItemSubChooseToDoAbility";

	private static readonly float NameMaxW = 340f;

	internal static MenuDialogItemSubChooseToDoAbility Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuDialogItemSubChooseToDoAbility>(parent, PREFAB_NAME);
	}

	internal override void Init(MenuDialogItem dialogItem)
	{
		base.Init(dialogItem);
		MenuRecordItemBase selectRecord = base.dialogItem.SelectRecord;
		int num = base.dialogItem.PriceValue;
		int priceSymbolValue = base.dialogItem.PriceSymbolValue;
		SymbolType priceSymbolType = base.dialogItem.PriceSymbolType;
		bool isDispEquip = selectRecord.IsDispEquip;
		// True when the item cannot be sold: it is shown as equipped, or its price is negative. A
		// price of -1 gives the "don't sell" text and hides the symbol price.
		bool flag = isDispEquip || num < 0;
		// True unless the record is an ItemSynthContentRecordReinforceItem; this chooses between
		// the normal and reinforce button sets below.
		bool flag2 = selectRecord as ItemSynthContentRecordReinforceItem == null;
		bool flag3 = MenuUtility.GetNowMenuContent() as GachaContent;
		ShopContent shopContent = MenuUtility.GetNowMenuContent() as ShopContent;
		RarityCategory rarityCategory = MenuUtility.GetRarityCategory(selectRecord.itemData);
		// A category whose int value is 3 gives index 2; a value of 0 gives -1, which the next
		// check resets to 0.
		int num2 = (int)(rarityCategory - 1);
		if (num2 < 0 || num2 >= nameBaseAbilityNameData.Length)
		{
			num2 = 0;
		}
		rarityWindow.SetRarity(selectRecord.itemData);
		MenuUtility.ChangeSpriteTexture(spriteNameBase, nameBaseAbilityNameData[num2]);
		bool isAbilityBond = selectRecord.IsAbilityBond;
		// Labels from an earlier Init are destroyed first, so at most one of the two exists; Renew
		// decides what to refresh by which one is non-null.
		if (labelStatusAbility != null)
		{
			MenuUtility.Destroy(labelStatusAbility.gameObject);
			labelStatusAbility = null;
		}
		if (labelStatusAbilityBond != null)
		{
			MenuUtility.Destroy(labelStatusAbilityBond.gameObject);
			labelStatusAbilityBond = null;
		}
		// Non-bond items get the plain status label under the parameter panel; bond items get the
		// bond label under the own-ability panel.
		if (!isAbilityBond)
		{
			GameObject gameObject = Utility.NewGameObject(dragPanelParam.gameObject);
			gameObject.name = "LabelSetterStatusAbility";
			labelStatusAbility = gameObject.AddComponent<LabelSetterStatusAbility>();
			labelStatusAbility.Init(false, -150f, 120f);
		}
		else
		{
			labelOwnAbility.text = MenuUtility.GetText("C_MENU_DIALOG_ITEM_ABILITY_OWN_ABILITY");
			GameObject gameObject2 = Utility.NewGameObject(dragPanelOwnAbility.gameObject);
			gameObject2.name = "LabelSetterStatusAbilityBond";
			labelStatusAbilityBond = gameObject2.AddComponent<LabelSetterStatusAbilityBond>();
			labelStatusAbilityBond.Init(LabelSetterStatusAbilityBond.DispMode.OwnAbility, -150f, 120f);
		}
		groupNormal.SetActive(!isAbilityBond);
		groupBond.SetActive(isAbilityBond);
		itemIcon.ReqSet(selectRecord);
		itemIcon.RenewDispMarkEquip(isDispEquip);
		MenuUtility.ChangeSpriteTexture(spriteRarity, MenuUtility.GetRarityTextureName(selectRecord.itemData));
		spriteRarity.gameObject.SetActive(!MenuUtility.IsItemConsumable(selectRecord.itemData));
		SetLabelName(labelName, NameMaxW);
		string text = selectRecord.StrLvPerMax;
		if (string.IsNullOrEmpty(text))
		{
			text = MenuUtility.GetLevelString(selectRecord.itemData);
		}
		labelLv.text = text;
		string descriptionForDialog = selectRecord.GetDescriptionForDialog();
		labelDescription.text = descriptionForDialog;
		MenuUtility.LabelFontSetup(labelDescription);
		string strMoneyMarkName = selectRecord.StrMoneyMarkName;
		MenuUtility.ChangeSpriteTexture(spriteMoneyMarkReinforce, strMoneyMarkName);
		MenuUtility.ChangeSpriteTexture(spriteMoneyMarkSell, strMoneyMarkName);
		string textureName = string.Empty;
		if (priceSymbolType == SymbolType.Silver)
		{
			textureName = "MarkSilverSymbol";
		}
		else if (priceSymbolType == SymbolType.Gold)
		{
			textureName = "MarkGoldSymbol";
		}
		else if (priceSymbolType == SymbolType.Agito)
		{
			textureName = "MarkAgitoSymbol";
		}
		if (!string.IsNullOrEmpty(textureName))
		{
			MenuUtility.ChangeSpriteTexture(spriteSymbolPriceMark, textureName);
		}
		labelReinforceCostTitle.text = MenuUtility.GetText("C_MENU_DIALOG_ITEM_ABILITY_REINFORCE_COST") + ":";
		// Reinforce records always show a cost; other records show one only below max level. At
		// LevelNow 10 of LevelMax 10, a normal record shows "--". The cost also needs owned data.
		bool flag4 = !flag2 || selectRecord.LevelNow < selectRecord.LevelMax;
		string text2 = "--";
		if (flag4 && selectRecord.ownedData != null)
		{
			text2 = MenuUtility.GetReinforceCost(selectRecord.ownedData).ToString("#,0");
		}
		labelReinforceCostValue.text = text2;
		// Both rate labels are hidden in every case here.
		labelReinforceRateTitle.gameObject.SetActive(false);
		labelReinforceRateValue.gameObject.SetActive(false);
		if (flag)
		{
			labelPriceNum.text = MenuUtility.GetText("C_MENU_COMMON_DONT_SELL");
			labelSymbolPriceNum.text = string.Empty;
		}
		else
		{
			labelPriceNum.text = num.ToString("#,0");
			labelSymbolPriceNum.text = priceSymbolValue.ToString("#,0");
		}
		if (shopContent != null && shopContent.IsNowSubSceneShopSymbol())
		{
			labelPriceTitle.text = MenuUtility.GetText("C_MENU_COMMON_EXCHANGE_PRICE_2LINE");
		}
		else
		{
			labelPriceTitle.text = MenuUtility.GetText("C_MENU_COMMON_SELL_PRICE_2LINE");
		}
		// Runs after the status label is created, so the cost and cooltime reflect the new label.
		Renew();
		// With no symbol price, no symbol type, or an unsellable item, the price group moves to y
		// -140 and the symbol price group is hidden.
		if (priceSymbolValue <= 0 || priceSymbolType == SymbolType.None || flag)
		{
			Vector3 localPosition = groupPrice.transform.localPosition;
			localPosition.y = -140f;
			groupPrice.transform.localPosition = localPosition;
			groupSymbolPrice.SetActive(false);
		}
		// In gacha only the gacha buttons show and the reinforce cost is hidden.
		if (flag3)
		{
			groupButtonNormal.SetActive(false);
			groupButtonReinforce.SetActive(false);
			groupButtonGacha.SetActive(true);
			groupButtonShop.SetActive(false);
			groupReinforceCost.SetActive(false);
		}
		else if (shopContent != null)
		{
			groupButtonNormal.SetActive(false);
			groupButtonReinforce.SetActive(false);
			groupButtonGacha.SetActive(false);
			groupButtonShop.SetActive(true);
			groupReinforceCost.SetActive(false);
			if (shopContent.IsNowSubSceneShopSymbol())
			{
				MenuUtility.ChangeSpriteTexture(spriteButtonShopSell, "ButtonExchange", 187, 75);
				// The return stops ButtonBuy from overwriting the exchange sprite.
				return;
			}
			MenuUtility.ChangeSpriteTexture(spriteButtonShopSell, "ButtonBuy", 187, 75);
		}
		else
		{
			// In other menus the sell marks and sell button are off for unsellable items. The
			// reinforce button is enabled only when the current content accepts this owned data.
			spriteMoneyMarkSell.gameObject.SetActive(!flag);
			spriteSymbolPriceMark.gameObject.SetActive(!flag);
			MenuUtility.ButtonSpriteEnable(spriteButtonSell, !flag);
			groupButtonNormal.SetActive(flag2);
			groupButtonReinforce.SetActive(!flag2);
			// The gacha group shows together with the reinforce group, only for reinforce records.
			groupButtonGacha.SetActive(!flag2);
			groupButtonShop.SetActive(false);
			bool spEnable = false;
			MenuContentBase nowMenuContent = MenuUtility.GetNowMenuContent();
			if (nowMenuContent != null)
			{
				spEnable = nowMenuContent.IsReinforce(selectRecord.ownedData);
			}
			MenuUtility.ButtonSpriteEnable(spriteButtonReinforce, spEnable);
		}
	}

	internal override void Renew()
	{
		base.Renew();
		MenuRecordItemBase selectRecord = dialogItem.SelectRecord;
		// With no selected record, nothing is refreshed.
		if (selectRecord != null)
		{
			OwnedAbilityData ownedAbilityData = null;
			if (selectRecord.ownedData != null)
			{
				ownedAbilityData = selectRecord.ownedData as OwnedAbilityData;
			}
			// Owned data, when it is an OwnedAbilityData, takes precedence over the static item
			// data.
			if (ownedAbilityData != null)
			{
				if (labelStatusAbility != null)
				{
					labelStatusAbility.Renew(ownedAbilityData);
				}
				else if (labelStatusAbilityBond != null)
				{
					labelStatusAbilityBond.Renew(ownedAbilityData);
				}
			}
			else if (labelStatusAbility != null)
			{
				labelStatusAbility.Renew(selectRecord.itemData);
			}
			else if (labelStatusAbilityBond != null)
			{
				labelStatusAbilityBond.Renew(selectRecord.itemData);
			}
			// The cost comes from whichever label exists, or stays 0 if neither does.
			int num = 0;
			if (labelStatusAbility != null)
			{
				num = labelStatusAbility.battleParameter.cost;
			}
			else if (labelStatusAbilityBond != null)
			{
				num = labelStatusAbilityBond.battleParameter.cost;
			}
			labelStyleCostValue.text = string.Empty + num;
			// Cooltime is shown only for bond items. It is divided by the BATTLE_SPEED_NORMAL
			// constant and shown with two decimals; for example, 6 with a constant of 2 shows
			// "3.00".
			if (labelStatusAbilityBond != null)
			{
				float num2 = labelStatusAbilityBond.battleParameter.cooltime;
				float num3 = Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_SPEED_NORMAL").FloatValue;
				num2 /= num3;
				labelCoolTimeValue.text = num2.ToString("F2");
			}
		}
	}

	public override void ReqDisp(bool blIn, float addDelay)
	{
		if (blIn)
		{
			// The panel is shown at x -90, or centred at 0 when the current content is a gacha.
			float x = -90f;
			MenuContentBase nowMenuContent = MenuUtility.GetNowMenuContent();
			if (nowMenuContent is GachaContent)
			{
				x = 0f;
			}
			menuTween.DispPos = new Vector3(x, 0f, 0f);
			// Renews before the base display request, so the values are current as the panel
			// appears.
			Renew();
		}
		base.ReqDisp(blIn, addDelay);
		if (blIn)
		{
			// The scroll bars are set to 1 now, then to 0.01 in the next Update through
			// reqResetScrollValue.
			dragPanelParam.verticalScrollBar.value = 1f;
			dragPanelOwnAbility.verticalScrollBar.value = 1f;
			reqResetScrollValue = true;
		}
	}

	private void Update()
	{
		if (reqResetScrollValue)
		{
			dragPanelParam.verticalScrollBar.value = 0.01f;
			dragPanelOwnAbility.verticalScrollBar.value = 0.01f;
			reqResetScrollValue = false;
		}
	}

	internal IEnumerator OnClickButtonSynth()
	{
		// Waits until the dialog's synth transition coroutine finishes.
		yield return StartCoroutine(dialogItem.RunGotoSynth());
	}

	internal IEnumerator OnClickButtonBuy()
	{
		MenuContentBase menuContent = dialogItem.MenuContent;
		// Menu input stays off until the confirm dialog has finished appearing, then RetControl
		// restores it.
		menuContent.SetControl(flag: false);
		MenuDialogItemSubBase dialog = dialogItem.subConfirmBuySellS;
		// The confirm dialog is renewed before it is shown, so it reflects the current selection;
		// OnClickButtonSell does not renew it.
		dialog.Renew();
		dialog.ReqDispIn();
		while (!dialog.IsDispInEnd())
		{
			yield return 0;
		}
		menuContent.RetControl();
	}

	internal IEnumerator OnClickButtonSell()
	{
		MenuContentBase menuContent = dialogItem.MenuContent;
		menuContent.SetControl(flag: false);
		// This panel is hidden fully before the confirm dialog starts to appear, so the two never
		// animate at once.
		ReqDispOut();
		while (!IsDispOutEnd())
		{
			yield return 0;
		}
		MenuDialogItemSubBase dialog = dialogItem.subConfirmBuySellS;
		dialog.ReqDispIn();
		while (!dialog.IsDispInEnd())
		{
			yield return 0;
		}
		menuContent.RetControl();
	}
}
