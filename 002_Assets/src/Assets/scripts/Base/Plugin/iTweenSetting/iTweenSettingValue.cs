/*
 * Tweens an arbitrary value from _from to _to with iTween.ValueTo, building the option table from
 * serialized timing fields, and small concrete subclasses fix T. When isSkip is set or the time is
 * zero, it sends the start, update and complete messages itself, so receivers get the end value
 * without an animation.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class iTweenSettingValue<T> : iTweenSettingBase_Callback, IiTweenSetting
{
	[SerializeField]
	public T _from;

	[SerializeField]
	public T _to;

	public string Key
	{
		get
		{
			return key;
		}
	}

	public void ValueTo(GameObject tweenObj)
	{
		if(null == tweenObj)
		{
			Debug.LogError("error!! no target");
			return;
		}

		hash = new Hashtable();
		hash["name"] = key;
		hash["from"] = _from;
		hash["to"] = _to;
		switch(timeOrSpeed)
		{
			case TIME_OR_SPEED.TIME:
			{
				hash["time"] = time;
			}
			break;
			case TIME_OR_SPEED.SPEED:
			{
				hash["speed"] = speed;
			}
			break;
		}
		hash["easetype"] = easeType;
		hash["delay"] = delay;
		hash["ignoretimescale"] = ignoreTimeScale;

		RefreshCallback();

		// Only time mode treats a zero as instant; a zero speed is still passed to iTween.
		if(isSkip || (TIME_OR_SPEED.TIME == timeOrSpeed && 0 == time))
		{
			Skip();
		}
		else
		{
			iTween.ValueTo(tweenObj , hash);
		}
	}
	public void ValueTo()
	{
		ValueTo(tweenTarget);
	}

	public override void StartITween()
	{
		ValueTo();
	}

	public void Skip()
	{
		if(null != startTarget)
		{
			if(null == startTargetParam)
			{
				startTarget.SendMessage(startTargetFunc , SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				startTarget.SendMessage(startTargetFunc , startTargetParam , SendMessageOptions.DontRequireReceiver);
			}
		}
		if(null != updateTarget)
		{
			// The update receiver gets _to as its single value, the same end value a finished
			// tween would leave.
			updateTarget.SendMessage(updateTargetFunc , _to , SendMessageOptions.DontRequireReceiver);
		}
		if(null != completeTarget)
		{
			if(null == completeTargetParam)
			{
				completeTarget.SendMessage(completeTargetFunc , SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				completeTarget.SendMessage(completeTargetFunc , completeTargetParam , SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
