/*
 * Scales a target to a fixed vector or to a reference Transform's scale through iTween.ScaleTo,
 * with optional looping. When isSkip is set or the time is zero, it sets the end scale at once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public sealed class iTweenSettingScale : iTweenSettingBase_Callback
{
	public VECTOR3_OR_TRANSFORM useType;
	public Transform scaleTransform;
	public iTween.LoopType loopType;

	public Vector3 scale = Vector3.one;
	public float x
	{
		get
		{
			return scale.x;
		}
		set
		{
			scale.x = value;
		}
	}
	public float y
	{
		get
		{
			return scale.y;
		}
		set
		{
			scale.y = value;
		}
	}
	public float z
	{
		get
		{
			return scale.z;
		}
		set
		{
			scale.z = value;
		}
	}

	public void ScaleTo(GameObject tweenObj)
	{
		if(null == tweenObj)
		{
			Debug.LogError("error!! no target");
			return;
		}

		hash = new Hashtable();
		hash["name"] = key;
		switch(useType)
		{
			case VECTOR3_OR_TRANSFORM.VECTOR3:
			{
				hash["scale"] = scale;
			}
			break;
			case VECTOR3_OR_TRANSFORM.TRANSFORM:
			{
				hash["scale"] = scaleTransform;
			}
			break;
		}
		if(VECTOR3_OR_TRANSFORM.VECTOR3 == useType) hash["scale"] = scale;
		switch(timeOrSpeed)
		{
			case TIME_OR_SPEED.TIME:
			{
				hash["time"] = time;
				hash.Remove("speed");
			}
			break;
			case TIME_OR_SPEED.SPEED:
			{
				hash["speed"] = speed;
				hash.Remove("time");
			}
			break;
		}
		hash["easetype"] = easeType;
		hash["delay"] = delay;
		hash["looptype"] = loopType;
		hash["ignoretimescale"] = ignoreTimeScale;

		RefreshCallback();

		Debug.Log(this);

		// isSkip, or a zero time in time mode, bypasses iTween and applies the end scale directly.
		if(isSkip || (TIME_OR_SPEED.TIME == timeOrSpeed && 0 == time))
		{
			Skip();
		}
		else
		{
			iTween.ScaleTo(tweenObj , hash);
		}
	}
	public void ScaleTo()
	{
		ScaleTo(tweenTarget);
	}

	public override void StartITween()
	{
		ScaleTo();
	}

	public void Skip()
	{
		Debug.Log(key + " Skip");
		// Skip always writes localScale because world scale is read-only on a Transform. In
		// Transform mode it copies the reference's localScale, not its world scale.
		if(VECTOR3_OR_TRANSFORM.VECTOR3 == useType)
		{
			tweenTarget.transform.localScale = scale;
		}
		else
		{
			tweenTarget.transform.localScale = scaleTransform.localScale;
		}
		SkipCallbaek();
	}
}
