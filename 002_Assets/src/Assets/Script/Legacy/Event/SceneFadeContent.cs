using System;
using System.Collections;
using UnityEngine;

internal sealed class SceneFadeContent : MonoBehaviour
{
	[SerializeField]
	UITexture mNewSceneImage = null;

	internal SceneFadeUtility sceneFadeUtility = new SceneFadeUtility();

	internal UITexture newSceneImage { get { return mNewSceneImage; } }

	internal void PlayResident(Action onComplete, Action<SceneFadeContent> onUpdate)
	{
		DontDestroyOnLoad(gameObject);
		StartCoroutine(OnPlay(onComplete, onUpdate));
	}

	IEnumerator OnPlay(Action onComplete, Action<SceneFadeContent> onUpdate)
	{
		float elapsed = 0f;
		while (elapsed < sceneFadeUtility.FADE_TIME)
		{
			if (onUpdate != null)
			{
				onUpdate(this);
			}
			elapsed += Time.deltaTime;
			yield return null;
		}
		if (onUpdate != null)
		{
			onUpdate(this);
		}
		if (onComplete != null)
		{
			onComplete();
		}
	}
}
