/*
 * Defines the requirement row for an NPC with a function and adds no fields beyond the shared NPC
 * and requirement data. Rows come either from a binary stream, through Deserialize(BinaryReader),
 * or from a list of text columns, through Deserialize(List<string>). AfterSetup then runs the
 * inherited checks in a fixed order and throws on the first failure. Both CheckPopupNpc and
 * CheckFunctionNpc are called with true, so every row needs an npc_id and a function_id.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Miscellaneous;

[System.Serializable]
sealed class RequirementFunctionNpcData : RequirementCommonNpcData
{
	/// <summary>
	/// Fixes the category to FunctionNpc; the fields keep their defaults until a Deserialize
	/// overload fills them.
	/// </summary>
	internal RequirementFunctionNpcData()
		: base(RequirementCategory.FunctionNpc)
	{
	}

#pragma warning disable 612
	/// <summary>
	/// Constructor used by runtime serialization of this [Serializable] type. It sets the same
	/// category and hands the rest to SerializeUtility.Constructor, with warning 612 (use of an
	/// obsolete member) silenced around it.
	/// </summary>
	RequirementFunctionNpcData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		: base(RequirementCategory.FunctionNpc)
	{
		SerializeUtility.Constructor(this, info, context);
	}
#pragma warning restore 612

	public override void AfterSetup()
	{
		base.AfterSetup();
		// The checks run after base.AfterSetup and in this order, and the first one to throw stops
		// the rest. The range passed to CheckBase differs from the 0, 0 that
		// RequirementMapEventData passes.
		this.CheckBase(9000, 9999);
		this.CheckCondition(false, true);
		// The second argument depends on whether npc_id is set. It is read before
		// CheckPopupNpc(true) has confirmed that npc_id is present.
		this.CheckEvent(true, this.npc_id != GlobalDefinition.DISABLE);
		this.CheckPopupNpc(true);
		this.CheckFunctionNpc(true);
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Only delegates. This class declares no fields, so the early return has nothing after it
		// to skip.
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
	/// Clears baseClassType when it names this class, so a caller that asks to stop at
	/// RequirementFunctionNpcData still gets the full base chain.
	/// </summary>
	static void checkBaseClassType(ref System.Type baseClassType)
	{
		if (baseClassType != null)
		{
			if (typeof(RequirementFunctionNpcData) == baseClassType)
			{
				baseClassType = null;
			}
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Same as Serialize: only the base chain reads anything from the stream.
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
	/// Reads one text row by fixed column positions, which differ from the field order. function_id
	/// comes from column 4, quest_group_id from 5, and npc_id to popup_icon_id from 6 to 9. The
	/// common id, name and important come from 1 to 3, and the rest from 10 to 68. Column 0 is not
	/// read.
	/// </summary>
	internal override void Deserialize(List<string> columns)
	{
		// tempInt is shared by every enum column. Each cast follows its own tryParse on the same
		// line, so the value is used before the next column overwrites it.
		int tempInt = 0;
		// -------------------- RequirementCommonNpcData --------------------
		tryParse(columns, ref npc_id, "npc_id", 6, null);
		tryParse(columns, ref npc_motion_id, "npc_motion_id", 7, null);
		tryParse(columns, ref popup_point_id, "popup_point_id", 8, null);
		tryParse(columns, ref tempInt, "tempInt32", 9, null); popup_icon_id = (NpcPopupIcon)tempInt;
		tryParse(columns, ref tempInt, "tempInt32", 4, null); function_id = (NpcFunctionType)tempInt;
		tryParse(columns, ref quest_group_id, "quest_group_id", 5, null);
		// ------------------------------
		tryParse(columns, ref id, "id", 1, null);
		tryParse(columns, ref name, "name", 2, null);
		tryParse(columns, ref important, "important", 3, null);
		tryParse(columns, ref event_id, "event_id", 10, null);
		tryParse(columns, ref order_npc_id, "order_npc_id", 11, null);
		tryParse(columns, ref tempInt, "tempInt32", 12, null); repeat_flag = (Bool)tempInt;
		tryParse(columns, ref tempInt, "tempInt32", 13, null); condition_in_tutorial = (RequirementInTutorial)tempInt;
		tryParse(columns, ref condition_content_id, "condition_content_id", 14, null);
		tryParse(columns, ref condition_period_start, "condition_period_start", 15, null);
		tryParse(columns, ref condition_period_end, "condition_period_end", 16, null);
		tryParse(columns, ref condition_scenario_id, "condition_scenario_id", 17, null);
		tryParse(columns, ref condition_episode_id_now_match_start, "condition_episode_id_now_match_start", 18, null);
		tryParse(columns, ref condition_episode_id_now_match_end, "condition_episode_id_now_match_end", 19, null);
		tryParse(columns, ref condition_episode_id_now_mismatch, "condition_episode_id_now_mismatch", 20, null);
		tryParse(columns, ref condition_episode_id_old_match, "condition_episode_id_old_match", 21, null);
		tryParse(columns, ref condition_episode_id_old_mismatch, "condition_episode_id_old_mismatch", 22, null);
		tryParse(columns, ref condition_phase_start, "condition_phase_start", 23, null);
		tryParse(columns, ref condition_phase_end, "condition_phase_end", 24, null);
		tryParse(columns, ref tempInt, "tempInt32", 25, null); condition_decision_state = (RequirementDecisionState)tempInt;
		// condition_decision_result_0 to _12 take thirteen consecutive columns, 26 to 38.
		tryParse(columns, ref condition_decision_result_0, "condition_decision_result_0", 26, null);
		tryParse(columns, ref condition_decision_result_1, "condition_decision_result_1", 27, null);
		tryParse(columns, ref condition_decision_result_2, "condition_decision_result_2", 28, null);
		tryParse(columns, ref condition_decision_result_3, "condition_decision_result_3", 29, null);
		tryParse(columns, ref condition_decision_result_4, "condition_decision_result_4", 30, null);
		tryParse(columns, ref condition_decision_result_5, "condition_decision_result_5", 31, null);
		tryParse(columns, ref condition_decision_result_6, "condition_decision_result_6", 32, null);
		tryParse(columns, ref condition_decision_result_7, "condition_decision_result_7", 33, null);
		tryParse(columns, ref condition_decision_result_8, "condition_decision_result_8", 34, null);
		tryParse(columns, ref condition_decision_result_9, "condition_decision_result_9", 35, null);
		tryParse(columns, ref condition_decision_result_10, "condition_decision_result_10", 36, null);
		tryParse(columns, ref condition_decision_result_11, "condition_decision_result_11", 37, null);
		tryParse(columns, ref condition_decision_result_12, "condition_decision_result_12", 38, null);
		tryParse(columns, ref condition_raid_id, "condition_raid_id", 39, null);
		tryParse(columns, ref condition_raid_group_id, "condition_raid_group_id", 40, null);
		tryParse(columns, ref tempInt, "tempInt32", 41, null); condition_raid_state = (RequirementRaidState)tempInt;
		tryParse(columns, ref tempInt, "tempInt32", 42, null); condition_job_id = (Job)tempInt;
		tryParse(columns, ref tempInt, "tempInt32", 43, null); condition_class_id = (SchoolClass)tempInt;
		tryParse(columns, ref condition_user_level, "condition_user_level", 44, null);
		tryParse(columns, ref condition_event_id_1, "condition_event_id_1", 45, null);
		tryParse(columns, ref tempInt, "tempInt32", 46, null); condition_event_logical_type_1 = (RequirementEventLogicalType)tempInt;
		tryParse(columns, ref tempInt, "tempInt32", 47, null); condition_event_method = (RequirementMethodType)tempInt;
		tryParse(columns, ref condition_event_id_2, "condition_event_id_2", 48, null);
		tryParse(columns, ref tempInt, "tempInt32", 49, null); condition_event_logical_type_2 = (RequirementEventLogicalType)tempInt;
		tryParse(columns, ref condition_result_event_id, "condition_result_event_id", 50, null);
		tryParse(columns, ref condition_result_event_value, "condition_result_event_value", 51, null);
		tryParse(columns, ref condition_quest_id, "condition_quest_id", 52, null);
		tryParse(columns, ref tempInt, "tempInt32", 53, null); condition_quest_status = (RequirementQuestAcceptStatus)tempInt;
		tryParse(columns, ref condition_target_quest_id, "condition_target_quest_id", 54, null);
		tryParse(columns, ref tempInt, "tempInt32", 55, null); condition_target_quest_status = (RequirementQuestAcceptStatus)tempInt;
		tryParse(columns, ref condition_timeslot_id_start, "condition_timeslot_id_start", 56, null);
		tryParse(columns, ref condition_timeslot_id_end, "condition_timeslot_id_end", 57, null);
		tryParse(columns, ref condition_time_start, "condition_time_start", 58, null);
		tryParse(columns, ref condition_time_end, "condition_time_end", 59, null);
		tryParse(columns, ref condition_bond_npc_id, "condition_bond_npc_id", 60, null);
		tryParse(columns, ref tempInt, "tempInt32", 61, null); condition_bond_division = (NpcBondDivision)tempInt;
		tryParse(columns, ref condition_bond_value_start, "condition_bond_value_start", 62, null);
		tryParse(columns, ref condition_bond_value_end, "condition_bond_value_end", 63, null);
		tryParse(columns, ref condition_jealousy_npc_id, "condition_jealousy_npc_id", 64, null);
		tryParse(columns, ref condition_jealousy_value_start, "condition_jealousy_value_start", 65, null);
		tryParse(columns, ref condition_jealousy_value_end, "condition_jealousy_value_end", 66, null);
		tryParse(columns, ref condition_item_id, "condition_item_id", 67, null);
		tryParse(columns, ref tempInt, "tempInt32", 68, null); condition_cour = (RequirementConditionCour)tempInt;
	}
}
