/*
 * Builds and refreshes a vertical list of 37 character stat rows that compares a candidate
 * equipment item with what is worn in the same slot. Init creates one ParamData row per entry in
 * paramDatas under this object, with or without the comparison column, and does so only once;
 * Start calls it with the column on, so an earlier Init(false) call is the one that sticks. Either
 * Renew overload computes a before parameter set from current equipment reduced to the item's
 * category and an after set from the item alone. RenewDisp then writes each stat into its row,
 * hiding rows with nothing to show and packing visible rows downward. Init must run before Renew,
 * because RenewDisp writes into the groups and labels Init creates.
 */
using UnityEngine;
using System;
using SkillEditor;

[Serializable]
internal sealed class LabelSetterStatusCharacter : MonoBehaviour
{
    /// <summary>
    /// Font width and height passed to every label that ParamData.Init creates.
    /// </summary>
    private static readonly int FontSizeW = 35;
    private static readonly int FontSizeH = 40;
    /// <summary>
    /// Row pitch: each visible row sits CellH below the previous one, and each row's box collider
    /// is CellH tall.
    /// </summary>
    private static readonly float CellH   = 35f;
    /// <summary>
    /// Before and after equipment used to build the two parameter sets; both stay null until the
    /// first Renew call for an equippable item.
    /// </summary>
    private EquipmentData equipmentBefore = null;
    private EquipmentData equipmentAfter = null;
    /// <summary>
    /// Parameters for the item currently worn in the same category (Src) and for the candidate item
    /// (Dst); RenewDisp shows Dst as the value and Dst minus Src as the difference.
    /// </summary>
    private BattleParameterCharacter battleParameterSrc = null;
    private BattleParameterCharacter battleParameterDst = null;
    /// <summary>
    /// Set at the end of Init so that rows are created only once per component.
    /// </summary>
    private bool blInit = false;
    /// <summary>
    /// Chosen by Init; when false, the difference column is hidden and a stat row appears only if
    /// its new value is non-zero.
    /// </summary>
    private bool isDispCompare = true;

    /// <summary>
    /// Row order here must match the indices RenewDisp uses; for example, paramDatas[6] is attack
    /// delay and is drawn with the time formatter, so inserting an entry shifts every later row
    /// onto the wrong stat.
    /// </summary>
    private ParamData[] paramDatas = new ParamData[]{
        new ParamData("C_MENU_STATUS_CHARACTER_ATTACK"),
        new ParamData("C_MENU_STATUS_CHARACTER_SHOCK"),
        new ParamData("C_MENU_STATUS_CHARACTER_PENETRATION"),
        new ParamData("C_MENU_STATUS_CHARACTER_CUT"),
        new ParamData("C_MENU_STATUS_CHARACTER_ACCURACY"),
        new ParamData("C_MENU_STATUS_CHARACTER_ATTACK_DISTANCE"),
        new ParamData("C_MENU_STATUS_CHARACTER_ATTACK_DELAY"),
        new ParamData("C_MENU_STATUS_CHARACTER_CRITICAL_RATE"),
        new ParamData("C_MENU_STATUS_CHARACTER_CRIT_BONUS_RATE"),
        new ParamData("C_MENU_STATUS_CHARACTER_MAGIC_ATTACK"),
        new ParamData("C_MENU_STATUS_CHARACTER_FIRE"),
        new ParamData("C_MENU_STATUS_CHARACTER_ICE"),
        new ParamData("C_MENU_STATUS_CHARACTER_THUNDER"),
        new ParamData("C_MENU_STATUS_CHARACTER_WIND"),
        new ParamData("C_MENU_STATUS_CHARACTER_LIGHT"),
        new ParamData("C_MENU_STATUS_CHARACTER_DARK"),
        new ParamData("C_MENU_STATUS_CHARACTER_DEFENSE"),
        new ParamData("C_MENU_STATUS_CHARACTER_DODGE"),
        new ParamData("C_MENU_STATUS_CHARACTER_SHOCK_RESISTANCE"),
        new ParamData("C_MENU_STATUS_CHARACTER_PENETRTION_RESISTANCE"),
        new ParamData("C_MENU_STATUS_CHARACTER_CUT_RESISTANCE"),
        new ParamData("C_MENU_STATUS_CHARACTER_MAGIC_DEFENSE"),
        new ParamData("C_MENU_STATUS_CHARACTER_FIRE_RESISTANCE"),
        new ParamData("C_MENU_STATUS_CHARACTER_ICE_RESISTANCE"),
        new ParamData("C_MENU_STATUS_CHARACTER_THUNDER_RESISTANCE"),
        new ParamData("C_MENU_STATUS_CHARACTER_WIND_RESISTANCE"),
        new ParamData("C_MENU_STATUS_CHARACTER_LIGHT_RESISTANCE"),
        new ParamData("C_MENU_STATUS_CHARACTER_DARK_RESISTANCE"),
        new ParamData("C_MENU_STATUS_CHARACTER_STRENGTH"),
        new ParamData("C_MENU_STATUS_CHARACTER_DEXTERITY"),
        new ParamData("C_MENU_STATUS_CHARACTER_AGILITY"),
        new ParamData("C_MENU_STATUS_CHARACTER_VITALITY"),
        new ParamData("C_MENU_STATUS_CHARACTER_INTELLIGENCE"),
        new ParamData("C_MENU_STATUS_CHARACTER_MIND"),
        new ParamData("C_MENU_STATUS_CHARACTER_HP_PLAS"),
        new ParamData("C_MENU_STATUS_CHARACTER_ACTION_POINT_PLUS"),
        new ParamData("C_MENU_STATUS_CHARACTER_ABILITY_COST_PLUS"),
    };

