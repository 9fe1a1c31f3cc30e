/*
 * Fills in and maintains one row of a discount-shop list: a prefab-built item entry that shows
 * level, stock count, rarity, price, up to three stat or effect lines, a job restriction, the sale
 * discount digits, a daily purchase limit and a countdown to the end of the sale. The Create
 * factories instantiate the large or small prefab, attach the discount shop data and call Init,
 * which reads the item data set up by the base class and then runs the Renew methods that fill
 * each label group, ending with RenewActive to decide which groups are visible. Update recomputes
 * the remaining sale time every frame, and the click coroutines report back to the click target
 * through Unity SendMessage. The size flag and both discount shop objects must be assigned before
 * Init, because Init picks textures by size and reads the discount data.
 */
using System.Collections;

using UnityEngine;

using System;

[Serializable]
internal sealed class MenuRecordSaleItem : MenuRecordItemBase
{
	/// <summary>
	/// Resource paths of the two row layouts; Create(parent, isLargeSize) picks one of them.
	/// </summary>
	internal static readonly string PREFAB_NAME_LARGE = "Menu/Common/MenuRecordSaleItem/MenuRecordSaleItemL";

	internal static readonly string PREFAB_NAME_SMALL = "Menu/Common/MenuRecordSaleItem/MenuRecordSaleItemS";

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
	private GameObject groupInfoLowerNormal;

	[SerializeField]
	private UISprite spriteRarity;

	[SerializeField]
	private UILabel labelJobEquipNg;

	[SerializeField]
	private UILabel labelJobOnly;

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

	[SerializeField]
	private GameObject groupPossiblePurchaseNum;

	[SerializeField]
	private UILabel labelPossiblePurchaseNumValue;

	[SerializeField]
	private UISprite spriteSaleTextNum3;

	[SerializeField]
	private UISprite spriteSaleTextNum2;

	[SerializeField]
	private UISprite spriteSaleTextNum1;

	[SerializeField]
	private UILabel labelPossiblePurchaseTimeValue;

	private GameObject clickButtonEventTarget;

	/// <summary>
	/// Level values shown in the level label and used for the ability cost and stat previews; Init
	/// resets them to zero before refilling.
	/// </summary>
	private int levelNow;

	private int levelMax;

	private int failedCount;

	private int abilityCost;

	private DrumPickerDialog drumPickerDialog;

	private DiscountShopData discountShopData;

	private DiscountShopItemData discountShopItemData;

	/// <summary>
	/// Whole minutes left in the sale, rounded up by RenewPossiblePurchaseTime and split into days,
	/// hours and minutes by MakePossiblePurchaseTimeString.
	/// </summary>
	private int possiblePurchaseTimeInMinutes;

	/// <summary>
	/// Chooses between the large and small textures and the description layout; Create stores it
	/// before Init so those choices see the final value.
	/// </summary>
	private bool isLargeSize = true;

	/// <summary>
	/// Returns the label text, so it only holds the level string after Init has run.
	/// </summary>
	internal override string StrLvPerMax => labelLv.text;

	internal override int LevelNow => levelNow;

	internal override int LevelMax => levelMax;

	internal string StrAmountNum => labelAmountNum.text;

	internal int FailedCount => failedCount;

	internal override int AbilityCost => abilityCost;

	/// <summary>
	/// A daily limit exists only when the shop entry's daily count is above zero; RenewActive uses
	/// this to show or hide the purchase-count group.
	/// </summary>
	internal bool IsDailyPurchaseLimit => shopItemData.limit_day_cnt > 0;

	/// <summary>
	/// Reads through discountShopItemData, so that field must be assigned before this is used,
	/// including by RenewPossiblePurchaseNum during Init.
	/// </summary>
	internal int PossibleDailyPurchaseNum => discountShopItemData.PossibleDailyPurchaseNum;

	internal bool IsPossibleToPurchaseAccordingToDailyLimit => discountShopItemData.IsPossibleToPurchaseAccordingToDailyLimit;

	internal int PossiblePurchaseTimeInMinutes => possiblePurchaseTimeInMinutes;

	internal DiscountShopItemData DiscountShopItemData => discountShopItemData;

	internal string GetStringSellGil()
	{
		return labelPriceNum.text;
	}

	/// <summary>
	/// Builds a bare large row with no data; Init still has to be called before the row shows
	/// anything.
	/// </summary>
	internal static MenuRecordSaleItem Create(GameObject parent)
	{
		return Create(parent, isLargeSize: true);
	}

	/// <summary>
	/// Instantiates the prefab under the given parent and stores the size flag on it; no item data
	/// or discount data is attached here.
	/// </summary>
	internal static MenuRecordSaleItem Create(GameObject parent, bool isLargeSize)
	{
		string prefabName;
		if (isLargeSize)
		{
			prefabName = PREFAB_NAME_LARGE;
		}
		else
		{
			prefabName = PREFAB_NAME_SMALL;
		}
		// The factory methods with data pass null as the parent, so those rows start without a
		// parent.
		MenuRecordSaleItem menuRecordSaleItem = MenuUtility.CreateFromPrefab<MenuRecordSaleItem>(parent, prefabName);
		menuRecordSaleItem.isLargeSize = isLargeSize;
		return menuRecordSaleItem;
	}

	internal static MenuRecordSaleItem Create(DataBasis data, GameObject objTarget, DiscountShopData discountShopData, DiscountShopItemData discountShopItemData)
	{
		return Create(data, isLargeSize: true, objTarget, discountShopData, discountShopItemData);
	}

	internal static MenuRecordSaleItem Create(DataBasis data, GameObject objTarget, DiscountShopData discountShopData, DiscountShopItemData discountShopItemData, bool reqItemIconSet)
	{
		return Create(data, isLargeSize: true, objTarget, discountShopData, discountShopItemData, reqItemIconSet);
	}

	/// <summary>
	/// Creates the row, attaches the discount shop data and then calls Init. That order matters
	/// because Init reads both discount objects, through the sale countdown and the daily purchase
	/// count.
	/// </summary>
	internal static MenuRecordSaleItem Create(DataBasis data, bool isLargeSize, GameObject objTarget, DiscountShopData discountShopData, DiscountShopItemData discountShopItemData)
	{
		MenuRecordSaleItem menuRecordSaleItem = Create(null, isLargeSize);
		menuRecordSaleItem.discountShopData = discountShopData;
		menuRecordSaleItem.discountShopItemData = discountShopItemData;
		menuRecordSaleItem.Init(data, objTarget);
		return menuRecordSaleItem;
	}

