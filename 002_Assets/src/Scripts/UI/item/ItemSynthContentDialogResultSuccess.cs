/*
 * Fills in and shows the result dialog after a successful item synthesis, for either a newly
 * generated item or a reinforced one. Init takes the item definition from an owned item or from
 * plain item data, fills the title, icon, name, level, rarity and description, asks for the class
 * point plate, and rebuilds the scrolling record list. Depending on the mode and on whether the
 * item is equipment or an ability, one of four Set*Parameter methods computes battle parameters.
 * The AddParamList* helpers turn each value worth showing into an entry, and entries are laid out
 * two per cloned record row. Every display request goes to one tween, and the OK button hides the
 * dialog before notifying the object passed to Init.
 */
#pragma warning disable 0219

using System;
using System.Collections.Generic;
using UnityEngine;

using SMS;
using RAIN.Core;
using RAIN.Action;
using RAIN.Entities;
using RAIN.Navigation;
using RAIN.Navigation.Graph;
using RAIN.Navigation.NavMesh;
using RAIN.Navigation.Waypoints;
using RAIN.Perception;
using RAIN.Perception.Sensors;
using RAIN.BehaviorTrees;
using RAIN.Events;
using RAIN.Memory;
using RAIN.Minds;
using RAIN.Path;

/// <summary>
/// Init must be called before the dialog is shown, because it fills every widget and builds the
/// record list that the OK handler and display methods rely on.
/// </summary>
[Serializable]
internal sealed class ItemSynthContentDialogResultSuccess : MonoBehaviour, IMenuDisp
{
    ///////////
    //定数定義
    ///////////
    internal enum DispMode
    {
        /// <summary>
        /// The numeric values of SuccessGenerate and SuccessReinforce index titleNameData, so their
        /// order must match that array.
        /// </summary>
        SuccessGenerate = 0,
        SuccessReinforce,

        /// <summary>
        /// Max has no title entry and only serves as the value of mode before Init runs.
        /// </summary>
        Max,
    }

    ///////////
    //field定義
    ///////////
    [SerializeField]
    private MenuTween tween;

    [SerializeField]
    private UISprite spriteTitle;
    [SerializeField]
    private ItemIconSetter itemIcon;
    [SerializeField]
    private UILabel labelName;
    [SerializeField]
    private UILabel labelLv;
    [SerializeField]
    private UISprite spriteLevelUpArrow;
    [SerializeField]
    private UISprite spriteRarity;
    [SerializeField]
    private UILabel labelDescription;

    /// <summary>
    /// Parent object for the record list, hidden by Init only when a generated item is neither
    /// equipment nor an ability.
    /// </summary>
    [SerializeField]
    private GameObject groupList;
    /// <summary>
    /// Row template that is cloned once per pair of parameter entries.
    /// </summary>
    [SerializeField]
    private ItemSynthContentRecordResultParameter recordPrameterSource;

    [SerializeField]
    private GameObject groupGetCp;

    /// <summary>
    /// Object that receives the OnClickButtonDetailDialogBack message when OK is pressed; it may be
    /// null, in which case the dialog only hides itself.
    /// </summary>
    private GameObject eventTarget;
    private DispMode mode = DispMode.Max;

    /// <summary>
    /// Rebuilt on every Init so rows from an earlier call never stay in the list.
    /// </summary>
    private RecordList recordList;

    /// <summary>
    /// Sprite names for the title, one per display mode in DispMode order; indexing it with Max
    /// would fall outside the array.
    /// </summary>
    private string[] titleNameData = {"uiSuccessSynthesis", "uiReinforcementSuccess"};

    /// <summary>
    /// Created on the first Init and reused by later calls.
    /// </summary>
    private CPGetPlate cpGetPlate;

    ///////////
    //関数定義
    ///////////

    /// <summary>
    /// セットアップ処理
    /// </summary>
    internal void Init(DispMode mode, OwnedItemData ownedItemData, int classPoint, GameObject eventTarget)
    {
        // Passes null item data so the private Init reads the definition from the owned item and
        // uses the owned item's level and name.
        Init(mode, ownedItemData, null, classPoint, eventTarget);
    }

