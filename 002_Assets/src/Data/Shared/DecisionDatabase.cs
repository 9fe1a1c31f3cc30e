using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// 決断 (投票) の期間と名前 (decisions); 選択肢は DecisionOptionDatabase
/// </summary>
[Serializable]
internal sealed class DecisionData : DatabaseData
{
	internal int id;
	internal string name;
	internal long start_at;
	internal long end_at;

	/// <summary>選択肢の番号の最小 (決断は 2 択)</summary>
	internal const int MIN_OPTION = 1;
	/// <summary>選択肢の番号の最大</summary>
	internal const int MAX_OPTION = 2;

	/// <summary>今が期間内か</summary>
	internal bool IsInPeriod(DateTime now)
	{
		return Utility.UnixTimeToDateTime(start_at) <= now && now < Utility.UnixTimeToDateTime(end_at);
	}

	internal DecisionData()
	{
	}

	private DecisionData(SerializationInfo info, StreamingContext context)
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
		writer.Write(start_at);
		writer.Write(end_at);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(DecisionData) == baseClassType)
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
		start_at = reader.ReadInt64();
		end_at = reader.ReadInt64();
	}

	internal override void Deserialize(List<string> columns)
	{
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref name, "name", 2);
		tryParse(columns, ref start_at, "start_at", 3);
		tryParse(columns, ref end_at, "end_at", 4);
	}
}

internal sealed class DecisionDatabase : Database<DecisionDatabase, DecisionData>
{
	internal DecisionDatabase() : base("decisions", 1)
	{
	}

	/// <summary>
	/// 今行われている決断 (無ければ null)
	/// </summary>
	internal static DecisionData GetNowDecision()
	{
		DateTime now = GameManager.ServerTime;
		foreach (DecisionData data in AllData)
		{
			if (data.IsInPeriod(now))
			{
				return data;
			}
		}
		return null;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		DecisionData data = new DecisionData();
		data.Deserialize(reader);
		return data;
	}
}
