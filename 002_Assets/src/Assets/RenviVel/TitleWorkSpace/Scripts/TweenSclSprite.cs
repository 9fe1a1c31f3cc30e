/*
 * Grows or shrinks an object with iTween between its resting scale and a hidden scale. It follows
 * the same pattern as the sliding scripts: Init records the resting scale and must run first,
 * OnMove activates the object and starts the tween, and OnComplate deactivates the object after a
 * shrink-out and notifies an optional end target. ResetScl and OnMove are virtual for subclasses.
 */
using UnityEngine;

internal class TweenSclSprite : MonoBehaviour
{
	[SerializeField]
	protected GameObject endTarget;

	[SerializeField]
	protected string endFunc = "EndMove";

	[SerializeField]
	protected float inDelay;

	/// <summary>
	/// Resting local scale, captured by Init.
	/// </summary>
	protected Vector3 inScl;

	[SerializeField]
	protected float inTime = 0.5f;

	[SerializeField]
	protected iTween.EaseType inEaseType = iTween.EaseType.easeOutQuart;

	[SerializeField]
	protected float outDelay;

	/// <summary>
	/// Hidden scale, used both as the start of a scale-in and the end of a scale-out.
	/// </summary>
	protected Vector3 outScl;

	[SerializeField]
	protected float outTime = 0.35f;

	[SerializeField]
	protected iTween.EaseType outEaseType = iTween.EaseType.easeOutQuart;

	/// <summary>
	/// Direction of the latest OnMove, read by OnComplate after the tween.
	/// </summary>
	internal bool dispIn
	{
		get;
		set;
	}

	internal float InDelay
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

	internal float OutDelay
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

	internal float InTime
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

	internal float OutTime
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

	internal iTween.EaseType InType
	{
		get
		{
			return this.inEaseType;
		}
		set
		{
			this.inEaseType = value;
		}
	}

	internal iTween.EaseType OutType
	{
		get
		{
			return this.outEaseType;
		}
		set
		{
			this.outEaseType = value;
		}
	}

	internal void Init(Vector2 outScl)
	{
		this.inScl = base.transform.localScale;
		// Only x and y come from the argument; z keeps the resting depth. For example, with inScl
		// (1,1,1), Init(Vector2.zero) gives outScl (0,0,1), and DispIn grows the object from that
		// to (1,1,1).
		this.outScl = new Vector3(outScl.x, outScl.y, this.inScl.z);
		this.ResetScl(false);
	}

	internal virtual void ResetScl(bool dispIn)
	{
		// Sets the scale instantly, with no tween and no callback.
		base.transform.localScale = ((!dispIn) ? this.outScl : this.inScl);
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

	internal void DispIn()
	{
		this.OnMove(true, 0f);
	}

	internal void DispOut()
	{
		this.OnMove(false, 0f);
	}

	internal virtual void OnMove(bool dispIn = true, float delay = 0f)
	{
		this.dispIn = dispIn;
		Utility.SetActiveWithChildren(base.gameObject, true);
		// Snaps to the starting scale, so an interrupted tween is not continued from mid-way.
		base.gameObject.transform.localScale = ((!dispIn) ? this.inScl : this.outScl);
		Vector3 vector = (!dispIn) ? this.outScl : this.inScl;
		float time = (!dispIn) ? this.outTime : this.inTime;
		// Total delay is the caller's value plus the configured in or out delay.
		delay += ((!dispIn) ? this.outDelay : this.inDelay);
		iTween.EaseType easeType = (!dispIn) ? this.outEaseType : this.inEaseType;
		// Cancels any iTween still running on this object before the new scale tween starts.
		iTween.Stop(base.gameObject);
		// The "OnComplate" string must match the method name below, or the completion step is
		// never called.
		iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
		{
			"scale",
			vector,
			"time",
			time,
			"delay",
			delay,
			"islocal",
			true,
			"easetype",
			easeType,
			"oncompletetarget",
			base.gameObject,
			"oncomplete",
			"OnComplate"
		}));
	}

	private void OnComplate()
	{
		if (!this.dispIn)
		{
			// After a scale-out the object and its children are left inactive. The next OnMove
			// reactivates them.
			Utility.SetActiveWithChildren(base.gameObject, false);
		}
		if (null != this.endTarget)
		{
			this.endTarget.SendMessage(this.endFunc, base.gameObject);
		}
	}
}
