using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// 開始条件データの共通部 (マップ・登校・機能NPC・クエスト・通常・会話イベント)
/// 列の読み込みは派生クラスが行う
/// </summary>
[Serializable]
internal abstract class RequirementCommonData : DatabaseData
{
	internal int id;
	internal string name;
	internal int important;
	internal long event_id;
	internal int order_npc_id;
	internal Bool repeat_flag;
	internal RequirementInTutorial condition_in_tutorial;
	internal string condition_content_id;
	internal long condition_period_start;
	internal long condition_period_end;
	internal int condition_scenario_id;
	internal int condition_episode_id_now_match_start;
	internal int condition_episode_id_now_match_end;
	internal int condition_episode_id_now_mismatch;
	internal int condition_episode_id_old_match;
	internal int condition_episode_id_old_mismatch;
	internal int condition_phase_start;
	internal int condition_phase_end;
	internal RequirementDecisionState condition_decision_state;
	internal int condition_decision_result_0;
	internal int condition_decision_result_1;
	internal int condition_decision_result_2;
	internal int condition_decision_result_3;
	internal int condition_decision_result_4;
	internal int condition_decision_result_5;
	internal int condition_decision_result_6;
	internal int condition_decision_result_7;
	internal int condition_decision_result_8;
	internal int condition_decision_result_9;
	internal int condition_decision_result_10;
	internal int condition_decision_result_11;
	internal int condition_decision_result_12;
	internal int condition_raid_id;
	internal int condition_raid_group_id;
	internal RequirementRaidState condition_raid_state;
	internal Job condition_job_id;
	internal SchoolClass condition_class_id;
	internal int condition_user_level;
	internal long condition_event_id_1;
	internal RequirementEventLogicalType condition_event_logical_type_1;
	internal RequirementMethodType condition_event_method;
	internal long condition_event_id_2;
	internal RequirementEventLogicalType condition_event_logical_type_2;
	internal long condition_result_event_id;
	internal int condition_result_event_value;
	internal int condition_quest_id;
	internal RequirementQuestAcceptStatus condition_quest_status;
	internal int condition_target_quest_id;
	internal RequirementQuestAcceptStatus condition_target_quest_status;
	internal int condition_timeslot_id_start;
	internal int condition_timeslot_id_end;
	internal int condition_time_start;
	internal int condition_time_end;
	internal int condition_bond_npc_id;
	internal NpcBondDivision condition_bond_division;
	internal int condition_bond_value_start;
	internal int condition_bond_value_end;
	internal int condition_jealousy_npc_id;
	internal int condition_jealousy_value_start;
	internal int condition_jealousy_value_end;
	internal int condition_item_id;
	internal RequirementConditionCour condition_cour;

	/// <summary>開始条件の種類</summary>
	[NonSerialized]
	internal readonly RequirementCategory category;

	/// <summary>時刻の条件の始まり (condition_time_start は時分 HHMM; 未設定なら null)</summary>
	internal TimeSpan? conditionTimeStart
	{
		get
		{
			if (IsSet(condition_time_start) == false)
			{
				return null;
			}
			return new TimeSpan(condition_time_start / 100, condition_time_start % 100, 0);
		}
	}

	/// <summary>
	/// 起こすイベントを再生する (イベントが無ければ何もせず false)
	/// </summary>
	internal bool CallEvent(Action onCompleted)
	{
		if (IsSet(event_id) == false)
		{
			return false;
		}
		QuestManager.StartEvent(event_id, onCompleted);
		return true;
	}

	/// <summary>起こすイベントのデータ (イベントのデータベースに無ければ null)</summary>
	internal EventData eventData
	{
		get
		{
			if (IsSet(event_id) && SingletonMonoBehaviour<EventDatabase>.IsExistInstance && Database<EventDatabase, EventData>.ContainsId(event_id))
			{
				return Database<EventDatabase, EventData>.Get(event_id);
			}
			return null;
		}
	}

	/// <summary>起こすイベントがサブイベント (EventType.Sub0～Sub3) か</summary>
	internal bool IsSubEvent
	{
		get
		{
			EventData data = eventData;
			return data != null && EventType.Sub0 <= data.eventType && data.eventType <= EventType.Sub3;
		}
	}

	protected RequirementCommonData(RequirementCategory category)
	{
		this.category = category;
	}

