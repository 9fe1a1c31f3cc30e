using UnityEngine;
using System.Collections;

[System.Serializable]
public sealed class iTweenSettingLook : iTweenSettingBase_Callback
{
	[SerializeField]
	public VECTOR3_OR_TRANSFORM useType = VECTOR3_OR_TRANSFORM.TRANSFORM;
	[SerializeField]
	public Transform lookTarget;
	[SerializeField]
	public Vector3 lookPoint = Vector3.zero;
	[SerializeField]
	public iTween.LoopType loopType;

	public void LookTo(GameObject tweenObj)
	{
		if (null == tweenObj)
		{
			Debug.LogError("error!! no target");
			return;
		}

		hash = new Hashtable();
		hash["name"] = key;
		if (VECTOR3_OR_TRANSFORM.VECTOR3 == useType)
		{
			hash["looktarget"] = lookPoint;
		}
		else
		{
			if (null == lookTarget)
			{
				Debug.LogError("error!! no target");
				return;
			}
			hash["looktarget"] = lookTarget;
		}
		switch (timeOrSpeed)
		{
		case TIME_OR_SPEED.TIME:
			hash["time"] = time;
			break;
		case TIME_OR_SPEED.SPEED:
			hash["speed"] = speed;
			break;
		}
		hash["easetype"] = easeType;
		hash["delay"] = delay;
		hash["looptype"] = loopType;
		hash["ignoretimescale"] = ignoreTimeScale;

		RefreshCallback();

		if (isSkip || (TIME_OR_SPEED.TIME == timeOrSpeed && 0 == time))
		{
			Skip(tweenObj);
		}
		else
		{
			iTween.LookTo(tweenObj, hash);
		}
	}

	public override void StartITween()
	{
		LookTo(tweenTarget);
	}

	void Skip(GameObject tweenObj)
	{
		Vector3 point = (VECTOR3_OR_TRANSFORM.VECTOR3 == useType) ? lookPoint : lookTarget.position;
		tweenObj.transform.LookAt(point);
		SkipCallbaek();
	}
}
