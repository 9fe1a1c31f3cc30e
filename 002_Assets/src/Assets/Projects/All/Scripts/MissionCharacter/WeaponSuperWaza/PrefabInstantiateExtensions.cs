using UnityEngine;

/// <summary>
/// プレハブから親の下に複製を作る（prefab.Instantiate(parent[, position, rotation])）。中身は Utility.Instantiate。
/// 武器の必殺技（AbilityEffect_ProcessPlayerWeapon*）がこの形で呼ぶ。
/// </summary>
internal static class PrefabInstantiateExtensions
{
	internal static GameObject Instantiate(this GameObject prefab, GameObject parent)
	{
		return Utility.Instantiate(parent, prefab);
	}

	internal static GameObject Instantiate(this GameObject prefab, GameObject parent, Vector3 position, Quaternion rotation)
	{
		return Utility.Instantiate(parent, prefab, position, rotation);
	}
}