	/// <summary>
	/// 会話イベントの条件を元に、別の id とイベントで作る
	/// </summary>
	protected RequirementCommonData(int idnt, long eventId, int conditionTimeslotId, bool isRepeat, long conditionEventId, RequirementTalkEventData talkData)
	{
		this.category = RequirementCategory.NormalEvent;
		this.id = idnt;
		this.name = talkData.name;
		this.event_id = eventId;
		this.repeat_flag = isRepeat ? Bool.True : Bool.False;
		this.condition_timeslot_id_start = conditionTimeslotId;
		this.condition_timeslot_id_end = conditionTimeslotId;
		this.condition_event_id_1 = conditionEventId;
		this.important = talkData.important;
		this.order_npc_id = talkData.order_npc_id;
		this.condition_in_tutorial = talkData.condition_in_tutorial;
		this.condition_content_id = talkData.condition_content_id;
		this.condition_period_start = talkData.condition_period_start;
		this.condition_period_end = talkData.condition_period_end;
		this.condition_scenario_id = talkData.condition_scenario_id;
		this.condition_episode_id_now_match_start = talkData.condition_episode_id_now_match_start;
		this.condition_episode_id_now_match_end = talkData.condition_episode_id_now_match_end;
		this.condition_episode_id_now_mismatch = talkData.condition_episode_id_now_mismatch;
		this.condition_episode_id_old_match = talkData.condition_episode_id_old_match;
		this.condition_episode_id_old_mismatch = talkData.condition_episode_id_old_mismatch;
		this.condition_phase_start = talkData.condition_phase_start;
		this.condition_phase_end = talkData.condition_phase_end;
		this.condition_decision_state = talkData.condition_decision_state;
		this.condition_decision_result_0 = talkData.condition_decision_result_0;
		this.condition_decision_result_1 = talkData.condition_decision_result_1;
		this.condition_decision_result_2 = talkData.condition_decision_result_2;
		this.condition_decision_result_3 = talkData.condition_decision_result_3;
		this.condition_decision_result_4 = talkData.condition_decision_result_4;
		this.condition_decision_result_5 = talkData.condition_decision_result_5;
		this.condition_decision_result_6 = talkData.condition_decision_result_6;
		this.condition_decision_result_7 = talkData.condition_decision_result_7;
		this.condition_decision_result_8 = talkData.condition_decision_result_8;
		this.condition_decision_result_9 = talkData.condition_decision_result_9;
		this.condition_decision_result_10 = talkData.condition_decision_result_10;
		this.condition_decision_result_11 = talkData.condition_decision_result_11;
		this.condition_decision_result_12 = talkData.condition_decision_result_12;
		this.condition_raid_id = talkData.condition_raid_id;
		this.condition_raid_group_id = talkData.condition_raid_group_id;
		this.condition_raid_state = talkData.condition_raid_state;
		this.condition_job_id = talkData.condition_job_id;
		this.condition_class_id = talkData.condition_class_id;
		this.condition_user_level = talkData.condition_user_level;
		this.condition_event_logical_type_1 = talkData.condition_event_logical_type_1;
		this.condition_event_method = talkData.condition_event_method;
		this.condition_event_id_2 = talkData.condition_event_id_2;
		this.condition_event_logical_type_2 = talkData.condition_event_logical_type_2;
		this.condition_result_event_id = talkData.condition_result_event_id;
		this.condition_result_event_value = talkData.condition_result_event_value;
		this.condition_quest_id = talkData.condition_quest_id;
		this.condition_quest_status = talkData.condition_quest_status;
		this.condition_target_quest_id = talkData.condition_target_quest_id;
		this.condition_target_quest_status = talkData.condition_target_quest_status;
		this.condition_time_start = talkData.condition_time_start;
		this.condition_time_end = talkData.condition_time_end;
		this.condition_bond_npc_id = talkData.condition_bond_npc_id;
		this.condition_bond_division = talkData.condition_bond_division;
		this.condition_bond_value_start = talkData.condition_bond_value_start;
		this.condition_bond_value_end = talkData.condition_bond_value_end;
		this.condition_jealousy_npc_id = talkData.condition_jealousy_npc_id;
		this.condition_jealousy_value_start = talkData.condition_jealousy_value_start;
		this.condition_jealousy_value_end = talkData.condition_jealousy_value_end;
		this.condition_item_id = talkData.condition_item_id;
		this.condition_cour = talkData.condition_cour;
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
		writer.Write(important);
		writer.Write(event_id);
		writer.Write(order_npc_id);
		writer.Write((int)repeat_flag);
		writer.Write((int)condition_in_tutorial);
		writeStringWithNull(writer, condition_content_id);
		writer.Write(condition_period_start);
		writer.Write(condition_period_end);
		writer.Write(condition_scenario_id);
		writer.Write(condition_episode_id_now_match_start);
		writer.Write(condition_episode_id_now_match_end);
		writer.Write(condition_episode_id_now_mismatch);
		writer.Write(condition_episode_id_old_match);
		writer.Write(condition_episode_id_old_mismatch);
		writer.Write(condition_phase_start);
		writer.Write(condition_phase_end);
		writer.Write((int)condition_decision_state);
		writer.Write(condition_decision_result_0);
		writer.Write(condition_decision_result_1);
		writer.Write(condition_decision_result_2);
		writer.Write(condition_decision_result_3);
		writer.Write(condition_decision_result_4);
		writer.Write(condition_decision_result_5);
		writer.Write(condition_decision_result_6);
		writer.Write(condition_decision_result_7);
		writer.Write(condition_decision_result_8);
		writer.Write(condition_decision_result_9);
		writer.Write(condition_decision_result_10);
		writer.Write(condition_decision_result_11);
		writer.Write(condition_decision_result_12);
		writer.Write(condition_raid_id);
		writer.Write(condition_raid_group_id);
		writer.Write((int)condition_raid_state);
		writer.Write((int)condition_job_id);
		writer.Write((int)condition_class_id);
		writer.Write(condition_user_level);
		writer.Write(condition_event_id_1);
		writer.Write((int)condition_event_logical_type_1);
		writer.Write((int)condition_event_method);
		writer.Write(condition_event_id_2);
		writer.Write((int)condition_event_logical_type_2);
		writer.Write(condition_result_event_id);
		writer.Write(condition_result_event_value);
		writer.Write(condition_quest_id);
		writer.Write((int)condition_quest_status);
		writer.Write(condition_target_quest_id);
		writer.Write((int)condition_target_quest_status);
		writer.Write(condition_timeslot_id_start);
		writer.Write(condition_timeslot_id_end);
		writer.Write(condition_time_start);
		writer.Write(condition_time_end);
		writer.Write(condition_bond_npc_id);
		writer.Write((int)condition_bond_division);
		writer.Write(condition_bond_value_start);
		writer.Write(condition_bond_value_end);
		writer.Write(condition_jealousy_npc_id);
		writer.Write(condition_jealousy_value_start);
		writer.Write(condition_jealousy_value_end);
		writer.Write(condition_item_id);
		writer.Write((int)condition_cour);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(RequirementCommonData) == baseClassType)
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
		important = reader.ReadInt32();
		event_id = reader.ReadInt64();
		order_npc_id = reader.ReadInt32();
		repeat_flag = (Bool)reader.ReadInt32();
		condition_in_tutorial = (RequirementInTutorial)reader.ReadInt32();
		condition_content_id = readStringWithNull(reader);
		condition_period_start = reader.ReadInt64();
		condition_period_end = reader.ReadInt64();
		condition_scenario_id = reader.ReadInt32();
		condition_episode_id_now_match_start = reader.ReadInt32();
		condition_episode_id_now_match_end = reader.ReadInt32();
		condition_episode_id_now_mismatch = reader.ReadInt32();
		condition_episode_id_old_match = reader.ReadInt32();
		condition_episode_id_old_mismatch = reader.ReadInt32();
		condition_phase_start = reader.ReadInt32();
		condition_phase_end = reader.ReadInt32();
		condition_decision_state = (RequirementDecisionState)reader.ReadInt32();
		condition_decision_result_0 = reader.ReadInt32();
		condition_decision_result_1 = reader.ReadInt32();
		condition_decision_result_2 = reader.ReadInt32();
		condition_decision_result_3 = reader.ReadInt32();
		condition_decision_result_4 = reader.ReadInt32();
		condition_decision_result_5 = reader.ReadInt32();
		condition_decision_result_6 = reader.ReadInt32();
		condition_decision_result_7 = reader.ReadInt32();
		condition_decision_result_8 = reader.ReadInt32();
		condition_decision_result_9 = reader.ReadInt32();
		condition_decision_result_10 = reader.ReadInt32();
		condition_decision_result_11 = reader.ReadInt32();
		condition_decision_result_12 = reader.ReadInt32();
		condition_raid_id = reader.ReadInt32();
		condition_raid_group_id = reader.ReadInt32();
		condition_raid_state = (RequirementRaidState)reader.ReadInt32();
		condition_job_id = (Job)reader.ReadInt32();
		condition_class_id = (SchoolClass)reader.ReadInt32();
		condition_user_level = reader.ReadInt32();
		condition_event_id_1 = reader.ReadInt64();
		condition_event_logical_type_1 = (RequirementEventLogicalType)reader.ReadInt32();
		condition_event_method = (RequirementMethodType)reader.ReadInt32();
		condition_event_id_2 = reader.ReadInt64();
		condition_event_logical_type_2 = (RequirementEventLogicalType)reader.ReadInt32();
		condition_result_event_id = reader.ReadInt64();
		condition_result_event_value = reader.ReadInt32();
		condition_quest_id = reader.ReadInt32();
		condition_quest_status = (RequirementQuestAcceptStatus)reader.ReadInt32();
		condition_target_quest_id = reader.ReadInt32();
		condition_target_quest_status = (RequirementQuestAcceptStatus)reader.ReadInt32();
		condition_timeslot_id_start = reader.ReadInt32();
		condition_timeslot_id_end = reader.ReadInt32();
		condition_time_start = reader.ReadInt32();
		condition_time_end = reader.ReadInt32();
		condition_bond_npc_id = reader.ReadInt32();
		condition_bond_division = (NpcBondDivision)reader.ReadInt32();
		condition_bond_value_start = reader.ReadInt32();
		condition_bond_value_end = reader.ReadInt32();
		condition_jealousy_npc_id = reader.ReadInt32();
		condition_jealousy_value_start = reader.ReadInt32();
		condition_jealousy_value_end = reader.ReadInt32();
		condition_item_id = reader.ReadInt32();
		condition_cour = (RequirementConditionCour)reader.ReadInt32();
	}

	/// <summary>値が指定されているか (DISABLE と 0 は未指定)</summary>
	protected static bool IsSet(long value)
	{
		return value != GlobalDefinition.DISABLE && value != 0;
	}

	public override void AfterSetup()
	{
		base.AfterSetup();
	}

	/// <summary>
	/// important (指定されていれば) が種類ごとの範囲にあるか (min == max == 0 なら範囲なし). id ではない: 会話イベントから
	/// 作る通常イベントの条件は id が 1 から振られ (RequirementTalkEventDatabase), important は会話イベントのもの
	/// </summary>
	protected void CheckBase(int min, int max)
	{
		if (string.IsNullOrEmpty(name))
		{
			throw new Exception("nameは必須. id=" + id);
		}
		if ((min != 0 || max != 0) && IsSet(important) && (important < min || max < important))
		{
			throw new Exception("importantは " + min + "～" + max + " の範囲. important=" + important + " id=" + id + " name=[" + name + "]");
		}
	}

	/// <summary>
	/// 条件の組み合わせのチェック
	/// </summary>
	/// <param name="isQuestRequired">クエストの条件が必須か</param>
	/// <param name="isTimeslotEnabled">時間帯の条件を指定できるか</param>
	protected void CheckCondition(bool isQuestRequired, bool isTimeslotEnabled)
	{
		if (isQuestRequired && IsSet(condition_quest_id) == false && IsSet(condition_target_quest_id) == false)
		{
			throw new Exception("クエストの条件は必須. id=" + id + " name=[" + name + "]");
		}
		if (isTimeslotEnabled == false && (IsSet(condition_timeslot_id_start) || IsSet(condition_timeslot_id_end)))
		{
			throw new Exception("時間帯の条件は指定できません. id=" + id + " name=[" + name + "]");
		}
		if (IsSet(condition_period_start) && IsSet(condition_period_end) && condition_period_end < condition_period_start)
		{
			throw new Exception("condition_period_end が condition_period_start より前. id=" + id + " name=[" + name + "]");
		}
		if (IsSet(condition_bond_value_start) && IsSet(condition_bond_value_end) && condition_bond_value_end < condition_bond_value_start)
		{
			throw new Exception("condition_bond_value_end が condition_bond_value_start より小さい. id=" + id + " name=[" + name + "]");
		}
		CheckContentId(false, condition_content_id, "condition_content_id", id, name);
	}

	/// <summary>
	/// 起こすイベントのチェック
	/// </summary>
	/// <param name="isEventRequired">イベントが必須か</param>
	/// <param name="isOrderNpcEnabled">依頼 NPC を指定できるか</param>
	protected void CheckEvent(bool isEventRequired, bool isOrderNpcEnabled)
	{
		if (isEventRequired && IsSet(event_id) == false)
		{
			throw new Exception("event_idは必須. id=" + id + " name=[" + name + "]");
		}
		if (isOrderNpcEnabled == false && IsSet(order_npc_id))
		{
			throw new Exception("order_npc_idは指定できません. id=" + id + " name=[" + name + "]");
		}
	}

	/// <summary>
	/// 条件を満たしているか (判定できない条件は満たしているとする)
	/// </summary>
	internal virtual bool IsConditionValid()
	{
		DateTime now = GameManager.ServerTime;
		if (IsSet(condition_period_start) && now < Utility.UnixTimeToDateTime(condition_period_start))
		{
			return false;
		}
		if (IsSet(condition_period_end) && Utility.UnixTimeToDateTime(condition_period_end) <= now)
		{
			return false;
		}
		if (IsSet(condition_user_level) && GameManager.UserData.ReferenceValue.level < condition_user_level)
		{
			return false;
		}
		if (IsSet(condition_quest_id) && IsQuestStatusValid(condition_quest_id, condition_quest_status) == false)
		{
			return false;
		}
		if (IsSet(condition_target_quest_id) && IsQuestStatusValid(condition_target_quest_id, condition_target_quest_status) == false)
		{
			return false;
		}
		// 時間帯: イベント判定の時間帯 (QuestManager.EventTimeSlot) の id が start～end
		TimeSlotData timeSlot = QuestManager.EventTimeSlot;
		if (timeSlot != null && ((IsSet(condition_timeslot_id_start) && timeSlot.id < condition_timeslot_id_start)
			|| (IsSet(condition_timeslot_id_end) && condition_timeslot_id_end < timeSlot.id)))
		{
			return false;
		}
		// 前のイベント (会話イベントの連なりでは一つ前のイベント): 済んでいる (Non も) / 済んでいない; 二つなら And / Or
		if (IsSet(condition_event_id_1))
		{
			bool first = IsEventStatusValid(condition_event_id_1, condition_event_logical_type_1);
			if (IsSet(condition_event_id_2) == false)
			{
				return first;
			}
			bool second = IsEventStatusValid(condition_event_id_2, condition_event_logical_type_2);
			return condition_event_method == RequirementMethodType.Or ? (first || second) : (first && second);
		}
		return true;
	}

	private static bool IsEventStatusValid(long eventId, RequirementEventLogicalType type)
	{
		bool cleared = GameManager.EventStatuses.GetListItemAtType(eventId).IsCleared;
		return type == RequirementEventLogicalType.NotClear ? cleared == false : cleared;
	}

	private static bool IsQuestStatusValid(int questId, RequirementQuestAcceptStatus status)
	{
		QuestStatusData statusData = GameManager.QuestStatuses.GetListItemAtType(questId);
		QuestAcceptStatus now = statusData == null ? QuestAcceptStatus.NotAccept : statusData.client_accept_status;
		switch (status)
		{
		case RequirementQuestAcceptStatus.NotAccept:
			return now == QuestAcceptStatus.NotAccept;
		case RequirementQuestAcceptStatus.Accepted:
			return now == QuestAcceptStatus.Accepted;
		case RequirementQuestAcceptStatus.Met:
			return now == QuestAcceptStatus.Met;
		case RequirementQuestAcceptStatus.AlreadyCleared:
			return statusData != null && statusData.cleared_count > 0;
		case RequirementQuestAcceptStatus.NotClear:
			return statusData == null || statusData.cleared_count == 0;
		}
		return true;
	}

	/// <summary>
	/// コンテンツ id のチェック (指定されていれば正の値)
	/// </summary>
	internal static void CheckContentId(bool isRequired, int contentId, string fieldName, int id, string name)
	{
		if (isRequired && IsSet(contentId) == false)
		{
			throw new Exception(fieldName + "は必須. id=" + id + " name=[" + name + "]");
		}
		if (IsSet(contentId) && contentId < 0)
		{
			throw new Exception(fieldName + "が不正. " + fieldName + "=" + contentId + " id=" + id + " name=[" + name + "]");
		}
	}

	/// <summary>
	/// コンテンツ ID (コンテンツのクラス名) のチェック
	/// </summary>
	internal static void CheckContentId(bool isRequired, string contentId, string fieldName, long id, string name)
	{
		if (isRequired && string.IsNullOrEmpty(contentId))
		{
			throw new Exception(fieldName + "は必須. id=" + id + " name=[" + name + "]");
		}
	}

	/// <summary>
	/// エピソード条件のチェック (今のエピソードの範囲は start &lt;= end)
	/// </summary>
	internal static void CheckConditionEpisodeId(int nowMatchStart, int nowMatchEnd, int nowMismatch, int oldMatch, int oldMismatch,
		string nowMatchStartName, string nowMatchEndName, string nowMismatchName, string oldMatchName, string oldMismatchName,
		int id, string name)
	{
		if (IsSet(nowMatchStart) != IsSet(nowMatchEnd))
		{
			throw new Exception(nowMatchStartName + " と " + nowMatchEndName + " は両方指定. id=" + id + " name=[" + name + "]");
		}
		if (IsSet(nowMatchStart) && nowMatchEnd < nowMatchStart)
		{
			throw new Exception(nowMatchEndName + " が " + nowMatchStartName + " より小さい. id=" + id + " name=[" + name + "]");
		}
		if (IsSet(oldMatch) && IsSet(oldMismatch) && oldMatch == oldMismatch)
		{
			throw new Exception(oldMatchName + " と " + oldMismatchName + " が同じ. id=" + id + " name=[" + name + "]");
		}
		if (IsSet(nowMismatch) && IsSet(nowMatchStart) && nowMatchStart <= nowMismatch && nowMismatch <= nowMatchEnd)
		{
			throw new Exception(nowMismatchName + " が今のエピソードの範囲にある. id=" + id + " name=[" + name + "]");
		}
	}

	/// <summary>
	/// レイドの状態が条件に合うか
	/// </summary>
	internal static bool IsConditionRaidStateValid(RequirementRaidState conditionRaidState, int raidId, RaidState raidState, long raidEnemyHp, RaidResult raidResult)
	{
		switch (conditionRaidState)
		{
		case RequirementRaidState.Non:
			return true;
		case RequirementRaidState.OutsidePeriod:
			return raidState == RaidState.OutsidePeriod;
		case RequirementRaidState.NoticeBegins:
			return raidState == RaidState.NoticeBegins;
		case RequirementRaidState.BeforeStart:
			return raidState == RaidState.BeforeStart;
		case RequirementRaidState.BeforeCombat:
			return raidState == RaidState.NoticeBegins || raidState == RaidState.BeforeStart;
		case RequirementRaidState.DuringCombat:
			return raidState == RaidState.DuringPeriod && raidEnemyHp > 0;
		case RequirementRaidState.AfterCombat:
			return raidState == RaidState.PeriodEnd || (raidState == RaidState.DuringPeriod && raidEnemyHp <= 0);
		case RequirementRaidState.BeforeCombatOrDuringCombat:
			return IsConditionRaidStateValid(RequirementRaidState.BeforeCombat, raidId, raidState, raidEnemyHp, raidResult)
				|| IsConditionRaidStateValid(RequirementRaidState.DuringCombat, raidId, raidState, raidEnemyHp, raidResult);
		case RequirementRaidState.AfterCombatOrDuringCombat:
			return IsConditionRaidStateValid(RequirementRaidState.AfterCombat, raidId, raidState, raidEnemyHp, raidResult)
				|| IsConditionRaidStateValid(RequirementRaidState.DuringCombat, raidId, raidState, raidEnemyHp, raidResult);
		case RequirementRaidState.Failed:
			return raidState == RaidState.PeriodEnd && raidResult == RaidResult.NoResults;
		case RequirementRaidState.Success:
			return raidResult != RaidResult.NoResults && raidResult != 0;
		case RequirementRaidState.UsuallySuccess:
			return raidResult == RaidResult.UsuallySuccess;
		case RequirementRaidState.EarlySuccess1:
			return raidResult == RaidResult.EarlySuccess1;
		case RequirementRaidState.EarlySuccess2:
			return raidResult == RaidResult.EarlySuccess2;
		case RequirementRaidState.EarlySuccess3:
			return raidResult == RaidResult.EarlySuccess3;
		}
		return false;
	}

	/// <summary>
	/// (デバッグ) サーバーのレイドの状態を上書きする: 設定が無いので何もしない
	/// </summary>
	internal static void ReflectDebugRaidSetting(ref int raidId, ref RaidState raidState, ref long raidEnemyHp, ref RaidResult raidResult)
	{
	}

	/// <summary>
	/// (デバッグ) サーバーの投票の状態を上書きする: 設定が無いので何もしない
	/// </summary>
	internal static void ReflectDebugDecisionStateSetting(ref DecisionState decisionState)
	{
	}

}
