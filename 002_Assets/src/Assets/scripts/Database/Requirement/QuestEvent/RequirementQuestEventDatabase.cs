/*
 * Loads quest-event requirement rows under the name "requirement_quest_events" at version 1 and,
 * once setup finishes, builds a static lookup from condition_target_quest_id to the single row
 * whose target quest status is Met. GetCompletedDataFromQuestId reads that lookup, so AfterSetup
 * must have run first; before then the table is null.
 */
using System;
using System.IO;
using System.Collections.Generic;
using FieldNameStringType = System.String;
using FieldValueType = System.Object;

//[UNTRANSLATED] クエスト用のデータベース

internal sealed class RequirementQuestEventDatabase
	: Database<RequirementQuestEventDatabase, RequirementQuestEventData>
{
	//[UNTRANSLATED] デシリアライズ対象のファイル名と相対パスとDBのバージョンを渡します.
	internal RequirementQuestEventDatabase() : base("requirement_quest_events", 1) {}
	
	//[UNTRANSLATED] クエスト完了先をキーにして持つ
	private static Dictionary<int, RequirementQuestEventData> searchQuestCompletedTable = null;
	
	//[UNTRANSLATED] 初期化終了後処理
	public override void AfterSetup()
	{
		base.AfterSetup();
		//[UNTRANSLATED] 特殊なデータベースの検索用登録
		searchQuestCompletedTable = new Dictionary<int, RequirementQuestEventData>();
		foreach(var data in AllData){
			//[UNTRANSLATED] クエスト状態が報告以外のものは対象としない
			if(data.condition_target_quest_status != RequirementQuestAcceptStatus.Met){
				continue;
			}
			
			int key = data.condition_target_quest_id;
			// A second Met row for the same target quest stops setup with an exception instead of
			// overwriting the first.
			if(searchQuestCompletedTable.ContainsKey(key)){
				throw new Exception(
					"このクエストの報告先は既にあります. id=" + data.id + " name=[" + data.name + "] " +
					"condition_target_quest_id=[" + key + "]"
				);
			}
			//[UNTRANSLATED] クエスト完了ステータスのものを登録
			searchQuestCompletedTable.Add(key, data);
		}
	}
	
	//[UNTRANSLATED] クエスト完了ステータスのデータをクエストIDから返します.
	internal static RequirementQuestEventData GetCompletedDataFromQuestId(int questId)
	{
		RequirementQuestEventData data;
		// A missing id logs an error and returns null, because TryGetValue leaves the out value at
		// its default.
		if(!searchQuestCompletedTable.TryGetValue(questId, out data)){
			Debug.LogError(
				"指定クエストIDの報告先は存在しません. database=" + Database<RequirementQuestEventDatabase, RequirementQuestEventData>.managerName +
				" questId=[" + questId + "]"
			);
		}
		return data;
	}
	
	//[UNTRANSLATED] Deserializeのベースです.
	internal override DatabaseData Create(BinaryReader reader)
	{
		RequirementQuestEventData data = new RequirementQuestEventData();
		data.Deserialize(reader);
		return data;
	}
}
