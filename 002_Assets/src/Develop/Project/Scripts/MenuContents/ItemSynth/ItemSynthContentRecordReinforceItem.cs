/*
 * Drives one row of the item reinforce list, showing either the item being strengthened (a base
 * record) or a candidate material. Init reads the level, level cap and cost from the owned data
 * and draws the rarity panel and frames. It then hands the rest of the layout to RenewDispBase or
 * RenewDispMaterial, according to the record type. The owner calls RenewDispBase again whenever
 * the material selection changes. That call totals the material experience, the experience still
 * needed for the next level, both gauge fills, the rise in level cap from limit breaks and the
 * forecast level, and it leaves sumExp and sumGil for the caller. SetWH resizes the row and moves
 * its parts to match the chosen height.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SMVorbis = SoundBankMasterUtility.Vorbis;
using TreasureCategory = DataMaster.Treasure.TreasureCategory;

//テスト
using TipsDisplayType = MenuContentTips.DisplayType;

/*===============================================================================================*/
[System.Serializable]
internal sealed class ItemSynthContentRecordReinforceItem : MenuRecordItemBase
{
	/// <summary>
	/// The groups below are switched on and off with SetActive by Init and the RenewDisp methods,
	/// depending on the record type.
	/// </summary>
	[SerializeField] private GameObject		groupRoot;
	[SerializeField] private GameObject		groupItemIcon;
	[SerializeField] private GameObject		groupSelectNum;

	[SerializeField] private UILabel		labelSelectNum;
	[SerializeField] private UILabel		labelLevel;
	[SerializeField] private UISprite		spriteRarity;
	[SerializeField] private UISprite		spriteFrameTopLeft;
	[SerializeField] private UISprite		spriteFrameBottomRight;

	[SerializeField] private GameObject		groupItemName;
	[SerializeField] private UISprite		spriteItemNameBase;

	/// <summary>
	/// Shown only when the selected materials would raise the maximum level; see isDispLimitBreak.
	/// </summary>
	[SerializeField] private GameObject		groupLimitBreak;

	[SerializeField] private GameObject		groupGauge;
	/// <summary>
	/// Two fill sprites drawn over each other: the experience already earned toward the next level,
	/// and that amount plus the selected materials.
	/// </summary>
	[SerializeField] private UISprite		spriteGaugeExpNow;
	[SerializeField] private UISprite		spriteGaugeExpForecast;
	[SerializeField] private UILabel		labelRest;
	[SerializeField] private UILabel		labelRestExpValue;

	/// <summary>
	/// Before and after levels, shown only for a BaseSelected record.
	/// </summary>
	[SerializeField] private GameObject		groupLevelBeforeAfter;
	[SerializeField] private UILabel		labelLevelUpBefore;
	[SerializeField] private UILabel		labelLevelUpArrow;
	[SerializeField] private UILabel		labelLevelUpAfter;
	/// <summary>強化後の予想レベル</summary>
	internal UILabel LabelForecastLevel { get { return labelLevelUpAfter; } }

	/// <summary>
	/// Total material experience, shown only for a BaseSelected record.
	/// </summary>
	[SerializeField] private GameObject		groupSumExp;
	[SerializeField] private UILabel		labelSumExp;
	[SerializeField] private UILabel		labelSumExpValue;

	/// <summary>
	/// Moved left, with its number moved right, when the added level count has two digits.
	/// </summary>
	[SerializeField] private GameObject		groupLimitBreadAddMaxLv;
	[SerializeField] private MenuNumberSprite numberLimitBreakAddMaxLv;

	[SerializeField] private UILabel		labelExp;
	[SerializeField] private UILabel		labelExpValue;

	[SerializeField] private GameObject		groupButtonDetail;

	[SerializeField] private GameObject		groupBaseItem;
	[SerializeField] private GameObject		groupMaterialItem;

	/// <summary>
	/// Overlay sized together with spriteBase in SetWH and hidden at the end of Init.
	/// </summary>
	[SerializeField] private UISprite		spriteBaseMask;

	//=============================================================================================
	internal enum RecordType : int
	{
		/// <summary>
		/// Base, BaseSelected and BaseConfirm all count as a base in IsBase; only Material is laid
		/// out as a material row.
		/// </summary>
		Base,
		BaseSelected,
		BaseConfirm,

