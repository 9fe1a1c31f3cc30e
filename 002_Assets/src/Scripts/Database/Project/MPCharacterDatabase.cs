/*
 * Describes a character record with a size, a vertical offset, a glass flag, five look targets and
 * five neck poses, plus a table of these records keyed by character_key. Each pose is kept as flat
 * fields so that the binary stream and the CSV columns map one value per field. AfterSetup then
 * packs those fields into the Look and Neck structs exposed as properties. The binary layout is
 * the base-class data, then character_key, the three header values, the fifteen look floats and
 * the twenty neck values, in the order Serialize writes and Deserialize reads them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal sealed class MPCharacterData : DatabaseData
{
	/// <summary>
	/// One look pose: pos comes from look_N_x and look_N_y, and time from look_N_time.
	/// </summary>
	internal struct Look
	{
		internal Vector2 pos;
		internal float time;
	}

	/// <summary>
	/// One neck pose: angle is built from the integer neck_N_x, neck_N_y and neck_N_z values
	/// converted to floats, and time comes from neck_N_time.
	/// </summary>
	internal struct Neck
	{
		internal Vector3 angle;
		internal float time;
	}

	internal string character_key;
	/// <summary>
	/// Initial values are size_rate 1, each look coordinate 0.5, each look and neck time 0.3, and 0
	/// for offset_y and the neck angles. Binary Deserialize overwrites every one of them with
	/// values from the stream.
	/// </summary>
	internal float size_rate = 1.0f;
	internal float offset_y;
	/// <summary>
	/// Stored as a 32-bit integer by both loaders; the CSV path reads it from column 4.
	/// </summary>
	internal Bool glass_default;
	
	internal float look_1_x = 0.5f;
	internal float look_1_y = 0.5f;
	internal float look_1_time = 0.3f;
	internal float look_2_x = 0.5f;
	internal float look_2_y = 0.5f;
	internal float look_2_time = 0.3f;
	internal float look_3_x = 0.5f;
	internal float look_3_y = 0.5f;
	internal float look_3_time = 0.3f;
	internal float look_4_x = 0.5f;
	internal float look_4_y = 0.5f;
	internal float look_4_time = 0.3f;
	internal float look_5_x = 0.5f;
	internal float look_5_y = 0.5f;
	internal float look_5_time = 0.3f;

	/// <summary>
	/// Neck angles are whole numbers written and read as Int32, unlike the float look fields.
	/// </summary>
	internal int neck_1_x;
	internal int neck_1_y;
	internal int neck_1_z;
	internal float neck_1_time = 0.3f;
	internal int neck_2_x;
	internal int neck_2_y;
	internal int neck_2_z;
	internal float neck_2_time = 0.3f;
	internal int neck_3_x;
	internal int neck_3_y;
	internal int neck_3_z;
	internal float neck_3_time = 0.3f;
	internal int neck_4_x;
	internal int neck_4_y;
	internal int neck_4_z;
	internal float neck_4_time = 0.3f;
	internal int neck_5_x;
	internal int neck_5_y;
	internal int neck_5_z;
	internal float neck_5_time = 0.3f;


	internal MPCharacterData()
	{
	}

	MPCharacterData(System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// Filled only by AfterSetup. Before that, each property holds the struct default (zero
	/// position or angle and zero time), not the field values.
	/// </summary>
	internal Look look_1 { get; private set; }
	internal Look look_2 { get; private set; }
	internal Look look_3 { get; private set; }
	internal Look look_4 { get; private set; }
	internal Look look_5 { get; private set; }
	internal Neck neck_1 { get; private set; }
	internal Neck neck_2 { get; private set; }
	internal Neck neck_3 { get; private set; }
	internal Neck neck_4 { get; private set; }
	internal Neck neck_5 { get; private set; }

	public override void AfterSetup()
	{
		// Setup fails with an exception when character_key is not registered in NpcDatabase, so
		// NpcDatabase must already be loaded when this runs.
		NpcData npc;
		if (!NpcDatabase.TryGetFromKey(this.character_key, out npc))
		{
			throw new System.Exception("npcsに登録されていないcharacter_keyが設定されています。character_key=" + character_key);
		}
		// Example: look_1_x 0.5, look_1_y 0.5 and look_1_time 0.3 give look_1.pos (0.5, 0.5) and
		// look_1.time 0.3.
		look_1 = new Look { pos = new Vector2(look_1_x, look_1_y), time = look_1_time };
		look_2 = new Look { pos = new Vector2(look_2_x, look_2_y), time = look_2_time };
		look_3 = new Look { pos = new Vector2(look_3_x, look_3_y), time = look_3_time };
		look_4 = new Look { pos = new Vector2(look_4_x, look_4_y), time = look_4_time };
		look_5 = new Look { pos = new Vector2(look_5_x, look_5_y), time = look_5_time };
		// The int components become float Vector3 components. Example: neck_1 values 10, -5, 0
		// give angle (10, -5, 0).
		neck_1 = new Neck { angle = new Vector3(neck_1_x, neck_1_y, neck_1_z), time = neck_1_time };
		neck_2 = new Neck { angle = new Vector3(neck_2_x, neck_2_y, neck_2_z), time = neck_2_time };
		neck_3 = new Neck { angle = new Vector3(neck_3_x, neck_3_y, neck_3_z), time = neck_3_time };
		neck_4 = new Neck { angle = new Vector3(neck_4_x, neck_4_y, neck_4_z), time = neck_4_time };
		neck_5 = new Neck { angle = new Vector3(neck_5_x, neck_5_y, neck_5_z), time = neck_5_time };
	}

	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		// Clears baseClassType when it names this class, so the base part is written and then this
		// class's fields. A non-null type naming another class stops after the base call.
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		if (baseClassType != null)
			return;

		writeStringWithNull(writer, character_key);
		writer.Write(size_rate);
		writer.Write(offset_y);
		// Convert.ChangeType turns the Bool value into an int so it is written as four bytes,
		// matching the ReadInt32 and cast in Deserialize.
		writer.Write((int)System.Convert.ChangeType(glass_default, typeof(int)));
		writer.Write(look_1_x);
		writer.Write(look_1_y);
		writer.Write(look_1_time);
		writer.Write(look_2_x);
		writer.Write(look_2_y);
		writer.Write(look_2_time);
		writer.Write(look_3_x);
		writer.Write(look_3_y);
		writer.Write(look_3_time);
		writer.Write(look_4_x);
		writer.Write(look_4_y);
		writer.Write(look_4_time);
		writer.Write(look_5_x);
		writer.Write(look_5_y);
		writer.Write(look_5_time);
		writer.Write(neck_1_x);
		writer.Write(neck_1_y);
		writer.Write(neck_1_z);
		writer.Write(neck_1_time);
		writer.Write(neck_2_x);
		writer.Write(neck_2_y);
		writer.Write(neck_2_z);
		writer.Write(neck_2_time);
		writer.Write(neck_3_x);
		writer.Write(neck_3_y);
		writer.Write(neck_3_z);
		writer.Write(neck_3_time);
		writer.Write(neck_4_x);
		writer.Write(neck_4_y);
		writer.Write(neck_4_z);
		writer.Write(neck_4_time);
		writer.Write(neck_5_x);
		writer.Write(neck_5_y);
		writer.Write(neck_5_z);
		writer.Write(neck_5_time);
	}

	static void checkBaseClassType(ref System.Type baseClassType)
	{
		if (baseClassType != null
			&& typeof(MPCharacterData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		if (baseClassType != null)
			return;

		// Read order must mirror Serialize exactly. Any field added or moved there has to be added
		// or moved here at the same position, or every later value is read from the wrong bytes.
		this.character_key = readStringWithNull(reader);
		this.size_rate = reader.ReadSingle();
		this.offset_y = reader.ReadSingle();
		this.glass_default = (Bool)reader.ReadInt32();
		this.look_1_x = reader.ReadSingle();
		this.look_1_y = reader.ReadSingle();
		this.look_1_time = reader.ReadSingle();
		this.look_2_x = reader.ReadSingle();
		this.look_2_y = reader.ReadSingle();
		this.look_2_time = reader.ReadSingle();
		this.look_3_x = reader.ReadSingle();
		this.look_3_y = reader.ReadSingle();
		this.look_3_time = reader.ReadSingle();
		this.look_4_x = reader.ReadSingle();
		this.look_4_y = reader.ReadSingle();
		this.look_4_time = reader.ReadSingle();
		this.look_5_x = reader.ReadSingle();
		this.look_5_y = reader.ReadSingle();
		this.look_5_time = reader.ReadSingle();
		this.neck_1_x = reader.ReadInt32();
		this.neck_1_y = reader.ReadInt32();
		this.neck_1_z = reader.ReadInt32();
		this.neck_1_time = reader.ReadSingle();
		this.neck_2_x = reader.ReadInt32();
		this.neck_2_y = reader.ReadInt32();
		this.neck_2_z = reader.ReadInt32();
		this.neck_2_time = reader.ReadSingle();
		this.neck_3_x = reader.ReadInt32();
		this.neck_3_y = reader.ReadInt32();
		this.neck_3_z = reader.ReadInt32();
		this.neck_3_time = reader.ReadSingle();
		this.neck_4_x = reader.ReadInt32();
		this.neck_4_y = reader.ReadInt32();
		this.neck_4_z = reader.ReadInt32();
		this.neck_4_time = reader.ReadSingle();
		this.neck_5_x = reader.ReadInt32();
		this.neck_5_y = reader.ReadInt32();
		this.neck_5_z = reader.ReadInt32();
		this.neck_5_time = reader.ReadSingle();
	}

	internal override void Deserialize(List<string> columns)
	{
		// Receives the integer CSV value of glass_default, which is parsed as a number and then
		// cast to Bool.
		int temp32 = 0;

		tryParse(columns, ref character_key, "character_key", 1);
		// Column indexes run consecutively from 1 for character_key to 39 for neck_5_time, the
		// same order as the binary layout.
		tryParse(columns, ref size_rate, "size_rate", 2);
		tryParse(columns, ref offset_y, "offset_y", 3);
		tryParse(columns, ref temp32, "tempInt32", 4);
		glass_default = (Bool)temp32;
		tryParse(columns, ref look_1_x, "look_1_x", 5);
		tryParse(columns, ref look_1_y, "look_1_y", 6);
		tryParse(columns, ref look_1_time, "look_1_time", 7);
		tryParse(columns, ref look_2_x, "look_2_x", 8);
		tryParse(columns, ref look_2_y, "look_2_y", 9);
		tryParse(columns, ref look_2_time, "look_2_time", 10);
		tryParse(columns, ref look_3_x, "look_3_x", 11);
		tryParse(columns, ref look_3_y, "look_3_y", 12);
		tryParse(columns, ref look_3_time, "look_3_time", 13);
		tryParse(columns, ref look_4_x, "look_4_x", 14);
		tryParse(columns, ref look_4_y, "look_4_y", 15);
		tryParse(columns, ref look_4_time, "look_4_time", 16);
		tryParse(columns, ref look_5_x, "look_5_x", 17);
		tryParse(columns, ref look_5_y, "look_5_y", 18);
		tryParse(columns, ref look_5_time, "look_5_time", 19);
		tryParse(columns, ref neck_1_x, "neck_1_x", 20);
		tryParse(columns, ref neck_1_y, "neck_1_y", 21);
		tryParse(columns, ref neck_1_z, "neck_1_z", 22);
		tryParse(columns, ref neck_1_time, "neck_1_time", 23);
		tryParse(columns, ref neck_2_x, "neck_2_x", 24);
		tryParse(columns, ref neck_2_y, "neck_2_y", 25);
		tryParse(columns, ref neck_2_z, "neck_2_z", 26);
		tryParse(columns, ref neck_2_time, "neck_2_time", 27);
		tryParse(columns, ref neck_3_x, "neck_3_x", 28);
		tryParse(columns, ref neck_3_y, "neck_3_y", 29);
		tryParse(columns, ref neck_3_z, "neck_3_z", 30);
		tryParse(columns, ref neck_3_time, "neck_3_time", 31);
		tryParse(columns, ref neck_4_x, "neck_4_x", 32);
		tryParse(columns, ref neck_4_y, "neck_4_y", 33);
		tryParse(columns, ref neck_4_z, "neck_4_z", 34);
		tryParse(columns, ref neck_4_time, "neck_4_time", 35);
		tryParse(columns, ref neck_5_x, "neck_5_x", 36);
		tryParse(columns, ref neck_5_y, "neck_5_y", 37);
		tryParse(columns, ref neck_5_z, "neck_5_z", 38);
		tryParse(columns, ref neck_5_time, "neck_5_time", 39);
	}
}

/// <summary>ミニゲームキャラクターデータベース</summary>
internal sealed class MPCharacterDatabase : Database<MPCharacterDatabase, MPCharacterData>
{
	/// <summary>
	/// Passes the name of character_key to the base table as its key field.
	/// </summary>
	internal MPCharacterDatabase() : base("mp_characters", 1, nameof(MPCharacterData.character_key))
	{
	}

	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		var data = new MPCharacterData();
		data.Deserialize(reader);
		return data;
	}
}
