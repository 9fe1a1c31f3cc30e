/*
 * Holds one raid enemy record, which adds raid keys, event ids, dialogue ids and four drop
 * group/count pairs to the inherited enemy stats. A record is filled either from a binary stream
 * by Deserialize(BinaryReader), whose field order must mirror Serialize, or from a list of sheet
 * columns at fixed indices. AfterSetup then turns dialogue ids into BattleNpcDialogueData objects
 * from BattleNpcDialogueDatabase and checks each drop pair, throwing on bad data.
 * GetEnableDialogueDataList later reads those resolved dialogue slots by timing.
 */
#pragma warning disable 1591

using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
internal sealed class RaidEnemyData : CommonEnemyData
{
	/// <summary>
	/// raid_id and raid_level together form the key that RaidEnemyDatabase.GetFromIdLv searches by.
	/// </summary>
	internal int raid_id;
	internal int raid_level;
	internal string prefab_id_low;
	internal int act_button_off;
	internal string effect_id;
	internal long pre_event_id;
	internal long post_event_id;
	/// <summary>
	/// These are ids into BattleNpcDialogueDatabase; ID_INVALID means no dialogue for that timing,
	/// and AfterSetup skips those ids.
	/// </summary>
	internal int dialog_start;
	internal int dialog_end;
	internal int dialog_timeout;
	/// <summary>
	/// Each *_drop_id goes with the *_drop_num after it; AfterSetup requires the count to be 0 when
	/// the id is ID_INVALID, and always within 0..GetMaxStackCount.
	/// </summary>
	internal int win_drop_id;
	internal int win_drop_num;
	internal int draw_drop_id;
	internal int draw_drop_num;
	internal int win_rescue_drop_id;
	internal int win_rescue_drop_num;
	internal int draw_rescue_drop_id;
	internal int draw_rescue_drop_num;
	[System.NonSerialized]
	internal BattleNpcDialogueData[] dialog_data = new BattleNpcDialogueData[(int)BattleNpcDialogueHappenTimingType.MAX];
	[System.NonSerialized]
	internal BattleNpcDialogueData[][] dialog_group_data_array = new BattleNpcDialogueData[(int)BattleNpcDialogueHappenTimingType.MAX][];

	internal RaidEnemyData()
	{
	}
	/// <summary>
	/// Deserialization constructor for System.Runtime.Serialization; restoring the fields is handed
	/// to SerializeUtility.Constructor.
	/// </summary>
	private RaidEnemyData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// The base setup runs first, so inherited data is ready before the raid-specific work
		// below.
		base.AfterSetup();

		if (this.dialog_start != GlobalDefinition.ID_INVALID)
		{
			this.dialog_data[(int)BattleNpcDialogueHappenTimingType.START] = Database<BattleNpcDialogueDatabase, BattleNpcDialogueData>.Get(this.dialog_start);
		}

		if (this.dialog_end != GlobalDefinition.ID_INVALID)
		{
			this.dialog_data[(int)BattleNpcDialogueHappenTimingType.END] = Database<BattleNpcDialogueDatabase, BattleNpcDialogueData>.Get(this.dialog_end);
		}

		if (this.dialog_timeout != GlobalDefinition.ID_INVALID)
		{
			this.dialog_data[(int)BattleNpcDialogueHappenTimingType.TIMEOUT] = Database<BattleNpcDialogueDatabase, BattleNpcDialogueData>.Get(this.dialog_timeout);
		}

