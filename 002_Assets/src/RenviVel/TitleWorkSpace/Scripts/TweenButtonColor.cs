/*
 * Fades a clickable object's alpha in or out with an NGUI TweenColor instead of moving it. Awake
 * makes sure the TweenColor exists, so ResetColor and OnMove depend on Awake having run. OnMove
 * routes the tween's finish to OnComplate, which deactivates the object after a fade-out and
 * notifies an optional end target, as the sliding scripts do.
 */
using UnityEngine;

public class TweenButtonColor : SimpleOnClickCall
{
	[SerializeField]
	protected GameObject endTarget;

	[SerializeField]
	protected string endFunc = "EndMove";

	[SerializeField]
	protected float inDelay;

	[SerializeField]
	protected float inTime = 0.5f;

	[SerializeField]
	protected float outDelay;

	[SerializeField]
	protected float outTime = 0.35f;

	/// <summary>
	/// Direction of the latest OnMove, read by OnComplate once the fade ends.
	/// </summary>
	private bool dispIn;

	private TweenColor tweenColor;

	public float InDelay
	{
		get
		{
			return this.inDelay;
		}
		set
		{
			this.inDelay = value;
		}
	}

	public float OutDelay
	{
		get
		{
			return this.outDelay;
		}
		set
		{
			this.outDelay = value;
		}
	}

	public float InTime
	{
		get
		{
			return this.inTime;
		}
		set
		{
			this.inTime = value;
		}
	}

	public float OutTime
	{
		get
		{
			return this.outTime;
		}
		set
		{
			this.outTime = value;
		}
	}

	private void Awake()
	{
		// Reuses an existing TweenColor or adds one.
		this.tweenColor = base.GetComponent<TweenColor>();
		if (this.tweenColor == null)
		{
			this.tweenColor = base.gameObject.AddComponent<TweenColor>();
		}
	}

	public void ResetColor(bool dispIn)
	{
		// Alpha becomes 1 for shown and 0 for hidden; RGB is kept.
		Color color = this.tweenColor.color;
		color.a = ((!dispIn) ? 0f : 1f);
		this.tweenColor.color = color;
	}

	internal void SetEndTarget(GameObject obj)
	{
		this.endTarget = obj;
	}

	internal void SetEndFunc(string str)
	{
		this.endFunc = str;
	}

	internal void SetEnd(GameObject obj, string str)
	{
		this.SetEndTarget(obj);
		this.SetEndFunc(str);
	}

	public void DispIn()
	{
		this.OnMove(true, 0f);
	}

	public void DispOut()
	{
		this.OnMove(false, 0f);
	}

	public void OnMove(bool dispIn, float delay = 0f)
	{
		this.dispIn = dispIn;
		// Total delay is the caller's value plus the configured one. For example, OnMove(true,
		// 0.1f) with inDelay 0.4 waits 0.5 s.
		delay += ((!dispIn) ? this.outDelay : this.inDelay);
		this.tweenColor.delay = delay;
		this.tweenColor.method = ((!dispIn) ? UITweener.Method.EaseOut : UITweener.Method.EaseIn);
		float duration = (!dispIn) ? this.outTime : this.inTime;
		Color color = this.tweenColor.color;
		color.a = ((!dispIn) ? 0f : 1f);
		// Starts from the opposite alpha, so each fade runs the full 0 to 1 or 1 to 0 range.
		this.ResetColor(!dispIn);
		TweenColor.Begin(base.gameObject, duration, color);
		// The finish is routed to OnComplate by name through the tween's receiver fields.
		this.tweenColor.eventReceiver = base.gameObject;
		this.tweenColor.callWhenFinished = "OnComplate";
	}

	private void OnComplate()
	{
		// OnMove does not activate the object, so after a fade-out it stays inactive until other
		// code activates it.
		if (!this.dispIn)
		{
			Utility.SetActiveWithChildren(base.gameObject, false);
		}
		if (null != this.endTarget)
		{
			this.endTarget.SendMessage(this.endFunc, base.gameObject);
		}
	}
}
