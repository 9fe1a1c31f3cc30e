/*
 * Holds the rows of a reinforcement table for abilities. An abstract base carries the level, cost,
 * experience and success-probability fields shared by reinforcement data, and a sealed subclass
 * adds the per-ability factors. Rows are filled either from text columns through
 * Deserialize(List<String>) or from a binary stream through Deserialize(BinaryReader), and
 * AfterSetup then throws on negative or out-of-range values. Binary Serialize and Deserialize
 * first chain to the base class and then handle the fields declared on their own class, so writer
 * and reader must keep the same field order at every level. The baseClassType argument lets a
 * caller stop that chain after a chosen ancestor's fields.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Collections.Generic;

/// <summary>
/// Shared reinforcement fields. The class is abstract, so its fields are only filled through a
/// subclass, and the text-column loader in ReinforceAbilityData sets them directly.
/// </summary>
[Serializable]
abstract class CommonReinforceData : DatabaseData
{
	internal int id;
	internal int reinforcement_group_id;
	internal int level;
	internal int require_exp;
	internal int require_limit_over;
	internal float cost_factor;
	internal float class_point_factor;
	internal int probability;
	internal int probability_failure;
	internal float probability_increment;
	internal float probability_increment_max;
	/// <summary>
	/// sell_price_factor and exp_factor start at 1f, unlike every other field here, which starts at
	/// 0.
	/// </summary>
	internal float sell_price_factor = 1f;
	internal float exp_factor = 1f;

	internal CommonReinforceData() {}

	/// <summary>
	/// Runs after loading, and each check throws with the row id. require_exp, require_limit_over,
	/// class_point_factor and the two 1f factors are not checked.
	/// </summary>
	public override void AfterSetup() {
		base.AfterSetup();
		if (cost_factor < 0) {
			throw new Exception("invalid cost_factor "
				+ " id=" + id + " cost_factor=[" + cost_factor + "]");
		}
		if (probability < 0) {
			throw new Exception("invalid probability "
				+ " id=" + id + " probability=[" + probability + "]");
		}
		if (probability_failure < 0) {
			throw new Exception("invalid probability_failure "
				+ " id=" + id
				+ " probability_failure=[" + probability_failure + "]");
		}
		if (probability_increment_max < 0) {
			throw new Exception("invalid probability_increment_max "
				+ " id=" + id
				+ " probability_increment_max=[" + probability_increment_max
				+ "]");
		}
		// The increment must lie in [0, probability_increment_max]. For example, with a max of 5,
		// an increment of 6 throws and 5 passes. The max is checked first, so a negative max is
		// reported under its own message.
		if (probability_increment < 0
			|| probability_increment > probability_increment_max) {
			throw new Exception("invalid probability_increment "
				+ " id=" + id + " probability_increment=["
				+ probability_increment + "]");
		}
	}

	internal override void Serialize(BinaryWriter writer,
		Boolean isDeclaredOnly = false, Type baseClassType = null) {
		// If baseClassType names this class it is cleared, so the fields below are written. Any
		// other non-null type makes this level return right after the base call.
		checkBaseClassType(ref baseClassType);
		// With isDeclaredOnly true, the DatabaseData part is skipped and only the fields below are
		// written.
		if (isDeclaredOnly == false) {
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }
		
		/// 必要なデータのみ書き込みます.
		writer.Write(id);
		writer.Write(reinforcement_group_id);
		writer.Write(level);
		writer.Write(require_exp);
		writer.Write(require_limit_over);
		writer.Write(cost_factor);
		writer.Write(class_point_factor);
		writer.Write(sell_price_factor);
		writer.Write(probability);
		writer.Write(probability_failure);
		writer.Write(probability_increment);
		writer.Write(probability_increment_max);
		writer.Write(exp_factor);
	}
	
	/// <summary>
	/// Each class has its own private copy of this check, comparing only against its own type, so a
	/// level clears the marker only when it is the named one.
	/// </summary>
	private static void checkBaseClassType(ref Type baseClassType) {
		if (baseClassType != null && typeof(CommonReinforceData) == baseClassType) {
			baseClassType = null;
		}
	}

	/// <summary>
	/// Mirror of Serialize: base data first, then this level's fields, with the same baseClassType
	/// stop rule.
	/// </summary>
	internal override void Deserialize(BinaryReader reader,
		Boolean isDeclaredOnly = false, Type baseClassType = null) {
		checkBaseClassType(ref baseClassType);
		if (isDeclaredOnly == false) {
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }
		
		/// 必要なデータのみ読み込みます.
		id = reader.ReadInt32();
		reinforcement_group_id = reader.ReadInt32();
		level = reader.ReadInt32();
		require_exp = reader.ReadInt32();
		require_limit_over = reader.ReadInt32();
		cost_factor = reader.ReadSingle();
		class_point_factor = reader.ReadSingle();
		sell_price_factor = reader.ReadSingle();
		probability = reader.ReadInt32();
		probability_failure = reader.ReadInt32();
		probability_increment = reader.ReadSingle();
		probability_increment_max = reader.ReadSingle();
		exp_factor = reader.ReadSingle();
	}
}

/// <summary>
/// Adds the ability-specific factors and style_cost on top of the common reinforcement fields.
/// </summary>
[Serializable]
sealed class ReinforceAbilityData : CommonReinforceData
{
	internal int style_cost;
	internal float influence_radius_factor;
	internal float prepare_time_factor;
	internal float cooltime_factor;
	internal float attack_factor;
	internal float shock_factor;
	internal float penetration_factor;
	internal float cut_factor;
	internal float accuracy_factor;
	internal float attack_distance_factor;
	internal float critical_rate_factor;
	internal float magic_attack_factor;
	internal float fire_factor;
	internal float ice_factor;
	internal float thunder_factor;
	internal float wind_factor;
	internal float light_factor;
	internal float dark_factor;
	internal float intensity_factor;
	internal float time_factor;
	internal float incidence_factor;
	internal float variable_1_factor;
	internal float variable_2_factor;
	internal float variable_3_factor;

	internal ReinforceAbilityData() {}

	/// <summary>
	/// Deserialization constructor taking SerializationInfo, which hands field restoration to
	/// SerializeUtility.Constructor.
	/// </summary>
	private ReinforceAbilityData(SerializationInfo info,
		StreamingContext context) {
		SerializeUtility.Constructor(this, info, context);}

	public override void AfterSetup() {
		base.AfterSetup();
	}

	internal override void Serialize(BinaryWriter writer,
		Boolean isDeclaredOnly = false, Type baseClassType = null) {
		// Example: with typeof(CommonReinforceData), this check leaves it set and the base call
		// clears it. DatabaseData and common fields get written, then this level returns before
		// the ability factors.
		checkBaseClassType(ref baseClassType);
		if (isDeclaredOnly == false) {
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }
		
		/// 必要なデータのみ書き込みます.
		writer.Write(style_cost);
		writer.Write(influence_radius_factor);
		writer.Write(prepare_time_factor);
		writer.Write(cooltime_factor);
		writer.Write(attack_factor);
		writer.Write(shock_factor);
		writer.Write(penetration_factor);
		writer.Write(cut_factor);
		writer.Write(accuracy_factor);
		writer.Write(attack_distance_factor);
		writer.Write(critical_rate_factor);
		writer.Write(magic_attack_factor);
		writer.Write(fire_factor);
		writer.Write(ice_factor);
		writer.Write(thunder_factor);
		writer.Write(wind_factor);
		writer.Write(light_factor);
		writer.Write(dark_factor);
		writer.Write(intensity_factor);
		writer.Write(time_factor);
		writer.Write(incidence_factor);
		writer.Write(variable_1_factor);
		writer.Write(variable_2_factor);
		writer.Write(variable_3_factor);
	}
	
	private static void checkBaseClassType(ref Type baseClassType) {
		if (baseClassType != null
			&& typeof(ReinforceAbilityData) == baseClassType) {
			baseClassType = null;
		}
	}

	internal override void Deserialize(BinaryReader reader,
		Boolean isDeclaredOnly = false, Type baseClassType = null) {
		checkBaseClassType(ref baseClassType);
		if (isDeclaredOnly == false) {
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }
		
		/// 必要なデータのみ読み込みます.
		style_cost = reader.ReadInt32();
		influence_radius_factor = reader.ReadSingle();
		prepare_time_factor = reader.ReadSingle();
		cooltime_factor = reader.ReadSingle();
		attack_factor = reader.ReadSingle();
		shock_factor = reader.ReadSingle();
		penetration_factor = reader.ReadSingle();
		cut_factor = reader.ReadSingle();
		accuracy_factor = reader.ReadSingle();
		attack_distance_factor = reader.ReadSingle();
		critical_rate_factor = reader.ReadSingle();
		magic_attack_factor = reader.ReadSingle();
		fire_factor = reader.ReadSingle();
		ice_factor = reader.ReadSingle();
		thunder_factor = reader.ReadSingle();
		wind_factor = reader.ReadSingle();
		light_factor = reader.ReadSingle();
		dark_factor = reader.ReadSingle();
		intensity_factor = reader.ReadSingle();
		time_factor = reader.ReadSingle();
		incidence_factor = reader.ReadSingle();
		variable_1_factor = reader.ReadSingle();
		variable_2_factor = reader.ReadSingle();
		variable_3_factor = reader.ReadSingle();
	}
	
	/// <summary>
	/// Ability fields come from columns 14 to 37. The common fields are then assigned here directly
	/// from columns 1 to 13, skipping 3 and 9, with sell_price_factor and exp_factor in trailing
	/// columns 38 and 39.
	/// </summary>
	internal override void Deserialize(List<String> columns) {
		tryParse(columns, ref style_cost, "style_cost", 14);
		tryParse(columns, ref influence_radius_factor, "influence_radius_factor", 15);
		tryParse(columns, ref prepare_time_factor, "prepare_time_factor", 16);
		tryParse(columns, ref cooltime_factor, "cooltime_factor", 17);
		tryParse(columns, ref attack_factor, "attack_factor", 18);
		tryParse(columns, ref shock_factor, "shock_factor", 19);
		tryParse(columns, ref penetration_factor, "penetration_factor", 20);
		tryParse(columns, ref cut_factor, "cut_factor", 21);
		tryParse(columns, ref accuracy_factor, "accuracy_factor", 22);
		tryParse(columns, ref attack_distance_factor, "attack_distance_factor", 23);
		tryParse(columns, ref critical_rate_factor, "critical_rate_factor", 24);
		tryParse(columns, ref magic_attack_factor, "magic_attack_factor", 25);
		tryParse(columns, ref fire_factor, "fire_factor", 26);
		tryParse(columns, ref ice_factor, "ice_factor", 27);
		tryParse(columns, ref thunder_factor, "thunder_factor", 28);
		tryParse(columns, ref wind_factor, "wind_factor", 29);
		tryParse(columns, ref light_factor, "light_factor", 30);
		tryParse(columns, ref dark_factor, "dark_factor", 31);
		tryParse(columns, ref intensity_factor, "intensity_factor", 32);
		tryParse(columns, ref time_factor, "time_factor", 33);
		tryParse(columns, ref incidence_factor, "incidence_factor", 34);
		tryParse(columns, ref variable_1_factor, "variable_1_factor", 35);
		tryParse(columns, ref variable_2_factor, "variable_2_factor", 36);
		tryParse(columns, ref variable_3_factor, "variable_3_factor", 37);
		
		// 共通強化データも読み込みます.
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref reinforcement_group_id, "reinforcement_group_id", 2);
		tryParse(columns, ref level, "level", 4);
		tryParse(columns, ref require_exp, "require_exp", 5);
		tryParse(columns, ref require_limit_over, "require_limit_over", 6);
		tryParse(columns, ref cost_factor, "cost_factor", 7);
		tryParse(columns, ref class_point_factor, "class_point_factor", 8);
		tryParse(columns, ref sell_price_factor, "sell_price_factor", 38);
		tryParse(columns, ref probability, "probability", 10);
		tryParse(columns, ref probability_failure, "probability_failure", 11);
		tryParse(columns, ref probability_increment, "probability_increment", 12);
		tryParse(columns, ref probability_increment_max, "probability_increment_max", 13);
		tryParse(columns, ref exp_factor, "exp_factor", 39);
	}
}
