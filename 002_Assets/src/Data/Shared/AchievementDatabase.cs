using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// アチーブメント（クエストに1つずつ付く）
/// </summary>
[Serializable]
internal sealed class AchievementData : DatabaseData
{
	internal int id;
	internal string name;
	internal string description;

	/// <summary>このアチーブメントを持つクエスト (QuestData.AfterSetup が入れる)</summary>
	[NonSerialized]
	internal QuestData QuestData;

	internal AchievementData()
	{
	}

	private AchievementData(SerializationInfo info, StreamingContext context)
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
		writeStringWithNull(writer, name);
		writeStringWithNull(writer, description);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(AchievementData) == baseClassType)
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
		name = readStringWithNull(reader);
		description = readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{

		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref name, "name", 2);
		tryParse(columns, ref description, "description", 3);
	}
}

/// <summary>
/// アチーブメント
/// </summary>
internal sealed class AchievementDatabase : Database<AchievementDatabase, AchievementData>
{
	internal AchievementDatabase() : base("achievements", 1)
	{
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		AchievementData data = new AchievementData();
		data.Deserialize(reader);
		return data;
	}
}
