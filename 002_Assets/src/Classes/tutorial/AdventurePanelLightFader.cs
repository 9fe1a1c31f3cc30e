using System.Collections;
using UnityEngine;

internal sealed class AdventurePanelLightFader : MonoBehaviour
{
	internal void FadeIn(float time)
	{
		StopAllCoroutines();
		StartCoroutine(OnFade(0f, 1f, time, false));
	}

	internal void FadeOut(float time)
	{
		StopAllCoroutines();
		StartCoroutine(OnFade(1f, 0f, time, true));
	}

	IEnumerator OnFade(float from, float to, float time, bool hideAtEnd)
	{
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		float elapsed = 0f;
		while (elapsed < time)
		{
			SetAlpha(widgets, Mathf.Lerp(from, to, elapsed / time));
			elapsed += Time.deltaTime;
			yield return null;
		}
		SetAlpha(widgets, to);
		if (hideAtEnd)
		{
			gameObject.SetActive(false);
		}
	}

	static void SetAlpha(UIWidget[] widgets, float alpha)
	{
		foreach (UIWidget widget in widgets)
		{
			widget.alpha = alpha;
		}
	}
}
