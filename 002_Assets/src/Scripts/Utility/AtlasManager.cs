/*
 * Loads UIAtlas prefabs from external resources and caches them in a static dictionary. Each key
 * is a quality folder combined with the atlas name. GetAtlasName chooses the folder: High by
 * default, or the folder for the saved graphics quality when a resource exists there. Load adds a
 * null placeholder before it fetches anything and removes it if no prefab arrives. GetAtlas only
 * reads the cache, so Load must have finished for an id before the atlas can be returned.
 * ClearCache drops entries so that the next Load fetches them again.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// アトラス管理マネージャクラス.
/// </summary>
internal sealed class AtlasManager
{
	/// <summary>
	/// アトラスへのパスのルート.
	/// </summary>
	private static readonly string ROOT_PATH = "System/Atlas";

	private static readonly string EDITOR_LOAD_ATLAS_PATH = "Assets/Main/ExternalResources/System/Atlas/High/";

	/// <summary>
	/// アトラス取得時の既定のグラフィック品質設定.
	/// </summary>
	/// <remarks>各シーン遷移毎のグラフィック品質がわからないので、Highを指定</remarks>
	private static readonly GraphicsQuality DEFAULT_GET_GRAPHICS_QUALITY = GraphicsQuality.High;

	/// <summary>
	/// Indexed by (int)GraphicsQuality, and GetAtlasQuality casts the index back, so the order must
	/// match enum values 0 to 2.
	/// </summary>
	private static readonly string[] GRAPHICS_QUALITY_FOLDER = new string[]
	{
		"Low",
		"Normal",
		"High"
	};

	/// <summary>
	/// Atlasのキャッシュリスト.
	/// </summary>
	private static Dictionary<string, UIAtlas> atlasCache = new Dictionary<string, UIAtlas>();

	/// <summary>
	/// Atlasの名称を取得する.
	/// </summary>
	/// <param name="atlasId">Atlas id</param>
	/// <returns>Atlasの名称</returns>
	private static string GetAtlasName(AtlasId atlasId)
	{
		// The High folder is kept when there is no save data or when the saved quality's resource
		// is absent.
		string result = Utility.PathCombine(AtlasManager.GRAPHICS_QUALITY_FOLDER[(int)AtlasManager.DEFAULT_GET_GRAPHICS_QUALITY], atlasId.GetName());
		SaveData saveData = SaveDataManager.SaveData;
		if (saveData != null)
		{
			// Only the index equal to the saved quality does any work. A saved value outside 0 to
			// 2 matches nothing and keeps the default.
			for (int i = 0; i < 3; i++)
			{
				if ((int)saveData.graphicsQuality == i)
				{
					string text = Utility.PathCombine(AtlasManager.GRAPHICS_QUALITY_FOLDER[i], atlasId.GetName());
					string path = Utility.PathCombine(AtlasManager.ROOT_PATH, text);
					// The extension is used only for the existence check. .prefab is used for raw
					// resources and .pack otherwise, and the returned name has no extension.
					if (global::ExternalResourceDefinition.useRawResource)
					{
						path += ".prefab";
					}
					else
					{
						path += ".pack";
					}
					if (global::ExternalResourceManager.Exists(path))
					{
						result = text;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// アトラスを読み込む.
	/// </summary>
	/// <param name="atlasId">Atlas id</param>
	/// <param name="instance">インスタンス</param>
	internal static IEnumerator Load(AtlasId atlasId, MonoBehaviour instance, bool isModal)
	{
		Debug.Log("AtlasManager Load Start. id = " + atlasId);
		if (atlasId != global::AtlasId.None)
		{
			string atlasName = AtlasManager.GetAtlasName(atlasId);
			// An entry that is already cached or still loading is skipped. So a second Load during
			// loading returns at once, and GetAtlas then sees null.
			if (!AtlasManager.atlasCache.ContainsKey(atlasName))
			{
				// The null placeholder marks the load as in progress, and IsLoadingAtlas sees it.
				AtlasManager.atlasCache.Add(atlasName, null);
				string aListName = Utility.PathCombine(AtlasManager.ROOT_PATH, atlasName);
				string bundleName = aListName + ".prefab";
				string directoryName = Path.GetDirectoryName(aListName);
				string text = Path.GetFileName(aListName);
				// Rejoins the directory and the file name with a forward slash.
				string path = directoryName + "/" + text;
				GameObject prefab = null;
				bool bundleNameChange = false;
				Debug.Log("**[S]editorPath=" + bundleName);
				Debug.Log("**[S]packPath=" + path);
				Debug.Log("**[S]fileName=" + text);
				// A preloaded atlas is used as it is, with no external load.
				UIAtlas preloadedAtlas = PreloadManager.GetPreloadedAtlas(atlasId);
				if (preloadedAtlas != null)
				{
					prefab = preloadedAtlas.gameObject;
				}
				else if (isModal)
				{
					// isModal chooses between the modal and non-modal loader. Both deliver the
					// prefab through the callback.
					yield return instance.StartCoroutine(global::ExternalResourceManager.FunctionalLoad<GameObject>(aListName, bundleName, path, text, null, delegate(GameObject _prefab)
					{
						prefab = _prefab;
					}, bundleNameChange, true));
				}
				else
				{
					yield return instance.StartCoroutine(global::ExternalResourceManager.FunctionalLoadWithNoModal<GameObject>(aListName, bundleName, path, text, null, delegate(GameObject _prefab)
					{
						prefab = _prefab;
					}, bundleNameChange, true));
				}
				if (prefab == null)
				{
					// Dropping the placeholder lets a later Load try again and makes
					// IsLoadingAtlas false.
					AtlasManager.atlasCache.Remove(atlasName);
					Debug.LogError(string.Concat(new object[]
					{
						"AtlasManager Load not found prefab id=",
						atlasId,
						" path=[",
						aListName,
						"]"
					}));
				}
				else
				{
					UIAtlas component = prefab.GetComponent<UIAtlas>();
					// Here the null placeholder remains, so later Loads skip this name until
					// ClearCache is called.
					if (component == null)
					{
						Debug.LogError(string.Concat(new object[]
						{
							"AtlasManager Load not found UIAtlas id=",
							atlasId,
							" path=[",
							aListName,
							"]"
						}));
					}
					else
					{
						Debug.Log(string.Concat(new object[]
						{
							"- cache atlas id=",
							atlasId,
							" path=[",
							aListName,
							"]"
						}));
						AtlasManager.atlasCache[atlasName] = component;
					}
				}
			}
		}
		Debug.Log("AtlasManager Load End. id = " + atlasId);
		// Yields true as the final value.
		yield return true;
		yield break;
	}

	/// <summary>
	/// アトラスを読み込む.
	/// </summary>
	/// <param name="atlasId">Atlas id</param>
	/// <param name="instance">インスタンス</param>
	internal static IEnumerator Load(AtlasId atlasId, MonoBehaviour instance)
	{
		// Loads modally by default.
		yield return instance.StartCoroutine(AtlasManager.Load(atlasId, instance, true));
		yield break;
	}

	/// <summary>
	/// アトラスのロードが完了しているか.
	/// </summary>
	/// <param name="atlasId">Atlas id</param>
	/// <returns>読み込まれているならばtrueを返却する</returns>
	internal static bool IsLoadingAtlas(AtlasId atlasId)
	{
		// True for an atlas that is loaded, still loading, or left as a null entry after a prefab
		// without a UIAtlas.
		string atlasName = AtlasManager.GetAtlasName(atlasId);
		return AtlasManager.atlasCache.ContainsKey(atlasName);
	}

	/// <summary>
	/// 指定のAtlasをキャッシュから削除する.
	/// </summary>
	/// <param name="atlasId">Atlas id</param>
	internal static void ClearCache(AtlasId atlasId)
	{
		string atlasName = AtlasManager.GetAtlasName(atlasId);
		if (AtlasManager.atlasCache.ContainsKey(atlasName))
		{
			AtlasManager.atlasCache.Remove(atlasName);
		}
	}

	/// <summary>
	/// キャッシュをクリアする.
	/// </summary>
	internal static void ClearCache()
	{
		AtlasManager.atlasCache.Clear();
	}

	/// <summary>
	/// アトラスを取得する.
	/// </summary>
	/// <param name="atlasId">Atlas id</param>
	/// <returns>UIAtlas</returns>
	internal static UIAtlas GetAtlas(AtlasId atlasId)
	{
		if (atlasId == global::AtlasId.None)
		{
			Debug.LogError("AtlasManager load non-id");
			return null;
		}
		// Rejects integer values cast to AtlasId that are not enum members.
		if (!Utility.IsEnumDefined(typeof(global::AtlasId), atlasId))
		{
			Debug.LogError("AtlasManager load wrong id=[" + atlasId + "]");
			return null;
		}
		UIAtlas result = null;
		try
		{
			string key = AtlasManager.GetAtlasName(atlasId);
			// A placeholder entry makes TryGetValue succeed with null, so nothing is logged.
			if (!AtlasManager.atlasCache.TryGetValue(key, out result))
			{
				Debug.LogError(string.Concat(new object[]
				{
					"AtlasManager load not found cache id=",
					atlasId,
					" name=[",
					key,
					"]"
				}));
			}
		}
		catch (System.Exception e)
		{
			Debug.LogError("AtlasManager load fail e=" + e);
		}
		return result;
	}

	/// <summary>
	/// エディタ用 : アトラスを取得.
	/// </summary>
	/// <param name="atlasName">Atlas name</param>
	/// <returns>UIAtlas</returns>
	internal static UIAtlas GetAtlasEditor(string atlasName)
	{
		UIAtlas result = null;
		if (!Application.isPlaying)
		{
		}
		return result;
	}

	/// <summary>
	/// 指定されたアトラスのグラフィック品質を取得する.
	/// </summary>
	/// <param name="atlas">UIAtlas</param>
	/// <returns>GraphicsQuality</returns>
	internal static GraphicsQuality GetAtlasQuality(UIAtlas atlas)
	{
		// Returns High when the atlas is null or is not found in any folder.
		GraphicsQuality result = AtlasManager.DEFAULT_GET_GRAPHICS_QUALITY;
		if (atlas != null)
		{
			for (int i = 0; i < 3; i++)
			{
				// Matches on the object name and on the same instance. For example, an atlas
				// cached under the Normal folder returns index 1, Normal.
				string key = Utility.PathCombine(AtlasManager.GRAPHICS_QUALITY_FOLDER[i], atlas.name);
				UIAtlas x = null;
				if (AtlasManager.atlasCache.TryGetValue(key, out x) && x == atlas)
				{
					result = (GraphicsQuality)i;
					break;
				}
			}
		}
		return result;
	}

	internal static string GetDebugTextAtlasCache()
	{
		string text = string.Empty;
		// Lists one key per line with a trailing newline. An empty cache gives an empty string.
		if (AtlasManager.atlasCache != null)
		{
			foreach (string str in AtlasManager.atlasCache.Keys)
			{
				text = text + str + "\n";
			}
		}
		return text;
	}
}
