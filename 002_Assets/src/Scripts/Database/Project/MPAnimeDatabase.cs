/*
 * Holds character animation records and, after setup, groups them by character_key into lists
 * sorted by ascending anime_id. AfterSetup must run before GetListFromKey or TryGetListFromKey,
 * because both read the static searchTable it fills. The strict lookup reports a missing key
 * through FatalError, while the Try form logs it and returns false with a null list.
 */
using System.Collections.Generic;

/// <summary>ミニゲーム用アニメデータベース</summary>
internal sealed class MPAnimeDatabase : Database<MPAnimeDatabase, MPAnimeData>
{
	internal MPAnimeDatabase() : base("mp_animes", 1)
	{
	}

	internal static readonly string STREAMING_ASSETS_ROOT
		= Utility.PathCombine(ExternalResourceDefinition.GetRootPath(), "Android/MP/Adventure/Character");

	/// <summary>アニメデータを検索リストへ展開</summary>
	private static Dictionary<string, List<MPAnimeData>> searchTable = null;

	public override void AfterSetup()
	{
		searchTable = new Dictionary<string, List<MPAnimeData>>();
		foreach (var data in AllData)
		{
			if (searchTable.ContainsKey(data.character_key))
				searchTable[data.character_key].Add(data);
			else
				searchTable.Add(data.character_key, new List<MPAnimeData>() { data });
		}
		foreach (var pare in searchTable)
		{
			// List.Sort is not stable, so records that share an anime_id may end in any order.
			// Example: ids 3, 1, 2 become 1, 2, 3.
			pare.Value.Sort((x, y) => x.anime_id < y.anime_id ? -1 : x.anime_id > y.anime_id ? 1 : 0);
		}
	}

	/// <summary>キーを指定してアニメデータリストを取得</summary>
	internal static List<MPAnimeData> GetListFromKey(string key)
	{
		if (!searchTable.ContainsKey(key))
			FatalError.ErrorDB(ErrorCode.Database_Search, null, "指定キーのデータは存在しません. database=" + managerName + " key=[" + key + "]");
		return searchTable[key];
	}

	/// <summary>キーを指定してアニメデータリストを取得</summary>
	internal static bool TryGetListFromKey(string key, out List<MPAnimeData> list)
	{
		if (!searchTable.ContainsKey(key))
		{
			Debug.LogError("指定キーのデータは存在しません. database=" + managerName + " key=[" + key + "]");
			list = null;
			return false;
		}
		else
		{
			list = searchTable[key];
			return true;
		}
	}

	/// <summary>バイナリから生成</summary>
	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		var data = new MPAnimeData();
		data.Deserialize(reader);
		return data;
	}
}