		Material,

		Max
	}
	/// <summary>
	/// Set by Init; almost every layout choice in RenewDispBase depends on it.
	/// </summary>
	internal  RecordType				recordType;

	/// <summary>
	/// The item's real rarity; dispRarityCategory is what gets drawn, and it is forced to Common
	/// for consumables.
	/// </summary>
	internal  RarityCategory			rarityCategory = RarityCategory.Common;
	private   RarityCategory			dispRarityCategory = RarityCategory.Common;

	internal  int						levelNow;
	internal  int						levelMax;
	/// <summary>
	/// Cost per material; RenewDispBase multiplies it by the material count to get sumGil.
	/// </summary>
	internal  int						reinforceCost = 0;

	/// <summary>
	/// Filled by RenewDispBase; forecastLevelAfter is updated only for a BaseSelected record.
	/// </summary>
	private	  int						forecastLevelAfter    = 0;
	private	  int						forecastLevelMax      = 0;

	/// <summary>
	/// Results of the last RenewDispBase call, read by the owner.
	/// </summary>
	internal  int						sumExp                = 0;
	internal  int						sumGil                = 0;
	private	  int						sumMaterialExp        = 0;

	/// <summary>
	/// Corner frame sprite names for each rarity above Common; Common rows hide these frames.
	/// </summary>
	private   readonly string			SPRITE_NAME_FRAME_TOP_LEFT_UNCOMMON    = "uiRarityBaseCornerUnCommonRBottom";		// 右下まで(黒)
	private   readonly string			SPRITE_NAME_FRAME_BOTTOM_RIGHT_UNCOMMON= "uiRarityBaseCornerUnCommonLTop";			// 左上まで
	private   readonly string			SPRITE_NAME_FRAME_TOP_LEFT_RARE        = "uiRarityBaseCornerRareRBottom";			// 右下まで(黒)
	private   readonly string			SPRITE_NAME_FRAME_BOTTOM_RIGHT_RARE    = "uiRarityBaseCornerRareLTop";			// 左上まで
	private   readonly string			SPRITE_NAME_FRAME_TOP_LEFT_SRARE       = "uiRarityBaseCornerSrareRBottom";			// 右下まで(黒)
	private   readonly string			SPRITE_NAME_FRAME_BOTTOM_RIGHT_SRARE   = "uiRarityBaseCornerSrareLTop";			// 左上まで
	private   readonly string			SPRITE_NAME_FRAME_TOP_LEFT_SSRARE      = "uiRarityBaseCornerSSRareRBottom";		// 右下まで(黒)
	private   readonly string			SPRITE_NAME_FRAME_BOTTOM_RIGHT_SSRARE  = "uiRarityBaseCornerSSRareLTop";			// 左上まで

	/// <summary>
	/// Indexed by display rarity minus one, ordered from Common to SSRare.
	/// </summary>
	private   string[]					PanelSpriteNameBase = new string[]
	{
		"uiSynthWindowNameBaseCommon", "uiSynthWindowNameBaseUnCommon", "uiSynthWindowNameBaseRare", "uiSynthWindowNameBaseSRare", "uiSynthWindowNameBaseSSRare"
	};

	/// <summary>
	/// Every row is this wide; SetWH offsets the parts relative to the 136 default height, and
	/// material rows are 110 high.
	/// </summary>
	internal static readonly int		RecordWidth = 734;
	internal static readonly int		RecordHeightDefault = 136;
	internal static readonly int		RecordHeightBase    = RecordHeightDefault;
	internal static readonly int		RecordHeightBaseSelected = RecordHeightDefault;
	internal static readonly int		RecordHeightMaterial = 110;

	//=============================================================================================
	internal override string StrLvPerMax { get { return labelLevel.text; } }
	internal override int LevelNow { get { return levelNow; } }
	internal override int LevelMax { get { return levelMax; } }

	/// <summary>
	/// Before any RenewDispBase call both values are 0, so this reads true; after RenewDispBase,
	/// e.g. forecast 20 against a cap of 20 also gives true.
	/// </summary>
	internal bool IsForecastLevelMax		{ get { return forecastLevelAfter >= forecastLevelMax; } }
	internal UILabel LabelSumExp			{ get { return labelSumExp;  } }

