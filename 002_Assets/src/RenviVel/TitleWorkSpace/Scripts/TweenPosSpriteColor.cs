/*
 * Adds an alpha fade to TweenPosSprite's one-point slide, with the same delay and duration, easing
 * in on entry and out on exit.
 */
using UnityEngine;

internal class TweenPosSpriteColor : TweenPosSprite
{
	private TweenColor tweenColor;

	private void Awake()
	{
		// Reuses an existing TweenColor or adds one.
		this.tweenColor = base.GetComponent<TweenColor>();
		if (this.tweenColor == null)
		{
			this.tweenColor = base.gameObject.AddComponent<TweenColor>();
		}
	}

	private void ResetColor(bool dispIn)
	{
		Color color = this.tweenColor.color;
		color.a = ((!dispIn) ? 0f : 1f);
		this.tweenColor.color = color;
	}

	internal override void ResetPos(bool dispIn)
	{
		base.ResetPos(dispIn);
		this.ResetColor(dispIn);
	}

	internal override void OnMove(bool dispIn, float delay = 0f)
	{
		base.OnMove(dispIn, delay);
		// Reads the protected delay fields directly to rebuild the slide's total delay, so the
		// fade starts with the movement.
		delay += ((!dispIn) ? this.outDelay : this.inDelay);
		this.tweenColor.delay = delay;
		this.tweenColor.method = ((!dispIn) ? UITweener.Method.EaseOut : UITweener.Method.EaseIn);
		float duration = (!dispIn) ? base.OutTime : base.InTime;
		Color color = this.tweenColor.color;
		color.a = ((!dispIn) ? 0f : 1f);
		// Starts from the opposite alpha (0 entering, 1 leaving) before fading toward the target;
		// RGB is kept.
		this.ResetColor(!dispIn);
		TweenColor.Begin(base.gameObject, duration, color);
	}
}
