using System.Collections;
using UnityEngine;

public sealed class AdventurePanelColorScreen : MonoBehaviour
{
	[SerializeField]
	UISprite mSprite = null;

	AdventurePanel parent;

	internal UISprite uiSprite { get { return mSprite; } }

	/// <summary>フェードアウト中か.</summary>
	internal bool isFadeOut { get; private set; }

	internal void Init(AdventurePanel panel)
	{
		parent = panel;
	}

	/// <summary>色で覆う.</summary>
	internal void FadeIn(float time, Color color)
	{
		StartFade(uiSprite.alpha, 1f, time, color, false);
	}

	/// <summary>色を外す.</summary>
	internal void FadeOut(float time, Color color)
	{
		StartFade(uiSprite.alpha, 0f, time, color, true);
	}

	internal void OnUpdateColorFade(float val)
	{
		uiSprite.alpha = val;
	}

	void StartFade(float from, float to, float time, Color color, bool fadeOut)
	{
		StopAllCoroutines();
		color.a = from;
		uiSprite.color = color;
		isFadeOut = fadeOut;
		StartCoroutine(OnFade(from, to, time));
	}

	IEnumerator OnFade(float from, float to, float time)
	{
		float elapsed = 0f;
		while (elapsed < time)
		{
			OnUpdateColorFade(Mathf.Lerp(from, to, elapsed / time));
			elapsed += Time.deltaTime;
			yield return null;
		}
		OnUpdateColorFade(to);
		isFadeOut = false;
		if (parent != null)
		{
			parent.OnCompleteColorFade();
		}
	}
}
