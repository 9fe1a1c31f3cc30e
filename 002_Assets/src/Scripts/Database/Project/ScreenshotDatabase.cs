/*
 * Holds screenshot entries, each with an id, a grouping key, a slot number no and a resource path,
 * and after setup groups them by key into lists sorted by ascending id. A lookup picks the entry
 * in a key's list whose no matches either the fixed value 99, when GameManager.CheckFinis() is
 * true, or the current QuestManager time division. AfterSetup must run before any lookup, because
 * all of them read the static searchTable.
 */
using System.Collections.Generic;

[System.Serializable]
internal sealed class ScreenshotData : DatabaseData
{
	internal int id;

	internal string key;

	internal int no;

	internal string path;

	internal ScreenshotData()
	{
	}

	ScreenshotData(System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
	}

	/// <summary>モデルデータ登録管理で使うパスを取得</summary>
	internal string GetModelPrefabPath()
	{
		// Joins RESOURCE_MODEL_ROOT and path with a slash. Example: path "a/b" gives
		// "System/Screenshots/a/b".
		return ScreenshotDatabase.RESOURCE_MODEL_ROOT + "/" + this.path;
	}

	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		if (baseClassType != null)
			return;

		writer.Write(this.id);
		writeStringWithNull(writer, this.key);
		writer.Write(this.no);
		writeStringWithNull(writer, this.path);
	}

	static void checkBaseClassType(ref System.Type baseClassType)
	{
		if (baseClassType != null
			&& typeof(ScreenshotData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		if (baseClassType != null)
			return;

		this.id = reader.ReadInt32();
		this.key = readStringWithNull(reader);
		this.no = reader.ReadInt32();
		this.path = readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{
		tryParse(columns, ref this.id, "id", 1);
		tryParse(columns, ref this.key, "key", 2);
		tryParse(columns, ref this.no, "no", 3);
		tryParse(columns, ref this.path, "path", 4);
	}
}

/// <summary>スクリーンショットデータベース</summary>
internal sealed class ScreenshotDatabase : Database<ScreenshotDatabase, ScreenshotData>
{
	internal ScreenshotDatabase() : base("screenshots", 1)
	{
	}

	/// <summary>リソースロード時に参照するディレクトリパス</summary>
	internal static readonly string RESOURCE_MODEL_ROOT
		= "System/Screenshots";

	/// <summary>リストを展開</summary>
	private static Dictionary<string, List<ScreenshotData>> searchTable = null;

	/// <summary>シナリオ終了後のnoに引き当てるデータ(99)</summary>
	private static readonly int screenshotDataNoFinis = 99;

	public override void AfterSetup()
	{
		searchTable = new Dictionary<string, List<ScreenshotData>>();
		foreach (var data in AllData)
		{
			if (searchTable.ContainsKey(data.key))
				searchTable[data.key].Add(data);
			else
				searchTable.Add(data.key, new List<ScreenshotData>() { data });
		}
		foreach (var pare in searchTable)
		{
			// List.Sort is not stable, so entries with equal id can end in any order; list[0] is
			// then an entry with the lowest id.
			pare.Value.Sort((x, y) => x.id < y.id ? -1 : x.id > y.id ? 1 : 0);
		}
	}

	/// <summary>キーを指定してシナリオデータリストを取得 [ != null ]</summary>
	internal static List<ScreenshotData> GetListFromKey(string key)
	{
		List<ScreenshotData> list = null;
		// A missing key goes to FatalError.ErrorDB, and list stays null if that call returns.
		if(!searchTable.TryGetValue(key, out list))
			FatalError.ErrorDB(ErrorCode.Database_Search, null, "指定キーのデータは存在しません. database=" + managerName + " key=[" + key + "]");
		return list;
	}

	/// <summary>キーを指定してシナリオデータリストを取得 [ == null なら失敗 ]</summary>
	internal static List<ScreenshotData> TryGetListFromKey(string key)
	{
		List<ScreenshotData> list = null;
		// A missing key is logged and null is returned instead of failing.
		if (!searchTable.TryGetValue(key, out list))
			Debug.LogError("指定キーのデータは存在しません. database=" + managerName + " key=[" + key + "]");
		return list;
	}

	/// <summary>キーを指定して最終シーンに登場するデータを取得 [ != null ]</summary>
	internal static ScreenshotData GetFromKey(string key, int no)
	{
		var list = GetListFromKey(key);
		// Finds the first entry, in id order, whose no equals the requested number.
		var result = list.Find(obj => obj.no == no);
		if (result == null)
		{
			Debug.LogError("指定番号 " + no + " のデータが存在しません。\n同じキーのnoが一番小さいものを返します。");
			// Falls back to the first entry of the id-sorted list, the one with the smallest id.
			// The list is not empty, because AfterSetup creates each list with at least one entry.
			result = list[0];
		}
		return result;
	}

	/// <summary>キーを指定して最終シーンに登場するデータを取得 [ != null ]</summary>
	internal static ScreenshotData GetFromKey(string key)
	{
		// Example: when CheckFinis() is true, every key resolves to its no 99 entry; otherwise a
		// time_division value of 2 selects the entry with no 2.
		if (GameManager.CheckFinis())
			return GetFromKey(key, screenshotDataNoFinis);
		else
			return GetFromKey(key, (int)QuestManager.EventTimeSlot.time_division);
	}

	/// <summary>キーを指定して最終シーンに登場するデータを取得 [ == null なら失敗 ]</summary>
	internal static ScreenshotData TryGetFromKey(string key)
	{
		ScreenshotData result = null;
		// Uses only the time division, without the 99 case of GetFromKey. Returns null both when
		// the key is missing and when no entry matches.
		int no = (int)QuestManager.EventTimeSlot.time_division;
		var list = TryGetListFromKey(key);
		if (list != null)
			result = list.Find(obj => obj.no == no);
		if (result == null)
			Debug.LogError("指定番号 " + no + " のデータが存在しません。\n同じキーのnoが一番小さいものを返します。");
		return result;
	}

	/// <summary>バイナリから生成</summary>
	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		var data = new ScreenshotData();
		data.Deserialize(reader);
		return data;
	}
}
