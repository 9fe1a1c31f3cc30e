// Stand-in for NGUI's helpers NGUITools and NGUIDebug,
// written from the game's callers (NGUI is not rebuilt).
using UnityEngine;

public static class NGUITools
{
	public static AudioSource audioSource;

	// Instantiates the prefab under the parent, at its origin with unit scale, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static BoxCollider AddWidgetCollider(GameObject go, bool considerInactive)
	{
		if (go == null)
		{
			return null;
		}
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = go.AddComponent<BoxCollider>();
		}
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget != null)
		{
			box.size = new Vector3(widget.width, widget.height, 0f);
		}
		return box;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
		{
			return null;
		}
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	// The game hands NGUI the audio source its UI sounds play through (null to release it).
	public static void SetAudioSource(AudioSource source)
	{
		audioSource = source;
	}
}

public static class NGUIDebug
{
	public static void Log(string text)
	{
		Debug.Log(text);
	}

	public static void LogError(string text)
	{
		Debug.LogError(text);
	}
}