	/// <summary>
	/// Any of the three base states makes a record a base, as opposed to a material.
	/// </summary>
	internal bool IsBase                 { get { return recordType == RecordType.Base || recordType == RecordType.BaseSelected || recordType == RecordType.BaseConfirm; } }
	internal bool IsBaseSelected         { get { return recordType == RecordType.BaseSelected; } }
	internal bool IsBaseConfirm          { get { return recordType == RecordType.BaseConfirm; } }

	private bool isDispLimitBreak = false;
	internal bool IsDispLimitBreak       { get { return isDispLimitBreak; } }

	//=============================================================================================
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="clickEventTarget"></param>
	/// <param name="ownedData"></param>
	/// <param name="recordType"></param>
	internal void Init(GameObject clickEventTarget, OwnedItemData ownedData, RecordType recordType)
	{
		// Overload that always asks the base class to set the item icon.
		Init(clickEventTarget, ownedData, recordType, true);
	}
	/// <summary>
	/// base.Init runs first, because everything below reads this.itemData and itemIcon.
	/// </summary>
	internal void Init(GameObject clickEventTarget, OwnedItemData ownedData, RecordType recordType, bool reqItemIconSet)
	{
		//基底初期化
		base.Init(ownedData, clickEventTarget, reqItemIconSet);

		this.recordType = recordType;
		// Only equipment and abilities have levels, so only they show the level label.
		bool IsEquipItem    = MenuUtility.IsItemEquip(this.itemData);
		bool IsAbilityItem  = MenuUtility.IsItemAbility(this.itemData);
		bool IsConsumable   = MenuUtility.IsItemConsumable(this.itemData);
		bool IsLevelItem    = (IsEquipItem || IsAbilityItem);

		rarityCategory      = MenuUtility.GetRarityCategory(this.itemData);
		dispRarityCategory  = rarityCategory;
		// Consumables are drawn as Common, and further down their rarity mark is hidden.
		if (IsConsumable) {
			dispRarityCategory = RarityCategory.Common;
		}

		RenewItemNum();

		//基本情報取得
		levelNow     = MenuUtility.GetOwnedItemLevel(ownedData);
		levelMax     = MenuUtility.GetOwnedItemLevelMax(ownedData);
		// Level, level cap and cost are cached here because RenewDispBase and the overridden level
		// properties reuse them.
		reinforceCost= MenuUtility.GetReinforceCost(ownedData);

		//装備アイテムの場合は装備中かどうか取得
		itemIcon.ReqSet(this.itemData);
		itemIcon.RenewDispFrame(true);
		// Shows the in-use mark on the icon when the item is currently in use.
		bool IsEquip = GameManager.CheckItemInUse(ownedData);
		itemIcon.RenewDispMarkEquip(IsEquip);

		// The selection number badge stays hidden until SetMaterialSelectNum gets a value from 1
		// to 10.
		groupSelectNum.SetActive(false);

		//名前セット
		labelName.text = (ownedData).Name;

		//----------------
		//表示値セット

		//レアリティマーク(-> Common, Unocommon,...)
		int rarityIdx = (int)dispRarityCategory - 1;
		// The category value minus one picks the name base sprite from PanelSpriteNameBase.
		MenuUtility.ChangeSpriteTexture(spriteItemNameBase, PanelSpriteNameBase[rarityIdx]);
		MenuUtility.ChangeSpriteTexture(spriteRarity, MenuUtility.GetRarityTextureName(dispRarityCategory));
		spriteRarity.gameObject.SetActive(!IsConsumable);

		//レアリティ枠
		float scaleXy = 1f;
		// Only SSRare uses its own panel sprite; every other rarity shares the plain one.
		string panelSpriteName = "uiPanelBase";
		if (dispRarityCategory == RarityCategory.SuperSuperRare) {
			panelSpriteName = "uiPanelBaseSSRare";
		}
		MenuUtility.ChangeSpriteTexture(spriteBase, panelSpriteName);
		// Defaults before the switch: top-left frame on and bottom-right off. The Common case also
		// turns the top-left frame off and sets scaleXy to 0.
		spriteFrameTopLeft.enabled     = true;
		spriteFrameBottomRight.enabled = false;

		switch (dispRarityCategory) {
		case RarityCategory.Common:
			spriteBase.color = MenuUtility.PanelColorCommon;
			spriteFrameTopLeft.enabled = false;
			scaleXy = 0f;
			break;
		case RarityCategory.Uncommon:
			spriteBase.color = MenuUtility.PanelColorUncommon;
			MenuUtility.ChangeSpriteTexture(spriteFrameTopLeft, SPRITE_NAME_FRAME_TOP_LEFT_UNCOMMON);
			MenuUtility.ChangeSpriteTexture(spriteFrameBottomRight, SPRITE_NAME_FRAME_BOTTOM_RIGHT_UNCOMMON);
			break;
		case RarityCategory.Rare:
			spriteBase.color = MenuUtility.PanelColorRare;
			MenuUtility.ChangeSpriteTexture(spriteFrameTopLeft, SPRITE_NAME_FRAME_TOP_LEFT_RARE);
			MenuUtility.ChangeSpriteTexture(spriteFrameBottomRight, SPRITE_NAME_FRAME_BOTTOM_RIGHT_RARE);
			break;
		case RarityCategory.SuperRare:
			spriteBase.color = MenuUtility.PanelColorSRare;
			MenuUtility.ChangeSpriteTexture(spriteFrameTopLeft, SPRITE_NAME_FRAME_TOP_LEFT_SRARE);
			MenuUtility.ChangeSpriteTexture(spriteFrameBottomRight, SPRITE_NAME_FRAME_BOTTOM_RIGHT_SRARE);
			break;
		case RarityCategory.SuperSuperRare:
			spriteBase.color = MenuUtility.PanelColorSSRare;
			MenuUtility.ChangeSpriteTexture(spriteFrameTopLeft, SPRITE_NAME_FRAME_TOP_LEFT_SSRARE);
			MenuUtility.ChangeSpriteTexture(spriteFrameBottomRight, SPRITE_NAME_FRAME_BOTTOM_RIGHT_SSRARE);
			break;
		}
		// The scale is 1 for rarities above Common and 0 for Common, which collapses the
		// bottom-right frame.
		MenuUtility.SetLocalScaleXY(spriteFrameBottomRight.gameObject, scaleXy, scaleXy);

		//レベル(Equipのみ)
		if (IsLevelItem) {
			// The level string also receives the item's absolute cap from GetItemMaxMaxLv, next to
			// the current cap.
			labelLevel.text = MenuUtility.GetLevelString(levelNow, levelMax, MenuUtility.GetItemMaxMaxLv(this.itemData));
		} else {
			labelLevel.text = string.Empty;
			labelLevel.gameObject.SetActive(false);
		}

		//Exp:
		labelExp.text = MenuUtility.GetText("C_MENU_ITEMREINFORCE_RECORD_EXP");
		labelRest.text = MenuUtility.GetText("C_MENU_ITEMREINFORCE_REST");

		//Lv1 -> Lv16
		labelLevelUpArrow.text = MenuUtility.GetText("C_MENU_GUILD_COMMON_ARROW");

		//Sum Exp:
		labelSumExp.text = MenuUtility.GetText("C_MENU_ITEMREINFORCE_SUM_EXP") + ":";

		//----------------
		//合成素材/合成先　表示切替
		if (IsBase) {
			//合成先
			RenewDispBase(null);
		} else {
			//合成素材
			RenewDispMaterial(null);
		}
		// The group switching follows the RenewDisp call; each branch fills only the labels of its
		// own group.
		groupBaseItem.SetActive(IsBase);
		groupMaterialItem.SetActive(!IsBase);

		// A new record starts without the mask; the owner turns it on through SetMask.
		SetMask(false);
	}