	internal static MenuRecordSaleItem Create(DataBasis data, bool isLargeSize, GameObject objTarget, DiscountShopData discountShopData, DiscountShopItemData discountShopItemData, bool reqItemIconSet)
	{
		MenuRecordSaleItem menuRecordSaleItem = Create(null, isLargeSize);
		menuRecordSaleItem.discountShopData = discountShopData;
		menuRecordSaleItem.discountShopItemData = discountShopItemData;
		menuRecordSaleItem.Init(data, objTarget, reqItemIconSet);
		return menuRecordSaleItem;
	}

	/// <summary>
	/// Shows the item icon by default, then runs the full setup below.
	/// </summary>
	internal override void Init(DataBasis data, GameObject clickEventTarget)
	{
		Init(data, clickEventTarget, reqItemIconSet: true);
	}

	/// <summary>
	/// Sets up every label of the row from the item data. Each Renew step overwrites the values
	/// from any earlier call, so Init can be called again on a reused row.
	/// </summary>
	internal override void Init(DataBasis data, GameObject clickEventTarget, bool reqItemIconSet)
	{
		// Runs first because every later step reads itemData, ownedData and the shop state it
		// holds.
		base.Init(data, clickEventTarget, reqItemIconSet);
		clickButtonEventTarget = clickEventTarget;
		bool isConsumable = MenuUtility.IsItemConsumable(itemData);
		// Starting from zero means an item that is neither owned nor sold in a shop shows level 0
		// of 0.
		levelNow = 0;
		levelMax = 0;
		failedCount = 0;
		// An owned copy reports its own level, cap and failure count; a shop entry shows the
		// item's starting and maximum level instead, with failedCount left at 0.
		if (ownedData != null)
		{
			levelNow = MenuUtility.GetOwnedItemLevel(ownedData);
			levelMax = MenuUtility.GetOwnedItemLevelMax(ownedData);
			failedCount = MenuUtility.GetOwnedItemFailedCount(ownedData);
		}
		else if (IsShop)
		{
			levelNow = MenuUtility.GetItemInitLv(itemData);
			levelMax = MenuUtility.GetItemMaxLv(itemData);
		}
		// The cost is computed at the displayed level. Without ability data, abilityCost keeps
		// whatever value it held before.
		if (itemData.abilityData != null)
		{
			abilityCost = BattleParameterAbility.CreateCost(itemData.abilityData, levelNow);
		}
		RenewItemNum();
		// The third argument is the item's absolute level cap, passed next to the current cap.
		labelLv.text = MenuUtility.GetLevelString(levelNow, levelMax, MenuUtility.GetItemMaxMaxLv(itemData));
		string rarityTextureName = MenuUtility.GetRarityTextureName(itemData);
		if (rarityTextureName != null)
		{
			MenuUtility.ChangeSpriteTexture(spriteRarity, rarityTextureName);
		}
		// Consumable items hide the rarity sprite; the texture is still swapped above whenever a
		// name exists.
		bool activeFlag = !isConsumable;
		spriteRarity.gameObject.SetActive(activeFlag);
		string moneyMarkTextureName;
		// The crystal price icon has separate textures for the large and small layouts.
		if (isLargeSize)
		{
			moneyMarkTextureName = "SalePriceIconCrystalL";
		}
		else
		{
			moneyMarkTextureName = "SalePriceIconCrystalS";
		}
		MenuUtility.ChangeSpriteTexture(spriteMoneyMark, moneyMarkTextureName);
		// Passes false here because RenewActive runs once at the end of Init anyway.
		RenewEquip(renewActive: false);
		labelCategory.text = StrCategoryName;
		// The purchase count, countdown and sale digits are filled before RenewActive decides
		// which of their groups stay visible.
		RenewPossiblePurchaseNum();
		RenewPossiblePurchaseTime();
		RenewSaleText();
		InitDescriptionText();
		RenewActive();
	}

	/// <summary>
	/// Clears the description label and the three stat lines, then refills them by item type. Items
	/// that are neither equippable nor figures only get the description text. Equippable or figure
	/// items with equipment data get two stat lines, a third line for the equip level or special
	/// effect, and then the description. An equippable or figure item without equipment data ends
	/// up with every line empty.
	/// </summary>
	private void InitDescriptionText()
	{
		labelInfoUpperEquip1.text = string.Empty;
		labelInfoUpperEquip2.text = string.Empty;
		labelInfoUpperEquip3.text = string.Empty;
		labelInfoUpperDescription.text = string.Empty;
		// The category test reads itemData before the null check below, so itemData has to be set
		// before this runs.
		if (itemData.category_id != ItemCategory.Equippable && itemData.category_id != ItemCategory.Figure)
		{
			RenewDescription();
		}
		else if (itemData != null && itemData.equippableItemData != null)
		{
			// Weapons preview attack and magic attack, clothes preview defense and magic defense,
			// and every other equipment category goes through the accessory path, which picks its
			// own two stats.
			EquippableItemData equippableItemData = itemData.equippableItemData;
			if (equippableItemData.category_id == EquippableItemCategory.Weapon)
			{
				string strParam1;
				string strParam2;
				GetParamTextWeapon(equippableItemData, levelNow, out strParam1, out strParam2);
				labelInfoUpperEquip1.text = strParam1;
				labelInfoUpperEquip2.text = strParam2;
			}
			else if (equippableItemData.category_id == EquippableItemCategory.Clothes)
			{
				string strParam1;
				string strParam2;
				GetParamTextClothes(equippableItemData, levelNow, out strParam1, out strParam2);
				labelInfoUpperEquip1.text = strParam1;
				labelInfoUpperEquip2.text = strParam2;
			}
			else
			{
				string strParam1;
				string strParam2;
				GetParamTextAccessory(equippableItemData, levelNow, out strParam1, out strParam2);
				labelInfoUpperEquip1.text = strParam1;
				labelInfoUpperEquip2.text = strParam2;
			}
			// Shown in red when the equipment level is above the player's current level, meaning
			// it cannot be worn yet. For example, level 30 gear for a level 25 player gets the red
			// prefix.
			int equipment_level = equippableItemData.equipment_level;
			string textColor = string.Empty;
			if (equipment_level > GameManager.UserData.ReferenceValue.level)
			{
				textColor = MenuUtility.TextColorRed;
			}
			// The level and the colour prefix go through string.Concat's object overload, giving
			// "<label>: <colour><level><tilde>".
			labelInfoUpperEquip3.text = string.Concat(MenuUtility.GetText("C_MENU_STATUS_CHARACTER_EQUIPMENT_LEVEL") + ": ", textColor, equipment_level, MenuUtility.GetText("C_MENU_COMMON_TILDE"));
			// An attached auto ability takes precedence over a specific enemy-group effect, and
			// either one replaces the level line, shown with the [FFFF80] colour prefix.
			if (equippableItemData.IsExistAttachAutoAbilityData)
			{
				labelInfoUpperEquip3.text = "[FFFF80]" + equippableItemData.attachAutoAbilityData.abilityData.name;
			}
			else if (equippableItemData.IsEnableSpecificEffect)
			{
				labelInfoUpperEquip3.text = "[FFFF80]" + equippableItemData.specificEnemyGroupData.name;
			}
			// The third line is hidden only when the level is 0 and neither effect applies.
			labelInfoUpperEquip3.gameObject.SetActive(equipment_level > 0 || equippableItemData.IsEnableSpecificEffect || equippableItemData.IsExistAttachAutoAbilityData);
			RenewDescription();
		}
	}

