/*
 * Resolves ability effect prefabs by effect name. It first tries the shared
 * AbilityEffectPrefabManager cache and otherwise loads from a path built from the fixed prefix
 * plus the effect's database path. The synchronous path falls back to Resources.Load. The
 * coroutine path logs an error and hands off to GetExternalEffectPrefab, which uses Resources for
 * paths with one of two markers and ExternalResourceManager for everything else. Coroutine results
 * arrive through the onComplete callback, and cache hits are only possible once PrefabManager has
 * been assigned.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffectDefinition : MonoBehaviour
{
	/// <summary>
	/// While this is null, every lookup skips the cache and goes straight to loading.
	/// </summary>
	internal static AbilityEffectPrefabManager PrefabManager;

	private static readonly string EffectResourcePath = "Mission/System/AbilityEffect/";

	internal static bool IsResourceEffectPath(string path)
	{
		// Substring match anywhere in the path, so any folder or file name containing either
		// marker is loaded through Resources.
		return path.IndexOf("common_effect") >= 0 || path.IndexOf("magic_gun") >= 0;
	}

	internal static IEnumerator GetEffectPrefabCoroutine(string effectName, System.Action<GameObject> onComplete)
	{
		GameObject effectPrefab = null;
		if (AbilityEffectDefinition.PrefabManager != null)
		{
			effectPrefab = AbilityEffectDefinition.PrefabManager.GetEffectPrefab(effectName);
			if (effectPrefab != null)
			{
				onComplete(effectPrefab);
				yield break;
			}
		}
		Debug.LogError("GetEffectPrefabCoroutine name=" + effectName + ": preLoad not found. プレロードマスターデータを定義して下さい ");
		// Yields the started coroutine, so the caller resumes only after onComplete has run.
		yield return SingletonMonoBehaviour<ExternalResourceManager>.Instance.StartCoroutine(GetExternalEffectPrefab(effectName, onComplete));
 	}
	
	internal static GameObject LoadEffectPrefab(string effectName)
	{
		GameObject gameObject = null;
		if (AbilityEffectDefinition.PrefabManager != null)
		{
			gameObject = AbilityEffectDefinition.PrefabManager.GetEffectPrefab(effectName);
			if (gameObject != null)
			{
				return gameObject;
			}
		}
		// The database entry's path is appended to the prefix, e.g. an entry path "a/b" gives
		// "Mission/System/AbilityEffect/a/b".
		string text = AbilityEffectDefinition.EffectResourcePath + Database<AbilityEffectPrefabDatabase, AbilityEffectPrefabData>.Get(effectName).path;
		Debug.LogError("GetEffectPrefab name=" + effectName + ": preLoad not found. プレロードマスターデータを定義して下さい ");
		gameObject = (Resources.Load(text) as GameObject);
		return gameObject;
	}

	internal static IEnumerator GetExternalEffectPrefab(string effectName, System.Action<GameObject> onComplete, bool isModal)
	{
		string text = AbilityEffectDefinition.EffectResourcePath + Database<AbilityEffectPrefabDatabase, AbilityEffectPrefabData>.Get(effectName).path;
		string text2 = text + ".prefab";
		if (AbilityEffectDefinition.IsResourceEffectPath(text))
		{
			Debug.Log("**[S]editorPath=" + text2);
			GameObject gameObject = Resources.Load(text) as GameObject;
			onComplete(gameObject);
		}
		else
		{
			// For "Mission/System/AbilityEffect/a/b" the editor path is ".../a/b.prefab", the
			// directory is ".../a" and the file name is "b", so the pack path rebuilds the path
			// without the extension.
			string directoryName = System.IO.Path.GetDirectoryName(text2);
			string fileName = System.IO.Path.GetFileName(text);
			string text3 = directoryName + "/" + fileName;
			bool flag = false;
			Debug.Log("**[S]editorPath=" + text2);
			Debug.Log("**[S]packPath=" + text3);
			Debug.Log("**[S]fileName=" + fileName);
			GameObject loadedPrefab = null;
			// isModal only chooses between the modal and non-modal loader; both report through the
			// same callback.
			if (isModal)
			{
				SingletonMonoBehaviour<ExternalResourceManager>.Instance.StartCoroutine(ExternalResourceManager.FunctionalLoad<GameObject>(text, text2, text3, fileName, null, (GameObject _asset) => loadedPrefab = _asset, flag, true));
			}
			else
			{
				SingletonMonoBehaviour<ExternalResourceManager>.Instance.StartCoroutine(ExternalResourceManager.FunctionalLoadWithNoModal<GameObject>(text, text2, text3, fileName, null, (GameObject _asset) => loadedPrefab = _asset, flag, true));
			}
			// Polls each frame and resumes only after the loader callback has stored a non-null
			// asset.
			while (loadedPrefab == null)
			{
				yield return null;
			}
			onComplete(loadedPrefab);
		}
 	}
	
	/// <summary>
	/// The two-argument overload always loads modally.
	/// </summary>
	internal static IEnumerator GetExternalEffectPrefab(string effectName, System.Action<GameObject> onComplete)
	{
		yield return SingletonMonoBehaviour<ExternalResourceManager>.Instance.StartCoroutine(GetExternalEffectPrefab(effectName, onComplete, true));
	}

	/// <summary>
	/// GetEffectPrefab, GetPrefab and LoadEffect all end in LoadEffectPrefab, so they share its
	/// cache-then-Resources behaviour.
	/// </summary>
	internal static GameObject GetEffectPrefab(string effectName)
	{
		return LoadEffectPrefab(effectName) as GameObject;
	}

	internal static GameObject GetPrefab(string effectName)
	{
		return GetEffectPrefab(effectName);
	}

	internal static GameObject LoadEffect(string effectName)
	{
		return GetEffectPrefab(effectName);
	}
}
