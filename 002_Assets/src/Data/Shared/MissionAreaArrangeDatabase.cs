using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// ミッションエリアの配置
/// </summary>
[Serializable]
internal sealed class MissionAreaArrangeData : DatabaseData
{
	internal int id;
	internal int area_id;
	internal string arrange_key;

	internal MissionAreaArrangeData()
	{
	}

	private MissionAreaArrangeData(SerializationInfo info, StreamingContext context)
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
		writer.Write(area_id);
		writeStringWithNull(writer, arrange_key);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(MissionAreaArrangeData) == baseClassType)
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
		area_id = reader.ReadInt32();
		arrange_key = readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{

		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref area_id, "area_id", 2);
		tryParse(columns, ref arrange_key, "arrange_key", 3);
	}
}

/// <summary>
/// ミッションエリアの配置
/// </summary>
internal sealed class MissionAreaArrangeDatabase : Database<MissionAreaArrangeDatabase, MissionAreaArrangeData>
{
	internal MissionAreaArrangeDatabase() : base("mission_area_arranges", 1)
	{
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		MissionAreaArrangeData data = new MissionAreaArrangeData();
		data.Deserialize(reader);
		return data;
	}
}
