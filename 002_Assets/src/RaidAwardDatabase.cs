/*
 * Loads the raid_awards table and groups its rows by raid ID and category, so GetList answers
 * without scanning. The key is "raidId#categoryInt", e.g. raid 12 with category value 3 gives
 * "12#3". Rows keep AllData order inside each list. GetList first ensures the singleton instance
 * exists.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 討伐報酬テーブル(CSV: raid_awards)
/// </summary>
internal sealed class RaidAwardDatabase : Database<RaidAwardDatabase, RaidAwardData>
{
	private Dictionary<string, List<RaidAwardData>> getListCache;

	internal RaidAwardDatabase() : base("raid_awards", 1)
	{
	}

	public override void AfterSetup()
	{
		this.getListCache = new Dictionary<string, List<RaidAwardData>>();

		foreach (var data in AllData)
		{
			string key = getListKey(data.raid_id, data.category);
			List<RaidAwardData> list = null;
			if (this.getListCache.ContainsKey(key))
			{
				list = this.getListCache[key];
			}
			else
			{
				list = new List<RaidAwardData>();
				this.getListCache[key] = list;
			}
			list.Add(data);
		}
	}

	private static string getListKey(int raidId, RaidAwardCategory category)
	{
		return raidId + "#" + (int)category;
	}

	internal static List<RaidAwardData> GetList(int raidId, RaidAwardCategory category)
	{
		SingletonMonoBehaviour<RaidAwardDatabase>.GetInstance();
		string key = getListKey(raidId, category);
		List<RaidAwardData> list;
		// A hit returns the cached list itself, which every caller shares.
		if (SingletonMonoBehaviour<RaidAwardDatabase>.Instance.getListCache.TryGetValue(key, out list))
		{
			return list;
		}
		// A miss returns a new empty list each time, so changes to it never reach the cache.
		return new List<RaidAwardData>();
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		var data = new RaidAwardData();
		data.Deserialize(reader);
		return data;
	}
}