	/// <summary>
	/// Unity calls this each frame, so the countdown label keeps pace with the server time without
	/// any other trigger.
	/// </summary>
	private void Update()
	{
		RenewPossiblePurchaseTime();
	}

	/// <summary>
	/// Builds a BattleParameterCharacter whose only equipment argument is this weapon at the given
	/// level, with zero or null for every other slot, and reads its attack and magic attack as two
	/// "name: value" lines.
	/// </summary>
	private void GetParamTextWeapon(EquippableItemData dataEquip, int level, out string outStrParam1, out string outStrParam2)
	{
		BattleParameterCharacter battleParameterCharacter = new BattleParameterCharacter(0, (Job)0, 0, dataEquip, level, null, 0, null, 0, null, 0, null, 0, null, 0, null, 0);
		outStrParam1 = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_ATTACK") + ": " + battleParameterCharacter.attack;
		outStrParam2 = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_MAGIC_ATTACK") + ": " + battleParameterCharacter.magic_attack;
	}

	/// <summary>
	/// Same as the weapon preview, but fills the clothes slot and reports defense and magic
	/// defense.
	/// </summary>
	private void GetParamTextClothes(EquippableItemData dataEquip, int level, out string outStrParam1, out string outStrParam2)
	{
		BattleParameterCharacter battleParameterCharacter = new BattleParameterCharacter(0, (Job)0, 0, null, 0, dataEquip, level, null, 0, null, 0, null, 0, null, 0, null, 0);
		outStrParam1 = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_DEFENSE") + ": " + battleParameterCharacter.defense;
		outStrParam2 = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_MAGIC_DEFENSE") + ": " + battleParameterCharacter.magic_defense;
	}

