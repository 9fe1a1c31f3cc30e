using UnityEngine;

internal static class ResourceManager
{
	internal static T Load<T>(string path) where T : Component
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		return prefab == null ? null : prefab.GetComponent<T>();
	}
}