    //アイテムデータから
    internal void Init(DispMode mode, ItemData itemData, int classPoint, GameObject eventTarget)
    {
        // With no owned item, the level shown is the item's initial level and the name comes from
        // the item data.
        Init(mode, null, itemData, classPoint, eventTarget);
    }

    /// <summary>
    /// Callers pass exactly one of ownedItemData or itemData; when itemData is null it is taken
    /// from ownedItemData, which must then be non-null.
    /// </summary>
    private void Init(DispMode mode, OwnedItemData ownedItemData, ItemData itemData, int classPoint, GameObject eventTarget)
    {
        if (itemData == null)
        {
            itemData = ownedItemData.itemData;
        }

        this.mode = mode;
        this.eventTarget = eventTarget;
        EquippableItemData equippableItemData = itemData.equippableItemData;
        AbilityData abilityData = itemData.abilityData;

        // itemCurrentLv is the level shown on the label. In reinforce mode it is also the starting
        // level that the parameter rows compare with the next level.
        int itemCurrentLv = 0;
        int itemMaxLv = MenuUtility.GetItemMaxLv(itemData);
        string description = string.Empty;

        // The description source has a fixed priority: equipment description first, then ability
        // description, then the common item description.
        if (equippableItemData != null)
        {
            description = equippableItemData.description;
        }
        else if (abilityData != null)
        {
            description = abilityData.description;
        }
        else
        {
            description = itemData.commonItemData.description;
        }

        if (ownedItemData != null)
        {
            itemCurrentLv = MenuUtility.GetOwnedItemLevel(ownedItemData);
        }
        else
        {
            itemCurrentLv = MenuUtility.GetItemInitLv(itemData);
        }

        // The plate is created lazily, so repeated Init calls on the same dialog share one plate.
        if (cpGetPlate == null) { cpGetPlate = CPGetPlate.Create(groupGetCp); }
        UIPanel panel = tween.gameObject.GetComponent<UIPanel>();
        // The plate is requested one depth above the dialog's own panel so it draws over the
        // dialog.
        cpGetPlate.ReqGetCPPlate(classPoint, panel.depth + 1);

        //レコードリスト
        if (recordList != null)
        {
            MenuUtility.Destroy(recordList.gameObject);
            recordList = null;
        }
        recordList = RecordList.Create(groupList);
        MenuContentBase nowMenuContent = MenuUtility.GetNowMenuContent();
        // The atlas comes from the menu content currently open. The row height, view rectangle,
        // scroll bar rectangle and final count are fixed layout values for this dialog.
        recordList.InitInside(gameObject, nowMenuContent.atlas, 28.0f, new Rect(130f, -55f, 680f, 190f), new Rect(325f, 50f, 11f, 180f), 23);
        string strRecordNone = string.Empty;
        // The empty-list text is set only for reinforcement. There it is shown when no parameter
        // differs between the two levels; a generated item's empty list shows an empty string.
        if (this.mode == DispMode.SuccessReinforce)
        {
            strRecordNone = MenuUtility.GetText("C_MENU_ITEMREINFORCE_NO_CHANGE_PARAM", new object[0]);
        }
        recordList.SetStringRecordNone(strRecordNone);
        MenuUtility.SetLocalPositionXY(recordList.gameObject, 0f, 0f);

        // Mode selects the title sprite: 0 selects the first name and 1 selects the second.
        MenuUtility.ChangeSpriteTexture(spriteTitle, titleNameData[(int)mode]);
        this.itemIcon.ReqSet(itemData);
        this.itemIcon.RenewDispFrame(true);

        if (ownedItemData != null)
        {
            labelName.text = ownedItemData.Name;
        }
        else
        {
            labelName.text = itemData.name;
        }

        labelLv.text = MenuUtility.GetLevelString(itemCurrentLv, itemMaxLv, MenuUtility.GetItemMaxMaxLv(itemData));
        // The level-up arrow is always hidden here and is not shown anywhere in this class.
        spriteLevelUpArrow.gameObject.SetActive(false);
        MenuUtility.ChangeSpriteTexture(spriteRarity, MenuUtility.GetRarityTextureName(itemData));
        labelDescription.text = description;

        // In reinforce mode the list group stays visible even when the item has neither equipment
        // nor ability data, so the empty-list text can appear. In generate mode such an item hides
        // the group entirely.
        if (mode == DispMode.SuccessReinforce)
        {
            groupList.SetActive(true);

            if (equippableItemData != null)
            {
                SetEquipParameterReinforce(equippableItemData, itemCurrentLv);
            }
            else if (abilityData != null)
            {
                SetAbilityParameterReinforce(abilityData, itemCurrentLv);
            }
        }
        else
        {
            if (equippableItemData != null)
            {
                groupList.SetActive(true);
                SetEquipParameterGenerate(equippableItemData);
            }
            else if (abilityData != null)
            {
                groupList.SetActive(true);
                SetAbilityParameterGenerate(abilityData);
            }
            else
            {
                groupList.SetActive(false);
            }
        }

        // Init leaves the tween object inactive after filling it, so making the dialog visible is
        // left to the display requests.
        tween.gameObject.SetActive(false);
    }

