/*
 * Maps an effect key to a path, stored as an id plus two strings. The binary pair writes and reads
 * the base part, then id, key and path, and Deserialize(columns) fills the same three fields from
 * text columns.
 */
using System;

[Serializable]
internal sealed class AbilityEffectPrefabData : DatabaseData
{
	internal int id;
	internal string key;
	internal string path;

	internal AbilityEffectPrefabData() { }
	private AbilityEffectPrefabData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// id, key and path are written in this order and Deserialize(BinaryReader) reads them back in
	/// the same order, so both methods must change together.
	/// </summary>
	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }

		writer.Write(this.id);
		// Strings go through writeStringWithNull and must be read back with the matching
		// readStringWithNull.
		writeStringWithNull(writer, this.key);
		writeStringWithNull(writer, this.path);
	}

	static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(AbilityEffectPrefabData) == baseClassType) { baseClassType = null; }
	}

	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) { return; }

		this.id = reader.ReadInt32();
		this.key = readStringWithNull(reader);
		this.path = readStringWithNull(reader);
	}

	internal override void Deserialize(System.Collections.Generic.List<string> columns)
	{
		this.tryParse(columns, ref this.id, "id", 1);
		this.tryParse(columns, ref this.key, "key", 2);
		this.tryParse(columns, ref this.path, "path", 3);
	}
}
