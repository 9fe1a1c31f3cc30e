/*
 * Builds and fills a vertical list of ability stats, where each stat is one row with a name, a
 * colon and a value label under its own group object. Init creates the rows once, and Start calls
 * it with defaults. Each Renew overload narrows its input to an AbilityData and level. The last of
 * them computes a BattleParameterAbility, hides every row, then shows only the rows whose category
 * rules match and whose value is nonzero. Shown rows are stacked top-down through a shared posY
 * that each display helper advances by one row height, so the order of the calls in Renew is the
 * on-screen order.
 */
using UnityEngine;
using System;

[System.Serializable]
internal sealed class LabelSetterStatusAbility : MonoBehaviour
{
	// -------------------------------------------------------------------
	private class ParamData
	{
		/// <summary>
		/// A row's text id; ChangeName can replace it while the row is in use.
		/// </summary>
		internal string					key;
		internal GameObject				group;
		internal UILabel				labelName;
		internal UILabel				labelColon;
		internal UILabel				labelParam;
		public ParamData(string key)
		{
			this.key = key;
		}

		/// <summary>
		/// Creates the row's group under the parent at the origin; its Y is set later by the
		/// display helpers when the row is shown.
		/// </summary>
		public void Init(int idx, GameObject parent, float posNameX, float posParamX)
		{
			GameObject obj;
			int fontSizeW = FontSizeW;
			int fontSizeH = FontSizeH;

			group = Utility.NewGameObject(parent);
			group.name = "Group (" + idx + " " + key + ")";
			MenuUtility.SetLocalPositionXY(group, 0, 0);

			// The collider is 400 wide and one row high, sitting slightly in front on Z.
			var box = group.AddComponent<BoxCollider>();
			box.center = new Vector3(0, 0, -1);
			box.size = new Vector3(400, CellH, 1);
			group.AddComponent<UIDragPanelContentsLimit>();
			// -------------------------------------------------------
			if (labelName == null) {
				// Each label is created only while still null, so the label-creation steps make
				// nothing new if run again.
				labelName = MenuUtility.LabelCreate(
								group,
								MenuUtility.GetText(key),
								fontSizeW,
								fontSizeH,
								UIWidget.Pivot.Left);
				obj = labelName.gameObject;
				MenuUtility.SetLocalPositionX(obj, posNameX);
				obj.name = "Label (ParamName)";
			}
			// -------------------------------------------------------
			if (labelColon == null) {
				labelColon = MenuUtility.LabelCreate(
								group,
								":",
								fontSizeW,
								fontSizeH,
								UIWidget.Pivot.Left);
				obj = labelColon.gameObject;
				MenuUtility.SetLocalPositionX(obj, 0);
				obj.name = "Label (Colon)";
			}
			// -------------------------------------------------------
			if (labelParam == null) {
				// Right-pivoted so the value's right edge sits at posParamX; the placeholder text
				// is overwritten whenever the row is shown.
				labelParam = MenuUtility.LabelCreate(
								group,
								"999",	// ★: ダミー文字.
								fontSizeW,
								fontSizeH,
								UIWidget.Pivot.Right);
				obj = labelParam.gameObject;
				MenuUtility.SetLocalPositionX(obj, posParamX);
				obj.name = "Label (Param)";
			}
		}

		/// <summary>
		/// Updates both the stored key and the visible name; the name label is only touched if it
		/// already exists.
		/// </summary>
		public void ChangeName(string key)
		{
			this.key = key;
    		if (labelName != null) {
				labelName.text = MenuUtility.GetText(this.key);
			}
		}
	}
	// -------------------------------------------------------------------

	private static readonly int FontSizeW = 35;
	private static readonly int FontSizeH = 40;

	/// <summary>
	/// The height of one row, used both for the collider and as the vertical step between shown
	/// rows.
	/// </summary>
	private static readonly float CellH = 35.0f;