    /// <summary>
    /// Computes the equipment's character parameters at its initial level and adds one entry for
    /// each stat that is not zero, in the order written below. Zero stats produce no row.
    /// </summary>
    private void SetEquipParameterGenerate(EquippableItemData data)
    {
        List<ItemSynthContentRecordResultParameter.ParamData> paramList =
            new List<ItemSynthContentRecordResultParameter.ParamData>();

        int initLevel = MenuUtility.GetItemInitLv(data.itemData);
        // The first three arguments are zero and the default Job, so the values reflect the
        // equipment data at initLevel.
        BattleParameterCharacter param = BattleParameterCharacter.Create(0, (Job)0, 0, data, initLevel);

        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_ATTACK", param.attack);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_SHOCK", param.shock);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_PENETRATION", param.penetration);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_CUT", param.cut);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_ACCURACY", param.accuracy);
        AddParamListFloat(ref paramList, "C_MENU_STATUS_CHARACTER_ATTACK_DISTANCE", param.attack_distance);
        AddParamListTime(ref paramList, "C_MENU_STATUS_CHARACTER_ATTACK_DELAY", param.attack_delay);
        // The critical rate is multiplied by 100 before display; for example 0.05 becomes "5.00%".
        AddParamListRate(ref paramList, "C_MENU_STATUS_CHARACTER_CRITICAL_RATE", param.critical_rate * 100);
        AddParamListFloat(ref paramList, "C_MENU_STATUS_CHARACTER_CRIT_BONUS_RATE", param.crit_bonus_rate);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_MAGIC_ATTACK", param.magic_attack);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_FIRE", param.fire);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_ICE", param.ice);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_THUNDER", param.thunder);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_WIND", param.wind);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_LIGHT", param.light);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_DARK", param.dark);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_DEFENSE", param.defense);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_DODGE", param.dodge);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_SHOCK_RESISTANCE", param.shock_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_PENETRTION_RESISTANCE", param.penetration_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_CUT_RESISTANCE", param.cut_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_MAGIC_DEFENSE", param.magic_defense);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_FIRE_RESISTANCE", param.fire_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_ICE_RESISTANCE", param.ice_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_THUNDER_RESISTANCE", param.thunder_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_WIND_RESISTANCE", param.wind_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_LIGHT_RESISTANCE", param.light_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_DARK_RESISTANCE", param.dark_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_STRENGTH", param.strength);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_DEXTERITY", param.dexterity);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_AGILITY", param.agility);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_VITALITY", param.vitality);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_INTELLIGENCE", param.intelligence);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_MIND", param.mind);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_HP_PLAS", param.hp_plus);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_ACTION_POINT_PLUS", param.action_point_plus);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_ABILITY_COST_PLUS", param.ability_cost_plus);

        // Rows show two entries each, so an odd count is padded with null; the last row then gets
        // a null second entry instead of reading past the array.
        if ((paramList.Count % 2) != 0)
        {
            paramList.Add(null);
        }

        ItemSynthContentRecordResultParameter.ParamData[] array = paramList.ToArray();

        // Each pass consumes two entries. For example, 5 entries are padded to 6 and produce 3
        // rows: (0,1), (2,3) and (4,null).
        for (int i = 0; i < array.Length; i += 2)
        {
            ItemSynthContentRecordResultParameter record =
                MenuUtility.Clone<ItemSynthContentRecordResultParameter>(null, recordPrameterSource.gameObject);
            record.Init(array[i], array[i + 1]);
            recordList.AddRecord(record.gameObject);
        }

        // Runs once after all rows are added, so the request covers the full list.
        recordList.ReqScrollMin(0);
    }

    /// <summary>
    /// Builds the ability's parameters at its initial level. The category flags below decide which
    /// optional rows exist, and zero values are dropped by the helpers.
    /// </summary>
    private void SetAbilityParameterGenerate(AbilityData data)
    {
        List<ItemSynthContentRecordResultParameter.ParamData> paramList =
            new List<ItemSynthContentRecordResultParameter.ParamData>();

        bool onField = data == null;

        // Physical attack abilities add shock, penetration, cut and accuracy rows after the attack
        // row.
        bool isPhysical = data.category_id == AbilityCategory.PhysicalAttack;
        // Heal and Auto abilities show an intensity row.
        bool isHeal = data.category_id == AbilityCategory.Heal || data.category_id == AbilityCategory.Auto;
        // Buff, Debuff and Heal abilities show a duration row.
        bool isBuff = data.category_id == AbilityCategory.Buff || data.category_id == AbilityCategory.Debuff || data.category_id == AbilityCategory.Heal;
        // For Debuff abilities, the element matching element_type is shown as a success rate
        // instead of as a plain element value.
        bool isDebuff = data.category_id == AbilityCategory.Debuff;

        int initLevel = MenuUtility.GetItemInitLv(data.itemData);
        BattleParameterAbility param = BattleParameterAbility.Create(data, initLevel);

        // Cost, cooldown, attack, critical rate and magic attack are always passed to the helpers.
        // They still appear only if they are not zero.
        AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_COST", param.cost);

        if (onField) { AddParamListFloat(ref paramList, "C_MENU_STATUS_ABILITY_INFLUENCE_RADIUS", param.influence_radius); }
        if (onField) { AddParamListTime(ref paramList, "C_MENU_STATUS_ABILITY_PREPARE_TIME", param.prepare_time); }

        AddParamListTime(ref paramList, "C_MENU_STATUS_ABILITY_COOLTIME", param.cooltime);

        AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_ATTACK", param.attack);
        if (isPhysical) { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_SHOCK", param.shock); }
        if (isPhysical) { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_PENETRATION", param.penetration); }
        if (isPhysical) { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_CUT", param.cut); }
        if (isPhysical) { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_ACCURACY", param.accuracy); }
        if (onField) { AddParamListFloat(ref paramList, "C_MENU_STATUS_ABILITY_ATTACK_DISTANCE", param.attack_max_distance); }
        AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_CRITICAL_RATE", param.critical_rate);

        AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_MAGIC_ATTACK", param.magic_attack);

        // Each element pair follows one rule: a Debuff ability of that element gets a percentage
        // success-rate row, and every other case gets a plain integer row. For example, an Ice
        // debuff with ice 30 shows "30.00%" under the success-rate label, while its fire value
        // keeps the normal integer row.
        if (isDebuff && data.element_type == AbilityElement.Fire) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", param.fire); }
        else { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_FIRE", param.fire); }

        if (isDebuff && data.element_type == AbilityElement.Ice) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", param.ice); }
        else { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_ICE", param.ice); }

        if (isDebuff && data.element_type == AbilityElement.Thunder) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", param.thunder); }
        else { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_THUNDER", param.thunder); }

        if (isDebuff && data.element_type == AbilityElement.Wind) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", param.wind); }
        else { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_WIND", param.wind); }

        if (isDebuff && data.element_type == AbilityElement.Light) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", param.light); }
        else { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_LIGHT", param.light); }

        if (isDebuff && data.element_type == AbilityElement.Dark) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", param.dark); }
        else { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_DARK", param.dark); }

        // Cut, penetration and shock debuffs have no plain element row here, so these three lines
        // add only their success-rate rows.
        if (isDebuff && data.element_type == AbilityElement.Cut) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", param.cut); }
        if (isDebuff && data.element_type == AbilityElement.Penetration) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", param.penetration); }
        if (isDebuff && data.element_type == AbilityElement.Shock) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", param.shock); }

        // Intensity and duration rows depend only on the category flags computed at the top of the
        // method.
        if (isHeal) { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_INTENSITY", param.intensity); }
        if (isBuff) { AddParamListTime(ref paramList, "C_MENU_STATUS_ABILITY_TIME", param.time); }
        if (onField) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_INCIDENCE", param.incidence * 100); }

        if ((paramList.Count % 2) != 0)
        {
            paramList.Add(null);
        }

        ItemSynthContentRecordResultParameter.ParamData[] array = paramList.ToArray();

        for (int i = 0; i < array.Length; i += 2)
        {
            ItemSynthContentRecordResultParameter record =
                MenuUtility.Clone<ItemSynthContentRecordResultParameter>(null, recordPrameterSource.gameObject);
            record.Init(array[i], array[i + 1]);
            recordList.AddRecord(record.gameObject);
        }

        recordList.ReqScrollMin(0);
    }

    /// <summary>
    /// Builds a comparison between the given level and the next level, adding a row only for stats
    /// whose value changes. Each row carries the old and new text as separate values.
    /// </summary>
    private void SetEquipParameterReinforce(EquippableItemData data, int level)
    {
        List<ItemSynthContentRecordResultParameter.ParamData> paramList =
            new List<ItemSynthContentRecordResultParameter.ParamData>();

        //現在のレベルでのパラメータ取得
        BattleParameterCharacter paramFrom = BattleParameterCharacter.Create(0, (Job)0, 0, data, level);
        // paramTo uses level + 1. For example, attack 120 at level 3 and 126 at level 4 gives one
        // entry with "120" as the old value and "126" as the new one.
        BattleParameterCharacter paramTo = BattleParameterCharacter.Create(0, (Job)0, 0, data, level + 1);

        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_ATTACK", paramTo.attack, paramFrom.attack);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_SHOCK", paramTo.shock, paramFrom.shock);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_PENETRATION", paramTo.penetration, paramFrom.penetration);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_CUT", paramTo.cut, paramFrom.cut);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_ACCURACY", paramTo.accuracy, paramFrom.accuracy);
        AddParamListFloat(ref paramList, "C_MENU_STATUS_CHARACTER_ATTACK_DISTANCE", paramTo.attack_distance, paramFrom.attack_distance);
        AddParamListTime(ref paramList, "C_MENU_STATUS_CHARACTER_ATTACK_DELAY", paramTo.attack_delay, paramFrom.attack_delay);
        // Both sides are scaled by 100 so the comparison and the displayed percentages use the
        // same units.
        AddParamListRate(ref paramList, "C_MENU_STATUS_CHARACTER_CRITICAL_RATE", paramTo.critical_rate * 100, paramFrom.critical_rate * 100);
        AddParamListFloat(ref paramList, "C_MENU_STATUS_CHARACTER_CRIT_BONUS_RATE", paramTo.crit_bonus_rate, paramFrom.crit_bonus_rate);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_MAGIC_ATTACK", paramTo.magic_attack, paramFrom.magic_attack);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_FIRE", paramTo.fire, paramFrom.fire);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_ICE", paramTo.ice, paramFrom.ice);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_THUNDER", paramTo.thunder, paramFrom.thunder);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_WIND", paramTo.wind, paramFrom.wind);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_LIGHT", paramTo.light, paramFrom.light);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_DARK", paramTo.dark, paramFrom.dark);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_DEFENSE", paramTo.defense, paramFrom.defense);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_DODGE", paramTo.dodge, paramFrom.dodge);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_SHOCK_RESISTANCE", paramTo.shock_resistance, paramFrom.shock_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_PENETRTION_RESISTANCE", paramTo.penetration_resistance, paramFrom.penetration_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_CUT_RESISTANCE", paramTo.cut_resistance, paramFrom.cut_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_MAGIC_DEFENSE", paramTo.magic_defense, paramFrom.magic_defense);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_FIRE_RESISTANCE", paramTo.fire_resistance, paramFrom.fire_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_ICE_RESISTANCE", paramTo.ice_resistance, paramFrom.ice_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_THUNDER_RESISTANCE", paramTo.thunder_resistance, paramFrom.thunder_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_WIND_RESISTANCE", paramTo.wind_resistance, paramFrom.wind_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_LIGHT_RESISTANCE", paramTo.light_resistance, paramFrom.light_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_DARK_RESISTANCE", paramTo.dark_resistance, paramFrom.dark_resistance);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_STRENGTH", paramTo.strength, paramFrom.strength);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_DEXTERITY", paramTo.dexterity, paramFrom.dexterity);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_AGILITY", paramTo.agility, paramFrom.agility);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_VITALITY", paramTo.vitality, paramFrom.vitality);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_INTELLIGENCE", paramTo.intelligence, paramFrom.intelligence);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_MIND", paramTo.mind, paramFrom.mind);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_HP_PLAS", paramTo.hp_plus, paramFrom.hp_plus);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_ACTION_POINT_PLUS", paramTo.action_point_plus, paramFrom.action_point_plus);
        AddParamListInt(ref paramList, "C_MENU_STATUS_CHARACTER_ABILITY_COST_PLUS", paramTo.ability_cost_plus, paramFrom.ability_cost_plus);

        // The padding and pairing match the generate methods, so reinforce rows are laid out
        // identically.
        if ((paramList.Count % 2) != 0)
        {
            paramList.Add(null);
        }

        ItemSynthContentRecordResultParameter.ParamData[] array = paramList.ToArray();

        for (int i = 0; i < array.Length; i += 2)
        {
            ItemSynthContentRecordResultParameter record =
                MenuUtility.Clone<ItemSynthContentRecordResultParameter>(null, recordPrameterSource.gameObject);
            record.Init(array[i], array[i + 1]);
            recordList.AddRecord(record.gameObject);
        }

        recordList.ReqScrollMin(0);
    }

    /// <summary>
    /// Uses the same category flags as SetAbilityParameterGenerate but compares level with level +
    /// 1. Only values that change between the two levels become rows.
    /// </summary>
    private void SetAbilityParameterReinforce(AbilityData data, int level)
    {
        List<ItemSynthContentRecordResultParameter.ParamData> paramList =
            new List<ItemSynthContentRecordResultParameter.ParamData>();

        bool onField = data == null;

        bool isPhysical = data.category_id == AbilityCategory.PhysicalAttack;
        bool isHeal = data.category_id == AbilityCategory.Heal || data.category_id == AbilityCategory.Auto;
        bool isBuff = data.category_id == AbilityCategory.Buff || data.category_id == AbilityCategory.Debuff || data.category_id == AbilityCategory.Heal;
        bool isDebuff = data.category_id == AbilityCategory.Debuff;

        // Both parameter sets come from the same ability data and differ only in level.
        BattleParameterAbility paramFrom = BattleParameterAbility.Create(data, level);
        BattleParameterAbility paramTo = BattleParameterAbility.Create(data, level + 1);

        AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_COST", paramTo.cost, paramFrom.cost);

        if (onField) { AddParamListFloat(ref paramList, "C_MENU_STATUS_ABILITY_INFLUENCE_RADIUS", paramTo.influence_radius, paramFrom.influence_radius); }
        if (onField) { AddParamListTime(ref paramList, "C_MENU_STATUS_ABILITY_PREPARE_TIME", paramTo.prepare_time, paramFrom.prepare_time); }

        AddParamListTime(ref paramList, "C_MENU_STATUS_ABILITY_COOLTIME", paramTo.cooltime, paramFrom.cooltime);

        AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_ATTACK", paramTo.attack, paramFrom.attack);
        if (isPhysical) { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_SHOCK", paramTo.shock, paramFrom.shock); }
        if (isPhysical) { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_PENETRATION", paramTo.penetration, paramFrom.penetration); }
        if (isPhysical) { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_CUT", paramTo.cut, paramFrom.cut); }
        if (isPhysical) { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_ACCURACY", paramTo.accuracy, paramFrom.accuracy); }
        if (onField) { AddParamListFloat(ref paramList, "C_MENU_STATUS_ABILITY_ATTACK_DISTANCE", paramTo.attack_max_distance, paramFrom.attack_max_distance); }
        AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_CRITICAL_RATE", paramTo.critical_rate, paramFrom.critical_rate);

        AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_MAGIC_ATTACK", paramTo.magic_attack, paramFrom.magic_attack);

        // A Debuff ability's own element is shown as a percentage success rate from old to new;
        // the other elements stay as integer comparisons.
        if (isDebuff && data.element_type == AbilityElement.Fire) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", paramTo.fire, paramFrom.fire); }
        else { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_FIRE", paramTo.fire, paramFrom.fire); }

        if (isDebuff && data.element_type == AbilityElement.Ice) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", paramTo.ice, paramFrom.ice); }
        else { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_ICE", paramTo.ice, paramFrom.ice); }

        if (isDebuff && data.element_type == AbilityElement.Thunder) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", paramTo.thunder, paramFrom.thunder); }
        else { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_THUNDER", paramTo.thunder, paramFrom.thunder); }

        if (isDebuff && data.element_type == AbilityElement.Wind) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", paramTo.wind, paramFrom.wind); }
        else { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_WIND", paramTo.wind, paramFrom.wind); }

        if (isDebuff && data.element_type == AbilityElement.Light) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", paramTo.light, paramFrom.light); }
        else { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_LIGHT", paramTo.light, paramFrom.light); }

        if (isDebuff && data.element_type == AbilityElement.Dark) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE", paramTo.dark, paramFrom.dark); }
        else { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_DARK", paramTo.dark, paramFrom.dark); }

        // Intensity and duration rows appear only for the categories in isHeal and isBuff, and
        // only when the value changes.
        if (isHeal) { AddParamListInt(ref paramList, "C_MENU_STATUS_ABILITY_INTENSITY", paramTo.intensity, paramFrom.intensity); }
        if (isBuff) { AddParamListTime(ref paramList, "C_MENU_STATUS_ABILITY_TIME", paramTo.time, paramFrom.time); }
        if (onField) { AddParamListRate(ref paramList, "C_MENU_STATUS_ABILITY_INCIDENCE", paramTo.incidence * 100, paramFrom.incidence * 100); }

        if ((paramList.Count % 2) != 0)
        {
            paramList.Add(null);
        }

        ItemSynthContentRecordResultParameter.ParamData[] array = paramList.ToArray();

        for (int i = 0; i < array.Length; i += 2)
        {
            ItemSynthContentRecordResultParameter record =
                MenuUtility.Clone<ItemSynthContentRecordResultParameter>(null, recordPrameterSource.gameObject);
            record.Init(array[i], array[i + 1]);
            recordList.AddRecord(record.gameObject);
        }

        recordList.ReqScrollMin(0);
    }

    //合成時パラメータ追加
    private void AddParamListInt(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, int valueNew)
    {
        // int.MinValue marks "no previous value" and switches the two-value overload to
        // single-value mode.
        AddParamListInt(ref paramList, statusName, valueNew, int.MinValue);
    }

    /// <summary>
    /// Single-value mode adds the value only when it is not zero. Comparison mode adds old and new
    /// only when they differ. For example, (valueNew 8, valuePre 8) adds nothing, and (10, 8) adds
    /// an entry with "8" and "10".
    /// </summary>
    private void AddParamListInt(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, int valueNew, int valuePre)
    {
        if (valuePre == int.MinValue)
        {
            if (valueNew != 0)
            {
                // Concatenating with an empty string gives plain decimal text; for example -5
                // becomes "-5".
                paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, string.Empty + valueNew));
            }
        }
        else
        {
            if (valueNew != valuePre)
            {
                paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, string.Empty + valuePre, string.Empty + valueNew));
            }
        }

    }

    private void AddParamListFloat(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, float valueNew)
    {
        // float.MinValue serves as the "no previous value" marker, as int.MinValue does for the
        // integer helper.
        AddParamListFloat(ref paramList, statusName, valueNew, float.MinValue);
    }

    /// <summary>
    /// Floats are written with two decimals, so 1.5 becomes "1.50". The zero and equality checks
    /// use the raw values, not the formatted text.
    /// </summary>
    private void AddParamListFloat(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, float valueNew, float valuePre)
    {
        if (valuePre == float.MinValue)
        {
            if (valueNew != 0)
            {
                string strNew = valueNew.ToString("F2");
                paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, strNew));
            }
        }
        else
        {
            if (valueNew != valuePre)
            {
                string strNew = valueNew.ToString("F2");
                string strPre = valuePre.ToString("F2");

                paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, strPre, strNew));
            }
        }

    }

    private void AddParamListRate(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, float valueNew)
    {
        AddParamListRate(ref paramList, statusName, valueNew, float.MinValue);
    }

    /// <summary>
    /// Works like AddParamListFloat but appends "%" to each side. Callers must pass values already
    /// on a 0–100 scale; for example 12.5 becomes "12.50%".
    /// </summary>
    private void AddParamListRate(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, float valueNew, float valuePre)
    {
        if (valuePre == float.MinValue)
        {
            if (valueNew != 0)
            {
                string strNew = valueNew.ToString("F2");
                paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, strNew + "%"));
            }
        }
        else
        {
            if (valueNew != valuePre)
            {
                string strNew = valueNew.ToString("F2");
                string strPre = valuePre.ToString("F2");

                paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, strPre + "%", strNew + "%"));
            }
        }
    }

    private void AddParamListTime(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, float valueNew)
    {
        AddParamListTime(ref paramList, statusName, valueNew, float.MinValue);
    }

    private void AddParamListTime(ref List<ItemSynthContentRecordResultParameter.ParamData> paramList, string statusName, float valueNew, float valuePre)
    {
        // The speed constant is looked up from the database on every call.
        float speedRate = Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_SPEED_NORMAL").FloatValue;

        if (valuePre == float.MinValue)
        {
            // The zero check runs before the division, so zero durations are dropped regardless of
            // the speed constant.
            if (valueNew != 0)
            {
                // Only displayed values are divided by the speed constant. For example, a stored
                // 3.0 with a constant of 1.5 shows "2.00".
                valueNew = valueNew / speedRate;
                string strNew = valueNew.ToString("F2");

                paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, strNew));
            }
        }
        else
        {
            // The change check compares the undivided values, and both sides are divided only once
            // a row will be added.
            if (valueNew != valuePre)
            {
                valueNew = valueNew / speedRate;
                valuePre = valuePre / speedRate;

                string strNew = valueNew.ToString("F2");
                string strPre = valuePre.ToString("F2");

                paramList.Add(new ItemSynthContentRecordResultParameter.ParamData(statusName, strPre, strNew));
            }
        }

    }

    /// <summary>
    /// ボタンが押された
    /// </summary>
    private void OnClickButtonOk()
    {
        // The dialog starts hiding before the message is sent, so the receiver sees a dialog that
        // is already leaving.
        ReqDispOut();

        if (eventTarget != null)
        {
            // SendMessage calls the named method on the MonoBehaviours of eventTarget's GameObject
            // and passes this dialog as the argument.
            eventTarget.SendMessage("OnClickButtonDetailDialogBack", this);
        }
    }

    #region インターフェイス実装
    /// <summary>
    /// Each display overload fills in the missing direction or delay and ends in ReqDisp(bool,
    /// float).
    /// </summary>
    public void ReqDispIn()
    {
        ReqDisp(true);
    }

    public void ReqDispIn(float addDelay)
    {
        ReqDisp(true, addDelay);
    }

    public void ReqDispOut()
    {
        ReqDisp(false);
    }

    public void ReqDispOut(float addDelay)
    {
        ReqDisp(false, addDelay);
    }

    public void ReqDisp(bool blIn)
    {
        ReqDisp(blIn, 0f);
    }

    /// <summary>
    /// This is the only place that drives the tween, so every show and hide request goes through
    /// here.
    /// </summary>
    public void ReqDisp(bool blIn, float addDelay)
    {
        tween.ReqDisp(blIn, addDelay);
    }

    /// <summary>
    /// Completion state comes entirely from the tween; this class keeps no display state of its
    /// own.
    /// </summary>
    public bool IsDispInEnd()
    {
        return tween.IsDispInEnd();
    }

    public bool IsDispOutEnd()
    {
        return tween.IsDispOutEnd();
    }
    #endregion
}
