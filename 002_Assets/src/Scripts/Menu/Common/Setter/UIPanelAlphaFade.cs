using System;
using UnityEngine;

/// <summary>
/// パネルのアルファのフェード.
/// </summary>
public class UIPanelAlphaFade : MonoBehaviour
{
	[SerializeField] private float fadeTime = 0.3f;

	/// <summary>フェードが終わった時に呼ぶ.</summary>
	internal Action completeDelegate;

	private Action callbacks;

	/// <summary>フェードインの設定</summary>
	internal FadeSetting fadeInSetting { get { return new FadeSetting { time = fadeTime }; } }

	internal struct FadeSetting
	{
		internal float time;
	}
	private float target = -1f;

	internal float alpha
	{
		get { return Panel.alpha; }
		set { Panel.alpha = value; }
	}

	internal void FadeIn()
	{
		target = 1f;
	}

	internal void FadeOut()
	{
		target = 0f;
	}

	internal void AddCallbackDelegate(Action callback)
	{
		callbacks += callback;
	}

	internal void Reset()
	{
		target = -1f;
	}

	void Update()
	{
		if (target < 0f)
		{
			return;
		}
		float step = fadeTime > 0f ? Time.deltaTime / fadeTime : 1f;
		alpha = Mathf.MoveTowards(alpha, target, step);
		if (Mathf.Approximately(alpha, target))
		{
			target = -1f;
			if (completeDelegate != null)
			{
				completeDelegate();
			}
			if (callbacks != null)
			{
				callbacks();
			}
		}
	}

	private UIPanel Panel
	{
		get
		{
			UIPanel panel = GetComponent<UIPanel>();
			if (panel == null)
			{
				panel = gameObject.AddComponent<UIPanel>();
			}
			return panel;
		}
	}
}
