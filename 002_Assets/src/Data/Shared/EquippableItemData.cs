using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// 装備アイテム (武器・服・帽子…)
/// </summary>
[Serializable]
internal sealed class EquippableItemData : CommonItemData
{
	internal EquippableItemCategory category_id;
	/// <summary>ブーストが効いている装備の効果の終わり (unix 時刻; 無ければ null)</summary>
	[NonSerialized]
	internal long? endAt;
	internal WeaponCategory weapon_category;
	internal AbilityElement element_type;
	internal int equipment_level;
	internal Job onlyJobId;
	internal int model_id;
	internal int tex_id;
	internal AccessoryDisplayOffParts display_off_parts_id;
	internal int init_level;
	internal int max_level;
	internal int reinforcement_group_id;
	internal int reinforcement_cost;
	internal EquippableItemParamCategory equip_text1;
	internal EquippableItemParamCategory equip_text2;
	internal UserBoostCategory boost_category;
	internal float boost_factor;
	internal long boost_end_at;
	internal int specific_enemy_group_id;
	internal int attach_auto_ability_id;
	internal int strength;
	internal int vitality;
	internal int intelligence;
	internal int mind;
	internal int dexterity;
	internal int agility;
	internal int hp_plus;
	internal int action_point_plus;
	internal int ability_cost_plus;
	internal int attack;
	internal int defense;
	internal int magic_attack;
	internal int magic_defense;
	internal int accuracy;
	internal int dodge;
	internal int critical_rate;
	internal float crit_bonus_rate;
	internal float attack_delay;
	internal float attack_distance;
	internal int shock;
	internal int penetration;
	internal int cut;
	internal int fire;
	internal int ice;
	internal int thunder;
	internal int wind;
	internal int light;
	internal int dark;
	internal int shock_resistance;
	internal int penetration_resistance;
	internal int cut_resistance;
	internal int fire_resistance;
	internal int ice_resistance;
	internal int thunder_resistance;
	internal int wind_resistance;
	internal int light_resistance;
	internal int dark_resistance;
	internal int reinforce_exp;

	[NonSerialized]
	internal SpecificEnemyGroupData specificEnemyGroupData;
	[NonSerialized]
	internal EquipAttachAutoAbilityData attachAutoAbilityData;

	internal EquippableItemData()
	{
	}

	private EquippableItemData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	internal override void ConstructorCommon()
	{
		base.ConstructorCommon();
		this.setItemCategory(ItemCategory.Equippable);
	}

	public override void AfterSetup()
	{
		base.AfterSetup();
		specificEnemyGroupData = null;
		attachAutoAbilityData = null;
	}

	internal override void ProcessAfterAllDatabasesCreated()
	{
		base.ProcessAfterAllDatabasesCreated();
		if (specific_enemy_group_id != GlobalDefinition.INVALID_ID && specific_enemy_group_id != 0)
		{
			specificEnemyGroupData = Database<SpecificEnemyGroupDatabase, SpecificEnemyGroupData>.Get(specific_enemy_group_id);
		}
		if (attach_auto_ability_id != GlobalDefinition.INVALID_ID && attach_auto_ability_id != 0)
		{
			attachAutoAbilityData = Database<EquipAttachAutoAbilityDatabase, EquipAttachAutoAbilityData>.Get(attach_auto_ability_id);
		}
	}

	/// <summary>強化の素材にしたときの経験値</summary>
	internal override int ReinforceExp
	{
		get { return reinforce_exp; }
	}

	/// <summary>強化の最大レベル (限界突破込み)</summary>
	internal int maxMaxLevel
	{
		get { return max_level + MaxLimitOver; }
	}

	/// <summary>特効 (特定の敵グループ) が付いているか</summary>
	internal bool IsEnableSpecificEffect
	{
		get { return specificEnemyGroupData != null; }
	}

