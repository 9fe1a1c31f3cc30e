/*
 * Shakes a target's position either once through iTween.ShakePosition or continuously, by placing
 * it at a random offset from a saved position on every Update. Both modes first record the
 * starting position in posBackup. Stop returns the target to that position and ends the continuous
 * mode. Skip records the current position as the new rest point and fires the skip callbacks.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public sealed class iTweenSettingShake : iTweenSettingBase_Callback
{
	public enum FUNC_TYPE
	{
		ShakePosition = 0,
		ShakePositionLoop,
	}

	public FUNC_TYPE funcType;

	[SerializeField]
	Vector3 mAmount;
	public Vector3 amount
	{
		get
		{
			return mAmount;
		}
		set
		{
			mAmount = value;
		}
	}
	public float x
	{
		get
		{
			return amount.x;
		}
		set
		{
			amount = new Vector3(value , amount.y , amount.z);
		}
	}
	public float y
	{
		get
		{
			return amount.y;
		}
		set
		{
			amount = new Vector3(amount.x , value , amount.z);
		}
	}
	public float z
	{
		get
		{
			return amount.z;
		}
		set
		{
			amount = new Vector3(amount.x , amount.y , value);
		}
	}

	[SerializeField]
	public bool	isLocal;
	[SerializeField]
	public bool orientToPath;
	[SerializeField]
	public float lookAHead;
	[SerializeField]
	public bool isUseLookTarget;
	[SerializeField]
	public Transform lookTarget;
	[SerializeField]
	public float lookTargetTime;

	[SerializeField]
	public float stopTime;

	/// <summary>
	/// The position that Stop returns the target to, in local or world space depending on isLocal.
	/// </summary>
	Vector3		posBackup;
	bool		isUpdate;

	public void ShakePosition(GameObject tweenObj)
	{
		if(null == tweenObj)
		{
			Debug.LogError("error!! no target");
			return;
		}

		hash = new Hashtable();
		hash["name"] = key;
		hash["amount"] = amount;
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
		hash["delay"] = delay;
		if(orientToPath)
		{
			hash["orienttopath"] = orientToPath;
			hash["lookahead"] = lookAHead;
		}
		if(isUseLookTarget)
		{
			hash["looktarget"] = lookTarget;
			hash["looktime"] = lookTargetTime;
		}
		hash["ignoretimescale"] = ignoreTimeScale;

		RefreshCallback();

		posBackup = isLocal ? tweenObj.transform.localPosition : tweenObj.transform.position;

		// Unlike the other settings, this checks time whatever timeOrSpeed is, so a zero time
		// counts as instant even in speed mode.
		if(isSkip || 0 == time)
		{
			Skip();
		}
		else
		{
			iTween.ShakePosition(tweenObj , hash);
		}
	}
	public void ShakePosition()
	{
		ShakePosition(tweenTarget);
	}

	public void ShakePositionLoop(GameObject tweenObj)
	{
		if(null == tweenObj)
		{
			Debug.LogError("error!! no target");
			return;
		}

		posBackup = isLocal ? tweenObj.transform.localPosition : tweenObj.transform.position;
		// Nothing moves yet. Update starts shaking on the next frame and keeps going until Stop.
		isUpdate = true;
	}
	public void ShakePositionLoop()
	{
		ShakePositionLoop(tweenTarget);
	}

	public override void StartITween()
	{
		switch(funcType)
		{
			case FUNC_TYPE.ShakePosition:
			{
				ShakePosition();
			}
			break;
			case FUNC_TYPE.ShakePositionLoop:
			{
				ShakePositionLoop();
			}
			break;
		}
	}

	void Update()
	{
		if(!isUpdate)
		{
			return;
		}

		Vector3 shakePos;
		switch(funcType)
		{
			case FUNC_TYPE.ShakePositionLoop:
			{
				// Each axis gets an independent offset in [-amount, amount]. With amount (0.5, 0,
				// 0), x moves within ±0.5 of the saved position while y and z stay fixed.
				shakePos = new Vector3(Random.Range(-amount.x , amount.x) , Random.Range(-amount.y , amount.y) , Random.Range(-amount.z , amount.z));
	
				if(isLocal)
				{
					tweenTarget.transform.localPosition = posBackup + shakePos;
				}
				else
				{
					tweenTarget.transform.position = posBackup + shakePos;
				}
			}
			break;
		}
	}

	public void Skip()
	{
		switch(funcType)
		{
			case FUNC_TYPE.ShakePosition:
			case FUNC_TYPE.ShakePositionLoop:
			{
				// Records the current position as the new rest point, so a later Stop leaves the
				// object where it is now.
				posBackup = isLocal ? tweenTarget.transform.localPosition : tweenTarget.transform.position;
			}
			break;
		}
		SkipCallbaek();
	}

	public override void Stop()
	{
		base.Stop();
		switch(funcType)
		{
			case FUNC_TYPE.ShakePosition:
			case FUNC_TYPE.ShakePositionLoop:
			{
				// Restores the saved position in the one-shot mode too, undoing any offset left by
				// an interrupted shake.
				if(isLocal)
				{
					tweenTarget.transform.localPosition = posBackup;
				}
				else
				{
					tweenTarget.transform.position = posBackup;
				}
			}
			break;
		}
		isUpdate = false;
	}
}
