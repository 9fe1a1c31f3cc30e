/*
 * Holds one requirement row of the quest-event category, with the same field layout and CSV column
 * map as the normal-event rows but different validation. Instances come only from the
 * parameterless constructor or from .NET serialization, so AfterSetup is left to the caller. The
 * binary Serialize and Deserialize pass all work to the base class after checkBaseClassType clears
 * a hierarchy limit that names this class.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.IO;
using FieldNameStringType = System.String;
using FieldValueType = System.Object;
//[UNTRANSLATED] イベント管理条件
//typeのcategory: [UNTRANSLATED] クエストイベント

[Serializable]
internal sealed class RequirementQuestEventData
	: RequirementCommonNpcData
{
	//[UNTRANSLATED] デシリアライズ用.
	internal RequirementQuestEventData() : base(RequirementCategory.QuestEvent) {}
	//ISerializable.
	//ユーザーカスタマイズされたシリアライズを実装します.
	private RequirementQuestEventData(SerializationInfo info, StreamingContext context)
		: base(RequirementCategory.QuestEvent)
	{
		// Only the category is set before SerializeUtility.Constructor fills fields from info; no
		// checks run here.
		SerializeUtility.Constructor(this, info, context);
	}
	
	//[UNTRANSLATED] 各クラスのField引き当て後のチェック
	public override void AfterSetup()
	{
		// The shared base checks come before the quest-event ones.
		base.AfterSetup();
		// Bounds 2000 and 4999 here versus 1000 and 3999 for normal events; the two ranges overlap
		// from 2000 to 3999.
		CheckBase(2000, 4999);
		// These flags are the reverse of the normal-event rows, which pass false then true.
		CheckCondition(true, false);
		// The second flag depends on whether npc_id differs from GlobalDefinition.INVALID_ID.
		CheckEvent(true, (npc_id != GlobalDefinition.INVALID_ID));
		CheckPopupNpc(true);
		// Unlike the normal-event rows, no check on important follows, so values from 2000 to 2999
		// are accepted here.
		CheckFunctionNpc(false);
		
		//イベント管理条件による制限事項
		//特になし
	}
	
	//[UNTRANSLATED] シリアライズ
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Replaces a limit equal to this class with null before it reaches the base call.
		checkBaseClassType(ref baseClassType);
		if(isDeclaredOnly == false){
			// The base writes all fields; this method adds none, so isDeclaredOnly true makes the
			// call write nothing.
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if(baseClassType != null){
			return;
		}
	}
	
	//[UNTRANSLATED] シリアライズまたはデシリアライズ対象のクラス階層をこのクラスのみに限定した場合,
	//               対象のクラス階層を指定した型の階層の上位に限定し,
	//               なおかつ限定後の対象のクラス階層に対象が該当しなかった場合は`null`を返さず
	//               ユーザーが指定した型を返す.
	//[UNTRANSLATED] 機構上の理由で引数の値が書き換わる影響を考慮するため`ref`修飾子を付与している.
	private static void checkBaseClassType(ref Type baseClassType)
	{
		// Example: typeof(RequirementQuestEventData) becomes null in the caller's variable; null,
		// a base type or any other type is left as is.
		if(baseClassType != null && typeof(RequirementQuestEventData) == baseClassType){
			baseClassType = null;
		}
	}
	
	//[UNTRANSLATED] デシリアライズ
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Same steps as Serialize, which keeps a read with matching arguments in line with the
		// write.
		checkBaseClassType(ref baseClassType);
		if(isDeclaredOnly == false){
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if(baseClassType != null){
			return;
		}
	}
	
	//[UNTRANSLATED] CSV読込時のデシリアライズ(実現形態はユーザーが決定する).
	//               AutoGenDatabaseManagerによって自動的に呼び出されます.
	internal override void Deserialize(List<string> columns)
	{
		//[UNTRANSLATED] 読込前に登録するエディタクラスのために, 必ず列挙値は`Int32`で一時利用すること
		Int32 tempInt32 = 0;
		
		// Indexes 1 to 68 are each read once and column 0 is skipped; the map is identical to the
		// normal-event reader.
		tryParse(columns, ref npc_id, "npc_id", 6);
		tryParse(columns, ref npc_motion_id, "npc_motion_id", 7);
		tryParse(columns, ref popup_point_id, "popup_point_id", 8);
		// Each enum value is read into the shared Int32 and cast at once; casting an int to an
		// enum checks nothing, so undefined numbers are kept.
		tryParse(columns, ref tempInt32, "tempInt32", 9);
		popup_icon_id			= (NpcPopupIcon)tempInt32;
		tryParse(columns, ref tempInt32, "tempInt32", 4);
		function_id			= (NpcFunctionType)tempInt32;
		tryParse(columns, ref quest_group_id, "quest_group_id", 5);
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref name, "name", 2);
		tryParse(columns, ref important, "important", 3);
		tryParse(columns, ref event_id, "event_id", 10);
		tryParse(columns, ref order_npc_id, "order_npc_id", 11);
		tryParse(columns, ref tempInt32, "tempInt32", 12);
		repeat_flag			= (Bool)tempInt32;
		tryParse(columns, ref tempInt32, "tempInt32", 13);
		condition_in_tutorial		= (RequirementInTutorial)tempInt32;
		tryParse(columns, ref condition_content_id, "condition_content_id", 14);
		tryParse(columns, ref condition_period_start, "condition_period_start", 15);
		tryParse(columns, ref condition_period_end, "condition_period_end", 16);
		tryParse(columns, ref condition_scenario_id, "condition_scenario_id", 17);
		tryParse(columns, ref condition_episode_id_now_match_start, "condition_episode_id_now_match_start", 18);
		tryParse(columns, ref condition_episode_id_now_match_end, "condition_episode_id_now_match_end", 19);
		tryParse(columns, ref condition_episode_id_now_mismatch, "condition_episode_id_now_mismatch", 20);
		tryParse(columns, ref condition_episode_id_old_match, "condition_episode_id_old_match", 21);
		tryParse(columns, ref condition_episode_id_old_mismatch, "condition_episode_id_old_mismatch", 22);
		tryParse(columns, ref condition_phase_start, "condition_phase_start", 23);
		tryParse(columns, ref condition_phase_end, "condition_phase_end", 24);
		tryParse(columns, ref tempInt32, "tempInt32", 25);
		condition_decision_state		= (RequirementDecisionState)tempInt32;
		// Decision results 0 to 12 occupy columns 26 to 38 in order.
		tryParse(columns, ref condition_decision_result_0, "condition_decision_result_0", 26);
		tryParse(columns, ref condition_decision_result_1, "condition_decision_result_1", 27);
		tryParse(columns, ref condition_decision_result_2, "condition_decision_result_2", 28);
		tryParse(columns, ref condition_decision_result_3, "condition_decision_result_3", 29);
		tryParse(columns, ref condition_decision_result_4, "condition_decision_result_4", 30);
		tryParse(columns, ref condition_decision_result_5, "condition_decision_result_5", 31);
		tryParse(columns, ref condition_decision_result_6, "condition_decision_result_6", 32);
		tryParse(columns, ref condition_decision_result_7, "condition_decision_result_7", 33);
		tryParse(columns, ref condition_decision_result_8, "condition_decision_result_8", 34);
		tryParse(columns, ref condition_decision_result_9, "condition_decision_result_9", 35);
		tryParse(columns, ref condition_decision_result_10, "condition_decision_result_10", 36);
		tryParse(columns, ref condition_decision_result_11, "condition_decision_result_11", 37);
		tryParse(columns, ref condition_decision_result_12, "condition_decision_result_12", 38);
		tryParse(columns, ref condition_raid_id, "condition_raid_id", 39);
		tryParse(columns, ref condition_raid_group_id, "condition_raid_group_id", 40);
		tryParse(columns, ref tempInt32, "tempInt32", 41);
		condition_raid_state		= (RequirementRaidState)tempInt32;
		tryParse(columns, ref tempInt32, "tempInt32", 42);
		condition_job_id		= (Job)tempInt32;
		tryParse(columns, ref tempInt32, "tempInt32", 43);
		condition_class_id		= (SchoolClass)tempInt32;
		tryParse(columns, ref condition_user_level, "condition_user_level", 44);
		tryParse(columns, ref condition_event_id_1, "condition_event_id_1", 45);
		tryParse(columns, ref tempInt32, "tempInt32", 46);
		condition_event_logical_type_1		= (RequirementEventLogicalType)tempInt32;
		tryParse(columns, ref tempInt32, "tempInt32", 47);
		condition_event_method			= (RequirementMethodType)tempInt32;
		tryParse(columns, ref condition_event_id_2, "condition_event_id_2", 48);
		tryParse(columns, ref tempInt32, "tempInt32", 49);
		condition_event_logical_type_2		= (RequirementEventLogicalType)tempInt32;
		tryParse(columns, ref condition_result_event_id, "condition_result_event_id", 50);
		tryParse(columns, ref condition_result_event_value, "condition_result_event_value", 51);
		tryParse(columns, ref condition_quest_id, "condition_quest_id", 52);
		tryParse(columns, ref tempInt32, "tempInt32", 53);
		condition_quest_status			= (RequirementQuestAcceptStatus)tempInt32;
		tryParse(columns, ref condition_target_quest_id, "condition_target_quest_id", 54);
		tryParse(columns, ref tempInt32, "tempInt32", 55);
		// condition_target_quest_status from column 55 is what RequirementQuestEventDatabase tests
		// against Met when it builds its lookup keyed by condition_target_quest_id from column 54.
		condition_target_quest_status		= (RequirementQuestAcceptStatus)tempInt32;
		tryParse(columns, ref condition_timeslot_id_start, "condition_timeslot_id_start", 56);
		tryParse(columns, ref condition_timeslot_id_end, "condition_timeslot_id_end", 57);
		tryParse(columns, ref condition_time_start, "condition_time_start", 58);
		tryParse(columns, ref condition_time_end, "condition_time_end", 59);
		tryParse(columns, ref condition_bond_npc_id, "condition_bond_npc_id", 60);
		tryParse(columns, ref tempInt32, "tempInt32", 61);
		condition_bond_division			= (NpcBondDivision)tempInt32;
		tryParse(columns, ref condition_bond_value_start, "condition_bond_value_start", 62);
		tryParse(columns, ref condition_bond_value_end, "condition_bond_value_end", 63);
		tryParse(columns, ref condition_jealousy_npc_id, "condition_jealousy_npc_id", 64);
		tryParse(columns, ref condition_jealousy_value_start, "condition_jealousy_value_start", 65);
		tryParse(columns, ref condition_jealousy_value_end, "condition_jealousy_value_end", 66);
		tryParse(columns, ref condition_item_id, "condition_item_id", 67);
		tryParse(columns, ref tempInt32, "tempInt32", 68);
		condition_cour			= (RequirementConditionCour)tempInt32;
	}
}
