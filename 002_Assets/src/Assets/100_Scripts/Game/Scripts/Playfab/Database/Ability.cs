/*
 * Holds one ability row and moves it between binary streams and parsed text columns.
 * Deserialize(columns) fills both the fields declared here and inherited ones. The binary
 * Serialize and Deserialize pair handles the base part first and then seven ints of its own.
 * AfterSetup runs afterwards: it checks the row against the reinforce or summoned-NPC tables and
 * caches the top level in maxMaxLevel. GetBondNpcId maps the twelve bond ability ids declared in
 * AbilityDatabase onto small numbers.
 */
using System;

[Serializable]
internal sealed class AbilityData : CommonAbilityData
{
	// 各フィールドはこっちに作るだけで解析してくれます.
	// 同名のものがなければエラーが出ます.
	internal int success_min_class_point;
	internal int success_max_class_point;
	internal int failure_min_class_point;
	internal int failure_max_class_point;
	internal int fly_hit;
	/// <summary>
	/// Private, unlike the fields above, and exposed read-only through the ReinforceExp override.
	/// </summary>
	int reinforce_exp;
	/// <summary>
	/// Exposed through MaxLimitOver, and also passed as the limit-over argument to both GetMaxLevel
	/// lookups in AfterSetup.
	/// </summary>
	int max_limit_over;

	/// <summary>
	/// Computed in AfterSetup and never written by Serialize, so after a binary load it stays 0
	/// until AfterSetup runs again.
	/// </summary>
	[NonSerialized]
	internal int maxMaxLevel;

	internal AbilityData() { }
	/// <summary>
	/// Runtime-serialization constructor; restoring the fields is handed to
	/// SerializeUtility.Constructor.
	/// </summary>
	private AbilityData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// Runs before the lookups below, which read the inherited fields category_id and
		// reinforcement_group_id.
		base.AfterSetup();

