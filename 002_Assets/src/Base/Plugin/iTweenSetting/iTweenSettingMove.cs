/*
 * Moves a target object to a single point or along a path by building an iTween option table from
 * serialized fields and passing it to iTween.MoveTo. In the update mode it instead calls
 * iTween.MoveUpdate from every LateUpdate. Points come from Vector3 values, Transforms, a scene
 * iTweenPath object or a path-name key, and the single-point and path accessors share the same
 * backing arrays, with the point using element 0. In the path-array mode each segment's completion
 * message calls back into this component, which advances itweenPathIndex and starts the next
 * segment. Skip places the object at the final point and fires the skip callbacks directly.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public sealed class iTweenSettingMove : iTweenSettingBase_Callback, IiTweenSetting
{
	/// <summary>
	/// LOOP has the same value as MoveUpdate, so StartITween handles both the same way.
	/// </summary>
	public enum FUNC_TYPE
	{
		MoveTo = 0,
		MoveUpdate,
		LOOP = MoveUpdate,
	}
	public enum POS_OR_PATH
	{
		POS	= 0	,
		PATH	,
		ITWEEN_PATH	,
		ITWEEN_PATH_ARRAY	,
	}

	[SerializeField]
	public FUNC_TYPE funcType;

	[SerializeField]
	public POS_OR_PATH posOrPath;
	[SerializeField]
	public VECTOR3_OR_TRANSFORM useType;

	/// <summary>
	/// Chooses the entry of _iTweenPaths or _iTweenPathKeys that is in use. It advances as chained
	/// segments complete and goes back to 0 after the last segment or on Skip.
	/// </summary>
	int itweenPathIndex = 0;
	[SerializeField]
	public bool pathTopStart;

	[SerializeField]
	public bool isLocal;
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

	bool isUpdate;
	GameObject updateTargetObj;

	/// <summary>
	/// pos (element 0) and path (the whole array) share this array, so assigning a new path also
	/// changes pos.
	/// </summary>
	[SerializeField]
	Vector3[]	_pos = new Vector3[1]{Vector3.zero};
	public Vector3	pos
	{
		get
		{
			return _pos[0];
		}
		set
		{
			_pos[0] = value;
		}
	}

	[SerializeField]
	Transform[] _posTransform = new Transform[2];
	public Transform posTransform
	{
		get
		{
			if(1 <= _posTransform.Length)
			{
				return _posTransform[0];
			}
			return null;
		}
		set
		{
			_posTransform[0] = value;
		}
	}

	public Vector3[] path
	{
		get
		{
			return _pos;
		}
		set
		{
			_pos = value;
		}
	}
	public Transform[] pathTransform
	{
		get
		{
			return _posTransform;
		}
		set
		{
			_posTransform = value;
		}
	}

	[SerializeField]
	iTweenPath[] _iTweenPaths = new iTweenPath[1];
	/// <summary>
	/// アップデート動作用のために使用しているindex個のみ操作できるように制限
	/// </summary>
	public iTweenPath iTweenPathObj
	{
		// Throws if itweenPathIndex is past the end of the array, for example after the array is
		// replaced with a shorter one.
		get { return _iTweenPaths[itweenPathIndex]; }
		set { _iTweenPaths[itweenPathIndex] = value; }
	}

	public iTweenPath[] iTweenPaths
	{
		get
		{
			return _iTweenPaths;
		}
		set
		{
			_iTweenPaths = value;
		}
	}

	/// <summary>
	/// ScneeからiTweenPathを探す際のキー
	/// </summary>
	[SerializeField]
	string[] _iTweenPathKeys = {string.Empty};
	/// <summary>
	/// アップデート動作用のために使用しているindex個のみ操作できるように制限
	/// </summary>
	public string iTweenPathKey
	{
		get { return _iTweenPathKeys[itweenPathIndex]; }
		set { _iTweenPathKeys[itweenPathIndex] = value; }
	}

	public string[] iTweenPathKeys
	{
		get
		{
			return _iTweenPathKeys;
		}
		set
		{
			_iTweenPathKeys = value;
		}
	}

	/// <summary>
	/// Each setter rebuilds the whole vector because pos returns a copy of the struct, and a single
	/// component of that copy cannot be stored back in place.
	/// </summary>
	public float x
	{
		get
		{
			return pos.x;
		}
		set
		{
			pos = new Vector3(value , pos.y , pos.z);
		}
	}
	public float y
	{
		get
		{
			return pos.y;
		}
		set
		{
			pos = new Vector3(pos.x , value , pos.z);
		}
	}
	public float z
	{
		get
		{
			return pos.z;
		}
		set
		{
			pos = new Vector3(pos.x  , pos.y , value);
		}
	}

	public string Key
	{
		get
		{
			return key;
		}
	}


	/// <summary>
	/// エディター用
	/// 線の色
	/// </summary>
	[SerializeField]
	public Color lineGizmosColor = Color.white;

	/// <summary>
	/// エディター用
	/// 目印の色
	/// </summary>
	[SerializeField]
	public Color nameGizmosColor = Color.white;


	public void MoveTo(GameObject tweenObj)
	{
		if(null == tweenObj)
		{
			Debug.LogError("error!! no target");
			return;
		}

		// A new table is built on each call, so no keys carry over from the previous run.
		hash = new Hashtable();
		hash["name"] = key;
		switch(posOrPath)
		{
			case POS_OR_PATH.POS:
			{
				if(VECTOR3_OR_TRANSFORM.VECTOR3 == useType)
				{
					hash["position"] = pos;
				}
				else
				{
					hash ["position"] = posTransform;
				}
				hash.Remove("path");
			}
			break;
			case POS_OR_PATH.PATH:
			{
				if(VECTOR3_OR_TRANSFORM.VECTOR3 == useType)
				{
					hash["path"] = path;
					// pathTopStart snaps the object to the first point before the tween starts, so
					// the motion begins there rather than where the object currently is.
					if(pathTopStart)
					{
						if(isLocal)
						{
							tweenObj.transform.localPosition = path[0];
						}
						else
						{
							tweenObj.transform.position = path[0];
						}
					}
				}
				else
				{
					hash["path"] = pathTransform;
					if(pathTopStart)
					{
						if(isLocal)
						{
							tweenObj.transform.localPosition = pathTransform[0].localPosition;
						}
						else
						{
							tweenObj.transform.position = pathTransform[0].position;
						}
					}
				}
				hash.Remove("position");
			}
			break;
			case POS_OR_PATH.ITWEEN_PATH:
			case POS_OR_PATH.ITWEEN_PATH_ARRAY:
			{
				Vector3[] paths = null;

				switch (useType)
				{
					case VECTOR3_OR_TRANSFORM.ITWEEN_PATH:
					{
						if(null == iTweenPathObj)
						{
							Debug.LogError("ERROR!!iTweenPathObj is null");
							return;
						}
						paths = iTweenPath.GetPath(iTweenPathObj.pathName);
					}
					break;
					case VECTOR3_OR_TRANSFORM.ITWEEN_PATH_KEY:
					{
						paths = iTweenPath.GetPath(iTweenPathKey);
					}
					break;
				}
				hash["path"] = paths;
				hash.Remove("position");

				// Only the first segment snaps to its start; later segments begin where the
				// previous one ended.
				if(pathTopStart && itweenPathIndex == 0)
				{
					tweenObj.transform.position = paths[0];
				}
			}
			break;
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

		// For chained paths, while segments remain, the complete callback is pointed at
		// OnCompleteITweenPath on this object, with this setting as its parameter, replacing the
		// callback RefreshCallback set. For example, with three keys, index 0 passes 1<3 and index
		// 1 passes 2<3, so both chain on. At index 2, 3<3 fails, the index resets to 0, and the
		// configured callback stays for the last segment.
		if(POS_OR_PATH.ITWEEN_PATH_ARRAY == posOrPath)
		{
			int useKeyNum;
			if(VECTOR3_OR_TRANSFORM.ITWEEN_PATH == useType)
			{
				useKeyNum = _iTweenPaths.Length;
			}
			else
			{
				useKeyNum = _iTweenPathKeys.Length;
			}
			if(itweenPathIndex + 1 < useKeyNum)
			{
				hash[CALLBACK_COMPLETE_TARGET] = gameObject;
				hash[CALLBACK_COMPLETE] = "OnCompleteITweenPath";
				hash[CALLBACK_COMPLETE_PARAMS] = this;
			}
			else
			{
				itweenPathIndex = 0;
			}
		}

		// A zero duration in time mode is treated as instant and goes to Skip instead of iTween.
		if(isSkip || (TIME_OR_SPEED.TIME == timeOrSpeed && 0 == time))
		{
			Skip();
		}
		else
		{
			iTween.MoveTo(tweenObj , hash);
		}
	}
	public void MoveTo()
	{
		MoveTo(tweenTarget);
	}

	/// <summary>
	/// Runs once per frame from LateUpdate while updating. Only the single-point case sets a
	/// position, and easing, delay and callbacks are not passed.
	/// </summary>
	public void MoveUpdate(GameObject tweenObj)
	{
		if(null == tweenObj)
		{
			Debug.LogError("error!! no target");
			return;
		}

		if(isSkip)
		{
			Skip();
			return;
		}
		hash = new Hashtable();
		hash["name"] = key;

		switch(posOrPath)
		{
			case POS_OR_PATH.POS:
			{
				if(VECTOR3_OR_TRANSFORM.VECTOR3 == useType)
				{
					hash["position"] = pos;
				}
				else
				{
					hash ["position"] = posTransform;
				}
				hash.Remove("path");
			}
			break;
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

		iTween.MoveUpdate(tweenObj , hash);

		// A stopTime of 0 means it runs until Stop is called. Otherwise Stop is scheduled once,
		// and the IsInvoking check keeps the per-frame calls from rescheduling it and pushing the
		// stop back.
		if(0 != stopTime && !IsInvoking("Stop"))
		{
			Invoke("Stop" , stopTime);
		}
	}
	public void MoveUpdate()
	{
		MoveUpdate(tweenTarget);
	}

	/// <summary>
	/// In update mode nothing moves here: the code clears a Stop still pending from an earlier run,
	/// arms LateUpdate and records the object to drive.
	/// </summary>
	public override void StartITween()
	{
		switch(funcType)
		{
			case FUNC_TYPE.MoveTo:
			{
				MoveTo();
			}
			break;
			case FUNC_TYPE.MoveUpdate:
			{
				CancelInvoke("Stop");
				isUpdate = true;
				updateTargetObj = tweenTarget;
			}
			break;
		}
	}

	/// <summary>
	/// Sets the end position directly: the single point, the last path entry, or the last point of
	/// the resolved iTweenPath. In the array mode that is the last point of the last segment,
	/// whatever the current index is.
	/// </summary>
	public void Skip()
	{
		switch(posOrPath)
		{
			case POS_OR_PATH.POS:
			{
				if(VECTOR3_OR_TRANSFORM.VECTOR3 == useType)
				{
					if(isLocal)
					{
						tweenTarget.transform.localPosition = pos;
					}
					else
					{
						tweenTarget.transform.position = pos;
					}
				}
				else
				{
					if(isLocal)
					{
						tweenTarget.transform.localPosition = posTransform.localPosition;
					}
					else
					{
						tweenTarget.transform.position = posTransform.position;
					}
				}
			}
			break;
			case POS_OR_PATH.PATH:
			{
				if(VECTOR3_OR_TRANSFORM.VECTOR3 == useType)
				{
					if(isLocal)
					{
						tweenTarget.transform.localPosition = path[path.Length-1];
					}
					else
					{
						tweenTarget.transform.position = path[path.Length-1];
					}
				}
				else
				{
					if(isLocal)
					{
						tweenTarget.transform.localPosition = pathTransform[pathTransform.Length-1].localPosition;
					}
					else
					{
						tweenTarget.transform.position = pathTransform[pathTransform.Length-1].position;
					}
				}
			}
			break;
			case POS_OR_PATH.ITWEEN_PATH:
			{
				switch (useType)
				{
					case VECTOR3_OR_TRANSFORM.ITWEEN_PATH:
					{
						if(null == iTweenPathObj)
						{
							Debug.LogError("ERROR!!iTweenPathObj is null");
						}
						else
						{
							Vector3[] paths = iTweenPath.GetPath(iTweenPathObj.pathName);
							tweenTarget.transform.position = paths[paths.Length-1];
						}
					}
					break;
					case VECTOR3_OR_TRANSFORM.ITWEEN_PATH_KEY:
					{
						Vector3[] paths = iTweenPath.GetPath(iTweenPathKey);
						tweenTarget.transform.position = paths[paths.Length-1];
					}
					break;
				}
			}
			break;
			case POS_OR_PATH.ITWEEN_PATH_ARRAY:
			{
				switch (useType)
				{
					case VECTOR3_OR_TRANSFORM.ITWEEN_PATH:
					{
						if(null == _iTweenPaths[_iTweenPaths.Length-1])
						{
							Debug.LogError("ERROR!!iTweenPathObj is null");
						}
						else
						{
							Vector3[] paths = iTweenPath.GetPath(_iTweenPaths[_iTweenPaths.Length-1].pathName);
							tweenTarget.transform.position = paths[paths.Length-1];
						}
					}
					break;
					case VECTOR3_OR_TRANSFORM.ITWEEN_PATH_KEY:
					{
						Vector3[] paths = iTweenPath.GetPath(_iTweenPathKeys[_iTweenPathKeys.Length-1]);
						tweenTarget.transform.position = paths[paths.Length-1];
					}
					break;
				}
			}
			break;
		}

		SkipCallbaek();

		// Resetting the index makes the next MoveTo start the chain from the first segment.
		itweenPathIndex = 0;
	}

	/// <summary>
	/// LateUpdate runs after every Update in the frame, so MoveUpdate sees target changes made
	/// during Update.
	/// </summary>
	void LateUpdate()
	{
		if(!isUpdate)
		{
			return;
		}
		MoveUpdate(updateTargetObj);
	}
	
	public override void Stop()
	{
		base.Stop();
		isUpdate = false;
		updateTargetObj = null;
	}

	/// <summary>
	/// SendMessage reaches every component on the object, so another iTweenSettingMove there can
	/// receive this message; the reference check lets only the owning setting advance.
	/// </summary>
	void OnCompleteITweenPath(iTweenSettingMove it)
	{
		if(it != this)
		{
			return;
		}

		itweenPathIndex ++;
		MoveTo();
	}
}
