/*
 * Indexes NPC records by key_name and instantiates NPC models asynchronously through
 * ExternalResourceManager. AfterSetup must run before the static key lookups, because they read
 * the table it builds. A model load starts from the static InstantiateModel on the singleton
 * Instance and runs as nested coroutines. The created object is handed to onComplete rather than
 * returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// NPCデータ.
internal sealed class NpcDatabase : Database<NpcDatabase, NpcData>
{
	internal NpcDatabase():base("npcs", 1){}

	// リソース : ルート.
	internal static readonly string RESOURCE_MODEL_ROOT = "System/CharacterModels/NPCs";
	// 検索キーテーブル.
	static Dictionary<string, NpcData> searchTable;

	public override void AfterSetup()
	{
		// searchTable is static and is replaced on every AfterSetup call, so GetFromKey and
		// TryGetFromKey work only after this has run.
		searchTable = new Dictionary<string, NpcData>();
		foreach (var data in AllData)
		{
			if (searchTable.ContainsKey(data.key_name))
			{
				// A repeated key_name throws instead of replacing the earlier record.
				throw new Exception("指定の検索キーは既に同じものがあります. id=" + data.id + " name=[" + data.name + "] key_name=[" + data.key_name + "]");
			}
			searchTable.Add(data.key_name, data);
		}
	}
	// 指定キーのデータを.
	internal static NpcData GetFromKey(string key)
	{
		NpcData data;
		// On a miss, FatalError.Assert is raised, and if control comes back, data is still null
		// from TryGetValue.
		if (!searchTable.TryGetValue(key, out data))
		{
			FatalError.Assert(ErrorCode.Database_Search, null, "指定キーのデータは存在しません. database=" + managerName + " key=[" + key + "]");
		}
		return data;
	}
	// 指定キーのデータを.
	internal static bool TryGetFromKey(string key, out NpcData data)
	{
		// Non-fatal variant: when the key is absent it logs an error and returns false, with data
		// left null.
		if (!searchTable.TryGetValue(key, out data))
		{
			Debug.LogError("指定キーのデータは存在しません. database=" + managerName + " key=[" + key + "]");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns at once; the model arrives later through onComplete.
	/// </summary>
	internal static void InstantiateModel(NpcData data, StandardContentType contentType, GameObject parent, Action<GameObject> onComplete)
	{
		Instance.StartCoroutine(Instance.LoadModel(data, contentType, parent, onComplete));
	}
	internal IEnumerator LoadModel(NpcData data, StandardContentType contentType, GameObject parent, Action<GameObject> onComplete)
	{
		yield return StartCoroutine(_LoadModel(data, contentType, parent, onComplete));
	}
	IEnumerator _LoadModel(NpcData data, StandardContentType contentType, GameObject parent, Action<GameObject> onComplete)
	{
		GameObject prefab = null;

		bool isInternal = false;
		var path = data.GetModelPrefabPath(contentType);
		// The callback stores the prefab, instantiates it under parent and passes the result to
		// onComplete; a null prefab or a null instance raises FatalError.Assert first.
		yield return StartCoroutine(LoadAsset(path, isInternal, (_prefab) =>
		{
			prefab = _prefab;
			if (prefab == null)
			{
				FatalError.Assert(ErrorCode.Database_Resource, null, "NPCモデルの読み込みに失敗しました。path=[" + path + "]");
			}
			var gameObject = Utility.Instantiate(parent, prefab);
			if (gameObject == null)
			{
				FatalError.Assert(ErrorCode.Database_Resource, null, "NPCモデルの読み込みに失敗しました。path=[" + path + "]");
			}
			if (onComplete != null) onComplete(gameObject);
		}));
		// 終わるまで待つ.
		while (prefab == null)
		{
			// Yields frames until the callback has stored a prefab, so a caller waiting on
			// LoadModel resumes only after that point.
			yield return null;
		}
	}


	IEnumerator LoadAsset(string path, bool isInternal, Action<GameObject> callback)
	{
		// 外部リソースコルーチンで読み込む必要があるため、ここで処理する.

		GameObject asset = null;

		// Splits the path for the loader; for a path A/B/C, editorPath is A/B/C.prefab, fileName
		// is C and packPath is A/B.
		var editorPath = path + ".prefab";
		var packPath = path;
		var fileName = System.IO.Path.GetFileName(path);

		Debug.Log("**editorPath=" + editorPath);

		packPath = packPath.Replace("/" + fileName, string.Empty);

		Debug.Log("**packPath=" + packPath);
		Debug.Log("**fileName=" + fileName);

		yield return StartCoroutine(ExternalResourceManager.FunctionalLoad<GameObject>(
					path,
					editorPath,
					packPath,
					fileName,
					null,
					(_asset) =>
					{
						asset = _asset;
						callback(asset);
					},
					isInternal
				));
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		var data = new NpcData();
		data.Deserialize(reader, false, null);
		return data;
	}
}