	/// <summary>
	/// Shows or hides the overlay that SetWH sizes to cover the whole row.
	/// </summary>
	internal void SetMask(bool isMask)
	{
		spriteBaseMask.gameObject.SetActive(isMask);
	}

	//=============================================================================================
	//合成先の表示更新
	//	※合成素材一覧が変化した時に呼ぶ
	internal void RenewDispBase(List<ItemSynthContentRecordReinforceItem> listRecordMaterial)
	{
		// Overload that always does a full redraw.
		RenewDispBase(listRecordMaterial, true);
	}
	/// <summary>
	/// With isRenewDisp false it only recalculates: sumExp, sumGil, the forecast values and the
	/// rest label are updated, while size, gauges, positions and visibility stay as they were.
	/// </summary>
	internal void RenewDispBase(List<ItemSynthContentRecordReinforceItem> listRecordMaterial, bool isRenewDisp)
	{
		OwnedReinforceItemData baseOwned = this.ownedData as OwnedReinforceItemData;
		// A null list is treated as no materials, so the sums are 0 and both gauges show the same
		// fill.
		if (listRecordMaterial == null) {
			listRecordMaterial = new List<ItemSynthContentRecordReinforceItem>();
		}

		// レコードのサイズと位置
		if (isRenewDisp) {
			// Both branches give the 136 default height, so every base state has the same size.
			int baseWidth = RecordWidth;
			int baseHeight = RecordHeightBase;
			if (IsBaseSelected) {
				baseHeight = RecordHeightBaseSelected;
			}
			SetWH(baseWidth, baseHeight);

			// 枠を表示しない
			spriteBase.gameObject.SetActive(!IsBaseConfirm);
		}
		
		//合成素材でいくらExpを得られるかを計算
		sumMaterialExp = 0;
		// Null records and records whose owned data is not reinforce data are skipped. Exp is
		// computed against this base item, so one material can be worth different amounts to
		// different bases.
		foreach (ItemSynthContentRecordReinforceItem r in listRecordMaterial) {
			if (r == null) { continue; }
			OwnedReinforceItemData ownedMaterial = r.ownedData as OwnedReinforceItemData;
			if (ownedMaterial == null) { continue; }
			sumMaterialExp += ownedMaterial.ReinforceExp(this.itemData);
		}
		
		//強化グループ取得
		int reinforceGroupId = 0;
		// The bond check comes before the plain ability check, so an item that passes both uses
		// the SummonedNpcDatabase tables.
		bool IsEquip      = MenuUtility.IsItemEquip(this.itemData);
		bool IsAbility    = MenuUtility.IsItemAbility(this.itemData);
		bool IsAbilityBond= MenuUtility.IsItemAbilityBond(this.itemData);
		if (IsEquip) {
			reinforceGroupId = this.itemData.equippableItemData.reinforcement_group_id;
		} else if (IsAbilityBond) {
			reinforceGroupId = this.itemData.abilityData.reinforcement_group_id;
		} else if (IsAbility) {
			reinforceGroupId = this.itemData.abilityData.reinforcement_group_id;
		}
		//現在の規定値を取得する
		int nowLevelExp = 0;
		// nowLevelExp is the total exp minus the exp needed to reach the current level, i.e. the
		// progress within the current level; a negative result is clamped to 0 below.
		if (IsEquip) {
			ReinforceEquippableItemData equipData;
			equipData = ReinforceEquippableItemDatabase.Get(reinforceGroupId, levelNow);
			nowLevelExp = baseOwned.exp - equipData.require_exp;
		} 
		else if (IsAbilityBond) {
			SummonedNpcData npcData;
			npcData = SummonedNpcDatabase.Get(reinforceGroupId, levelNow);
			nowLevelExp = baseOwned.exp - npcData.require_exp;
		} 
		else if (IsAbility) {
			ReinforceAbilityData abilityData;
			abilityData = ReinforceAbilityDatabase.Get(reinforceGroupId, levelNow);
			nowLevelExp = baseOwned.exp - abilityData.require_exp;
		}
		if (nowLevelExp < 0) {
			nowLevelExp = 0;
		}
	
		//次のレベルになるためになにが必要か算出(-> Equipのみ)
		int nextLevelExp = MenuUtility.GetOwnedItemNeedNextLvExp(ownedData, levelNow);

		//あと何EXPで次のレベルになるか
		int restNextLevelExp = nextLevelExp - nowLevelExp - sumMaterialExp;
		// Example: the next level needs 100, the item has 40 within its level and the materials
		// give 30, so the rest is 30. It is clamped to between 0 and 999999.
		if (restNextLevelExp < 0)	restNextLevelExp		= 0;
		if (restNextLevelExp > 999999)	restNextLevelExp	= 999999;
		labelRestExpValue.text = string.Empty + restNextLevelExp;

		if (isRenewDisp) {
			//ゲージ
			float gaugeRate = 0f;
			// Example: 40 out of 100 fills the current gauge to 0.4. A zero requirement leaves the
			// fill at 0 instead of dividing by zero.
			if (nextLevelExp > 0) {
				gaugeRate = (float)nowLevelExp / (float)nextLevelExp;
			}
			gaugeRate = Mathf.Clamp01(gaugeRate);
			spriteGaugeExpNow.fillAmount = gaugeRate;

			gaugeRate = 0f;
			if (nextLevelExp > 0) {
				// The forecast adds the material exp: (40 + 30) / 100 gives 0.7, and overflow past
				// the next level clamps to 1.
				int forecastExp = nowLevelExp + sumMaterialExp;
				gaugeRate = (float)forecastExp / (float)nextLevelExp;
			}
			gaugeRate = Mathf.Clamp01(gaugeRate);
			spriteGaugeExpForecast.fillAmount = gaugeRate;
			
			//Gauge
			float addGaugePosY = -10f;
			// Both branches use -10, so the gauge sits at the same height in every base state.
			if (IsBaseSelected) {
				addGaugePosY = -10f;
			}
			MenuUtility.SetLocalPositionY(groupGauge, addGaugePosY);
		}

		//リミットブレイクで上がる最大レベル
		forecastLevelMax = levelMax;

		// Stays 0 when no material breaks the limit, which hides groupLimitBreak.
		int limitBreakAddMaxLv = 0;
		int limitBreakCount = 0;
		// Each material adds its limit-break count from GetLimitBreakNum.
		foreach (ItemSynthContentRecordReinforceItem r in listRecordMaterial) {
			limitBreakCount += GetLimitBreakNum(r);
		}
		if (limitBreakCount > 0) {
			// Example: a base at limit_over 1 with a copy at limit_over 2 (counts 3) and a
			// catalyst (counts 1) reaches 5; with an item maximum of 4 it is clamped to 4.
			int limitOver = baseOwned.limit_over + limitBreakCount;
			int itemMaxLimitOver = this.itemData.commonItemData.MaxLimitOver;
			if (limitOver > itemMaxLimitOver) {
				limitOver = itemMaxLimitOver;
			}
			// The new cap is looked up for the clamped limit level, and the increase is its
			// difference from the current cap, floored at 0.
			if (IsEquip) {
				forecastLevelMax = ReinforceEquippableItemDatabase.GetMaxLevel(reinforceGroupId, limitOver);
				limitBreakAddMaxLv = forecastLevelMax - levelMax;
			} else if (IsAbilityBond) {
				forecastLevelMax = SummonedNpcDatabase.GetMaxLevel(reinforceGroupId, limitOver);
				limitBreakAddMaxLv = forecastLevelMax - levelMax;
			} else if (IsAbility) {
				forecastLevelMax = ReinforceAbilityDatabase.GetMaxLevel(reinforceGroupId, limitOver);
				limitBreakAddMaxLv = forecastLevelMax - levelMax;
			}
			if (limitBreakAddMaxLv < 0) {
				limitBreakAddMaxLv = 0;
			}

			if (isRenewDisp) {
				numberLimitBreakAddMaxLv.Value = limitBreakAddMaxLv;
				float labePosX = 5f;
				float numPosX = 68f;
				// Two-digit increases shift the label from 5 to -6 and the number from 68 to 90 to
				// make room.
				if (limitBreakAddMaxLv > 9) {
					labePosX -= 11f;
					numPosX += 22f;
				}
				MenuUtility.SetLocalPositionX(groupLimitBreadAddMaxLv, labePosX);
				MenuUtility.SetLocalPositionX(numberLimitBreakAddMaxLv.gameObject, numPosX);
			}
		}
		if (isRenewDisp) {
			// Updated only on full redraws; the position code at the end of this method reads it.
			isDispLimitBreak = limitBreakAddMaxLv > 0;
			groupLimitBreak.SetActive(isDispLimitBreak);
		}

		//レベルアップ前後
		if (IsBaseSelected) {
			//Lvアップ前
			if (isRenewDisp) {
				labelLevelUpBefore.text = "Lv" + levelNow;
			}

			//Lvアップ後
			this.forecastLevelAfter = levelNow;
			// The forecast level is looked up from the total exp plus the material exp, then
			// capped at forecastLevelMax, which already includes any limit-break raise.
			int forecastExp = baseOwned.exp + sumMaterialExp;
			if (IsEquip) {
				this.forecastLevelAfter = ReinforceEquippableItemDatabase.GetLevel(reinforceGroupId, forecastExp);
			} else if (IsAbilityBond) {
				this.forecastLevelAfter = SummonedNpcDatabase.GetLevel(reinforceGroupId, forecastExp);
			} else if (IsAbility) {
				this.forecastLevelAfter = ReinforceAbilityDatabase.GetLevel(reinforceGroupId, forecastExp);
			}
			if (this.forecastLevelAfter > this.forecastLevelMax) {
				this.forecastLevelAfter = this.forecastLevelMax;
			}
			if (isRenewDisp) {
				labelLevelUpAfter.text = "Lv" + this.forecastLevelAfter;
			}
		}
		if (isRenewDisp) {
			groupLevelBeforeAfter.SetActive(IsBaseSelected);
		}

		// The owner reads these after each call. Example: a cost of 100 with 3 materials gives
		// sumGil 300.
		sumExp = sumMaterialExp;
		sumGil = reinforceCost * listRecordMaterial.Count;
		
		//Sum Exp:
		if (isRenewDisp) {
			labelSumExpValue.text = string.Empty + sumMaterialExp;
			groupSumExp.SetActive(IsBaseSelected);

			// A selected base shows the before and after levels in place of the rarity mark.
			spriteRarity.gameObject.SetActive(!IsBaseSelected);
		}
		//詳細BTN
		bool isDispDetail = !IsBaseSelected && !IsBaseConfirm;
		// The detail button appears only for a plain Base record.
		if (isRenewDisp) {
			groupButtonDetail.SetActive(isDispDetail);
		}

		//レアリティ背景
		if (isRenewDisp) {
			// Frames need a rarity above Common and a non-confirm state; the bottom-right frame
			// also requires the detail button to be hidden.
			bool isDisp = !IsBaseConfirm && dispRarityCategory > RarityCategory.Common;
			spriteFrameTopLeft.enabled = isDisp;
			spriteFrameBottomRight.enabled = isDisp && !isDispDetail;
		}

		//位置
		if (isRenewDisp) {
			// A confirm record with a limit-break line moves its rarity mark to 280; without one,
			// the whole row shifts right by 60 instead.
			float posX = 0f;
			float rarityPosX = 160f;
			if (IsBaseConfirm) {
				if (isDispLimitBreak) {
					rarityPosX = 280f;
				} else {
					posX = 60;
				}
			}
			MenuUtility.SetLocalPositionX(groupRoot, posX);
			MenuUtility.SetLocalPositionX(spriteRarity.gameObject, rarityPosX);
		}
	}