		// Read once and shared by all four checks below, which run in the order win, draw, win
		// rescue, draw rescue. The first violation throws and stops AfterSetup, so later groups go
		// unchecked, while the dialogue slots above are already set.
		int maxStackCount = OwnedData.GetMaxStackCount();
		{
			// ドロップグループが指定されてないのに回数が指定されている時はエラー.
			if (this.win_drop_id == GlobalDefinition.ID_INVALID && this.win_drop_num != 0)
			{
				throw new System.Exception("ドロップグループが指定されていないのに抽選回数が設定されている win_drop_num=[" + this.win_drop_num + "]. id=" + this.id);
			}
			// 回数が異常な時はエラー.
			if (this.win_drop_num < 0 || maxStackCount < this.win_drop_num)
			{
				// Example: with maxStackCount 99, a count of 100 or -1 throws here, while 0 and 99
				// pass.
				throw new System.Exception("不正な抽選回数 win_drop_num=[" + this.win_drop_num + "]. id=" + this.id);
			}
		}
		{
			// ドロップグループが指定されてないのに回数が指定されている時はエラー.
			if (this.draw_drop_id == GlobalDefinition.ID_INVALID && this.draw_drop_num != 0)
			{
				throw new System.Exception("ドロップグループが指定されていないのに抽選回数が設定されている draw_drop_num=[" + this.draw_drop_num + "]. id=" + this.id);
			}
			// 回数が異常な時はエラー.
			if (this.draw_drop_num < 0 || maxStackCount < this.draw_drop_num)
			{
				throw new System.Exception("不正な抽選回数 draw_drop_num=[" + this.draw_drop_num + "]. id=" + this.id);
			}
		}
		{
			// ドロップグループが指定されてないのに回数が指定されている時はエラー.
			if (this.win_rescue_drop_id == GlobalDefinition.ID_INVALID && this.win_rescue_drop_num != 0)
			{
				throw new System.Exception("ドロップグループが指定されていないのに抽選回数が設定されている win_rescue_drop_num=[" + this.win_rescue_drop_num + "]. id=" + this.id);
			}
			// 回数が異常な時はエラー.
			if (this.win_rescue_drop_num < 0 || maxStackCount < this.win_rescue_drop_num)
			{
				throw new System.Exception("不正な抽選回数 win_rescue_drop_num=[" + this.win_rescue_drop_num + "]. id=" + this.id);
			}
		}
		{
			// ドロップグループが指定されてないのに回数が指定されている時はエラー.
			if (this.draw_rescue_drop_id == GlobalDefinition.ID_INVALID && this.draw_rescue_drop_num != 0)
			{
				throw new System.Exception("ドロップグループが指定されていないのに抽選回数が設定されている draw_rescue_drop_num=[" + this.draw_rescue_drop_num + "]. id=" + this.id);
			}
			// 回数が異常な時はエラー.
			if (this.draw_rescue_drop_num < 0 || maxStackCount < this.draw_rescue_drop_num)
			{
				throw new System.Exception("不正な抽選回数 draw_rescue_drop_num=[" + this.draw_rescue_drop_num + "]. id=" + this.id);
			}
		}
	}

	/// <summary>
	/// Does nothing here; dialogue links are resolved in AfterSetup instead.
	/// </summary>
	internal override void ProcessAfterAllDatabasesCreated()
	{
	}

	/// <summary>
	/// 所持するDialogueDataの中から, typeに該当したデータをすべてリストにして返す
	/// </summary>
	public List<BattleNpcDialogueData> GetEnableDialogueDataList(BattleNpcDialogueHappenTimingType type)
	{
		// A new list is built on each call; a set single slot wins over the group array, so the
		// two are never combined. Example: if START is set and the group holds three entries, the
		// list has one item. If neither is set, the list is empty.
		List<BattleNpcDialogueData> dataArray = new List<BattleNpcDialogueData>();
		if (this.dialog_data[(int)type] != null)
		{
			dataArray.Add(this.dialog_data[(int)type]);
		}
		else if (this.dialog_group_data_array[(int)type] != null && 0 < this.dialog_group_data_array[(int)type].Length)
		{
			// Entries are copied as they are, so any null element inside a group array also lands
			// in the list.
			for (int i = 0; i < this.dialog_group_data_array[(int)type].Length; ++i)
			{
				dataArray.Add(this.dialog_group_data_array[(int)type][i]);
			}
		}
		return dataArray;
	}

	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		// checkBaseClassType clears baseClassType when it names this class. If it is still
		// non-null after the base call, the caller asked for an ancestor's fields only, and this
		// method returns before writing its own fields.
		RaidEnemyData.checkBaseClassType(ref baseClassType);
		if (isDeclaredOnly == false)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}

		// This order and these widths (int32, with int64 event ids) are the binary layout;
		// Deserialize reads the same sequence, so any change must be made in both and breaks
		// existing binaries.
		writer.Write(this.raid_id);
		writer.Write(this.raid_level);
		// Strings use the base writeStringWithNull, which pairs with readStringWithNull in
		// Deserialize.
		base.writeStringWithNull(writer, this.prefab_id_low);
		writer.Write(this.act_button_off);
		base.writeStringWithNull(writer, this.effect_id);
		writer.Write(this.pre_event_id);
		writer.Write(this.post_event_id);
		writer.Write(this.dialog_start);
		writer.Write(this.dialog_end);
		writer.Write(this.dialog_timeout);
		writer.Write(this.win_drop_id);
		writer.Write(this.win_drop_num);
		writer.Write(this.draw_drop_id);
		writer.Write(this.draw_drop_num);
		writer.Write(this.win_rescue_drop_id);
		writer.Write(this.win_rescue_drop_num);
		writer.Write(this.draw_rescue_drop_id);
		writer.Write(this.draw_rescue_drop_num);
	}
	/// <summary>
	/// Example: for typeof(RaidEnemyData) it becomes null, so this class handles its own fields;
	/// for typeof(CommonEnemyData) it stays set, so only the base level is processed.
	/// </summary>
	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		if (baseClassType != null
		&& typeof(RaidEnemyData) == baseClassType)
		{
			baseClassType = null;
		}
	}
	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		RaidEnemyData.checkBaseClassType(ref baseClassType);
		if (isDeclaredOnly == false)
		{
			// With isDeclaredOnly true, the inherited fields are skipped and only this class's
			// fields are read, which must match a stream written the same way.
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}

		this.raid_id = reader.ReadInt32();
		this.raid_level = reader.ReadInt32();
		this.prefab_id_low = base.readStringWithNull(reader);
		this.act_button_off = reader.ReadInt32();
		this.effect_id = base.readStringWithNull(reader);
		this.pre_event_id = reader.ReadInt64();
		this.post_event_id = reader.ReadInt64();
		this.dialog_start = reader.ReadInt32();
		this.dialog_end = reader.ReadInt32();
		this.dialog_timeout = reader.ReadInt32();
		this.win_drop_id = reader.ReadInt32();
		this.win_drop_num = reader.ReadInt32();
		this.draw_drop_id = reader.ReadInt32();
		this.draw_drop_num = reader.ReadInt32();
		this.win_rescue_drop_id = reader.ReadInt32();
		this.win_rescue_drop_num = reader.ReadInt32();
		this.draw_rescue_drop_id = reader.ReadInt32();
		this.draw_rescue_drop_num = reader.ReadInt32();
	}

	internal override void Deserialize(List<string> columns)
	{
		// Scratch value for enum columns: each is parsed as an int and then cast to the enum
		// field.
		int tempInt32 = 0;

		// The last argument is the column index in the row, not the order of these calls: raid
		// fields use columns 2-4, 6-7 and 81-93, and the inherited fields use 1, 5 and 8-80. Any
		// change to the sheet layout means updating these numbers.
		this.tryParse(columns, ref this.raid_id, "raid_id", 2);
		this.tryParse(columns, ref this.raid_level, "raid_level", 3);
		this.tryParse(columns, ref this.prefab_id_low, "prefab_id_low", 6);
		this.tryParse(columns, ref this.act_button_off, "act_button_off", 4);
		this.tryParse(columns, ref this.effect_id, "effect_id", 7);
		this.tryParse(columns, ref this.pre_event_id, "pre_event_id", 81);
		this.tryParse(columns, ref this.post_event_id, "post_event_id", 82);
		this.tryParse(columns, ref this.dialog_start, "dialog_start", 83);
		this.tryParse(columns, ref this.dialog_end, "dialog_end", 84);
		this.tryParse(columns, ref this.dialog_timeout, "dialog_timeout", 85);
		this.tryParse(columns, ref this.win_drop_id, "win_drop_id", 86);
		this.tryParse(columns, ref this.win_drop_num, "win_drop_num", 87);
		this.tryParse(columns, ref this.draw_drop_id, "draw_drop_id", 88);
		this.tryParse(columns, ref this.draw_drop_num, "draw_drop_num", 89);
		this.tryParse(columns, ref this.win_rescue_drop_id, "win_rescue_drop_id", 90);
		this.tryParse(columns, ref this.win_rescue_drop_num, "win_rescue_drop_num", 91);
		this.tryParse(columns, ref this.draw_rescue_drop_id, "draw_rescue_drop_id", 92);
		this.tryParse(columns, ref this.draw_rescue_drop_num, "draw_rescue_drop_num", 93);

		this.tryParse(columns, ref this.id, "id", 1);
		this.tryParse(columns, ref this.prefab_id, "prefab_id", 5);
		this.tryParse(columns, ref this.scale, "scale", 8);
		this.tryParse(columns, ref this.exp, "exp", 9);
		this.tryParse(columns, ref this.gill, "gill", 10);
		this.tryParse(columns, ref this.hp, "hp", 11);
		this.tryParse(columns, ref this.ap, "ap", 12);
		this.tryParse(columns, ref this.ap_recharge_rate, "ap_recharge_rate", 13);
		// The parsed integer is cast straight to WeaponCategory; the same tempInt32 is reused for
		// debuff_size further down.
		this.tryParse(columns, ref tempInt32, "tempInt32", 14); this.weapon_category = (WeaponCategory)tempInt32;
		this.tryParse(columns, ref this.attack, "attack", 15);
		this.tryParse(columns, ref this.attack_range, "attack_range", 16);
		this.tryParse(columns, ref this.defense, "defense", 17);
		this.tryParse(columns, ref this.magic, "magic", 18);
		this.tryParse(columns, ref this.magic_defense, "magic_defense", 19);
		this.tryParse(columns, ref this.accuracy, "accuracy", 20);
		this.tryParse(columns, ref this.avoid, "avoid", 21);
		this.tryParse(columns, ref this.strength, "strength", 22);
		this.tryParse(columns, ref this.vitality, "vitality", 23);
		this.tryParse(columns, ref this.dexterity, "dexterity", 24);
		this.tryParse(columns, ref this.agility, "agility", 25);
		this.tryParse(columns, ref this.intelligence, "intelligence", 26);
		this.tryParse(columns, ref this.mind, "mind", 27);
		this.tryParse(columns, ref this.shock, "shock", 28);
		this.tryParse(columns, ref this.penetration, "penetration", 29);
		this.tryParse(columns, ref this.cut, "cut", 30);
		this.tryParse(columns, ref this.fire, "fire", 31);
		this.tryParse(columns, ref this.ice, "ice", 32);
		this.tryParse(columns, ref this.thunder, "thunder", 33);
		this.tryParse(columns, ref this.wind, "wind", 34);
		this.tryParse(columns, ref this.light, "light", 35);
		this.tryParse(columns, ref this.dark, "dark", 36);
		this.tryParse(columns, ref this.shock_resistance, "shock_resistance", 37);
		this.tryParse(columns, ref this.penetration_resistance, "penetration_resistance", 38);
		this.tryParse(columns, ref this.cut_resistance, "cut_resistance", 39);
		this.tryParse(columns, ref this.fire_resistance, "fire_resistance", 40);
		this.tryParse(columns, ref this.ice_resistance, "ice_resistance", 41);
		this.tryParse(columns, ref this.thunder_resistance, "thunder_resistance", 42);
		this.tryParse(columns, ref this.wind_resistance, "wind_resistance", 43);
		this.tryParse(columns, ref this.light_resistance, "light_resistance", 44);
		this.tryParse(columns, ref this.dark_resistance, "dark_resistance", 45);
		// Column 46 is read into the shared scratch value and cast to EffectSizeType, overwriting
		// the weapon category value already stored in it.
		this.tryParse(columns, ref tempInt32, "tempInt32", 46); this.debuff_size = (EffectSizeType)tempInt32;
		this.tryParse(columns, ref this.debuff_name_1, "debuff_name_1", 47);
		this.tryParse(columns, ref this.debuff_resistance_1, "debuff_resistance_1", 48);
		this.tryParse(columns, ref this.debuff_name_2, "debuff_name_2", 49);
		this.tryParse(columns, ref this.debuff_resistance_2, "debuff_resistance_2", 50);
		this.tryParse(columns, ref this.debuff_name_3, "debuff_name_3", 51);
		this.tryParse(columns, ref this.debuff_resistance_3, "debuff_resistance_3", 52);
		this.tryParse(columns, ref this.debuff_name_4, "debuff_name_4", 53);
		this.tryParse(columns, ref this.debuff_resistance_4, "debuff_resistance_4", 54);
		this.tryParse(columns, ref this.debuff_name_5, "debuff_name_5", 55);
		this.tryParse(columns, ref this.debuff_resistance_5, "debuff_resistance_5", 56);
		this.tryParse(columns, ref this.debuff_name_6, "debuff_name_6", 57);
		this.tryParse(columns, ref this.debuff_resistance_6, "debuff_resistance_6", 58);
		this.tryParse(columns, ref this.debuff_name_7, "debuff_name_7", 59);
		this.tryParse(columns, ref this.debuff_resistance_7, "debuff_resistance_7", 60);
		// After the debuff columns, the ability ids and preferences take six columns each in two
		// runs, and the hate weights close the row at column 80.
		this.tryParse(columns, ref this.cooltime, "cooltime", 61);
		this.tryParse(columns, ref this.ability_dependency, "ability_dependency", 62);
		this.tryParse(columns, ref this.ability_1_id, "ability_1_id", 63);
		this.tryParse(columns, ref this.ability_2_id, "ability_2_id", 64);
		this.tryParse(columns, ref this.ability_3_id, "ability_3_id", 65);
		this.tryParse(columns, ref this.ability_4_id, "ability_4_id", 66);
		this.tryParse(columns, ref this.ability_5_id, "ability_5_id", 67);
		this.tryParse(columns, ref this.ability_6_id, "ability_6_id", 68);
		this.tryParse(columns, ref this.ability_1_preference, "ability_1_preference", 69);
		this.tryParse(columns, ref this.ability_2_preference, "ability_2_preference", 70);
		this.tryParse(columns, ref this.ability_3_preference, "ability_3_preference", 71);
		this.tryParse(columns, ref this.ability_4_preference, "ability_4_preference", 72);
		this.tryParse(columns, ref this.ability_5_preference, "ability_5_preference", 73);
		this.tryParse(columns, ref this.ability_6_preference, "ability_6_preference", 74);
		this.tryParse(columns, ref this.hate_leader, "hate_leader", 75);
		this.tryParse(columns, ref this.hate_melee, "hate_melee", 76);
		this.tryParse(columns, ref this.hate_magic, "hate_magic", 77);
		this.tryParse(columns, ref this.hate_buffer, "hate_buffer", 78);
		this.tryParse(columns, ref this.hate_debuffer, "hate_debuffer", 79);
		this.tryParse(columns, ref this.hate_healer, "hate_healer", 80);
	}
}
