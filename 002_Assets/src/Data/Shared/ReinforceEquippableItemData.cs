using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// 装備アイテムの強化レベルごとの倍率
/// </summary>
[Serializable]
internal sealed class ReinforceEquippableItemData : DatabaseData
{
	internal int id;
	internal int reinforcement_group_id;
	internal int level;
	internal int require_exp;
	internal int require_limit_over;
	internal float exp_factor;
	internal float sell_price_factor;
	internal float boost_factor;
	internal float specific_factor;
	internal float strength_factor;
	internal float vitality_factor;
	internal float intelligence_factor;
	internal float mind_factor;
	internal float dexterity_factor;
	internal float agility_factor;
	internal float hp_plus_factor;
	internal float action_point_plus_factor;
	internal float ability_cost_plus_factor;
	internal float attack_factor;
	internal float defense_factor;
	internal float magic_attack_factor;
	internal float magic_defense_factor;
	internal float accuracy_factor;
	internal float dodge_factor;
	internal float critical_rate_factor;
	internal float crit_bonus_rate_factor;
	internal float attack_delay_factor;
	internal float attack_distance_factor;
	internal float shock_factor;
	internal float penetration_factor;
	internal float cut_factor;
	internal float fire_factor;
	internal float ice_factor;
	internal float thunder_factor;
	internal float wind_factor;
	internal float light_factor;
	internal float dark_factor;
	internal float shock_resistance_factor;
	internal float penetration_resistance_factor;
	internal float cut_resistance_factor;
	internal float fire_resistance_factor;
	internal float ice_resistance_factor;
	internal float thunder_resistance_factor;
	internal float wind_resistance_factor;
	internal float light_resistance_factor;
	internal float dark_resistance_factor;
	/// <summary>強化コストの倍率</summary>
	internal float cost_factor;

	internal ReinforceEquippableItemData()
	{
	}