	private bool blInit = false;
	private bool isDispCost = false;

	internal BattleParameterAbility		battleParameter;

	/// <summary>
	/// Rows are addressed by fixed index in Renew, so reordering or removing entries shifts which
	/// stat lands in which row.
	/// </summary>
	private ParamData[] paramDatas =
	{
		new ParamData("C_MENU_STATUS_ABILITY_COST"),						// No. 0
		new ParamData("C_MENU_STATUS_ABILITY_INFLUENCE_RADIUS"),
		new ParamData("C_MENU_STATUS_ABILITY_PREPARE_TIME"),
		new ParamData("C_MENU_STATUS_ABILITY_COOLTIME"),
		new ParamData("C_MENU_STATUS_ABILITY_ATTACK"),						// No. 4
		new ParamData("C_MENU_STATUS_ABILITY_SHOCK"),
		new ParamData("C_MENU_STATUS_ABILITY_PENETRATION"),
		new ParamData("C_MENU_STATUS_ABILITY_CUT"),
		new ParamData("C_MENU_STATUS_ABILITY_ACCURACY"),
		new ParamData("C_MENU_STATUS_ABILITY_ATTACK_DISTANCE"),
		new ParamData("C_MENU_STATUS_ABILITY_CRITICAL_RATE"),				// No. 10
		new ParamData("C_MENU_STATUS_ABILITY_MAGIC_ATTACK"),
		new ParamData("C_MENU_STATUS_ABILITY_FIRE"),
		new ParamData("C_MENU_STATUS_ABILITY_ICE"),
		new ParamData("C_MENU_STATUS_ABILITY_THUNDER"),
		new ParamData("C_MENU_STATUS_ABILITY_WIND"),
		new ParamData("C_MENU_STATUS_ABILITY_LIGHT"),
		new ParamData("C_MENU_STATUS_ABILITY_DARK"),
		new ParamData("C_MENU_STATUS_ABILITY_SHOCK"),
		new ParamData("C_MENU_STATUS_ABILITY_PENETRATION"),					// No. 19
		new ParamData("C_MENU_STATUS_ABILITY_CUT"),
		new ParamData("C_MENU_STATUS_ABILITY_INTENSITY"),					// No. 21
		new ParamData("C_MENU_STATUS_ABILITY_TIME"),
		new ParamData("C_MENU_STATUS_ABILITY_INCIDENCE"),
	};

	void Start()
	{
		Init();
	}

	internal void Init()
	{
		// Default layout: the cost row is shown, names start at x -200, and values end at x 100.
		Init(true, -200, 100);
	}

	internal void Init(bool isDispCost, float posNameX, float posParamX)
	{
		this.isDispCost = isDispCost;
		// isDispCost is stored on every call, but the rows are built only on the first call; later
		// calls cannot move the labels.
		if (blInit == true)							return;

		for (int num = 0 ; num < paramDatas.Length ; num++) {
			var paramData = paramDatas[num];
			paramData.Init(
				num,
				gameObject,
				posNameX,
				posParamX);
		}
		blInit = true;
	}

	internal void Renew(UserData userData, OwnedAbilityData ownedAbilityData)
	{
		Renew(ownedAbilityData);
	}

	internal void Renew(OwnedAbilityData ownedAbilityData)
	{
		// Items that are not abilities leave the display unchanged.
		if (MenuUtility.IsItemAbility(ownedAbilityData.itemData) == false)		return;

		Renew(
			ownedAbilityData.itemData.abilityData,
			ownedAbilityData.level);
	}

	internal void Renew(ItemData itemData)
	{
		if (MenuUtility.IsItemAbility(itemData) == false)						return;

		// A bare item has no owned level, so it is shown at level 1.
		Renew(
			itemData.abilityData,
			1);
	}

