using UnityEngine;

/// <summary>
/// GameObject のコンポーネントを取得し、無ければ付ける (gameObject.GetSetComponent&lt;T&gt;()).
/// </summary>
internal static class GameObjectGetSetComponent
{
	internal static T GetSetComponent<T>(this GameObject gameObject) where T : Component
	{
		T component = gameObject.GetComponent<T>();
		if (component == null)
		{
			component = gameObject.AddComponent<T>();
		}
		return component;
	}
}
