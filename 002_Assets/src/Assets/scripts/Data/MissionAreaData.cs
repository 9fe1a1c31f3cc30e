using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// ミッションエリア（マスターデータ mission_areas の1行）.
/// </summary>
[Serializable]
internal sealed class MissionAreaData : DatabaseData
{
	internal int id;
	internal MissionAreaCategory category_id;
	// 開催期間（イベントエリア） "yyyy/MM/dd HH:mm:ss"（UTC）.
	internal string start_at_1;
	internal string end_at_1;
	internal string start_at_2;
	internal string end_at_2;
	internal string start_at_3;
	internal string end_at_3;

	[NonSerialized]
	internal DateTime? startAt1;
	[NonSerialized]
	internal DateTime? endAt1;
	[NonSerialized]
	internal DateTime? startAt2;
	[NonSerialized]
	internal DateTime? endAt2;
	[NonSerialized]
	internal DateTime? startAt3;
	[NonSerialized]
	internal DateTime? endAt3;
	/// <summary>
	/// このエリアのミッション数 (MissionData.AfterSetup が数える).
	/// </summary>
	[NonSerialized]
	internal int missionDataNum;

	internal MissionAreaData()
	{
	}

	private MissionAreaData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		base.AfterSetup();
		this.startAt1 = ParseDate(this.start_at_1);
		this.endAt1 = ParseDate(this.end_at_1);
		this.startAt2 = ParseDate(this.start_at_2);
		this.endAt2 = ParseDate(this.end_at_2);
		this.startAt3 = ParseDate(this.start_at_3);
		this.endAt3 = ParseDate(this.end_at_3);
	}

	private static DateTime? ParseDate(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		const string FORMAT = "yyyy/MM/dd HH:mm:ss";
		System.Globalization.DateTimeFormatInfo DATETIME_FORMAT_INFO = System.Globalization.DateTimeFormatInfo.InvariantInfo;
		const System.Globalization.DateTimeStyles DATETIME_STYLE = System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal;
		return DateTime.ParseExact(text, FORMAT, DATETIME_FORMAT_INFO, DATETIME_STYLE);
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
		writer.Write(this.id);
		writer.Write((int)this.category_id);
		writeStringWithNull(writer, this.start_at_1);
		writeStringWithNull(writer, this.end_at_1);
		writeStringWithNull(writer, this.start_at_2);
		writeStringWithNull(writer, this.end_at_2);
		writeStringWithNull(writer, this.start_at_3);
		writeStringWithNull(writer, this.end_at_3);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(MissionAreaData) == baseClassType)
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
		this.id = reader.ReadInt32();
		this.category_id = (MissionAreaCategory)reader.ReadInt32();
		this.start_at_1 = readStringWithNull(reader);
		this.end_at_1 = readStringWithNull(reader);
		this.start_at_2 = readStringWithNull(reader);
		this.end_at_2 = readStringWithNull(reader);
		this.start_at_3 = readStringWithNull(reader);
		this.end_at_3 = readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{
		int tempInt32 = 0;
		this.tryParse(columns, ref this.id, "id", 1);
		this.tryParse(columns, ref tempInt32, "category_id", 2);
		this.category_id = (MissionAreaCategory)tempInt32;
		this.tryParse(columns, ref this.start_at_1, "start_at_1", 3);
		this.tryParse(columns, ref this.end_at_1, "end_at_1", 4);
		this.tryParse(columns, ref this.start_at_2, "start_at_2", 5);
		this.tryParse(columns, ref this.end_at_2, "end_at_2", 6);
		this.tryParse(columns, ref this.start_at_3, "start_at_3", 7);
		this.tryParse(columns, ref this.end_at_3, "end_at_3", 8);
	}
}
