/*
 * Holds one row of the field map table: an id, a key, a content id, a localized name, a category
 * and four prefab names. GetModelPrefabPath picks which prefab to load from the category, the
 * current time division and the game's FINIS checks. AfterSetup rejects a Default category and
 * checks content_id through RequirementCommonData. The binary layout is base fields, then id, key,
 * content_id, name, category and the four prefab names in declared order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// データ：移動先の地名
/// </summary>
[Serializable]
internal sealed class FieldMapData : DatabaseData {

	#region パラメータ
	/// <summary>ID</summary>
	internal int id;
	internal string key;
	internal string content_id;
	[LocalizationField]
	internal string name;
	/// <summary>
	/// Default is rejected in AfterSetup. Evlatro uses time-of-day prefabs, and every other value
	/// falls into the Mission branch of GetModelPrefabPath.
	/// </summary>
	internal FieldMapCategory category;
	/// <summary>
	/// Also used as the normal prefab for non-Evlatro categories.
	/// </summary>
	internal string prefab_name_day;
	internal string prefab_name_evening;
	internal string prefab_name_night;
	/// <summary>
	/// Evlatro uses this whenever CheckFinis is true. Other categories use it only when it is
	/// non-empty and CheckFinisMissionMap is true.
	/// </summary>
	internal string prefab_name_finis;

	#endregion	// パラメータ

	#region 初期化
	/// <summary>コンストラクタ</summary>
	internal FieldMapData() {
	}
	/// <summary>デシリアライズ用コンストラクタ</summary>
	private FieldMapData(SerializationInfo info, StreamingContext context) {
		// Fills fields from serialization info through SerializeUtility.
		SerializeUtility.Constructor(this, info, context);
	}
	/// <summary>
	/// データベースが作られた
	/// </summary>
	public override void AfterSetup() {
		if(category == FieldMapCategory.Default) {
			// A category of 0 stops setup.
			throw new Exception("categoryに０が指定されています。");
		}

		// Passes the row's id and name along with content_id, apparently to identify the row in
		// any failure report.
		RequirementCommonData.CheckContentId(false, content_id, "content_id", id, name);
	}

	/// <summary>
	/// モデル名を取得
	/// </summary>
	/// <returns></returns>
	internal string GetModelPrefabPath() {
		// The result is always the model root plus a slash plus one prefab name.
		string answer = FieldMapDatabase.RESOURCE_MODEL_ROOT + "/";

		switch (category)
		{
		case FieldMapCategory.Evlatro:
			TimeDivision timeDivision;
			// Outside a running game, the time division defaults to Day.
			if(GameManager.ExecuteGame) {
				var timeSlotData = QuestManager.EventTimeSlot;
				if(timeSlotData == null) {
					// Asserts when no event time slot is set, then falls back to the time slot for
					// GameManager.GameTime.
					Debug.assertError("QuestManager.EventTimeSlotが設定されていません");
					timeSlotData = TimeSlotDatabase.GetTimeSlot(GameManager.GameTime);
				}
				timeDivision = timeSlotData.time_division;
			} else {
				timeDivision = TimeDivision.Day;
			}
			// The NPC list content always shows the day prefab, overriding the slot.
			if (ContentManager.NowContentId == typeof(NPCListContent).Name) {
				// NPCリストでは昼のみを使用する
				timeDivision = TimeDivision.Day;
			}
			// FINIS takes precedence over the time of day, even on the NPC list.
			if (GameManager.CheckFinis()) {
				answer += prefab_name_finis;
			} else {
				// Any other TimeDivision value appends nothing and leaves only the root and slash.
				switch (timeDivision)
				{
				case TimeDivision.Day:
					answer += prefab_name_day;
					break;

				case TimeDivision.Evening:
					answer += prefab_name_evening;
					break;

				case TimeDivision.Night:
					answer += prefab_name_night;
					break;
				}
			}
			break;
		case FieldMapCategory.Mission:
		default:
			// An empty prefab_name_finis keeps the day prefab even when CheckFinisMissionMap is
			// true.
			if(!string.IsNullOrEmpty(prefab_name_finis) && GameManager.CheckFinisMissionMap()) {
				answer += prefab_name_finis;
			} else  {
				answer += prefab_name_day;
			}
			break;
		}

		return answer;
	}
	#endregion	// 初期化
	#region serialize/deserialize

	/// <summary>
	/// 構造化データをシリアライズします
	/// </summary>
	/// <param name="writer"></param>
	/// <param name="isDeclaredOnly">定義元のデータのみ対象とする。継承元のデータを出力するかどうか</param>
	/// <param name="baseClassType">継承元のclass</param>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// This class's own type is cleared, so only a different type stops the write after the
		// base fields.
		checkBaseClassType(ref baseClassType);

		// 基底クラスの内容を含めるかどうか
		if (!isDeclaredOnly) {
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		// 継承したclass上で呼ばれていないことを確認
		if (baseClassType != null) {
			return;
		}

		// The order must match Deserialize: id, key, content_id, name, category as a 4-byte int,
		// then the day, evening, night and finis prefabs.
		writer.Write(id);
		writeStringWithNull(writer, key);
		writeStringWithNull(writer, content_id);
		writeStringWithNull(writer, name);
		writer.Write((int)System.Convert.ChangeType(category, typeof(int)));
		writeStringWithNull(writer, prefab_name_day);
		writeStringWithNull(writer, prefab_name_evening);
		writeStringWithNull(writer, prefab_name_night);
		writeStringWithNull(writer, prefab_name_finis);
	}

	/// <summary>baseClassTypeのチェック・修正処理</summary>
	/// <param name="baseClassType"></param>
	private static void checkBaseClassType(ref Type baseClassType)
	{
		if(baseClassType != null && typeof(FieldMapData) == baseClassType) {
			// 自身と同じクラスが渡された場合は（直に）継承子が実装されていないということなのでnullにして通常処理。
			baseClassType = null;
		}
	}

    /// <summary>
    /// バイナリからのデシリアライズ
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="isDeclaredOnly">定義元のデータのみ対象とする。継承元のデータを出力するかどうか</param>
    /// <param name="baseClassType">継承元のclass</param>
    internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null) {

		// Mirrors Serialize so the reads line up with the written bytes.
		checkBaseClassType(ref baseClassType);

		// 基底クラスの内容を含めるかどうか
		if (!isDeclaredOnly) {
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		// 継承したclass上で呼ばれていないことを確認
		if (baseClassType != null) {
			return;
		}

		// 型データ
		id = reader.ReadInt32();
		key = readStringWithNull(reader);
		content_id = readStringWithNull(reader);
		name = readStringWithNull(reader);
		// Any stored int is accepted here. A 0 later fails in AfterSetup.
		category = (FieldMapCategory)reader.ReadInt32();
		prefab_name_day = readStringWithNull(reader);
		prefab_name_evening = readStringWithNull(reader);
		prefab_name_night = readStringWithNull(reader);
		prefab_name_finis = readStringWithNull(reader);
	}

    /// <summary>
    /// テーブルの負荷より読み込み
    /// </summary>
    /// <param name="columns"></param>
    internal override void Deserialize(List<string> columns) {
		var tempInt32 = 0;
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref key, "key", 2);
		tryParse(columns, ref content_id, "content_id", 3);
		// The localized name uses the column -1 plus array form, so it takes columns 4 and 5.
		// category follows at column 6.
		tryParse(columns, ref name, "name", -1, new int[] {-1, 4, 5});
		// The category column is read as an int and cast, the same way PcClassData handles its
		// enum.
		tryParse(columns, ref tempInt32, "tempInt32", 6);
		category = (FieldMapCategory)tempInt32;
		tryParse(columns, ref prefab_name_day, "prefab_name_day", 7);
		tryParse(columns, ref prefab_name_evening, "prefab_name_evening", 8);
		tryParse(columns, ref prefab_name_night, "prefab_name_night", 9);
		tryParse(columns, ref prefab_name_finis, "prefab_name_finis", 10);
	}

	#endregion // serialize/deserialize
}