	//ベースでない場合の表示更新
	internal void RenewDispMaterial(OwnedItemData baseOwnedItem)
	{
		// Material rows use the shorter 110 height, so SetWH shifts and shrinks their contents.
		SetWH(RecordWidth, RecordHeightMaterial);

		int addMaterialExp = 0;
		// Without a chosen base the exp shown is 0, because material exp depends on the base item.
		if (baseOwnedItem != null) {
			addMaterialExp = this.ownedData.ReinforceExp(baseOwnedItem.itemData);
		}
		labelExpValue.text = string.Empty + addMaterialExp;
		groupSumExp.SetActive(false);
		spriteRarity.gameObject.SetActive(true);
		groupButtonDetail.SetActive(true);

		// The bottom-right frame is always off for material rows.
		spriteFrameBottomRight.enabled = false;
	}

	/// <summary>
	/// Shows the order in which this material was picked.
	/// </summary>
	internal void SetMaterialSelectNum(int selectNum)
	{
		// Only 1 to 10 show the badge; 0 and anything out of range hide it.
		if (1 <= selectNum && selectNum <= 10) {
			string selectNumString = string.Empty + selectNum;
			if (selectNum < 10) {
				// Single digits are converted by ReplaceDoubleByteNumber and written back through
				// the ref argument; 10 keeps its plain digits.
				MenuUtility.ReplaceDoubleByteNumber(selectNumString, ref selectNumString);
			}
			this.labelSelectNum.text = selectNumString;
			// The width is narrowed from 35 to 28 for the two-character 10, and RenewWH then
			// resizes the label.
			int fontW = 35;
			if (selectNum >= 10) {
				fontW = 28;
			}
			this.labelSelectNum.FontW = fontW;
			this.labelSelectNum.RenewWH();
			this.groupSelectNum.SetActive(true);
		} else {
			this.groupSelectNum.SetActive(false);
		}
	}
	
