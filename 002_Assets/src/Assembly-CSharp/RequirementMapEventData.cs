/*
 * Defines the requirement row for an event that fires on a map transition, made of the shared
 * requirement data only, with no NPC fields. Rows come from a binary stream or from a list of text
 * columns. AfterSetup runs the base checks and refuses a repeat flag. The binary methods only pass
 * through to the base chain, because this class declares no fields.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Miscellaneous;

[System.Serializable]
sealed class RequirementMapEventData : RequirementCommonData
{
	/// <summary>
	/// Fixes the category to MapEvent; the fields keep their defaults until a Deserialize overload
	/// fills them.
	/// </summary>
	internal RequirementMapEventData()
		: base(RequirementCategory.MapEvent)
	{
	}

	// デシリアライズはこちら側で明示的に行う
#pragma warning disable 612
	RequirementMapEventData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		: base(RequirementCategory.MapEvent)
	{
		// Runtime serialization of this [Serializable] type enters here. The category is set first
		// and the rest is left to SerializeUtility.Constructor.
		SerializeUtility.Constructor(this, info, context);
	}
#pragma warning restore 612

	public override void AfterSetup()
	{
		// base.AfterSetup runs before the checks, and each check throws on failure, so a bad row
		// stops setup at the first broken rule. Here CheckBase gets 0, 0 and CheckEvent a false
		// second argument, where RequirementFunctionNpcData passes 9000, 9999 and a test on
		// npc_id.
		base.AfterSetup();
		// 基本部
		this.CheckBase(0, 0);
		// 発生条件
		this.CheckCondition(false, false);
		// イベントデータ
		this.CheckEvent(true, false);
		// リピート可否はfalse.
		if (this.repeat_flag == Bool.True)
		{
			// Only Bool.True is refused; any other value of repeat_flag passes.
			throw new System.Exception("マップ遷移時イベントにはrepeat_flagを指定できません. id=" + this.id + " name=[" + this.name + "]");
		}
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Without declared fields this only forwards to the base chain, and when isDeclaredOnly is
		// set nothing is written at all.
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
	}

	/// <summary>
	/// Clears baseClassType only when it names exactly this class; null or another type passes
	/// through unchanged.
	/// </summary>
	static void checkBaseClassType(ref System.Type baseClassType)
	{
		if (baseClassType != null)
		{
			if (typeof(RequirementMapEventData) == baseClassType)
			{
				baseClassType = null;
			}
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Mirrors Serialize, and when isDeclaredOnly is set it reads nothing.
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
	}

	/// <summary>
	/// Reads one text row by fixed column positions: columns 1 to 62 map in field order, and column
	/// 0 is not read. For example, event_id is column 4 and condition_cour is column 62, each 6
	/// lower than in RequirementFunctionNpcData, whose NPC columns occupy 4 to 9.
	/// </summary>
	internal override void Deserialize(List<string> columns)
	{
		// tempInt is reused for every enum column, and each cast happens on the same line right
		// after its tryParse, before the next column overwrites it.
		int tempInt = 0;
		// -------------------- RequirementCommonData --------------------
		tryParse(columns, ref id, "id", 1, null);
		tryParse(columns, ref name, "name", 2, null);
		tryParse(columns, ref important, "important", 3, null);
		tryParse(columns, ref event_id, "event_id", 4, null);
		tryParse(columns, ref order_npc_id, "order_npc_id", 5, null);
		// Enum columns are cast exactly as parsed, with no range check here.
		tryParse(columns, ref tempInt, "tempInt32", 6, null); repeat_flag = (Bool)tempInt;
		tryParse(columns, ref tempInt, "tempInt32", 7, null); condition_in_tutorial = (RequirementInTutorial)tempInt;
		tryParse(columns, ref condition_content_id, "condition_content_id", 8, null);
		tryParse(columns, ref condition_period_start, "condition_period_start", 9, null);
		tryParse(columns, ref condition_period_end, "condition_period_end", 10, null);
		tryParse(columns, ref condition_scenario_id, "condition_scenario_id", 11, null);
		tryParse(columns, ref condition_episode_id_now_match_start, "condition_episode_id_now_match_start", 12, null);
		tryParse(columns, ref condition_episode_id_now_match_end, "condition_episode_id_now_match_end", 13, null);
		tryParse(columns, ref condition_episode_id_now_mismatch, "condition_episode_id_now_mismatch", 14, null);
		tryParse(columns, ref condition_episode_id_old_match, "condition_episode_id_old_match", 15, null);
		tryParse(columns, ref condition_episode_id_old_mismatch, "condition_episode_id_old_mismatch", 16, null);
		tryParse(columns, ref condition_phase_start, "condition_phase_start", 17, null);
		tryParse(columns, ref condition_phase_end, "condition_phase_end", 18, null);
		tryParse(columns, ref tempInt, "tempInt32", 19, null); condition_decision_state = (RequirementDecisionState)tempInt;
		// condition_decision_result_0 to _12 take thirteen consecutive columns, 20 to 32.
		tryParse(columns, ref condition_decision_result_0, "condition_decision_result_0", 20, null);
		tryParse(columns, ref condition_decision_result_1, "condition_decision_result_1", 21, null);
		tryParse(columns, ref condition_decision_result_2, "condition_decision_result_2", 22, null);
		tryParse(columns, ref condition_decision_result_3, "condition_decision_result_3", 23, null);
		tryParse(columns, ref condition_decision_result_4, "condition_decision_result_4", 24, null);
		tryParse(columns, ref condition_decision_result_5, "condition_decision_result_5", 25, null);
		tryParse(columns, ref condition_decision_result_6, "condition_decision_result_6", 26, null);
		tryParse(columns, ref condition_decision_result_7, "condition_decision_result_7", 27, null);
		tryParse(columns, ref condition_decision_result_8, "condition_decision_result_8", 28, null);
		tryParse(columns, ref condition_decision_result_9, "condition_decision_result_9", 29, null);
		tryParse(columns, ref condition_decision_result_10, "condition_decision_result_10", 30, null);
		tryParse(columns, ref condition_decision_result_11, "condition_decision_result_11", 31, null);
		tryParse(columns, ref condition_decision_result_12, "condition_decision_result_12", 32, null);
		tryParse(columns, ref condition_raid_id, "condition_raid_id", 33, null);
		tryParse(columns, ref condition_raid_group_id, "condition_raid_group_id", 34, null);
		tryParse(columns, ref tempInt, "tempInt32", 35, null); condition_raid_state = (RequirementRaidState)tempInt;
		tryParse(columns, ref tempInt, "tempInt32", 36, null); condition_job_id = (Job)tempInt;
		tryParse(columns, ref tempInt, "tempInt32", 37, null); condition_class_id = (SchoolClass)tempInt;
		tryParse(columns, ref condition_user_level, "condition_user_level", 38, null);
		tryParse(columns, ref condition_event_id_1, "condition_event_id_1", 39, null);
		tryParse(columns, ref tempInt, "tempInt32", 40, null); condition_event_logical_type_1 = (RequirementEventLogicalType)tempInt;
		tryParse(columns, ref tempInt, "tempInt32", 41, null); condition_event_method = (RequirementMethodType)tempInt;
		tryParse(columns, ref condition_event_id_2, "condition_event_id_2", 42, null);
		tryParse(columns, ref tempInt, "tempInt32", 43, null); condition_event_logical_type_2 = (RequirementEventLogicalType)tempInt;
		tryParse(columns, ref condition_result_event_id, "condition_result_event_id", 44, null);
		tryParse(columns, ref condition_result_event_value, "condition_result_event_value", 45, null);
		tryParse(columns, ref condition_quest_id, "condition_quest_id", 46, null);
		tryParse(columns, ref tempInt, "tempInt32", 47, null); condition_quest_status = (RequirementQuestAcceptStatus)tempInt;
		tryParse(columns, ref condition_target_quest_id, "condition_target_quest_id", 48, null);
		tryParse(columns, ref tempInt, "tempInt32", 49, null); condition_target_quest_status = (RequirementQuestAcceptStatus)tempInt;
		tryParse(columns, ref condition_timeslot_id_start, "condition_timeslot_id_start", 50, null);
		tryParse(columns, ref condition_timeslot_id_end, "condition_timeslot_id_end", 51, null);
		tryParse(columns, ref condition_time_start, "condition_time_start", 52, null);
		tryParse(columns, ref condition_time_end, "condition_time_end", 53, null);
		tryParse(columns, ref condition_bond_npc_id, "condition_bond_npc_id", 54, null);
		tryParse(columns, ref tempInt, "tempInt32", 55, null); condition_bond_division = (NpcBondDivision)tempInt;
		tryParse(columns, ref condition_bond_value_start, "condition_bond_value_start", 56, null);
		tryParse(columns, ref condition_bond_value_end, "condition_bond_value_end", 57, null);
		tryParse(columns, ref condition_jealousy_npc_id, "condition_jealousy_npc_id", 58, null);
		tryParse(columns, ref condition_jealousy_value_start, "condition_jealousy_value_start", 59, null);
		tryParse(columns, ref condition_jealousy_value_end, "condition_jealousy_value_end", 60, null);
		tryParse(columns, ref condition_item_id, "condition_item_id", 61, null);
		tryParse(columns, ref tempInt, "tempInt32", 62, null); condition_cour = (RequirementConditionCour)tempInt;
	}
}
