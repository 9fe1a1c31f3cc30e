/*
 * Defines the start-condition record for the attend event category and the table that loads those
 * records. Both constructors fix the record's category to AttendEvent. After setup, the record
 * rejects any condition_content_id other than QuestDefinition.AttendEventContentId. Its condition
 * can only be met while QuestManager.IsGoToSchoolEvent is true; when it is, the base check
 * decides. Binary reading and writing add nothing beyond the base class, and a second Deserialize
 * overload fills the fields from a row of spreadsheet columns.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 開始条件データ:登校イベント.
/// </summary>
[Serializable]
internal sealed class RequirementAttendEventData : RequirementCommonData
{
	/// <summary>
	/// Used by the database's Create before the record is filled from the binary reader.
	/// </summary>
	internal RequirementAttendEventData() : base(RequirementCategory.AttendEvent)
	{}
	/// <summary>
	/// Serialization constructor: the category is set to AttendEvent first, then
	/// SerializeUtility.Constructor fills the fields from info.
	/// </summary>
	private RequirementAttendEventData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(RequirementCategory.AttendEvent)
	{
		// シリアライズ.
		SerializeUtility.Constructor(this, info, context);
	}

	// 設定後の初期化.
	public override void AfterSetup()
	{
		// 基底のチェック.
		base.AfterSetup();

		// 基底のチェック.
		CheckBase(0, 0);
		// 条件開始時のチェック.
		CheckCondition(false, false);
		// 任意イベントのチェック.
		CheckEvent(true, false);

		// 条件コンテンツは登校イベントでなければいけません.
		if(this.condition_content_id != QuestDefinition.AttendEventContentId)
		{
			// エラー.
			throw new Exception("登校イベントのcondition_content_idには "+QuestDefinition.AttendEventContentId+" しか指定できません. id="+this.id+" name=["+this.name+"]");
		}
	}

	// 条件を満たしているか？（そのチェック機能のない条件では true)
	internal override bool IsConditionValid()
	{
		// 現在登校イベントでなければ、trueは返せない.
		if(QuestManager.IsGoToSchoolEvent == false)
		{
			// Outside the go-to-school event the answer is false, whatever the other conditions
			// hold, so the base check never runs there.
			return false;
		}

		// 登校イベントであれば基本判定を実施.
		return base.IsConditionValid();
	}

	/// <summary>
	/// Writes exactly what the base class writes, because this class declares no members of its
	/// own.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Must run first so that passing this class's own type is treated the same as passing
		// null.
		checkBaseClassType(ref baseClassType);
		// When only this level's declared members are requested, nothing is written, since there
		// are none.
		if (isDeclaredOnly == true)
		{
			return;
		}
		// The base class writes the shared requirement fields and receives the normalized
		// baseClassType.
		base.Serialize(writer, isDeclaredOnly, baseClassType);
		
		// 何か派生クラスにしか無いメンバを出力.
		if (baseClassType != null)
		{
			// Both branches end here with nothing written, so a non-null baseClassType changes
			// nothing at this level.
			return;
		}
	}

	/// <summary>
	/// クラスの途中に空きができた時のに元バージョンのサーバーデータの解釈用
	/// </summary>
	private static void checkBaseClassType(ref Type baseClassType)
	{
		// Example: typeof(RequirementAttendEventData) becomes null, while null or any other type
		// is left unchanged.
		if (baseClassType != null && typeof(RequirementAttendEventData) == baseClassType)
		{
			baseClassType = null;
		}
	}
	
	/// <summary>
	/// Mirrors Serialize step for step, so the reads stay in the same order as the writes.
	/// </summary>
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (isDeclaredOnly == true)
		{
			return;
		}
		// The base class reads the shared requirement fields from the stream.
		base.Deserialize(reader, isDeclaredOnly, baseClassType);
		
		// 何か派生クラスにしか無いメンバを読み込み.
		if (baseClassType != null)
		{
			return;
		}
	}
	
	/// <summary>
	/// Each field comes from a fixed column index, from id at 1 through condition_cour at 62;
	/// column 0 is never read.
	/// </summary>
	internal override void Deserialize(List<string> columns)
	{
		// One scratch integer is shared by every enum or Bool column. Each of those columns is
		// parsed as an int and then cast.
		int tempInt32 = 0;//XlsInt32 <-- tryParseInt32
        tryParse(columns, ref this.id, "id", 1);
        tryParse(columns, ref this.name, "name", 2);
        tryParse(columns, ref this.important, "important", 3);
        tryParse(columns, ref this.event_id, "event_id", 4);
        tryParse(columns, ref this.order_npc_id, "order_npc_id", 5);
        // Because tempInt32 is reused, each cast must follow its own parse directly. For these
        // columns the label "tempInt32" is passed instead of the field name.
        tryParse(columns, ref tempInt32, "tempInt32", 6);
        // Example: if column 6 parses to 1, repeat_flag becomes (Bool)1.
        this.repeat_flag = (Bool)tempInt32;
        tryParse(columns, ref tempInt32, "tempInt32", 7);
        // The tutorial condition is parsed from column 7 as an int and cast to
        // RequirementInTutorial.
        this.condition_in_tutorial = (RequirementInTutorial)tempInt32;
        // This column must hold QuestDefinition.AttendEventContentId, or AfterSetup throws with
        // the record's id and name.
        tryParse(columns, ref this.condition_content_id, "condition_content_id", 8);
        tryParse(columns, ref this.condition_period_start, "condition_period_start", 9);
        tryParse(columns, ref this.condition_period_end, "condition_period_end", 10);
        tryParse(columns, ref this.condition_scenario_id, "condition_scenario_id", 11);
        tryParse(columns, ref this.condition_episode_id_now_match_start, "condition_episode_id_now_match_start", 12);
        tryParse(columns, ref this.condition_episode_id_now_match_end, "condition_episode_id_now_match_end", 13);
        tryParse(columns, ref this.condition_episode_id_now_mismatch, "condition_episode_id_now_mismatch", 14);
        tryParse(columns, ref this.condition_episode_id_old_match, "condition_episode_id_old_match", 15);
        tryParse(columns, ref this.condition_episode_id_old_mismatch, "condition_episode_id_old_mismatch", 16);
        tryParse(columns, ref this.condition_phase_start, "condition_phase_start", 17);
        tryParse(columns, ref this.condition_phase_end, "condition_phase_end", 18);
        tryParse(columns, ref tempInt32, "tempInt32", 19);
        // Column 19 gives the decision state; the thirteen result values that follow occupy
        // columns 20 through 32.
        this.condition_decision_state = (RequirementDecisionState)tempInt32;
        tryParse(columns, ref this.condition_decision_result_0, "condition_decision_result_0", 20);
        tryParse(columns, ref this.condition_decision_result_1, "condition_decision_result_1", 21);
        tryParse(columns, ref this.condition_decision_result_2, "condition_decision_result_2", 22);
        tryParse(columns, ref this.condition_decision_result_3, "condition_decision_result_3", 23);
        tryParse(columns, ref this.condition_decision_result_4, "condition_decision_result_4", 24);
        tryParse(columns, ref this.condition_decision_result_5, "condition_decision_result_5", 25);
        tryParse(columns, ref this.condition_decision_result_6, "condition_decision_result_6", 26);
        tryParse(columns, ref this.condition_decision_result_7, "condition_decision_result_7", 27);
        tryParse(columns, ref this.condition_decision_result_8, "condition_decision_result_8", 28);
        tryParse(columns, ref this.condition_decision_result_9, "condition_decision_result_9", 29);
        tryParse(columns, ref this.condition_decision_result_10, "condition_decision_result_10", 30);
        tryParse(columns, ref this.condition_decision_result_11, "condition_decision_result_11", 31);
        tryParse(columns, ref this.condition_decision_result_12, "condition_decision_result_12", 32);
        tryParse(columns, ref this.condition_raid_id, "condition_raid_id", 33);
        tryParse(columns, ref this.condition_raid_group_id, "condition_raid_group_id", 34);
        tryParse(columns, ref tempInt32, "tempInt32", 35);
        // Columns 33 to 35 cover the raid id, the raid group and the raid state cast to
        // RequirementRaidState.
        this.condition_raid_state = (RequirementRaidState)tempInt32;
        tryParse(columns, ref tempInt32, "tempInt32", 36);
        // Columns 36 and 37 are cast to Job and SchoolClass in that order.
        this.condition_job_id = (Job)tempInt32;
        tryParse(columns, ref tempInt32, "tempInt32", 37);
        this.condition_class_id = (SchoolClass)tempInt32;
        tryParse(columns, ref this.condition_user_level, "condition_user_level", 38);
        tryParse(columns, ref this.condition_event_id_1, "condition_event_id_1", 39);
        tryParse(columns, ref tempInt32, "tempInt32", 40);
        // The two event ids, at columns 39 and 42, each have a logical type, and column 41 holds
        // the method that relates them.
        this.condition_event_logical_type_1 = (RequirementEventLogicalType)tempInt32;
        tryParse(columns, ref tempInt32, "tempInt32", 41);
        this.condition_event_method = (RequirementMethodType)tempInt32;
        tryParse(columns, ref this.condition_event_id_2, "condition_event_id_2", 42);
        tryParse(columns, ref tempInt32, "tempInt32", 43);
        this.condition_event_logical_type_2 = (RequirementEventLogicalType)tempInt32;
        tryParse(columns, ref this.condition_result_event_id, "condition_result_event_id", 44);
        tryParse(columns, ref this.condition_result_event_value, "condition_result_event_value", 45);
        tryParse(columns, ref this.condition_quest_id, "condition_quest_id", 46);
        tryParse(columns, ref tempInt32, "tempInt32", 47);
        this.condition_quest_status = (RequirementQuestAcceptStatus)tempInt32;
        tryParse(columns, ref this.condition_target_quest_id, "condition_target_quest_id", 48);
        tryParse(columns, ref tempInt32, "tempInt32", 49);
        // The quest status and the target quest status both use RequirementQuestAcceptStatus.
        this.condition_target_quest_status = (RequirementQuestAcceptStatus)tempInt32;
        tryParse(columns, ref this.condition_timeslot_id_start, "condition_timeslot_id_start", 50);
        tryParse(columns, ref this.condition_timeslot_id_end, "condition_timeslot_id_end", 51);
        tryParse(columns, ref this.condition_time_start, "condition_time_start", 52);
        tryParse(columns, ref this.condition_time_end, "condition_time_end", 53);
        tryParse(columns, ref this.condition_bond_npc_id, "condition_bond_npc_id", 54);
        tryParse(columns, ref tempInt32, "tempInt32", 55);
        // The bond columns run from 54 to 57: the NPC id, its division cast to NpcBondDivision,
        // then the start and end values.
        this.condition_bond_division = (NpcBondDivision)tempInt32;
        tryParse(columns, ref this.condition_bond_value_start, "condition_bond_value_start", 56);
        tryParse(columns, ref this.condition_bond_value_end, "condition_bond_value_end", 57);
        tryParse(columns, ref this.condition_jealousy_npc_id, "condition_jealousy_npc_id", 58);
        tryParse(columns, ref this.condition_jealousy_value_start, "condition_jealousy_value_start", 59);
        tryParse(columns, ref this.condition_jealousy_value_end, "condition_jealousy_value_end", 60);
        tryParse(columns, ref this.condition_item_id, "condition_item_id", 61);
        tryParse(columns, ref tempInt32, "tempInt32", 62);
        // Column 62 is the last column read.
        this.condition_cour = (RequirementConditionCour)tempInt32;
    }
}

/// <summary>
/// 開始条件テーブル:登校イベント.
/// </summary>
internal sealed class RequirementAttendEventDatabase : Database<RequirementAttendEventDatabase, RequirementAttendEventData>
{
	/// <summary>
	/// Binds the table to "requirement_attend_events".
	/// </summary>
	internal RequirementAttendEventDatabase() : base("requirement_attend_events", 1)
	{}

	// データ生成.
	internal override DatabaseData Create(BinaryReader reader)
	{
		RequirementAttendEventData data = new RequirementAttendEventData();
		// The fields are filled in the order the binary Deserialize reads them.
		data.Deserialize(reader);
		return data;
	}
}