		// Read once, and it only affects SummonNpc abilities, because the other branch queries
		// ReinforceAbilityDatabase whatever this flag holds.
		var isCreateReinforceAbility = ReinforceAbilityDatabase.IsCreateTable;
		if (this.category_id == AbilityCategory.SummonNpc)
		{
			// When IsCreateTable is true the summoned-NPC check is skipped entirely, leaving
			// maxMaxLevel at its default 0 for this row.
			if (!isCreateReinforceAbility)
			{
				// For summon abilities reinforcement_group_id serves as the NPC id in
				// SummonedNpcDatabase, as the exception message below labels it.
				var maxLevel = SummonedNpcDatabase.GetMaxLevel(this.reinforcement_group_id, this.max_limit_over);
				var maxData = SummonedNpcDatabase.Get(this.reinforcement_group_id, maxLevel);
				// A missing row at the computed top level aborts setup, with the ability id, group
				// id and level in the message.
				if (maxData == null)
				{
					throw new Exception("invalid SummonedNpcDatabase  id=" + id + " npc_id=[" + this.reinforcement_group_id + "] level=[" + maxLevel + "]");
				}
				this.maxMaxLevel = maxLevel;
			}
		}
		else
		{
			// Every non-summon category resolves its top level the same way, keyed by
			// reinforcement_group_id and max_limit_over.
			var maxLevel = ReinforceAbilityDatabase.GetMaxLevel(this.reinforcement_group_id, this.max_limit_over);
			var maxData = ReinforceAbilityDatabase.Get(this.reinforcement_group_id, maxLevel);
			if (maxData == null)
			{
				throw new Exception("invalid ReinforceAbilityDatabase  id=" + id + " reinforcement_group_id=[" + this.reinforcement_group_id + "] level=[" + maxLevel + "]");
			}
			// Reached only after the row at maxLevel was confirmed to exist, so the value stored
			// here always names a level that has data.
			this.maxMaxLevel = maxLevel;
		}
	}

	internal override int MaxLimitOver
	{
		get { return this.max_limit_over; }
	}

	internal override int ReinforceExp
	{
		get { return this.reinforce_exp; }
	}

	/// <summary>
	/// The synthesis element is simply element_type; no separate column exists for it.
	/// </summary>
	internal override AbilityElement SynthElement
	{
		get { return this.element_type; }
	}

	/// <summary>
	/// Returns 1 to 12 for the twelve bond abilities and 0 for anything else. For example, id 58005
	/// gives 5 when category_id is SummonNpc, but the same id under any other category gives 0.
	/// Because the constants run from 58001 to 58012, the result equals id minus 58000 for those
	/// ids.
	/// </summary>
	internal int GetBondNpcId()
	{
		int bondNpcId = 0;
		if (this.category_id == AbilityCategory.SummonNpc)
		{
			if (this.id == AbilityDatabase.ID_BOND_ACE) { bondNpcId = 1; }
			else if (this.id == AbilityDatabase.ID_BOND_DEUCE) { bondNpcId = 2; }
			else if (this.id == AbilityDatabase.ID_BOND_TREY) { bondNpcId = 3; }
			else if (this.id == AbilityDatabase.ID_BOND_CATER) { bondNpcId = 4; }
			else if (this.id == AbilityDatabase.ID_BOND_CINQUE) { bondNpcId = 5; }
			else if (this.id == AbilityDatabase.ID_BOND_SICE) { bondNpcId = 6; }
			else if (this.id == AbilityDatabase.ID_BOND_SEVEN) { bondNpcId = 7; }
			else if (this.id == AbilityDatabase.ID_BOND_EIGHT) { bondNpcId = 8; }
			else if (this.id == AbilityDatabase.ID_BOND_NINE) { bondNpcId = 9; }
			else if (this.id == AbilityDatabase.ID_BOND_JACK) { bondNpcId = 10; }
			else if (this.id == AbilityDatabase.ID_BOND_QUEEN) { bondNpcId = 11; }
			else if (this.id == AbilityDatabase.ID_BOND_KING) { bondNpcId = 12; }
		}
		return bondNpcId;
	}

	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// A caller naming AbilityData itself as the target type is treated as naming none, so this
		// class's fields do get written.
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			// Inherited fields go first; with isDeclaredOnly set, only the seven ints below are
			// written.
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		// When a different ancestor type was requested, the base call handles it and this level
		// adds nothing.
		if (baseClassType != null) { return; }

		// This write order must match the read order in Deserialize(BinaryReader) exactly.
		// Reordering or inserting a field on one side shifts every later value on the other and
		// breaks data already written.
		writer.Write(this.success_min_class_point);
		writer.Write(this.success_max_class_point);
		writer.Write(this.failure_min_class_point);
		writer.Write(this.failure_max_class_point);
		writer.Write(this.fly_hit);
		writer.Write(this.reinforce_exp);
		writer.Write(this.max_limit_over);
	}

	/// <summary>
	/// Shared by both binary methods to normalise the requested type before the early-return test.
	/// </summary>
	static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(AbilityData) == baseClassType) { baseClassType = null; }
	}

	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		// Mirrors Serialize by stopping after the base part when an ancestor type was requested.
		if (baseClassType != null) { return; }

		// Seven Int32 values, in the same order as Serialize.
		this.success_min_class_point = reader.ReadInt32();
		this.success_max_class_point = reader.ReadInt32();
		this.failure_min_class_point = reader.ReadInt32();
		this.failure_max_class_point = reader.ReadInt32();
		this.fly_hit = reader.ReadInt32();
		this.reinforce_exp = reader.ReadInt32();
		this.max_limit_over = reader.ReadInt32();
	}

	internal override void Deserialize(System.Collections.Generic.List<string> columns)
	{
		// Scratch value for enum and Bool columns. Each cast must follow its own tryParse
		// immediately, because the next tryParse overwrites it.
		int tempInt32 = 0;
		// Fields declared in this class are parsed first, then the inherited ones; the statement
		// order does not follow the numeric arguments.
		this.tryParse(columns, ref this.success_min_class_point, "success_min_class_point", 25);
		this.tryParse(columns, ref this.success_max_class_point, "success_max_class_point", 26);
		this.tryParse(columns, ref this.failure_min_class_point, "failure_min_class_point", 27);
		this.tryParse(columns, ref this.failure_max_class_point, "failure_max_class_point", 28);
		this.tryParse(columns, ref this.fly_hit, "fly_hit", 73);
		this.tryParse(columns, ref this.reinforce_exp, "reinforce_exp", 21);
		this.tryParse(columns, ref this.max_limit_over, "max_limit_over", 22);
		// From here on the targets are inherited fields, not ones declared in this class.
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
		// name and description take -1 plus an index array instead of a single number, unlike
		// every other field in this method.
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
	}
}