	/// <summary>自動アビリティが付いているか</summary>
	internal bool IsExistAttachAutoAbilityData
	{
		get { return attachAutoAbilityData != null; }
	}

	/// <summary>ブーストの期限が無いか</summary>
	internal bool IsBoostEndless
	{
		get { return boost_end_at <= 0; }
	}

	/// <summary>ブーストの期限</summary>
	internal UnixTimeForServer BoostEndAtUnixTime
	{
		get { return IsBoostEndless ? null : new UnixTimeForServer(boost_end_at); }
	}

	/// <summary>ブーストが効いているか</summary>
	internal bool IsEnableBoost
	{
		get
		{
			if (boost_category == 0 || boost_factor <= 0f)
			{
				return false;
			}
			return IsBoostEndless || GameManager.ServerTime < Utility.UnixTimeToDateTime(boost_end_at);
		}
	}

	/// <summary>ジョブが装備できるか (専用ジョブが無ければどのジョブも)</summary>
	internal bool IsCanEquippedJob(Job job)
	{
		return onlyJobId == 0 || onlyJobId == job;
	}


	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		writer.Write((int)category_id);
		writer.Write((int)weapon_category);
		writer.Write((int)element_type);
		writer.Write(equipment_level);
		writer.Write((int)onlyJobId);
		writer.Write(model_id);
		writer.Write(tex_id);
		writer.Write((int)display_off_parts_id);
		writer.Write(init_level);
		writer.Write(max_level);
		writer.Write(reinforcement_group_id);
		writer.Write(reinforcement_cost);
		writer.Write((int)equip_text1);
		writer.Write((int)equip_text2);
		writer.Write((int)boost_category);
		writer.Write(boost_factor);
		writer.Write(boost_end_at);
		writer.Write(specific_enemy_group_id);
		writer.Write(attach_auto_ability_id);
		writer.Write(strength);
		writer.Write(vitality);
		writer.Write(intelligence);
		writer.Write(mind);
		writer.Write(dexterity);
		writer.Write(agility);
		writer.Write(hp_plus);
		writer.Write(action_point_plus);
		writer.Write(ability_cost_plus);
		writer.Write(attack);
		writer.Write(defense);
		writer.Write(magic_attack);
		writer.Write(magic_defense);
		writer.Write(accuracy);
		writer.Write(dodge);
		writer.Write(critical_rate);
		writer.Write(crit_bonus_rate);
		writer.Write(attack_delay);
		writer.Write(attack_distance);
		writer.Write(shock);
		writer.Write(penetration);
		writer.Write(cut);
		writer.Write(fire);
		writer.Write(ice);
		writer.Write(thunder);
		writer.Write(wind);
		writer.Write(light);
		writer.Write(dark);
		writer.Write(shock_resistance);
		writer.Write(penetration_resistance);
		writer.Write(cut_resistance);
		writer.Write(fire_resistance);
		writer.Write(ice_resistance);
		writer.Write(thunder_resistance);
		writer.Write(wind_resistance);
		writer.Write(light_resistance);
		writer.Write(dark_resistance);
		writer.Write(reinforce_exp);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(EquippableItemData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		category_id = (EquippableItemCategory)reader.ReadInt32();
		weapon_category = (WeaponCategory)reader.ReadInt32();
		element_type = (AbilityElement)reader.ReadInt32();
		equipment_level = reader.ReadInt32();
		onlyJobId = (Job)reader.ReadInt32();
		model_id = reader.ReadInt32();
		tex_id = reader.ReadInt32();
		display_off_parts_id = (AccessoryDisplayOffParts)reader.ReadInt32();
		init_level = reader.ReadInt32();
		max_level = reader.ReadInt32();
		reinforcement_group_id = reader.ReadInt32();
		reinforcement_cost = reader.ReadInt32();
		equip_text1 = (EquippableItemParamCategory)reader.ReadInt32();
		equip_text2 = (EquippableItemParamCategory)reader.ReadInt32();
		boost_category = (UserBoostCategory)reader.ReadInt32();
		boost_factor = reader.ReadSingle();
		boost_end_at = reader.ReadInt64();
		specific_enemy_group_id = reader.ReadInt32();
		attach_auto_ability_id = reader.ReadInt32();
		strength = reader.ReadInt32();
		vitality = reader.ReadInt32();
		intelligence = reader.ReadInt32();
		mind = reader.ReadInt32();
		dexterity = reader.ReadInt32();
		agility = reader.ReadInt32();
		hp_plus = reader.ReadInt32();
		action_point_plus = reader.ReadInt32();
		ability_cost_plus = reader.ReadInt32();
		attack = reader.ReadInt32();
		defense = reader.ReadInt32();
		magic_attack = reader.ReadInt32();
		magic_defense = reader.ReadInt32();
		accuracy = reader.ReadInt32();
		dodge = reader.ReadInt32();
		critical_rate = reader.ReadInt32();
		crit_bonus_rate = reader.ReadSingle();
		attack_delay = reader.ReadSingle();
		attack_distance = reader.ReadSingle();
		shock = reader.ReadInt32();
		penetration = reader.ReadInt32();
		cut = reader.ReadInt32();
		fire = reader.ReadInt32();
		ice = reader.ReadInt32();
		thunder = reader.ReadInt32();
		wind = reader.ReadInt32();
		light = reader.ReadInt32();
		dark = reader.ReadInt32();
		shock_resistance = reader.ReadInt32();
		penetration_resistance = reader.ReadInt32();
		cut_resistance = reader.ReadInt32();
		fire_resistance = reader.ReadInt32();
		ice_resistance = reader.ReadInt32();
		thunder_resistance = reader.ReadInt32();
		wind_resistance = reader.ReadInt32();
		light_resistance = reader.ReadInt32();
		dark_resistance = reader.ReadInt32();
		reinforce_exp = reader.ReadInt32();
	}

