using System;
using System.Collections;
using UnityEngine;

internal static class SceneManager
{
	/// <summary>今のコンテンツシーン名.</summary>
	internal static string NowContentScene { get; private set; }

	/// <summary>コンテンツシーンを読み込み, 読み終えたら onLoaded を呼ぶ.</summary>
	internal static void LoadContentScene(string sceneName, bool isAdditive, Action onLoaded)
	{
		NowContentScene = sceneName;
		if (isAdditive)
		{
			Application.LoadLevelAdditive(sceneName);
		}
		else
		{
			Application.LoadLevel(sceneName);
		}
		Utility.GetStaticMonoBehaviour().StartCoroutine(OnLoaded(onLoaded));
	}

	static IEnumerator OnLoaded(Action onLoaded)
	{
		yield return null;
		if (onLoaded != null)
		{
			onLoaded();
		}
	}
}
