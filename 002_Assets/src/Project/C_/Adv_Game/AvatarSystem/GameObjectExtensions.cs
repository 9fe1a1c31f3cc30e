using UnityEngine;

internal static class GameObjectExtensions
{
	/// <summary>child をこのオブジェクトの子にする.</summary>
	internal static void SetParent(this GameObject parent, GameObject child)
	{
		Utility.SetParent(parent, child);
	}

	internal static T SearchComponentInChildren<T>(this GameObject parent, string name) where T : Component
	{
		return Utility.SearchComponentInChildren<T>(parent, name);
	}

	internal static GameObject SearchGameObjectInChildren(this GameObject parent, string name, int depth)
	{
		return Utility.SearchGameObjectInChildren(parent, name, depth);
	}
}
