using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// 敵のアビリティ (7桁の id)
/// </summary>
[Serializable]
internal sealed class EnemyAbilityData : CommonAbilityData
{
	internal int fly_hit;
	internal Bool stand_alone;
	internal float ability_interval;
	internal float selection_min_distance;
	internal float selection_max_distance;
	internal int damage_reaction_resistance;

	internal EnemyAbilityData()
	{
	}

	private EnemyAbilityData(SerializationInfo info, StreamingContext context)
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
		writer.Write(fly_hit);
		writer.Write((int)stand_alone);
		writer.Write(ability_interval);
		writer.Write(selection_min_distance);
		writer.Write(selection_max_distance);
		writer.Write(damage_reaction_resistance);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(EnemyAbilityData) == baseClassType)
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
		fly_hit = reader.ReadInt32();
		stand_alone = (Bool)reader.ReadInt32();
		ability_interval = reader.ReadSingle();
		selection_min_distance = reader.ReadSingle();
		selection_max_distance = reader.ReadSingle();
		damage_reaction_resistance = reader.ReadInt32();
	}

	internal override void Deserialize(List<string> columns)
	{
		int tempInt32 = 0;
		base.tryParse(columns, ref id, "id", 1);
		base.tryParse(columns, ref name, "name", 2);
		base.tryParse(columns, ref description, "description", 3);
		base.tryParse(columns, ref image_id, "image_id", 4);
		base.tryParse(columns, ref rarity, "rarity", 5);
		this.tryParse(columns, ref this.cost, "cost", 14);
		this.tryParse(columns, ref tempInt32, "tempInt32", 15);
		this.element_type = (AbilityElement)tempInt32;
		this.tryParse(columns, ref tempInt32, "tempInt32", 16);
		this.category_id = (AbilityCategory)tempInt32;
		this.tryParse(columns, ref tempInt32, "tempInt32", 17);
		this.weapon_category = (WeaponCategory)tempInt32;
		this.tryParse(columns, ref this.init_level, "init_level", 19);
		this.tryParse(columns, ref this.max_level, "max_level", 20);
		this.tryParse(columns, ref this.reinforcement_group_id, "reinforcement_group_id", 23);
		this.tryParse(columns, ref this.reinforcement_cost, "reinforcement_cost", 24);
		this.tryParse(columns, ref tempInt32, "tempInt32", 29);
		this.target = (AbilityTarget)tempInt32;
		this.tryParse(columns, ref this.influence_radius, "influence_radius", 30);
		this.tryParse(columns, ref this.prepare_time, "prepare_time", 31);
		this.tryParse(columns, ref this.cooltime, "cooltime", 32);
		this.tryParse(columns, ref this.attack, "attack", 35);
		this.tryParse(columns, ref this.shock, "shock", 36);
		this.tryParse(columns, ref this.penetration, "penetration", 37);
		this.tryParse(columns, ref this.cut, "cut", 38);
		this.tryParse(columns, ref this.accuracy, "accuracy", 39);
		this.tryParse(columns, ref this.attack_min_distance, "attack_min_distance", 40);
		this.tryParse(columns, ref this.attack_max_distance, "attack_max_distance", 41);
		this.tryParse(columns, ref this.critical_rate, "critical_rate", 42);
		this.tryParse(columns, ref this.magic_attack, "magic_attack", 43);
		this.tryParse(columns, ref this.fire, "fire", 44);
		this.tryParse(columns, ref this.ice, "ice", 45);
		this.tryParse(columns, ref this.thunder, "thunder", 46);
		this.tryParse(columns, ref this.wind, "wind", 47);
		this.tryParse(columns, ref this.light, "light", 48);
		this.tryParse(columns, ref this.dark, "dark", 49);
		this.tryParse(columns, ref tempInt32, "tempInt32", 50);
		this.is_moving = (Bool)tempInt32;
		this.tryParse(columns, ref tempInt32, "tempInt32", 51);
		this.moving_target_id = (AbilityMovingTarget)tempInt32;
		this.tryParse(columns, ref this.moving_speed, "moving_speed", 52);
		this.tryParse(columns, ref tempInt32, "tempInt32", 53);
		this.next_move = (Bool)tempInt32;
		this.tryParse(columns, ref this.next_move_direction, "next_move_direction", 54);
		this.tryParse(columns, ref this.next_move_distance, "next_move_distance", 55);
		this.tryParse(columns, ref this.projectile_speed, "projectile_speed", 56);
		this.tryParse(columns, ref this.intensity, "intensity", 57);
		this.tryParse(columns, ref this.time, "time", 58);
		this.tryParse(columns, ref this.incidence, "incidence", 59);
		this.tryParse(columns, ref this.variable_1, "variable_1", 60);
		this.tryParse(columns, ref this.variable_2, "variable_2", 61);
		this.tryParse(columns, ref this.variable_3, "variable_3", 62);
		this.tryParse(columns, ref this.effect_key1, "effect_key1", 63);
		this.tryParse(columns, ref this.effect_key2, "effect_key2", 64);
		this.tryParse(columns, ref this.effect_key3, "effect_key3", 65);
		this.tryParse(columns, ref this.effect_key4, "effect_key4", 66);
		this.tryParse(columns, ref this.effect_key5, "effect_key5", 67);
		this.tryParse(columns, ref this.effect_key6, "effect_key6", 68);
		this.tryParse(columns, ref this.effect_key7, "effect_key7", 69);
		this.tryParse(columns, ref this.effect_key8, "effect_key8", 70);
		this.tryParse(columns, ref this.effect_key9, "effect_key9", 71);
		this.tryParse(columns, ref this.effect_key10, "effect_key10", 72);
		this.tryParse(columns, ref this.damage_reaction_power, "damage_reaction_power", 33);
		this.tryParse(columns, ref tempInt32, "tempInt32", 34);
		this.silence_enable = (Bool)tempInt32;

		this.tryParse(columns, ref this.id, "id", 1);
		this.tryParse(columns, ref this.name, "name", -1, new int[] { -1, 2, 3 });
		this.tryParse(columns, ref this.name_ja, "name_ja", 2);
		this.tryParse(columns, ref this.description, "description", -1, new int[] { -1, 5, 6 });
		this.tryParse(columns, ref this.image_id, "image_id", 7);
		this.tryParse(columns, ref this.rarity, "rarity", 18);
		this.tryParse(columns, ref tempInt32, "tempInt32", 8);
		this.can_trade = (Bool)tempInt32;
		this.tryParse(columns, ref tempInt32, "tempInt32", 9);
		this.can_sell = (Bool)tempInt32;
		this.tryParse(columns, ref this.sell_price, "sell_price", 10);
		this.tryParse(columns, ref this.sell_silver_symbol_count, "sell_silver_symbol_count", 11);
		this.tryParse(columns, ref this.sell_gold_symbol_count, "sell_gold_symbol_count", 12);
		this.tryParse(columns, ref this.sell_platinum_symbol_count, "sell_platinum_symbol_count", 13);

		tryParse(columns, ref fly_hit, "fly_hit", 80);
		tempInt32 = 0;
		tryParse(columns, ref tempInt32, "stand_alone", 81);
		stand_alone = (Bool)tempInt32;
		tryParse(columns, ref ability_interval, "ability_interval", 82);
		tryParse(columns, ref selection_min_distance, "selection_min_distance", 83);
		tryParse(columns, ref selection_max_distance, "selection_max_distance", 84);
		tryParse(columns, ref damage_reaction_resistance, "damage_reaction_resistance", 85);
	}
}

internal sealed class EnemyAbilityDatabase : Database<EnemyAbilityDatabase, EnemyAbilityData>
{
	internal EnemyAbilityDatabase() : base("enemy_abilities", 1)
	{
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		EnemyAbilityData data = new EnemyAbilityData();
		data.Deserialize(reader);
		return data;
	}
}
