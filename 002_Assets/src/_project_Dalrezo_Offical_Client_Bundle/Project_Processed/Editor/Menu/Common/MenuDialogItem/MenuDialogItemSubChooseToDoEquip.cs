/*
 * Shows the detail panel for an equippable item selected in the owning item dialog, and picks
 * which action buttons it offers. The choice depends on whether the item is owned, equipped,
 * sellable or a reinforce material, and on which menu content is current. Init fills the name,
 * level, rarity, prices and symbol price, and builds an accessory exclusion notice. It then calls
 * Renew, which updates the status labels and the purchase count. ReqDisp positions the window and
 * sets its clipping. It also sets two flags that Update and LateUpdate use to finish resetting the
 * scroll views on later frames. The button coroutines pass equip, undress, buy and sell work to
 * dialogItem, and two of them switch between the parameter view and the specific-effect view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
internal sealed class MenuDialogItemSubChooseToDoEquip : MenuDialogItemSubBase
{
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogItem/MenuDialogItemSubChooseToDoEquip";

	/// <summary>
	/// Width limit passed to SetLabelName for the item name.
	/// </summary>
	private static readonly float NameMaxW = 310f;

	private const float moneyMarkScale = 0.75f;

	[SerializeField]
	private UIPanel panelWindow;

	[SerializeField]
	private RarityWindowSetter rarityWindow;

	[SerializeField]
	private ItemIconSetter itemIcon;

	[SerializeField]
	private UISprite spriteMoneyMark;

	[SerializeField]
	private GameObject groupButtonSellEquip;

	[SerializeField]
	private GameObject groupButtonSellUndress;

	[SerializeField]
	private GameObject groupButtonSell;

	[SerializeField]
	private GameObject groupButtonEquip;

	[SerializeField]
	private GameObject groupButtonUndress;

	[SerializeField]
	private GameObject groupButtonBuy;

	[SerializeField]
	private GameObject groupButtonBack;

	[SerializeField]
	private UISprite spriteButtonBuy;

	[SerializeField]
	private UISprite spriteButtonEquip1;

	[SerializeField]
	private UISprite spriteButtonEquip2;

	[SerializeField]
	private UISprite spriteNameBase;

	[SerializeField]
	private UILabel labelName;

	[SerializeField]
	private UILabel labelLv;

	[SerializeField]
	private UILabel labelCategory;

	[SerializeField]
	private UILabel labelDescription;

	[SerializeField]
	private UILabel labelEquipLv;

	[SerializeField]
	private UISprite spriteRarity;

	[SerializeField]
	private GameObject groupPrice;

	[SerializeField]
	private UILabel labelPrice;

	[SerializeField]
	private UILabel labelPriceNum;

	[SerializeField]
	private GameObject groupSymbolPrice;

	[SerializeField]
	private UILabel labelSymbolPrice;

	[SerializeField]
	private UILabel labelSymbolPriceNum;

	[SerializeField]
	private UISprite spriteSymbolMark;

	[SerializeField]
	private UIDraggablePanel dragPanel;

	[SerializeField]
	private UIDraggablePanel dragPanelEquipSpecificEffect;

	[SerializeField]
	private GameObject groupParam;

	[SerializeField]
	private GameObject groupParamEquipSpecificEffect;

	[SerializeField]
	private GameObject groupButtonSpecificEffect;

	[SerializeField]
	private GameObject groupButtonSpec;

	[SerializeField]
	private GameObject groupPossiblePurchaseNum;

	[SerializeField]
	private UILabel labelPossiblePurchaseNumValue;

	[SerializeField]
	private UILabel labelSpecialInfo;

	[SerializeField]
	private UILabel labelDate;

	[SerializeField]
	private GameObject groupNotice;

	[SerializeField]
	private UILabel labelNotice;

	[SerializeField]
	private GameObject windowMask;

	[SerializeField]
	private UILabel labelSellPrice;

	/// <summary>
	/// Created on the first Init as a child of dragPanel and reused afterwards, but Init
	/// re-initialises it each time.
	/// </summary>
	internal LabelSetterStatusCharacter labelStatusCharacter;

	/// <summary>
	/// Created on the first Init under dragPanelEquipSpecificEffect, and re-initialised with the
	/// current item's data on every Init.
	/// </summary>
	internal LabelSetterStatusEquipSpecificEffect labelStatusEquipSpecificEffect;

	/// <summary>
	/// Set by ReqDisp when the panel is shown, and cleared by the next Update after it writes the
	/// scrollbar values.
	/// </summary>
	private bool reqResetScrollValue;

	/// <summary>
	/// Set by ReqDisp when the panel is shown. LateUpdate clears it only when the specific-effect
	/// panel is active and has no active vertical scrollbar, so it can stay pending for many
	/// frames.
	/// </summary>
	private bool reqResetSpecificEffectDragPanelYPos;

	internal static MenuDialogItemSubChooseToDoEquip Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuDialogItemSubChooseToDoEquip>(parent, PREFAB_NAME);
	}

	internal override void Init(MenuDialogItem dialogItem)
	{
		_Log.W("MenuDialogItemSubChooseToDoEquip.Init() S");
		base.Init(dialogItem);
		MenuRecordItemBase selectRecord = this.dialogItem.SelectRecord;
		int priceValue = this.dialogItem.PriceValue;
		int priceSymbolValue = this.dialogItem.PriceSymbolValue;
		ShopContent shopContent = MenuUtility.GetNowMenuContent() as ShopContent;
		// flag marks the record as equipped. flag2 marks it as not for sale, which is true when it
		// is equipped or its price is negative. flag3 later records whether the exclusion notice
		// is needed, and flag4 marks weapon or clothes materials.
		bool flag = selectRecord.IsDispEquip;
		bool flag2 = flag || priceValue < 0;
		bool flag3 = false;
		EquippableItemData itemData = selectRecord.itemData.equippableItemData;
		bool flag4 = IsReinforceMaterial();
		if (labelStatusCharacter == null)
		{
			GameObject gameObject = Utility.NewGameObject(dragPanel.gameObject);
			gameObject.name = "LabelSetterStatusCharacter";
			labelStatusCharacter = gameObject.AddComponent<LabelSetterStatusCharacter>();
		}
		labelStatusCharacter.Init();
		if (labelStatusEquipSpecificEffect == null)
		{
			GameObject gameObject2 = Utility.NewGameObject(dragPanelEquipSpecificEffect.gameObject);
			gameObject2.name = "LabelSetterStatusEquipSpecificEffect";
			labelStatusEquipSpecificEffect = gameObject2.AddComponent<LabelSetterStatusEquipSpecificEffect>();
		}
		labelStatusEquipSpecificEffect.Init(itemData);
		groupParam.SetActive(true);
		groupParamEquipSpecificEffect.SetActive(false);
		rarityWindow.SetRarity(selectRecord.itemData);
		SetNameBase(spriteNameBase, selectRecord.itemData);
		itemIcon.ReqSet(selectRecord);
		itemIcon.RenewDispMarkEquip(flag);
		SetLabelName(labelName, NameMaxW);
		labelLv.text = selectRecord.StrLvPerMax;
		labelCategory.text = selectRecord.StrCategoryName;
		string descriptionForDialog = selectRecord.GetDescriptionForDialog();
		labelDescription.text = descriptionForDialog;
		MenuUtility.LabelFontSetup(labelDescription);
		string empty = string.Empty;
		// num stays 0 when there is no equippable data, and 0 also hides the equipment-level label
		// further down.
		int num = 0;
		if (itemData != null)
		{
			string empty2 = string.Empty;
			num = itemData.equipment_level;
			// A required level above the player's level is prefixed with the red colour code. For
			// example, a requirement of 30 with player level 25 shows a red 30 followed by the
			// tilde text.
			if (num > GameManager.UserData.ReferenceValue.level)
			{
				empty2 = MenuUtility.TextColorRed;
			}
			empty = $"{MenuUtility.GetText("C_MENU_STATUS_CHARACTER_EQUIPMENT_LEVEL")}: {empty2}{num}{MenuUtility.GetText("C_MENU_COMMON_TILDE")}";
		}
		labelEquipLv.text = empty;
		labelEquipLv.gameObject.SetActive(num > 0);
		MenuUtility.ChangeSpriteTexture(spriteRarity, MenuUtility.GetRarityTextureName(selectRecord.itemData));
		// Consumable items hide the rarity sprite.
		spriteRarity.gameObject.SetActive(!MenuUtility.IsItemConsumable(selectRecord.itemData));
		MenuUtility.ChangeSpriteTexture(spriteMoneyMark, selectRecord.StrMoneyMarkName, 0.75f);
		// Silver, Gold and Agito each have a symbol sprite. Any other symbol type leaves the name
		// empty, so spriteSymbolMark keeps its current texture.
		string empty3 = string.Empty;
		if (selectRecord.SellSymbolType == SymbolType.Silver)
		{
			empty3 = "MarkSilverSymbol";
		}
		else if (selectRecord.SellSymbolType == SymbolType.Gold)
		{
			empty3 = "MarkGoldSymbol";
		}
		else if (selectRecord.SellSymbolType == SymbolType.Agito)
		{
			empty3 = "MarkAgitoSymbol";
		}
		if (!string.IsNullOrEmpty(empty3))
		{
			MenuUtility.ChangeSpriteTexture(spriteSymbolMark, empty3, 0.75f);
		}
		// Owned items are titled with the sell price, and unowned items with the plain price.
		if (selectRecord.IsOwned)
		{
			labelPrice.text = MenuUtility.GetText("C_MENU_COMMON_SELL_PRICE");
			labelSymbolPrice.text = MenuUtility.GetText("C_MENU_COMMON_SELL_PRICE");
		}
		else
		{
			labelPrice.text = MenuUtility.GetText("C_MENU_COMMON_PRICE");
			labelSymbolPrice.text = MenuUtility.GetText("C_MENU_COMMON_PRICE");
		}
		// Items that are not for sale show the "don't sell" text in both price rows. Otherwise
		// both values are formatted with "#,0", so 1500 becomes "1,500" under comma separators.
		if (flag2)
		{
			labelPriceNum.text = MenuUtility.GetText("C_MENU_COMMON_DONT_SELL");
			labelSymbolPriceNum.text = MenuUtility.GetText("C_MENU_COMMON_DONT_SELL");
		}
		else
		{
			labelPriceNum.text = $"{priceValue:#,0}";
			labelSymbolPriceNum.text = $"{priceSymbolValue:#,0}";
		}
		// In the symbol-shop sub scene the two-line label reads as an exchange price.
		if (shopContent != null && shopContent.IsNowSubSceneShopSymbol())
		{
			labelSellPrice.text = MenuUtility.GetText("C_MENU_COMMON_EXCHANGE_PRICE_2LINE");
		}
		else
		{
			labelSellPrice.text = MenuUtility.GetText("C_MENU_COMMON_SELL_PRICE_2LINE");
		}
		// For hat, glasses and mask items, a trial avatar is built from the player's current data
		// with this item put in its slot. UpdateWorkAvatar then yields displayOffParts, the parts
		// that would be hidden. A zero slot id means the slot is empty and gets no database
		// lookup.
		if (itemData.category_id == EquippableItemCategory.Hat || itemData.category_id == EquippableItemCategory.Glasses || itemData.category_id == EquippableItemCategory.Mask)
		{
			UserData value = GameManager.UserData.ReferenceValue;
			List<OwnedFigureItemData> value2 = GameManager.FigureItems.ReferenceValue;
			List<OwnedEquippableItemData> value3 = GameManager.EquippableItems.ReferenceValue;
			CharMakeData charMakeData = CharMakeData.Create(value, value2, value3);
			if (itemData.category_id == EquippableItemCategory.Hat)
			{
				charMakeData.SetEquipment(EquipmentPart.Hat, itemData.id);
			}
			else if (itemData.category_id == EquippableItemCategory.Glasses)
			{
				charMakeData.SetEquipment(EquipmentPart.Glasses, itemData.id);
			}
			else if (itemData.category_id == EquippableItemCategory.Mask)
			{
				charMakeData.SetEquipment(EquipmentPart.Mask, itemData.id);
			}
			charMakeData.UpdateWorkAvatar();
			AccessoryDisplayOffParts displayOffParts = charMakeData.avatarInformation.displayOffParts;
			EquippableItemData equippableItemData = null;
			EquippableItemData equippableItemData2 = null;
			EquippableItemData equippableItemData3 = null;
			if (charMakeData.hat_item_id != 0)
			{
				equippableItemData = Database<EquippableItemDatabase, EquippableItemData>.Get(charMakeData.hat_item_id);
			}
			if (charMakeData.glasses_item_id != 0)
			{
				equippableItemData2 = Database<EquippableItemDatabase, EquippableItemData>.Get(charMakeData.glasses_item_id);
			}
			if (charMakeData.mask_item_id != 0)
			{
				equippableItemData3 = Database<EquippableItemDatabase, EquippableItemData>.Get(charMakeData.mask_item_id);
			}
			string str = string.Empty;
			string text = MenuUtility.GetText("C_PARAMETER_EQUIPMENT_PART_HAT");
			string text2 = MenuUtility.GetText("C_PARAMETER_EQUIPMENT_PART_GLASSES");
			string text3 = MenuUtility.GetText("C_PARAMETER_EQUIPMENT_PART_MASK");
			flag3 = false;
			// None and Hair produce no notice. Single-part values name that part if its slot holds
			// an item. Pair values, and Other values (which mean the two parts other than the one
			// named), name both parts if either slot holds an item. For example, OtherMask with
			// only a hat worn names hat and glasses and sets flag3.
			if (displayOffParts == AccessoryDisplayOffParts.None || displayOffParts == AccessoryDisplayOffParts.Hair)
			{
			}
			else if (displayOffParts == AccessoryDisplayOffParts.Hat || displayOffParts == AccessoryDisplayOffParts.HairAndHat)
			{
				if (equippableItemData != null)
				{
					str = text;
					flag3 = true;
				}
			}
			else if (displayOffParts == AccessoryDisplayOffParts.Glasses || displayOffParts == AccessoryDisplayOffParts.HairAndGlasses)
			{
				if (equippableItemData2 != null)
				{
					str = text2;
					flag3 = true;
				}
			}
			else if (displayOffParts == AccessoryDisplayOffParts.Mask || displayOffParts == AccessoryDisplayOffParts.HairAndMask)
			{
				if (equippableItemData3 != null)
				{
					str = text3;
					flag3 = true;
				}
			}
			else if (displayOffParts == AccessoryDisplayOffParts.HatAndGlasses || displayOffParts == AccessoryDisplayOffParts.OtherMask)
			{
				if (equippableItemData != null || equippableItemData2 != null)
				{
					str = MenuUtility.GetText("C_MENU_COMMON_AND", text, text2);
					flag3 = true;
				}
			}
			else if (displayOffParts == AccessoryDisplayOffParts.HatAndMask || displayOffParts == AccessoryDisplayOffParts.OtherGlasses)
			{
				if (equippableItemData != null || equippableItemData3 != null)
				{
					str = MenuUtility.GetText("C_MENU_COMMON_AND", text, text3);
					flag3 = true;
				}
			}
			else if ((displayOffParts == AccessoryDisplayOffParts.GlassesAndMask || displayOffParts == AccessoryDisplayOffParts.OtherHat) && (equippableItemData2 != null || equippableItemData3 != null))
			{
				str = MenuUtility.GetText("C_MENU_COMMON_AND", text2, text3);
				flag3 = true;
			}
			// The notice text is set even when str is empty; whether it is shown is decided near
			// the end of Init.
			labelNotice.text = MenuUtility.GetText("C_MENU_EQUIP_EXCLUSION_NOTICE", str);
		}
		// Renew runs here because the status label setters have just been initialised.
		Renew();
		bool flag5 = MenuUtility.GetNowMenuContent() is ItemSynthContent;
		bool flag6 = MenuUtility.GetNowMenuContent() is GachaContent;
		spriteMoneyMark.gameObject.SetActive(!flag2);
		spriteSymbolMark.gameObject.SetActive(!flag2);
		// The symbol price row is shown only outside the symbol-shop sub scene, and only for
		// records whose sell symbol type is not Non.
		bool flag7 = !(shopContent != null && shopContent.IsNowSubSceneShopSymbol());
		bool flag8 = flag7 && selectRecord.SellSymbolType != SymbolType.Non;
		groupSymbolPrice.gameObject.SetActive(flag8);
		// With the symbol row hidden, the price row moves to the midpoint of the two rows' world y
		// values. For example, a price row at 0.2 and a symbol row at 0.1 put the price row at
		// 0.15.
		if (!flag8)
		{
			Vector3 position = groupPrice.transform.position;
			position.y = (groupSymbolPrice.transform.position.y + groupPrice.transform.position.y) * 0.5f;
			groupPrice.transform.position = position;
		}
		// flag9 is true for equipment that is neither a weapon nor clothes, which are the
		// accessory-type items that get an undress button.
		bool flag9 = false;
		if (itemData != null && itemData.category_id != EquippableItemCategory.Weapon && itemData.category_id != EquippableItemCategory.Clothes)
		{
			flag9 = true;
		}
		bool flag10 = false;
		bool flag11 = false;
		bool flag12 = false;
		bool flag13 = false;
		bool flag14 = false;
		bool flag15 = false;
		bool flag16 = false;
		// Exactly one button group is chosen on every path. Synth or gacha content gets back only.
		// An owned, equipped item gets undress if it is accessory-type, otherwise back. An owned,
		// unequipped item gets back or equip when not for sale, and sell or sell/equip when
		// sellable, with materials taking back or sell. An unowned item gets back for a negative
		// price, otherwise buy. For example, an owned, unequipped hat priced 500 gets the
		// sell/equip group.
		if (flag5 || flag6)
		{
			flag16 = true;
		}
		else if (selectRecord.IsOwned)
		{
			if (flag)
			{
				if (flag9)
				{
					if (flag2)
					{
						flag14 = true;
					}
					else
					{
						flag11 = true;
					}
				}
				else
				{
					flag16 = true;
				}
			}
			else if (flag2)
			{
				if (flag4)
				{
					flag16 = true;
				}
				else
				{
					flag13 = true;
				}
			}
			else if (flag4)
			{
				flag12 = true;
			}
			else
			{
				flag10 = true;
			}
		}
		else if (priceValue < 0)
		{
			flag16 = true;
		}
		else
		{
			flag15 = true;
		}
		groupButtonSellEquip.SetActive(flag10);
		groupButtonSellUndress.SetActive(flag11);
		groupButtonSell.SetActive(flag12);
		groupButtonEquip.SetActive(flag13);
		groupButtonUndress.SetActive(flag14);
		groupButtonBuy.SetActive(flag15);
		groupButtonBack.SetActive(flag16);
		// Both equip buttons are enabled only when the player's level meets equipment_level and
		// the item allows the player's current raid job.
		if (selectRecord.IsEquippable)
		{
			Job job = GameManager.RaidStatusData.ReferenceValue.user_raid.job_id;
			bool flag17 = itemData.equipment_level <= GameManager.UserData.ReferenceValue.level && selectRecord.itemData.equippableItemData.IsCanEquippedJob(job);
			MenuUtility.ButtonSpriteEnable(spriteButtonEquip1, flag17);
			MenuUtility.ButtonSpriteEnable(spriteButtonEquip2, flag17);
		}
		if (flag15)
		{
			if (shopContent != null && shopContent.IsNowSubSceneShopSymbol())
			{
				MenuUtility.ChangeSpriteTexture(spriteButtonBuy, "ButtonExchange");
			}
			else
			{
				MenuUtility.ChangeSpriteTexture(spriteButtonBuy, "ButtonBuy");
			}
		}
		// A boost or specific effect on an owned item creates a timer at a fixed spot in the
		// window panel. For an unowned item in gacha it produces text instead, with a countdown
		// only when endAt has a value.
		if (itemData.IsEnableBoost || itemData.IsEnableSpecificEffect)
		{
			OwnedEquippableItemData ownedEquippableItemData = selectRecord.ownedData as OwnedEquippableItemData;
			if (ownedEquippableItemData != null)
			{
				MenuUtility.CreateBoostTimer(panelWindow.gameObject, ownedEquippableItemData, spriteRarity.atlas, new Vector3(-210f, -137f, 0f), panelWindow.depth, null, itemData.IsBoostEndless);
			}
			else if (flag6)
			{
				labelSpecialInfo.text = MenuUtility.CreateBoostString(itemData);
				if (itemData.endAt.HasValue)
				{
					labelDate.text = MenuUtility.GetText("C_MENU_BOOST_INFO_COUNT_DOWN", MenuUtility.GetBoostRestTimeString(new UnixTimeForServer(itemData.endAt.Value)));
				}
			}
		}
		// The parameter view is active at this point, so the spec button stays hidden. The
		// specific-effect button appears when the item has a specific effect or an attached auto
		// ability.
		if (itemData.IsEnableSpecificEffect || itemData.IsExistAttachAutoAbilityData)
		{
			groupButtonSpecificEffect.SetActive(value: true);
			groupButtonSpec.SetActive(value: false);
		}
		else
		{
			groupButtonSpecificEffect.SetActive(value: false);
			groupButtonSpec.SetActive(value: false);
		}
		// The remaining purchase count is shown only for purchase-limited records when the buy
		// group is active.
		bool active = selectRecord.IsPurchaseLimit && groupButtonBuy.activeSelf;
		groupPossiblePurchaseNum.SetActive(active);
		if (flag5)
		{
			panelWindow.clipping = UIDrawCall.Clipping.None;
		}
		else
		{
			panelWindow.clipping = UIDrawCall.Clipping.SoftClip;
		}
		// The exclusion notice can appear only in item-box content, and only when flag3 was set.
		// The window mask is hidden in item-box or gacha content and left unchanged elsewhere.
		bool flag18 = MenuUtility.GetNowMenuContent() is ItemBoxContent;
		if (flag18)
		{
			groupNotice.SetActive(flag3);
		}
		else
		{
			groupNotice.SetActive(value: false);
		}
		if (flag18 || flag6)
		{
			windowMask.SetActive(value: false);
		}
		_Log.W("MenuDialogItemSubChooseToDoEquip.Init() E");
	}

	/// <summary>
	/// The status label uses the owned data when the record has it, and the item's base data
	/// otherwise. A remaining purchase count of zero or less gets the red colour prefix; 0 shows as
	/// red 0.
	/// </summary>
	internal override void Renew()
	{
		_Log.W("MenuDialogItemSubChooseToDoEquip.Renew() S");
		base.Renew();
		MenuRecordItemBase selectRecord = dialogItem.SelectRecord;
		if (selectRecord != null)
		{
			if (selectRecord.ownedData != null)
			{
				labelStatusCharacter.Renew(selectRecord.ownedData);
			}
			else
			{
				labelStatusCharacter.Renew(selectRecord.itemData);
			}
		}
		if (selectRecord != null)
		{
			int possiblePurchaseNum = selectRecord.PossiblePurchaseNum;
			string empty = string.Empty;
			if (possiblePurchaseNum <= 0)
			{
				empty = MenuUtility.TextColorRed;
			}
			labelPossiblePurchaseNumValue.text = empty + possiblePurchaseNum;
		}
		_Log.W("MenuDialogItemSubChooseToDoEquip.Renew() E");
	}

	/// <summary>
	/// When shown, the position is set unless the item is a reinforce material, which keeps its
	/// current DispPos. x is 100 when the avatar is displayed, 0 in gacha and -90 otherwise.
	/// Reinforce materials also get no clipping here, as synth content does.
	/// </summary>
	public override void ReqDisp(bool blIn, float addDelay)
	{
		if (blIn && !IsReinforceMaterial())
		{
			float x = -90f;
			MenuContentBase nowMenuContent = MenuUtility.GetNowMenuContent();
			if (nowMenuContent.IsAvatarDisp(0))
			{
				x = 100f;
			}
			else if (nowMenuContent is GachaContent)
			{
				x = 0f;
			}
			menuTween.DispPos = new Vector3(x, 0f, 0f);
		}
		bool flag = MenuUtility.GetNowMenuContent() is ItemSynthContent;
		if (flag || IsReinforceMaterial())
		{
			panelWindow.clipping = UIDrawCall.Clipping.None;
		}
		else
		{
			panelWindow.clipping = UIDrawCall.Clipping.SoftClip;
		}
		Renew();
		base.ReqDisp(blIn, addDelay);
		// After the base display starts, both scrollbars go to 1 and the two follow-up flags are
		// raised for Update and LateUpdate.
		if (blIn)
		{
			dragPanel.verticalScrollBar.value = 1f;
			dragPanelEquipSpecificEffect.verticalScrollBar.value = 1f;
			reqResetScrollValue = true;
			reqResetSpecificEffectDragPanelYPos = true;
		}
	}

	/// <summary>
	/// On the first frame after display, both scrollbars are set to 0.01, after the 1 written in
	/// ReqDisp.
	/// </summary>
	private void Update()
	{
		if (reqResetScrollValue)
		{
			dragPanel.verticalScrollBar.value = 0.01f;
			dragPanelEquipSpecificEffect.verticalScrollBar.value = 0.01f;
			reqResetScrollValue = false;
		}
	}

	/// <summary>
	/// Puts the specific-effect panel at local y 0 once it is active without a vertical scrollbar.
	/// Until then the flag stays set and the check repeats every frame.
	/// </summary>
	private void LateUpdate()
	{
		if (reqResetSpecificEffectDragPanelYPos && dragPanelEquipSpecificEffect != null && NGUITools.GetActive(dragPanelEquipSpecificEffect.gameObject) && !dragPanelEquipSpecificEffect.isActiveVerticalScrollBar())
		{
			MenuUtility.SetLocalPositionY(dragPanelEquipSpecificEffect.gameObject, 0f);
			reqResetSpecificEffectDragPanelYPos = false;
		}
	}

	/// <summary>
	/// True for weapon-material and clothes-material categories. It reads equippable data from the
	/// selected record without a null check.
	/// </summary>
	private bool IsReinforceMaterial()
	{
		MenuRecordItemBase selectRecord = dialogItem.SelectRecord;
		EquippableItemData equippableItemData = selectRecord.itemData.equippableItemData;
		bool flag = equippableItemData.category_id == EquippableItemCategory.WeaponMaterial || equippableItemData.category_id == EquippableItemCategory.ClothesMaterial;
		return flag;
	}

	/// <summary>
	/// Computes the equipment that results from wearing the selected owned item, then waits for
	/// dialogItem to apply it as a change that is not an undress.
	/// </summary>
	internal IEnumerator OnClickButtonEquip()
	{
		_Log.W("MenuDialogItemSubChooseToDoEquip.OnClickButtonEquip() S");
		EquipmentData equipmentAfter = MenuUtility.EquipDress(GameManager.UserData.ReferenceValue.equipment, dialogItem.SelectRecord.ownedData);
		yield return StartCoroutine(dialogItem.RunChangeEquip(equipmentAfter, isEquipUndress: false));
		_Log.W("MenuDialogItemSubChooseToDoEquip.OnClickButtonEquip() E");
	}

	/// <summary>
	/// Removes whatever is equipped in the selected item's category, then applies the result as an
	/// undress.
	/// </summary>
	internal IEnumerator OnClickButtonUndress()
	{
		_Log.W("MenuDialogItemSubChooseToDoEquip.OnClickButtonUndress() S");
		EquipmentData equipmentAfter = MenuUtility.EquipUndress(GameManager.UserData.ReferenceValue.equipment, dialogItem.SelectRecord.itemData.equippableItemData.category_id);
		yield return StartCoroutine(dialogItem.RunChangeEquip(equipmentAfter, isEquipUndress: true));
		_Log.W("MenuDialogItemSubChooseToDoEquip.OnClickButtonUndress() E");
	}

	/// <summary>
	/// This panel stays shown. The small confirmation panel is refreshed and opened over it, and
	/// control returns once its show animation ends.
	/// </summary>
	internal IEnumerator OnClickButtonBuy()
	{
		_Log.W("MenuDialogItemSubChooseToDoEquip.OnClickButtonBuy() S");
		MenuContentBase content = dialogItem.MenuContent;
		content.SetControl(value: false);
		MenuDialogItemSubBase confirmBuySell = dialogItem.subConfirmBuySellS;
		confirmBuySell.Renew();
		confirmBuySell.ReqDispIn();
		while (!confirmBuySell.IsDispInEnd())
		{
			yield return 0;
		}
		content.RetControl();
		_Log.W("MenuDialogItemSubChooseToDoEquip.OnClickButtonBuy() E");
	}

	/// <summary>
	/// The symbol stack limit is checked first. On error the panels do not change and only control
	/// is restored. Otherwise this panel hides fully before the confirmation panel opens.
	/// </summary>
	internal IEnumerator OnClickButtonSell()
	{
		_Log.W("MenuDialogItemSubChooseToDoEquip.OnClickButtonSell() S");
		MenuContentBase content = dialogItem.MenuContent;
		content.SetControl(value: false);
		bool isError = false;
		yield return StartCoroutine(dialogItem.RunCheckSellBeforeSymbolStackLimit(delegate(bool _isError)
		{
			isError = _isError;
		}));
		if (!isError)
		{
			ReqDispOut();
			while (!IsDispOutEnd())
			{
				yield return 0;
			}
			MenuDialogItemSubBase confirmBuySell = dialogItem.subConfirmBuySellS;
			confirmBuySell.ReqDispIn();
			while (!confirmBuySell.IsDispInEnd())
			{
				yield return 0;
			}
		}
		content.RetControl();
		_Log.W("MenuDialogItemSubChooseToDoEquip.OnClickButtonSell() E");
	}

	/// <summary>
	/// Switches to the specific-effect view and resets its scroll position. It ends at once but is
	/// still run as a coroutine like the other handlers.
	/// </summary>
	internal IEnumerator OnClickButtonSpecificEffect()
	{
		groupButtonSpecificEffect.SetActive(value: false);
		groupButtonSpec.SetActive(value: true);
		dragPanelEquipSpecificEffect.ResetPosition();
		groupParam.SetActive(value: false);
		groupParamEquipSpecificEffect.SetActive(value: true);
		yield break;
	}

	/// <summary>
	/// Switches back to the parameter view and resets the parameter panel's scroll position.
	/// </summary>
	internal IEnumerator OnClickButtonSpec()
	{
		groupButtonSpecificEffect.SetActive(value: true);
		groupButtonSpec.SetActive(value: false);
		dragPanel.ResetPosition();
		groupParam.SetActive(value: true);
		groupParamEquipSpecificEffect.SetActive(value: false);
		yield break;
	}
}
