/*
 * Plays one camera shot made of up to four iTween parts (move, rotate, field of view and look),
 * selected by bits in useType. StartCamera fades the screen first when isTakeCamera is set, then
 * CameraAnimate registers the point with the manager, clears endType, starts each enabled part and
 * calls the completion handler directly for each disabled one. Each completion handler adds its
 * bit to endType and calls OnComplate, which acts only once all four bits are present. At that
 * point it resets the event camera controller and sends completeFunc to completeTaeget. Stop is
 * used by the manager when switching away and stops any enabled part that has not finished.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraPointSetting : MonoBehaviour
{
	public enum USE_TYPE
	{
		MOVE,
		ROTATE,
		FIELD_OF_VIEW,
		LOOK
	}

	/// <summary>
	/// DEFAULT is bits 0 to 2, 1|2|4 = 7; MASK adds LOOK (8) for 15. OnComplate compares endType
	/// with MASK, so all four bits are needed whatever useType holds.
	/// </summary>
	public static readonly int USE_TYPE_DEFAULT = (1 << ((int)USE_TYPE.MOVE) | (1 << (int)USE_TYPE.ROTATE) | (1 << (int)USE_TYPE.FIELD_OF_VIEW));
	public static readonly int USE_TYPE_MASK = (1 << ((int)USE_TYPE.MOVE) | (1 << (int)USE_TYPE.ROTATE) | (1 << (int)USE_TYPE.FIELD_OF_VIEW) | (1 << (int)USE_TYPE.LOOK));

	[SerializeField]
	public CameraPointManager manager;

	[SerializeField]
	public Camera targetCamera;

	[SerializeField]
	public float zoomFieldOfView = 37.0f;

	/// <summary>
	/// x, y, z and w are exposed as left, right, up and under.
	/// </summary>
	[SerializeField]
	public Vector4 angleLimit;
	public float left { get { return this.angleLimit.x; } set { this.angleLimit.x = value; } }
	public float right { get { return this.angleLimit.y; } set { this.angleLimit.y = value; } }
	public float up { get { return this.angleLimit.z; } set { this.angleLimit.z = value; } }
	public float under { get { return this.angleLimit.w; } set { this.angleLimit.w = value; } }


    /// <summary>
    /// Object that receives completeFunc by SendMessage when the whole shot completes.
    /// </summary>
    [SerializeField]
    private Transform _complateTarget;
	public Transform completeTaeget
	{
		get { return this._complateTarget; }
		set { this._complateTarget = value; }
	}

	[SerializeField]
	private string _complateTargetFunc;
	public string completeFunc
	{
		get { return this._complateTargetFunc; }
		set { this._complateTargetFunc = value; }
	}

	[SerializeField]
	public iTweenSettingMove moveSetting;

	[SerializeField]
	public iTweenSettingRotate rotateSetting;

	[SerializeField]
	public iTweenSettingValueFloat fieldOfViewSetting;

	[SerializeField]
	public iTweenSettingLook lookSetting;
	
	/// <summary>
	/// Bit flags indexed by USE_TYPE; for example, 5 enables MOVE (1) and FIELD_OF_VIEW (4).
	/// </summary>
	[SerializeField]
	public int useType;

	/// <summary>
	/// Copied into each tween setting just before it starts.
	/// </summary>
	[SerializeField]
	public bool isSkip;

	/// <summary>
	/// The manager turns these off when it switches to this point.
	/// </summary>
	[SerializeField]
	public CameraPointTrigger[] triggers;

	/// <summary>
	/// Bits of the parts that have finished during the current run; reset to 0 at the start of
	/// CameraAnimate.
	/// </summary>
	private int endType;

	/// <summary>
	/// When false, CameraAnimate does not call the manager's SwitchCameraPoint.
	/// </summary>
	virtual public bool isSwitchCameraPoint { get { return true; } }


	/// <summary>
	/// Longest time among the enabled parts, or 0 if none; for example, useType 3 with a move time
	/// of 1.5 and a rotate time of 2 gives 2.
	/// </summary>
	public float productionTime
	{
		get
		{
			float pt = 0.0f;

			if ((this.useType & (1 << (int)USE_TYPE.MOVE)) != 0)
			{
				pt = Mathf.Max(pt, moveSetting.time);
			}

			if ((this.useType & (1 << (int)USE_TYPE.ROTATE)) != 0)
			{
				pt = Mathf.Max(pt, rotateSetting.time);
			}

			if ((this.useType & (1 << (int)USE_TYPE.FIELD_OF_VIEW)) != 0)
			{
				pt = Mathf.Max(pt, fieldOfViewSetting.time);
			}

			if ((this.useType & (1 << (int)USE_TYPE.LOOK)) != 0)
			{
				pt = Mathf.Max(pt, lookSetting.time);
			}

			return pt;
		}
	}

    /// <summary>
    /// Taken from the current content the first time the shot animates, then reused.
    /// </summary>
    private EventCameraController cameraController;
    internal bool isTakeCamera;

    public void StartCamera()
	{
        // Unity cannot start a coroutine on an inactive object, so the call only logs and returns.
        if (!this.gameObject.activeSelf || !this.enabled)
        {
            Debug.Log("Dont't Active:" + this.name);
            return;
        }

        StartCoroutine(PreProcessSequential());
    }

    private IEnumerator PreProcessSequential()
    {
        EvlatroContent content = ContentManager.NowContent as EvlatroContent;
        if (content != null && this.isTakeCamera)
        {
            content.menuContent.fadeScreen.FadeIn();
            // Waits for the fade-in time plus 0.1 seconds before animating.
            float waitTime = content.menuContent.fadeScreen.alphaFade.fadeInSetting.time + 0.1f;
            yield return new WaitForSeconds(waitTime);
        }

        CameraAnimate();
    }

    private void CameraAnimate()
    {
        EvlatroContent content = ContentManager.NowContent as EvlatroContent;
        if (this.cameraController == null && content != null)
        {
            this.cameraController = content.cameraController;
        }

        Debug.Log(this);//デバッグ情報
        if (this.cameraController != null)
        {
            this.cameraController.StopResetDefaultPosition();
        }

        //カメラを切り替える
        if (this.manager != null && this.isSwitchCameraPoint)
        {
            this.manager.SwitchCameraPoint(this);
        }

        //終了フラグを下す
        this.endType = 0;

        if (content != null && this.isTakeCamera)
        {
            //シーンを暗くして
            content.menuContent.fadeScreen.FadeIn();
        }

        if ((this.useType & (1 << (int)USE_TYPE.MOVE)) != 0)
        {
            this.moveSetting.isSkip = this.isSkip;
            this.moveSetting.StartITween();
        }
        else
        {
            this.OnCompleteMove();
        }

        if ((this.useType & (1 << (int)USE_TYPE.ROTATE)) != 0)
        {
            this.rotateSetting.isSkip = this.isSkip;
            this.rotateSetting.StartITween();
        }
        else
        {
            this.OnCompleteRotate();
        }

        if ((this.useType & (1 << (int)USE_TYPE.FIELD_OF_VIEW)) != 0)
        {
            this.fieldOfViewSetting.isSkip = this.isSkip;
            // Starts the field-of-view tween from the camera's current value; OnUpdateFieldOfView
            // writes each tweened value back to the camera.
            this.fieldOfViewSetting._from = this.targetCamera.fieldOfView;
            this.fieldOfViewSetting.ValueTo(this.gameObject);
        }
        else
        {
            this.OnCompleteFieldOfView();
        }

        if ((this.useType & (1 << (int)USE_TYPE.LOOK)) != 0)
        {
            this.lookSetting.isSkip = this.isSkip;
            this.lookSetting.StartITween();

            // With skip on, the look part is marked complete immediately, which also stops the
            // look tween.
            if (this.isSkip)
            {
                this.OnCompleteLook();
            }
        }
        else
        {
            this.OnCompleteLook();
        }
    }

	/// <summary>
	/// Logs an error when the point is inactive or disabled but still records completion.
	/// </summary>
	private void OnCompleteMove()
	{
		if (!this.gameObject.activeSelf || !this.enabled)
		{
			Debug.LogError("invalid OnCompleteMove " + this.gameObject.activeSelf + ":" + this.enabled);
		}

		//終了フラグを立てて
		this.endType |= 1 << (int)USE_TYPE.MOVE;

		//キーが設定されていれば
		if (this.moveSetting != null)
		{
			//ループしていれば
			if (this.moveSetting.funcType == iTweenSettingMove.FUNC_TYPE.LOOP)
			{
				//停止させる
				this.moveSetting.Stop();
			}
		}

		//全部終えていたら初期位置に戻す
		this.OnComplate();
	}

	private void OnCompleteRotate()
	{
		if (!this.gameObject.activeSelf || !this.enabled)
		{
			Debug.LogError("invalid OnCompleteRotate " + this.gameObject.activeSelf + ":" + this.enabled);
		}

		//終了フラグを立てて
		this.endType |= 1 << (int)USE_TYPE.ROTATE;
		this.OnComplate();
	}

	/// <summary>
	/// Ignores updates while the object is inactive or the component is disabled.
	/// </summary>
	private void OnUpdateFieldOfView(float value)
	{
		if (!this.gameObject.activeSelf || !this.enabled)
		{
			return;
		}

		this.targetCamera.fieldOfView = value;
	}

	private void OnCompleteFieldOfView()
	{
		if (!this.gameObject.activeSelf || !this.enabled)
		{
			Debug.LogError("invalid OnCompleteLook " + this.gameObject.activeSelf + ":" + this.enabled);
		}

		//終了フラグを立てて
		this.endType |= 1 << (int)USE_TYPE.FIELD_OF_VIEW;
		this.OnComplate();
	}

	private void OnCompleteLook()
	{
		if (!this.gameObject.activeSelf || !this.enabled)
		{
			Debug.LogError("invalid OnCompleteLook " + this.gameObject.activeSelf + ":" + this.enabled);
		}

		//終了フラグを立てて
		this.endType |= 1 << (int)USE_TYPE.LOOK;

		//キーが設定されていれば
		if (this.lookSetting != null)
		{
			this.lookSetting.Stop();
		}

		this.OnComplate();
	}



	/// <summary>
	/// Acts only when endType equals 15. For example, with useType 1, CameraAnimate sets the
	/// rotate, field-of-view and look bits directly (14), and the move completion adds 1 to reach
	/// 15.
	/// </summary>
	private void OnComplate()
	{
		if (this.endType == CameraPointSetting.USE_TYPE_MASK)
		{
			Debug.Log("OnComplete:" + this.name);

			if (GlobalDefinition.ENABLE_DEBUG)
			{
				GameObject obj = GameObject.Find("DebugScreen");
				if (obj != null && obj.GetComponent<EvlatroDebugScreen>() != null)
				{
					obj.GetComponent<EvlatroDebugScreen>().AddLog("CameraPointOnComplete:" + this.endType + "\n");
				}
			}

			if (this.cameraController != null)
			{
				// Hands this point to the camera controller's Reset.
				this.cameraController.Reset(this);
			}

			// The message is optional for the receiver, so a missing method raises no error.
			if (this.completeTaeget != null && this.completeFunc != string.Empty)
			{
				this.completeTaeget.gameObject.SendMessage(this.completeFunc, SendMessageOptions.DontRequireReceiver);
			}
		}
	}


	//スイッチの連続で使う場合を考慮
	public void Stop()
	{
		// Only parts that are in useType and whose bit is not yet in endType are stopped and
		// completed; finished and unused parts are left alone.
		if ((this.useType & (1 << (int)USE_TYPE.MOVE)) != 0 && (this.endType & (1 << (int)USE_TYPE.MOVE)) == 0)
		{
			this.moveSetting.Stop();
			this.moveSetting.CallComplete();
		}

		if ((this.useType & (1 << (int)USE_TYPE.ROTATE)) != 0 && (this.endType & (1 << (int)USE_TYPE.ROTATE)) == 0)
		{
			this.rotateSetting.Stop();
			this.rotateSetting.CallComplete();
		}

		if ((this.useType & (1 << (int)USE_TYPE.FIELD_OF_VIEW)) != 0 && (this.endType & (1 << (int)USE_TYPE.FIELD_OF_VIEW)) == 0)
		{
			this.fieldOfViewSetting.Stop();
			this.fieldOfViewSetting.CallComplete();
		}

		if ((this.useType & (1 << (int)USE_TYPE.LOOK)) != 0 && (this.endType & (1 << (int)USE_TYPE.LOOK)) == 0)
		{
			this.lookSetting.Stop();
			this.lookSetting.CallComplete();
		}
	}
}
