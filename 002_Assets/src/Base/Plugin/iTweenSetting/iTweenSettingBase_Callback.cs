using UnityEngine;
using System.Collections;

/// <summary>
/// コールバック (開始・更新・完了の SendMessage 先) を持つ iTween 設定の基底.
/// </summary>
[System.Serializable]
public class iTweenSettingBase_Callback : iTweenSettingBase
{
	public enum CALLBACK_TYPE
	{
		ON_START = 0,
		ON_UPDATE,
		ON_COMPLETE,
	}

	public const int CALLBACK_TYPE_START = 1 << (int)CALLBACK_TYPE.ON_START;
	public const int CALLBACK_TYPE_UPDATE = 1 << (int)CALLBACK_TYPE.ON_UPDATE;
	public const int CALLBACK_TYPE_COMPLATE = 1 << (int)CALLBACK_TYPE.ON_COMPLETE;

	// iTween のハッシュのキー
	public const string CALLBACK_START_TARGET = "onstarttarget";
	public const string CALLBACK_START = "onstart";
	public const string CALLBACK_START_PARAMS = "onstartparams";
	public const string CALLBACK_UPDATE_TARGET = "onupdatetarget";
	public const string CALLBACK_UPDATE = "onupdate";
	public const string CALLBACK_COMPLETE_TARGET = "oncompletetarget";
	public const string CALLBACK_COMPLETE = "oncomplete";
	public const string CALLBACK_COMPLETE_PARAMS = "oncompleteparams";

	/// <summary>使うコールバック (CALLBACK_TYPE_* の組み合わせ).</summary>
	[SerializeField]
	public int useCallback;

	[SerializeField]
	public GameObject startTarget;
	[SerializeField]
	public string startTargetFunc = string.Empty;
	public object startTargetParam;

	[SerializeField]
	public GameObject updateTarget;
	[SerializeField]
	public string updateTargetFunc = string.Empty;

	[SerializeField]
	public GameObject completeTarget;
	[SerializeField]
	public string completeTargetFunc = string.Empty;
	public object completeTargetParam;

	/// <summary>
	/// コールバックを登録する.
	/// </summary>
	public void AddCallback(CALLBACK_TYPE type, GameObject target, string func)
	{
		switch (type)
		{
		case CALLBACK_TYPE.ON_START:
			startTarget = target;
			startTargetFunc = func;
			break;
		case CALLBACK_TYPE.ON_UPDATE:
			updateTarget = target;
			updateTargetFunc = func;
			break;
		case CALLBACK_TYPE.ON_COMPLETE:
			completeTarget = target;
			completeTargetFunc = func;
			break;
		}
		useCallback |= 1 << (int)type;
	}

	/// <summary>
	/// 使うコールバックをハッシュに入れる.
	/// </summary>
	protected void RefreshCallback()
	{
		if (hash == null)
		{
			hash = new Hashtable();
		}
		if (IsUse(CALLBACK_TYPE.ON_START) && startTarget != null)
		{
			hash[CALLBACK_START_TARGET] = startTarget;
			hash[CALLBACK_START] = startTargetFunc;
			if (startTargetParam != null)
			{
				hash[CALLBACK_START_PARAMS] = startTargetParam;
			}
		}
		if (IsUse(CALLBACK_TYPE.ON_UPDATE) && updateTarget != null)
		{
			hash[CALLBACK_UPDATE_TARGET] = updateTarget;
			hash[CALLBACK_UPDATE] = updateTargetFunc;
		}
		if (IsUse(CALLBACK_TYPE.ON_COMPLETE) && completeTarget != null)
		{
			hash[CALLBACK_COMPLETE_TARGET] = completeTarget;
			hash[CALLBACK_COMPLETE] = completeTargetFunc;
			if (completeTargetParam != null)
			{
				hash[CALLBACK_COMPLETE_PARAMS] = completeTargetParam;
			}
		}
	}

	/// <summary>
	/// スキップした時: 開始と完了のコールバックをすぐ呼ぶ.
	/// </summary>
	protected void SkipCallbaek()
	{
		if (IsUse(CALLBACK_TYPE.ON_START))
		{
			Send(startTarget, startTargetFunc, startTargetParam);
		}
		CallComplete();
	}

	/// <summary>
	/// 完了のコールバックを呼ぶ.
	/// </summary>
	public void CallComplete()
	{
		if (IsUse(CALLBACK_TYPE.ON_COMPLETE))
		{
			Send(completeTarget, completeTargetFunc, completeTargetParam);
		}
	}

	private bool IsUse(CALLBACK_TYPE type)
	{
		return (useCallback & (1 << (int)type)) != 0;
	}

	private static void Send(GameObject target, string func, object param)
	{
		if (target == null || string.IsNullOrEmpty(func))
		{
			return;
		}
		if (param == null)
		{
			target.SendMessage(func, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			target.SendMessage(func, param, SendMessageOptions.DontRequireReceiver);
		}
	}
}
