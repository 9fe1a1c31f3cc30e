using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// 敵データの共通部 (EnemyData, RaidEnemyData)
/// </summary>
[Serializable]
internal abstract class CommonEnemyData : DatabaseData
{
	internal int id;
	internal string prefab_id;
	internal float scale;
	internal int exp;
	internal int gill;
	internal int hp;
	internal int ap;
	internal float ap_recharge_rate;
	internal WeaponCategory weapon_category;
	internal int attack;
	internal float attack_range;
	internal int defense;
	internal int magic;
	internal int magic_defense;
	internal int accuracy;
	internal int avoid;
	internal int strength;
	internal int vitality;
	internal int dexterity;
	internal int agility;
	internal int intelligence;
	internal int mind;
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
	internal EffectSizeType debuff_size;
	internal string debuff_name_1;
	internal int debuff_resistance_1;
	internal string debuff_name_2;
	internal int debuff_resistance_2;
	internal string debuff_name_3;
	internal int debuff_resistance_3;
	internal string debuff_name_4;
	internal int debuff_resistance_4;
	internal string debuff_name_5;
	internal int debuff_resistance_5;
	internal string debuff_name_6;
	internal int debuff_resistance_6;
	internal string debuff_name_7;
	internal int debuff_resistance_7;
	internal float cooltime;
	internal int ability_dependency;
	internal int ability_1_id;
	internal int ability_2_id;
	internal int ability_3_id;
	internal int ability_4_id;
	internal int ability_5_id;
	internal int ability_6_id;
	internal int ability_1_preference;
	internal int ability_2_preference;
	internal int ability_3_preference;
	internal int ability_4_preference;
	internal int ability_5_preference;
	internal int ability_6_preference;
	internal int hate_leader;
	internal int hate_melee;
	internal int hate_magic;
	internal int hate_buffer;
	internal int hate_debuffer;
	internal int hate_healer;
	internal string name;
	internal int speed;
	internal float turn_time;
	internal int damage_reaction_resistance;
	internal int damage_reaction_resistance2;
	internal Bool move_around;
	internal int move_around_type;
	internal float move_duration;
	internal float stop_duration;
	internal Bool step_away;
	internal float step_away_distance;
	internal float sight_time;
	internal float sight_time_next;
	internal int sight_preference;
	internal int killsight_appear_hp;
	internal int killsight_preference;

	internal CommonEnemyData()
	{
	}