    /// <summary>
    /// One display row: a child group holding name, colon, value and difference labels, with the
    /// name text looked up from the key given at construction.
    /// </summary>
    private class ParamData
    {
        internal string   key;
        internal GameObject group         = null;
        internal UILabel  labelName       = null;
        internal UILabel  labelColon      = null;
        internal UILabel  labelParam1     = null;
        internal UILabel  labelParam2     = null;

        public ParamData(string key)
        {
            this.key = key;
        }

        /// <summary>
        /// Creates the row's group and labels under parent at the local origin, and RenewDisp moves
        /// the row vertically later. Without the comparison column, diffX shifts name, colon and
        /// value 50 units right (the name sits at -150 instead of -200), while the hidden
        /// difference label stays at 150.
        /// </summary>
        public void Init(int idx, GameObject parent, bool isDispCompare)
        {
            int fsw = LabelSetterStatusCharacter.FontSizeW;
            int fsh = LabelSetterStatusCharacter.FontSizeH;
            GameObject objLabel;
            float diffX = 0.0f;
            if(!isDispCompare)
            {
                diffX = 50;
            }

            string label  = MenuUtility.GetText(key);
            group = Utility.NewGameObject(parent);
            group.name = "Group (" + idx + " " + label + ")";
            MenuUtility.SetLocalPositionXY(group, 0, 0);
            // Each row gets a box collider 400 wide and CellH tall, offset to z -1, plus its own
            // UIDragPanelContentsLimit, like the one Init adds to the parent.
            BoxCollider box = group.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 0, -1);
            box.size   = new Vector3(400, CellH, 1);
            group.AddComponent<UIDragPanelContentsLimit>();

            // 名称
            if(labelName == null)
            {
                labelName = MenuUtility.LabelCreate(group, label, fsw, fsh, UIWidget.Pivot.Left);
                objLabel = labelName.gameObject;
                MenuUtility.SetLocalPositionX(objLabel, -200 + diffX);
                objLabel.name = "Label (ParamName)";
            }

            // コロン
            if(labelColon == null)
            {
                labelColon = MenuUtility.LabelCreate(group, ":", fsw, fsh, UIWidget.Pivot.Left);
                objLabel = labelColon.gameObject;
                MenuUtility.SetLocalPositionX(objLabel, -50 + diffX);
                objLabel.name = "Label (Colon)";
            }

            // 基本値
            if(labelParam1 == null)
            {
                // The "999" and "+999" texts are only placeholders; RenewDisp overwrites both
                // before a row is shown.
                labelParam1 = MenuUtility.LabelCreate(group, "999", fsw, fsh, UIWidget.Pivot.Right);
                objLabel = labelParam1.gameObject;
                MenuUtility.SetLocalPositionX(objLabel, 50 + diffX);
                objLabel.name = "Label (Param1)";
            }

