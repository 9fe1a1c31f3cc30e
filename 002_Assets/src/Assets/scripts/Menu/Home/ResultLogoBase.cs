/*
 * Plays a result logo's in and out tween groups and lets one button step through them. The first
 * press skips the in animation to its end state, the next press starts the out animation, and a
 * later press finishes at once. closeButtonCallBack fires only once, from OnDispOutComp, whether
 * that is reached through the button or called directly.
 */
using System;
using UnityEngine;

[Serializable]
class ResultLogoBase : MonoBehaviour
{
	[SerializeField]
	private UIPlayTween dispInPlay;
	[SerializeField]
	private UIPlayTween dispOutPlay;

	[SerializeField]
	private UISprite spriteTitle;
	[SerializeField]
	private UISprite spriteTitleBase;
	[SerializeField]
	private UISprite spriteMask;
	[SerializeField]
	private UISprite spriteLight;

	internal delegate void CloseButtonCallBack();
	internal event CloseButtonCallBack closeButtonCallBack;

	/// <summary>
	/// isDispInEnd is set by OnDispInComp or by skipping the in animation. isDispOutStart records
	/// that the out tween was requested. isDispOutEnd stops the callback from firing twice.
	/// </summary>
	bool isDispInEnd = false;
	bool isDispOutStart = false;
	bool isDispOutEnd = false;

	/**
	 * コールバック
	 */
	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0);
	}

	public void ReqDisp(bool blIn, float addDelay)
	{
		Debug.Log("ResultLogoBase.ReqDisp() S in:" + blIn);
		if (blIn)
		{
			this.dispInPlay.Play(true);
		}
		else
		{
			this.dispOutPlay.Play(true);
		}
		Debug.Log("ResultLogoBase.ReqDisp() E");
	}
	public void ReqDispIn()
	{
		ReqDisp(true);
	}
	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}
	public void ReqDispOut()
	{
		ReqDisp(false);
	}
	public void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}
	/// <summary>
	/// For each tween kind, applies the to value of the tween in groupId that ends latest, measured
	/// as delay plus duration. max starts at -1, so the first match always applies. Example: alpha
	/// tweens ending at 0.5 with to 0.3 and at 1.2 with to 1 leave alpha at 1. When end times are
	/// equal, the later component wins.
	/// </summary>
	public static void EndTween(UISprite target, int groupId)
	{
		float max = -1;

		// アルファ
		TweenAlpha[] tweenAlphas = target.GetComponents<TweenAlpha>();
		foreach (TweenAlpha tweenAlpha in tweenAlphas)
		{
			if (tweenAlpha.tweenGroup != groupId)
				continue;
			if (max > tweenAlpha.delay + tweenAlpha.duration)
				continue;
			max = tweenAlpha.delay + tweenAlpha.duration;
			target.alpha = tweenAlpha.to;
		}
		// 大きさ
		max = -1;
		TweenScale[] tweenScales = target.GetComponents<TweenScale>();
		foreach (TweenScale tweenScale in tweenScales)
		{
			if (tweenScale.tweenGroup != groupId)
				continue;
			if (max > tweenScale.delay + tweenScale.duration)
				continue;
			max = tweenScale.delay + tweenScale.duration;
			target.transform.localScale = tweenScale.to;
		}
	}

	public void OnButton()
	{
		if (!isDispInEnd)
		{
			// 全てのアニメーションを無効化
			UITweener[] tweeners = this.gameObject.GetComponentsInChildren<UITweener>();
			foreach (UITweener t in tweeners)
			{
				t.enabled = false;
			}

			// 遷移を終了させる

			EndTween(this.spriteTitle, dispInPlay.tweenGroup);
			EndTween(this.spriteTitleBase, dispInPlay.tweenGroup);
			EndTween(this.spriteMask, dispInPlay.tweenGroup);
			EndTween(this.spriteLight, dispInPlay.tweenGroup);
			this.isDispInEnd = true;
		}
		else if (!this.isDispOutStart)
		{
			// 提示終了指示
			this.ReqDispOut();
			this.isDispOutStart = true;
		}
		else
		{
			// 終了
			this.OnDispOutComp();
		}
	}

	public void OnDispInComp()
	{
		this.isDispInEnd = true;
	}

	public void OnDispOutComp()
	{
		if (this.isDispOutEnd)
			return;
		this.isDispOutEnd = true;
		// 結果コールバック
		if (this.closeButtonCallBack != null)
			this.closeButtonCallBack.Invoke();
	}
}
