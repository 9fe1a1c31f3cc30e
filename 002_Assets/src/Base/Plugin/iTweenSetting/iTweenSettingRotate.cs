/*
 * Rotates a target to a Euler vector or to a reference Transform's rotation through
 * iTween.RotateTo, in local or world space, with optional looping. Skip applies the end rotation
 * at once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public sealed class iTweenSettingRotate : iTweenSettingBase_Callback
{
	[SerializeField]
	public VECTOR3_OR_TRANSFORM useType;
	[SerializeField]
	public Transform rotationTransform;
	[SerializeField]
	public iTween.LoopType	loopType;

	[SerializeField]
	public Vector3 rotation = Vector3.zero;
	public float x
	{
		get
		{
			return rotation.x;
		}
		set
		{
			// rotation is a field, so one component can be set in place, unlike the
			// property-backed setters in the move and shake settings.
			rotation.x = value;
		}
	}
	public float y
	{
		get
		{
			return rotation.y;
		}
		set
		{
			rotation.y = value;
		}
	}
	public float z
	{
		get
		{
			return rotation.z;
		}
		set
		{
			rotation.z = value;
		}
	}

	[SerializeField]
	public bool	isLocal = true;

	public void RotateTo(GameObject tweenObj)
	{
		if(null == tweenObj)
		{
			Debug.LogError("error!! no target");
			return;
		}
		
		hash = new Hashtable();
		hash["name"] = key;
		if(VECTOR3_OR_TRANSFORM.VECTOR3 == useType)
		{
			hash["rotation"] = rotation;
		}
		else
		{
			// In Transform mode a missing reference stops with an error before any tween is
			// created.
			if(null == rotationTransform)
			{
				Debug.LogError("error!! no target");
				return;
			}
			hash["rotation"] = rotationTransform;
		}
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
		hash["islocal"] = isLocal;
		hash["easetype"] = easeType;
		hash["delay"] = delay;
		hash["looptype"] = loopType;
		hash["ignoretimescale"] = ignoreTimeScale;

		RefreshCallback();

		// isSkip, or a zero time in time mode, jumps straight to the end rotation.
		if(isSkip || (TIME_OR_SPEED.TIME == timeOrSpeed && 0 == time))
		{
			Skip();
		}
		else
		{
			iTween.RotateTo(tweenObj , hash);
		}
	}
	public void RotateTo()
	{
		RotateTo(tweenTarget);
	}

	public override void StartITween()
	{
		RotateTo();
	}

	public void Skip()
	{
		if(VECTOR3_OR_TRANSFORM.VECTOR3 == useType)
		{
			if(isLocal)
			{
				// The vector goes through Quaternion.Euler, so a value of (0, 90, 0) turns the
				// target a quarter turn about Y.
				tweenTarget.transform.localRotation = Quaternion.Euler(rotation);
			}
			else
			{
				tweenTarget.transform.rotation = Quaternion.Euler(rotation);
			}
		}
		else
		{
			if(isLocal)
			{
				tweenTarget.transform.localRotation = rotationTransform.localRotation;
			}
			else
			{
				tweenTarget.transform.rotation = rotationTransform.rotation;
			}
		}
		SkipCallbaek();
	}
}