	/// <summary>
	/// デバフ耐性 (debuff_name_N がデバフ名のとき debuff_resistance_N)
	/// </summary>
	internal int GetDebuffResistance(BattleDebuffType type)
	{
		string label = type.ToString();
		string[] names = { debuff_name_1, debuff_name_2, debuff_name_3, debuff_name_4, debuff_name_5, debuff_name_6, debuff_name_7 };
		int[] values = { debuff_resistance_1, debuff_resistance_2, debuff_resistance_3, debuff_resistance_4, debuff_resistance_5, debuff_resistance_6, debuff_resistance_7 };
		for (int i = 0; i < names.Length; i++)
		{
			if (string.IsNullOrEmpty(names[i]) == false && string.Equals(names[i], label, StringComparison.OrdinalIgnoreCase))
			{
				return values[i];
			}
		}
		return 0;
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
		writer.Write(id);
		writeStringWithNull(writer, prefab_id);
		writer.Write(scale);
		writer.Write(exp);
		writer.Write(gill);
		writer.Write(hp);
		writer.Write(ap);
		writer.Write(ap_recharge_rate);
		writer.Write((int)weapon_category);
		writer.Write(attack);
		writer.Write(attack_range);
		writer.Write(defense);
		writer.Write(magic);
		writer.Write(magic_defense);
		writer.Write(accuracy);
		writer.Write(avoid);
		writer.Write(strength);
		writer.Write(vitality);
		writer.Write(dexterity);
		writer.Write(agility);
		writer.Write(intelligence);
		writer.Write(mind);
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
		writer.Write((int)debuff_size);
		writeStringWithNull(writer, debuff_name_1);
		writer.Write(debuff_resistance_1);
		writeStringWithNull(writer, debuff_name_2);
		writer.Write(debuff_resistance_2);
		writeStringWithNull(writer, debuff_name_3);
		writer.Write(debuff_resistance_3);
		writeStringWithNull(writer, debuff_name_4);
		writer.Write(debuff_resistance_4);
		writeStringWithNull(writer, debuff_name_5);
		writer.Write(debuff_resistance_5);
		writeStringWithNull(writer, debuff_name_6);
		writer.Write(debuff_resistance_6);
		writeStringWithNull(writer, debuff_name_7);
		writer.Write(debuff_resistance_7);
		writer.Write(cooltime);
		writer.Write(ability_dependency);
		writer.Write(ability_1_id);
		writer.Write(ability_2_id);
		writer.Write(ability_3_id);
		writer.Write(ability_4_id);
		writer.Write(ability_5_id);
		writer.Write(ability_6_id);
		writer.Write(ability_1_preference);
		writer.Write(ability_2_preference);
		writer.Write(ability_3_preference);
		writer.Write(ability_4_preference);
		writer.Write(ability_5_preference);
		writer.Write(ability_6_preference);
		writer.Write(hate_leader);
		writer.Write(hate_melee);
		writer.Write(hate_magic);
		writer.Write(hate_buffer);
		writer.Write(hate_debuffer);
		writer.Write(hate_healer);
		writeStringWithNull(writer, name);
		writer.Write(speed);
		writer.Write(turn_time);
		writer.Write(damage_reaction_resistance);
		writer.Write(damage_reaction_resistance2);
		writer.Write((int)move_around);
		writer.Write(move_around_type);
		writer.Write(move_duration);
		writer.Write(stop_duration);
		writer.Write((int)step_away);
		writer.Write(step_away_distance);
		writer.Write(sight_time);
		writer.Write(sight_time_next);
		writer.Write(sight_preference);
		writer.Write(killsight_appear_hp);
		writer.Write(killsight_preference);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(CommonEnemyData) == baseClassType)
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
		id = reader.ReadInt32();
		prefab_id = readStringWithNull(reader);
		scale = reader.ReadSingle();
		exp = reader.ReadInt32();
		gill = reader.ReadInt32();
		hp = reader.ReadInt32();
		ap = reader.ReadInt32();
		ap_recharge_rate = reader.ReadSingle();
		weapon_category = (WeaponCategory)reader.ReadInt32();
		attack = reader.ReadInt32();
		attack_range = reader.ReadSingle();
		defense = reader.ReadInt32();
		magic = reader.ReadInt32();
		magic_defense = reader.ReadInt32();
		accuracy = reader.ReadInt32();
		avoid = reader.ReadInt32();
		strength = reader.ReadInt32();
		vitality = reader.ReadInt32();
		dexterity = reader.ReadInt32();
		agility = reader.ReadInt32();
		intelligence = reader.ReadInt32();
		mind = reader.ReadInt32();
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
		debuff_size = (EffectSizeType)reader.ReadInt32();
		debuff_name_1 = readStringWithNull(reader);
		debuff_resistance_1 = reader.ReadInt32();
		debuff_name_2 = readStringWithNull(reader);
		debuff_resistance_2 = reader.ReadInt32();
		debuff_name_3 = readStringWithNull(reader);
		debuff_resistance_3 = reader.ReadInt32();
		debuff_name_4 = readStringWithNull(reader);
		debuff_resistance_4 = reader.ReadInt32();
		debuff_name_5 = readStringWithNull(reader);
		debuff_resistance_5 = reader.ReadInt32();
		debuff_name_6 = readStringWithNull(reader);
		debuff_resistance_6 = reader.ReadInt32();
		debuff_name_7 = readStringWithNull(reader);
		debuff_resistance_7 = reader.ReadInt32();
		cooltime = reader.ReadSingle();
		ability_dependency = reader.ReadInt32();
		ability_1_id = reader.ReadInt32();
		ability_2_id = reader.ReadInt32();
		ability_3_id = reader.ReadInt32();
		ability_4_id = reader.ReadInt32();
		ability_5_id = reader.ReadInt32();
		ability_6_id = reader.ReadInt32();
		ability_1_preference = reader.ReadInt32();
		ability_2_preference = reader.ReadInt32();
		ability_3_preference = reader.ReadInt32();
		ability_4_preference = reader.ReadInt32();
		ability_5_preference = reader.ReadInt32();
		ability_6_preference = reader.ReadInt32();
		hate_leader = reader.ReadInt32();
		hate_melee = reader.ReadInt32();
		hate_magic = reader.ReadInt32();
		hate_buffer = reader.ReadInt32();
		hate_debuffer = reader.ReadInt32();
		hate_healer = reader.ReadInt32();
		name = readStringWithNull(reader);
		speed = reader.ReadInt32();
		turn_time = reader.ReadSingle();
		damage_reaction_resistance = reader.ReadInt32();
		damage_reaction_resistance2 = reader.ReadInt32();
		move_around = (Bool)reader.ReadInt32();
		move_around_type = reader.ReadInt32();
		move_duration = reader.ReadSingle();
		stop_duration = reader.ReadSingle();
		step_away = (Bool)reader.ReadInt32();
		step_away_distance = reader.ReadSingle();
		sight_time = reader.ReadSingle();
		sight_time_next = reader.ReadSingle();
		sight_preference = reader.ReadInt32();
		killsight_appear_hp = reader.ReadInt32();
		killsight_preference = reader.ReadInt32();
	}

	internal override void Deserialize(List<string> columns)
	{
		int tempInt32 = 0;

		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref prefab_id, "prefab_id", 5);
		tryParse(columns, ref scale, "scale", 8);
		tryParse(columns, ref exp, "exp", 9);
		tryParse(columns, ref gill, "gill", 10);
		tryParse(columns, ref hp, "hp", 11);
		tryParse(columns, ref ap, "ap", 12);
		tryParse(columns, ref ap_recharge_rate, "ap_recharge_rate", 13);
		tempInt32 = 0;
		tryParse(columns, ref tempInt32, "weapon_category", 14);
		weapon_category = (WeaponCategory)tempInt32;
		tryParse(columns, ref attack, "attack", 15);
		tryParse(columns, ref attack_range, "attack_range", 16);
		tryParse(columns, ref defense, "defense", 17);
		tryParse(columns, ref magic, "magic", 18);
		tryParse(columns, ref magic_defense, "magic_defense", 19);
		tryParse(columns, ref accuracy, "accuracy", 20);
		tryParse(columns, ref avoid, "avoid", 21);
		tryParse(columns, ref strength, "strength", 22);
		tryParse(columns, ref vitality, "vitality", 23);
		tryParse(columns, ref dexterity, "dexterity", 24);
		tryParse(columns, ref agility, "agility", 25);
		tryParse(columns, ref intelligence, "intelligence", 26);
		tryParse(columns, ref mind, "mind", 27);
		tryParse(columns, ref shock, "shock", 28);
		tryParse(columns, ref penetration, "penetration", 29);
		tryParse(columns, ref cut, "cut", 30);
		tryParse(columns, ref fire, "fire", 31);
		tryParse(columns, ref ice, "ice", 32);
		tryParse(columns, ref thunder, "thunder", 33);
		tryParse(columns, ref wind, "wind", 34);
		tryParse(columns, ref light, "light", 35);
		tryParse(columns, ref dark, "dark", 36);
		tryParse(columns, ref shock_resistance, "shock_resistance", 37);
		tryParse(columns, ref penetration_resistance, "penetration_resistance", 38);
		tryParse(columns, ref cut_resistance, "cut_resistance", 39);
		tryParse(columns, ref fire_resistance, "fire_resistance", 40);
		tryParse(columns, ref ice_resistance, "ice_resistance", 41);
		tryParse(columns, ref thunder_resistance, "thunder_resistance", 42);
		tryParse(columns, ref wind_resistance, "wind_resistance", 43);
		tryParse(columns, ref light_resistance, "light_resistance", 44);
		tryParse(columns, ref dark_resistance, "dark_resistance", 45);
		tempInt32 = 0;
		tryParse(columns, ref tempInt32, "debuff_size", 46);
		debuff_size = (EffectSizeType)tempInt32;
		tryParse(columns, ref debuff_name_1, "debuff_name_1", 47);
		tryParse(columns, ref debuff_resistance_1, "debuff_resistance_1", 48);
		tryParse(columns, ref debuff_name_2, "debuff_name_2", 49);
		tryParse(columns, ref debuff_resistance_2, "debuff_resistance_2", 50);
		tryParse(columns, ref debuff_name_3, "debuff_name_3", 51);
		tryParse(columns, ref debuff_resistance_3, "debuff_resistance_3", 52);
		tryParse(columns, ref debuff_name_4, "debuff_name_4", 53);
		tryParse(columns, ref debuff_resistance_4, "debuff_resistance_4", 54);
		tryParse(columns, ref debuff_name_5, "debuff_name_5", 55);
		tryParse(columns, ref debuff_resistance_5, "debuff_resistance_5", 56);
		tryParse(columns, ref debuff_name_6, "debuff_name_6", 57);
		tryParse(columns, ref debuff_resistance_6, "debuff_resistance_6", 58);
		tryParse(columns, ref debuff_name_7, "debuff_name_7", 59);
		tryParse(columns, ref debuff_resistance_7, "debuff_resistance_7", 60);
		tryParse(columns, ref cooltime, "cooltime", 61);
		tryParse(columns, ref ability_dependency, "ability_dependency", 62);
		tryParse(columns, ref ability_1_id, "ability_1_id", 63);
		tryParse(columns, ref ability_2_id, "ability_2_id", 64);
		tryParse(columns, ref ability_3_id, "ability_3_id", 65);
		tryParse(columns, ref ability_4_id, "ability_4_id", 66);
		tryParse(columns, ref ability_5_id, "ability_5_id", 67);
		tryParse(columns, ref ability_6_id, "ability_6_id", 68);
		tryParse(columns, ref ability_1_preference, "ability_1_preference", 69);
		tryParse(columns, ref ability_2_preference, "ability_2_preference", 70);
		tryParse(columns, ref ability_3_preference, "ability_3_preference", 71);
		tryParse(columns, ref ability_4_preference, "ability_4_preference", 72);
		tryParse(columns, ref ability_5_preference, "ability_5_preference", 73);
		tryParse(columns, ref ability_6_preference, "ability_6_preference", 74);
		tryParse(columns, ref hate_leader, "hate_leader", 75);
		tryParse(columns, ref hate_melee, "hate_melee", 76);
		tryParse(columns, ref hate_magic, "hate_magic", 77);
		tryParse(columns, ref hate_buffer, "hate_buffer", 78);
		tryParse(columns, ref hate_debuffer, "hate_debuffer", 79);
		tryParse(columns, ref hate_healer, "hate_healer", 80);
		tryParse(columns, ref name, "name", 94);
		tryParse(columns, ref speed, "speed", 95);
		tryParse(columns, ref turn_time, "turn_time", 96);
		tryParse(columns, ref damage_reaction_resistance, "damage_reaction_resistance", 97);
		tryParse(columns, ref damage_reaction_resistance2, "damage_reaction_resistance2", 98);
		tempInt32 = 0;
		tryParse(columns, ref tempInt32, "move_around", 99);
		move_around = (Bool)tempInt32;
		tryParse(columns, ref move_around_type, "move_around_type", 100);
		tryParse(columns, ref move_duration, "move_duration", 101);
		tryParse(columns, ref stop_duration, "stop_duration", 102);
		tempInt32 = 0;
		tryParse(columns, ref tempInt32, "step_away", 103);
		step_away = (Bool)tempInt32;
		tryParse(columns, ref step_away_distance, "step_away_distance", 104);
		tryParse(columns, ref sight_time, "sight_time", 105);
		tryParse(columns, ref sight_time_next, "sight_time_next", 106);
		tryParse(columns, ref sight_preference, "sight_preference", 107);
		tryParse(columns, ref killsight_appear_hp, "killsight_appear_hp", 108);
		tryParse(columns, ref killsight_preference, "killsight_preference", 109);
	}
}