            // 増減値
            if(labelParam2 == null)
            {
                labelParam2 = MenuUtility.LabelCreate(group, "+999", fsw, fsh, UIWidget.Pivot.Right);
                objLabel = labelParam2.gameObject;
                MenuUtility.SetLocalPositionX(objLabel, 150);
                objLabel.name = "Label (Param2)";
                // The difference label is created even when comparison is off and is then
                // deactivated, so the RenewParamDisp methods can still write to it.
                labelParam2.gameObject.SetActive(isDispCompare);
            }
        }
    }

    /// <summary>
    /// Null until a Renew call for an equippable item.
    /// </summary>
    internal BattleParameterCharacter BattleParameterDst
    {
        get{ return battleParameterDst; }
    }

    /// <summary>
    /// After Renew(OwnedItemData) this holds the item dressed onto empty equipment. Renew(ItemData)
    /// leaves it as a freshly constructed EquipmentData and carries the item only in
    /// BattleParameterDst.
    /// </summary>
    internal EquipmentData EquipmentAfter
    {
        get{ return equipmentAfter; }
    }

    /// <summary>
    /// Builds the rows with the comparison column; does nothing if Init was already called.
    /// </summary>
    void Start()
    {
        Init();
    }

    internal void Init()
    {
        Init(true);
    }

    /// <summary>
    /// Repeated calls return immediately, so the isDispCompare of the first call is kept for the
    /// component's lifetime.
    /// </summary>
    internal void Init(bool isDispCompare)
    {
        if(blInit)
        {
            return;
        }

        this.isDispCompare = isDispCompare;
        gameObject.AddComponent<UIDragPanelContentsLimit>();
        int idx = 0;
        foreach(ParamData pd in paramDatas)
        {
            pd.Init(idx, gameObject, isDispCompare);
            ++idx;
        }

        blInit = true;
    }

    /// <summary>
    /// Compares an owned item with whatever is worn in its category. A non-equippable item returns
    /// early, leaving the previous parameters and display untouched.
    /// </summary>
    internal void Renew(OwnedItemData ownedItemData)
    {
        if(!MenuUtility.IsItemEquip(ownedItemData.itemData))
        {
            return;
        }

        EquippableItemData equipItemData = Database<EquippableItemDatabase, EquippableItemData>.Get(ownedItemData.itemData.id);
        EquippableItemCategory equipCategory = equipItemData.category_id;
        // Undressing works on a clone of the user's equipment. Stripping every category except the
        // item's leaves only the piece currently worn in that same slot, so Src reflects just that
        // one piece.
        equipmentBefore = GameManager.UserData.ReferenceValue.equipment.Clone() as EquipmentData;
        for(EquippableItemCategory c = EquippableItemCategory.Weapon; c < EquippableItemCategory.Max; ++c)
        {
            if(c != equipCategory)
            {
                equipmentBefore = MenuUtility.EquipUndress(equipmentBefore, c);
            }
        }

        battleParameterSrc = BattleParameterCharacter.Create(0, Job.Alchemist, 0, equipmentBefore);
        // The after state is the owned item alone, dressed onto empty equipment.
        equipmentAfter = MenuUtility.EquipDress(new EquipmentData(), ownedItemData);
        battleParameterDst = BattleParameterCharacter.Create(0, Job.Alchemist, 0, equipmentAfter);
        RenewDisp();
    }

    /// <summary>
    /// Same comparison for item data with no owned instance. The before state is built identically,
    /// but the after state is assembled slot by slot, using the item's initial level.
    /// </summary>
    internal void Renew(ItemData itemData)
    {
        if(!MenuUtility.IsItemEquip(itemData))
        {
            return;
        }

        // 現状身につけている装備を現在装備を基準とする値として保持
        EquippableItemData equipItemData = Database<EquippableItemDatabase, EquippableItemData>.Get(itemData.id);
        EquippableItemCategory equipCategory = equipItemData.category_id;
        equipmentBefore = GameManager.UserData.ReferenceValue.equipment.Clone() as EquipmentData;
        for(EquippableItemCategory c = EquippableItemCategory.Weapon; c < EquippableItemCategory.Max; ++c)
        {
            if(c != equipCategory)
            {
                equipmentBefore = MenuUtility.EquipUndress(equipmentBefore, c);
            }
        }

        battleParameterSrc = BattleParameterCharacter.Create(0, Job.Alchemist, 0, equipmentBefore);

        // 該当の装備を「あたかも身につけた」ような見なしデータを作成
        {
            EquippableItemData[] data = new EquippableItemData[7];
            int[] lv = new int[7];
            equipmentAfter = new EquipmentData();
            int[] ids = new int[]{
                equipmentAfter.weapon_item_id,
                equipmentAfter.clothes_item_id,
                equipmentAfter.hat_item_id,
                equipmentAfter.glasses_item_id,
                equipmentAfter.mask_item_id,
                equipmentAfter.ring_item_id,
                equipmentAfter.pendant_item_id};
            // GetDataAndLevel fills each slot's data and level from the ids of an empty
            // EquipmentData, which gives the values for the slots the candidate does not occupy.
            for(int i = 0; i < 7; ++i)
            {
                BattleParameterCharacter.GetDataAndLevel(ids[i], ref data[i], ref lv[i]);
            }

            // Maps the category to the slot order shared by ids and by the constructor below; a
            // category outside these seven falls back to index 0, the weapon slot.
            int idxCategory = 0;
            if(equipCategory == EquippableItemCategory.Weapon)
            {
                idxCategory = 0;
            }
            else if(equipCategory == EquippableItemCategory.Clothes)
            {
                idxCategory = 1;
            }
            else if(equipCategory == EquippableItemCategory.Hat)
            {
                idxCategory = 2;
            }
            else if(equipCategory == EquippableItemCategory.Glasses)
            {
                idxCategory = 3;
            }
            else if(equipCategory == EquippableItemCategory.Mask)
            {
                idxCategory = 4;
            }
            else if(equipCategory == EquippableItemCategory.Ring)
            {
                idxCategory = 5;
            }
            else if(equipCategory == EquippableItemCategory.Pendant)
            {
                idxCategory = 6;
            }
            data[idxCategory] = equipItemData;
            // The candidate is evaluated at the level GetItemInitLv returns for it.
            lv[idxCategory] = MenuUtility.GetItemInitLv(itemData);

            battleParameterDst = new BattleParameterCharacter(0, Job.Alchemist, 0,
                data[0], lv[0],
                data[1], lv[1],
                data[2], lv[2],
                data[3], lv[3],
                data[4], lv[4],
                data[5], lv[5],
                data[6], lv[6]);

        }
        RenewDisp();
    }


    /// <summary>
    /// パラメータの表示更新。
    /// </summary>
    void RenewDisp()
    {
        // パラメータを求める
        BattleParameterCharacter paramSrc = battleParameterSrc; // 現在の表示。
        BattleParameterCharacter paramDst = battleParameterDst; // 更新後の表示。

        // パラメータ表示
        float posY = -(CellH / 2);
        RenewParamDispInt(paramDatas[0], ref posY, true, paramSrc.attack, paramDst.attack);
        RenewParamDispInt(paramDatas[1], ref posY, true, paramSrc.shock, paramDst.shock);
        RenewParamDispInt(paramDatas[2], ref posY, true, paramSrc.penetration, paramDst.penetration);
        RenewParamDispInt(paramDatas[3], ref posY, true, paramSrc.cut, paramDst.cut);
        RenewParamDispInt(paramDatas[4], ref posY, true, paramSrc.accuracy, paramDst.accuracy);
        RenewParamDispFloat(paramDatas[5], ref posY, true, paramSrc.attack_distance, paramDst.attack_distance);
        // Attack delay is the only row with isPositiveGood false, so an increase gets the colour
        // that other rows use for a decrease.
        RenewParamDispTime(paramDatas[6], ref posY, false, paramSrc.attack_delay, paramDst.attack_delay);
        // Critical rate goes through the percentage formatter.
        RenewParamDispRate(paramDatas[7], ref posY, true, paramSrc.critical_rate, paramDst.critical_rate);
        RenewParamDispFloat(paramDatas[8], ref posY, true, paramSrc.crit_bonus_rate, paramDst.crit_bonus_rate);
        RenewParamDispInt(paramDatas[9], ref posY, true, paramSrc.magic_attack, paramDst.magic_attack);
        RenewParamDispInt(paramDatas[10], ref posY, true, paramSrc.fire, paramDst.fire);
        RenewParamDispInt(paramDatas[11], ref posY, true, paramSrc.ice, paramDst.ice);
        RenewParamDispInt(paramDatas[12], ref posY, true, paramSrc.thunder, paramDst.thunder);
        RenewParamDispInt(paramDatas[13], ref posY, true, paramSrc.wind, paramDst.wind);
        RenewParamDispInt(paramDatas[14], ref posY, true, paramSrc.light, paramDst.light);
        RenewParamDispInt(paramDatas[15], ref posY, true, paramSrc.dark, paramDst.dark);
        RenewParamDispInt(paramDatas[16], ref posY, true, paramSrc.defense, paramDst.defense);
        RenewParamDispInt(paramDatas[17], ref posY, true, paramSrc.dodge, paramDst.dodge);
        RenewParamDispInt(paramDatas[18], ref posY, true, paramSrc.shock_resistance, paramDst.shock_resistance);
        RenewParamDispInt(paramDatas[19], ref posY, true, paramSrc.penetration_resistance, paramDst.penetration_resistance);
        RenewParamDispInt(paramDatas[20], ref posY, true, paramSrc.cut_resistance, paramDst.cut_resistance);
        RenewParamDispInt(paramDatas[21], ref posY, true, paramSrc.magic_defense, paramDst.magic_defense);
        RenewParamDispInt(paramDatas[22], ref posY, true, paramSrc.fire_resistance, paramDst.fire_resistance);
        RenewParamDispInt(paramDatas[23], ref posY, true, paramSrc.ice_resistance, paramDst.ice_resistance);
        RenewParamDispInt(paramDatas[24], ref posY, true, paramSrc.thunder_resistance, paramDst.thunder_resistance);
        RenewParamDispInt(paramDatas[25], ref posY, true, paramSrc.wind_resistance, paramDst.wind_resistance);
        RenewParamDispInt(paramDatas[26], ref posY, true, paramSrc.light_resistance, paramDst.light_resistance);
        RenewParamDispInt(paramDatas[27], ref posY, true, paramSrc.dark_resistance, paramDst.dark_resistance);
        RenewParamDispInt(paramDatas[28], ref posY, true, paramSrc.strength, paramDst.strength);
        RenewParamDispInt(paramDatas[29], ref posY, true, paramSrc.dexterity, paramDst.dexterity);
        RenewParamDispInt(paramDatas[30], ref posY, true, paramSrc.agility, paramDst.agility);
        RenewParamDispInt(paramDatas[31], ref posY, true, paramSrc.vitality, paramDst.vitality);
        RenewParamDispInt(paramDatas[32], ref posY, true, paramSrc.intelligence, paramDst.intelligence);
        RenewParamDispInt(paramDatas[33], ref posY, true, paramSrc.mind, paramDst.mind);
        RenewParamDispInt(paramDatas[34], ref posY, true, paramSrc.hp_plus, paramDst.hp_plus);
        RenewParamDispInt(paramDatas[35], ref posY, true, paramSrc.action_point_plus, paramDst.action_point_plus);
        RenewParamDispInt(paramDatas[36], ref posY, true, paramSrc.ability_cost_plus, paramDst.ability_cost_plus);
    }

    /// <summary>
    /// Shows Dst as the value and Dst minus now as the difference. Example: now 10 and dst 0 give
    /// value 0 and difference -10, so the row appears only when comparison is on. A hidden row
    /// leaves posY unchanged, so the rows below close the gap.
    /// </summary>
    void RenewParamDispInt(ParamData paramData, ref float posY, bool isPositiveGood, int nowValue, int dstValue)
    {
        int val1 = dstValue;
        int val2 = dstValue - nowValue;
        bool isDisp = (val1 != 0) || (isDispCompare && (val2 != 0));
        if(isDisp)
        {
            paramData.labelParam1.text = GetStringParamA(val1);
            paramData.labelParam2.text = GetStringParamB(val2, isPositiveGood);
            MenuUtility.SetLocalPositionY(paramData.group, posY);
            posY -= CellH;
        }
        paramData.group.SetActive(isDisp);
    }

    /// <summary>
    /// Same as the int version but formatted to two decimals; the test against zero is exact, so
    /// any tiny non-zero float still shows the row.
    /// </summary>
    void RenewParamDispFloat(ParamData paramData, ref float posY, bool isPositiveGood, float nowValue, float dstValue)
    {
        float val1 = dstValue;
        float val2 = dstValue - nowValue;
        bool isDisp = (val1 != 0) || (isDispCompare && (val2 != 0));
        if(isDisp)
        {
            paramData.labelParam1.text = GetStringParamA(val1);
            paramData.labelParam2.text = GetStringParamB(val2, isPositiveGood);
            MenuUtility.SetLocalPositionY(paramData.group, posY);
            posY -= CellH;
        }
        paramData.group.SetActive(isDisp);
    }

    /// <summary>
    /// Values are scaled by 100 only after the visibility test. Example: now 0.03 and dst 0.05 give
    /// "5.00%" and "+2.00%"; a zero difference stays empty, without a trailing percent sign.
    /// </summary>
    void RenewParamDispRate(ParamData paramData, ref float posY, bool isPositiveGood, float nowValue, float dstValue)
    {
        float val1 = dstValue;
        float val2 = dstValue - nowValue;
        bool isDisp = (val1 != 0) || (isDispCompare && (val2 != 0));
        if(isDisp)
        {
            val1 *= 100.0f;
            val2 *= 100.0f;
            paramData.labelParam1.text = GetStringParamA(val1) + "%";
            string str = GetStringParamB(val2, isPositiveGood);
            if(!string.IsNullOrEmpty(str))
            {
                str += "%";
            }
            paramData.labelParam2.text = str;
            MenuUtility.SetLocalPositionY(paramData.group, posY);
            posY -= CellH;
        }
        paramData.group.SetActive(isDisp);
    }

    /// <summary>
    /// Divides both values by the BATTLE_SPEED_NORMAL game constant, which is read from the
    /// database each time a row is shown; with a constant of 2, a delay of 3 displays as 1.50.
    /// </summary>
    void RenewParamDispTime(ParamData paramData, ref float posY, bool isPositiveGood, float nowValue, float dstValue)
    {
        float val1 = dstValue;
        float val2 = dstValue - nowValue;
        bool isDisp = (val1 != 0) || (isDispCompare && (val2 != 0));
        if(isDisp)
        {
            float speed = Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_SPEED_NORMAL").FloatValue;
            val1 /= speed;
            val2 /= speed;
            paramData.labelParam1.text = GetStringParamA(val1);
            paramData.labelParam2.text = GetStringParamB(val2, isPositiveGood);
            MenuUtility.SetLocalPositionY(paramData.group, posY);
            posY -= CellH;
        }
        paramData.group.SetActive(isDisp);
    }

    /// <summary>
    /// Integer values print plainly; the float overload uses two fixed decimals, with the decimal
    /// separator of the current culture.
    /// </summary>
    string GetStringParamA(int val)
    {
        return string.Empty + val;
    }

    string GetStringParamA(float val)
    {
        return val.ToString("F2");
    }

    /// <summary>
    /// Builds the difference text: a colour code prefix chosen by sign, and isPositiveGood false
    /// swaps the two colours. Positives get an explicit plus while negatives keep their own minus,
    /// and zero returns an empty string, so the difference label is blank.
    /// </summary>
    string GetStringParamB(int val, bool isPositiveGood)
    {
        string colorPositive, colorNegative;
        if(isPositiveGood)
        {
            colorPositive = MenuUtility.TextColorLightYellow;
            colorNegative = MenuUtility.TextColorLightBlue;
        }
        else
        {
            colorPositive = MenuUtility.TextColorLightBlue;
            colorNegative = MenuUtility.TextColorLightYellow;
        }

        string str = GetStringParamA(val);
        if(val < 0)
        {
            str = colorNegative + str;
        }
        else if(val > 0)
        {
            str = colorPositive + '+' + str;
        }
        else
        {
            str = string.Empty;
        }
        return str;
    }

    /// <summary>
    /// Float counterpart of the int version; a difference such as 0.001 is greater than zero and
    /// prints as "+0.00" in the positive colour.
    /// </summary>
    string GetStringParamB(float val, bool isPositiveGood)
    {
        string colorPositive, colorNegative;
        if(isPositiveGood)
        {
            colorPositive = MenuUtility.TextColorLightYellow;
            colorNegative = MenuUtility.TextColorLightBlue;
        }
        else
        {
            colorPositive = MenuUtility.TextColorLightBlue;
            colorNegative = MenuUtility.TextColorLightYellow;
        }

        string str = GetStringParamA(val);
        if(val < 0)
        {
            str = colorNegative + str;
        }
        else if(val > 0)
        {
            str = colorPositive + '+' + str;
        }
        else
        {
            str = string.Empty;
        }
        return str;
    }
}
