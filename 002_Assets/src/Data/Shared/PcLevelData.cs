using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// PC のレベルごとの能力値 (pc_levels)
/// </summary>
[Serializable]
internal sealed class PcLevelData : DatabaseData
{
	internal int id;
	internal int level;
	internal int exp;
	internal int attack;
	internal int accuracy;
	internal float attack_delay;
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
	internal int hp;
	internal int max_action_point;
	internal int max_ability_cost;

	/// <summary>PC の最低レベル (初期装備はこのレベルで装備できること)</summary>
	internal const int MIN_LEVEL = 1;

	internal PcLevelData()
	{
	}

	private PcLevelData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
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
		writer.Write(level);
		writer.Write(exp);
		writer.Write(attack);
		writer.Write(accuracy);
		writer.Write(attack_delay);
		writer.Write(crit_bonus_rate);
		writer.Write(magic_attack);
		writer.Write(fire);
		writer.Write(ice);
		writer.Write(thunder);
		writer.Write(wind);
		writer.Write(light);
		writer.Write(dark);
		writer.Write(defense);
		writer.Write(dodge);
		writer.Write(shock_resistance);
		writer.Write(penetration_resistance);
		writer.Write(cut_resistance);
		writer.Write(magic_defense);
		writer.Write(fire_resistance);
		writer.Write(ice_resistance);
		writer.Write(thunder_resistance);
		writer.Write(wind_resistance);
		writer.Write(light_resistance);
		writer.Write(dark_resistance);
		writer.Write(strength);
		writer.Write(dexterity);
		writer.Write(agility);
		writer.Write(vitality);
		writer.Write(intelligence);
		writer.Write(mind);
		writer.Write(hp);
		writer.Write(max_action_point);
		writer.Write(max_ability_cost);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(PcLevelData) == baseClassType)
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
		level = reader.ReadInt32();
		exp = reader.ReadInt32();
		attack = reader.ReadInt32();
		accuracy = reader.ReadInt32();
		attack_delay = reader.ReadSingle();
		crit_bonus_rate = reader.ReadSingle();
		magic_attack = reader.ReadInt32();
		fire = reader.ReadInt32();
		ice = reader.ReadInt32();
		thunder = reader.ReadInt32();
		wind = reader.ReadInt32();
		light = reader.ReadInt32();
		dark = reader.ReadInt32();
		defense = reader.ReadInt32();
		dodge = reader.ReadInt32();
		shock_resistance = reader.ReadInt32();
		penetration_resistance = reader.ReadInt32();
		cut_resistance = reader.ReadInt32();
		magic_defense = reader.ReadInt32();
		fire_resistance = reader.ReadInt32();
		ice_resistance = reader.ReadInt32();
		thunder_resistance = reader.ReadInt32();
		wind_resistance = reader.ReadInt32();
		light_resistance = reader.ReadInt32();
		dark_resistance = reader.ReadInt32();
		strength = reader.ReadInt32();
		dexterity = reader.ReadInt32();
		agility = reader.ReadInt32();
		vitality = reader.ReadInt32();
		intelligence = reader.ReadInt32();
		mind = reader.ReadInt32();
		hp = reader.ReadInt32();
		max_action_point = reader.ReadInt32();
		max_ability_cost = reader.ReadInt32();
	}

	internal override void Deserialize(List<string> columns)
	{
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref level, "level", 2);
		tryParse(columns, ref exp, "exp", 3);
		tryParse(columns, ref attack, "attack", 4);
		tryParse(columns, ref accuracy, "accuracy", 5);
		tryParse(columns, ref attack_delay, "attack_delay", 6);
		tryParse(columns, ref crit_bonus_rate, "crit_bonus_rate", 7);
		tryParse(columns, ref magic_attack, "magic_attack", 8);
		tryParse(columns, ref fire, "fire", 9);
		tryParse(columns, ref ice, "ice", 10);
		tryParse(columns, ref thunder, "thunder", 11);
		tryParse(columns, ref wind, "wind", 12);
		tryParse(columns, ref light, "light", 13);
		tryParse(columns, ref dark, "dark", 14);
		tryParse(columns, ref defense, "defense", 15);
		tryParse(columns, ref dodge, "dodge", 16);
		tryParse(columns, ref shock_resistance, "shock_resistance", 17);
		tryParse(columns, ref penetration_resistance, "penetration_resistance", 18);
		tryParse(columns, ref cut_resistance, "cut_resistance", 19);
		tryParse(columns, ref magic_defense, "magic_defense", 20);
		tryParse(columns, ref fire_resistance, "fire_resistance", 21);
		tryParse(columns, ref ice_resistance, "ice_resistance", 22);
		tryParse(columns, ref thunder_resistance, "thunder_resistance", 23);
		tryParse(columns, ref wind_resistance, "wind_resistance", 24);
		tryParse(columns, ref light_resistance, "light_resistance", 25);
		tryParse(columns, ref dark_resistance, "dark_resistance", 26);
		tryParse(columns, ref strength, "strength", 27);
		tryParse(columns, ref dexterity, "dexterity", 28);
		tryParse(columns, ref agility, "agility", 29);
		tryParse(columns, ref vitality, "vitality", 30);
		tryParse(columns, ref intelligence, "intelligence", 31);
		tryParse(columns, ref mind, "mind", 32);
		tryParse(columns, ref hp, "hp", 33);
		tryParse(columns, ref max_action_point, "max_action_point", 34);
		tryParse(columns, ref max_ability_cost, "max_ability_cost", 35);
	}
}
