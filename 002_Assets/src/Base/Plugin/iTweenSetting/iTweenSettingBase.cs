using UnityEngine;
using System.Collections;

/// <summary>
/// iTween の設定をインスペクタで持つコンポーネントの基底.
/// </summary>
[System.Serializable]
public class iTweenSettingBase : MonoBehaviour
{
	public enum TIME_OR_SPEED
	{
		TIME = 0,
		SPEED,
	}

	public enum VECTOR3_OR_TRANSFORM
	{
		VECTOR3 = 0,
		TRANSFORM,
		ITWEEN_PATH,
		ITWEEN_PATH_KEY,
	}

	/// <summary>iTween の name.</summary>
	[SerializeField]
	public string key = string.Empty;

	/// <summary>動かすオブジェクト.</summary>
	[SerializeField]
	public GameObject tweenTarget;

	[SerializeField]
	public TIME_OR_SPEED timeOrSpeed = TIME_OR_SPEED.TIME;
	[SerializeField]
	public float time;
	[SerializeField]
	public float speed;
	[SerializeField]
	public iTween.EaseType easeType = iTween.EaseType.linear;
	[SerializeField]
	public float delay;
	[SerializeField]
	public bool ignoreTimeScale;

	/// <summary>動かさずに終わりの状態にする.</summary>
	[SerializeField]
	public bool isSkip;

	/// <summary>iTween に渡す設定.</summary>
	protected Hashtable hash;

	public virtual void StartITween()
	{
	}

	public virtual void Stop()
	{
		if (tweenTarget != null)
		{
			iTween.Stop(tweenTarget);
		}
	}
}