	internal void Renew(AbilityData abilityData, int level)
	{
        // Every row starts hidden, so rows not handled below (such as 18 to 20 outside their
        // debuff case) stay hidden. This needs Init to have run first, because group is null
        // before then.
        foreach (var obj in paramDatas) 
        {
		    obj.group.SetActive(false);
        }

		// A null abilityData turns on the extra rows 1, 2, 9 and 23 and turns off every
		// category-specific row.
		bool isAdditionalStatus  = (abilityData == null);
		bool isPhysicalAttack    = (abilityData != null && abilityData.category_id == AbilityCategory.PhysicalAttack);
		bool isHealAndAutoHeal   = (abilityData != null && (abilityData.category_id == AbilityCategory.Heal || abilityData.category_id == AbilityCategory.Auto));
		// Heal counts as both heal and buff, so a heal shows both its intensity row and its time
		// row.
		bool isBuff              = (abilityData != null && (abilityData.category_id == AbilityCategory.Buff || abilityData.category_id == AbilityCategory.Debuff || abilityData.category_id == AbilityCategory.Heal));
		bool isDebuff            = (abilityData != null && abilityData.category_id == AbilityCategory.Debuff);

		battleParameter = BattleParameterAbility.Create(abilityData, level);

		// The first row is centered half a row below the top. With CellH 35, the first row shown
		// sits at -17.5, the next at -52.5, and so on.
		float posY = -(CellH / 2);

		if (isDispCost == true) {								// 消費コスト.
			RenewParamDispInt(paramDatas[ 0], ref posY, true, battleParameter.cost);
		}

		if (isAdditionalStatus == true) {						// 有効範囲・距離 (追加ステータス).
			RenewParamDispFloat(paramDatas[ 1], ref posY, true, battleParameter.influence_radius);
		}

		if (isAdditionalStatus == true) {						// 準備時間 (追加ステータス).
			RenewParamDispTime(paramDatas[ 2], ref posY, true, battleParameter.prepare_time);
		}
		RenewParamDispTime(paramDatas[ 3], ref posY, true, battleParameter.cooltime);							// クールタイム

																										// -------------------------------------
																										// (A001) 基礎ステータス: 攻撃力・衝撃力・貫通力・斬撃力.
		RenewParamDispInt(paramDatas[ 4], ref posY, true, battleParameter.attack);						// 攻撃力.
		if (isPhysicalAttack == true) {
			RenewParamDispInt(paramDatas[ 5], ref posY, true, battleParameter.shock);					// 衝撃力.
		}
		if (isPhysicalAttack == true) {
			RenewParamDispInt(paramDatas[ 6], ref posY, true, battleParameter.penetration);				// 貫通力.
		}
		if (isPhysicalAttack == true) {
			RenewParamDispInt(paramDatas[ 7], ref posY, true, battleParameter.cut);						// 斬撃力.
		}
		if (isPhysicalAttack == true) {
			RenewParamDispInt(paramDatas[ 8], ref posY, true, battleParameter.accuracy);				// 命中率.
		}

		if (isAdditionalStatus == true) {						// 攻撃可能距離 (追加ステータス).
			RenewParamDispFloat(paramDatas[ 9], ref posY, true, battleParameter.attack_max_distance);
		}

		RenewParamDispRate(paramDatas[10], ref posY, true, battleParameter.critical_rate);					// クリティカル発生率.

																											// -------------------------------------
																											// (A002) 属性ステータス: 魔力とそれぞれの属性.
		RenewParamDispInt(paramDatas[11], ref posY, true, battleParameter.magic_attack);						// 魔力.
		// For rows 12 to 17, a debuff whose element matches shows a percentage under the
		// debuff-success-rate name. Otherwise the row shows a plain number and its element name is
		// restored, undoing any earlier rename.
		if (isDebuff && abilityData.element_type == AbilityElement.Fire) {
			RenewParamDispRate(paramDatas[12], ref posY, true, battleParameter.fire);							// 状態異常発生率.
			paramDatas[12].ChangeName("C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE");
		}
		else {
			RenewParamDispInt(paramDatas[12], ref posY, true, battleParameter.fire);						// 火属性.
			paramDatas[12].ChangeName("C_MENU_STATUS_ABILITY_FIRE");
		}
		if (isDebuff && abilityData.element_type == AbilityElement.Ice) {
			RenewParamDispRate(paramDatas[13], ref posY, true, battleParameter.ice);							// 状態異常発生率.
			paramDatas[13].ChangeName("C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE");
		}
		else {
			RenewParamDispInt(paramDatas[13], ref posY, true, battleParameter.ice);							// 氷属性.
			paramDatas[13].ChangeName("C_MENU_STATUS_ABILITY_ICE");
		}
		if (isDebuff && abilityData.element_type == AbilityElement.Thunder) {
			RenewParamDispRate(paramDatas[14], ref posY, true, battleParameter.thunder);						// 状態異常発生率.
			paramDatas[14].ChangeName("C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE");
		}
		else {
			RenewParamDispInt(paramDatas[14], ref posY, true, battleParameter.thunder);						// 雷属性.
			paramDatas[14].ChangeName("C_MENU_STATUS_ABILITY_THUNDER");
		}
		if (isDebuff && abilityData.element_type == AbilityElement.Wind) {
			RenewParamDispRate(paramDatas[15], ref posY, true, battleParameter.wind);							// 状態異常発生率.
			paramDatas[15].ChangeName("C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE");
		}
		else {
			RenewParamDispInt(paramDatas[15], ref posY, true, battleParameter.wind);						// 風属性.
			paramDatas[15].ChangeName("C_MENU_STATUS_ABILITY_WIND");
		}
		if (isDebuff && abilityData.element_type == AbilityElement.Light) {
			RenewParamDispRate(paramDatas[16], ref posY, true, battleParameter.light);							// 状態異常発生率.
			paramDatas[16].ChangeName("C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE");
		}
		else {
			RenewParamDispInt(paramDatas[16], ref posY, true, battleParameter.light);						// 光属性.
			paramDatas[16].ChangeName("C_MENU_STATUS_ABILITY_LIGHT");
		}
		if (isDebuff && abilityData.element_type == AbilityElement.Dark) {
			RenewParamDispRate(paramDatas[17], ref posY, true, battleParameter.dark);							// 状態異常発生率.
			paramDatas[17].ChangeName("C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE");
		}
		else {
			RenewParamDispInt(paramDatas[17], ref posY, true, battleParameter.dark);						// 闇属性.
			paramDatas[17].ChangeName("C_MENU_STATUS_ABILITY_DARK");
		}
		// Rows 18 to 20 appear only as the debuff success rate for the matching element. They are
		// renamed on show and never renamed back, because they are never shown otherwise.
		if (isDebuff && abilityData.element_type == AbilityElement.Cut) {
			RenewParamDispRate(paramDatas[18], ref posY, true, battleParameter.cut);							// 状態異常発生率.
			paramDatas[18].ChangeName("C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE");
		}
		if (isDebuff && abilityData.element_type == AbilityElement.Penetration) {
			RenewParamDispRate(paramDatas[19], ref posY, true, battleParameter.penetration);					// 状態異常発生率.
			paramDatas[19].ChangeName("C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE");
		}
		if (isDebuff && abilityData.element_type == AbilityElement.Shock) {
			RenewParamDispRate(paramDatas[20], ref posY, true, battleParameter.shock);							// 状態異常発生率.
			paramDatas[20].ChangeName("C_MENU_STATUS_ABILITY_DEBUFF_SUCCESS_RATE");
		}
																											// -------------------------------------
																											// (A002-2) 回復力: 魔力依存の特技：ヒール・オートヒール.

		if (isHealAndAutoHeal) {
			RenewParamDispIntensity(paramDatas[21], ref posY, true, battleParameter.intensity);					    // 回復量.
		}

																											// -------------------------------------
																											// (A002-3) 継続時間: 魔力依存の特技：バフ・デバフ・ヒール.
		if (isBuff) {
			RenewParamDispTime(paramDatas[22], ref posY, true, battleParameter.time);							// 効果時間.
		}

		if (isAdditionalStatus == true) {										// 確率 (追加ステータス).
			// incidence is scaled to a percentage; for example, 0.25 becomes 25 and displays as
			// "25.00%".
			RenewParamDispRate(paramDatas[23], ref posY, true, battleParameter.incidence * 100);				// 発動確率.
		}
	}

