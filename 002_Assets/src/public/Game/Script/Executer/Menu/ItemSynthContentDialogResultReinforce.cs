/*
 * Shows the result of reinforcing an item: the stats before and after, an experience gauge that
 * fills up step by step, any rise in the level cap, and then either a bond gain or a job level-up.
 * Init must run first. It stores the before and after values, rebuilds the class-point plate and
 * the stat list, and leaves the dialog hidden with OK disabled. The caller then shows the dialog
 * with ReqDispIn and runs the RunLevelUp coroutine. That coroutine plays the gauge animation,
 * which the skip flag can cut short, then the limit-break and bond or job level-up steps, and
 * finally enables OK. OnClickButtonOk hides the dialog again through the same tween.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Derives from BondPlateBase, whose Init(int, int, int), Run and IsRunEnd drive the bond display
/// used when a bond ability is shown.
/// </summary>
[System.Serializable]
internal sealed class ItemSynthContentDialogResultReinforce : BondPlateBase, IMenuDisp
{
	[UnityEngine.SerializeField]
	private MenuTween tween;

	[UnityEngine.SerializeField]
	private UISprite spriteTitle;

	[UnityEngine.SerializeField]
	private UILabel labelBonus;

	[UnityEngine.SerializeField]
	private ItemIconSetter itemIcon;

	[UnityEngine.SerializeField]
	private UILabel labelName;

	[UnityEngine.SerializeField]
	private UILabel labelLv;

	/// <summary>
	/// Hidden by Init. RunLevelUp shows it only after the gauge animation, and only when the
	/// maximum level rose.
	/// </summary>
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject groupLimitBreakU;

	/// <summary>
	/// Moved sideways in Init according to how many digits the added maximum level has, so it lines
	/// up with the number sprite.
	/// </summary>
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject groupLimitBreadAddMaxLv;

	[UnityEngine.SerializeField]
	private MenuNumberSprite numberLimitBreakAddMaxLv;

	[UnityEngine.SerializeField]
	private UISprite spriteGaugeExpNow;

	[UnityEngine.SerializeField]
	private UILabel labelRest;

	[UnityEngine.SerializeField]
	private UILabel labelRestExpValue;

	[UnityEngine.SerializeField]
	private UIPlayTween playTweenLevelUp;

	[UnityEngine.SerializeField]
	private UIPlayTween playTweenLimitBreakD;

	[UnityEngine.SerializeField]
	private UISprite spriteListBase;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject groupList;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject groupBondAbility;

	[UnityEngine.SerializeField]
	private NpcIconSetter npcIcon;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject groupBondUpAnimation;

	[UnityEngine.SerializeField]
	private MenuNumberSprite numberBondUp;

	[UnityEngine.SerializeField]
	private UISprite spriteButtonOk;

	/// <summary>
	/// Shown only while RunLevelUp is filling the gauge. Hidden by Init and again once the gauge
	/// reaches the final experience value.
	/// </summary>
	[UnityEngine.SerializeField]
	private MenuButtonSetterSimple buttonSkip;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject groupGetCp;

	/// <summary>
	/// Template row. Each pair of changed stats gets its own clone of it, added to recordList.
	/// </summary>
	[UnityEngine.SerializeField]
	private ItemSynthContentRecordResultParameter recordPrameterSource;

	private OwnedItemData ownedItemData;

	/// <summary>
	/// True when Init saw the maximum level rise. RunLevelUp then plays the limit-break step.
	/// </summary>
	private bool isLimitBreak;

	/// <summary>
	/// True only for bond abilities that did not break their limit. It chooses RunBondUp over
	/// RunAddPoint and shrinks the stat list to its level rows.
	/// </summary>
	private bool isDispBondAbility;

	/// <summary>
	/// Rebuilt on every Init. Any previous list is destroyed first so records never pile up.
	/// </summary>
	private RecordList recordList;

	private CPGetPlate cpGetPlate;

	private int userLvBefore;

	private int jobLevelBefore;

	private int jobLevelAfter;

	private int levelNowBefore;

	private int levelNowAfter;

	private int expBefore;

	private int expAfter;

	private int levelMaxBefore;

	private int levelMaxAfter;

	private int limitBreakBefore;

	/// <summary>
	/// Set by OnClickButtonSkip and checked on each frame of the gauge loop in RunLevelUp. Cleared
	/// when that loop begins.
	/// </summary>
	private bool isLevelUpSkip;

	/// <summary>
	/// Indexed by the success type minus one, so success type 1 uses the first title and 4 uses the
	/// last.
	/// </summary>
	private string[] titleNameData = new string[4]
	{
		"uiReinforcementSuccess1",
		"uiReinforcementSuccess2",
		"uiReinforcementSuccess3",
		"uiReinforcementSuccess4"
	};

	/// <summary>
	/// Stores the before and after values that SetRestExpGauge and RunLevelUp read later. It then
	/// builds every static part of the dialog and ends with the dialog, skip button and OK button
	/// off, waiting for ReqDispIn and RunLevelUp.
	/// </summary>
	internal void Init(ReinforceSuccessType successType, float successRate, OwnedItemData ownedItemData, string nameBefore, int userLvBefore, int jobLevelBefore, int jobLevelAfter, int expBefore, int expAfter, int levelNowBefore, int levelNowAfter, int levelMaxBefore, int levelMaxAfter, int limitBreakBefore, int bondBefore, int getClassPoint)
	{
		this.ownedItemData = ownedItemData;
		ItemData itemData = ownedItemData.itemData;
		this.userLvBefore = userLvBefore;
		this.jobLevelBefore = jobLevelBefore;
		this.jobLevelAfter = jobLevelAfter;
		this.expBefore = expBefore;
		this.expAfter = expAfter;
		this.levelNowBefore = levelNowBefore;
		this.levelNowAfter = levelNowAfter;
		this.levelMaxBefore = levelMaxBefore;
		this.levelMaxAfter = levelMaxAfter;
		this.limitBreakBefore = limitBreakBefore;
		_Log.Y("    UserLv:" + this.userLvBefore);
		_Log.Y("  JobLevel:" + this.jobLevelBefore + " -> " + this.jobLevelAfter);
		_Log.Y("       Exp:" + this.expBefore + " -> " + this.expAfter);
		_Log.Y("  LevelNow:" + this.levelNowBefore + " -> " + this.levelNowAfter);
		_Log.Y("  LevelMax:" + this.levelMaxBefore + " -> " + this.levelMaxAfter);
		// A limit break is judged only by the cap rising. For example, a maximum level going from
		// 40 to 45 sets it, while a current level rising under an unchanged cap does not.
		isLimitBreak = this.levelMaxBefore < this.levelMaxAfter;
		_Log.Y(" isLimitBreak:" + isLimitBreak);
		// A bond ability that also broke its limit takes the ordinary path, so RunLevelUp ends
		// with RunAddPoint rather than RunBondUp.
		isDispBondAbility = MenuUtility.IsBondAbility(ownedItemData) && !isLimitBreak;
		MenuUtility.ChangeSpriteTexture(spriteTitle, titleNameData[(int)successType - 1]);
		// The bonus line appears only for rates above 1. A rate of 1 or less leaves the label
		// empty.
		if (successRate > 1f)
		{
			string rateText = string.Empty + successRate;
			rateText.TrimEnd('0', '.');
			// The rate text is rewritten in place through the ref argument before it is placed
			// into the localized bonus string.
			MenuUtility.ReplaceDoubleByteNumber(rateText, ref rateText);
			labelBonus.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText("C_MENU_ITEMREINFORCE_DIALOG_RESULT_BONUS", rateText);
		}
		else
		{
			labelBonus.text = string.Empty;
		}
		itemIcon.ReqSet(itemData);
		itemIcon.RenewDispFrame(true);
		labelName.text = nameBefore;
		// The label shows the gain in the cap, not the new cap. For example, 40 to 52 gives 12,
		// which is above 9, so the group moves from x 5 to -6 and the number from 68 to 90 to make
		// room for the second digit.
		int addMaxLv = this.levelMaxAfter - this.levelMaxBefore;
		numberLimitBreakAddMaxLv.Value = addMaxLv;
		float groupPosX = 5f;
		float numberPosX = 68f;
		if (addMaxLv > 9)
		{
			groupPosX -= 11f;
			numberPosX += 22f;
		}
		MenuUtility.SetLocalPositionX(groupLimitBreadAddMaxLv, groupPosX);
		MenuUtility.SetLocalPositionX(numberLimitBreakAddMaxLv.gameObject, numberPosX);
		groupLimitBreakU.SetActive(value: false);
		labelRest.text = MenuUtility.GetText("C_MENU_ITEMREINFORCE_REST");
		// The gauge and level label start at the pre-reinforce experience. RunLevelUp later
		// animates them up to expAfter.
		SetRestExpGauge(this.expBefore);
		playTweenLevelUp.gameObject.SetActive(value: false);
		playTweenLimitBreakD.gameObject.SetActive(value: false);
		// Destroys the plate from any earlier Init so that calling Init again leaves exactly one
		// plate.
		if (cpGetPlate != null)
		{
			MenuUtility.Destroy(cpGetPlate.gameObject);
			cpGetPlate = null;
		}
		cpGetPlate = CPGetPlate.Create(groupGetCp);
		UIPanel panel = tween.gameObject.GetComponent<UIPanel>();
		// The plate is drawn one panel depth above the dialog so it sits in front. It is disabled
		// here and only starts when RunLevelUp enables it.
		cpGetPlate.ReqGetCPPlate(getClassPoint, panel.depth + 1);
		cpGetPlate.enabled = false;
		// These are the list's default height and scroll-bar x. The bond branch changes them to 32
		// and 2048, and both feed the list's rectangles below.
		int listHeight = 185;
		int scrollBarX = 325;
		if (isDispBondAbility)
		{
			listHeight = 32;
			scrollBarX = 2048;
			int reinforcement_group_id = itemData.abilityData.reinforcement_group_id;
			// The bond read from GameManager is the value after reinforcing. With bondBefore from
			// the caller it gives the gain, for example 3 to 5 shows 2. RunBondUp plays its
			// animation only when this gain is above zero.
			int bond = GameManager.NpcStatuses.GetListItemAtType(reinforcement_group_id).bond;
			// Calls the base-class Init with the NPC id and both bond values. This prepares the
			// bond plate that RunBondUp later starts with Run.
			Init(reinforcement_group_id, bondBefore, bond);
			// The level-1 entry is read only to get the NPC for the icon.
			SummonedNpcData summonedNpcData = SummonedNpcDatabase.Get(reinforcement_group_id, 1);
			npcIcon.ReqSet(summonedNpcData.npcData);
			groupBondUpAnimation.SetActive(value: false);
			numberBondUp.Value = bond - bondBefore;
			_Log.Y(" NpcId:" + reinforcement_group_id + " Bond:" + bondBefore + " -> " + bond);
		}
		groupBondAbility.SetActive(isDispBondAbility);
		MenuUtility.SetH(spriteListBase, listHeight);
		if (recordList != null)
		{
			MenuUtility.Destroy(recordList.gameObject);
			recordList = null;
		}
		recordList = RecordList.Create(groupList);
		MenuContentBase nowMenuContent = MenuUtility.GetNowMenuContent();
		// Both rectangles are four units shorter than the list base sprite, so they follow
		// listHeight in either the normal or the bond layout.
		recordList.InitInside(base.gameObject, nowMenuContent.atlas, 28f, new UnityEngine.Rect(130f, -55f, 670f, listHeight - 4), new UnityEngine.Rect(scrollBarX, 55f, 11f, listHeight - 4), 23);
		MenuUtility.SetLocalPositionXY(recordList.gameObject, 0f, -7f);
		recordList.SetStringRecordNone(string.Empty);
		EquippableItemData equippableItemData = itemData.equippableItemData;
		AbilityData abilityData = itemData.abilityData;
		// Equipment data is checked before ability data. An item with neither gets no stat rows,
		// and its list stays empty.
		if (equippableItemData != null)
		{
			SetEquipParameterReinforce(equippableItemData, this.levelNowBefore, this.levelNowAfter, this.levelMaxBefore, this.levelMaxAfter);
		}
		else if (abilityData != null)
		{
			SetAbilityParameterReinforce(abilityData, this.levelNowBefore, this.levelNowAfter, this.levelMaxBefore, this.levelMaxAfter);
		}
		// OK stays disabled until RunLevelUp finishes all its steps, so the dialog cannot be
		// closed partway through the animation.
		MenuUtility.ButtonSpriteEnable(spriteButtonOk, enable: false);
		tween.gameObject.SetActive(value: false);
		buttonSkip.gameObject.SetActive(value: false);
	}

	public void ReqDispIn()
	{
		ReqDisp(blIn: true);
	}

	public void ReqDispIn(float addDelay)
	{
		ReqDisp(blIn: true, addDelay);
	}

	public void ReqDispOut()
	{
		ReqDisp(blIn: false);
	}

	public void ReqDispOut(float addDelay)
	{
		ReqDisp(blIn: false, addDelay);
	}

	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0f);
	}

	/// <summary>
	/// Every ReqDispIn, ReqDispOut and ReqDisp overload ends here. Overloads without a delay pass
	/// 0.
	/// </summary>
	public void ReqDisp(bool blIn, float addDelay)
	{
		tween.ReqDisp(blIn, addDelay);
	}

	public bool IsDispInEnd()
	{
		return tween.IsDispInEnd();
	}

	public bool IsDispOutEnd()
	{
		return tween.IsDispOutEnd();
	}

	/// <summary>
	/// Works out the level reached by the given cumulative experience from the item's reinforcement
	/// tables. It updates the level label, the remaining-experience label and the gauge, then
	/// returns that level. Init calls it once, and DispExpAdd calls it on each animation frame.
	/// Every lookup uses the same order: equipment first, then bond, then plain ability.
	/// </summary>
	private int SetRestExpGauge(int exp)
	{
		ItemData itemData = ownedItemData.itemData;
		int level = 0;
		int maxLevel = 0;
		int requireExp = 0;
		bool isBond = MenuUtility.IsItemAbilityBond(itemData);
		bool isAbility = MenuUtility.IsItemAbility(itemData);
		bool isEquip = MenuUtility.IsItemEquip(itemData);
		int reinforcement_group_id = 0;
		if (isEquip)
		{
			reinforcement_group_id = itemData.equippableItemData.reinforcement_group_id;
		}
		else if (isBond || isAbility)
		{
			reinforcement_group_id = itemData.abilityData.reinforcement_group_id;
		}
		if (isEquip)
		{
			level = ReinforceEquippableItemDatabase.GetLevel(reinforcement_group_id, exp);
		}
		else if (isBond)
		{
			level = SummonedNpcDatabase.GetLevel(reinforcement_group_id, exp);
		}
		else if (isAbility)
		{
			level = ReinforceAbilityDatabase.GetLevel(reinforcement_group_id, exp);
		}
		ReinforceEquippableItemData reinforceEquippableItemData = null;
		ReinforceAbilityData reinforceAbilityData = null;
		SummonedNpcData summonedNpcData = null;
		if (isEquip)
		{
			reinforceEquippableItemData = ReinforceEquippableItemDatabase.Get(reinforcement_group_id, level);
		}
		else if (isBond)
		{
			summonedNpcData = SummonedNpcDatabase.Get(reinforcement_group_id, level);
		}
		else if (isAbility)
		{
			reinforceAbilityData = ReinforceAbilityDatabase.Get(reinforcement_group_id, level);
		}
		if (isEquip)
		{
			requireExp = reinforceEquippableItemData.require_exp;
		}
		else if (isBond)
		{
			requireExp = summonedNpcData.require_exp;
		}
		else if (isAbility)
		{
			requireExp = reinforceAbilityData.require_exp;
		}
		int limitOver = 0;
		if (isEquip)
		{
			limitOver = reinforceEquippableItemData.require_limit_over;
		}
		else if (isBond)
		{
			limitOver = summonedNpcData.require_limit_over;
		}
		else if (isAbility)
		{
			limitOver = reinforceAbilityData.require_limit_over;
		}
		// The cap is never taken from a limit-break count below the one the item already had. For
		// example, if the level's row requires 1 but limitBreakBefore is 3, the cap for 3 is used.
		if (limitOver < limitBreakBefore)
		{
			limitOver = limitBreakBefore;
		}
		if (isEquip)
		{
			maxLevel = ReinforceEquippableItemDatabase.GetMaxLevel(reinforcement_group_id, limitOver);
		}
		else if (isBond)
		{
			maxLevel = SummonedNpcDatabase.GetMaxLevel(reinforcement_group_id, limitOver);
		}
		else if (isAbility)
		{
			maxLevel = ReinforceAbilityDatabase.GetMaxLevel(reinforcement_group_id, limitOver);
		}
		int ownedItemNeedNextLvExp = MenuUtility.GetOwnedItemNeedNextLvExp(ownedItemData, level);
		string strColNow = string.Empty;
		string strColMax = string.Empty;
		// The current value and the cap turn light yellow once they pass their pre-reinforce
		// values, so rises stand out while the gauge animates.
		if (level > levelNowBefore)
		{
			strColNow = MenuUtility.TextColorLightYellow;
		}
		if (maxLevel > levelMaxBefore)
		{
			strColMax = MenuUtility.TextColorLightYellow;
		}
		labelLv.text = MenuUtility.GetLevelString(level, strColNow, maxLevel, MenuUtility.GetItemMaxMaxLv(itemData), strColMax);
		// require_exp is treated as the experience at which the current level starts. For example,
		// with 200 needed for the next level, exp 1150 and require_exp 1000, progress is 150, the
		// rest is 50 and the fill is 1 - 50/200 = 0.75.
		int restExp = ownedItemNeedNextLvExp - (exp - requireExp);
		// The value shown is clamped to the range 0 to 999999. The gauge fill uses the clamped
		// value as well.
		if (restExp < 0)
		{
			restExp = 0;
		}
		if (restExp > 999999)
		{
			restExp = 999999;
		}
		labelRestExpValue.text = string.Empty + restExp;
		float fillAmount = 1f - (float)restExp / (float)ownedItemNeedNextLvExp;
		spriteGaugeExpNow.fillAmount = fillAmount;
		return level;
	}

	/// <summary>
	/// Builds stat rows for an equipment item by creating character battle parameters from the same
	/// data at the old and new levels, with a zero id and a default Job. Each stat gets a row only
	/// if its value changed, so the list holds just the differences.
	/// </summary>
	private void SetEquipParameterReinforce(EquippableItemData data, int levelNowBefore, int levelNowAfter, int levelMaxBefore, int levelMaxAfter)
	{
		_Log.W("ItemSynthContentDialogResultReinforce.SetEquipParameterReinforce() S");
		List<ItemSynthContentRecordResultParameter.ParamData> list = new List<ItemSynthContentRecordResultParameter.ParamData>();
		BattleParameterCharacter paramBefore = BattleParameterCharacter.Create(0, default(Job), 0, data, levelNowBefore);
		BattleParameterCharacter paramAfter = BattleParameterCharacter.Create(0, default(Job), 0, data, levelNowAfter);
		AddParamListInt(ref list, "レベル", levelNowAfter, levelNowBefore);
		AddParamListInt(ref list, "最大レベル", levelMaxAfter, levelMaxBefore);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_ATTACK", paramAfter.attack, paramBefore.attack);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_SHOCK", paramAfter.shock, paramBefore.shock);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_PENETRATION", paramAfter.penetration, paramBefore.penetration);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_CUT", paramAfter.cut, paramBefore.cut);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_ACCURACY", paramAfter.accuracy, paramBefore.accuracy);
		AddParamListFloat(ref list, "C_MENU_STATUS_CHARACTER_ATTACK_DISTANCE", paramAfter.attack_distance, paramBefore.attack_distance);
		AddParamListTime(ref list, "C_MENU_STATUS_CHARACTER_ATTACK_DELAY", paramAfter.attack_delay, paramBefore.attack_delay);
		// The critical rate is multiplied by 100 so the rate row reads as a percentage. For
		// example, 0.05 shows as 5.00%.
		AddParamListRate(ref list, "C_MENU_STATUS_CHARACTER_CRITICAL_RATE", paramAfter.critical_rate * 100f, paramBefore.critical_rate * 100f);
		AddParamListFloat(ref list, "C_MENU_STATUS_CHARACTER_CRIT_BONUS_RATE", paramAfter.crit_bonus_rate, paramBefore.crit_bonus_rate);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_MAGIC_ATTACK", paramAfter.magic_attack, paramBefore.magic_attack);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_FIRE", paramAfter.fire, paramBefore.fire);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_ICE", paramAfter.ice, paramBefore.ice);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_THUNDER", paramAfter.thunder, paramBefore.thunder);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_WIND", paramAfter.wind, paramBefore.wind);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_LIGHT", paramAfter.light, paramBefore.light);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_DARK", paramAfter.dark, paramBefore.dark);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_DEFENSE", paramAfter.defense, paramBefore.defense);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_DODGE", paramAfter.dodge, paramBefore.dodge);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_SHOCK_RESISTANCE", paramAfter.shock_resistance, paramBefore.shock_resistance);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_PENETRTION_RESISTANCE", paramAfter.penetration_resistance, paramBefore.penetration_resistance);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_CUT_RESISTANCE", paramAfter.cut_resistance, paramBefore.cut_resistance);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_MAGIC_DEFENSE", paramAfter.magic_defense, paramBefore.magic_defense);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_FIRE_RESISTANCE", paramAfter.fire_resistance, paramBefore.fire_resistance);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_ICE_RESISTANCE", paramAfter.ice_resistance, paramBefore.ice_resistance);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_THUNDER_RESISTANCE", paramAfter.thunder_resistance, paramBefore.thunder_resistance);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_WIND_RESISTANCE", paramAfter.wind_resistance, paramBefore.wind_resistance);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_LIGHT_RESISTANCE", paramAfter.light_resistance, paramBefore.light_resistance);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_DARK_RESISTANCE", paramAfter.dark_resistance, paramBefore.dark_resistance);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_STRENGTH", paramAfter.strength, paramBefore.strength);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_DEXTERITY", paramAfter.dexterity, paramBefore.dexterity);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_AGILITY", paramAfter.agility, paramBefore.agility);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_VITALITY", paramAfter.vitality, paramBefore.vitality);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_INTELLIGENCE", paramAfter.intelligence, paramBefore.intelligence);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_MIND", paramAfter.mind, paramBefore.mind);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_HP_PLAS", paramAfter.hp_plus, paramBefore.hp_plus);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_ACTION_POINT_PLUS", paramAfter.action_point_plus, paramBefore.action_point_plus);
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_ABILITY_COST_PLUS", paramAfter.ability_cost_plus, paramBefore.ability_cost_plus);
		// Only the Exp, Gill and ClassPoint boost categories add a boost row, each under its own
		// label. Any other category adds none.
		switch (data.boost_category)
		{
		case UserBoostCategory.Exp:
			AddParamListFloat(ref list, "C_MENU_STATUS_CHARACTER_EXP_BOOST", paramAfter.boost, paramBefore.boost);
			break;
		case UserBoostCategory.Gill:
			AddParamListFloat(ref list, "C_MENU_STATUS_CHARACTER_GILL_BOOST", paramAfter.boost, paramBefore.boost);
			break;
		case UserBoostCategory.ClassPoint:
			AddParamListFloat(ref list, "C_MENU_STATUS_CHARACTER_CP_BOOST", paramAfter.boost, paramBefore.boost);
			break;
		}
		AddParamListInt(ref list, "C_MENU_STATUS_CHARACTER_SPECIFIC", paramAfter.specific, paramBefore.specific);
		// Each record shows two stats, so an odd count is padded with a null second entry. For
		// example, 5 changed stats become 6 entries and therefore 3 records.
		if (list.Count % 2 != 0)
		{
			list.Add(null);
		}
		ItemSynthContentRecordResultParameter.ParamData[] paramArray = list.ToArray();
		for (int i = 0; i < paramArray.Length; i += 2)
		{
			// A fresh clone of the template row is made for each pair, and the pair is passed in
			// before the row is added to the list.
			ItemSynthContentRecordResultParameter record = MenuUtility.Clone<ItemSynthContentRecordResultParameter>(null, recordPrameterSource.gameObject);
			record.Init(paramArray[i], paramArray[i + 1]);
			recordList.AddRecord(record.gameObject);
		}
		// Scrolls the list back to its start after it has been filled.
		recordList.ReqScrollMin(0f);
		_Log.W("ItemSynthContentDialogResultReinforce.SetEquipParameterReinforce() E");
	}

	/// <summary>
	/// Builds stat rows for an ability from its battle parameters at the old and new levels. The
	/// ability's category decides which rows can appear, and the rows are then paired into records
	/// just as for equipment.
	/// </summary>
	private void SetAbilityParameterReinforce(AbilityData data, int levelNowBefore, int levelNowAfter, int levelMaxBefore, int levelMaxAfter)
	{
		_Log.W("ItemSynthContentDialogResultReinforce.SetAbilityParameterReinforce() S");
		List<ItemSynthContentRecordResultParameter.ParamData> list = new List<ItemSynthContentRecordResultParameter.ParamData>();
		bool isDataNull = data == null;
		// Physical attacks add the shock, penetration, cut and accuracy rows. Heal and Auto add
		// intensity. Buff, Debuff and Heal add duration.
		bool isPhysical = data.category_id == AbilityCategory.PhysicalAttack;
		bool hasIntensity = data.category_id == AbilityCategory.Heal || data.category_id == AbilityCategory.Auto;
		bool hasTime = data.category_id == AbilityCategory.Buff || data.category_id == AbilityCategory.Debuff || data.category_id == AbilityCategory.Heal;
		bool isDebuff = data.category_id == AbilityCategory.Debuff;
		BattleParameterAbility paramBefore = BattleParameterAbility.Create(data, levelNowBefore);
		BattleParameterAbility paramAfter = BattleParameterAbility.Create(data, levelNowAfter);
		AddParamListInt(ref list, "レベル", levelNowAfter, levelNowBefore);
		AddParamListInt(ref list, "最大レベル", levelMaxAfter, levelMaxBefore);
		// When the bond panel is shown, only the level and maximum-level rows are listed. This
		// matches the 32-high list that Init sets up for that case.
		if (!isDispBondAbility)
		{
			AddParamListInt(ref list, "C_MENU_STATUS_ABILITY_COST", paramAfter.cost, paramBefore.cost);
			if (isDataNull)
			{
				AddParamListFloat(ref list, "C_MENU_STATUS_ABILITY_INFLUENCE_RADIUS", paramAfter.influence_radius, paramBefore.influence_radius);
			}
			if (isDataNull)
			{
				AddParamListTime(ref list, "C_MENU_STATUS_ABILITY_PREPARE_TIME", paramAfter.prepare_time, paramBefore.prepare_time);
			}
			AddParamListTime(ref list, "C_MENU_STATUS_ABILITY_COOLTIME", paramAfter.cooltime, paramBefore.cooltime);
			AddParamListInt(ref list, "C_MENU_STATUS_ABILITY_ATTACK", paramAfter.attack, paramBefore.attack);
			if (isPhysical)
			{
				AddParamListInt(ref list, "C_MENU_STATUS_ABILITY_SHOCK", paramAfter.shock, paramBefore.shock);
			}
			if (isPhysical)
			{
				AddParamListInt(ref list, "C_MENU_STATUS_ABILITY_PENETRATION", paramAfter.penetration, paramBefore.penetration);
			}
			if (isPhysical)
			{
				AddParamListInt(ref list, "C_MENU_STATUS_ABILITY_CUT", paramAfter.cut, paramBefore.cut);
			}
			if (isPhysical)
			{
				AddParamListInt(ref list, "C_MENU_STATUS_ABILITY_ACCURACY", paramAfter.accuracy, paramBefore.accuracy);
			}
			if (isDataNull)
			{
				AddParamListFloat(ref list, "C_MENU_STATUS_ABILITY_ATTACK_DISTANCE", paramAfter.attack_max_distance, paramBefore.attack_max_distance);
			}
			AddParamListRate(ref list, "C_MENU_STATUS_ABILITY_CRITICAL_RATE", paramAfter.critical_rate, paramBefore.critical_rate);
			AddParamListInt(ref list, "C_MENU_STATUS_ABILITY_MAGIC_ATTACK", paramAfter.magic_attack, paramBefore.magic_attack);
			// For a debuff of the matching element, that element's value is shown as a
			// success-rate percentage in place of its usual row. For example, a fire debuff shows
			// fire with a % sign and lists the other elements as plain numbers.
			if (isDebuff && data.element_type == AbilityElement.Fire)
			{
				AddParamListRate(ref list, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", paramAfter.fire, paramBefore.fire);
			}
			else
			{
				AddParamListInt(ref list, "C_MENU_STATUS_ABILITY_FIRE", paramAfter.fire, paramBefore.fire);
			}
			if (isDebuff && data.element_type == AbilityElement.Ice)
			{
				AddParamListRate(ref list, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", paramAfter.ice, paramBefore.ice);
			}
			else
			{
				AddParamListInt(ref list, "C_MENU_STATUS_ABILITY_ICE", paramAfter.ice, paramBefore.ice);
			}
			if (isDebuff && data.element_type == AbilityElement.Thunder)
			{
				AddParamListRate(ref list, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", paramAfter.thunder, paramBefore.thunder);
			}
			else
			{
				AddParamListInt(ref list, "C_MENU_STATUS_ABILITY_THUNDER", paramAfter.thunder, paramBefore.thunder);
			}
			if (isDebuff && data.element_type == AbilityElement.Wind)
			{
				AddParamListRate(ref list, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", paramAfter.wind, paramBefore.wind);
			}
			else
			{
				AddParamListInt(ref list, "C_MENU_STATUS_ABILITY_WIND", paramAfter.wind, paramBefore.wind);
			}
			if (isDebuff && data.element_type == AbilityElement.Light)
			{
				AddParamListRate(ref list, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", paramAfter.light, paramBefore.light);
			}
			else
			{
				AddParamListInt(ref list, "C_MENU_STATUS_ABILITY_LIGHT", paramAfter.light, paramBefore.light);
			}
			if (isDebuff && data.element_type == AbilityElement.Dark)
			{
				AddParamListRate(ref list, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", paramAfter.dark, paramBefore.dark);
			}
			else
			{
				AddParamListInt(ref list, "C_MENU_STATUS_ABILITY_DARK", paramAfter.dark, paramBefore.dark);
			}
			// Cut, penetration and shock add a row here only as the success rate of a matching
			// debuff. Otherwise the physical rows above cover them.
			if (isDebuff && data.element_type == AbilityElement.Cut)
			{
				AddParamListRate(ref list, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", paramAfter.cut, paramBefore.cut);
			}
			if (isDebuff && data.element_type == AbilityElement.Penetration)
			{
				AddParamListRate(ref list, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", paramAfter.penetration, paramBefore.penetration);
			}
			if (isDebuff && data.element_type == AbilityElement.Shock)
			{
				AddParamListRate(ref list, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", paramAfter.shock, paramBefore.shock);
			}
			if (hasIntensity)
			{
				AddParamListInt(ref list, "C_MENU_STATUS_ABILITY_INTENSITY", paramAfter.intensity, paramBefore.intensity);
			}
			if (hasTime)
			{
				AddParamListTime(ref list, "C_MENU_STATUS_ABILITY_TIME", paramAfter.time, paramBefore.time);
			}
			if (isDataNull)
			{
				AddParamListRate(ref list, "C_MENU_STATUS_ABILITY_INCIDENCE", paramAfter.incidence * 100f, paramBefore.incidence * 100f);
			}
		}
		// Same pairing as for equipment: an odd count is padded with null, and one cloned record
		// is made per two entries.
		if (list.Count % 2 != 0)
		{
			list.Add(null);
		}
		ItemSynthContentRecordResultParameter.ParamData[] paramArray = list.ToArray();
		for (int i = 0; i < paramArray.Length; i += 2)
		{
			ItemSynthContentRecordResultParameter record = MenuUtility.Clone<ItemSynthContentRecordResultParameter>(null, recordPrameterSource.gameObject);
			record.Init(paramArray[i], paramArray[i + 1]);
			recordList.AddRecord(record.gameObject);
		}
		recordList.ReqScrollMin(0f);
		_Log.W("ItemSynthContentDialogResultReinforce.SetAbilityParameterReinforce() E");
	}

	/// <summary>
	/// The single-value overload passes int.MinValue to mean there is no previous value. The row
	/// then shows only the new value, and only if it is not zero.
	/// </summary>
	private void AddParamListInt(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, int valueNew)
	{
		AddParamListInt(ref paramList, statusName, valueNew, int.MinValue);
	}

	/// <summary>
	/// With a previous value, a row holding both values is added only when they differ. A real
	/// previous value of int.MinValue would be read as having none.
	/// </summary>
	private void AddParamListInt(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, int valueNew, int valuePre)
	{
		if (valuePre == int.MinValue)
		{
			if (valueNew != 0)
			{
				paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, string.Empty + valueNew));
			}
		}
		else if (valueNew != valuePre)
		{
			paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, string.Empty + valuePre, string.Empty + valueNew));
		}
	}

	private void AddParamListFloat(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, float valueNew)
	{
		AddParamListFloat(ref paramList, statusName, valueNew, float.MinValue);
	}

	/// <summary>
	/// Same rules as the int version, using float.MinValue as the marker for no previous value.
	/// Values are written with two decimals, so 1.5 appears as "1.50".
	/// </summary>
	private void AddParamListFloat(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, float valueNew, float valuePre)
	{
		if (valuePre == float.MinValue)
		{
			if (valueNew != 0f)
			{
				string valueText = valueNew.ToString("F2");
				paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, valueText));
			}
		}
		else if (valueNew != valuePre)
		{
			string newText = valueNew.ToString("F2");
			string preText = valuePre.ToString("F2");
			paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, preText, newText));
		}
	}

	private void AddParamListRate(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, float valueNew)
	{
		AddParamListRate(ref paramList, statusName, valueNew, float.MinValue);
	}

	/// <summary>
	/// Same as the float version, with a % sign added to each value. The caller decides any scaling
	/// by 100.
	/// </summary>
	private void AddParamListRate(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, float valueNew, float valuePre)
	{
		if (valuePre == float.MinValue)
		{
			if (valueNew != 0f)
			{
				string valueText = valueNew.ToString("F2");
				paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, valueText + "%"));
			}
		}
		else if (valueNew != valuePre)
		{
			string newText = valueNew.ToString("F2");
			string preText = valuePre.ToString("F2");
			paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, preText + "%", newText + "%"));
		}
	}

	private void AddParamListTime(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, float valueNew)
	{
		AddParamListTime(ref paramList, statusName, valueNew, float.MinValue);
	}

	/// <summary>
	/// Values are compared before scaling, then each is divided by the game constant
	/// BATTLE_SPEED_NORMAL, which is read again on every call. For example, 90 with a constant of
	/// 60 appears as "1.50".
	/// </summary>
	private void AddParamListTime(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, float valueNew, float valuePre)
	{
		float battleSpeed = Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_SPEED_NORMAL").FloatValue;
		if (valuePre == float.MinValue)
		{
			if (valueNew != 0f)
			{
				valueNew /= battleSpeed;
				string valueText = valueNew.ToString("F2");
				paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, valueText));
			}
		}
		else if (valueNew != valuePre)
		{
			valueNew /= battleSpeed;
			valuePre /= battleSpeed;
			string newText = valueNew.ToString("F2");
			string preText = valuePre.ToString("F2");
			paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, preText, newText));
		}
	}

	/// <summary>
	/// Runs the full result sequence. First the class-point plate runs with input locked for one
	/// second. Then the gauge fills frame by frame until expAfter or until skip is pressed. After
	/// that come the limit-break display if the cap rose, then either RunBondUp or RunAddPoint, and
	/// finally OK is enabled.
	/// </summary>
	internal IEnumerator RunLevelUp()
	{
		_Log.W("ItemSynthContentDialogResultReinforce.RunLevelUp() S");
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		content.SetControl(false);
		cpGetPlate.enabled = true;
		yield return new UnityEngine.WaitForSeconds(1f);
		isLevelUpSkip = false;
		buttonSkip.gameObject.SetActive(value: true);
		content.SetControl(true);
		// Each frame adds about a thirtieth of the experience needed for the next level, with a
		// minimum of 1. For example, 100 needed gives 3 per frame, so that level fills in about 34
		// frames.
		int expAdd = MenuUtility.GetOwnedItemNeedNextLvExp(ownedItemData, levelNowBefore) / 30;
		if (expAdd <= 0)
		{
			expAdd = 1;
		}
		int dispLevel = 0;
		int dispLevelPre = 0;
		int exp = expBefore;
		// A skip can stop the loop early, and the step can overshoot, so the extra call afterwards
		// always lands the gauge exactly on expAfter.
		while (exp < expAfter && !isLevelUpSkip)
		{
			DispExpAdd(exp, ref dispLevel, ref dispLevelPre, ref expAdd);
			yield return 0;
			exp += expAdd;
		}
		DispExpAdd(expAfter, ref dispLevel, ref dispLevelPre, ref expAdd);
		yield return 0;
		buttonSkip.gameObject.SetActive(value: false);
		content.RetControl();
		yield return new UnityEngine.WaitForSeconds(0.5f);
		if (isLimitBreak)
		{
			// The name label held the pre-reinforce name passed to Init. It now shows the item's
			// current name, and the level label jumps straight to the after values.
			labelName.text = ownedItemData.Name;
			string strColNow = string.Empty;
			string strColMax = string.Empty;
			if (levelNowAfter > levelNowBefore)
			{
				strColNow = MenuUtility.TextColorLightYellow;
			}
			if (levelMaxAfter > levelMaxBefore)
			{
				strColMax = MenuUtility.TextColorLightYellow;
			}
			labelLv.text = MenuUtility.GetLevelString(levelNowAfter, strColNow, levelMaxAfter, MenuUtility.GetItemMaxMaxLv(ownedItemData.itemData), strColMax);
			groupLimitBreakU.SetActive(value: true);
			playTweenLimitBreakD.gameObject.SetActive(value: true);
			playTweenLimitBreakD.resetOnPlay = true;
			playTweenLimitBreakD.Play(true);
			SoundUtility.PlaySE("SYSTEM_KIZUNA_LIMITBREAK");
			yield return new UnityEngine.WaitForSeconds(1.5f);
		}
		// Exactly one follow-up runs: the bond animation for a bond ability shown by Init, or
		// otherwise the job level-up check.
		if (isDispBondAbility)
		{
			yield return StartCoroutine(RunBondUp());
		}
		else
		{
			yield return StartCoroutine(RunAddPoint());
		}
		MenuUtility.ButtonSpriteEnable(spriteButtonOk, enable: true);
		content.RetControl();
		_Log.W("ItemSynthContentDialogResultReinforce.RunLevelUp() E");
	}

	/// <summary>
	/// Updates the gauge for one frame and detects a level-up by comparing the returned level with
	/// the one from the previous frame. Because dispLevelPre starts at 0, the first call never
	/// plays the level-up effect.
	/// </summary>
	private void DispExpAdd(int exp, ref int dispLevel, ref int dispLevelPre, ref int expAdd)
	{
		dispLevel = SetRestExpGauge(exp);
		SoundUtility.PlaySE("MENU_NUMBER_APPEAR");
		if (dispLevelPre > 0 && dispLevel > dispLevelPre)
		{
			playTweenLevelUp.gameObject.SetActive(value: true);
			playTweenLevelUp.resetOnPlay = true;
			playTweenLevelUp.Play(true);
			SoundUtility.PlaySE("SYSTEM_RESULT_CLASS_UP");
			// After a level-up, the step is recalculated from the new level's requirement so the
			// next level also fills in about 30 frames.
			expAdd = MenuUtility.GetOwnedItemNeedNextLvExp(ownedItemData, dispLevel) / 30;
			if (expAdd <= 0)
			{
				expAdd = 1;
			}
		}
		dispLevelPre = dispLevel;
	}

	/// <summary>
	/// Plays the bond-gain animation and sound only when numberBondUp is above zero, waiting 0.3 s
	/// before the sound and 3 s after it. It then starts the base class's bond plate with Run and
	/// waits each frame until IsRunEnd reports the end.
	/// </summary>
	private IEnumerator RunBondUp()
	{
		_Log.W("ItemSynthContentDialogResultReinforce.RunBondUp() S");
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		content.SetControl(false);
		if (numberBondUp.Value > 0)
		{
			groupBondUpAnimation.SetActive(value: true);
			UITweener[] tweens = groupBondUpAnimation.GetComponents<UITweener>();
			foreach (UITweener tweener in tweens)
			{
				tweener.Reset();
				tweener.Play();
			}
			yield return new UnityEngine.WaitForSeconds(0.3f);
			SoundUtility.PlaySE("SYSTEM_KIZUNA_VALUE_UP");
			yield return new UnityEngine.WaitForSeconds(3f);
		}
		Run();
		while (!IsRunEnd())
		{
			yield return 0;
		}
		_Log.W("ItemSynthContentDialogResultReinforce.RunBondUp() E");
		content.RetControl();
	}

	/// <summary>
	/// Opens the job level-up dialog only when the job level rose. It waits each frame while that
	/// dialog is running, then removes it from ContentManager and destroys it.
	/// </summary>
	private IEnumerator RunAddPoint()
	{
		_Log.W("ItemSynthContentDialogResultReinforce.RunAddPoint() S");
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		content.SetControl(false);
		_Log.W("  beforeUserLv:" + userLvBefore);
		_Log.W("   beforeJobLv:" + jobLevelBefore);
		_Log.W("    afterJobLv:" + jobLevelAfter);
		if (jobLevelAfter > jobLevelBefore)
		{
			LevelupDialogAdditionalContent dialog = LevelupDialogAdditionalContent.Create(base.gameObject);
			dialog.ReqJobLevelupDialog(userLvBefore, jobLevelBefore, jobLevelAfter);
			ContentManager.AddContent(dialog.gameObject);
			dialog.transform.localPosition = UnityEngine.Vector3.zero;
			dialog.transform.localScale = UnityEngine.Vector3.one;
			while (dialog.IsRunning())
			{
				yield return 0;
			}
			ContentManager.RemoveContent(dialog.gameObject);
			MenuUtility.Destroy(dialog.gameObject);
		}
		content.RetControl();
		_Log.W("ItemSynthContentDialogResultReinforce.RunAddPoint() E");
	}

	/// <summary>
	/// Locks input and starts the hide tween, then returns control once the tween reports that
	/// hiding has finished.
	/// </summary>
	private IEnumerator OnClickButtonOk()
	{
		_Log.W("ItemSynthContentDialogResultReinforce.OnClickButtonOk() S");
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		content.SetControl(false);
		ReqDispOut();
		while (!IsDispOutEnd())
		{
			yield return 0;
		}
		content.RetControl();
		_Log.W("ItemSynthContentDialogResultReinforce.OnClickButtonOk() E");
	}

	/// <summary>
	/// Only sets the flag. The gauge loop in RunLevelUp stops at its next check and jumps to the
	/// final experience value.
	/// </summary>
	private void OnClickButtonSkip()
	{
		_Log.W("ItemSynthContentDialogResultReinforce.OnClickButtonSkip() S");
		isLevelUpSkip = true;
		_Log.W("ItemSynthContentDialogResultReinforce.OnClickButtonSkip() E");
	}
}