	internal override void Deserialize(List<string> columns)
	{
		int tempInt32 = 0;
		this.tryParse(columns, ref tempInt32, "tempInt32", 5, null);
		this.category_id = (EquippableItemCategory)tempInt32;
		this.tryParse(columns, ref this.id, "id", 1);
		this.tryParse(columns, ref this.name, "name", -1, -1, 2, 3);
		this.tryParse(columns, ref this.name_ja, "name_ja", 2);
		this.tryParse(columns, ref this.description, "description", -1, -1, 6, 7);
		this.tryParse(columns, ref this.image_id, "image_id", 8);
		this.tryParse(columns, ref this.rarity, "rarity", 9);
		this.tryParse(columns, ref tempInt32, "tempInt32", 10);
		this.can_trade = (Bool)tempInt32;
		this.tryParse(columns, ref tempInt32, "tempInt32", 11);
		this.can_sell = (Bool)tempInt32;
		this.tryParse(columns, ref this.sell_price, "sell_price", 12);
		this.tryParse(columns, ref this.sell_silver_symbol_count, "sell_silver_symbol_count", 13);
		this.tryParse(columns, ref this.sell_gold_symbol_count, "sell_gold_symbol_count", 14);
		this.tryParse(columns, ref this.sell_platinum_symbol_count, "sell_platinum_symbol_count", 15);
		tempInt32 = 0;
		tryParse(columns, ref tempInt32, "weapon_category", 16);
		weapon_category = (WeaponCategory)tempInt32;
		tempInt32 = 0;
		tryParse(columns, ref tempInt32, "element_type", 17);
		element_type = (AbilityElement)tempInt32;
		tryParse(columns, ref equipment_level, "equipment_level", 18);
		tempInt32 = 0;
		tryParse(columns, ref tempInt32, "onlyJobId", 19);
		onlyJobId = (Job)tempInt32;
		tryParse(columns, ref model_id, "model_id", 20);
		tryParse(columns, ref tex_id, "tex_id", 21);
		tempInt32 = 0;
		tryParse(columns, ref tempInt32, "display_off_parts_id", 22);
		display_off_parts_id = (AccessoryDisplayOffParts)tempInt32;
		tryParse(columns, ref init_level, "init_level", 23);
		tryParse(columns, ref max_level, "max_level", 24);
		tryParse(columns, ref reinforcement_group_id, "reinforcement_group_id", 25);
		tryParse(columns, ref reinforcement_cost, "reinforcement_cost", 26);
		tempInt32 = 0;
		tryParse(columns, ref tempInt32, "equip_text1", 27);
		equip_text1 = (EquippableItemParamCategory)tempInt32;
		tempInt32 = 0;
		tryParse(columns, ref tempInt32, "equip_text2", 28);
		equip_text2 = (EquippableItemParamCategory)tempInt32;
		tempInt32 = 0;
		tryParse(columns, ref tempInt32, "boost_category", 29);
		boost_category = (UserBoostCategory)tempInt32;
		tryParse(columns, ref boost_factor, "boost_factor", 30);
		tryParse(columns, ref boost_end_at, "boost_end_at", 31);
		tryParse(columns, ref specific_enemy_group_id, "specific_enemy_group_id", 32);
		tryParse(columns, ref attach_auto_ability_id, "attach_auto_ability_id", 33);
		tryParse(columns, ref strength, "strength", 34);
		tryParse(columns, ref vitality, "vitality", 35);
		tryParse(columns, ref intelligence, "intelligence", 36);
		tryParse(columns, ref mind, "mind", 37);
		tryParse(columns, ref dexterity, "dexterity", 38);
		tryParse(columns, ref agility, "agility", 39);
		tryParse(columns, ref hp_plus, "hp_plus", 40);
		tryParse(columns, ref action_point_plus, "action_point_plus", 41);
		tryParse(columns, ref ability_cost_plus, "ability_cost_plus", 42);
		tryParse(columns, ref attack, "attack", 43);
		tryParse(columns, ref defense, "defense", 44);
		tryParse(columns, ref magic_attack, "magic_attack", 45);
		tryParse(columns, ref magic_defense, "magic_defense", 46);
		tryParse(columns, ref accuracy, "accuracy", 47);
		tryParse(columns, ref dodge, "dodge", 48);
		tryParse(columns, ref critical_rate, "critical_rate", 49);
		tryParse(columns, ref crit_bonus_rate, "crit_bonus_rate", 50);
		tryParse(columns, ref attack_delay, "attack_delay", 51);
		tryParse(columns, ref attack_distance, "attack_distance", 52);
		tryParse(columns, ref shock, "shock", 53);
		tryParse(columns, ref penetration, "penetration", 54);
		tryParse(columns, ref cut, "cut", 55);
		tryParse(columns, ref fire, "fire", 56);
		tryParse(columns, ref ice, "ice", 57);
		tryParse(columns, ref thunder, "thunder", 58);
		tryParse(columns, ref wind, "wind", 59);
		tryParse(columns, ref light, "light", 60);
		tryParse(columns, ref dark, "dark", 61);
		tryParse(columns, ref shock_resistance, "shock_resistance", 62);
		tryParse(columns, ref penetration_resistance, "penetration_resistance", 63);
		tryParse(columns, ref cut_resistance, "cut_resistance", 64);
		tryParse(columns, ref fire_resistance, "fire_resistance", 65);
		tryParse(columns, ref ice_resistance, "ice_resistance", 66);
		tryParse(columns, ref thunder_resistance, "thunder_resistance", 67);
		tryParse(columns, ref wind_resistance, "wind_resistance", 68);
		tryParse(columns, ref light_resistance, "light_resistance", 69);
		tryParse(columns, ref dark_resistance, "dark_resistance", 70);
		tryParse(columns, ref reinforce_exp, "reinforce_exp", 71);
	}
}
