/*
 * Loads the function-NPC requirement table and, after setup, indexes its quest-issuing rows by
 * quest_group_id and then npc_id, so that GetCompletedDataFromQuestId can find the row for a group
 * and NPC. The index is static and stays null until AfterSetup runs, so lookups must come after
 * setup. A duplicate pair of group and NPC throws during setup.
 */
using System.Collections.Generic;
using System.IO;
using Miscellaneous;

sealed class RequirementFunctionNpcDatabase : Database<RequirementFunctionNpcDatabase, RequirementFunctionNpcData>
{
	static Dictionary<int, Dictionary<int, RequirementFunctionNpcData>> searchQuestCompletedTable = null;

	internal RequirementFunctionNpcDatabase()
		: base("requirement_function_npcs", 1)
	{
	}

	public override void AfterSetup()
	{
		base.AfterSetup();
		// クエスト達成状態で探索するテーブルを生成
		searchQuestCompletedTable = new Dictionary<int, Dictionary<int, RequirementFunctionNpcData>>();
		// Only QuestIssue rows enter the index.
		foreach (RequirementFunctionNpcData data in
			Database<RequirementFunctionNpcDatabase, RequirementFunctionNpcData>.AllData)
		{
			if (data.function_id != NpcFunctionType.QuestIssue)
			{
				continue;
			}
			int groupKey = data.quest_group_id;
			Dictionary<int, RequirementFunctionNpcData> results;
			if (searchQuestCompletedTable.ContainsKey(groupKey))
			{
				results = searchQuestCompletedTable[groupKey];
			}
			else
			{
				results = new Dictionary<int, RequirementFunctionNpcData>();
			}
			int npcKey = data.npc_id;
			if (results.ContainsKey(npcKey))
			{
				throw new System.Exception("このクエストグループの報告先は既にあります. id=" + data.id + " name=[" + data.name
					+ "] quest_group_id=[" + groupKey + "] npc_id=[" + npcKey + "]");
			}
			results.Add(npcKey, data);
			searchQuestCompletedTable[groupKey] = results;
		}
	}

	/// <summary>
	/// Returns null and logs a warning when the group, or the NPC within it, has no row.
	/// </summary>
	internal static RequirementFunctionNpcData GetCompletedDataFromQuestId(int groupId, int orderNpcId)
	{
		RequirementFunctionNpcData result = null;
		if (searchQuestCompletedTable.ContainsKey(groupId))
		{
			Dictionary<int, RequirementFunctionNpcData> results = searchQuestCompletedTable[groupId];
			results.TryGetValue(orderNpcId, out result);
		}
		if (result == null)
		{
			Debug.LogWarning("指定クエストグループIDの報告先は存在しません. database=" + managerName
				+ " groupId=[" + groupId + "] orderNpcId=[" + orderNpcId + "]");
		}
		return result;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		// The default arguments make Deserialize read the whole class chain from the stream.
		RequirementFunctionNpcData data = new RequirementFunctionNpcData();
		data.Deserialize(reader);
		return data;
	}
}
