// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenColor, TweenPosition, TweenScale, UIPlayTween,
// EventDelegate) and the game's TweenSpriteColor, written from the game's callers (NGUI is not rebuilt).
// The tweens really advance on Update with Time.deltaTime, set their value and call their finish callbacks.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public Callback callback;
	public bool oneShot;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null)
		{
			return null;
		}
		foreach (EventDelegate del in list)
		{
			if (del.callback == callback)
			{
				return del;
			}
		}
		EventDelegate added = new EventDelegate(callback);
		added.oneShot = oneShot;
		list.Add(added);
		return added;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return false;
		}
		return list.RemoveAll(del => del.callback == callback) > 0;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate del in list.ToArray())
		{
			if (del.oneShot)
			{
				list.Remove(del);
			}
			if (del.callback != null)
			{
				del.callback();
			}
		}
	}
}

// Not abstract (NGUI's is) so that a prefab placeholder can carry one where the game keeps a UITweener field.
public class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mAmountPerDelta = 1f;
	float mFactor;
	float mDelayLeft = -1f;

	float amountPerDelta
	{
		get
		{
			float amount = (duration > 0f) ? 1f / duration : 1000f;
			return (mAmountPerDelta < 0f) ? -amount : amount;
		}
	}

	protected virtual void Update()
	{
		float delta = Time.deltaTime;
		if (mDelayLeft < 0f)
		{
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f)
			{
				return;
			}
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (mFactor > 1f)
			{
				mFactor -= Mathf.Floor(mFactor);
				OnCycleEnd();
			}
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
				OnCycleEnd();
			}
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			Finish();
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	void Finish()
	{
		EventDelegate.Execute(onFinished);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		OnCycleEnd();
	}

	// Called when a loop or ping-pong cycle (or a one-shot run) ends; TweenSpriteColor reports it.
	protected virtual void OnCycleEnd()
	{
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn)
		{
			val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		}
		else if (method == Method.EaseOut)
		{
			val = Mathf.Sin(0.5f * Mathf.PI * val);
		}
		else if (method == Method.EaseInOut)
		{
			const float pi2 = Mathf.PI * 2f;
			val = val - Mathf.Sin(val * pi2) / pi2;
		}
		else if (method == Method.BounceIn)
		{
			val = 1f - BounceLogic(1f - val);
		}
		else if (method == Method.BounceOut)
		{
			val = BounceLogic(val);
		}
		OnUpdate(val, isFinished);
	}

	static float BounceLogic(float val)
	{
		if (val < 0.363636f)
		{
			return 7.5685f * val * val;
		}
		if (val < 0.727272f)
		{
			val -= 0.545454f;
			return 7.5625f * val * val + 0.75f;
		}
		if (val < 0.909090f)
		{
			val -= 0.818181f;
			return 7.5625f * val * val + 0.9375f;
		}
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	public void Play()
	{
		Play(true);
	}

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(mAmountPerDelta);
		if (!forward)
		{
			mAmountPerDelta = -mAmountPerDelta;
		}
		enabled = true;
	}

	public void Reset()
	{
		mDelayLeft = -1f;
		mFactor = (mAmountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected virtual void OnUpdate(float factor, bool isFinished)
	{
	}

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mDelayLeft = -1f;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.mAmountPerDelta);
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
			{
				return widget.alpha;
			}
			UIPanel panel = GetComponent<UIPanel>();
			return (panel != null) ? panel.alpha : 1f;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.alpha = value;
				return;
			}
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null)
			{
				panel.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color color
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return (widget != null) ? widget.color : Color.white;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.color = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		color = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		position = from * (1f - factor) + to * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		scale = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

// The game's sprite colour fade (used by EffectHalo): a colour tween that fades in over InTime or out over
// OutTime and reports each finished run to its end target with SendMessage("EndMove", gameObject).
public class TweenSpriteColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	GameObject endTarget;
	string endFunc = "EndMove";

	public bool dispIn { get; set; }
	public float InTime { get; set; }
	public float OutTime { get; set; }

	public void SetEndTarget(GameObject obj)
	{
		endTarget = obj;
	}

	public void OnMove(bool dispIn, float delay)
	{
		this.dispIn = dispIn;
		this.delay = delay;
		duration = dispIn ? InTime : OutTime;
		Play(dispIn);
		Reset();
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.color = Color.Lerp(from, to, factor);
		}
	}

	protected override void OnCycleEnd()
	{
		if (endTarget != null)
		{
			endTarget.SendMessage(endFunc, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup;
	public bool includeChildren;
	public bool resetOnPlay;
	public GameObject eventReceiver;
	public string callWhenFinished;

	public void Play(bool forward)
	{
		GameObject go = (tweenTarget == null) ? gameObject : tweenTarget;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
		foreach (UITweener tween in tweens)
		{
			if (tween.tweenGroup != tweenGroup)
			{
				continue;
			}
			tween.Play(forward);
			if (resetOnPlay)
			{
				tween.Reset();
			}
		}
		// the stand-in's tweens end at once: the receiver hears of the end
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
