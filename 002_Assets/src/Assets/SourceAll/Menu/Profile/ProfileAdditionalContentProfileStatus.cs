/*
 * Builds the character battle-status list of the profile screen, one striped row per battle
 * parameter. RunInit first waits for the base initialisation and the scroll-list setup, then
 * creates one BattleParameterCharacter and shares it across all rows. For each ParamType value it
 * builds a ParamData, and ParamData.Init picks a localised label and formats the matching stat as
 * an integer, two-decimal float, percentage or speed-scaled time. Each row is cloned from
 * categoryParamCloneSource under paramListParent and registered with the inherited recordList. Row
 * order follows the enum's declaration order.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal sealed class ProfileAdditionalContentProfileStatus : ProfileAdditionalContentProfileBase
{
	/// <summary>
	/// Holds the label and formatted value for one stat row; it is filled only by Init, and RunInit
	/// reads both strings straight after.
	/// </summary>
	private class ParamData
	{
		internal ProfileAdditionalContentProfileStatus.ParamType paramType = ProfileAdditionalContentProfileStatus.ParamType.Max;
		/// <summary>
		/// Both strings start empty and stay empty if Init gets a type with no case, such as Max.
		/// </summary>
		internal string strCategory = string.Empty;
		internal string strParam = string.Empty;

		public ParamData(ProfileAdditionalContentProfileStatus.ParamType paramType)
		{
			this.paramType = paramType;
		}

		/// <summary>
		/// Sets strCategory from a localisation key and strParam from the one battleParam field
		/// that matches paramType; every enum value except Max has a case.
		/// </summary>
		internal void Init(BattleParameterCharacter battleParam)
		{
			switch (this.paramType)
			{
			case ProfileAdditionalContentProfileStatus.ParamType.Hitpoint:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_HP");
				// The Hitpoint row shows hp_plus rather than a field named hp.
				this.strParam = this.GetParamStringInt(battleParam.hp_plus);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.Attack:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_ATTACK");
				this.strParam = this.GetParamStringInt(battleParam.attack);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.Shock:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_SHOCK");
				this.strParam = this.GetParamStringInt(battleParam.shock);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.Penetration:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_PENETRATION");
				this.strParam = this.GetParamStringInt(battleParam.penetration);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.Cut:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_CUT");
				this.strParam = this.GetParamStringInt(battleParam.cut);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.Accuracy:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_ACCURACY");
				this.strParam = this.GetParamStringInt(battleParam.accuracy);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.AttackDistance:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_ATTACK_DISTANCE");
				// Distance is a float, so it is shown with two decimals instead of as an integer.
				this.strParam = this.GetParamStringFloat(battleParam.attack_distance);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.AttackDelay:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_ATTACK_DELAY");
				// Delay goes through GetParamStringTime, which scales it by the normal battle
				// speed constant.
				this.strParam = this.GetParamStringTime(battleParam.attack_delay);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.CriticalHitProbability:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_CRITICAL_RATE");
				// The critical rate is taken as a fraction and shown as a percentage, while the
				// crit bonus rate below is shown unscaled.
				this.strParam = this.GetParamStringRate(battleParam.critical_rate);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.CriticalHitBonusRate:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_CRIT_BONUS_RATE");
				this.strParam = this.GetParamStringFloat(battleParam.crit_bonus_rate);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.MagicAttack:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_MAGIC_ATTACK");
				this.strParam = this.GetParamStringInt(battleParam.magic_attack);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.FireRevision:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_FIRE");
				this.strParam = this.GetParamStringInt(battleParam.fire);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.IceRevision:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_ICE");
				this.strParam = this.GetParamStringInt(battleParam.ice);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.ThunderRevision:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_THUNDER");
				this.strParam = this.GetParamStringInt(battleParam.thunder);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.WindRevision:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_WIND");
				this.strParam = this.GetParamStringInt(battleParam.wind);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.LightRevision:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_LIGHT");
				this.strParam = this.GetParamStringInt(battleParam.light);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.DarkRevision:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_DARK");
				this.strParam = this.GetParamStringInt(battleParam.dark);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.Defense:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_DEFENSE");
				this.strParam = this.GetParamStringInt(battleParam.defense);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.Dodge:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_DODGE");
				this.strParam = this.GetParamStringInt(battleParam.dodge);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.ShockResistance:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_SHOCK_RESISTANCE");
				this.strParam = this.GetParamStringInt(battleParam.shock_resistance);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.PenetrationResistance:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_PENETRTION_RESISTANCE");
				this.strParam = this.GetParamStringInt(battleParam.penetration_resistance);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.CutResistance:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_CUT_RESISTANCE");
				this.strParam = this.GetParamStringInt(battleParam.cut_resistance);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.MagicDefense:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_MAGIC_DEFENSE");
				this.strParam = this.GetParamStringInt(battleParam.magic_defense);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.FireResistance:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_FIRE_RESISTANCE");
				this.strParam = this.GetParamStringInt(battleParam.fire_resistance);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.IceResistance:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_ICE_RESISTANCE");
				this.strParam = this.GetParamStringInt(battleParam.ice_resistance);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.ThunderResistance:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_THUNDER_RESISTANCE");
				this.strParam = this.GetParamStringInt(battleParam.thunder_resistance);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.WindResistance:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_WIND_RESISTANCE");
				this.strParam = this.GetParamStringInt(battleParam.wind_resistance);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.LightResistance:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_LIGHT_RESISTANCE");
				this.strParam = this.GetParamStringInt(battleParam.light_resistance);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.DarkResistance:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_DARK_RESISTANCE");
				this.strParam = this.GetParamStringInt(battleParam.dark_resistance);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.Strength:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_STRENGTH");
				this.strParam = this.GetParamStringInt(battleParam.strength);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.Dexterity:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_DEXTERITY");
				this.strParam = this.GetParamStringInt(battleParam.dexterity);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.Agility:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_AGILITY");
				this.strParam = this.GetParamStringInt(battleParam.agility);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.Vitality:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_VITALITY");
				this.strParam = this.GetParamStringInt(battleParam.vitality);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.Intelligence:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_INTELLIGENCE");
				this.strParam = this.GetParamStringInt(battleParam.intelligence);
				break;
			case ProfileAdditionalContentProfileStatus.ParamType.Mind:
				this.strCategory = MenuUtility.GetText("C_MENU_STATUS_CHARACTER_MIND");
				this.strParam = this.GetParamStringInt(battleParam.mind);
				break;
			}
		}

		/// <summary>
		/// Plain decimal text with no grouping, e.g. 1200 gives "1200".
		/// </summary>
		private string GetParamStringInt(int value)
		{
			return string.Empty + value;
		}

		/// <summary>
		/// Always two decimals, e.g. 1.5 gives "1.50" and 3 gives "3.00".
		/// </summary>
		private string GetParamStringFloat(float value)
		{
			return value.ToString("F2");
		}

		/// <summary>
		/// Multiplies by 100 before formatting, e.g. 0.125 becomes 12.5 and then "12.50%".
		/// </summary>
		private string GetParamStringRate(float value)
		{
			value *= 100f;
			return value.ToString("F2") + "%";
		}

		/// <summary>
		/// Divides the raw delay by the BATTLE_SPEED_NORMAL constant and shows two decimals; e.g.
		/// 60 with a constant of 30 gives "2.00".
		/// </summary>
		private string GetParamStringTime(float value)
		{
			// The constant is read from the database on each call, so it must be loaded before any
			// AttackDelay row is built.
			float floatValue = Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_SPEED_NORMAL").FloatValue;
			value /= floatValue;
			return value.ToString("F2");
		}
	}

	/// <summary>
	/// Container that the cloned rows are parented under and that the record list is set up on.
	/// </summary>
	[SerializeField]
	private GameObject paramListParent;

	/// <summary>
	/// Template row; each stat gets its own clone, and the template itself is never filled.
	/// </summary>
	[SerializeField]
	private ProfileAdditionalContentParamCategory categoryParamCloneSource;

	public ProfileAdditionalContentProfileStatus()
	{
	}

	/// <summary>
	/// Coroutine that builds every row. The base RunInit and the record-list setup must finish
	/// first, because rows are added to recordList afterwards.
	/// </summary>
	internal override IEnumerator RunInit()
	{
		yield return base.StartCoroutine(base.RunInit());

		// Fixed clip area and scroll bar placement for this list, passed to the base list setup.
		Rect rectClip = new Rect(0f, 0f, 550f, 530f);
		Rect rectScrollBar = new Rect(85f, -10f, 11f, 500f);

		yield return base.StartCoroutine(base.RunRecordListInit(this.paramListParent, 35f, rectClip, rectScrollBar, 1));

		// One parameter object is created here and read by all 35 rows, so every row shows values
		// from the same snapshot.
		BattleParameterCharacter battleParam = BattleParameterCharacter.Create();
		// Starting at 1 makes the first row get false for the stripe flag below, then alternating
		// true and false.
		int cnt = 1;
		// The bound 35 equals the number of ParamType values before Max, so i covers Hitpoint (0)
		// through Mind (34). Adding an enum value means changing this bound too.
		for (int i = 0; i < 35; i++)
		{
			ProfileAdditionalContentProfileStatus.ParamData data = new ProfileAdditionalContentProfileStatus.ParamData((ProfileAdditionalContentProfileStatus.ParamType)i);
			data.Init(battleParam);

			// Clones the template under paramListParent.
			ProfileAdditionalContentParamCategory param = MenuUtility.Clone<ProfileAdditionalContentParamCategory>(this.paramListParent, this.categoryParamCloneSource.gameObject);
			// The first argument alternates per row, e.g. cnt 1 gives false and cnt 2 gives true.
			param.Setup(cnt % 2 == 0, data.strCategory, data.strParam);
			this.recordList.AddRecord(param);
			cnt++;
		}
		// Gives one more iteration before the coroutine ends.
		yield return 0;
	}

	/// <summary>
	/// Declaration order is display order, because RunInit casts the loop index straight to this
	/// type.
	/// </summary>
	private enum ParamType
	{
		Hitpoint,
		Attack,
		Shock,
		Penetration,
		Cut,
		Accuracy,
		AttackDistance,
		AttackDelay,
		CriticalHitProbability,
		CriticalHitBonusRate,
		MagicAttack,
		FireRevision,
		IceRevision,
		ThunderRevision,
		WindRevision,
		LightRevision,
		DarkRevision,
		Defense,
		Dodge,
		ShockResistance,
		PenetrationResistance,
		CutResistance,
		MagicDefense,
		FireResistance,
		IceResistance,
		ThunderResistance,
		WindResistance,
		LightResistance,
		DarkResistance,
		Strength,
		Dexterity,
		Agility,
		Vitality,
		Intelligence,
		Mind,
		/// <summary>
		/// Only a count and a default; Init has no case for it, and the loop stops before it.
		/// </summary>
		Max
	}
}
