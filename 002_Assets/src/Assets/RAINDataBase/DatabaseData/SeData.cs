/*
 * Describes one sound-effect row: id, lookup key, name, place, file name, volume and roll-off
 * mode. It is loaded from text columns 1 to 7 or from a binary stream; AfterSetup rejects unknown
 * roll-off values, and GetSeResourcePath builds the load path from SeDatabase's root.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Collections.Generic;

[Serializable]
sealed class SeData : DatabaseData
{
	internal int id;
	internal string key_name;
	internal string name;
	internal int place;
	internal string file_name;
	internal string roll_off;
	/// <summary>
	/// volume is the only field with a non-zero default.
	/// </summary>
	internal float volume = 1f;

	internal SeData() {}

	private SeData(SerializationInfo info,
		StreamingContext context) {
		SerializeUtility.Constructor(this, info, context);} 

	public override void AfterSetup() {
		// Only these four exact, case-sensitive strings pass, so a null or empty roll_off also
		// throws.
		if (roll_off != "near" && roll_off != "normal"
			&& roll_off != "far" && roll_off != "infinity") {
			throw new Exception("roll_offのテキストが不正です."
				+ " roll_off=[" + roll_off + "]"
				+ " id=" + id + " name=[" + name + "]");
		}
	}

	/// <summary>
	/// リソースパスを取得します.
	/// </summary>
	/// <returns>リソースパス.</returns>
    internal string GetSeResourcePath() {
		// Plain concatenation, so file_name must carry any subfolder and extension. A null
		// file_name yields the root alone.
		return SeDatabase.RESOURCE_SE_ROOT + file_name;
	}

	internal override void Serialize(BinaryWriter writer,
		Boolean isDeclaredOnly = false, Type baseClassType = null) {
		checkBaseClassType(ref baseClassType);
		if (isDeclaredOnly == false) {
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }
		
		/// 必要なデータのみ書き込みます.
		writer.Write(id);
		writeStringWithNull(writer, key_name);
		writeStringWithNull(writer, name);
		writer.Write(place);
		writeStringWithNull(writer, file_name);
		writer.Write(volume);
		writeStringWithNull(writer, roll_off);
	}
	
	private static void checkBaseClassType(ref Type baseClassType) {
		if (baseClassType != null && typeof(SeData) == baseClassType) {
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
		id = reader.ReadInt32();
		key_name = readStringWithNull(reader);
		name = readStringWithNull(reader);
		place = reader.ReadInt32();
		file_name = readStringWithNull(reader);
		volume = reader.ReadSingle();
		roll_off = readStringWithNull(reader);
	}
	
	/// <summary>
	/// Reads columns 1 to 7 in field order; column 0 is not read.
	/// </summary>
	internal override void Deserialize(List<String> columns) {
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref key_name, "key_name", 2);
		tryParse(columns, ref name, "name", 3);
		tryParse(columns, ref place, "place", 4);
		tryParse(columns, ref file_name, "file_name", 5);
		tryParse(columns, ref volume, "volume", 6);
		tryParse(columns, ref roll_off, "roll_off", 7);
	}
}