	/// <summary>
	/// Computes an accessory's stats and picks the two lines to show. All the stats are scanned to
	/// find the two highest, and then the item's equip_text1 and equip_text2 settings can hide, pin
	/// or reorder those lines.
	/// </summary>
	private void GetParamTextAccessory(EquippableItemData dataEquip, int level, out string outStrParam1, out string outStrParam2)
	{
		EquippableItemData dataEquipHat = null;
		EquippableItemData dataEquipGlasses = null;
		EquippableItemData dataEquipMask = null;
		EquippableItemData dataEquipRing = null;
		EquippableItemData dataEquipPendant = null;
		int levelHat = 0;
		int levelGlasses = 0;
		int levelMask = 0;
		int levelRing = 0;
		int levelPendant = 0;
		// Only the slot that matches the item's category gets the item and level. A category
		// outside these five leaves every slot null, so every stat is compared from an empty
		// build.
		if (dataEquip.category_id == EquippableItemCategory.Hat)
		{
			dataEquipHat = dataEquip;
			levelHat = level;
		}
		else if (dataEquip.category_id == EquippableItemCategory.Glasses)
		{
			dataEquipGlasses = dataEquip;
			levelGlasses = level;
		}
		else if (dataEquip.category_id == EquippableItemCategory.Mask)
		{
			dataEquipMask = dataEquip;
			levelMask = level;
		}
		else if (dataEquip.category_id == EquippableItemCategory.Ring)
		{
			dataEquipRing = dataEquip;
			levelRing = level;
		}
		else if (dataEquip.category_id == EquippableItemCategory.Pendant)
		{
			dataEquipPendant = dataEquip;
			levelPendant = level;
		}
		BattleParameterCharacter battleParameterCharacter = new BattleParameterCharacter(0, (Job)0, 0, null, 0, null, 0, dataEquipHat, levelHat, dataEquipGlasses, levelGlasses, dataEquipMask, levelMask, dataEquipRing, levelRing, dataEquipPendant, levelPendant);
		// The running top two start at 0, so a stat needs a strictly positive value to be picked.
		// If nothing is positive, both lines stay empty.
		float value1st = 0f;
		float value2nd = 0f;
		outStrParam1 = string.Empty;
		outStrParam2 = string.Empty;
		EquippableItemParamCategory equipCategory = EquippableItemParamCategory.Default;
		EquippableItemParamCategory equipCategory2 = EquippableItemParamCategory.Default;
		// The scan order decides ties, because a later stat replaces a rank only when it is
		// strictly greater. For example, with strength 5, dexterity 8 and agility 8, dexterity
		// takes first place, strength moves to second, then agility beats 5 and takes second,
		// giving "Dexterity: 8" and "Agility: 8".
		GetParamAccessoryCheck(battleParameterCharacter.attack, "C_MENU_STATUS_CHARACTER_ATTACK", EquippableItemParamCategory.Attack, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.shock, "C_MENU_STATUS_CHARACTER_SHOCK", EquippableItemParamCategory.Shock, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.penetration, "C_MENU_STATUS_CHARACTER_PENETRATION", EquippableItemParamCategory.Penetration, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.cut, "C_MENU_STATUS_CHARACTER_CUT", EquippableItemParamCategory.Cut, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.accuracy, "C_MENU_STATUS_CHARACTER_ACCURACY", EquippableItemParamCategory.Accuracy, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.attack_distance, "C_MENU_STATUS_CHARACTER_ATTACK_DISTANCE", EquippableItemParamCategory.AttackDistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.attack_delay, "C_MENU_STATUS_CHARACTER_ATTACK_DELAY", EquippableItemParamCategory.AttackDelay, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.critical_rate, "C_MENU_STATUS_CHARACTER_CRITICAL_RATE", EquippableItemParamCategory.CriticalRate, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.crit_bonus_rate, "C_MENU_STATUS_CHARACTER_CRIT_BONUS_RATE", EquippableItemParamCategory.CritBonusRate, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.magic_attack, "C_MENU_STATUS_CHARACTER_MAGIC_ATTACK", EquippableItemParamCategory.MagicAttack, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.fire, "C_MENU_STATUS_CHARACTER_FIRE", EquippableItemParamCategory.Fire, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.ice, "C_MENU_STATUS_CHARACTER_ICE", EquippableItemParamCategory.Ice, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.thunder, "C_MENU_STATUS_CHARACTER_THUNDER", EquippableItemParamCategory.Thunder, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.wind, "C_MENU_STATUS_CHARACTER_WIND", EquippableItemParamCategory.Wind, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.light, "C_MENU_STATUS_CHARACTER_LIGHT", EquippableItemParamCategory.Light, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.dark, "C_MENU_STATUS_CHARACTER_DARK", EquippableItemParamCategory.Dark, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.defense, "C_MENU_STATUS_CHARACTER_DEFENSE", EquippableItemParamCategory.Defense, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.dodge, "C_MENU_STATUS_CHARACTER_DODGE", EquippableItemParamCategory.Dodge, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.shock_resistance, "C_MENU_STATUS_CHARACTER_SHOCK_RESISTANCE", EquippableItemParamCategory.ShockResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.penetration_resistance, "C_MENU_STATUS_CHARACTER_PENETRTION_RESISTANCE", EquippableItemParamCategory.PenetrationResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.cut_resistance, "C_MENU_STATUS_CHARACTER_CUT_RESISTANCE", EquippableItemParamCategory.CutResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.magic_defense, "C_MENU_STATUS_CHARACTER_MAGIC_DEFENSE", EquippableItemParamCategory.MagicDefense, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.fire_resistance, "C_MENU_STATUS_CHARACTER_FIRE_RESISTANCE", EquippableItemParamCategory.FireResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.ice_resistance, "C_MENU_STATUS_CHARACTER_ICE_RESISTANCE", EquippableItemParamCategory.IceResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.thunder_resistance, "C_MENU_STATUS_CHARACTER_THUNDER_RESISTANCE", EquippableItemParamCategory.ThunderResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.wind_resistance, "C_MENU_STATUS_CHARACTER_WIND_RESISTANCE", EquippableItemParamCategory.WindResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.light_resistance, "C_MENU_STATUS_CHARACTER_LIGHT_RESISTANCE", EquippableItemParamCategory.LightResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.dark_resistance, "C_MENU_STATUS_CHARACTER_DARK_RESISTANCE", EquippableItemParamCategory.DarkResistance, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.strength, "C_MENU_STATUS_CHARACTER_STRENGTH", EquippableItemParamCategory.Strength, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.dexterity, "C_MENU_STATUS_CHARACTER_DEXTERITY", EquippableItemParamCategory.Dexterity, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.agility, "C_MENU_STATUS_CHARACTER_AGILITY", EquippableItemParamCategory.Agility, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.vitality, "C_MENU_STATUS_CHARACTER_VITALITY", EquippableItemParamCategory.Vitality, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.intelligence, "C_MENU_STATUS_CHARACTER_INTELLIGENCE", EquippableItemParamCategory.Intelligence, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.mind, "C_MENU_STATUS_CHARACTER_MIND", EquippableItemParamCategory.Mind, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.hp_plus, "C_MENU_STATUS_CHARACTER_HP_PLAS", EquippableItemParamCategory.HpPlus, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.action_point_plus, "C_MENU_STATUS_CHARACTER_ACTION_POINT_PLUS", EquippableItemParamCategory.ActionPointPlus, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		GetParamAccessoryCheck(battleParameterCharacter.ability_cost_plus, "C_MENU_STATUS_CHARACTER_ABILITY_COST_PLUS", EquippableItemParamCategory.AbilityCostPlus, ref value1st, ref value2nd, ref outStrParam1, ref outStrParam2, ref equipCategory, ref equipCategory2);
		if (dataEquip.equip_text1 == EquippableItemParamCategory.Hide)
		{
			if (dataEquip.equip_text2 == EquippableItemParamCategory.Hide)
			{
				outStrParam2 = string.Empty;
			}
			else if (dataEquip.equip_text2 == EquippableItemParamCategory.Default)
			{
				outStrParam2 = outStrParam1;
			}
			else if (dataEquip.equip_text2 != equipCategory2)
			{
				outStrParam2 = GetParamEquipCategoryText(dataEquip.equip_text2, battleParameterCharacter);
			}
			outStrParam1 = string.Empty;
		}
		else if (dataEquip.equip_text1 != EquippableItemParamCategory.Default)
		{
			if (dataEquip.equip_text2 == EquippableItemParamCategory.Hide)
			{
				outStrParam2 = string.Empty;
			}
			else if (dataEquip.equip_text2 != EquippableItemParamCategory.Default)
			{
				outStrParam2 = GetParamEquipCategoryText(dataEquip.equip_text2, battleParameterCharacter);
			}
			else if (dataEquip.equip_text1 != equipCategory)
			{
				outStrParam2 = outStrParam1;
			}
			outStrParam1 = GetParamEquipCategoryText(dataEquip.equip_text1, battleParameterCharacter);
		}
		else if (dataEquip.equip_text2 == EquippableItemParamCategory.Hide)
		{
			outStrParam2 = string.Empty;
		}
		else if (dataEquip.equip_text2 != EquippableItemParamCategory.Default)
		{
			if (dataEquip.equip_text2 == equipCategory)
			{
				outStrParam1 = outStrParam2;
			}
			outStrParam2 = GetParamEquipCategoryText(dataEquip.equip_text2, battleParameterCharacter);
		}
	}

	/// <summary>
	/// Inserts one candidate into the running top two. A strictly greater value pushes the current
	/// first down to second, with its text and category. Otherwise a value strictly greater than
	/// the second replaces only the second. Integer values are printed as they are.
	/// </summary>
	private void GetParamAccessoryCheck(int param, string statusNameKey, EquippableItemParamCategory equipParamCategory, ref float value1st, ref float value2nd, ref string outStrParam1, ref string outStrParam2, ref EquippableItemParamCategory equipCategory1, ref EquippableItemParamCategory equipCategory2)
	{
		if ((float)param > value1st)
		{
			value2nd = value1st;
			value1st = param;
			outStrParam2 = outStrParam1;
			outStrParam1 = MenuUtility.GetText(statusNameKey) + ": " + param;
			equipCategory2 = equipCategory1;
			equipCategory1 = equipParamCategory;
		}
		else if ((float)param > value2nd)
		{
			value2nd = param;
			outStrParam2 = MenuUtility.GetText(statusNameKey) + ": " + param;
			equipCategory2 = equipParamCategory;
		}
	}

	/// <summary>
	/// Float version of the ranking step. Which overload runs depends on the static type of each
	/// argument, and float values are printed with two decimals, so 1.5 shows as "1.50".
	/// </summary>
	private void GetParamAccessoryCheck(float param, string statusNameKey, EquippableItemParamCategory equipParamCategory, ref float value1st, ref float value2nd, ref string outStrParam1, ref string outStrParam2, ref EquippableItemParamCategory equipCategory1, ref EquippableItemParamCategory equipCategory2)
	{
		if (param > value1st)
		{
			value2nd = value1st;
			value1st = param;
			outStrParam2 = outStrParam1;
			outStrParam1 = MenuUtility.GetText(statusNameKey) + ": " + param.ToString("F2");
			equipCategory2 = equipCategory1;
			equipCategory1 = equipParamCategory;
		}
		else if (param > value2nd)
		{
			value2nd = param;
			outStrParam2 = MenuUtility.GetText(statusNameKey) + ": " + param.ToString("F2");
			equipCategory2 = equipParamCategory;
		}
	}

	/// <summary>
	/// Returns "name: value" for one stat category of the given build. It returns an empty string
	/// when the value is not positive, or when the category is one it does not list, such as
	/// Default or Hide. The four float stats are printed with two decimals.
	/// </summary>
	private string GetParamEquipCategoryText(EquippableItemParamCategory equipCategory, BattleParameterCharacter paramCharacter)
	{
		string valueText = string.Empty;
		string textKey = string.Empty;
		if (equipCategory == EquippableItemParamCategory.Attack)
		{
			if (paramCharacter.attack > 0)
			{
				valueText = string.Empty + paramCharacter.attack;
				textKey = "C_MENU_STATUS_CHARACTER_ATTACK";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Shock)
		{
			if (paramCharacter.shock > 0)
			{
				valueText = string.Empty + paramCharacter.shock;
				textKey = "C_MENU_STATUS_CHARACTER_SHOCK";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Penetration)
		{
			if (paramCharacter.penetration > 0)
			{
				valueText = string.Empty + paramCharacter.penetration;
				textKey = "C_MENU_STATUS_CHARACTER_PENETRATION";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Cut)
		{
			if (paramCharacter.cut > 0)
			{
				valueText = string.Empty + paramCharacter.cut;
				textKey = "C_MENU_STATUS_CHARACTER_CUT";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Accuracy)
		{
			if (paramCharacter.accuracy > 0)
			{
				valueText = string.Empty + paramCharacter.accuracy;
				textKey = "C_MENU_STATUS_CHARACTER_ACCURACY";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.AttackDistance)
		{
			if (paramCharacter.attack_distance > 0f)
			{
				valueText = string.Empty + paramCharacter.attack_distance.ToString("F2");
				textKey = "C_MENU_STATUS_CHARACTER_ATTACK_DISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.AttackDelay)
		{
			if (paramCharacter.attack_delay > 0f)
			{
				valueText = string.Empty + paramCharacter.attack_delay.ToString("F2");
				textKey = "C_MENU_STATUS_CHARACTER_ATTACK_DELAY";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.CriticalRate)
		{
			if (paramCharacter.critical_rate > 0f)
			{
				valueText = string.Empty + paramCharacter.critical_rate.ToString("F2");
				textKey = "C_MENU_STATUS_CHARACTER_CRITICAL_RATE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.CritBonusRate)
		{
			if (paramCharacter.crit_bonus_rate > 0f)
			{
				valueText = string.Empty + paramCharacter.crit_bonus_rate.ToString("F2");
				textKey = "C_MENU_STATUS_CHARACTER_CRIT_BONUS_RATE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.MagicAttack)
		{
			if (paramCharacter.magic_attack > 0)
			{
				valueText = string.Empty + paramCharacter.magic_attack;
				textKey = "C_MENU_STATUS_CHARACTER_MAGIC_ATTACK";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Fire)
		{
			if (paramCharacter.fire > 0)
			{
				valueText = string.Empty + paramCharacter.fire;
				textKey = "C_MENU_STATUS_CHARACTER_FIRE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Ice)
		{
			if (paramCharacter.ice > 0)
			{
				valueText = string.Empty + paramCharacter.ice;
				textKey = "C_MENU_STATUS_CHARACTER_ICE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Thunder)
		{
			if (paramCharacter.thunder > 0)
			{
				valueText = string.Empty + paramCharacter.thunder;
				textKey = "C_MENU_STATUS_CHARACTER_THUNDER";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Wind)
		{
			if (paramCharacter.wind > 0)
			{
				valueText = string.Empty + paramCharacter.wind;
				textKey = "C_MENU_STATUS_CHARACTER_WIND";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Light)
		{
			if (paramCharacter.light > 0)
			{
				valueText = string.Empty + paramCharacter.light;
				textKey = "C_MENU_STATUS_CHARACTER_LIGHT";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Dark)
		{
			if (paramCharacter.dark > 0)
			{
				valueText = string.Empty + paramCharacter.dark;
				textKey = "C_MENU_STATUS_CHARACTER_DARK";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Defense)
		{
			if (paramCharacter.defense > 0)
			{
				valueText = string.Empty + paramCharacter.defense;
				textKey = "C_MENU_STATUS_CHARACTER_DEFENSE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Dodge)
		{
			if (paramCharacter.dodge > 0)
			{
				valueText = string.Empty + paramCharacter.dodge;
				textKey = "C_MENU_STATUS_CHARACTER_DODGE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.ShockResistance)
		{
			if (paramCharacter.shock_resistance > 0)
			{
				valueText = string.Empty + paramCharacter.shock_resistance;
				textKey = "C_MENU_STATUS_CHARACTER_SHOCK_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.PenetrationResistance)
		{
			if (paramCharacter.penetration_resistance > 0)
			{
				valueText = string.Empty + paramCharacter.penetration_resistance;
				textKey = "C_MENU_STATUS_CHARACTER_PENETRTION_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.CutResistance)
		{
			if (paramCharacter.cut_resistance > 0)
			{
				valueText = string.Empty + paramCharacter.cut_resistance;
				textKey = "C_MENU_STATUS_CHARACTER_CUT_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.MagicDefense)
		{
			if (paramCharacter.magic_defense > 0)
			{
				valueText = string.Empty + paramCharacter.magic_defense;
				textKey = "C_MENU_STATUS_CHARACTER_MAGIC_DEFENSE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.FireResistance)
		{
			if (paramCharacter.fire_resistance > 0)
			{
				valueText = string.Empty + paramCharacter.fire_resistance;
				textKey = "C_MENU_STATUS_CHARACTER_FIRE_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.IceResistance)
		{
			if (paramCharacter.ice_resistance > 0)
			{
				valueText = string.Empty + paramCharacter.ice_resistance;
				textKey = "C_MENU_STATUS_CHARACTER_ICE_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.ThunderResistance)
		{
			if (paramCharacter.thunder_resistance > 0)
			{
				valueText = string.Empty + paramCharacter.thunder_resistance;
				textKey = "C_MENU_STATUS_CHARACTER_THUNDER_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.WindResistance)
		{
			if (paramCharacter.wind_resistance > 0)
			{
				valueText = string.Empty + paramCharacter.wind_resistance;
				textKey = "C_MENU_STATUS_CHARACTER_WIND_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.LightResistance)
		{
			if (paramCharacter.light_resistance > 0)
			{
				valueText = string.Empty + paramCharacter.light_resistance;
				textKey = "C_MENU_STATUS_CHARACTER_LIGHT_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.DarkResistance)
		{
			if (paramCharacter.dark_resistance > 0)
			{
				valueText = string.Empty + paramCharacter.dark_resistance;
				textKey = "C_MENU_STATUS_CHARACTER_DARK_RESISTANCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Strength)
		{
			if (paramCharacter.strength > 0)
			{
				valueText = string.Empty + paramCharacter.strength;
				textKey = "C_MENU_STATUS_CHARACTER_STRENGTH";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Dexterity)
		{
			if (paramCharacter.dexterity > 0)
			{
				valueText = string.Empty + paramCharacter.dexterity;
				textKey = "C_MENU_STATUS_CHARACTER_DEXTERITY";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Agility)
		{
			if (paramCharacter.agility > 0)
			{
				valueText = string.Empty + paramCharacter.agility;
				textKey = "C_MENU_STATUS_CHARACTER_AGILITY";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Vitality)
		{
			if (paramCharacter.vitality > 0)
			{
				valueText = string.Empty + paramCharacter.vitality;
				textKey = "C_MENU_STATUS_CHARACTER_VITALITY";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Intelligence)
		{
			if (paramCharacter.intelligence > 0)
			{
				valueText = string.Empty + paramCharacter.intelligence;
				textKey = "C_MENU_STATUS_CHARACTER_INTELLIGENCE";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.Mind)
		{
			if (paramCharacter.mind > 0)
			{
				valueText = string.Empty + paramCharacter.mind;
				textKey = "C_MENU_STATUS_CHARACTER_MIND";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.HpPlus)
		{
			if (paramCharacter.hp_plus > 0)
			{
				valueText = string.Empty + paramCharacter.hp_plus;
				textKey = "C_MENU_STATUS_CHARACTER_HP_PLAS";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.ActionPointPlus)
		{
			if (paramCharacter.action_point_plus > 0)
			{
				valueText = string.Empty + paramCharacter.action_point_plus;
				textKey = "C_MENU_STATUS_CHARACTER_ACTION_POINT_PLUS";
			}
		}
		else if (equipCategory == EquippableItemParamCategory.AbilityCostPlus && paramCharacter.ability_cost_plus > 0)
		{
			valueText = string.Empty + paramCharacter.ability_cost_plus;
			textKey = "C_MENU_STATUS_CHARACTER_ABILITY_COST_PLUS";
		}
		// An empty key means no branch matched or the value was zero or negative, so the caller
		// gets an empty line rather than a bare label.
		if (string.IsNullOrEmpty(textKey))
		{
			return string.Empty;
		}
		return MenuUtility.GetText(textKey) + ": " + valueText;
	}

	/// <summary>
	/// Sets which label groups are visible from the current state. Price and category are
	/// exclusive: shop rows show the price, other rows show the category. Also re-initialises the
	/// row's MenuButtonSetterSimple, which the prefab must carry.
	/// </summary>
	private void RenewActive()
	{
		MenuButtonSetterSimple component = base.gameObject.GetComponent<MenuButtonSetterSimple>();
		component.Init();
		// The level label depends on the item's starting level, not the owned level, so items that
		// start at level 0 never show it.
		bool activeFlag = MenuUtility.GetItemInitLv(itemData) > 0;
		labelLv.gameObject.SetActive(activeFlag);
		groupAmount.SetActive(value: true);
		// In a shop with a full box extension the crystal icon is hidden, matching the price text
		// that RenewEquip replaces with the cannot-buy message.
		bool isDontBuy = IsShop && IsBoxExtensionFull;
		bool activeFlag2 = !isDontBuy;
		spriteMoneyMark.gameObject.SetActive(activeFlag2);
		bool isShop = IsShop;
		groupPrice.SetActive(isShop);
		groupCategory.SetActive(!isShop);
		groupInfoLowerNormal.SetActive(value: true);
		// The daily purchase-count group appears only when the shop entry has a limit above zero.
		groupPossiblePurchaseNum.SetActive(IsDailyPurchaseLimit);
	}

	/// <summary>
	/// Shows the held count, coloured by how it compares with the MAX_STACK_COUNT constant: light
	/// yellow when equal, red when above, plain when below. For example, with a cap of 99, a count
	/// of 99 gets the yellow prefix and 120 gets the red one.
	/// </summary>
	internal override void RenewItemNum()
	{
		base.RenewItemNum();
		if (itemData == null)
		{
			labelAmountNum.text = string.Empty;
			return;
		}
		string textColor = string.Empty;
		int intValue = Database<GameConstantDatabase, GameConstantData>.Get("MAX_STACK_COUNT").IntValue;
		if (ItemNum == intValue)
		{
			textColor = MenuUtility.TextColorLightYellow;
		}
		else if (ItemNum > intValue)
		{
			textColor = MenuUtility.TextColorRed;
		}
		labelAmountNum.text = textColor + ItemNum;
	}

	/// <summary>
	/// Fills the description label for items that are neither equippable nor figures. Premium items
	/// and equipment stat rows keep an empty description. A box extension that cannot be bought in
	/// the shop gets the maximum-reached text instead, and its click target is cleared so OnClick
	/// sends nothing.
	/// </summary>
	internal void RenewDescription()
	{
		labelInfoUpperDescription.text = string.Empty;
		if (premiumItemData != null)
		{
			return;
		}
		if (itemData.category_id != ItemCategory.Equippable && itemData.category_id != ItemCategory.Figure)
		{
			string description = GetDescription();
			if (IsBoxExtension)
			{
				RenewBoxExtensionFull();
				// The box maximum is turned into text and passed through
				// MenuUtility.ReplaceDoubleByteNumber by reference before it is put into the
				// message.
				string strCombat = string.Empty + BoxMaxNum;
				MenuUtility.ReplaceDoubleByteNumber(strCombat, ref strCombat);
				if (IsShop && IsBoxExtensionFull)
				{
					description = MenuUtility.GetText("C_MENU_RECORD_ITEM_EXTENSION_MAX2", strCombat);
					description = description + "\n" + MenuUtility.GetText("C_MENU_RECORD_ITEM_EXTENSION_MAX3");
					clickEventTarget = null;
				}
			}
			// House items show only the text before the first line break, whether that break is a
			// literal backslash-n sequence or a real newline.
			if (itemData.category_id == ItemCategory.House)
			{
				string[] separator = new string[2]
				{
					"\\n",
					"\n"
				};
				labelInfoUpperDescription.text = description.Split(separator, StringSplitOptions.None)[0];
			}
			else if (!isLargeSize)
			{
				// The small layout wraps the text to width 580 first and then keeps only the first
				// wrapped line. The large layout keeps the whole wrapped text.
				string[] separator2 = new string[2]
				{
					"\\n",
					"\n"
				};
				string text = MenuUtility.WrapText(description, labelInfoUpperDescription, 580);
				labelInfoUpperDescription.text = text.Split(separator2, StringSplitOptions.None)[0];
			}
			else
			{
				labelInfoUpperDescription.text = MenuUtility.WrapText(description, labelInfoUpperDescription, 580);
			}
		}
	}

	/// <summary>
	/// Public refresh for equip state and price, which also reapplies visibility through
	/// RenewActive.
	/// </summary>
	internal void RenewEquip()
	{
		RenewEquip(renewActive: true);
	}

	/// <summary>
	/// Updates the in-use mark, the price and the job restriction lines. Init passes false so that
	/// RenewActive runs only once, at the end of Init.
	/// </summary>
	private void RenewEquip(bool renewActive)
	{
		// The in-use result is stored in the base field isDispEquip and also passed to the icon,
		// when an icon exists.
		bool isInUse = isDispEquip = GameManager.CheckItemInUse(ownedData);
		if (itemIcon != null)
		{
			itemIcon.RenewDispMarkEquip(isInUse);
		}
		string text = string.Empty;
		// The discounted price is shown in yellow with thousands grouping, so 12345 becomes
		// "12,345".
		text = MenuUtility.TextColorYellow + BuyPriceDiscount.ToString("#,0");
		if (IsShop && IsBoxExtensionFull)
		{
			text = MenuUtility.GetText("C_MENU_COMMON_DONT_BUY");
		}
		labelPriceNum.text = text;
		string result = string.Empty;
		string jobName = null;
		Job onlyJobId = GlobalDefinition.NONE;
		// Defaults to the item's own equipment data. A synth recipe that produces equipment
		// switches to the product's data below, so the job check runs against what the recipe
		// makes.
		EquippableItemData onlyJobEquipData = itemData.equippableItemData;
		if (IsEquippable)
		{
			onlyJobId = itemData.equippableItemData.onlyJobId;
		}
		else if (IsSynthRecipe)
		{
			ItemData itemDataProduct = itemData.itemSynthRecipeData.itemDataProduct;
			if (MenuUtility.IsItemEquip(itemDataProduct))
			{
				onlyJobId = itemDataProduct.equippableItemData.onlyJobId;
				onlyJobEquipData = itemDataProduct.equippableItemData;
			}
		}
		if (onlyJobId != GlobalDefinition.NONE)
		{
			jobName = onlyJobId.GetNameText();
		}
		// A job restriction adds the "job only" line. The cannot-equip notice appears only when
		// the restricting equipment data rejects the player's current raid job.
		if (jobName != null)
		{
			string prefix = string.Empty;
			Job raidJobId = GameManager.RaidStatusData.ReferenceValue.user_raid.job_id;
			bool activeFlag = !onlyJobEquipData.IsCanEquippedJob(raidJobId);
			labelJobEquipNg.text = MenuUtility.GetText("C_MENU_RECORD_ITEM_CAN_NOT_EQUIP");
			labelJobEquipNg.gameObject.SetActive(activeFlag);
			result = prefix + MenuUtility.GetText("C_MENU_RECORD_ITEM_JOB_ONLY", jobName);
		}
		else
		{
			labelJobEquipNg.gameObject.SetActive(value: false);
		}
		labelJobOnly.text = result;
		if (renewActive)
		{
			RenewActive();
		}
	}

	/// <summary>
	/// Replaces the purchase-count text with the remaining daily purchases from the discount item
	/// data, after the base refresh.
	/// </summary>
	internal override void RenewPossiblePurchaseNum()
	{
		base.RenewPossiblePurchaseNum();
		string text = MenuUtility.GetText("C_MENU_SALE_SHOP_POSSIBLE_PURCHASE_NUM", PossibleDailyPurchaseNum);
		labelPossiblePurchaseNumValue.text = text;
	}

	/// <summary>
	/// Works out the minutes left in the sale and writes the countdown text. It is called from Init
	/// and every frame from Update, and returns early when the label or the shop data is missing.
	/// </summary>
	internal void RenewPossiblePurchaseTime()
	{
		if (labelPossiblePurchaseTimeValue == null || discountShopData == null)
		{
			return;
		}
		DateTime? dateTime = default(DateTime?);
		DateTime serverTime = GameManager.ServerTime;
		// A fixed-period sale ends at its endAt time. A rotation sale, or one with no end time,
		// ends at 23:59:59 of the current server day.
		if (!discountShopData.isRotationSchedule)
		{
			dateTime = discountShopData.endAt;
		}
		if (!dateTime.HasValue)
		{
			dateTime = new DateTime(serverTime.Year, serverTime.Month, serverTime.Day, 23, 59, 59);
		}
		// A sale that has already ended is clamped to 0 minutes rather than going negative.
		double restMinutes = (dateTime.Value - serverTime).TotalMinutes;
		if (restMinutes < 0.0)
		{
			restMinutes = 0.0;
		}
		// Adding just under one before truncating rounds partial minutes up. For example, at
		// 22:30:00 with a same-day end of 23:59:59 the gap is 89.983 minutes, which becomes 90.982
		// and then 90. An exact 90.0 stays 90.
		possiblePurchaseTimeInMinutes = (int)(restMinutes + 0.9998333333333334);
		labelPossiblePurchaseTimeValue.text = MakePossiblePurchaseTimeString();
	}

	/// <summary>
	/// Splits the stored minutes into days, hours and minutes. For example, 1575 minutes gives 26
	/// hours and 15 minutes, and 26 hours becomes 1 day 2 hours, so the text shows 1 day, 2 hours
	/// and 15 minutes.
	/// </summary>
	internal string MakePossiblePurchaseTimeString()
	{
		int minutes = possiblePurchaseTimeInMinutes % 60;
		int hours = possiblePurchaseTimeInMinutes / 60 % 24;
		int days = possiblePurchaseTimeInMinutes / 60 / 24;
		return MenuUtility.GetText("C_MENU_SALE_SHOP_POSSIBLE_PURCHASE_TIME_PREFIX") + MenuUtility.GetText("C_MENU_COMMON_REST_TIME_DHM", days, hours, minutes);
	}

	/// <summary>
	/// Draws the crystal discount as three digit sprites, ones, tens and hundreds, taking digits
	/// with % 10 and / 10. For example, a price of 500 discounted to 380 gives 120, drawn as 1, 2
	/// and 0. Only the lowest three digits can be shown.
	/// </summary>
	internal void RenewSaleText()
	{
		if (shopItemData == null)
		{
			return;
		}
		int discount = 0;
		// The digits are drawn only when a non-zero crystal discount differs from the base crystal
		// price. Otherwise a warning is logged and the sprites stay as they were.
		if (shopItemData.crystal != shopItemData.crystal_discount && shopItemData.crystal_discount != 0)
		{
			discount = shopItemData.crystal - shopItemData.crystal_discount;
		}
		else
		{
			Debug.LogWarning("クリスタルでの特売金額が指定されていません。クリスタル支払以外の特売は現在出来ません");
			return;
		}
		string text;
		if (isLargeSize)
		{
			text = "SaleTextLNom";
		}
		else
		{
			text = "SaleTextSNom";
		}
		MenuUtility.ChangeSpriteTexture(spriteSaleTextNum1, text + discount % 10);
		discount /= 10;
		MenuUtility.ChangeSpriteTexture(spriteSaleTextNum2, text + discount % 10);
		discount /= 10;
		int hundredsDigit = discount % 10;
		MenuUtility.ChangeSpriteTexture(spriteSaleTextNum3, text + hundredsDigit);
		// A leading hundreds zero is hidden; the tens sprite is always shown, so a discount of 5
		// reads as 05.
		spriteSaleTextNum3.gameObject.SetActive(hundredsDigit != 0);
	}

	/// <summary>
	/// Coroutine that forwards a tap to the click target as the OnClickMenuRecordSaleItem message,
	/// passing this row. When the target is null, as after a full box extension, nothing is sent.
	/// </summary>
	internal IEnumerator OnClick()
	{
		_Log.W("MenuRecordSaleItem.OnClick() S");
		if (clickEventTarget != null)
		{
			clickEventTarget.SendMessage("OnClickMenuRecordSaleItem", this);
		}
		_Log.W("MenuRecordSaleItem.OnClick() E");
		yield break;
	}

	internal IEnumerator OnClickButtonSlectNum()
	{
		yield break;
	}

	/// <summary>
	/// Closes the drum picker and then asks the click target to do a bundle sell. Menu input stays
	/// disabled from the start until the dialog has finished closing, been destroyed and the
	/// message has been sent. The drum picker must exist when this runs.
	/// </summary>
	internal IEnumerator OnClickDrumPickerDialogButton1()
	{
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		menuContent.SetControl(f: false);
		drumPickerDialog.ReqDispOut();
		// Waits one frame at a time until the closing animation reports that it has finished, so
		// the dialog is not destroyed while it is still being shown.
		while (!drumPickerDialog.IsDispOutEnd())
		{
			yield return 0;
		}
		MenuUtility.Destroy(drumPickerDialog.gameObject);
		drumPickerDialog = null;
		// The message goes out after the dialog is gone, so the receiver can open its own UI.
		if (clickEventTarget != null)
		{
			clickEventTarget.SendMessage("OnClickMenuRecordItemBundleSell", this);
		}
		menuContent.RetControl();
	}

	/// <summary>
	/// Cancel path for the drum picker: the same close, wait and destroy sequence as the first
	/// button, with menu control restored at the end but no message sent.
	/// </summary>
	internal IEnumerator OnClickDrumPickerDialogButton2()
	{
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		menuContent.SetControl(f: false);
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
