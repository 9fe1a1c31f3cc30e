// Written from its callers (AvatarInformation, ResidentTopView): GameObject forms of Utility's hierarchy helpers,
// and GetSetComponent (the component, added when missing).
using UnityEngine;

internal static class GameObjectExtensions
{
	/// <summary>コンポーネントを取得し, 無ければ追加する.</summary>
	internal static T GetSetComponent<T>(this GameObject obj) where T : Component
	{
		T component = obj.GetComponent<T>();
		return component != null ? component : obj.AddComponent<T>();
	}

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
