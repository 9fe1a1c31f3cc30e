/*
 * Builds a character's battle stat totals from player level, job level and up to seven equipped
 * items. The static Create overloads gather these inputs from the global user, raid status and
 * owned-item lists, from a guest profile, from a single item, or from an explicit weapon and
 * clothes pair, and each one ends in the constructor. The constructor adds the level-table and
 * job-table bonuses, then each item through AddEquip, which scales the item's stats by the
 * reinforcement row for its level and collects weapon target tables and attached auto abilities.
 * Attack delay is worked out afterwards from the weapon and the rows AddEquip returned, and then
 * the summed stats are clamped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each instance is a one-shot calculation: every stat is filled in by the constructor and left in
/// internal mutable fields, and nothing recomputes them when the inputs change.
/// </summary>
internal class BattleParameterCharacter
{
	/// <summary>
	/// The constructor's inputs are stored so that DumpLog can print them next to the totals they
	/// produced.
	/// </summary>
	private int level;

	private Job jobId;

	private int jobLevel;

	/// <summary>
	/// Each slot holds an item definition, or null when the slot is empty. The matching Lv field is
	/// the level used to look up that item's reinforcement row.
	/// </summary>
	private EquippableItemData weaponData;

	private int weaponLv;

	private EquippableItemData clothesData;

	private int clothesLv;

	private EquippableItemData hatData;

	private int hatLv;

	private EquippableItemData glassesData;

	private int glassesLv;

	private EquippableItemData maskData;

	private int maskLv;

	private EquippableItemData ringData;

	private int ringLv;

	private EquippableItemData pendantData;

	private int pendantLv;

	/// <summary>
	/// The stat fields start at zero and only accumulate, in this order: level table, job table,
	/// then each equipped item, before they are clamped at the end of the constructor.
	/// </summary>
	internal int attack;

	internal int shock;

	internal int penetration;

	internal int cut;

	/// <summary>
	/// shock, penetration and cut above, like attack_distance and critical_rate below, receive
	/// values only from equipment, because neither the level table nor the job table adds them.
	/// </summary>
	internal int accuracy;

	internal float attack_distance;

	/// <summary>
	/// attack_delay is not a sum. The constructor assigns it from the weapon, or from the first
	/// non-empty slot, after all the items have been added.
	/// </summary>
	internal float attack_delay;

	internal float critical_rate;

	internal float crit_bonus_rate;

	internal int magic_attack;

	internal int fire;

	internal int ice;

	internal int thunder;

	internal int wind;

	internal int light;

	internal int dark;

	internal int defense;

	internal int dodge;

	internal int shock_resistance;

	internal int penetration_resistance;

	internal int cut_resistance;

	internal int magic_defense;

	internal int fire_resistance;

	internal int ice_resistance;

	internal int thunder_resistance;

	internal int wind_resistance;

	internal int light_resistance;

	internal int dark_resistance;

	internal int strength;

	internal int dexterity;

	internal int agility;

	internal int vitality;

	internal int intelligence;

	internal int mind;

	/// <summary>
	/// hp_plus is clamped with the wider HP range. action_point_plus and ability_cost_plus get
	/// level-table and equipment values but nothing from the job table.
	/// </summary>
	internal int hp_plus;

	internal int action_point_plus;

	internal int ability_cost_plus;

	/// <summary>
	/// boost and specific are summed over the items in AddEquip but are not passed through any of
	/// the Clamp methods.
	/// </summary>
	internal float boost;

	internal int specific;

	/// <summary>
	/// Gets one entry per equipped item that carries an attached auto ability, in slot order from
	/// weapon to pendant.
	/// </summary>
	internal List<BattleAbilityData> equipAttachAutoAbilityDataList = new List<BattleAbilityData>();

	/// <summary>
	/// Stays null when the level is below 1 or the job is NoEffect or lower, and in that case its
	/// bonuses and its attack-delay reduction are skipped.
	/// </summary>
	private PcLevelData pcLevelData;

	private JobLevelData jobLevelData;

	/// <summary>
	/// The reinforcement rows that AddEquip returns are kept so the constructor can read each
	/// slot's attack_delay_factor. A null row stands for a factor of 1.
	/// </summary>
	private ReinforceEquippableItemData reinforceDataWeapon;

	private ReinforceEquippableItemData reinforceDataCloth;

	private ReinforceEquippableItemData reinforceDataHat;

	private ReinforceEquippableItemData reinforceDataGlasses;

	private ReinforceEquippableItemData reinforceDataMask;

	private ReinforceEquippableItemData reinforceDataRing;

	private ReinforceEquippableItemData reinforceDataPendant;

	/// <summary>
	/// These stay null unless an added item has the Weapon category and a specific effect. A later
	/// such item would replace the earlier tables.
	/// </summary>
	internal Dictionary<int, int> specificEffectTargetEnemyAddTable;

	internal Dictionary<int, int> specificEffectTargetRaidBossAddTable;

	/// <summary>
	/// These are the bounds used by the Clamp methods: ±999 for integer stats, ±9999 for hp_plus
	/// and ±999.9 for float stats.
	/// </summary>
	internal static readonly int IntParamMin = -999;

	internal static readonly int IntParamMax = 999;

	internal static readonly int IntParamHpMin = -9999;

	internal static readonly int IntParamHpMax = 9999;

	internal static readonly float FloatParamMin = -999.9f;

	internal static readonly float FloatParamMax = 999.9f;

	/// <summary>
	/// Uses the current user's level, job level and equipment, but takes the job id from the raid
	/// status rather than from the user data. Items are resolved against the global owned-item
	/// list.
	/// </summary>
	internal static BattleParameterCharacter Create()
	{
		UserData referenceValue = GameManager.UserData.ReferenceValue;
		RaidStatusData referenceValue2 = GameManager.RaidStatusData.ReferenceValue;
		return Create(referenceValue.level, referenceValue2.user_raid.job_id, referenceValue.job_level, referenceValue.equipment);
	}

	/// <summary>
	/// Same as the parameterless overload for a supplied user, except that the job id still comes
	/// from the global raid status.
	/// </summary>
	internal static BattleParameterCharacter Create(UserData userData)
	{
		RaidStatusData referenceValue = GameManager.RaidStatusData.ReferenceValue;
		return Create(userData.level, referenceValue.user_raid.job_id, userData.job_level, userData.equipment);
	}

	/// <summary>
	/// For a guest profile, items are resolved against the profile's own equippableItems list, not
	/// the local player's. A warning-level log line records the job and job level used.
	/// </summary>
	internal static BattleParameterCharacter Create(UserProfileData userProfileData, Job jobId, int jobLevel)
	{
		_Log.W("BattleParameterCharacter.Create() Guest jobId:" + jobId + " jobLevel:" + jobLevel);
		return Create(userProfileData.level, jobId, jobLevel, userProfileData.equippableItems, userProfileData.equipment);
	}

	/// <summary>
	/// Resolves the equipment against the global owned-item list.
	/// </summary>
	internal static BattleParameterCharacter Create(int level, Job jobId, int jobLevel, EquipmentData equipment)
	{
		return Create(level, jobId, jobLevel, GameManager.EquippableItems.ReferenceValue, equipment);
	}

	/// <summary>
	/// Each of the seven equipment ids is resolved into an item definition and a level, and the
	/// results are passed positionally to the constructor.
	/// </summary>
	internal static BattleParameterCharacter Create(int level, Job jobId, int jobLevel, List<OwnedEquippableItemData> equippableItems, EquipmentData equipment)
	{
		EquippableItemData refData = null;
		EquippableItemData refData2 = null;
		EquippableItemData refData3 = null;
		EquippableItemData refData4 = null;
		EquippableItemData refData5 = null;
		EquippableItemData refData6 = null;
		EquippableItemData refData7 = null;
		// These starting values of 1 are always overwritten, because GetDataAndLevel sets 0 when
		// an item is not found.
		int refLevel = 1;
		int refLevel2 = 1;
		int refLevel3 = 1;
		int refLevel4 = 1;
		int refLevel5 = 1;
		int refLevel6 = 1;
		int refLevel7 = 1;
		GetDataAndLevel(equipment.weapon_item_id, equippableItems, ref refData, ref refLevel);
		GetDataAndLevel(equipment.clothes_item_id, equippableItems, ref refData2, ref refLevel2);
		GetDataAndLevel(equipment.hat_item_id, equippableItems, ref refData3, ref refLevel3);
		GetDataAndLevel(equipment.glasses_item_id, equippableItems, ref refData4, ref refLevel4);
		GetDataAndLevel(equipment.mask_item_id, equippableItems, ref refData5, ref refLevel5);
		GetDataAndLevel(equipment.ring_item_id, equippableItems, ref refData6, ref refLevel6);
		GetDataAndLevel(equipment.pendant_item_id, equippableItems, ref refData7, ref refLevel7);
		return new BattleParameterCharacter(level, jobId, jobLevel, refData, refLevel, refData2, refLevel2, refData3, refLevel3, refData4, refLevel4, refData5, refLevel5, refData6, refLevel6, refData7, refLevel7);
	}

	/// <summary>
	/// Builds a character wearing only one item, placed by its category: category_id 1 goes to
	/// weapon, 2 to clothes, and so on up to 7 for pendant. The other slots get null data and level
	/// 0.
	/// </summary>
	internal static BattleParameterCharacter Create(int level, Job jobId, int jobLevel, EquippableItemData equipData, int equipLv)
	{
		// The 101-entry arrays require category_id to fall within 1..101, but only indices 0 to 6
		// are read. An item with a category above 7 is therefore dropped, and the character is
		// built as if nothing were equipped.
		EquippableItemData[] array = new EquippableItemData[101];
		int[] array2 = new int[101];
		int num = (int)(equipData.category_id - 1);
		array[num] = equipData;
		array2[num] = equipLv;
		EquippableItemData weaponData = array[0];
		int weaponLv = array2[0];
		EquippableItemData clothesData = array[1];
		int clothesLv = array2[1];
		EquippableItemData hatData = array[2];
		int hatLv = array2[2];
		EquippableItemData glassesData = array[3];
		int glassesLv = array2[3];
		EquippableItemData maskData = array[4];
		int maskLv = array2[4];
		EquippableItemData ringData = array[5];
		int ringLv = array2[5];
		EquippableItemData pendantData = array[6];
		int pendantLv = array2[6];
		return new BattleParameterCharacter(level, jobId, jobLevel, weaponData, weaponLv, clothesData, clothesLv, hatData, hatLv, glassesData, glassesLv, maskData, maskLv, ringData, ringLv, pendantData, pendantLv);
	}

	/// <summary>
	/// Equips only a weapon and clothes. The remaining slots are passed as null with level 1, and
	/// the level is never used for an empty slot.
	/// </summary>
	internal static BattleParameterCharacter Create(int level, Job jobId, int jobLevel, EquippableItemData weaponData, int weaponLv, EquippableItemData clothesData, int clothesLv)
	{
		return new BattleParameterCharacter(level, jobId, jobLevel, weaponData, weaponLv, clothesData, clothesLv, null, 1, null, 1, null, 1, null, 1, null, 1);
	}

	/// <summary>
	/// The order of steps matters. The level and job bonuses come first, then the items through
	/// AddEquip, whose reinforcement rows attack_delay needs. Clamping runs last, so intermediate
	/// sums may pass the limits.
	/// </summary>
	internal BattleParameterCharacter(int level, Job jobId, int jobLevel, EquippableItemData weaponData, int weaponLv, EquippableItemData clothesData, int clothesLv, EquippableItemData hatData, int hatLv, EquippableItemData glassesData, int glassesLv, EquippableItemData maskData, int maskLv, EquippableItemData ringData, int ringLv, EquippableItemData pendantData, int pendantLv)
	{
		this.level = level;
		this.jobId = jobId;
		this.jobLevel = jobLevel;
		this.weaponData = weaponData;
		this.weaponLv = weaponLv;
		this.clothesData = clothesData;
		this.clothesLv = clothesLv;
		this.hatData = hatData;
		this.hatLv = hatLv;
		this.glassesData = glassesData;
		this.glassesLv = glassesLv;
		this.maskData = maskData;
		this.maskLv = maskLv;
		this.ringData = ringData;
		this.ringLv = ringLv;
		this.pendantData = pendantData;
		this.pendantLv = pendantLv;
		pcLevelData = null;
		// Levels of 0 or below skip the table lookup, so the character gets no level bonuses and
		// no level-based attack-delay reduction.
		if (1 <= level)
		{
			pcLevelData = PcLevelDatabase.GetData(level);
		}
		jobLevelData = null;
		// Both conditions must hold. A job at or below NoEffect, or a job level under 1, gives no
		// job bonuses.
		if (Job.NoEffect < jobId && 1 <= jobLevel)
		{
			jobLevelData = JobLevelDatabase.GetData(jobId, jobLevel);
		}
		// The level table names some columns differently: hp feeds hp_plus, and max_action_point
		// and max_ability_cost feed the two plus stats.
		if (pcLevelData != null)
		{
			attack += pcLevelData.attack;
			accuracy += pcLevelData.accuracy;
			crit_bonus_rate += pcLevelData.crit_bonus_rate;
			magic_attack += pcLevelData.magic_attack;
			fire += pcLevelData.fire;
			ice += pcLevelData.ice;
			thunder += pcLevelData.thunder;
			wind += pcLevelData.wind;
			light += pcLevelData.light;
			dark += pcLevelData.dark;
			defense += pcLevelData.defense;
			dodge += pcLevelData.dodge;
			shock_resistance += pcLevelData.shock_resistance;
			penetration_resistance += pcLevelData.penetration_resistance;
			cut_resistance += pcLevelData.cut_resistance;
			magic_defense += pcLevelData.magic_defense;
			fire_resistance += pcLevelData.fire_resistance;
			ice_resistance += pcLevelData.ice_resistance;
			thunder_resistance += pcLevelData.thunder_resistance;
			wind_resistance += pcLevelData.wind_resistance;
			light_resistance += pcLevelData.light_resistance;
			dark_resistance += pcLevelData.dark_resistance;
			strength += pcLevelData.strength;
			dexterity += pcLevelData.dexterity;
			agility += pcLevelData.agility;
			vitality += pcLevelData.vitality;
			intelligence += pcLevelData.intelligence;
			mind += pcLevelData.mind;
			hp_plus += pcLevelData.hp;
			action_point_plus += pcLevelData.max_action_point;
			ability_cost_plus += pcLevelData.max_ability_cost;
		}
		// The job table adds the same stats as the level table apart from the action-point and
		// ability-cost bonuses.
		if (jobLevelData != null)
		{
			attack += jobLevelData.attack;
			accuracy += jobLevelData.accuracy;
			crit_bonus_rate += jobLevelData.crit_bonus_rate;
			magic_attack += jobLevelData.magic_attack;
			fire += jobLevelData.fire;
			ice += jobLevelData.ice;
			thunder += jobLevelData.thunder;
			wind += jobLevelData.wind;
			light += jobLevelData.light;
			dark += jobLevelData.dark;
			defense += jobLevelData.defense;
			dodge += jobLevelData.dodge;
			shock_resistance += jobLevelData.shock_resistance;
			penetration_resistance += jobLevelData.penetration_resistance;
			cut_resistance += jobLevelData.cut_resistance;
			magic_defense += jobLevelData.magic_defense;
			fire_resistance += jobLevelData.fire_resistance;
			ice_resistance += jobLevelData.ice_resistance;
			thunder_resistance += jobLevelData.thunder_resistance;
			wind_resistance += jobLevelData.wind_resistance;
			light_resistance += jobLevelData.light_resistance;
			dark_resistance += jobLevelData.dark_resistance;
			strength += jobLevelData.strength;
			dexterity += jobLevelData.dexterity;
			agility += jobLevelData.agility;
			vitality += jobLevelData.vitality;
			intelligence += jobLevelData.intelligence;
			mind += jobLevelData.mind;
			hp_plus += jobLevelData.hp_plus;
		}
		// AddEquip adds each item's stats and returns its reinforcement row, or null when the slot
		// is empty or no row exists for that level.
		reinforceDataWeapon = AddEquip(weaponData, weaponLv);
		reinforceDataCloth = AddEquip(clothesData, clothesLv);
		reinforceDataHat = AddEquip(hatData, hatLv);
		reinforceDataGlasses = AddEquip(glassesData, glassesLv);
		reinforceDataMask = AddEquip(maskData, maskLv);
		reinforceDataRing = AddEquip(ringData, ringLv);
		reinforceDataPendant = AddEquip(pendantData, pendantLv);
		// A slot without a reinforcement row uses a factor of 1, so its item's attack_delay counts
		// at full value.
		float num = ((reinforceDataWeapon == null) ? 1f : reinforceDataWeapon.attack_delay_factor);
		float num2 = ((reinforceDataCloth == null) ? 1f : reinforceDataCloth.attack_delay_factor);
		float num3 = ((reinforceDataHat == null) ? 1f : reinforceDataHat.attack_delay_factor);
		float num4 = ((reinforceDataGlasses == null) ? 1f : reinforceDataGlasses.attack_delay_factor);
		float num5 = ((reinforceDataMask == null) ? 1f : reinforceDataMask.attack_delay_factor);
		float num6 = ((reinforceDataRing == null) ? 1f : reinforceDataRing.attack_delay_factor);
		float num7 = ((reinforceDataPendant == null) ? 1f : reinforceDataPendant.attack_delay_factor);
		// A character with no items keeps an attack delay of 0.
		attack_delay = 0f;
		if (weaponData != null)
		{
			// With a weapon, the base delay is the weapon's own delay scaled by its factor. Each
			// other source then applies a proportional reduction. Example: a weapon delay of 2.0
			// with factor 1 gives 2.0. A level reduction of 0.1 makes it 1.8. Clothes with delay
			// 0.05 and factor 2 multiply it by 0.9, giving 1.62.
			attack_delay = weaponData.attack_delay * num;
			if (pcLevelData != null)
			{
				attack_delay *= 1f - pcLevelData.attack_delay;
			}
			if (jobLevelData != null)
			{
				attack_delay *= 1f - jobLevelData.attack_delay;
			}
			if (clothesData != null)
			{
				attack_delay *= 1f - clothesData.attack_delay * num2;
			}
			if (hatData != null)
			{
				attack_delay *= 1f - hatData.attack_delay * num3;
			}
			if (glassesData != null)
			{
				attack_delay *= 1f - glassesData.attack_delay * num4;
			}
			if (maskData != null)
			{
				attack_delay *= 1f - maskData.attack_delay * num5;
			}
			if (ringData != null)
			{
				attack_delay *= 1f - ringData.attack_delay * num6;
			}
			if (pendantData != null)
			{
				attack_delay *= 1f - pendantData.attack_delay * num7;
			}
		}
		else if (clothesData != null)
		{
			// Without a weapon, only the first non-empty slot is used, checked in the order
			// clothes, hat, glasses, mask, ring, pendant. Its own delay times its factor becomes
			// the value, and the level, job and remaining items are ignored.
			attack_delay = clothesData.attack_delay * num2;
		}
		else if (hatData != null)
		{
			attack_delay = hatData.attack_delay * num3;
		}
		else if (glassesData != null)
		{
			attack_delay = glassesData.attack_delay * num4;
		}
		else if (maskData != null)
		{
			attack_delay = maskData.attack_delay * num5;
		}
		else if (ringData != null)
		{
			attack_delay = ringData.attack_delay * num6;
		}
		else if (pendantData != null)
		{
			attack_delay = pendantData.attack_delay * num7;
		}
		// Clamping runs once, after all contributions have been added, so each total is bounded
		// rather than each individual addition.
		Clamp(ref attack);
		Clamp(ref shock);
		Clamp(ref penetration);
		Clamp(ref cut);
		Clamp(ref accuracy);
		Clamp(ref attack_distance);
		Clamp(ref critical_rate);
		Clamp(ref crit_bonus_rate);
		Clamp(ref magic_attack);
		Clamp(ref fire);
		Clamp(ref ice);
		Clamp(ref thunder);
		Clamp(ref wind);
		Clamp(ref light);
		Clamp(ref dark);
		Clamp(ref defense);
		Clamp(ref dodge);
		Clamp(ref shock_resistance);
		Clamp(ref penetration_resistance);
		Clamp(ref cut_resistance);
		Clamp(ref magic_defense);
		Clamp(ref fire_resistance);
		Clamp(ref ice_resistance);
		Clamp(ref thunder_resistance);
		Clamp(ref wind_resistance);
		Clamp(ref light_resistance);
		Clamp(ref dark_resistance);
		Clamp(ref strength);
		Clamp(ref dexterity);
		Clamp(ref agility);
		Clamp(ref vitality);
		Clamp(ref intelligence);
		Clamp(ref mind);
		ClampHp(ref hp_plus);
		Clamp(ref action_point_plus);
		Clamp(ref ability_cost_plus);
		Clamp(ref attack_delay);
	}

	/// <summary>
	/// Each bound is checked separately. A value inside the range is left unchanged, and NaN passes
	/// through because both comparisons are false for it.
	/// </summary>
	private void Clamp(ref float value)
	{
		if (value < FloatParamMin)
		{
			value = FloatParamMin;
		}
		if (value > FloatParamMax)
		{
			value = FloatParamMax;
		}
	}

	private void Clamp(ref int value)
	{
		if (value < IntParamMin)
		{
			value = IntParamMin;
		}
		if (value > IntParamMax)
		{
			value = IntParamMax;
		}
	}

	/// <summary>
	/// Same as the integer clamp but with the ±9999 range, which only hp_plus uses.
	/// </summary>
	private void ClampHp(ref int value)
	{
		if (value < IntParamHpMin)
		{
			value = IntParamHpMin;
		}
		if (value > IntParamHpMax)
		{
			value = IntParamHpMax;
		}
	}

	/// <summary>
	/// Adds one item's stats to the totals. If a reinforcement row exists for the item's
	/// reinforcement group and level, the base stats are scaled by that row's factors first.
	/// Returns the row, or null, for the attack-delay step.
	/// </summary>
	private ReinforceEquippableItemData AddEquip(EquippableItemData data, int level)
	{
		if (data == null)
		{
			return null;
		}
		// These base values are used unchanged when no reinforcement row is found for the item's
		// level.
		int num = data.attack;
		int num2 = data.shock;
		int num3 = data.penetration;
		int num4 = data.cut;
		int num5 = data.accuracy;
		float num6 = data.attack_distance;
		float num7 = data.critical_rate;
		float num8 = data.crit_bonus_rate;
		int num9 = data.magic_attack;
		int num10 = data.fire;
		int num11 = data.ice;
		int num12 = data.thunder;
		int num13 = data.wind;
		int num14 = data.light;
		int num15 = data.dark;
		int num16 = data.defense;
		int num17 = data.dodge;
		int num18 = data.shock_resistance;
		int num19 = data.penetration_resistance;
		int num20 = data.cut_resistance;
		int num21 = data.magic_defense;
		int num22 = data.fire_resistance;
		int num23 = data.ice_resistance;
		int num24 = data.thunder_resistance;
		int num25 = data.wind_resistance;
		int num26 = data.light_resistance;
		int num27 = data.dark_resistance;
		int num28 = data.strength;
		int num29 = data.dexterity;
		int num30 = data.agility;
		int num31 = data.vitality;
		int num32 = data.intelligence;
		int num33 = data.mind;
		int num34 = data.hp_plus;
		int num35 = data.action_point_plus;
		int num36 = data.ability_cost_plus;
		// boost only counts for items whose boost is enabled. Otherwise the item contributes 0.
		float num37 = 0f;
		if (data.IsEnableBoost)
		{
			num37 = data.boost_factor;
		}
		// Without reinforcement, specific is the larger of the boss and enemy additions. Example:
		// boss 10 and enemy 20 give 20.
		int num38 = 0;
		if (data.IsEnableSpecificEffect)
		{
			num38 = Mathf.Max(data.specificEnemyGroupData.target_boss_1_add, data.specificEnemyGroupData.target_enemy_1_add);
		}
		// Integer stats are scaled as base times factor and passed through MenuUtility.CeilToInt.
		// Float stats such as attack_distance are scaled without rounding.
		ReinforceEquippableItemData reinforceEquippableItemData = ReinforceEquippableItemDatabase.Get(data.reinforcement_group_id, level);
		if (reinforceEquippableItemData != null)
		{
			num = MenuUtility.CeilToInt((float)data.attack * reinforceEquippableItemData.attack_factor);
			num2 = MenuUtility.CeilToInt((float)data.shock * reinforceEquippableItemData.shock_factor);
			num3 = MenuUtility.CeilToInt((float)data.penetration * reinforceEquippableItemData.penetration_factor);
			num4 = MenuUtility.CeilToInt((float)data.cut * reinforceEquippableItemData.cut_factor);
			num5 = MenuUtility.CeilToInt((float)data.accuracy * reinforceEquippableItemData.accuracy_factor);
			num6 = data.attack_distance * reinforceEquippableItemData.attack_distance_factor;
			num7 = data.critical_rate * reinforceEquippableItemData.critical_rate_factor;
			num8 = data.crit_bonus_rate * reinforceEquippableItemData.crit_bonus_rate_factor;
			num9 = MenuUtility.CeilToInt((float)data.magic_attack * reinforceEquippableItemData.magic_attack_factor);
			num10 = MenuUtility.CeilToInt((float)data.fire * reinforceEquippableItemData.fire_factor);
			num11 = MenuUtility.CeilToInt((float)data.ice * reinforceEquippableItemData.ice_factor);
			num12 = MenuUtility.CeilToInt((float)data.thunder * reinforceEquippableItemData.thunder_factor);
			num13 = MenuUtility.CeilToInt((float)data.wind * reinforceEquippableItemData.wind_factor);
			num14 = MenuUtility.CeilToInt((float)data.light * reinforceEquippableItemData.light_factor);
			num15 = MenuUtility.CeilToInt((float)data.dark * reinforceEquippableItemData.dark_factor);
			num16 = MenuUtility.CeilToInt((float)data.defense * reinforceEquippableItemData.defense_factor);
			num17 = MenuUtility.CeilToInt((float)data.dodge * reinforceEquippableItemData.dodge_factor);
			num18 = MenuUtility.CeilToInt((float)data.shock_resistance * reinforceEquippableItemData.shock_resistance_factor);
			num19 = MenuUtility.CeilToInt((float)data.penetration_resistance * reinforceEquippableItemData.penetration_resistance_factor);
			num20 = MenuUtility.CeilToInt((float)data.cut_resistance * reinforceEquippableItemData.cut_resistance_factor);
			num21 = MenuUtility.CeilToInt((float)data.magic_defense * reinforceEquippableItemData.magic_defense_factor);
			num22 = MenuUtility.CeilToInt((float)data.fire_resistance * reinforceEquippableItemData.fire_resistance_factor);
			num23 = MenuUtility.CeilToInt((float)data.ice_resistance * reinforceEquippableItemData.ice_resistance_factor);
			num24 = MenuUtility.CeilToInt((float)data.thunder_resistance * reinforceEquippableItemData.thunder_resistance_factor);
			num25 = MenuUtility.CeilToInt((float)data.wind_resistance * reinforceEquippableItemData.wind_resistance_factor);
			num26 = MenuUtility.CeilToInt((float)data.light_resistance * reinforceEquippableItemData.light_resistance_factor);
			num27 = MenuUtility.CeilToInt((float)data.dark_resistance * reinforceEquippableItemData.dark_resistance_factor);
			num28 = MenuUtility.CeilToInt((float)data.strength * reinforceEquippableItemData.strength_factor);
			num29 = MenuUtility.CeilToInt((float)data.dexterity * reinforceEquippableItemData.dexterity_factor);
			num30 = MenuUtility.CeilToInt((float)data.agility * reinforceEquippableItemData.agility_factor);
			num31 = MenuUtility.CeilToInt((float)data.vitality * reinforceEquippableItemData.vitality_factor);
			num32 = MenuUtility.CeilToInt((float)data.intelligence * reinforceEquippableItemData.intelligence_factor);
			num33 = MenuUtility.CeilToInt((float)data.mind * reinforceEquippableItemData.mind_factor);
			num34 = MenuUtility.CeilToInt((float)data.hp_plus * reinforceEquippableItemData.hp_plus_factor);
			num35 = MenuUtility.CeilToInt((float)data.action_point_plus * reinforceEquippableItemData.action_point_plus_factor);
			num36 = MenuUtility.CeilToInt((float)data.ability_cost_plus * reinforceEquippableItemData.ability_cost_plus_factor);
			// The reinforced boost goes through the integer rounding helper, so it ends up a whole
			// number even though boost is a float.
			if (data.IsEnableBoost)
			{
				num37 = MenuUtility.CeilToInt(data.boost_factor * reinforceEquippableItemData.boost_factor);
			}
			// Both additions are scaled by specific_factor before the larger one is taken.
			// Example: boss 10 and enemy 20 at factor 1.5 give 15 and 30, so 30 is used.
			if (data.IsEnableSpecificEffect)
			{
				int num39 = MenuUtility.CeilToInt((float)data.specificEnemyGroupData.target_boss_1_add * reinforceEquippableItemData.specific_factor);
				int num40 = MenuUtility.CeilToInt((float)data.specificEnemyGroupData.target_enemy_1_add * reinforceEquippableItemData.specific_factor);
				num38 = Mathf.Max(num39, num40);
			}
		}
		// Every stat the item supports is added here, whether or not it was reinforced. Clamping
		// waits for the constructor.
		attack += num;
		shock += num2;
		penetration += num3;
		cut += num4;
		accuracy += num5;
		attack_distance += num6;
		critical_rate += num7;
		crit_bonus_rate += num8;
		magic_attack += num9;
		fire += num10;
		ice += num11;
		thunder += num12;
		wind += num13;
		light += num14;
		dark += num15;
		defense += num16;
		dodge += num17;
		shock_resistance += num18;
		penetration_resistance += num19;
		cut_resistance += num20;
		magic_defense += num21;
		fire_resistance += num22;
		ice_resistance += num23;
		thunder_resistance += num24;
		wind_resistance += num25;
		light_resistance += num26;
		dark_resistance += num27;
		strength += num28;
		dexterity += num29;
		agility += num30;
		vitality += num31;
		intelligence += num32;
		mind += num33;
		hp_plus += num34;
		action_point_plus += num35;
		ability_cost_plus += num36;
		boost += num37;
		specific += num38;
		// The target tables are keyed by the same keys as the weapon's specificEnemyGroupData
		// tables. Each value is scaled by specific_factor, or by 1 when there is no row.
		if (data.category_id == EquippableItemCategory.Weapon && data.IsEnableSpecificEffect)
		{
			specificEffectTargetEnemyAddTable = new Dictionary<int, int>();
			foreach (int key2 in data.specificEnemyGroupData.targetEnemyAddTable.Keys)
			{
				// These values are truncated by an int cast instead of using the rounding helper
				// that the summed stats use. Example: 7 × 1.5 = 10.5 becomes 10.
				int value = (int)((float)data.specificEnemyGroupData.targetEnemyAddTable[key2] * ((reinforceEquippableItemData == null) ? 1f : reinforceEquippableItemData.specific_factor));
				specificEffectTargetEnemyAddTable.Add(key2, value);
			}
			specificEffectTargetRaidBossAddTable = new Dictionary<int, int>();
			foreach (int key3 in data.specificEnemyGroupData.targetRaidBossAddTable.Keys)
			{
				int value2 = (int)((float)data.specificEnemyGroupData.targetRaidBossAddTable[key3] * ((reinforceEquippableItemData == null) ? 1f : reinforceEquippableItemData.specific_factor));
				specificEffectTargetRaidBossAddTable.Add(key3, value2);
			}
		}
		// Attached auto abilities are recorded with their own id and level. Reinforcement does not
		// affect them.
		if (data.IsExistAttachAutoAbilityData)
		{
			equipAttachAutoAbilityDataList.Add(new BattleAbilityData(data.attachAutoAbilityData.auto_ability_id, data.attachAutoAbilityData.auto_ability_level));
		}
		// Returned even when the item's stats were not scaled, so the caller can treat a null
		// result as a factor of 1.
		return reinforceEquippableItemData;
	}

	/// <summary>
	/// Resolves the owned item against the global owned-item list.
	/// </summary>
	internal static void GetDataAndLevel(int ownedId, ref EquippableItemData refData, ref int refLevel)
	{
		GetDataAndLevel(ownedId, GameManager.EquippableItems.ReferenceValue, ref refData, ref refLevel);
	}

	/// <summary>
	/// Looks up an owned item by its owned id and reports its definition and level through the ref
	/// parameters.
	/// </summary>
	internal static void GetDataAndLevel(int ownedId, List<OwnedEquippableItemData> equippableItems, ref EquippableItemData refData, ref int refLevel)
	{
		OwnedEquippableItemData ownedEquippableItemData = null;
		// Ids of 0 or below skip the search and count as an empty slot.
		if (ownedId > 0)
		{
			ownedEquippableItemData = OwnedItemData.SearchOwnedItemData(ownedId, equippableItems);
		}
		// The item definition is read through the owned entry's itemData, and the level comes from
		// the owned entry itself.
		if (ownedEquippableItemData != null)
		{
			refData = ownedEquippableItemData.itemData.equippableItemData;
			refLevel = ownedEquippableItemData.level;
		}
		else
		{
			// A missing or empty slot gives null data and level 0. AddEquip then skips it, and the
			// attack-delay step treats it as absent.
			refData = null;
			refLevel = 0;
		}
	}

	/// <summary>
	/// Writes the inputs and computed totals to the warning-level log. It only reads state, so it
	/// can be called at any time after construction.
	/// </summary>
	internal void DumpLog()
	{
		// An empty slot prints a blank id and name instead of throwing on a null item.
		string arg = ((weaponData != null) ? (string.Empty + weaponData.id) : string.Empty);
		string arg2 = ((weaponData != null) ? weaponData.name : string.Empty);
		string arg3 = ((clothesData != null) ? (string.Empty + clothesData.id) : string.Empty);
		string arg4 = ((clothesData != null) ? clothesData.name : string.Empty);
		string arg5 = ((hatData != null) ? (string.Empty + hatData.id) : string.Empty);
		string arg6 = ((hatData != null) ? hatData.name : string.Empty);
		string arg7 = ((glassesData != null) ? (string.Empty + glassesData.id) : string.Empty);
		string arg8 = ((glassesData != null) ? glassesData.name : string.Empty);
		string arg9 = ((maskData != null) ? (string.Empty + maskData.id) : string.Empty);
		string arg10 = ((maskData != null) ? maskData.name : string.Empty);
		string arg11 = ((ringData != null) ? (string.Empty + ringData.id) : string.Empty);
		string arg12 = ((ringData != null) ? ringData.name : string.Empty);
		string arg13 = ((pendantData != null) ? (string.Empty + pendantData.id) : string.Empty);
		string arg14 = ((pendantData != null) ? pendantData.name : string.Empty);
		// Integer stats are padded to width 4. Float stats use width 8 with three decimals. boost
		// and specific are not part of the output.
		_Log.W("--------------------------------\nPlayer Lv:" + level + "\n   Job   :" + jobId + "\n   Job Lv:" + jobLevel + "\n--------------------------------\n   武器 Id:" + arg + " " + arg2 + "\n   武器 Lv:" + weaponLv + "\n     服 Id:" + arg3 + " " + arg4 + "\n     服 Lv:" + clothesLv + "\n   帽子 Id:" + arg5 + " " + arg6 + "\n   帽子 Lv:" + hatLv + "\n   眼鏡 Id:" + arg7 + " " + arg8 + "\n   眼鏡 Lv:" + glassesLv + "\n マスク Id:" + arg9 + " " + arg10 + "\n マスク Lv:" + maskLv + "\nアクセ2 Id:" + arg11 + " " + arg12 + "\nアクセ2 Lv:" + ringLv + "\nアクセ2 Id:" + arg13 + " " + arg14 + "\nアクセ2 Lv:" + pendantLv + "\n--------------------------------\n" + $"攻撃力    :{attack,4}" + "\n" + $"衝撃      :{shock,4}" + "\n" + $"貫通      :{penetration,4}" + "\n" + $"切断      :{cut,4}" + "\n" + $"命中力    :{accuracy,4}" + "\n" + $"攻撃距離  :{attack_distance,8:0.000}" + "\n" + $"攻撃間隔  :{attack_delay,8:0.000}" + "\n" + $"CRT確率   :{critical_rate,8:0.000}" + "\n" + $"CRT影響度 :{crit_bonus_rate,8:0.000}" + "\n" + $"魔法攻撃力:{magic_attack,4}" + "\n" + $"炎攻撃補正:{fire,4}" + "\n" + $"氷攻撃補正:{ice,4}" + "\n" + $"雷攻撃補正:{thunder,4}" + "\n" + $"風攻撃補正:{wind,4}" + "\n" + $"光攻撃補正:{light,4}" + "\n" + $"闇攻撃補正:{dark,4}" + "\n" + $"防御力    :{defense,4}" + "\n" + $"回避      :{dodge,4}" + "\n" + $"衝撃耐性  :{shock_resistance,4}" + "\n" + $"貫通耐性  :{penetration_resistance,4}" + "\n" + $"切断耐性  :{cut_resistance,4}" + "\n" + $"魔法防御  :{magic_defense,4}" + "\n" + $"火属性耐性:{fire_resistance,4}" + "\n" + $"氷属性耐性:{ice_resistance,4}" + "\n" + $"雷属性耐性:{thunder_resistance,4}" + "\n" + $"風属性耐性:{wind_resistance,4}" + "\n" + $"光属性耐性:{light_resistance,4}" + "\n" + $"闇属性耐性:{dark_resistance,4}" + "\n" + $"力        :{strength,4}" + "\n" + $"器用さ    :{dexterity,4}" + "\n" + $"俊敏性    :{agility,4}" + "\n" + $"体力      :{vitality,4}" + "\n" + $"知性      :{intelligence,4}" + "\n" + $"精神      :{mind,4}" + "\n" + $"ＨＰ＋    :{hp_plus,4}" + "\n" + $"ＡＣＴ＋  :{action_point_plus,4}" + "\n" + $"コスト＋  :{ability_cost_plus,4}" + "\n--------------------------------");
	}
}
