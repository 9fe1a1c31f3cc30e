using System;
using System.Collections.Generic;

[Serializable]
sealed class DecisionData : DatabaseData
{
	/// <summary>選択肢番号の範囲 (決断ひとつに選択肢ふたつ)</summary>
	internal const int MIN_OPTION = 1;
	internal const int MAX_OPTION = 2;

	internal int id;
	[LocalizationField]
	internal string name;
	internal string start_at;
	internal string end_at;

	internal DateTime startAt;
	internal DateTime endAt;

	internal DecisionData() { }

	DecisionData(
		System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		string dateTimeFormat = "yyyy/MM/dd HH:mm:ss";
		startAt = DateTime.ParseExact(start_at, dateTimeFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);
		endAt = DateTime.ParseExact(end_at, dateTimeFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);
		if (startAt > endAt)
			throw (new Exception("指定の前後関係がおかしい. startAt=[" + startAt + "] endAt=[" + endAt + "]. id=" + id + " name=[" + name + "]"));
	}

	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) base.Serialize(writer, isDeclaredOnly, baseClassType);
		if (baseClassType != null) return;

		writer.Write(id);
		writeStringWithNull(writer, name);
		writeStringWithNull(writer, start_at);
		writeStringWithNull(writer, end_at);
	}

	static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(DecisionData) == baseClassType)
			baseClassType = null;
	}

	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) base.Deserialize(reader, isDeclaredOnly, baseClassType);
		if (baseClassType != null) return;

		id = reader.ReadInt32();
		name = readStringWithNull(reader);
		start_at = readStringWithNull(reader);
		end_at = readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref name, "name", -1, new int[] { -1, 2, 3 });
		tryParse(columns, ref start_at, "start_at", 4);
		tryParse(columns, ref end_at, "end_at", 5);
	}
}

sealed class DecisionDatabase : Database<DecisionDatabase, DecisionData>
{
	internal DecisionDatabase() : base("decisions", 1) { }

	/// <summary>
	/// 今開いている決断 (無ければ最後に始まったもの、ひとつも無ければ null)
	/// </summary>
	internal static DecisionData GetNowDecision()
	{
		DateTime now = GameManager.ServerTime;
		DecisionData latest = null;
		foreach (DecisionData data in AllData)
		{
			if (data.startAt <= now && now < data.endAt)
			{
				return data;
			}
			if (data.startAt <= now && (latest == null || latest.startAt < data.startAt))
			{
				latest = data;
			}
		}
		return latest;
	}

	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		var data = new DecisionData();
		data.Deserialize(reader);
		return data;
	}
}
