/*
 * Holds one guild category: an int id and a localized name. It is read from binary data or from
 * CSV, with column 1 for the id and columns 2 and 3 for the name. It is written back as an int32
 * followed by the string encoding of writeStringWithNull. AfterSetup has nothing to check.
 * GuildCategoryDatabase creates one per binary record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
sealed class GuildCategoryData : DatabaseData
{
	/// <summary> id </summary>
	internal int id;
	/// <summary> カテゴリ名 </summary>
	[LocalizationField]
	internal string name;

	internal GuildCategoryData()
	{
	}

	/// <summary>
	/// Deserialization constructor with the standard SerializationInfo/StreamingContext signature;
	/// restoring the fields is handed to SerializeUtility.Constructor.
	/// </summary>
	private GuildCategoryData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary> 全データを読み込んだ後の処理 </summary>
	public override void AfterSetup()
	{
	}

	#region Serialize/Deserialize

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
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
		// Layout is the id as an int32, then the name; Deserialize must read them in this order.
		writer.Write(id);
		writeStringWithNull(writer, name);
	}
	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		// ボトムはやめる
		if (baseClassType != null && (typeof(GuildCategoryData) == baseClassType))
		{
			baseClassType = null;
		}
	}
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null)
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
		name = readStringWithNull(reader);
	}

	/// <summary> CSV 読み込み専用処理 </summary>
	internal override void Deserialize(List<string> columns)
	{
		tryParse(columns, ref this.id, "id", 1);
		// name passes -1 as its plain index and takes its per-language columns, 2 and 3, from the
		// array.
		tryParse(columns, ref this.name, "name", -1, new int[] { -1, 2, 3 });
	}

	#endregion // Serialize/Deserialize
}
