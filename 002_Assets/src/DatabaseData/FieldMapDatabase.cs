/*
 * Loads field map records and, after setup, indexes them in two static lookup tables: one by key,
 * where every record must have a distinct key, and one by content ID, which holds only records
 * whose content ID is non-empty. A key lookup that misses is reported as a fatal database-search
 * error. A content ID lookup that misses only logs in red and yields null. Both lookups need
 * AfterSetup to have filled the tables first.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class FieldMapDatabase : Database<FieldMapDatabase, FieldMapData>
{
	private static Dictionary<string, FieldMapData> searchTable;
	private static Dictionary<string, FieldMapData> searchContentTable;

	internal FieldMapDatabase()
		: base(database:"field_maps", version:1)
	{ }

	internal static readonly string RESOURCE_MODEL_ROOT = "System/Map";
	internal static readonly string RESOURCE_SCREENSHOT_ROOT = "System/Screenshots/Map";

	public override void AfterSetup()
	{
		// The table is rebuilt from scratch on every setup, so entries from an earlier load are
		// dropped; a duplicate key throws before it is added.
		searchTable = new Dictionary<string, FieldMapData>();
		foreach (var data in AllData)
		{
			if (searchTable.ContainsKey(data.key))       { throw new System.Exception("指定の検索キーは既に同じものがあります. id=" + data.id + " name=[" + data.name + "] key=[" + data.key + "]"); }
			searchTable.Add(data.key, data);
		}

		searchContentTable = new Dictionary<string, FieldMapData>();
		foreach (var data in AllData)
		{
			// Records without a content ID are left out, so they do not collide with each other
			// under an empty key.
			if (string.IsNullOrEmpty(data.content_id)) { continue; }

			if (searchContentTable.ContainsKey(data.content_id))       { throw new System.Exception("指定のコンテンツIDは既に同じものがあります. id=" + data.id + " name=[" + data.name + "] content_id=[" + data.content_id + "]"); }
			searchContentTable.Add(data.content_id, data);
		}
	}

	internal static FieldMapData GetFromKey(string key)
	{
		FieldMapData result;
		if (!searchTable.TryGetValue(key, out result)) { FatalError.Crash(ErrorCode.Database_Search, null, "指定キーのデータは存在しません. database=" + managerName + " key=[" + key + "]"); }
		return result;
	}

	internal static string GetModelPrefabPath(string key)
	{
		FieldMapData data = GetFromKey(key);
		return data.GetModelPrefabPath();
	}

	internal static string GetModelPrefabPath(int idnt)
	{
		FieldMapData data = Get(idnt);
		return data.GetModelPrefabPath();
	}

	internal static FieldMapData GetFromContentId(string contentId)
	{
		FieldMapData result;
		// On a miss, TryGetValue leaves result null, so callers must check for null.
		if (!searchContentTable.TryGetValue(contentId, out result)) { Debug.ColorLog(UnityColor.red, "指定コンテンツIDのデータは存在しません. database=" + managerName + " contentId=[" + contentId + "]"); }
		return result;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		FieldMapData data = new FieldMapData();
		data.Deserialize(reader, isDeclaredOnly:false);
		return data;
	}
}
