using System;
using System.Runtime.Serialization;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// [データ] 時間スロット
/// </summary>
[System.Serializable]
internal sealed class TimeSlotData : DatabaseData
{
	/// <summary>
	/// ID
	/// </summary>
	internal int id = 0;

	/// <summary>
	/// 識別名
	/// </summary>
	internal string name;

	/// <summary>
	/// 開始時刻
	/// </summary>
	internal string start_time = null;

	/// <summary>
	/// 時間区分
	/// </summary>
	internal TimeDivision time_division;


	// ----- 以下はデシリアライズ後に算出するデータ -----
	/// <summary>
	/// 開始時刻
	/// </summary>
	[NonSerialized] 
	internal TimeSpan startTime = TimeSpan.Zero; 

	/// <summary>
	/// コンストラクタ
	/// </summary>
	internal TimeSlotData() // sq has to have parameterless constructor
	{
	}

	/// <summary>
	/// Constructor for Deserialization
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	TimeSlotData(SerializationInfo info, StreamingContext context)
	{
		Serialization.SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// DB構築後の一括処理
	/// </summary>
	public override void AfterSetup()
	{
		// TimeSpan.Parse throws on null or malformed text. The parsed value must lie within one
		// day, from 0:00 up to but not including 1.00:00. For example, "1.02:00" has Days 1 and is
		// rejected.
		startTime = TimeSpan.Parse(start_time);
		if (startTime < TimeSpan.Zero || startTime.Days > 0)
		{
			throw new Exception("指定値が範囲外です. start_time=[" + start_time + "] id=" + id);
		}
	}

	/// <summary>
	/// シリアライズ
	/// </summary>
	/// <param name="writer"></param>
	/// <param name="isDeclaredOnly"></param>
	/// <param name="baseClassType"></param>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Bug回避のため、Windowsではバージョンが違うとdeserial()の時に、 baseClassType= RequirementCommonDatabaseDataではなく、RequirementCommonDataが入ってくるのか・・・
		// なので、チェック処理を挟む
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
		writeStringWithNull(writer, start_time);
		writer.Write((int)Convert.ChangeType(time_division, typeof(int)));
	}

	static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(TimeSlotData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	/// <summary>
	/// デシリアライズ
	/// </summary>
	/// <param name="reader"></param>
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Bug回避のため、Windowsではバージョンが違うとdeserial()の時に、 baseClassType= RequirementCommonDatabaseDataではなく、RequirementCommonDataが入ってくるのか・・・
		// なので、チェック処理を挟む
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
		start_time = readStringWithNull(reader);
		time_division = (TimeDivision)reader.ReadInt32();
	}

	/// <summary>
	/// デシリアライズ
	/// </summary>
	/// <param name="columns"></param>
	internal override void Deserialize(List<string> columns)
	{
		int tempInt32 = 0;

		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref name, "name", 2);
		tryParse(columns, ref start_time, "start_time", 3);
		tryParse(columns, ref tempInt32, "tempInt32", 4);
		time_division = (TimeDivision)tempInt32;
	}
}


/// <summary>
/// 時間スロットデータベース
/// </summary>
internal sealed class TimeSlotDatabase : Database<TimeSlotDatabase, TimeSlotData>
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	internal TimeSlotDatabase()
		: base("time_slots", 1) // バージョンは1~1
	{
	}

	/// <summary>
	/// DB構築後の一括処理
	/// </summary>
	public override void AfterSetup()
	{
		// 要求：
		// ０時０分から始まって、途中で一周ループするタイムスロットはゲーム構築できないというか、意味がわからない
		// （例えば1スロットだけ0:00始まりで設定することもできるか？）
		// なので、ここで仕様かどうかをチェックして落とす

		// 各要素はstartTimeの時系列で並ぶため
		// 既に0:00を上回っていた場合には、仕様エラー

		bool isCrossed = false;

		// Read in ID order, the start times must rise, with at most one drop for the single wrap
		// past midnight. An equal time also counts as a drop. At least one slot must exist at
		// FirstIndex.
		TimeSpan first = Get(GlobalDefinition.FirstIndex).startTime;
		TimeSpan check = first;
		for (int index = GlobalDefinition.FirstIndex + 1; index <= Count; index++)
		{
			TimeSlotData data = Get(index);
			if (check >= data.startTime)
			{
				if (isCrossed)
				{
					throw new Exception("日を２回またぎました、設定がおかしいです. start time=" + data + " check=" + check);
				}

				isCrossed = true;
			}
			check = data.startTime;
		}

		// After a wrap, the last start must fall before the first start, or the cycle would pass
		// the first start a second time. For example, 6:00, 12:00, 2:00 passes, but 6:00, 12:00,
		// 2:00, 7:00 fails because 7:00 ≥ 6:00.
		if ((check >= first) && isCrossed)
		{
			throw new Exception("日を２回またぎました、設定がおかしいです. first time=" + first + " check=" + check);
		}
	}

	/// <summary>
	/// 指定時刻の時間スロットを得る
	/// </summary>
	/// <param name="time">指定時刻</param>
	/// <returns>時間スロット</returns>
	internal static TimeSlotData GetTimeSlot(DateTime time)
	{
		// +++ NOTE 簡易アルゴリズム(データ数が少ないので線形探索で実装) +++
		// 順番にstartTimeと比較していっている。
		// もっと早くは、２分木で検索できるが、簡易な実装にしている。

		// 指定時刻を得る
		TimeSpan checkTime = time.TimeOfDay;

		// firstIndexをデフォルトの戻り値とし、一致するものがあったら上書きしていく
		// 先頭の要素から始める
		TimeSlotData startData = Get(GlobalDefinition.FirstIndex);

		// FirstIndex～Last をみていく（startDataはたまたま先頭要素だが、順次データ更新していく）
		for (int index = GlobalDefinition.FirstIndex + 1; index <= Count; index++)
		{
			// Each slot is checked against the span from its own start to the next slot's start.
			// When nothing matches, the last slot is returned, since it covers the time from its
			// start round to the first slot's start. For example, with slots at 6:00, 12:00 and
			// 18:00, the time 3:00 falls in the 18:00 slot. With a single slot the loop never
			// runs, and that slot is returned.
			TimeSlotData endData = Get(index);

			// checkTime が startTime～thisData.startTimeの間なら、
			if (Utility.IsInCircleBetweenNotIncludeEnd(checkTime, startData.startTime, endData.startTime))
			{
				return startData;
			}

			startData = endData; // 次のスロットの開始時刻を更新
		}

		// ０時を含んでいるスロットに入っている
		return startData;
	}

    /// <summary>
    /// デシリアライズ用オブジェクト取得関数
    /// </summary>
    /// <param name="reader">デシリアライズのためのBinaryReader</param>
    /// <returns>デシリアライズ用に生成したTimeSlotData</returns>
    internal override DatabaseData Create(BinaryReader reader)
    {
		TimeSlotData data = new TimeSlotData();
		data.Deserialize(reader);
		return data;
    }
}
