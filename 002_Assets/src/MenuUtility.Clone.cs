using UnityEngine;

internal static partial class MenuUtility
{
	// オブジェクトを複製してアクティブにする (GameObject のまま)
	internal static GameObject Clone(GameObject parent, GameObject source)
	{
		GameObject newObj = Utility.Instantiate(parent, source);
		if (newObj != null)
		{
			newObj.SetActive(true);
		}
		return newObj;
	}
}
