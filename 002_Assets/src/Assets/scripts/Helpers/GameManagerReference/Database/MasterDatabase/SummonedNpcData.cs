/*
 * Holds one row of the summoned NPC master table: a per-level record for one NPC with growth
 * values, reinforcement odds, combat stats and ability-chain ids. A row is filled either from a
 * column list by index or from a binary stream whose field order Serialize and Deserialize share.
 * AfterSetup then checks the odds values and attaches the matching NpcData and dialogue rows.
 * SummonedNpcDatabase groups these rows by npc_id, and its own setup checks the level numbering
 * across rows. AfterSetup reads NpcDatabase and SummonedNpcDialogueDatabase, so those tables must
 * already be loaded for the references to be found.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Marked serializable so the private SerializationInfo constructor below can rebuild it, and the
/// two [NonSerialized] reference fields are kept out of standard .NET serialization.
/// </summary>
[System.Serializable]
internal sealed class SummonedNpcData : DatabaseData
{
	/// <summary>
	/// Row key, written first in the binary form and quoted in every AfterSetup error message.
	/// </summary>
	internal int id;
	/// <summary>
	/// SummonedNpcDatabase groups rows by this value, and AfterSetup uses it as the key to fetch
	/// npcData.
	/// </summary>
	internal int npc_id;
	/// <summary>
	/// Within one npc_id, SummonedNpcDatabase requires these to run 1, 2, 3, ... in table order,
	/// which lets Get index the grouped list with level - 1.
	/// </summary>
	internal int reinforcement_level;
	/// <summary>
	/// Matched against SummonedNpcDialogueData.dialogue_table_id to build dialogueDataList, and
	/// several summoned rows may share one table.
	/// </summary>
	internal int dialogue_table_id;
	internal int level;
	/// <summary>
	/// SummonedNpcDatabase.GetLevel returns the reinforcement_level of the last row before the
	/// first one whose require_exp is above the given experience, so these values are expected to
	/// grow with the level.
	/// </summary>
	internal int require_exp;
	/// <summary>
	/// Must not decrease from one row to the next within an npc_id. Combined with npc_id, it keys
	/// the highest reinforcement_level reached at that limit-over count.
	/// </summary>
	internal int require_limit_over;
	internal float bond_factor;
	/// <summary>
	/// Starts at 1.0 for a freshly constructed row, and the binary Deserialize always overwrites
	/// it, as it does sell_price_factor.
	/// </summary>
	internal float exp_factor = 1.0f;
	internal int reinforce_cost;
	internal int success_min_class_point;
	internal int success_max_class_point;
	internal int failure_min_class_point;
	internal int failure_max_class_point;
	/// <summary>
	/// Must be zero or more, or AfterSetup throws; probability_failure has no such check.
	/// </summary>
	internal int probability;
	internal int probability_failure;
	/// <summary>
	/// Must lie in the range 0 to probability_increment_max, inclusive at both ends.
	/// </summary>
	internal float probability_increment;
	/// <summary>
	/// Checked before probability_increment because it is that field's upper bound, and a negative
	/// value throws.
	/// </summary>
	internal float probability_increment_max;
	internal int increment_bond;
	internal int style_cost;
	internal int hp;
	internal int attack;
	internal int shock;
	internal int penetration;
	internal int cut;
	internal int accuracy;
	internal float attack_delay;
	internal int critical_rate;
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
	/// AfterSetup skips any of these four slots that equals GlobalDefinition.InvalidId and looks up
	/// the rest.
	/// </summary>
	internal int ability_chain_1_id;
	internal int ability_chain_2_id;
	internal int ability_chain_3_id;
	internal int ability_chain_4_id;
	/// <summary>
	/// Starts at 1.0 like exp_factor and is the last field in both the binary and the column
	/// layout.
	/// </summary>
	internal float sell_price_factor = 1.0f;

	/// <summary>
	/// Filled by AfterSetup from npc_id and never written by Serialize, so a row read back from
	/// binary has it only after AfterSetup runs again.
	/// </summary>
	[System.NonSerialized]
	internal NpcData npcData;
	/// <summary>
	/// Built by AfterSetup as a new list of the dialogue rows that share dialogue_table_id. It is
	/// empty when none match and is not part of the binary form.
	/// </summary>
	[System.NonSerialized]
	internal List<SummonedNpcDialogueData> dialogueDataList;

	/// <summary>
	/// Used by SummonedNpcDatabase.Create before the fields are read from a binary stream.
	/// </summary>
	internal SummonedNpcData()
	{

	}

	/// <summary>
	/// Serialization constructor that hands the stored values to SerializeUtility.Constructor to
	/// populate this instance.
	/// </summary>
	private SummonedNpcData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
	{
		SerializeUtility.Constructor( this, info, context );
	}

	/// <summary>
	/// Runs after the fields are loaded. The odds checks come first and throw with the row id, so a
	/// bad row fails before any reference lookup is made.
	/// </summary>
	public override void AfterSetup()
	{
		if ( probability < 0 ) {
			throw new System.Exception( "invalid probability " + " id=" + this.id + " probability=[" + this.probability + "]" );
		}
		if( probability_increment_max < 0.0f ) {
			throw new System.Exception( "invalid probability_increment_max " + " id=" + this.id + " probability_increment_max=[" + probability_increment_max + "]" );
		}
		// Example: with probability_increment_max 0.5, a probability_increment of 0.5 passes,
		// while 0.6 or -0.1 throws.
		if ( probability_increment < 0.0f || probability_increment > probability_increment_max ) {
			throw new System.Exception( "invalid probability_increment " + " id=" + this.id + " probability_increment=[" + this.probability_increment + "]" );
		}

		// npcData takes whatever the generic lookup returns for npc_id, and dialogueDataList is
		// rebuilt on every call.
		this.npcData = Database<NpcDatabase, NpcData>.Get( this.npc_id );
		this.dialogueDataList = SummonedNpcDialogueDatabase.GetDataList( this.dialogue_table_id );

		// The returned rows are not stored; one lookup is made for each slot that is not
		// GlobalDefinition.InvalidId.
		if ( this.ability_chain_1_id != GlobalDefinition.InvalidId ) {
			Database<NpcAbilityChainDatabase, NpcAbilityChainData>.Get( this.ability_chain_1_id );
		}
		if ( this.ability_chain_2_id != GlobalDefinition.InvalidId ) {
			Database<NpcAbilityChainDatabase, NpcAbilityChainData>.Get( this.ability_chain_2_id );
		}
		if ( this.ability_chain_3_id != GlobalDefinition.InvalidId ) {
			Database<NpcAbilityChainDatabase, NpcAbilityChainData>.Get( this.ability_chain_3_id );
		}
		if ( this.ability_chain_4_id != GlobalDefinition.InvalidId ) {
			Database<NpcAbilityChainDatabase, NpcAbilityChainData>.Get( this.ability_chain_4_id );
		}
	}

	/// <summary>
	/// Writes the base class fields unless isDeclaredOnly is set, then this class's fields, with
	/// ints through BinaryWriter.Write(int) and floats through Write(float), four bytes each.
	/// </summary>
	internal override void Serialize( System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null )
	{
		checkBaseClassType( ref baseClassType );

		// When isDeclaredOnly is set, the output holds only the fields declared in this class.
		if ( !isDeclaredOnly ) {
			base.Serialize( writer, isDeclaredOnly, baseClassType );
		}

		// A baseClassType other than this class means only the base part was wanted, so this
		// class's fields are not written.
		if ( baseClassType != null ) {
			return;
		}
		// The order of these writes is the stream format. Deserialize(BinaryReader) reads the same
		// fields in the same order with matching int and float widths, so any added, removed or
		// retyped field must change both methods identically.
		writer.Write( this.id );
		writer.Write( this.npc_id );
		writer.Write( this.reinforcement_level );
		writer.Write( this.dialogue_table_id );
		writer.Write( this.level );
		writer.Write( this.require_exp );
		writer.Write( this.require_limit_over );
		writer.Write( this.bond_factor );
		writer.Write( this.exp_factor );
		writer.Write( this.reinforce_cost );
		writer.Write( this.success_min_class_point );
		writer.Write( this.success_max_class_point );
		writer.Write( this.failure_min_class_point );
		writer.Write( this.failure_max_class_point );
		writer.Write( this.probability );
		writer.Write( this.probability_failure );
		writer.Write( this.probability_increment );
		writer.Write( this.probability_increment_max );
		writer.Write( this.increment_bond );
		writer.Write( this.style_cost );
		writer.Write( this.hp );
		writer.Write( this.attack );
		writer.Write( this.shock );
		writer.Write( this.penetration );
		writer.Write( this.cut );
		writer.Write( this.accuracy );
		writer.Write( this.attack_delay );
		writer.Write( this.critical_rate );
		writer.Write( this.crit_bonus_rate );
		writer.Write( this.magic_attack );
		writer.Write( this.fire );
		writer.Write( this.ice );
		writer.Write( this.thunder );
		writer.Write( this.wind );
		writer.Write( this.light );
		writer.Write( this.dark );
		writer.Write( this.defense );
		writer.Write( this.dodge );
		writer.Write( this.shock_resistance );
		writer.Write( this.penetration_resistance );
		writer.Write( this.cut_resistance );
		writer.Write( this.magic_defense );
		writer.Write( this.fire_resistance );
		writer.Write( this.ice_resistance );
		writer.Write( this.thunder_resistance );
		writer.Write( this.wind_resistance );
		writer.Write( this.light_resistance );
		writer.Write( this.dark_resistance );
		writer.Write( this.strength );
		writer.Write( this.dexterity );
		writer.Write( this.agility );
		writer.Write( this.vitality );
		writer.Write( this.intelligence );
		writer.Write( this.mind );
		writer.Write( this.ability_chain_1_id );
		writer.Write( this.ability_chain_2_id );
		writer.Write( this.ability_chain_3_id );
		writer.Write( this.ability_chain_4_id );
		writer.Write( this.sell_price_factor );
	}

	/// <summary>
	/// Turns a request naming this very class into null, so passing typeof(SummonedNpcData) behaves
	/// like passing no type and the whole row is processed.
	/// </summary>
	private static void checkBaseClassType( ref Type baseClassType )
	{
		if ( ( baseClassType != null ) && ( typeof( SummonedNpcData ) == baseClassType ) ) {
			baseClassType = null;
		}
	}

	/// <summary>
	/// Mirrors Serialize: it reads the base fields first unless isDeclaredOnly is set, then this
	/// class's fields unless a different baseClassType was given.
	/// </summary>
	internal override void Deserialize( System.IO.BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null )
	{
		checkBaseClassType( ref baseClassType );

		if ( !isDeclaredOnly ) {
			base.Deserialize( reader, isDeclaredOnly, baseClassType );
		}

		if ( baseClassType != null ) {
			return;
		}
		// Each ReadInt32 and ReadSingle must line up with the Write call in Serialize, and reading
		// past the end of the stream throws EndOfStreamException.
		this.id = reader.ReadInt32();
		this.npc_id = reader.ReadInt32();
		this.reinforcement_level = reader.ReadInt32();
		this.dialogue_table_id = reader.ReadInt32();
		this.level = reader.ReadInt32();
		this.require_exp = reader.ReadInt32();
		this.require_limit_over = reader.ReadInt32();
		this.bond_factor = reader.ReadSingle();
		this.exp_factor = reader.ReadSingle();
		this.reinforce_cost = reader.ReadInt32();
		this.success_min_class_point = reader.ReadInt32();
		this.success_max_class_point = reader.ReadInt32();
		this.failure_min_class_point = reader.ReadInt32();
		this.failure_max_class_point = reader.ReadInt32();
		this.probability = reader.ReadInt32();
		this.probability_failure = reader.ReadInt32();
		this.probability_increment = reader.ReadSingle();
		this.probability_increment_max = reader.ReadSingle();
		this.increment_bond = reader.ReadInt32();
		this.style_cost = reader.ReadInt32();
		this.hp = reader.ReadInt32();
		this.attack = reader.ReadInt32();
		this.shock = reader.ReadInt32();
		this.penetration = reader.ReadInt32();
		this.cut = reader.ReadInt32();
		this.accuracy = reader.ReadInt32();
		this.attack_delay = reader.ReadSingle();
		this.critical_rate = reader.ReadInt32();
		this.crit_bonus_rate = reader.ReadSingle();
		this.magic_attack = reader.ReadInt32();
		this.fire = reader.ReadInt32();
		this.ice = reader.ReadInt32();
		this.thunder = reader.ReadInt32();
		this.wind = reader.ReadInt32();
		this.light = reader.ReadInt32();
		this.dark = reader.ReadInt32();
		this.defense = reader.ReadInt32();
		this.dodge = reader.ReadInt32();
		this.shock_resistance = reader.ReadInt32();
		this.penetration_resistance = reader.ReadInt32();
		this.cut_resistance = reader.ReadInt32();
		this.magic_defense = reader.ReadInt32();
		this.fire_resistance = reader.ReadInt32();
		this.ice_resistance = reader.ReadInt32();
		this.thunder_resistance = reader.ReadInt32();
		this.wind_resistance = reader.ReadInt32();
		this.light_resistance = reader.ReadInt32();
		this.dark_resistance = reader.ReadInt32();
		this.strength = reader.ReadInt32();
		this.dexterity = reader.ReadInt32();
		this.agility = reader.ReadInt32();
		this.vitality = reader.ReadInt32();
		this.intelligence = reader.ReadInt32();
		this.mind = reader.ReadInt32();
		this.ability_chain_1_id = reader.ReadInt32();
		this.ability_chain_2_id = reader.ReadInt32();
		this.ability_chain_3_id = reader.ReadInt32();
		this.ability_chain_4_id = reader.ReadInt32();
		this.sell_price_factor = reader.ReadSingle();
	}

	/// <summary>
	/// Fills the fields from a text row by column position; each tryParse call gets the target
	/// field, its name and its column index.
	/// </summary>
	internal override void Deserialize( List<string> columns )
	{
		base.tryParse( columns, ref this.id, "id", 1 );
		base.tryParse( columns, ref this.npc_id, "npc_id", 2 );
		base.tryParse( columns, ref this.reinforcement_level, "reinforcement_level", 3 );
		base.tryParse( columns, ref this.dialogue_table_id, "dialogue_table_id", 4 );
		base.tryParse( columns, ref this.level, "level", 5 );
		base.tryParse( columns, ref this.require_exp, "require_exp", 6 );
		base.tryParse( columns, ref this.require_limit_over, "require_limit_over", 7 );
		base.tryParse( columns, ref this.bond_factor, "bond_factor", 8 );
		base.tryParse( columns, ref this.exp_factor, "exp_factor", 9 );
		base.tryParse( columns, ref this.reinforce_cost, "reinforce_cost", 10 );
		base.tryParse( columns, ref this.success_min_class_point, "success_min_class_point", 11 );
		base.tryParse( columns, ref this.success_max_class_point, "success_max_class_point", 12 );
		base.tryParse( columns, ref this.failure_min_class_point, "failure_min_class_point", 13 );
		base.tryParse( columns, ref this.failure_max_class_point, "failure_max_class_point", 14 );
		// The indexes jump from 14 to 16 here, so column 15 is not read into any field.
		base.tryParse( columns, ref this.probability, "probability", 16 );
		base.tryParse( columns, ref this.probability_failure, "probability_failure", 17 );
		base.tryParse( columns, ref this.probability_increment, "probability_increment", 18 );
		base.tryParse( columns, ref this.probability_increment_max, "probability_increment_max", 19 );
		base.tryParse( columns, ref this.increment_bond, "increment_bond", 20 );
		base.tryParse( columns, ref this.style_cost, "style_cost", 21 );
		base.tryParse( columns, ref this.hp, "hp", 22 );
		base.tryParse( columns, ref this.attack, "attack", 23 );
		base.tryParse( columns, ref this.shock, "shock", 24 );
		base.tryParse( columns, ref this.penetration, "penetration", 25 );
		base.tryParse( columns, ref this.cut, "cut", 26 );
		base.tryParse( columns, ref this.accuracy, "accuracy", 27 );
		base.tryParse( columns, ref this.attack_delay, "attack_delay", 28 );
		base.tryParse( columns, ref this.critical_rate, "critical_rate", 29 );
		base.tryParse( columns, ref this.crit_bonus_rate, "crit_bonus_rate", 30 );
		base.tryParse( columns, ref this.magic_attack, "magic_attack", 31 );
		base.tryParse( columns, ref this.fire, "fire", 32 );
		base.tryParse( columns, ref this.ice, "ice", 33 );
		base.tryParse( columns, ref this.thunder, "thunder", 34 );
		base.tryParse( columns, ref this.wind, "wind", 35 );
		base.tryParse( columns, ref this.light, "light", 36 );
		base.tryParse( columns, ref this.dark, "dark", 37 );
		base.tryParse( columns, ref this.defense, "defense", 38 );
		base.tryParse( columns, ref this.dodge, "dodge", 39 );
		base.tryParse( columns, ref this.shock_resistance, "shock_resistance", 40 );
		base.tryParse( columns, ref this.penetration_resistance, "penetration_resistance", 41 );
		base.tryParse( columns, ref this.cut_resistance, "cut_resistance", 42 );
		base.tryParse( columns, ref this.magic_defense, "magic_defense", 43 );
		base.tryParse( columns, ref this.fire_resistance, "fire_resistance", 44 );
		base.tryParse( columns, ref this.ice_resistance, "ice_resistance", 45 );
		base.tryParse( columns, ref this.thunder_resistance, "thunder_resistance", 46 );
		base.tryParse( columns, ref this.wind_resistance, "wind_resistance", 47 );
		base.tryParse( columns, ref this.light_resistance, "light_resistance", 48 );
		base.tryParse( columns, ref this.dark_resistance, "dark_resistance", 49 );
		base.tryParse( columns, ref this.strength, "strength", 50 );
		base.tryParse( columns, ref this.dexterity, "dexterity", 51 );
		base.tryParse( columns, ref this.agility, "agility", 52 );
		base.tryParse( columns, ref this.vitality, "vitality", 53 );
		base.tryParse( columns, ref this.intelligence, "intelligence", 54 );
		base.tryParse( columns, ref this.mind, "mind", 55 );
		base.tryParse( columns, ref this.ability_chain_1_id, "ability_chain_1_id", 56 );
		base.tryParse( columns, ref this.ability_chain_2_id, "ability_chain_2_id", 57 );
		base.tryParse( columns, ref this.ability_chain_3_id, "ability_chain_3_id", 58 );
		base.tryParse( columns, ref this.ability_chain_4_id, "ability_chain_4_id", 59 );
		base.tryParse( columns, ref this.sell_price_factor, "sell_price_factor", 60 );
	}
}
