/*
 * Groups ability reinforcement rows by reinforcement group after loading and answers level lookups
 * from static tables. AfterSetup checks that each group's rows run level 1, 2, 3 in order with a
 * require_limit_over that never falls. It then fills two tables: the rows of each group, and the
 * highest level reachable for each group and limit-over count. The static lookups need AfterSetup
 * to have run first, and IsCreateTable reports whether it has.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


internal sealed class ReinforceAbilityDatabase : Database<ReinforceAbilityDatabase, ReinforceAbilityData>
{
	/// <summary>
	/// The key is group id × 100 + limit-over count, and the value is the highest level needing
	/// that count. For example, group 7 with levels 1–3 at limit-over 0 and levels 4–5 at 1 gives
	/// 700→3 and 701→5.
	/// </summary>
	private static Dictionary<int, int> searchMaxLvTable;

	internal ReinforceAbilityDatabase() : base("reinforce_abilities", 1)
	{
	}

	
	private static Dictionary<int, List<ReinforceAbilityData>> searchTable = null;

	
	public override void AfterSetup()
	{
		base.AfterSetup();
		ReinforceAbilityDatabase.searchTable = new Dictionary<int, List<ReinforceAbilityData>>();
		ReinforceAbilityDatabase.searchMaxLvTable = new Dictionary<int, int>();
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		List<ReinforceAbilityData> list = null;
		foreach (ReinforceAbilityData reinforceAbilityData in Database<ReinforceAbilityDatabase, ReinforceAbilityData>.AllData)
		{
			int reinforcement_group_id = reinforceAbilityData.reinforcement_group_id;
			// A change of group resets the expected level to 1 and the limit-over floor to 0, so
			// the rows must arrive sorted by group and then by level.
			if (num != reinforcement_group_id)
			{
				num2 = 0;
				num3 = 0;
				num = reinforcement_group_id;
			}
			if (reinforceAbilityData.level != num2 + 1)
			{
				throw new Exception(string.Concat(new object[]
				{
					"invalid ReinforceAbilityDatabase  Not Increment level  id=",
					reinforceAbilityData.id,
					" reinforcement_group_id=[",
					reinforceAbilityData.reinforcement_group_id,
					"] level=[",
					reinforceAbilityData.level,
					"]"
				}));
			}
			if (reinforceAbilityData.require_limit_over < num3)
			{
				throw new Exception(string.Concat(new object[]
				{
					"invalid ReinforceAbilityDatabase  id=",
					reinforceAbilityData.id,
					" require_limit_over=[",
					reinforceAbilityData.require_limit_over,
					"]"
				}));
			}
			num2 = reinforceAbilityData.level;
			num3 = reinforceAbilityData.require_limit_over;
			if (ReinforceAbilityDatabase.searchTable.ContainsKey(num))
			{
				list = ReinforceAbilityDatabase.searchTable[num];
			}
			else
			{
				list = new List<ReinforceAbilityData>();
			}
			list.Add(reinforceAbilityData);
			ReinforceAbilityDatabase.searchTable[num] = list;
			int key = num * 100 + num3;
			// Later rows overwrite earlier rows with the same key, so the stored value ends as the
			// last and highest level at that count.
			ReinforceAbilityDatabase.searchMaxLvTable[key] = reinforceAbilityData.level;
		}
	}

	
	internal static ReinforceAbilityData Get(OwnedAbilityData ownedAbility)
	{
		ReinforceAbilityData result = null;
		if (ownedAbility != null)
		{
			int reinforcementGroupId = ownedAbility.itemData.abilityData.reinforcement_group_id;
			int level = ownedAbility.level;
			result = ReinforceAbilityDatabase.Get(reinforcementGroupId, level);
		}
		return result;
	}

	
	internal static bool IsCreateTable
	{
		get
		{
			return ReinforceAbilityDatabase.searchTable != null && ReinforceAbilityDatabase.searchMaxLvTable != null;
		}
	}

	
	internal static List<ReinforceAbilityData> GetList(int reinforcementGroupId)
	{
		List<ReinforceAbilityData> result = null;
		// This throws if AfterSetup has not built searchTable. An unknown group logs a warning and
		// returns null.
		if (!ReinforceAbilityDatabase.searchTable.TryGetValue(reinforcementGroupId, out result))
		{
			Debug.LogWarning(
				"指定強化グループIDの強化データは存在しません. " +
				"database=" + Database<ReinforceAbilityDatabase, ReinforceAbilityData>.managerName +
				" reinforcementGroupId=[" + reinforcementGroupId + "]");
		}
		return result;
	}

	
	internal static ReinforceAbilityData Get(int reinforcementGroupId, int level)
	{
		ReinforceAbilityData result = null;
		if (level > 0)
		{
			List<ReinforceAbilityData> list = ReinforceAbilityDatabase.GetList(reinforcementGroupId);
			if (list != null)
			{
				// Lists are built in level order from 1, so level n sits at index n−1. A level
				// above the group's top level throws.
				result = list[level - 1];
			}
		}
		return result;
	}

	internal static int GetMaxLevel(int reinforcementGroupId, int limitOver)
	{
		// Returns 1 when the tables are not built or when the group/limit-over pair has no rows.
		int result = 1;
		if (ReinforceAbilityDatabase.searchMaxLvTable != null)
		{
			int key = reinforcementGroupId * 100 + limitOver;
			if (ReinforceAbilityDatabase.searchMaxLvTable.ContainsKey(key))
			{
				result = ReinforceAbilityDatabase.searchMaxLvTable[key];
			}
		}
		return result;
	}

	
	internal static int GetLevel(int reinforcementGroupId, int exp)
	{
		int result = 1;
		List<ReinforceAbilityData> list = ReinforceAbilityDatabase.GetList(reinforcementGroupId);
		if (list != null)
		{
			// Walks the levels in order and keeps the last level whose require_exp is met. For
			// example, with require_exp 0, 100 and 250, an exp of 120 gives level 2.
			foreach (ReinforceAbilityData reinforceAbilityData in list)
			{
				if (exp < reinforceAbilityData.require_exp)
				{
					break;
				}
				result = reinforceAbilityData.level;
			}
		}
		return result;
	}

	
	internal override DatabaseData Create(BinaryReader reader)
	{
		ReinforceAbilityData reinforceAbilityData = new ReinforceAbilityData();
		reinforceAbilityData.Deserialize(reader, false, null);
		return reinforceAbilityData;
	}
}
