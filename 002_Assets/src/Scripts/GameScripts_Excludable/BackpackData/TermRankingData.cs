/*
 * Holds one term ranking definition: a category, a priority, localized texts, an icon and four
 * time strings. AfterSetup parses the strings into UTC DateTimes and looks up a phase by
 * preStartAt. It throws unless preStartAt, startAt, endAt and postEndAt never decrease, and unless
 * the window from preStartAt to postEndAt lies inside that phase. The phase's end comes from the
 * phase itself or, when it has none, from the start of the next phase with the same cour_id.
 * phase_id and the DateTime fields are only set once AfterSetup has run.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class TermRankingData : DatabaseData
{
	internal int id;

	internal int prev_id;

	internal TermRankingCategory category_id;

	internal int priority;

	[LocalizationField]
	internal string name;

	[LocalizationField]
	internal string description;

	[LocalizationField]
	internal string result_name;

	[LocalizationField]
	internal string short_result_name;

	internal string icon;

	/// <summary>
	/// Each of the four time strings must match "yyyy/MM/dd HH:mm:ss" exactly, or
	/// DateTime.ParseExact in AfterSetup throws.
	/// </summary>
	internal string pre_start_at;

	internal string start_at;

	internal string end_at;

	internal string post_end_at;

	// 外部で使用するフィールド.

	[NonSerialized]
	internal PhaseData phaseData;

	/// <summary>
	/// Parsed copies of the four strings, filled only in AfterSetup.
	/// </summary>
	[NonSerialized]
	internal DateTime preStartAt;

	[NonSerialized]
	internal DateTime startAt;

	[NonSerialized]
	internal DateTime endAt;

	[NonSerialized]
	internal DateTime postEndAt;

	internal TermRankingData()
	{
	}

	private TermRankingData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	// データのセットアップ
	public override void AfterSetup()
	{
		// 時間のセットアップ.

		string dateTimeFormat = "yyyy/MM/dd HH:mm:ss";

		// AssumeUniversal reads a string without an offset as UTC, and AdjustToUniversal keeps the
		// result's Kind as Utc, so comparisons here do not depend on the device's time zone.
		preStartAt = DateTime.ParseExact(pre_start_at, dateTimeFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);

		startAt = DateTime.ParseExact(start_at, dateTimeFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);

		endAt = DateTime.ParseExact(end_at, dateTimeFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);

		postEndAt = DateTime.ParseExact(post_end_at, dateTimeFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);

		// 時間のチェック.

		phaseData = PhaseDatabase.GetDataFromTime(preStartAt);

		// まずこのデータの時間の前後関係をチェック.
		if (preStartAt > startAt)
		{
			throw new Exception("指定の前後関係がおかしい. preStartAt=[" + preStartAt + "] startAt=[" + startAt + "]. id=" + id + " name=[" + name + "]");
		}
		// Equal neighbouring times pass, since only a strictly later earlier time throws, so all
		// four may be the same instant.
		if (startAt > endAt)
		{
			throw new Exception("指定の前後関係がおかしい. startAt=[" + startAt + "] endAt=[" + endAt + "]. id=" + id + " name=[" + name + "]");
		}
		if (endAt > postEndAt)
		{
			throw new Exception("指定の前後関係がおかしい. endAt=[" + endAt + "] postEndAt=[" + postEndAt + "]. id=" + id + " name=[" + name + "]");
		}

		// phaseData.startAt is nullable; with no start, the lower-bound check is skipped.
		if ((null != phaseData.startAt) && (preStartAt < phaseData.startAt))
		{
			throw new Exception("指定が章の範囲を超えている. preStartAt=[" + preStartAt + "] phaseData.startAt=[" + phaseData.startAt + "]. id=" + id + " name=[" + name + "]");
		}

		DateTime phaseEndAt;
		if (null != phaseData.endAt)
		{
			phaseEndAt = (DateTime)phaseData.endAt;
		}
		else
		{
			// The next phase is phase + 1 within the same cour_id; if its startAt is also null,
			// the cast to DateTime throws InvalidOperationException.
			PhaseData nextPhaseData = PhaseDatabase.GetData(phaseData.cour_id, phaseData.phase + 1);
			phaseEndAt = (DateTime)nextPhaseData.startAt;
		}

		// A postEndAt equal to phaseEndAt passes.
		if (postEndAt > phaseEndAt)
		{
			throw new Exception("指定が章の範囲を超えている. postEndAt=[" + postEndAt + "] phaseData.endAt=[" + phaseEndAt + "]. id=" + id + " name=[" + name + "]");
		}
	}

	/// <summary>
	/// Reads phaseData, so it is usable only after AfterSetup; before that, phaseData is null and
	/// this throws NullReferenceException.
	/// </summary>
	internal int phase_id
	{
		// 動作時間の章ID
		get
		{
			return phaseData.id;
		}
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if (false == isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}

		// 以下、このクラスで宣言したメンバ変数のシリアライズ処理

		if (null != baseClassType)
		{
			// 派生クラスから呼ばれた場合は終了
			return;
		}

		writer.Write(id);
		writer.Write(prev_id);
		// Written as Int32 and cast back to TermRankingCategory at the same position on read.
		writer.Write((int)Convert.ChangeType(category_id, typeof(int)));
		writer.Write(priority);
		writeStringWithNull(writer, name);
		writeStringWithNull(writer, description);
		writeStringWithNull(writer, result_name);
		writeStringWithNull(writer, short_result_name);
		// The icon and the four time strings are stored as raw text; the DateTime fields are
		// rebuilt by AfterSetup, not serialized.
		writeStringWithNull(writer, icon);
		writeStringWithNull(writer, pre_start_at);
		writeStringWithNull(writer, start_at);
		writeStringWithNull(writer, end_at);
		writeStringWithNull(writer, post_end_at);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if ((null != baseClassType) && (baseClassType == typeof(TermRankingData)))
		{
			// 自分で呼ばれているので破棄しておく(無くても正しく動作するとは思う)
			baseClassType = null;
		}
	}
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if (false == isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}

		// 以下、このクラスで宣言したメンバ変数のデシリアライズ処理

		if (null != baseClassType)
		{
			// 派生クラスから呼ばれた場合は終了
			return;
		}

		id = reader.ReadInt32();
		prev_id = reader.ReadInt32();
		category_id = (TermRankingCategory)reader.ReadInt32();
		priority = reader.ReadInt32();
		name = readStringWithNull(reader);
		description = readStringWithNull(reader);
		result_name = readStringWithNull(reader);
		short_result_name = readStringWithNull(reader);
		icon = readStringWithNull(reader);
		pre_start_at = readStringWithNull(reader);
		start_at = readStringWithNull(reader);
		end_at = readStringWithNull(reader);
		post_end_at = readStringWithNull(reader);
	}

	internal override void Deserialize(System.Collections.Generic.List<string> columns)
	{
		int xCategory = 0;
		tryParse(columns, ref id, "id", 1);
		// Column 3 is not read: prev_id comes from 2, and the category from 4, parsed as an int
		// under the label "tempInt32" before the cast.
		tryParse(columns, ref prev_id, "prev_id", 2); tryParse(columns, ref xCategory, "tempInt32", 4); category_id = (TermRankingCategory) xCategory;
		tryParse(columns, ref priority, "priority", 5);
		// Localized texts pass -1 and an index array instead of one column position.
		tryParse(columns, ref name, "name", -1, new int[] { -1, 6, 7 });
		tryParse(columns, ref description, "description", -1, new int[] { -1, 8, 9 });
		tryParse(columns, ref result_name, "result_name", -1, new int[] { -1, 10, 11 });
		tryParse(columns, ref short_result_name, "short_result_name", -1, new int[] { -1, 12, 13 });
		tryParse(columns, ref icon, "icon", 14);
		tryParse(columns, ref pre_start_at, "pre_start_at", 15);
		tryParse(columns, ref start_at, "start_at", 16);
		tryParse(columns, ref end_at, "end_at", 17);
		tryParse(columns, ref post_end_at, "post_end_at", 18);
	}
}