	/// <summary>
	/// Returns how many limit-break steps one material gives this base.
	/// </summary>
	internal int GetLimitBreakNum(ItemSynthContentRecordReinforceItem recordMaterial)
	{
		int limitBreakNum = 0;
		OwnedItemData ownedMatarial = recordMaterial.ownedData;
		if (ownedMatarial != null) {
			// A catalyst always counts as one step.
			if (recordMaterial.IsReinforcementCatalyst) {
				limitBreakNum = 1;
			} else if (ownedMatarial.itemData.id == this.itemData.id) {
				OwnedReinforceItemData reinSelectItem = ownedMatarial as OwnedReinforceItemData;
				limitBreakNum = reinSelectItem.limit_over + 1;
			}
		}
		return limitBreakNum;
	}

	// レコードのサイズと位置
	internal void SetWH(int width, int height)
	{
		// Offsets are measured from the 136 default. For a height of 110 the difference is -26:
		// the root moves to -13, the icon moves to 13 and scales by 110/136, the rarity mark moves
		// to -19, the detail button to -9 and the bottom-right frame to -42.
		float heightExponent = height - RecordHeightDefault;
		float posY = heightExponent / 2f;
		MenuUtility.SetWH(spriteBase, width, height);
		MenuUtility.SetWH(spriteBaseMask, width, height);
		float topPosY = posY;
		MenuUtility.SetLocalPositionY(groupRoot, topPosY);
		float iconPosY = -posY;
		MenuUtility.SetLocalPositionY(groupItemIcon, iconPosY);
		float itenIconRate = (float)height / (float)RecordHeightDefault;
		MenuUtility.SetLocalScaleXY(itemIcon.gameObject, itenIconRate, itenIconRate);
		float raritySpritePosY = -45f - heightExponent;
		MenuUtility.SetLocalPositionY(spriteRarity.gameObject, raritySpritePosY);
		float detailPosX = 294f;
		float detailPosY = -35f - heightExponent;
		MenuUtility.SetLocalPositionXY(groupButtonDetail, detailPosX, detailPosY);
		float rarityFramePosY = -(RecordHeightDefault / 2f) - heightExponent;
		MenuUtility.SetLocalPositionY(spriteFrameBottomRight.gameObject, rarityFramePosY);
	}

