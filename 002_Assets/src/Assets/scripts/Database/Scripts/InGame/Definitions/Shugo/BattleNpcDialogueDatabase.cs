/*
 * Registers dialogue rows under battle_npc_dialogues and adds group queries that scan AllData.
 */
using UnityEngine;
using System.Collections.Generic;


sealed class BattleNpcDialogueDatabase : Database<BattleNpcDialogueDatabase, BattleNpcDialogueData>
{
	internal BattleNpcDialogueDatabase() : base(
		"battle_npc_dialogues", 1)
	{
	}

	public override void AfterSetup()
	{
	}

	/// <summary>
	/// Stops at the first row whose group_id matches. It returns false when no row matches or
	/// AllData is empty.
	/// </summary>
	static internal bool ContainsGroupId(int idnt)
	{
		bool result = false;
		
		foreach(var data in Database<BattleNpcDialogueDatabase, BattleNpcDialogueData>.AllData)
		{
			if(data.group_id == idnt)
			{
				result = true;
				break;
			}
		}
		
		return result;
	}

	/// <summary>
	/// Returns a new list of every row with this group id, in AllData order. The list is empty, not
	/// null, when nothing matches.
	/// </summary>
	static internal List<BattleNpcDialogueData> GetGroupDataList(int groupId)
	{
		var result = new List<BattleNpcDialogueData>();
		foreach(var data in Database<BattleNpcDialogueDatabase, BattleNpcDialogueData>.AllData)
		{
			if(data.group_id == groupId)
			{
				result.Add(data);
			}
		}
		return result;
	}

	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		var master = new BattleNpcDialogueData();
		master.Deserialize(reader);
		return master;
	}
}