	private void RenewParamDispInt(ParamData paramData, ref float posY, bool isPositiveGood, int value)
	{
		// A zero value hides the row without consuming vertical space, so later rows move up.
		bool enable = (value != 0) ? true : false;
		if (enable == true) {
			paramData.labelParam.text = GetStringParamA(value);
			MenuUtility.SetLocalPositionY(paramData.group, posY);
			posY -= CellH;
		}
		paramData.group.SetActive(enable);
	}

	private void RenewParamDispFloat(ParamData paramData, ref float posY, bool isPositiveGood, float value)
	{
		bool enable = (value != 0) ? true : false;
		if (enable == true) {
			paramData.labelParam.text = GetStringParamA(value);
			MenuUtility.SetLocalPositionY(paramData.group, posY);
			posY -= CellH;
		}
		paramData.group.SetActive(enable);
	}

	private void RenewParamDispRate(ParamData paramData, ref float posY, bool isPositiveGood, float value)
	{
		bool enable = (value != 0) ? true : false;
		if (enable == true) {
			paramData.labelParam.text = GetStringParamA(value) + "%";
			MenuUtility.SetLocalPositionY(paramData.group, posY);
			posY -= CellH;
		}
		paramData.group.SetActive(enable);
	}

	private void RenewParamDispTime(ParamData paramData, ref float posY, bool isPositiveGood, float value)
	{
		bool enable = (value != 0) ? true : false;
		if (enable == true) {
			// The stored time is divided by the BATTLE_SPEED_NORMAL constant from the database;
			// for example, 10 with a constant of 2 shows "5.00". A constant of zero would give
			// infinity or NaN.
			var baseTime = Database<GameConstantDatabase,GameConstantData>.Get("BATTLE_SPEED_NORMAL").FloatValue; // DBから加速倍率を取る
			value /= baseTime;
			paramData.labelParam.text = GetStringParamA(value);
			MenuUtility.SetLocalPositionY(paramData.group, posY);
			posY -= CellH;
		}
		paramData.group.SetActive(enable);
	}

	private void RenewParamDispIntensity(ParamData paramData, ref float posY, bool isPositiveGood, int value)
	{
		bool enable = (value != 0) ? true : false;
		if (enable == true) {
			paramData.labelParam.text = GetStringParamIntensity(value);
			MenuUtility.SetLocalPositionY(paramData.group, posY);
			posY -= CellH;
		}
		paramData.group.SetActive(enable);
	}
	private string GetStringParamA(int val)
	{
		string str = "--";
		// Values at or above the type's maximum show "--" instead of a number.
		if (val < BattleParameterAbility.IntParamMax) {
			str = string.Empty + val;
		}
		return str;
	}
	private string GetStringParamA(float val)
	{
		string str = "--";
		if (val < BattleParameterAbility.FloatParamMax) {
			// Floats always show two decimals, so 3 becomes "3.00".
			str = val.ToString("F2");
		}
		return str;
	}
	private string GetStringParamIntensity(float val)
	{
		string str = "--";
		// Unlike the float overload, intensity uses its own cap and no fixed decimals, so 120
		// shows as "120".
		if (val < BattleParameterAbility.IntParamIntensityMax) {
			str = string.Empty + val;
		}
		return str;
	}
}