	//イベント
	internal IEnumerator OnClick()
	{
		_Log.W("ItemSynthContentRecordReinforceItem.OnClick() S Name:" + this.ownedData.Name);
		// A selected base ignores clicks. Otherwise Unity's SendMessage calls
		// OnClickReinforceItemRecord on the target's components and passes this record.
		if (clickEventTarget != null && !IsBaseSelected) {
			clickEventTarget.SendMessage("OnClickReinforceItemRecord", this);
		}
		_Log.W("ItemSynthContentRecordReinforceItem.OnClick() E");
		yield break;
	}

	//詳細ダイアログ
	internal IEnumerator OnClickButtonDetail()
	{
		// Input is locked while the dialog opens, and control is returned once its display-in
		// finishes, not when it closes.
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		content.SetControl(false);

		MenuDialogItem dialogItem = MenuDialogItem.Create(content.panelRoot.gameObject);
		yield return StartCoroutine(dialogItem.RunInit(this, content, gameObject));
		// The dialog is initialised, then there is a 0.2 second pause before it is asked to slide
		// in.
		yield return new WaitForSeconds(0.2f);
		dialogItem.ReqDispIn();
		// Checks once per frame until the dialog reports that its display-in has finished.
		while (!dialogItem.IsDispInEnd()) {
			yield return 0;
		}
		content.RetControl();
	}
}
