/*
 * Holds RaidLevelData rows under "raid_levels" and adds linear searches over AllData by level
 * group.
 */
using System.IO;

internal sealed class RaidLevelDatabase : Database<RaidLevelDatabase, RaidLevelData>
{
	internal RaidLevelDatabase()
		: base("raid_levels", 1)
	{
	}

	/// <summary>
	/// Returns the first row matching both group_id and level. When none matches, it logs an error
	/// naming the database, group and level, and returns null.
	/// </summary>
	internal static RaidLevelData GetFromGroupLv( int raidLevelGroupId, int level )
	{
		RaidLevelData result = null;
		foreach ( RaidLevelData data in RaidLevelDatabase.AllData )
		{
			if ( data.group_id == raidLevelGroupId )
			{
				if ( data.level == level )
				{
					result = data;
					break;
				}
			}
		}

		if ( result == null )
		{
			Debug.LogError("指定したデータは存在しません. database=" + RaidLevelDatabase.managerName + " raidLevelGroupId=[" + raidLevelGroupId + "] level=[" + level + "]");
		}

		return result;
	}

	/**
	指定のグループで一番Lvが高い値(ただし最後は不正値のため除く)を返す
	*/
	internal static int GetMaxLvFromGroup( int raidLevelGroupId )
	{
		int result = 0;

		foreach ( RaidLevelData data in RaidLevelDatabase.AllData)
		{
			if ( data.group_id == raidLevelGroupId )
			{
				if ( data.level > result )
				{
					result = data.level;
				}
			}
		}

		// Example: levels 1 to 10 in the group give 9. A group with no rows gives -1, since result
		// starts at 0 and only larger levels replace it.
		return (result - 1);
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		RaidLevelData rlData = new RaidLevelData();
		rlData.Deserialize(reader);
		return rlData;
	}
}