	private ReinforceEquippableItemData(SerializationInfo info, StreamingContext context)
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
		writer.Write(reinforcement_group_id);
		writer.Write(level);
		writer.Write(require_exp);
		writer.Write(require_limit_over);
		writer.Write(exp_factor);
		writer.Write(sell_price_factor);
		writer.Write(boost_factor);
		writer.Write(specific_factor);
		writer.Write(strength_factor);
		writer.Write(vitality_factor);
		writer.Write(intelligence_factor);
		writer.Write(mind_factor);
		writer.Write(dexterity_factor);
		writer.Write(agility_factor);
		writer.Write(hp_plus_factor);
		writer.Write(action_point_plus_factor);
		writer.Write(ability_cost_plus_factor);
		writer.Write(attack_factor);
		writer.Write(defense_factor);
		writer.Write(magic_attack_factor);
		writer.Write(magic_defense_factor);
		writer.Write(accuracy_factor);
		writer.Write(dodge_factor);
		writer.Write(critical_rate_factor);
		writer.Write(crit_bonus_rate_factor);
		writer.Write(attack_delay_factor);
		writer.Write(attack_distance_factor);
		writer.Write(shock_factor);
		writer.Write(penetration_factor);
		writer.Write(cut_factor);
		writer.Write(fire_factor);
		writer.Write(ice_factor);
		writer.Write(thunder_factor);
		writer.Write(wind_factor);
		writer.Write(light_factor);
		writer.Write(dark_factor);
		writer.Write(shock_resistance_factor);
		writer.Write(penetration_resistance_factor);
		writer.Write(cut_resistance_factor);
		writer.Write(fire_resistance_factor);
		writer.Write(ice_resistance_factor);
		writer.Write(thunder_resistance_factor);
		writer.Write(wind_resistance_factor);
		writer.Write(light_resistance_factor);
		writer.Write(dark_resistance_factor);
		writer.Write(cost_factor);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(ReinforceEquippableItemData) == baseClassType)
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
		reinforcement_group_id = reader.ReadInt32();
		level = reader.ReadInt32();
		require_exp = reader.ReadInt32();
		require_limit_over = reader.ReadInt32();
		exp_factor = reader.ReadSingle();
		sell_price_factor = reader.ReadSingle();
		boost_factor = reader.ReadSingle();
		specific_factor = reader.ReadSingle();
		strength_factor = reader.ReadSingle();
		vitality_factor = reader.ReadSingle();
		intelligence_factor = reader.ReadSingle();
		mind_factor = reader.ReadSingle();
		dexterity_factor = reader.ReadSingle();
		agility_factor = reader.ReadSingle();
		hp_plus_factor = reader.ReadSingle();
		action_point_plus_factor = reader.ReadSingle();
		ability_cost_plus_factor = reader.ReadSingle();
		attack_factor = reader.ReadSingle();
		defense_factor = reader.ReadSingle();
		magic_attack_factor = reader.ReadSingle();
		magic_defense_factor = reader.ReadSingle();
		accuracy_factor = reader.ReadSingle();
		dodge_factor = reader.ReadSingle();
		critical_rate_factor = reader.ReadSingle();
		crit_bonus_rate_factor = reader.ReadSingle();
		attack_delay_factor = reader.ReadSingle();
		attack_distance_factor = reader.ReadSingle();
		shock_factor = reader.ReadSingle();
		penetration_factor = reader.ReadSingle();
		cut_factor = reader.ReadSingle();
		fire_factor = reader.ReadSingle();
		ice_factor = reader.ReadSingle();
		thunder_factor = reader.ReadSingle();
		wind_factor = reader.ReadSingle();
		light_factor = reader.ReadSingle();
		dark_factor = reader.ReadSingle();
		shock_resistance_factor = reader.ReadSingle();
		penetration_resistance_factor = reader.ReadSingle();
		cut_resistance_factor = reader.ReadSingle();
		fire_resistance_factor = reader.ReadSingle();
		ice_resistance_factor = reader.ReadSingle();
		thunder_resistance_factor = reader.ReadSingle();
		wind_resistance_factor = reader.ReadSingle();
		light_resistance_factor = reader.ReadSingle();
		dark_resistance_factor = reader.ReadSingle();
		cost_factor = reader.ReadSingle();
	}

	internal override void Deserialize(List<string> columns)
	{

		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref reinforcement_group_id, "reinforcement_group_id", 2);
		tryParse(columns, ref level, "level", 3);
		tryParse(columns, ref require_exp, "require_exp", 4);
		tryParse(columns, ref require_limit_over, "require_limit_over", 5);
		tryParse(columns, ref exp_factor, "exp_factor", 6);
		tryParse(columns, ref sell_price_factor, "sell_price_factor", 7);
		tryParse(columns, ref boost_factor, "boost_factor", 8);
		tryParse(columns, ref specific_factor, "specific_factor", 9);
		tryParse(columns, ref strength_factor, "strength_factor", 10);
		tryParse(columns, ref vitality_factor, "vitality_factor", 11);
		tryParse(columns, ref intelligence_factor, "intelligence_factor", 12);
		tryParse(columns, ref mind_factor, "mind_factor", 13);
		tryParse(columns, ref dexterity_factor, "dexterity_factor", 14);
		tryParse(columns, ref agility_factor, "agility_factor", 15);
		tryParse(columns, ref hp_plus_factor, "hp_plus_factor", 16);
		tryParse(columns, ref action_point_plus_factor, "action_point_plus_factor", 17);
		tryParse(columns, ref ability_cost_plus_factor, "ability_cost_plus_factor", 18);
		tryParse(columns, ref attack_factor, "attack_factor", 19);
		tryParse(columns, ref defense_factor, "defense_factor", 20);
		tryParse(columns, ref magic_attack_factor, "magic_attack_factor", 21);
		tryParse(columns, ref magic_defense_factor, "magic_defense_factor", 22);
		tryParse(columns, ref accuracy_factor, "accuracy_factor", 23);
		tryParse(columns, ref dodge_factor, "dodge_factor", 24);
		tryParse(columns, ref critical_rate_factor, "critical_rate_factor", 25);
		tryParse(columns, ref crit_bonus_rate_factor, "crit_bonus_rate_factor", 26);
		tryParse(columns, ref attack_delay_factor, "attack_delay_factor", 27);
		tryParse(columns, ref attack_distance_factor, "attack_distance_factor", 28);
		tryParse(columns, ref shock_factor, "shock_factor", 29);
		tryParse(columns, ref penetration_factor, "penetration_factor", 30);
		tryParse(columns, ref cut_factor, "cut_factor", 31);
		tryParse(columns, ref fire_factor, "fire_factor", 32);
		tryParse(columns, ref ice_factor, "ice_factor", 33);
		tryParse(columns, ref thunder_factor, "thunder_factor", 34);
		tryParse(columns, ref wind_factor, "wind_factor", 35);
		tryParse(columns, ref light_factor, "light_factor", 36);
		tryParse(columns, ref dark_factor, "dark_factor", 37);
		tryParse(columns, ref shock_resistance_factor, "shock_resistance_factor", 38);
		tryParse(columns, ref penetration_resistance_factor, "penetration_resistance_factor", 39);
		tryParse(columns, ref cut_resistance_factor, "cut_resistance_factor", 40);
		tryParse(columns, ref fire_resistance_factor, "fire_resistance_factor", 41);
		tryParse(columns, ref ice_resistance_factor, "ice_resistance_factor", 42);
		tryParse(columns, ref thunder_resistance_factor, "thunder_resistance_factor", 43);
		tryParse(columns, ref wind_resistance_factor, "wind_resistance_factor", 44);
		tryParse(columns, ref light_resistance_factor, "light_resistance_factor", 45);
		tryParse(columns, ref dark_resistance_factor, "dark_resistance_factor", 46);
		tryParse(columns, ref cost_factor, "cost_factor", 47);
	}
}
