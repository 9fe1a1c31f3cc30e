/*
 * Shows one item as a list row with rarity-coloured panels, level, amount, price, job limit and a
 * short stat or description text, and lets the row pick a quantity for bundle selling. A static
 * pool holds prefab instances: ReqCreateCache starts a coroutine on the GameManager singleton that
 * instantiates rows a few per frame under a hidden holder, AssignCache hands them out,
 * ReleaseCache takes them back and DestroyCacheAll empties both lists. The Create overloads that
 * take data call Init right after taking a row from the pool; Init resets the row's fields and
 * then calls the Renew methods that set the widgets. Clicks come in through OnClick and the picker
 * and contribute coroutines, and results go to the click target by SendMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Adds rarity panels, price, bundle-sell and contribute widgets to MenuRecordItemBase; the
/// serialized references are set on the prefab that PREFAB_NAME loads.
/// </summary>
[Serializable]
internal sealed class MenuRecordItem : MenuRecordItemBase
{
	/// <summary>
	/// Chooses what the row shows: Buy shows the buy price and possible-purchase count, Sell allows
	/// bundle selling and shows the sell price, Contribute shows the contribute button and turns
	/// off row touch. The int overloads of Create and Init cast an int straight to this enum
	/// without a range check.
	/// </summary>
	internal enum Mode
	{
		Buy,
		Sell,
		Contribute,
		Max
	}

	[SerializeField]
	private UISprite spriteFrame;
	[SerializeField]
	private UISprite spriteNameBase;
	/// <summary>
	/// Shown by RenewDispBundleSell whenever bundleSellNum is above zero.
	/// </summary>
	[SerializeField]
	private GameObject groupIconSellCheck;
	[SerializeField]
	private UILabel labelLv;
	[SerializeField]
	private GameObject groupAmount;
	[SerializeField]
	private UILabel labelAmountNum;
	[SerializeField]
	private UILabel labelInfoUpperDescription;
	[SerializeField]
	private UILabel labelInfoUpperEquip1;
	[SerializeField]
	private UILabel labelInfoUpperEquip2;
	[SerializeField]
	private UILabel labelInfoUpperEquip3;
	[SerializeField]
	private UISprite spriteBaseInfoUpperEquip3;
	[SerializeField]
	private GameObject groupInfoLowerNormal;
	[SerializeField]
	private GameObject groupInfoLowerBundleSell;
	[SerializeField]
	private UISprite spriteRarity;
	[SerializeField]
	private UISprite spriteDaily;
	[SerializeField]
	private UILabel labelJobEquipNg;
	[SerializeField]
	private UILabel labelJobOnly;
	[SerializeField]
	private UISprite spriteBundleSellMoneyMark;
	[SerializeField]
	private UILabel labelBundleSellPriceValue;
	[SerializeField]
	private UISprite spriteBundleSellPriceBase;
	[SerializeField]
	private UILabel labelBundleX;
	[SerializeField]
	private UILabel labelBundleSellNum;
	[SerializeField]
	private UISprite spriteBundleSellNumBase;
	[SerializeField]
	private UISprite spriteBundleSellButton;
	[SerializeField]
	private UILabel labelBundleSellSellPrice;
	[SerializeField]
	private UISprite spriteBundleSellTotalMoneyMark;
	[SerializeField]
	private UILabel labelBundleSellTotalPriceValue;
	/// <summary>
	/// Covers the row when the item is not sellable; its visibility is set in RenewDispBundleSell.
	/// </summary>
	[SerializeField]
	private UISprite spriteMaskBundleDontSell;
	[SerializeField]
	private GameObject groupCategory;
	[SerializeField]
	private UILabel labelCategory;
	[SerializeField]
	private GameObject groupPrice;
	[SerializeField]
	internal UISprite spriteMoneyMark;
	[SerializeField]
	private UILabel labelPriceNum;
	/// <summary>
	/// Visible only in Contribute mode, through RenewActive.
	/// </summary>
	[SerializeField]
	private MenuButtonSetterSimple buttonContribute;
	[SerializeField]
	private GameObject groupPossiblePurchaseNum;
	[SerializeField]
	private UILabel labelPossiblePurchaseNumValue;
	[SerializeField]
	private UISprite spritePremiumBonus;
	[SerializeField]
	private UISprite spritePremiumSum;
	[SerializeField]
	private UISprite spritePremiumDeals;

	/// <summary>
	/// Set from the Init argument; decides the price text, whether bundle selling can be switched
	/// on and which groups RenewActive shows.
	/// </summary>
	private Mode mode;
	/// <summary>
	/// True while the lower bundle-sell group is shown; only ChangeBundleSell sets it true, and
	/// only in Sell mode.
	/// </summary>
	private bool isDispBundleSell;
	private GameObject clickButtonEventTarget;
	/// <summary>
	/// Owned level, or the item's initial level for a shop row, else 0; also feeds the ability cost
	/// and the equipment stat texts.
	/// </summary>
	private int levelNow;
	private int levelMax;
	private int abilityCost;
	/// <summary>
	/// Count chosen for bundle selling; 0 means not selected. When set from the picker it is capped
	/// at ItemNum.
	/// </summary>
	private int bundleSellNum;
	/// <summary>
	/// Created on demand by OnClickButtonSlectNum and destroyed again by either picker button
	/// coroutine.
	/// </summary>
	private DrumPickerDialog drumPickerDialog;
	/// <summary>
	/// Countdown widget shown for an active boost; Init destroys it so a reused row carries none
	/// over.
	/// </summary>
	private MenuBoostTimer boostTimer;
	/// <summary>
	/// Counts how many times AssignCache has handed this instance out of the pool; it is never
	/// reset, so a value above 1 marks reuse.
	/// </summary>
	internal int cacheReuseNum;

	/// <summary>
	/// These three tables run in parallel and are indexed by the rarity enum value minus one, so
	/// the rarity must map to 1 through 5 to stay inside their five entries.
	/// </summary>
	private Color[] baseColorData = new Color[] { MenuUtility.PanelColorCommon, MenuUtility.PanelColorUncommon, MenuUtility.PanelColorRare, MenuUtility.PanelColorSRare, MenuUtility.PanelColorSSRare };
	private string[] frameNameData = new string[] { "PanelFrameCommon", "PanelFrameUncommon", "PanelFrameRare", "PanelFrameSRare", "dummy" };
	private string[] nameBaseNameData = new string[] { "PanelNameBaseCommon", "PanelNameBaseUncommon", "PanelNameBaseRare", "PanelNameBaseSRare", "PanelNameBaseSSRare" };

	internal static readonly string PREFAB_NAME = "Menu/Common/MenuRecordItem/MenuRecordItem";
	/// <summary>
	/// Rows made per frame by RunCreateCache; ReqCreateCache clamps it to 1..3.
	/// </summary>
	private static int cacheCreateNumOne = 0;
	/// <summary>
	/// Unused rows sit inactive under cacheParent; used rows have been handed out. AssignCache and
	/// ReleaseCache move a row from one list to the other.
	/// </summary>
	private static List<MenuRecordItem> listCacheUnused = new List<MenuRecordItem>();
	private static List<MenuRecordItem> listCacheUsed = new List<MenuRecordItem>();
	/// <summary>
	/// Content that was current when filling began. While non-null it blocks a new ReqCreateCache,
	/// and a non-forced DestroyCacheAll runs only while this same content is current.
	/// </summary>
	private static IStandardContent contentCacheCreating = null;
	/// <summary>
	/// Handle of the fill coroutine; RunCreateCache loops while it is non-null, so clearing it ends
	/// the loop on its next pass.
	/// </summary>
	private static IEnumerator coroutineCreateCache = null;
	/// <summary>
	/// Target pool size, counting used and unused rows together.
	/// </summary>
	private static int cacheCreateNumMax = 0;
	/// <summary>
	/// Inactive holder made on the first request; rows under it do not render. The null check
	/// follows Unity's overloaded equality, so a destroyed holder is made again.
	/// </summary>
	private static GameObject cacheParent = null;

	/// <summary>
	/// Returns the level text Init set through GetLevelString, not a number.
	/// </summary>
	internal override string StrLvPerMax
	{
		get { return labelLv.text; }
	}

	/// <summary>
	/// 0 for rows that are neither owned nor shop rows.
	/// </summary>
	internal override int LevelNow
	{
		get { return levelNow; }
	}

	internal override int LevelMax
	{
		get { return levelMax; }
	}

	internal string StrAmountNum
	{
		get { return labelAmountNum.text; }
	}

	internal override int AbilityCost
	{
		get { return abilityCost; }
	}

	internal string GetStringSellGil()
	{
		return labelPriceNum.text;
	}

	/// <summary>
	/// A row counts as selected for bundle selling as soon as at least one unit is chosen.
	/// </summary>
	internal bool IsBundleSellSelect
	{
		get { return bundleSellNum > 0; }
	}

	/// <summary>
	/// Returns the live list itself, so callers see pool changes and can change the pool.
	/// </summary>
	internal static List<MenuRecordItem> ListCacheUnused
	{
		get { return listCacheUnused; }
	}

	internal static List<MenuRecordItem> ListCacheUsed
	{
		get { return listCacheUsed; }
	}

	/// <summary>
	/// Starts filling the pool. A request made while a fill is recorded or running is logged and
	/// dropped. The per-frame count is clamped to 1..3, so 0 becomes 1 and 5 becomes 3. The
	/// coroutine runs on the GameManager singleton rather than on the requesting content.
	/// </summary>
	internal static void ReqCreateCache(MenuContentBase reqMenuContent, int cacheCreateNumOne)
	{
		// Both values stay set after the pool is full, because RunCreateCache keeps looping, so a
		// new fill needs DestroyCacheAll, or the coroutine's own exit, to clear them first.
		if (contentCacheCreating != null || coroutineCreateCache != null)
		{
			_Log.W("MenuRecordItem.ReqCreateCache() Cancel " + ContentManager.NowContent);
			return;
		}
		_Log.W("MenuRecordItem.ReqCreateCache() S " + ContentManager.NowContent);
		if (cacheCreateNumOne < 1)
		{
			cacheCreateNumOne = 1;
		}
		if (cacheCreateNumOne > 3)
		{
			cacheCreateNumOne = 3;
		}
		MenuRecordItem.cacheCreateNumOne = cacheCreateNumOne;
		// The holder is placed under the menu content current now, not under reqMenuContent, and
		// is deactivated so pooled rows never render.
		if (cacheParent == null)
		{
			MenuContentBase nowContent = MenuUtility.GetNowMenuContent();
			cacheParent = Utility.NewGameObject(nowContent.panelRoot.gameObject);
			cacheParent.name = "Group (MenuItemRecord Cache)";
			cacheParent.SetActive(false);
		}
		// Starting at 0 and raising the value to each box limit leaves the largest of the five
		// constants, or 0 if none is positive.
		int maxBoxNum = 0;
		int consumableBoxNum = Database<GameConstantDatabase, GameConstantData>.Get("MAX_CONSUMABLE_ITEM_BOX_NUM").IntValue;
		int itemBoxNum = Database<GameConstantDatabase, GameConstantData>.Get("MAX_ITEM_BOX_NUM").IntValue;
		int npcCardBoxNum = Database<GameConstantDatabase, GameConstantData>.Get("MAX_NPC_CARD_BOX_NUM").IntValue;
		int abilityBoxNum = Database<GameConstantDatabase, GameConstantData>.Get("MAX_ABILITY_BOX_NUM").IntValue;
		int houseBoxNum = Database<GameConstantDatabase, GameConstantData>.Get("MAX_HOUSE_BOX_NUM").IntValue;
		if (maxBoxNum < consumableBoxNum)
		{
			maxBoxNum = consumableBoxNum;
		}
		if (maxBoxNum < itemBoxNum)
		{
			maxBoxNum = itemBoxNum;
		}
		if (maxBoxNum < npcCardBoxNum)
		{
			maxBoxNum = npcCardBoxNum;
		}
		if (maxBoxNum < abilityBoxNum)
		{
			maxBoxNum = abilityBoxNum;
		}
		if (maxBoxNum < houseBoxNum)
		{
			maxBoxNum = houseBoxNum;
		}
		// Five rows above the largest box limit; for example limits 300, 200, 100, 150 and 50 give
		// a target of 305.
		cacheCreateNumMax = maxBoxNum + 5;
		// Recorded before the coroutine starts, so DestroyCacheAll can later tell whether it is
		// called from the same content.
		contentCacheCreating = ContentManager.NowContent;
		coroutineCreateCache = RunCreateCache(reqMenuContent);
		SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(coroutineCreateCache);
		_Log.W("MenuRecordItem.ReqCreateCache() E");
	}

	/// <summary>
	/// Runs once per frame until coroutineCreateCache is cleared. While used plus unused rows are
	/// below the target, each pass adds cacheCreateNumOne inactive rows; after that it only yields.
	/// The last batch can go past the target: with a target of 305 and 3 per frame, a count of 303
	/// grows to 306.
	/// </summary>
	private static IEnumerator RunCreateCache(MenuContentBase reqMenuContent)
	{
		while (coroutineCreateCache != null)
		{
			// MenuContentBase is a Unity object, so this turns true once the requesting content is
			// destroyed; the pool is then destroyed without the content check, and the handle is
			// cleared here because StopCoroutine is not asked for.
			if (reqMenuContent == null)
			{
				DestroyCacheAll(false, true);
				coroutineCreateCache = null;
				yield break;
			}
			if (!IsCreateCacheEnd())
			{
				for (int i = 0; i < cacheCreateNumOne; i++)
				{
					// New rows go under the hidden holder and are deactivated, ready for
					// AssignCache.
					MenuRecordItem record = MenuUtility.CreateFromPrefab<MenuRecordItem>(cacheParent, PREFAB_NAME);
					record.gameObject.name += " (Cache A)";
					record.gameObject.SetActive(false);
					listCacheUnused.Add(record);
				}
			}
			// Waits one frame so the instantiation cost is spread out.
			yield return 0;
		}
	}

	/// <summary>
	/// Stops the fill coroutine and destroys the pool, but only while the content that started the
	/// fill is still current.
	/// </summary>
	internal static void DestroyCacheAll()
	{
		DestroyCacheAll(true, false);
	}

	/// <summary>
	/// forceDestroy skips the content check. stopCreateCoroutine false leaves the coroutine handle
	/// alone; RunCreateCache uses it that way and clears its own handle afterwards.
	/// </summary>
	internal static void DestroyCacheAll(bool stopCreateCoroutine, bool forceDestroy)
	{
		// A call from another content is ignored, so leaving a screen does not tear down a pool
		// that a different screen is filling.
		if (!forceDestroy && contentCacheCreating != ContentManager.NowContent)
		{
			_Log.W("MenuRecordItem.DestroyCacheAll() Cancel " + ContentManager.NowContent);
			return;
		}
		_Log.W("MenuRecordItem.DestroyCacheAll() S " + ContentManager.NowContent);
		if (coroutineCreateCache != null && stopCreateCoroutine)
		{
			SingletonMonoBehaviour<GameManager>.Instance.StopCoroutine(coroutineCreateCache);
			coroutineCreateCache = null;
		}
		// Rows still handed out are destroyed too, so any screen holding a used row loses it.
		// Entries already destroyed elsewhere compare equal to null in Unity and are skipped.
		foreach (MenuRecordItem usedItem in listCacheUsed)
		{
			if (usedItem != null)
			{
				UnityEngine.Object.Destroy(usedItem.gameObject);
			}
		}
		foreach (MenuRecordItem unusedItem in listCacheUnused)
		{
			if (unusedItem != null)
			{
				UnityEngine.Object.Destroy(unusedItem.gameObject);
			}
		}
		listCacheUsed.Clear();
		listCacheUnused.Clear();
		// Clearing this, together with a cleared coroutine handle, lets the next ReqCreateCache
		// run.
		contentCacheCreating = null;
		_Log.W("MenuRecordItem.DestroyCacheAll() E");
	}

	/// <summary>
	/// True once used plus unused rows reach the target; for example 200 used and 105 unused
	/// against 305 ends the fill.
	/// </summary>
	internal static bool IsCreateCacheEnd()
	{
		int totalNum = listCacheUsed.Count + listCacheUnused.Count;
		return totalNum >= cacheCreateNumMax;
	}

	/// <summary>
	/// Takes the first unused row only when more than one is pooled; with one or none, a new
	/// instance marked Cache B is made instead. The row joins the used list and is activated. With
	/// a parent it is reparented, given that parent's layer and a reset local transform; without
	/// one it stays where it was.
	/// </summary>
	internal static MenuRecordItem AssignCache(GameObject parent)
	{
		MenuRecordItem record = null;
		if (listCacheUnused.Count > 1)
		{
			record = listCacheUnused[0];
			listCacheUnused.Remove(record);
			listCacheUsed.Add(record);
			record.cacheReuseNum++;
			if (record.cacheReuseNum > 1)
			{
				_Log.Y("MenuRecordItem.AssignCache() Reuse!! Num:" + record.cacheReuseNum);
			}
		}
		else
		{
			record = MenuUtility.CreateFromPrefab<MenuRecordItem>(cacheParent, PREFAB_NAME);
			record.gameObject.name += " (Cache B)";
			listCacheUsed.Add(record);
		}
		// Layer and transform are reset because a row can come back from an earlier, differently
		// laid-out parent.
		if (parent != null)
		{
			Utility.SetParent(parent, record.gameObject);
			Utility.SetLayerRecursively(record.gameObject, parent.layer);
			record.gameObject.transform.localPosition = Vector3.zero;
			record.gameObject.transform.localRotation = Quaternion.identity;
			record.gameObject.transform.localScale = Vector3.one;
		}
		// A row left under the inactive holder still does not render after this; the caller has to
		// reparent it.
		record.gameObject.SetActive(true);
		return record;
	}

	/// <summary>
	/// Puts a row back in the pool only if it is found in the used list and the holder still
	/// exists; any other row is destroyed instead. A returned row has its icon cleared, moves back
	/// under the holder with its layer and a reset transform, and is deactivated.
	/// </summary>
	internal static void ReleaseCache(MenuRecordItem record)
	{
		bool removed = listCacheUsed.Remove(record);
		if (removed && cacheParent != null)
		{
			listCacheUnused.Add(record);
			record.itemIcon.Clear();
			Utility.SetParent(cacheParent, record.gameObject);
			Utility.SetLayerRecursively(record.gameObject, cacheParent.layer);
			record.gameObject.transform.localPosition = Vector3.zero;
			record.gameObject.transform.localRotation = Quaternion.identity;
			record.gameObject.transform.localScale = Vector3.one;
			record.gameObject.SetActive(false);
		}
		else
		{
			UnityEngine.Object.Destroy(record.gameObject);
		}
	}

	/// <summary>
	/// The row comes back without Init, so its widgets still show whatever they showed before.
	/// </summary>
	internal static MenuRecordItem Create(GameObject parent)
	{
		return AssignCache(parent);
	}

	/// <summary>
	/// Shorter overloads default to Buy mode and to reqItemIconSet true.
	/// </summary>
	internal static MenuRecordItem Create(DataBasis data, GameObject objTarget)
	{
		return Create(data, Mode.Buy, objTarget);
	}

	internal static MenuRecordItem Create(DataBasis data, GameObject objTarget, bool reqItemIconSet)
	{
		return Create(data, Mode.Buy, objTarget, reqItemIconSet);
	}

	/// <summary>
	/// The int is cast with no range check, so values outside Buy, Sell and Contribute pass
	/// through.
	/// </summary>
	internal static MenuRecordItem Create(DataBasis data, int mode, GameObject objTarget)
	{
		return Create(data, (Mode)mode, objTarget);
	}

	internal static MenuRecordItem Create(DataBasis data, int mode, GameObject objTarget, bool reqItemIconSet)
	{
		return Create(data, (Mode)mode, objTarget, reqItemIconSet);
	}

	/// <summary>
	/// Takes the row with no parent, so it stays under the holder until the caller reparents it,
	/// then fills it with Init.
	/// </summary>
	internal static MenuRecordItem Create(DataBasis data, Mode mode, GameObject objTarget)
	{
		MenuRecordItem record = Create((GameObject)null);
		record.Init(data, mode, objTarget);
		return record;
	}

	internal static MenuRecordItem Create(DataBasis data, Mode mode, GameObject objTarget, bool reqItemIconSet)
	{
		MenuRecordItem record = Create((GameObject)null);
		record.Init(data, mode, objTarget, reqItemIconSet);
		return record;
	}

	internal override void Init(DataBasis data, GameObject objTarget)
	{
		Init(data, Mode.Buy, objTarget);
	}

	internal void Init(DataBasis data, int mode, GameObject clickEventTarget)
	{
		Init(data, (Mode)mode, clickEventTarget);
	}

	internal void Init(DataBasis data, Mode mode, GameObject clickEventTarget)
	{
		Init(data, mode, clickEventTarget, true);
	}

	/// <summary>
	/// Fills every widget for one item. The per-row fields are reset first so a reused pooled row
	/// keeps nothing from its earlier item, including a boost timer, which is destroyed. base.Init
	/// runs first because the lines below read itemData, ownedData and premiumItemData, which this
	/// class never assigns.
	/// </summary>
	internal void Init(DataBasis data, Mode mode, GameObject clickEventTarget, bool reqItemIconSet)
	{
		base.Init(data, clickEventTarget, reqItemIconSet);
		this.mode = Mode.Buy;
		isDispBundleSell = false;
		clickButtonEventTarget = null;
		levelNow = 0;
		levelMax = 0;
		abilityCost = 0;
		bundleSellNum = 0;
		drumPickerDialog = null;
		if (boostTimer != null)
		{
			MenuUtility.Destroy(boostTimer.gameObject);
			boostTimer = null;
		}
		bool isConsumable = MenuUtility.IsItemConsumable(itemData);
		clickButtonEventTarget = clickEventTarget;
		this.mode = mode;
		// Owned items show their own level, shop items with no owned data show the item's initial
		// and maximum level, and any other row keeps 0/0.
		if (ownedData != null)
		{
			levelNow = MenuUtility.GetOwnedItemLevel(ownedData);
			levelMax = MenuUtility.GetOwnedItemLevelMax(ownedData);
		}
		else if (IsShop)
		{
			levelNow = MenuUtility.GetItemInitLv(itemData);
			levelMax = MenuUtility.GetItemMaxLv(itemData);
		}
		// The cost is computed at levelNow, so it follows the owned or initial level chosen just
		// above.
		if (itemData.abilityData != null)
		{
			abilityCost = BattleParameterAbility.CreateCost(itemData.abilityData, levelNow);
		}
		// Premium rows use the pack's rarity, consumables always show as Common, and every other
		// item uses its own rarity.
		global::RarityCategory rarity = global::RarityCategory.Common;
		if (IsPremium)
		{
			rarity = premiumItemData.rarity_category;
		}
		else if (!isConsumable)
		{
			rarity = MenuUtility.GetRarityCategory(itemData);
		}
		bool isSSRare = rarity == global::RarityCategory.SuperSuperRare;
		// For example an enum value of 3 selects entry 2 of the colour, frame and name-base
		// tables.
		int rarityIndex = (int)rarity - 1;
		string baseSpriteName = "PanelBase";
		if (isSSRare)
		{
			baseSpriteName = "PanelBaseSSRare";
		}
		// SuperSuperRare rows get their own base sprite and no frame; the frame texture is still
		// set before the frame is hidden.
		MenuUtility.ChangeSpriteTexture(spriteBase, baseSpriteName);
		spriteBase.color = baseColorData[rarityIndex];
		MenuUtility.ChangeSpriteTexture(spriteFrame, frameNameData[rarityIndex], 734, 136);
		spriteFrame.gameObject.SetActive(!isSSRare);
		MenuUtility.ChangeSpriteTexture(spriteNameBase, nameBaseNameData[rarityIndex]);
		// Premium rows show the pack's total quantity instead of the owned count. A missing image
		// id leaves the sprite active but fully transparent.
		if (IsPremium)
		{
			labelAmountNum.text = MenuUtility.GetText("C_MENU_RECORD_ITEM_PACK_NUM", new object[] { premiumItemData.TotalQuantity });
			string totalImageId = premiumItemData.total_image_id;
			MenuUtility.ChangeSpriteTexture(spritePremiumSum, totalImageId);
			MenuUtility.SetColorA(spritePremiumSum, totalImageId == null ? 0f : 1f);
		}
		else
		{
			// Non-premium rows show the owned count, coloured against the stack limit.
			RenewItemNum();
		}
		labelLv.text = MenuUtility.GetLevelString(levelNow, levelMax, MenuUtility.GetItemMaxMaxLv(itemData));
		if (IsPremium)
		{
			string giftImageId = premiumItemData.gift_image_id;
			MenuUtility.ChangeSpriteTexture(spritePremiumBonus, giftImageId);
			MenuUtility.SetColorA(spritePremiumBonus, giftImageId == null ? 0f : 1f);
		}
		// The rarity icon texture changes only when a name comes back; whether the icon shows is
		// decided separately below.
		string rarityTextureName = MenuUtility.GetRarityTextureName(itemData);
		if (rarityTextureName != null)
		{
			MenuUtility.ChangeSpriteTexture(spriteRarity, rarityTextureName);
		}
		spriteRarity.gameObject.SetActive(!IsPremium && !isConsumable);
		// The daily mark shows only for consumables whose daily flag is set.
		spriteDaily.gameObject.SetActive(itemData.category_id == ItemCategory.Consumable && BoolExtensions.GetSystemBool(itemData.consumableItemData.daily));
		// All three money marks use the same texture name, so buy and sell prices show the same
		// currency.
		MenuUtility.ChangeSpriteTexture(spriteMoneyMark, StrMoneyMarkName);
		MenuUtility.ChangeSpriteTexture(spriteBundleSellMoneyMark, StrMoneyMarkName);
		MenuUtility.ChangeSpriteTexture(spriteBundleSellTotalMoneyMark, StrMoneyMarkName);
		// Passes false because RenewActive runs once at the end of Init anyway.
		RenewEquip(false);
		labelCategory.text = StrCategoryName;
		RenewPossiblePurchaseNum();
		InitDescriptionText();
		// Reset again just before RenewDispBundleSell so the bundle group is drawn with nothing
		// selected.
		isDispBundleSell = false;
		bundleSellNum = 0;
		RenewDispBundleSell();
		// Runs after the fields above are final, since it reads mode, isDispBundleSell and the
		// shop and premium state.
		RenewActive();
		spritePremiumBonus.gameObject.SetActive(IsPremium);
		spritePremiumSum.gameObject.SetActive(IsPremium);
		spritePremiumDeals.gameObject.SetActive(IsPremium);
	}

	/// <summary>
	/// Clears the four upper labels and fills them by row type. Premium rows only set the deals
	/// sprite, shop rows and non-equipment rows get the plain description, and owned equipment or
	/// figures get two stat lines, a third line and a RenewDescription call that only handles the
	/// boost timer.
	/// </summary>
	private void InitDescriptionText()
	{
		labelInfoUpperEquip1.text = string.Empty;
		labelInfoUpperEquip2.text = string.Empty;
		labelInfoUpperEquip3.text = string.Empty;
		labelInfoUpperDescription.text = string.Empty;
		spriteBaseInfoUpperEquip3.gameObject.SetActive(false);
		if (premiumItemData != null)
		{
			string discountImageId = premiumItemData.discount_image_id;
			MenuUtility.ChangeSpriteTexture(spritePremiumDeals, discountImageId);
			MenuUtility.SetColorA(spritePremiumDeals, discountImageId == null ? 0f : 1f);
		}
		else if (IsShop || itemData.category_id != ItemCategory.Equippable && itemData.category_id != ItemCategory.Figure)
		{
			RenewDescription();
		}
		else if (itemData != null && itemData.equippableItemData != null)
		{
			EquippableItemData equipData = itemData.equippableItemData;
			string param1;
			string param2;
			// Weapons and clothes show fixed stat pairs; any other equipment category is treated
			// as an accessory and shows its two highest stats.
			if (equipData.category_id == EquippableItemCategory.Weapon)
			{
				GetParamTextWeapon(equipData, levelNow, out param1, out param2);
			}
			else if (equipData.category_id == EquippableItemCategory.Clothes)
			{
				GetParamTextClothes(equipData, levelNow, out param1, out param2);
			}
			else
			{
				GetParamTextAccessory(equipData, levelNow, out param1, out param2);
			}
			labelInfoUpperEquip1.text = param1;
			labelInfoUpperEquip2.text = param2;
			int equipmentLevel = equipData.equipment_level;
			string levelColor = string.Empty;
			// The required level turns red when it is above the user's current level, as a colour
			// code in front of the number.
			if (equipmentLevel > GameManager.UserData.ReferenceValue.level)
			{
				levelColor = MenuUtility.TextColorRed;
			}
			// Default third line: the equipment level requirement.
			labelInfoUpperEquip3.text = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_EQUIPMENT_LEVEL", new object[0]) + ": " + levelColor + equipmentLevel + MenuUtility.GetText("C_MENU_COMMON_TILDE", new object[0]);
			// An attached auto ability takes the third line ahead of a specific-enemy effect;
			// either one replaces the level text with a colour-tagged name and shows the label's
			// background sprite.
			if (equipData.IsExistAttachAutoAbilityData)
			{
				labelInfoUpperEquip3.text = "[FFFF80]" + equipData.attachAutoAbilityData.abilityData.name;
				spriteBaseInfoUpperEquip3.gameObject.SetActive(true);
			}
			else if (equipData.IsEnableSpecificEffect)
			{
				labelInfoUpperEquip3.text = "[FFFF80]" + equipData.specificEnemyGroupData.name;
				spriteBaseInfoUpperEquip3.gameObject.SetActive(true);
			}
			// Hidden when there is no level requirement and neither override applies.
			labelInfoUpperEquip3.gameObject.SetActive(equipmentLevel > 0 || equipData.IsEnableSpecificEffect || equipData.IsExistAttachAutoAbilityData);
			RenewDescription();
		}
	}

	/// <summary>
	/// Builds a battle parameter set with only the weapon slot filled at the given level, every
	/// other slot empty, and reads its attack and magic attack.
	/// </summary>
	private void GetParamTextWeapon(EquippableItemData dataEquip, int level, out string outStrParam1, out string outStrParam2)
	{
		BattleParameterCharacter paramCharacter = new BattleParameterCharacter(0, default(Job), 0, dataEquip, level, null, 0, null, 0, null, 0, null, 0, null, 0, null, 0);
		outStrParam1 = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_ATTACK", new object[0]) + ": " + paramCharacter.attack;
		outStrParam2 = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_MAGIC_ATTACK", new object[0]) + ": " + paramCharacter.magic_attack;
	}

	/// <summary>
	/// Same as the weapon case, but fills the clothes slot and reads defense and magic defense.
	/// </summary>
	private void GetParamTextClothes(EquippableItemData dataEquip, int level, out string outStrParam1, out string outStrParam2)
	{
		BattleParameterCharacter paramCharacter = new BattleParameterCharacter(0, default(Job), 0, null, 0, dataEquip, level, null, 0, null, 0, null, 0, null, 0, null, 0);
		outStrParam1 = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_DEFENSE", new object[0]) + ": " + paramCharacter.defense;
		outStrParam2 = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_MAGIC_DEFENSE", new object[0]) + ": " + paramCharacter.magic_defense;
	}

	/// <summary>
	/// Puts the item into the accessory slot that matches its category; an item of any other
	/// category leaves all slots empty. The stats of the resulting parameter set are then ranked,
	/// and the two highest become the two lines, unless equip_text1 and equip_text2 override them.
	/// </summary>
	private void GetParamTextAccessory(EquippableItemData dataEquip, int level, out string outStrParam1, out string outStrParam2)
	{
		EquippableItemData hat = null;
		EquippableItemData glasses = null;
		EquippableItemData mask = null;
		EquippableItemData ring = null;
		EquippableItemData pendant = null;
		int hatLevel = 0;
		int glassesLevel = 0;
		int maskLevel = 0;
		int ringLevel = 0;
		int pendantLevel = 0;
		if (dataEquip.category_id == EquippableItemCategory.Hat)
		{
			hat = dataEquip;
			hatLevel = level;
		}
		else if (dataEquip.category_id == EquippableItemCategory.Glasses)
		{
			glasses = dataEquip;
			glassesLevel = level;
		}
		else if (dataEquip.category_id == EquippableItemCategory.Mask)
		{
			mask = dataEquip;
			maskLevel = level;
		}
		else if (dataEquip.category_id == EquippableItemCategory.Ring)
		{
			ring = dataEquip;
			ringLevel = level;
		}
		else if (dataEquip.category_id == EquippableItemCategory.Pendant)
		{
			pendant = dataEquip;
			pendantLevel = level;
		}
		BattleParameterCharacter p = new BattleParameterCharacter(0, default(Job), 0, null, 0, null, 0, hat, hatLevel, glasses, glassesLevel, mask, maskLevel, ring, ringLevel, pendant, pendantLevel);
		// Both thresholds start at 0, so only stats above zero can show. The comparisons are
		// strict, so in a tie the stat checked earlier keeps its place. Example: attack 12, then
		// fire 20, then defense 15 gives first fire 20 and second defense 15.
		float value1st = 0f;
		float value2nd = 0f;
		outStrParam1 = string.Empty;
		outStrParam2 = string.Empty;
		EquippableItemParamCategory category1 = EquippableItemParamCategory.Default;
		EquippableItemParamCategory category2 = EquippableItemParamCategory.Default;
		GetParamAccessoryCheck(p.attack, "C_MENU_STATUS_CHARACTER_ATTACK", EquippableItemParamCategory.Attack, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.shock, "C_MENU_STATUS_CHARACTER_SHOCK", EquippableItemParamCategory.Shock, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.penetration, "C_MENU_STATUS_CHARACTER_PENETRATION", EquippableItemParamCategory.Penetration, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.cut, "C_MENU_STATUS_CHARACTER_CUT", EquippableItemParamCategory.Cut, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.accuracy, "C_MENU_STATUS_CHARACTER_ACCURACY", EquippableItemParamCategory.Accuracy, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.attack_distance, "C_MENU_STATUS_CHARACTER_ATTACK_DISTANCE", EquippableItemParamCategory.AttackDistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.attack_delay, "C_MENU_STATUS_CHARACTER_ATTACK_DELAY", EquippableItemParamCategory.AttackDelay, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		// Critical rate is ranked in percent, so 0.12 competes as 12 against the other stats' raw
		// values.
		GetParamAccessoryRateCheck(p.critical_rate, "C_MENU_STATUS_CHARACTER_CRITICAL_RATE", EquippableItemParamCategory.CriticalRate, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.crit_bonus_rate, "C_MENU_STATUS_CHARACTER_CRIT_BONUS_RATE", EquippableItemParamCategory.CritBonusRate, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.magic_attack, "C_MENU_STATUS_CHARACTER_MAGIC_ATTACK", EquippableItemParamCategory.MagicAttack, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.fire, "C_MENU_STATUS_CHARACTER_FIRE", EquippableItemParamCategory.Fire, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.ice, "C_MENU_STATUS_CHARACTER_ICE", EquippableItemParamCategory.Ice, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.thunder, "C_MENU_STATUS_CHARACTER_THUNDER", EquippableItemParamCategory.Thunder, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.wind, "C_MENU_STATUS_CHARACTER_WIND", EquippableItemParamCategory.Wind, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.light, "C_MENU_STATUS_CHARACTER_LIGHT", EquippableItemParamCategory.Light, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.dark, "C_MENU_STATUS_CHARACTER_DARK", EquippableItemParamCategory.Dark, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.defense, "C_MENU_STATUS_CHARACTER_DEFENSE", EquippableItemParamCategory.Defense, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.dodge, "C_MENU_STATUS_CHARACTER_DODGE", EquippableItemParamCategory.Dodge, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.shock_resistance, "C_MENU_STATUS_CHARACTER_SHOCK_RESISTANCE", EquippableItemParamCategory.ShockResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.penetration_resistance, "C_MENU_STATUS_CHARACTER_PENETRTION_RESISTANCE", EquippableItemParamCategory.PenetrationResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.cut_resistance, "C_MENU_STATUS_CHARACTER_CUT_RESISTANCE", EquippableItemParamCategory.CutResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.magic_defense, "C_MENU_STATUS_CHARACTER_MAGIC_DEFENSE", EquippableItemParamCategory.MagicDefense, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.fire_resistance, "C_MENU_STATUS_CHARACTER_FIRE_RESISTANCE", EquippableItemParamCategory.FireResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.ice_resistance, "C_MENU_STATUS_CHARACTER_ICE_RESISTANCE", EquippableItemParamCategory.IceResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.thunder_resistance, "C_MENU_STATUS_CHARACTER_THUNDER_RESISTANCE", EquippableItemParamCategory.ThunderResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.wind_resistance, "C_MENU_STATUS_CHARACTER_WIND_RESISTANCE", EquippableItemParamCategory.WindResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.light_resistance, "C_MENU_STATUS_CHARACTER_LIGHT_RESISTANCE", EquippableItemParamCategory.LightResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.dark_resistance, "C_MENU_STATUS_CHARACTER_DARK_RESISTANCE", EquippableItemParamCategory.DarkResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.strength, "C_MENU_STATUS_CHARACTER_STRENGTH", EquippableItemParamCategory.Strength, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.dexterity, "C_MENU_STATUS_CHARACTER_DEXTERITY", EquippableItemParamCategory.Dexterity, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.agility, "C_MENU_STATUS_CHARACTER_AGILITY", EquippableItemParamCategory.Agility, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.vitality, "C_MENU_STATUS_CHARACTER_VITALITY", EquippableItemParamCategory.Vitality, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.intelligence, "C_MENU_STATUS_CHARACTER_INTELLIGENCE", EquippableItemParamCategory.Intelligence, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.mind, "C_MENU_STATUS_CHARACTER_MIND", EquippableItemParamCategory.Mind, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.hp_plus, "C_MENU_STATUS_CHARACTER_HP_PLAS", EquippableItemParamCategory.HpPlus, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.action_point_plus, "C_MENU_STATUS_CHARACTER_ACTION_POINT_PLUS", EquippableItemParamCategory.ActionPointPlus, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);
		GetParamAccessoryCheck(p.ability_cost_plus, "C_MENU_STATUS_CHARACTER_ABILITY_COST_PLUS", EquippableItemParamCategory.AbilityCostPlus, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref category1, ref category2);

		// The enum's zero value stands for no override; Hide empties a line; any other value names
		// the stat to show in that line.
		EquippableItemParamCategory unset = default(EquippableItemParamCategory);
		if (dataEquip.equip_text1 == EquippableItemParamCategory.Hide)
		{
			if (dataEquip.equip_text2 == EquippableItemParamCategory.Hide)
			{
				outStrParam2 = string.Empty;
			}
			else if (dataEquip.equip_text2 != unset)
			{
				if (dataEquip.equip_text2 != category2)
				{
					outStrParam2 = GetParamEquipCategoryText(dataEquip.equip_text2, p);
				}
			}
			else
			{
				outStrParam2 = outStrParam1;
			}
			outStrParam1 = string.Empty;
		}
		else if (dataEquip.equip_text1 != unset)
		{
			if (dataEquip.equip_text2 == EquippableItemParamCategory.Hide)
			{
				outStrParam2 = string.Empty;
			}
			else if (dataEquip.equip_text2 != unset)
			{
				outStrParam2 = GetParamEquipCategoryText(dataEquip.equip_text2, p);
			}
			else if (dataEquip.equip_text1 != category1)
			{
				outStrParam2 = outStrParam1;
			}
			outStrParam1 = GetParamEquipCategoryText(dataEquip.equip_text1, p);
		}
		else if (dataEquip.equip_text2 == EquippableItemParamCategory.Hide)
		{
			outStrParam2 = string.Empty;
		}
		else if (dataEquip.equip_text2 != unset)
		{
			if (dataEquip.equip_text2 == category1)
			{
				outStrParam1 = outStrParam2;
			}
			outStrParam2 = GetParamEquipCategoryText(dataEquip.equip_text2, p);
		}
	}

	/// <summary>
	/// Keeps the running top two, shifting the old first down when a new maximum arrives; the text
	/// is set at the moment of ranking, so it always matches its value.
	/// </summary>
	private void GetParamAccessoryCheck(int param, string statusNameKey, EquippableItemParamCategory equipParamCategory, ref float value1st, ref float value2nd, ref string outStrParam1, ref string outStrParam2, ref EquippableItemParamCategory equipCategory1, ref EquippableItemParamCategory equipCategory2)
	{
		if (param > value1st)
		{
			value2nd = value1st;
			value1st = param;
			outStrParam2 = outStrParam1;
			outStrParam1 = MenuUtility.GetText(statusNameKey, new object[0]) + ": " + param;
			equipCategory2 = equipCategory1;
			equipCategory1 = equipParamCategory;
		}
		else if (param > value2nd)
		{
			value2nd = param;
			outStrParam2 = MenuUtility.GetText(statusNameKey, new object[0]) + ": " + param;
			equipCategory2 = equipParamCategory;
		}
	}

	/// <summary>
	/// Same ranking for fractional stats, shown with two decimals, so 1.5 prints as 1.50.
	/// </summary>
	private void GetParamAccessoryCheck(float param, string statusNameKey, EquippableItemParamCategory equipParamCategory, ref float value1st, ref float value2nd, ref string outStrParam1, ref string outStrParam2, ref EquippableItemParamCategory equipCategory1, ref EquippableItemParamCategory equipCategory2)
	{
		if (param > value1st)
		{
			value2nd = value1st;
			value1st = param;
			outStrParam2 = outStrParam1;
			outStrParam1 = MenuUtility.GetText(statusNameKey, new object[0]) + ": " + param.ToString("F2");
			equipCategory2 = equipCategory1;
			equipCategory1 = equipParamCategory;
		}
		else if (param > value2nd)
		{
			value2nd = param;
			outStrParam2 = MenuUtility.GetText(statusNameKey, new object[0]) + ": " + param.ToString("F2");
			equipCategory2 = equipParamCategory;
		}
	}

	/// <summary>
	/// Scales by 100 before both the ranking and the text, so 0.125 ranks as 12.5 and prints as
	/// 12.50.
	/// </summary>
	private void GetParamAccessoryRateCheck(float param, string statusNameKey, EquippableItemParamCategory equipParamCategory, ref float value1st, ref float value2nd, ref string outStrParam1, ref string outStrParam2, ref EquippableItemParamCategory equipCategory1, ref EquippableItemParamCategory equipCategory2)
	{
		float rate = param * 100f;
		if (rate > value1st)
		{
			value2nd = value1st;
			value1st = rate;
			outStrParam2 = outStrParam1;
			outStrParam1 = MenuUtility.GetText(statusNameKey, new object[0]) + ": " + rate.ToString("F2");
			equipCategory2 = equipCategory1;
			equipCategory1 = equipParamCategory;
		}
		else if (rate > value2nd)
		{
			value2nd = rate;
			outStrParam2 = MenuUtility.GetText(statusNameKey, new object[0]) + ": " + rate.ToString("F2");
			equipCategory2 = equipParamCategory;
		}
	}

	/// <summary>
	/// Formats one chosen stat as name, colon, value. It returns an empty string when the stat is
	/// zero or negative, or when the category has no branch here, such as Hide.
	/// </summary>
	private string GetParamEquipCategoryText(EquippableItemParamCategory equipCategory, BattleParameterCharacter paramCharacter)
	{
		string valueText = string.Empty;
		string key = string.Empty;
		if (equipCategory == EquippableItemParamCategory.Attack)
		{
			if (paramCharacter.attack > 0)
			{
				valueText = paramCharacter.attack.ToString();
				key = "C_MENU_STATUS_CHARACTER_ATTACK";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Shock)
		{
			if (paramCharacter.shock > 0)
			{
				valueText = paramCharacter.shock.ToString();
				key = "C_MENU_STATUS_CHARACTER_SHOCK";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Penetration)
		{
			if (paramCharacter.penetration > 0)
			{
				valueText = paramCharacter.penetration.ToString();
				key = "C_MENU_STATUS_CHARACTER_PENETRATION";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Cut)
		{
			if (paramCharacter.cut > 0)
			{
				valueText = paramCharacter.cut.ToString();
				key = "C_MENU_STATUS_CHARACTER_CUT";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Accuracy)
		{
			if (paramCharacter.accuracy > 0)
			{
				valueText = paramCharacter.accuracy.ToString();
				key = "C_MENU_STATUS_CHARACTER_ACCURACY";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.AttackDistance)
		{
			if (paramCharacter.attack_distance > 0f)
			{
				valueText = paramCharacter.attack_distance.ToString("F2");
				key = "C_MENU_STATUS_CHARACTER_ATTACK_DISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.AttackDelay)
		{
			if (paramCharacter.attack_delay > 0f)
			{
				valueText = paramCharacter.attack_delay.ToString("F2");
				key = "C_MENU_STATUS_CHARACTER_ATTACK_DELAY";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.CriticalRate)
		{
			// Prints the raw critical_rate with two decimals, without the ×100 step used in the
			// ranking, so 0.05 shows as 0.05.
			if (paramCharacter.critical_rate > 0f)
			{
				valueText = paramCharacter.critical_rate.ToString("F2");
				key = "C_MENU_STATUS_CHARACTER_CRITICAL_RATE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.CritBonusRate)
		{
			if (paramCharacter.crit_bonus_rate > 0f)
			{
				valueText = paramCharacter.crit_bonus_rate.ToString("F2");
				key = "C_MENU_STATUS_CHARACTER_CRIT_BONUS_RATE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.MagicAttack)
		{
			if (paramCharacter.magic_attack > 0)
			{
				valueText = paramCharacter.magic_attack.ToString();
				key = "C_MENU_STATUS_CHARACTER_MAGIC_ATTACK";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Fire)
		{
			if (paramCharacter.fire > 0)
			{
				valueText = paramCharacter.fire.ToString();
				key = "C_MENU_STATUS_CHARACTER_FIRE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Ice)
		{
			if (paramCharacter.ice > 0)
			{
				valueText = paramCharacter.ice.ToString();
				key = "C_MENU_STATUS_CHARACTER_ICE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Thunder)
		{
			if (paramCharacter.thunder > 0)
			{
				valueText = paramCharacter.thunder.ToString();
				key = "C_MENU_STATUS_CHARACTER_THUNDER";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Wind)
		{
			if (paramCharacter.wind > 0)
			{
				valueText = paramCharacter.wind.ToString();
				key = "C_MENU_STATUS_CHARACTER_WIND";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Light)
		{
			if (paramCharacter.light > 0)
			{
				valueText = paramCharacter.light.ToString();
				key = "C_MENU_STATUS_CHARACTER_LIGHT";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Dark)
		{
			if (paramCharacter.dark > 0)
			{
				valueText = paramCharacter.dark.ToString();
				key = "C_MENU_STATUS_CHARACTER_DARK";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Defense)
		{
			if (paramCharacter.defense > 0)
			{
				valueText = paramCharacter.defense.ToString();
				key = "C_MENU_STATUS_CHARACTER_DEFENSE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Dodge)
		{
			if (paramCharacter.dodge > 0)
			{
				valueText = paramCharacter.dodge.ToString();
				key = "C_MENU_STATUS_CHARACTER_DODGE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.ShockResistance)
		{
			if (paramCharacter.shock_resistance > 0)
			{
				valueText = paramCharacter.shock_resistance.ToString();
				key = "C_MENU_STATUS_CHARACTER_SHOCK_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.PenetrationResistance)
		{
			if (paramCharacter.penetration_resistance > 0)
			{
				valueText = paramCharacter.penetration_resistance.ToString();
				key = "C_MENU_STATUS_CHARACTER_PENETRTION_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.CutResistance)
		{
			if (paramCharacter.cut_resistance > 0)
			{
				valueText = paramCharacter.cut_resistance.ToString();
				key = "C_MENU_STATUS_CHARACTER_CUT_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.MagicDefense)
		{
			if (paramCharacter.magic_defense > 0)
			{
				valueText = paramCharacter.magic_defense.ToString();
				key = "C_MENU_STATUS_CHARACTER_MAGIC_DEFENSE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.FireResistance)
		{
			if (paramCharacter.fire_resistance > 0)
			{
				valueText = paramCharacter.fire_resistance.ToString();
				key = "C_MENU_STATUS_CHARACTER_FIRE_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.IceResistance)
		{
			if (paramCharacter.ice_resistance > 0)
			{
				valueText = paramCharacter.ice_resistance.ToString();
				key = "C_MENU_STATUS_CHARACTER_ICE_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.ThunderResistance)
		{
			if (paramCharacter.thunder_resistance > 0)
			{
				valueText = paramCharacter.thunder_resistance.ToString();
				key = "C_MENU_STATUS_CHARACTER_THUNDER_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.WindResistance)
		{
			if (paramCharacter.wind_resistance > 0)
			{
				valueText = paramCharacter.wind_resistance.ToString();
				key = "C_MENU_STATUS_CHARACTER_WIND_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.LightResistance)
		{
			if (paramCharacter.light_resistance > 0)
			{
				valueText = paramCharacter.light_resistance.ToString();
				key = "C_MENU_STATUS_CHARACTER_LIGHT_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.DarkResistance)
		{
			if (paramCharacter.dark_resistance > 0)
			{
				valueText = paramCharacter.dark_resistance.ToString();
				key = "C_MENU_STATUS_CHARACTER_DARK_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Strength)
		{
			if (paramCharacter.strength > 0)
			{
				valueText = paramCharacter.strength.ToString();
				key = "C_MENU_STATUS_CHARACTER_STRENGTH";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Dexterity)
		{
			if (paramCharacter.dexterity > 0)
			{
				valueText = paramCharacter.dexterity.ToString();
				key = "C_MENU_STATUS_CHARACTER_DEXTERITY";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Agility)
		{
			if (paramCharacter.agility > 0)
			{
				valueText = paramCharacter.agility.ToString();
				key = "C_MENU_STATUS_CHARACTER_AGILITY";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Vitality)
		{
			if (paramCharacter.vitality > 0)
			{
				valueText = paramCharacter.vitality.ToString();
				key = "C_MENU_STATUS_CHARACTER_VITALITY";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Intelligence)
		{
			if (paramCharacter.intelligence > 0)
			{
				valueText = paramCharacter.intelligence.ToString();
				key = "C_MENU_STATUS_CHARACTER_INTELLIGENCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Mind)
		{
			if (paramCharacter.mind > 0)
			{
				valueText = paramCharacter.mind.ToString();
				key = "C_MENU_STATUS_CHARACTER_MIND";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.HpPlus)
		{
			if (paramCharacter.hp_plus > 0)
			{
				valueText = paramCharacter.hp_plus.ToString();
				key = "C_MENU_STATUS_CHARACTER_HP_PLAS";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.ActionPointPlus)
		{
			if (paramCharacter.action_point_plus > 0)
			{
				valueText = paramCharacter.action_point_plus.ToString();
				key = "C_MENU_STATUS_CHARACTER_ACTION_POINT_PLUS";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.AbilityCostPlus && paramCharacter.ability_cost_plus > 0)
		{
			valueText = paramCharacter.ability_cost_plus.ToString();
			key = "C_MENU_STATUS_CHARACTER_ABILITY_COST_PLUS";
		}
		if (string.IsNullOrEmpty(key))
		{
			return string.Empty;
		}
		return MenuUtility.GetText(key, new object[0]) + ": " + valueText;
	}

	/// <summary>
	/// Switches the bundle-sell view on or off. It can only turn on in Sell mode, and the chosen
	/// count always drops to 0. The description and active state are refreshed because both depend
	/// on isDispBundleSell.
	/// </summary>
	internal void ChangeBundleSell(bool sw)
	{
		isDispBundleSell = false;
		if (mode == Mode.Sell)
		{
			isDispBundleSell = sw;
		}
		bundleSellNum = 0;
		RenewDispBundleSell();
		RenewDescription();
		RenewActive();
	}

	/// <summary>
	/// Draws the bundle-sell group from bundleSellNum and sellability: a selected row has its icon
	/// dimmed to half, and an unsellable row has its price and count widgets greyed to half and
	/// touch turned off.
	/// </summary>
	private void RenewDispBundleSell()
	{
		string dontSellText = MenuUtility.GetText("C_MENU_COMMON_DONT_SELL", new object[0]);
		bool selected = IsBundleSellSelect;
		groupIconSellCheck.SetActive(selected);
		float iconColor = 1f;
		if (selected)
		{
			iconColor = 0.5f;
		}
		UITexture iconTexture = itemIcon.Texture;
		if (iconTexture != null)
		{
			MenuUtility.SetColorRGB(iconTexture, iconColor, iconColor, iconColor);
		}
		UISprite iconFrame = itemIcon.SpriteFrame;
		if (iconFrame != null)
		{
			MenuUtility.SetColorRGB(iconFrame, iconColor, iconColor, iconColor);
		}
		spriteMaskBundleDontSell.gameObject.SetActive(!IsSellable);
		// RenewActive resets touch from the mode. ChangeBundleSell and Init call it after this
		// method, so this value only holds when this method runs alone, as it does from OnClick
		// and the picker.
		MenuButtonSetterSimple button = gameObject.GetComponent<MenuButtonSetterSimple>();
		button.SetTouch(IsSellable);
		int price;
		// Owned rows use their own sell price; other rows fall back to the item's base sell price.
		if (ownedData != null)
		{
			price = ownedData.SellPrice;
		}
		else
		{
			price = itemData.commonItemData.sell_price;
		}
		// "#,0" groups thousands, so 12345 becomes 12,345.
		labelBundleSellPriceValue.text = MenuUtility.TextColorLightBlue + price.ToString("#,0");
		float priceColor = 1f;
		if (!IsSellable)
		{
			priceColor = 0.5f;
		}
		MenuUtility.SetColorRGB(spriteBundleSellMoneyMark, priceColor, priceColor, priceColor);
		MenuUtility.SetColorA(labelBundleSellPriceValue, priceColor);
		MenuUtility.SetColorRGB(spriteBundleSellPriceBase, priceColor, priceColor, priceColor);
		labelBundleSellNum.text = bundleSellNum.ToString();
		MenuUtility.ButtonEnable(spriteBundleSellButton.gameObject, IsSellable);
		float buttonColor = 1f;
		if (!IsSellable)
		{
			buttonColor = 0.5f;
		}
		MenuUtility.SetColorRGB(spriteBundleSellButton, buttonColor, buttonColor, buttonColor);
		MenuUtility.SetColorRGB(labelBundleX, buttonColor, buttonColor, buttonColor);
		MenuUtility.SetColorRGB(labelBundleSellNum, buttonColor, buttonColor, buttonColor);
		MenuUtility.SetColorRGB(spriteBundleSellNumBase, buttonColor, buttonColor, buttonColor);
		// The count button exists only for stackable items; non-stackable rows toggle between 0
		// and 1 in OnClick.
		spriteBundleSellButton.gameObject.SetActive(IsStackable);
		string totalText = dontSellText;
		if (IsSellable)
		{
			// Total is SellPrice times the chosen count, e.g. 250 × 4 shows 1,000; a sellable row
			// with nothing chosen shows 0.
			totalText = (SellPrice * bundleSellNum).ToString("#,0");
		}
		labelBundleSellTotalPriceValue.text = totalText;
		spriteBundleSellTotalMoneyMark.gameObject.SetActive(IsSellable);
		labelBundleSellSellPrice.gameObject.SetActive(IsSellable);
	}

	/// <summary>
	/// Returns null unless bundle view is on and at least one unit is chosen; otherwise it packs
	/// the category, the owned entry's id and the count, so ownedData has to be set for a selected
	/// row.
	/// </summary>
	internal ItemSellData GetSellData()
	{
		ItemSellData sellData = null;
		if (isDispBundleSell && IsBundleSellSelect)
		{
			sellData = new ItemSellData(itemData.category_id, ownedData.id, bundleSellNum);
		}
		return sellData;
	}

	/// <summary>
	/// Sets the row's widget visibility from mode, shop and premium state and the bundle flag; it
	/// also re-inits the row button, and touch stays off only in Contribute mode.
	/// </summary>
	private void RenewActive()
	{
		bool isContribute = mode == Mode.Contribute;
		MenuButtonSetterSimple button = gameObject.GetComponent<MenuButtonSetterSimple>();
		button.Init();
		button.SetTouch(!isContribute);
		// The level label shows only for items whose initial level is above zero.
		bool dispLv = MenuUtility.GetItemInitLv(itemData) > 0;
		labelLv.gameObject.SetActive(dispLv);
		groupAmount.SetActive(!IsPremium);
		// The money mark hides when the sell or buy price would be replaced by a cannot-sell or
		// cannot-buy text, and for premium rows, whose price carries a currency sign instead.
		bool cantSell = mode == Mode.Sell && !IsSellable;
		bool cantBuy = IsShop && IsBoxExtensionFull;
		bool dispMoneyMark = !cantBuy && !cantSell && !IsPremium;
		spriteMoneyMark.gameObject.SetActive(dispMoneyMark);
		// Shop and premium rows show a price; all other rows show the category name, except in
		// Contribute mode, where the contribute button replaces it.
		bool dispPrice = IsShop || IsPremium;
		groupPrice.SetActive(dispPrice);
		groupCategory.SetActive(!dispPrice && !isContribute);
		buttonContribute.gameObject.SetActive(isContribute);
		groupInfoLowerNormal.SetActive(!isDispBundleSell);
		groupInfoLowerBundleSell.SetActive(isDispBundleSell);
		// The remaining-purchase count shows only when buying an item that has a purchase limit.
		bool dispPossiblePurchase = mode == Mode.Buy && IsPurchaseLimit;
		groupPossiblePurchaseNum.SetActive(dispPossiblePurchase);
	}

	/// <summary>
	/// Colours the amount against the stack limit: with a limit of 99, 99 shows light yellow, 100
	/// shows red and 98 stays plain.
	/// </summary>
	internal override void RenewItemNum()
	{
		base.RenewItemNum();
		if (itemData == null)
		{
			labelAmountNum.text = string.Empty;
		}
		else
		{
			string color = string.Empty;
			int maxStackCount = Database<GameConstantDatabase, GameConstantData>.Get("MAX_STACK_COUNT").IntValue;
			if (ItemNum == maxStackCount)
			{
				color = MenuUtility.TextColorLightYellow;
			}
			else if (ItemNum > maxStackCount)
			{
				color = MenuUtility.TextColorRed;
			}
			labelAmountNum.text = color + ItemNum;
		}
	}

	/// <summary>
	/// Rebuilds the upper description and creates or removes the boost timer. Premium rows keep it
	/// empty. Shop rows and non-equipment rows get text, plus box-extension notes or a boost timer.
	/// Owned equipment and figures get no text here, only a timer when a boost or specific effect
	/// applies.
	/// </summary>
	internal void RenewDescription()
	{
		labelInfoUpperDescription.text = string.Empty;
		if (premiumItemData != null)
		{
			return;
		}
		if (IsShop || itemData.category_id != ItemCategory.Equippable && itemData.category_id != ItemCategory.Figure)
		{
			string description = GetDescription();
			// Box-extension items append the current box limit, or, in a shop when the box is
			// already full, replace the whole description with the two limit-reached texts.
			if (IsBoxExtension)
			{
				RenewBoxExtensionFull();
				string boxMaxText = BoxMaxNum.ToString();
				MenuUtility.ReplaceDoubleByteNumber(boxMaxText, ref boxMaxText);
				if (IsShop && IsBoxExtensionFull)
				{
					description = MenuUtility.GetText("C_MENU_RECORD_ITEM_EXTENSION_MAX2", new object[] { boxMaxText });
					description = description + "\n" + MenuUtility.GetText("C_MENU_RECORD_ITEM_EXTENSION_MAX3", new object[0]);
					// A full box in Buy mode clears clickEventTarget, so OnClick sends no message
					// for this row from then on.
					if (mode == Mode.Buy)
					{
						clickEventTarget = null;
					}
				}
				else if (!isDispBundleSell)
				{
					description = description + "\n" + MenuUtility.GetText("C_MENU_RECORD_ITEM_EXTENSION_MAX1", new object[] { boxMaxText });
				}
			}
			else if (IsBoost && itemData.consumableItemData != null && mode != Mode.Buy)
			{
				UserBoostCategory boostCategory = itemData.consumableItemData.GetUserBoostCategory();
				if (MenuUtility.IsUseBoostItem(boostCategory))
				{
					if (boostTimer == null)
					{
						UserBoostData boostData = MenuUtility.GetUseItemBoostData(boostCategory);
						boostTimer = MenuUtility.CreateBoostTimer(groupInfoLowerNormal, boostData, spriteRarity.atlas, new Vector3(-145f, 2f, 0f), spriteRarity.depth, () => RenewDescription());
					}
				}
				else if (boostTimer != null)
				{
					UnityEngine.Object.Destroy(boostTimer.gameObject);
					boostTimer = null;
				}
			}
			// House descriptions keep only their first line, split on either a literal backslash-n
			// or a real newline.
			if (itemData.category_id == ItemCategory.House)
			{
				string[] separators = new string[] { "\\n", "\n" };
				labelInfoUpperDescription.text = description.Split(separators, StringSplitOptions.None)[0];
			}
			else
			{
				// Other descriptions are wrapped to fit a width of 580 in this label.
				labelInfoUpperDescription.text = MenuUtility.WrapText(description, labelInfoUpperDescription, 580);
			}
		}
		else if (itemData != null && itemData.equippableItemData != null)
		{
			EquippableItemData equipData = itemData.equippableItemData;
			// For owned equipment with a boost or specific effect outside Buy mode, any old timer
			// is destroyed and a new one is made on every call, so each refresh starts from the
			// current owned data.
			if ((equipData.IsEnableBoost || equipData.IsEnableSpecificEffect) && mode != Mode.Buy)
			{
				OwnedEquippableItemData ownedEquip = ownedData as OwnedEquippableItemData;
				if (ownedEquip != null)
				{
					if (boostTimer != null)
					{
						UnityEngine.Object.Destroy(boostTimer.gameObject);
					}
					boostTimer = MenuUtility.CreateBoostTimer(groupInfoLowerNormal, ownedEquip, spriteRarity.atlas, new Vector3(-145f, 2f, 0f), spriteRarity.depth, () => RenewDescription(), equipData.IsBoostEndless);
				}
			}
		}
	}

	/// <summary>
	/// Public form also refreshes the active state, unlike the call made from Init.
	/// </summary>
	internal void RenewEquip()
	{
		RenewEquip(true);
	}

	/// <summary>
	/// Refreshes the in-use mark, the price text and the job-only texts. The row is marked in use
	/// when GameManager reports the owned item in use.
	/// </summary>
	private void RenewEquip(bool renewActive)
	{
		bool inUse = GameManager.CheckItemInUse(ownedData);
		isDispEquip = inUse;
		if (itemIcon != null)
		{
			itemIcon.RenewDispMarkEquip(inUse);
		}
		string priceText;
		// Buy mode shows the buy price, with a currency sign in front for premium rows, or a
		// cannot-buy text in a shop when the box is full; other modes show the sell price, or a
		// cannot-sell text.
		if (mode == Mode.Buy)
		{
			priceText = BuyPrice.ToString("#,0");
			if (premiumItemData != null)
			{
				priceText = MenuUtility.GetText("C_MENU_COMMON_CURRENCY_SIGN", new object[0]) + priceText;
			}
			else if (IsShop && IsBoxExtensionFull)
			{
				priceText = MenuUtility.GetText("C_MENU_COMMON_DONT_BUY", new object[0]);
			}
		}
		else if (IsSellable)
		{
			priceText = SellPrice.ToString("#,0");
		}
		else
		{
			priceText = MenuUtility.GetText("C_MENU_COMMON_DONT_SELL", new object[0]);
		}
		labelPriceNum.text = priceText;
		string jobOnlyText = string.Empty;
		string jobName = null;
		// INVALID_ID means there is no job limit, so the job labels stay empty unless equipment,
		// or a recipe that makes equipment, names a job.
		Job onlyJob = (Job)GlobalDefinition.INVALID_ID;
		EquippableItemData jobEquipData = itemData.equippableItemData;
		if (IsEquippable)
		{
			onlyJob = itemData.equippableItemData.onlyJobId;
		}
		else if (IsSynthRecipe)
		{
			ItemData productData = itemData.itemSynthRecipeData.itemDataProduct;
			if (MenuUtility.IsItemEquip(productData))
			{
				jobEquipData = productData.equippableItemData;
				onlyJob = jobEquipData.onlyJobId;
			}
		}
		if ((int)onlyJob != GlobalDefinition.INVALID_ID)
		{
			jobName = TextDataAttributeExtensions.GetNameText(onlyJob);
		}
		if (jobName != null)
		{
			string prefix = string.Empty;
			Job userJob = GameManager.RaidStatusData.ReferenceValue.user_raid.job_id;
			// The check runs against the job in the user's raid status, and the warning label
			// shows only when that job cannot equip the item.
			bool canEquip = jobEquipData.IsCanEquippedJob(userJob);
			labelJobEquipNg.text = MenuUtility.GetText("C_MENU_RECORD_ITEM_CAN_NOT_EQUIP", new object[0]);
			labelJobEquipNg.gameObject.SetActive(!canEquip);
			jobOnlyText = prefix + MenuUtility.GetText("C_MENU_RECORD_ITEM_JOB_ONLY", new object[] { jobName });
		}
		else
		{
			labelJobEquipNg.gameObject.SetActive(false);
		}
		labelJobOnly.text = jobOnlyText;
		if (renewActive)
		{
			RenewActive();
		}
	}

	/// <summary>
	/// A limit of zero or less turns the remaining count red.
	/// </summary>
	internal override void RenewPossiblePurchaseNum()
	{
		base.RenewPossiblePurchaseNum();
		string color = string.Empty;
		int possibleNum = PossiblePurchaseNum;
		if (possibleNum <= 0)
		{
			color = MenuUtility.TextColorRed;
		}
		labelPossiblePurchaseNumValue.text = color + possibleNum;
	}

	/// <summary>
	/// Outside bundle view, a click is forwarded to the click target. In bundle view on a sellable
	/// row, a selected row is cleared, a stackable row opens the number picker, and a single item
	/// is selected with a count of 1. The target then receives OnClickMenuRecordItemBundleSell.
	/// Unsellable rows do nothing in bundle view.
	/// </summary>
	internal IEnumerator OnClick()
	{
		_Log.W("MenuRecordItem.OnClick() S");
		if (!isDispBundleSell)
		{
			if (clickEventTarget != null)
			{
				clickEventTarget.SendMessage("OnClickMenuRecordItem", this);
			}
		}
		else if (IsSellable)
		{
			if (IsBundleSellSelect)
			{
				bundleSellNum = 0;
				RenewDispBundleSell();
			}
			else if (IsStackable)
			{
				MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
				yield return menuContent.StartCoroutine(OnClickButtonSlectNum());
			}
			else
			{
				bundleSellNum = 1;
				RenewDispBundleSell();
			}
			if (clickEventTarget != null)
			{
				clickEventTarget.SendMessage("OnClickMenuRecordItemBundleSell", this);
			}
		}
		_Log.W("MenuRecordItem.OnClick() E");
	}

	/// <summary>
	/// Locks menu input, opens the picker on this row and waits for it to finish appearing; the
	/// lock is released when that wait ends, while the picker stays open. Non-stackable rows skip
	/// the picker and select one unit directly.
	/// </summary>
	internal IEnumerator OnClickButtonSlectNum()
	{
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		menuContent.SetControl(false);
		if (IsStackable)
		{
			if (drumPickerDialog == null)
			{
				drumPickerDialog = DrumPickerDialog.Create(menuContent.panelRoot.gameObject);
			}
			// The picker is set up for a bundle-sell amount and given this row's GameObject, and
			// is shown one frame later.
			drumPickerDialog.Init(gameObject, DrumPickerDialog.Type.BundleSellAmount);
			yield return 0;
			drumPickerDialog.ReqDispIn();
			while (!drumPickerDialog.IsDispInEnd())
			{
				yield return 0;
			}
		}
		else
		{
			bundleSellNum = 1;
			RenewDispBundleSell();
			if (clickEventTarget != null)
			{
				clickEventTarget.SendMessage("OnClickMenuRecordItemBundleSell", this);
			}
		}
		menuContent.RetControl();
	}

	/// <summary>
	/// Forwards a contribute press to the click target while menu input is locked, then unlocks it;
	/// it finishes within one frame.
	/// </summary>
	internal IEnumerator OnClickButtonContribute()
	{
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		menuContent.SetControl(false);
		if (clickEventTarget != null)
		{
			clickEventTarget.SendMessage("OnClickMenuRecordItemContribute", this);
		}
		menuContent.RetControl();
		yield break;
	}

	/// <summary>
	/// Confirm button: waits for the picker to close, takes its value capped at the owned count,
	/// redraws the row, destroys the picker and notifies the target. For example, a picked 15 with
	/// 10 owned becomes 10.
	/// </summary>
	internal IEnumerator OnClickDrumPickerDialogButton1()
	{
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		menuContent.SetControl(false);
		drumPickerDialog.ReqDispOut();
		while (!drumPickerDialog.IsDispOutEnd())
		{
			yield return 0;
		}
		bundleSellNum = drumPickerDialog.GetNowValue();
		if (bundleSellNum > ItemNum)
		{
			bundleSellNum = ItemNum;
		}
		RenewDispBundleSell();
		MenuUtility.Destroy(drumPickerDialog.gameObject);
		drumPickerDialog = null;
		if (clickEventTarget != null)
		{
			clickEventTarget.SendMessage("OnClickMenuRecordItemBundleSell", this);
		}
		menuContent.RetControl();
	}

	/// <summary>
	/// Cancel button: closes and destroys the picker and leaves bundleSellNum and the row display
	/// unchanged.
	/// </summary>
	internal IEnumerator OnClickDrumPickerDialogButton2()
	{
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		menuContent.SetControl(false);
		drumPickerDialog.ReqDispOut();
		while (!drumPickerDialog.IsDispOutEnd())
		{
			yield return 0;
		}
		MenuUtility.Destroy(drumPickerDialog.gameObject);
		drumPickerDialog = null;
		menuContent.RetControl();
	}
}
