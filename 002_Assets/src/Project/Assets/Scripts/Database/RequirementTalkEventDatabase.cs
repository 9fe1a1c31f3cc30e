/*
 * Defines a talk-event requirement row that lists, for each time of day, the event IDs an NPC
 * plays in turn, plus the database that expands those lists into single chained requirements. Each
 * row is read from table columns or binary data. Its AfterSetup validates the inherited NPC and
 * condition settings and parses the four timeslot strings into timeslotEventIds.
 * RequirementTalkEventDatabase.AfterSetup then walks all rows and builds one
 * RequirementNormalEventData per event ID, linking each to the event before it, and exposes the
 * result through the static Requirements list. That expansion needs each row's own AfterSetup to
 * have run first.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Collections.Generic;

#pragma warning disable 0219

/// <summary>
/// [データ] 会話イベントのお話し條件
/// </summary>
[System.Serializable]
internal sealed class RequirementTalkEventData : RequirementCommonNpcData
{
	/// <summary>
	/// 朝イベントID配列
	/// </summary>
	string timeslot_event_ids_morning;
	/// <summary>
	/// 昼イベントID配列
	/// </summary>
	string timeslot_event_ids_noon;
	/// <summary>
	/// 夕方イベントID配列
	/// </summary>
	string timeslot_event_ids_evening;
	/// <summary>
	/// 夜イベントID配列
	/// </summary>
	string timeslot_event_ids_night;

	// ----- 以下はデシリアライズ後に算出するデータ -----

	/// <summary>
	/// 時間帯ごとのイベントID配列
	/// </summary>
	[NonSerialized] 
	internal long[][] timeslotEventIds; // definitionのTimeDivisionでインデックス指定する

	/// <summary>
	/// コンストラクタ
	/// </summary>
	internal RequirementTalkEventData() : base(RequirementCategory.TalkEvent)
	{
	}

	/// <summary>
	/// Constructor for Deserialization
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	RequirementTalkEventData(SerializationInfo info, StreamingContext context) : base(RequirementCategory.QuestEvent)
	{
		// Runtime serialization lands here; filling the members is left to the shared helper.
		Serialization.SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// DB構築後の一括処理
	/// </summary>
	public override void AfterSetup()
	{
		// Inherited checks run first. CheckBase receives the bounds 1000 and 1999, and the boolean
		// flags tell each shared Check method which parts this requirement type allows.
		base.AfterSetup();

		CheckBase(1000, 1999);

		CheckCondition(false, true);

		// The second flag for event checking is true only when an NPC is set, that is, when npc_id
		// differs from the skip index.
		CheckEvent(false, npc_id != GlobalDefinition.ConstSkipIndex);

		CheckPopupNpc(true);

		CheckFunctionNpc(false);

		// condition系が入らない事の検査
		{
			// Talk events take their ordering from the timeslot lists. The first event condition,
			// the start timeslot and the parsed start time must therefore all stay empty; setting
			// any of them fails the load.
			if (condition_event_id_1 != GlobalDefinition.ConstSkipIndex) 
			{
				throw new Exception("condition_event_id_1は指定できません. condition_event_id_1=" + condition_event_id_1 + ". id=" + id + " name=[" + name + "]");
			}
			if (condition_timeslot_id_start != GlobalDefinition.ConstSkipIndex) 
			{
				throw new Exception("condition_timeslot_id_startは指定できません. condition_timeslot_id_start=" + condition_timeslot_id_start + ". id=" + id + " name=[" + name + "]");
			}
			// The check uses the parsed conditionTimeStart, while the message prints the raw
			// condition_time_start column.
			if (conditionTimeStart != null) 
			{
				throw new Exception("condition_time_startは指定できません. condition_time_start=" + condition_time_start + ". id=" + id + " name=[" + name + "]");
			}
		}

		// 各timeslotに登録されたイベントＩＤ配列を作る
		this.timeslotEventIds = new long[5][];
		// The array has five entries indexed by TimeDivision. Only the four named divisions are
		// filled here; any other entry stays null. Each string is turned into event IDs, with the
		// event database name and this row's id and name passed along.
		this.timeslotEventIds[(int)TimeDivision.MORNING] = GameConstantData.ValueToArray<long>(timeslot_event_ids_morning, SingletonMonoBehaviour<EventDatabase>.Instance.DatabaseName, id, name);
		this.timeslotEventIds[(int)TimeDivision.NOON]    = GameConstantData.ValueToArray<long>(timeslot_event_ids_noon, SingletonMonoBehaviour<EventDatabase>.Instance.DatabaseName, id, name);
		this.timeslotEventIds[(int)TimeDivision.EVENING] = GameConstantData.ValueToArray<long>(timeslot_event_ids_evening, SingletonMonoBehaviour<EventDatabase>.Instance.DatabaseName, id, name);
		this.timeslotEventIds[(int)TimeDivision.NIGHT]   = GameConstantData.ValueToArray<long>(timeslot_event_ids_night, SingletonMonoBehaviour<EventDatabase>.Instance.DatabaseName, id, name);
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

		// With isDeclaredOnly set, only this class's own strings are written, without the
		// inherited fields.
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		// A baseClassType that is still set names a class further up the chain, so this class adds
		// nothing.
		if (baseClassType != null)
		{
			return;
		}
		// Only the four raw strings belong to this class. NPC and condition fields are written by
		// the base classes, and the parsed arrays are not stored because AfterSetup rebuilds them.
		writeStringWithNull(writer, timeslot_event_ids_morning);
		writeStringWithNull(writer, timeslot_event_ids_noon);
		writeStringWithNull(writer, timeslot_event_ids_evening);
		writeStringWithNull(writer, timeslot_event_ids_night);
	}

	static void checkBaseClassType(ref Type baseClassType)
	{
		// When the requested class is this one, the marker is cleared so that the four strings are
		// written or read.
		if (baseClassType != null && typeof(RequirementTalkEventData) == baseClassType)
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
		// The strings are read in exactly the order Serialize writes them.
		timeslot_event_ids_morning = readStringWithNull(reader);
		timeslot_event_ids_noon = readStringWithNull(reader);
		timeslot_event_ids_evening = readStringWithNull(reader);
		timeslot_event_ids_night = readStringWithNull(reader);
	}

	/// <summary>
	/// デシリアライズ
	/// </summary>
	/// <param name="columns"></param>
	internal override void Deserialize(List<string> columns)
	{
		// Columns are not read in index order: 1 to 3 come after the NPC fields, and column 8
		// (function_id) comes after column 13. Inherited fields are assigned directly here, so
		// this one method maps the whole row, columns 1 to 72.
		int tempInt32 = 0;
		tryParse(columns, ref timeslot_event_ids_morning, "timeslot_event_ids_morning", 4);
		tryParse(columns, ref timeslot_event_ids_noon, "timeslot_event_ids_noon", 5);
		tryParse(columns, ref timeslot_event_ids_evening, "timeslot_event_ids_evening", 6);
		tryParse(columns, ref timeslot_event_ids_night, "timeslot_event_ids_night", 7);

		tryParse(columns, ref npc_id, "npc_id", 10);
		tryParse(columns, ref npc_motion_id, "npc_motion_id", 11);
		tryParse(columns, ref popup_point_id, "popup_point_id", 12);
		tryParse(columns, ref tempInt32, "tempInt32", 13);
		// tempInt32 is reused for every enum column, and each value is cast right after its parse,
		// before the next parse overwrites it.
		popup_icon_id = (NpcPopupIcon)tempInt32;
		tryParse(columns, ref tempInt32, "tempInt32", 8);
		function_id = (NpcFunctionType)tempInt32;
		tryParse(columns, ref quest_group_id, "quest_group_id", 9);

		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref name, "name", 2);
		tryParse(columns, ref important, "important", 3);
		tryParse(columns, ref event_id, "event_id", 14);
		tryParse(columns, ref order_npc_id, "order_npc_id", 15);
		tryParse(columns, ref tempInt32, "tempInt32", 16);
		repeat_flag = (Bool)tempInt32;
		tryParse(columns, ref tempInt32, "tempInt32", 17);
		condition_in_tutorial = (RequirementInTutorial)tempInt32;
		tryParse(columns, ref condition_content_id, "condition_content_id", 18);
		tryParse(columns, ref condition_period_start, "condition_period_start", 19);
		tryParse(columns, ref condition_period_end, "condition_period_end", 20);
		tryParse(columns, ref condition_scenario_id, "condition_scenario_id", 21);

		tryParse(columns, ref condition_episode_id_now_match_start, "condition_episode_id_now_match_start", 22);
		tryParse(columns, ref condition_episode_id_now_match_end, "condition_episode_id_now_match_end", 23);
		tryParse(columns, ref condition_episode_id_now_mismatch, "condition_episode_id_now_mismatch", 24);
		tryParse(columns, ref condition_episode_id_old_match, "condition_episode_id_old_match", 25);
		tryParse(columns, ref condition_episode_id_old_mismatch, "condition_episode_id_old_mismatch", 26);

		tryParse(columns, ref condition_phase_start, "condition_phase_start", 27);
		tryParse(columns, ref condition_phase_end, "condition_phase_end", 28);
		tryParse(columns, ref tempInt32, "tempInt32", 29);
		condition_decision_state = (RequirementDecisionState)tempInt32;
		tryParse(columns, ref condition_decision_result_0, "condition_decision_result_0", 30);
		tryParse(columns, ref condition_decision_result_1, "condition_decision_result_1", 31);
		tryParse(columns, ref condition_decision_result_2, "condition_decision_result_2", 32);
		tryParse(columns, ref condition_decision_result_3, "condition_decision_result_3", 33);
		tryParse(columns, ref condition_decision_result_4, "condition_decision_result_4", 34);
		tryParse(columns, ref condition_decision_result_5, "condition_decision_result_5", 35);
		tryParse(columns, ref condition_decision_result_6, "condition_decision_result_6", 36);
		tryParse(columns, ref condition_decision_result_7, "condition_decision_result_7", 37);
		tryParse(columns, ref condition_decision_result_8, "condition_decision_result_8", 38);
		tryParse(columns, ref condition_decision_result_9, "condition_decision_result_9", 39);
		tryParse(columns, ref condition_decision_result_10, "condition_decision_result_10", 40);
		tryParse(columns, ref condition_decision_result_11, "condition_decision_result_11", 41);
		tryParse(columns, ref condition_decision_result_12, "condition_decision_result_12", 42);

		tryParse(columns, ref condition_raid_id, "condition_raid_id", 43);
		tryParse(columns, ref condition_raid_group_id, "condition_raid_group_id", 44);
		tryParse(columns, ref tempInt32, "tempInt32", 45);
		condition_raid_state = (RequirementRaidState)tempInt32;

		tryParse(columns, ref tempInt32, "tempInt32", 46);
		condition_job_id = (Job)tempInt32;
		tryParse(columns, ref tempInt32, "tempInt32", 47);
		condition_class_id = (SchoolClass)tempInt32;

		tryParse(columns, ref condition_user_level, "condition_user_level", 48);

		tryParse(columns, ref condition_event_id_1, "condition_event_id_1", 49);
		tryParse(columns, ref tempInt32, "tempInt32", 50);
		condition_event_logical_type_1 = (RequirementEventLogicalType)tempInt32;
		tryParse(columns, ref tempInt32, "tempInt32", 51);
		condition_event_method = (RequirementMethodType)tempInt32;
		tryParse(columns, ref condition_event_id_2, "condition_event_id_2", 52);
		tryParse(columns, ref tempInt32, "tempInt32", 53);
		condition_event_logical_type_2 = (RequirementEventLogicalType)tempInt32;
		tryParse(columns, ref condition_result_event_id, "condition_result_event_id", 54);
		tryParse(columns, ref condition_result_event_value, "condition_result_event_value", 55);

		tryParse(columns, ref condition_quest_id, "condition_quest_id", 56);
		tryParse(columns, ref tempInt32, "tempInt32", 57);
		condition_quest_status = (RequirementQuestAcceptStatus)tempInt32;

		tryParse(columns, ref condition_target_quest_id, "condition_target_quest_id", 58);
		tryParse(columns, ref tempInt32, "tempInt32", 59);
		condition_target_quest_status = (RequirementQuestAcceptStatus)tempInt32;

		tryParse(columns, ref condition_timeslot_id_start, "condition_timeslot_id_start", 60);
		tryParse(columns, ref condition_timeslot_id_end, "condition_timeslot_id_end", 61);
		tryParse(columns, ref condition_time_start, "condition_time_start", 62);
		tryParse(columns, ref condition_time_end, "condition_time_end", 63);

		tryParse(columns, ref condition_bond_npc_id, "condition_bond_npc_id", 64);
		tryParse(columns, ref tempInt32, "tempInt32", 65);
		condition_bond_division = (NpcBondDivision)tempInt32;
		tryParse(columns, ref condition_bond_value_start, "condition_bond_value_start", 66);
		tryParse(columns, ref condition_bond_value_end, "condition_bond_value_end", 67);

		tryParse(columns, ref condition_jealousy_npc_id, "condition_jealousy_npc_id", 68);
		tryParse(columns, ref condition_jealousy_value_start, "condition_jealousy_value_start", 69);
		tryParse(columns, ref condition_jealousy_value_end, "condition_jealousy_value_end", 70);

		tryParse(columns, ref condition_item_id, "condition_item_id", 71);

		tryParse(columns, ref tempInt32, "tempInt32", 72);
		condition_cour = (RequirementConditionCour)tempInt32;
	}

}


/// <summary>
/// 会話イベントのお話し條件
/// </summary>
internal sealed class RequirementTalkEventDatabase : Database<RequirementTalkEventDatabase, RequirementTalkEventData>
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	internal RequirementTalkEventDatabase()
		: base("requirement_talk_events", 1) // バージョンは1~1
	{
	}

	/// <summary>
	/// DB構築後の一括処理
	/// </summary>
	public override void AfterSetup()
	{
		// 作ったRequirementDataをまとめて保持しておく
		requirements = new List<RequirementNormalEventData>();

		// 展開後のID
		int _newId = GlobalDefinition.FirstIndex;

		// Expansion runs in row order, then in timeslot order within each row, and that order
		// decides the new ids.
		foreach (RequirementTalkEventData data in AllData)
		{
			// Distinct keeps each division once even if two enum names share a value. NONE is
			// skipped because no list is built for it.
			foreach (TimeDivision timeslotId in System.Linq.Enumerable.Distinct((TimeDivision[])Enum.GetValues(typeof(TimeDivision))))
			{
				if (timeslotId == TimeDivision.NONE)
				{
					continue;
				}
				// This relies on timeslotEventIds having been filled by the row's own AfterSetup.
				long[] ids = data.timeslotEventIds[(int)timeslotId];

				// The first event of each timeslot list has no predecessor, so it gets the skip
				// index.
				long _beforeEventId = GlobalDefinition.ConstSkipIndex;
				for (int i = 0; i < ids.Length; i++) 
				{
					long eventId = ids[i];
					// For example, noon ids [10, 11, 12] give three requirements whose
					// prerequisites are the skip index, 10 and 11; only the one for 12 is final.
					// An empty list adds nothing.
					bool isFinal = (i >= ids.Length - 1); // 最後のイベントIDかどうか
					RequirementNormalEventData req = new RequirementNormalEventData(
						_newId,
						eventId,
						(int)timeslotId,
						isFinal,
						_beforeEventId,
						data
					);
					requirements.Add(req);
					// _newId keeps counting across all rows and timeslots, so every expanded
					// requirement gets a distinct id starting from FirstIndex.
					_newId++;
					_beforeEventId = eventId; // 次に設定する前提条件のイベントID
				}
			}
		}
		// The total is logged on every setup; the full dump below appears only when ShowDbAllLog
		// is on.
		Debug.Log("RequirementTalkEventDatabase 展開後の条件数=" + requirements.Count);

		if (DatabaseDefinition.ShowDbAllLog)
		{
			foreach (RequirementNormalEventData req in requirements)
			{
				Debug.Log("[" + req.id + "]=" + req);
			}
		}
	}

	/// <summary>
	/// Because the list is static, it holds the result of the latest AfterSetup and stays null
	/// until AfterSetup has run. Each call replaces it with a new list.
	/// </summary>
	static List<RequirementNormalEventData> requirements = null;
	internal static List<RequirementNormalEventData> Requirements
	{
		get { return requirements; }
	}

	 /// <summary>
    /// デシリアライズ用オブジェクト取得関数
    /// </summary>
    /// <param name="reader">デシリアライズのためのBinaryReader</param>
    /// <returns>デシリアライズ用に生成したRequirementTalkEventData</returns>
    internal override DatabaseData Create(BinaryReader reader)
    {
		// The row is built with the parameterless constructor, which sets the TalkEvent category,
		// then filled from the stream.
		RequirementTalkEventData data = new RequirementTalkEventData();
		data.Deserialize(reader);
		return data;
    }
}
