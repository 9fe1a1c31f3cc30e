/*
 * Groups equippable-item reinforcement rows by reinforcement group after loading, and serves level
 * lookups from two static tables built in AfterSetup. Each group's rows must run level 1, 2, 3 in
 * order, and require_limit_over must never drop between consecutive levels; otherwise setup
 * throws. One table holds the rows of each group in level order. The other records the top level
 * reachable for each group and limit-over count. The lookups read these tables, so AfterSetup must
 * finish first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


internal sealed class ReinforceEquippableItemDatabase : Database<ReinforceEquippableItemDatabase, ReinforceEquippableItemData>
{
	/// <summary>
	/// Maps group id × 100 + limit-over count to the last level whose row needs that count. For
	/// example, group 12 with levels 1–4 at 0 and levels 5–6 at 2 gives 1200→4 and 1202→6.
	/// </summary>
	private static Dictionary<int, int> searchMaxLvTable;

	internal ReinforceEquippableItemDatabase() : base("reinforce_equippable_items", 1)
	{
	}

	
	/// <summary>
	/// Stays null until AfterSetup runs. GetList and every lookup built on it read this table
	/// directly.
	/// </summary>
	private static Dictionary<int, List<ReinforceEquippableItemData>> searchTable = null;

	
	public override void AfterSetup()
	{
		base.AfterSetup();
		ReinforceEquippableItemDatabase.searchTable = new Dictionary<int, List<ReinforceEquippableItemData>>();
		ReinforceEquippableItemDatabase.searchMaxLvTable = new Dictionary<int, int>();
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		List<ReinforceEquippableItemData> list = null;
		foreach (ReinforceEquippableItemData reinforceEquippableItemData in Database<ReinforceEquippableItemDatabase, ReinforceEquippableItemData>.AllData)
		{
			int reinforcement_group_id = reinforceEquippableItemData.reinforcement_group_id;
			// A new group id resets the expected level to 1 and the limit-over floor to 0. A group
			// whose rows are split by another group's rows therefore restarts its level check at 1
			// while still appending to the same list.
			if (num != reinforcement_group_id)
			{
				num2 = 0;
				num3 = 0;
				num = reinforcement_group_id;
			}
			if (reinforceEquippableItemData.level != num2 + 1)
			{
				throw new Exception(string.Concat(new object[]
				{
					"invalid ReinforceEquippableItemDatabase  Not Increment level  id=",
					reinforceEquippableItemData.id,
					" reinforcement_group_id=[",
					reinforceEquippableItemData.reinforcement_group_id,
					"] level=[",
					reinforceEquippableItemData.level,
					"]"
				}));
			}
			// Equal values pass and a drop throws. For example, limit-over 2 at level 5 followed
			// by 1 at level 6 fails.
			if (reinforceEquippableItemData.require_limit_over < num3)
			{
				throw new Exception(string.Concat(new object[]
				{
					"invalid ReinforceEquippableItemDatabase  id=",
					reinforceEquippableItemData.id,
					" require_limit_over=[",
					reinforceEquippableItemData.require_limit_over,
					"]"
				}));
			}
			num2 = reinforceEquippableItemData.level;
			num3 = reinforceEquippableItemData.require_limit_over;
			if (ReinforceEquippableItemDatabase.searchTable.ContainsKey(num))
			{
				list = ReinforceEquippableItemDatabase.searchTable[num];
			}
			else
			{
				list = new List<ReinforceEquippableItemData>();
			}
			list.Add(reinforceEquippableItemData);
			ReinforceEquippableItemDatabase.searchTable[num] = list;
			// Each row overwrites the entry for its key, so the entry keeps the highest level seen
			// at that count.
			int key = num * 100 + num3;
			ReinforceEquippableItemDatabase.searchMaxLvTable[key] = reinforceEquippableItemData.level;
		}
	}

	
	internal static ReinforceEquippableItemData Get(OwnedEquippableItemData ownedEquipItem)
	{
		ReinforceEquippableItemData result = null;
		if (ownedEquipItem != null)
		{
			// A null owned item yields null. Otherwise the group comes from the item's equippable
			// data and the level from the owned item.
			int reinforcementGroupId = ownedEquipItem.itemData.equippableItemData.reinforcement_group_id;
			int level = ownedEquipItem.level;
			result = ReinforceEquippableItemDatabase.Get(reinforcementGroupId, level);
		}
		return result;
	}

	
	internal static List<ReinforceEquippableItemData> GetList(int reinforcementGroupId)
	{
		List<ReinforceEquippableItemData> result = null;
		// Reading a table that AfterSetup has not created throws. A group with no rows logs a
		// warning and returns null.
		if (!ReinforceEquippableItemDatabase.searchTable.TryGetValue(reinforcementGroupId, out result))
		{
			Debug.LogWarning(
				"指定強化グループIDの強化データは存在しません. " +
				"database=" + Database<ReinforceEquippableItemDatabase, ReinforceEquippableItemData>.managerName +
				" reinforcementGroupId=[" + reinforcementGroupId + "]");
		}
		return result;
	}

	
	internal static ReinforceEquippableItemData Get(int reinforcementGroupId, int level)
	{
		ReinforceEquippableItemData result = null;
		if (level > 0)
		{
			List<ReinforceEquippableItemData> list = ReinforceEquippableItemDatabase.GetList(reinforcementGroupId);
			if (list != null)
			{
				// Level n maps to index n−1 because each list holds levels 1, 2, 3 in that order.
				// A level of 0 or below returns null, and a level past the end throws.
				result = list[level - 1];
			}
		}
		return result;
	}

	internal static int GetMaxLevel(int reinforcementGroupId, int limitOver)
	{
		// The default of 1 is returned when the table is missing or the key was never stored. For
		// example, group 12 at limit-over 1 returns 1 in the table above.
		int result = 1;
		if (ReinforceEquippableItemDatabase.searchMaxLvTable != null)
		{
			int key = reinforcementGroupId * 100 + limitOver;
			if (ReinforceEquippableItemDatabase.searchMaxLvTable.ContainsKey(key))
			{
				result = ReinforceEquippableItemDatabase.searchMaxLvTable[key];
			}
		}
		return result;
	}

	
	internal static int GetLevel(int reinforcementGroupId, int exp)
	{
		int result = 1;
		List<ReinforceEquippableItemData> list = ReinforceEquippableItemDatabase.GetList(reinforcementGroupId);
		if (list != null)
		{
			foreach (ReinforceEquippableItemData reinforceEquippableItemData in list)
			{
				// Stops at the first level whose require_exp exceeds exp and keeps the level
				// before it. An exp below every requirement, or an unknown group, gives 1.
				if (exp < reinforceEquippableItemData.require_exp)
				{
					break;
				}
				result = reinforceEquippableItemData.level;
			}
		}
		return result;
	}

	
	internal override DatabaseData Create(BinaryReader reader)
	{
		ReinforceEquippableItemData reinforceEquippableItemData = new ReinforceEquippableItemData();
		reinforceEquippableItemData.Deserialize(reader, false, null);
		return reinforceEquippableItemData;
	}
}
