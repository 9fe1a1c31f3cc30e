/*
 * Turns touches on a screen-sized collider into camera control for the adventure field. One finger
 * moving past a 50-pixel threshold rotates the main camera, and two fingers pinch its field of
 * view. A tap with no swipe or pinch sends the player to the ground point it hits, and a double
 * tap tweens the camera back to its reset pose. Init must run first, since every handler returns
 * until isStart is set. The owner calls ContentLateUpdate each frame to read the raw touches,
 * while OnPress, fed by NGUI, records whether a press landed on this object; a gesture's first
 * finger that arrives without such a press is set aside until it lifts. Lock stops running tweens
 * and makes the tap, press, double-tap, swipe and zoom handlers return early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public sealed class EventCameraController : MonoBehaviour
{
	public UIRootEx    uiRoot;
	public BoxCollider boxCollider;

	public iTweenSettingValueFloat resetFieldOfView;
	public iTweenSettingRotate     resetRotate;
	public iTweenSettingValueVector2 resetDelta;
	
	public iTweenSettingValueFloat autoResetFieldOfView;
	public iTweenSettingRotate     autoResetRotate;
	
	[SerializeField] bool               isLock            = false;
	[SerializeField] ParticleSystem     movePointEffectPrefab;
	
	[SerializeField] public  Vector4           angleLimit;	// x= Left y= Right z= Up w= Down

	
	public float dragRate     = 0.1f;  // ドラッグ速度のレート
	public float zoomRate     = 0.1f;  // ズームレート
	public float zoomMin      = 37;    // ズームインの最大値
	
	//これ以上動かさなかったらリセットを入れる
	public float autoResetTime = 1;
	
	/// <summary>
	/// Accumulated swipe offset in degrees: Swip adds x to the yaw and y to the pitch of
	/// resetRotate.rotation, and clamps each component to the angleLimit range.
	/// </summary>
	Vector2 delta;
	
	internal bool isStart { get; private set; }
	
	bool    isPress      = false;
	bool    isSwip       = false;
	bool    isZoom       = false;
	/// <summary>
	/// Number of touches handled in the previous ContentLateUpdate call; comparing it with the
	/// current count shows whether a gesture is starting, a finger was added or a finger was
	/// lifted.
	/// </summary>
	int     touchCount   = 0;
	Vector2 touchPos;
	Vector2 touchStartPos;
	/// <summary>
	/// fingerId of a touch that ContentLateUpdate skips because it began without an OnPress on this
	/// object; -1 means no touch is skipped.
	/// </summary>
	int     invalidTouchId = -1;
	
	Vector3 cameraPos;
	Vector3 targetPos;
	Vector3 targetToCameraDir;
	
	Vector3 defaultPos;
	Vector3 defaultDir;
	
	/// <summary>
	/// Distance between the two pinch fingers in the previous frame, so Zoom receives the change
	/// from one frame to the next.
	/// </summary>
	float   touchLength;
	
	/// <summary>
	/// Extra trigger collider built in Init with the same size as boxCollider and shifted by -1 on
	/// z; its presses are also routed to OnPress, and it starts disabled.
	/// </summary>
	BoxCollider secondTouchCollider;

	public float left  {
		get{ return angleLimit.x;}
		set{ angleLimit.x = value;}
	}
	
	public float right {
		get{ return angleLimit.y;}
		set{ angleLimit.y = value;}
	}
	
	public float up    {
		get{ return angleLimit.z;}
		set{ angleLimit.z = value;}
	}
	
	public float under {
		get{ return angleLimit.w;}
		set{ angleLimit.w = value;}
	}
	
	EvlatroContent content;
	
	GameObject moveTarget;
	
	/// <summary>
	/// Tap marker particle, created on the first accepted tap and reused after that;
	/// movePointEffetStoped keeps ContentLateUpdate from stopping it more than once per tap.
	/// </summary>
	ParticleSystem movePointEffet;
	bool           movePointEffetStoped = false;
	
	internal Vector2 getDelta{ 
		get{ return delta;}
	}

	public Vector2 __angle
	{
		get{ return delta;}
	}
	
	// 初期化
	public void Awake()
	{
		EvlatroContent.Log("EventCameraController.Awake");
		// Sized to double the screen's pixel width and height.
		boxCollider.size = new Vector3(Screen.width * 2.0f, Screen.height * 2.0f, 1);
	}
	
	// 初期化
	internal void Init(EvlatroContent content_)
	{
		Debug.Log(EvlatroContent.DEBUG_LOG_HEADER + "EventCameraController Init");
		content = content_;
		if (content.mainCamera == null)
		{
			Debug.LogError("content.mainCamera is null");
			throw new Exception("content.mainCamera is null");
		}
		
		// Reset and the delta clear run on every call, so calling Init again recaptures the field
		// of view and drops any swipe offset; the setup below runs only on the first call because
		// isStart then stays true.
		Reset();
		delta = Vector2.zero;
		if (isStart)	return;
		
		GameObject secondButton = new GameObject();
		secondButton.transform.parent = transform;
		secondButton.layer = gameObject.layer;
		secondButton.name = "SecondTouchCollider";
		secondTouchCollider = secondButton.AddComponent<BoxCollider>();
		secondTouchCollider.isTrigger = true;
		secondTouchCollider.size = boxCollider.size;
		var center = boxCollider.center;
		center.z -= 1;
		secondTouchCollider.center = center;
		secondTouchCollider.enabled = false;
		var delegater = secondButton.AddComponent<UIButtonMessageDelegater>();
		delegater.trigger = UIButtonMessageDelegater.Trigger.Press;
		delegater.onPress = OnPress;
		// Set only after setup; if mainCamera was null, the throw above leaves it false and every
		// handler keeps returning.
		isStart = true;
	}

	public void ContentLateUpdate()
	{
		if (!isStart)	return;
		EvlatroContent.Log("EventCameraController.LateUpdate S");
		// This check runs before the camera-control checks, so the tap marker still stops once the
		// player halts, even while camera control is off.
		if (!content.player.isMove)
		{
			if (movePointEffet != null && !movePointEffetStoped)
			{
				movePointEffet.Stop(true);
				movePointEffetStoped = true;
				Debug.Log("<color=cyan>タッチポイントエフェクト停止</color>");
			}
		}
		
		if (!enabled || !gameObject.activeSelf || !content.player.joystic.isCameraControll)	return;
		EvlatroContent.Log("EventCameraController.LateUpdate M");
		
		var firstTouchId  = 0;
		var nowTouchCount = 0;
		var mouseCount    = 0;
		Vector2[] positions = new Vector2[3];
		bool isInvalidTouchFind = false;
		// At most three touches are read; the one matching invalidTouchId is skipped and the rest
		// are packed into positions in order, so positions[0] is the first valid finger.
		for (int i=0; i<3 && i<Input.touchCount; ++i)
		{
			if (invalidTouchId == Input.GetTouch(i).fingerId)
			{
				isInvalidTouchFind = true;
				continue;
			}
			if (nowTouchCount == 0)
			{
				firstTouchId = Input.GetTouch(i).fingerId;
			}
			positions[nowTouchCount] = Input.GetTouch(i).position;
			nowTouchCount++;
		}
		
		EvlatroContent.Log("mouseCount"+mouseCount+":Input.touchCount " + nowTouchCount + " isPress:"+isPress +"invalidTouchId:"+invalidTouchId);

		int activeCount= Mathf.Max(mouseCount, nowTouchCount);
		// A gesture that begins with no touches last frame and no OnPress this frame did not start
		// on this collider, so its first finger becomes the invalid one and the remaining
		// positions shift down. Example: fingers A and B arrive with no press, so A is marked
		// invalid, activeCount goes from 2 to 1, and positions[0] becomes B.
		if (!isPress && activeCount > 0 && touchCount == 0 && !isInvalidTouchFind)
		{
			--activeCount;
			invalidTouchId = firstTouchId;
			positions[0] = positions[1];
			positions[1] = positions[2];
		}
		else if (touchCount == 0 && !isInvalidTouchFind)
		{
			// Once no fingers were down last frame and the skipped finger is gone, the exclusion
			// is cleared.
			invalidTouchId = -1;
		}

		// ドラッグ動作
		if (touchCount == 0 && activeCount > 0)
		{
			// A new gesture records its start point and clears the swipe and pinch flags that
			// OnClick checks.
			touchStartPos = touchPos = positions[0];
			isSwip = false;
			isZoom = false;
		}
		if (touchCount > 1 && activeCount == 1)
		{
			// When the count drops from two or more fingers to one, the drag restarts from the
			// remaining finger so the camera does not jump.
			touchStartPos = touchPos = positions[0];
		}
		if (touchCount == 1 && activeCount == 1)
		{
			if (!isSwip)
			{
				// A single finger becomes a swipe only after moving more than 50 pixels from its
				// start. Example: start (100,100) and now (150,100) gives 50, which is not yet a
				// swipe, while (151,100) gives 51 and turns it on. Once on, it stays on until the
				// next gesture.
				if ((positions[0] - touchStartPos).magnitude > 50)
				{
					isSwip = true;
				}
			}
			
			// Passes the movement since the previous frame, not the total since the start.
			if (isSwip)
				Swip(positions[0] - touchPos);
			
			touchPos = positions[0];
		}
		
		// ピンチアウトインで拡大縮小
		if (touchCount < 2 && activeCount >= 2)
		{
			// A second finger has just arrived, so only the baseline distance is stored.
			touchLength = Vector2.Distance(positions[0], positions[1]);
		}
		if (touchCount >= 2 && activeCount >= 2)
		{
			var prevDist = touchLength;
			touchLength = Vector2.Distance(positions[0], positions[1]);
			// Spreading the fingers makes the argument negative and lowers the field of view.
			// Example: going from 200 to 220 pixels gives Zoom(-20), which subtracts 2 degrees
			// with zoomRate 0.1.
			Zoom(prevDist - touchLength);
			isZoom = true;
		}
		
		
		// Any finger down cancels a pending auto reset invoked by name.
		if (activeCount > 0)	CancelInvoke("AutoResetDefaultPosition");
		
		touchCount = activeCount;
		
		// Cleared on each call, so isPress only reflects an OnPress that arrived since the
		// previous call.
		isPress = false;
		EvlatroContent.Log("EventCameraController.LateUpdate E");
	}
	
	void OnClick()
	{
		Debug.Log(gameObject + ":OnClick");
		if (isLock || !isStart)	return;
		
		// Only a tap that was neither a swipe nor a pinch moves the player; isSwip and isZoom
		// still hold their values from the gesture that just ended.
		if (!content.player.isEvent && content.player.joystic.isCameraControll && !isSwip && !isZoom)
		{
			var touchPoint = UICamera.currentTouch.pos;
			Ray   ray     = content.mainCamera.ScreenPointToRay(new Vector3(touchPoint.x, touchPoint.y, 0.0f));
			RaycastHit     hit;
			// The ground hit within 1000 units is the candidate destination.
			if (MapManager.GetGroundCollison().Raycast(ray, out hit, 1000f))
			{
				//ユーザータップブロック
				bool hitTapBlock = false;
				List<Collider> colliderList       = MapManager.GetTapBlockColliderList();
				if (colliderList != null)
				{
					foreach (var col in colliderList)
					{
						RaycastHit     hit2;
						// A tap-block collider counts only if the ray reaches it before the
						// ground.
						if (col.Raycast(ray, out hit2, 1000f) && hit.distance > hit2.distance)
						{
							Debug.Log("<color=cyan>Touch::Hits = "+col.gameObject.name+"</color>");
							
							// rayPos is the screen point unprojected at depth 0. The player's
							// offset from rayPos is projected onto the direction to the block hit,
							// and the tap is cancelled when that projection is shorter than the
							// distance to the block. Example: a block 10 units along the ray with
							// the player projected at 6 gives 6 < 10, so the move is blocked.
							var rayPos   = content.mainCamera.ScreenToWorldPoint(new Vector3(touchPoint.x, touchPoint.y, 0.0f));
							var colToRayDir = hit2.point - rayPos;
							var colToplayer = content.player.transform.position - rayPos;
							float move = Mathf.Abs(Vector3.Dot(colToRayDir.normalized, colToplayer));
							if (move < colToRayDir.magnitude)
							{
								//何かを越えたら、移動キャンセル
								hitTapBlock = true;
							}
						}
						if (hitTapBlock)	break;
					}
				}
				if (!hitTapBlock)
				{
					CharacterController charaCon = content.player.characterController;
					// The sphere uses the character controller's radius, sits one and a half radii
					// above the ground hit, and checks for overlaps only on the player's layer.
					Vector3 spherePos = new Vector3(hit.point.x, hit.point.y + charaCon.radius * 1.5f, hit.point.z);
					int beforeLayer = content.player.gameObject.layer;
					int layerMask = (1 << beforeLayer);
					// The player is moved to layer 0 just for the check, so its own collider is
					// not matched unless it already sits on layer 0; its layer is restored right
					// after.
					content.player.gameObject.layer = 0;
					bool chack = Physics.CheckSphere(spherePos, charaCon.radius, layerMask);
					content.player.gameObject.layer = beforeLayer;
					if (!chack)
					{
						// A single TapMoveTarget object is created on the first accepted tap and
						// moved on later ones.
						if (moveTarget == null)
						{
							moveTarget = Utility.NewGameObject((ContentManager.NowContent as StandardContentAdapterForNGUI).gameObject);
							moveTarget.name = "TapMoveTarget";
						}
						moveTarget.transform.position = hit.point;
						content.player.MoveTo(moveTarget, null);
						
						if (movePointEffet == null)
						{
							movePointEffet = Utility.Instantiate<ParticleSystem>(content.player.transform.parent.gameObject, movePointEffectPrefab.gameObject);
						}
						// Stop followed by Play restarts the reused marker at the new point;
						// clearing movePointEffetStoped lets ContentLateUpdate stop it when the
						// player halts.
						movePointEffet.Stop();
						movePointEffet.transform.position = hit.point;
						movePointEffet.Play(true);
						movePointEffetStoped = false;
					}
					else
					{
						Debug.Log("<color=cyan>何かにぶつかるので移動しない</color>");
					}
				}
				else
				{
					Debug.Log("<color=cyan>マップコリジョンにぶつかるので移動しない</color>");
				}
			}
		}
	}
	
	void OnPress(bool press)
	{
		Debug.Log(gameObject + ":OnPress");
		if (isLock || !isStart)	return;
		if (!content.player.isEvent && content.player.joystic.isCameraControll)
		{
			// Both press and release are stored; ContentLateUpdate clears the value again after
			// reading it.
			isPress = press;
		}	
	}
	
	void OnDoubleClick()
	{
		if (isLock || !isStart)	return;
		if (!enabled || !gameObject.activeSelf || !content.player.joystic.isCameraControll)	return;
		ResetDefaultPosition();
	}
	
	void Reset()
	{
		// Needs Init to have set content. It captures the current field of view as the zoom-out
		// limit used by Zoom and as the target of both field-of-view tweens.
		if (content == null || content.mainCamera == null)	return;
		if (resetFieldOfView != null)		resetFieldOfView._to   = content.mainCamera.fieldOfView;
		if (autoResetFieldOfView != null)	autoResetFieldOfView._to   = content.mainCamera.fieldOfView;
	}
	
	public void Reset(CameraPointSetting setting)
	{
		// Applies the point's angle limits and zoom-in limit, then recaptures the current field of
		// view as the zoom-out limit.
		angleLimit = setting.angleLimit;
		zoomMin = setting.zoomFieldOfView;
		Reset();
	}
	
	void Swip(Vector2 delta)
	{
		if (isLock || !isStart)	return;
		if (SaveDataManager.Instance.evlatroCameraControll == CameraControll.Normal)
		{
			// Pixels are scaled to the UI root's virtual size, doubled and multiplied by dragRate.
			// Example: manualWidth 1280 on a 1920-pixel screen with dragRate 0.1 turns a 30-pixel
			// drag into 30 × 1280 / 1920 × 2 × 0.1 = 4 degrees. The clamp expects left ≤ right and
			// up ≤ under, and the two control modes differ only in sign.
			this.delta.x = Mathf.Clamp(this.delta.x + delta.x * this.uiRoot.manualWidth  / Screen.width  * 2 * dragRate, left,  right);
			this.delta.y = Mathf.Clamp(this.delta.y - delta.y * this.uiRoot.manualHeight / Screen.height * 2 * dragRate, up,    under);
		}
		else	//カメラ基準
		{
			this.delta.x = Mathf.Clamp(this.delta.x - delta.x * this.uiRoot.manualWidth  / Screen.width  * 2 * dragRate, left,  right);
			this.delta.y = Mathf.Clamp(this.delta.y + delta.y * this.uiRoot.manualHeight / Screen.height * 2 * dragRate, up,    under);
		}

		// The absolute angles are rebuilt each time from the reset rotation plus the offset, so
		// nothing accumulates in the transform.
		content.mainCamera.transform.localEulerAngles = resetRotate.rotation + new Vector3(this.delta.y,this.delta.x,0);
	}
	
	void Zoom(float delta)
	{
		if (isLock || !isStart)	return;
		if (delta != 0)
		{
			var move = delta * zoomRate;
			Debug.Log("Zoom move:" + move);
			// Clamped between zoomMin and the field of view captured by Reset, so pinching can
			// narrow the view but never widen it past the captured value.
			content.mainCamera.fieldOfView =  Mathf.Clamp(content.mainCamera.fieldOfView + move, zoomMin, resetFieldOfView._to);
		}
	}
	
	public void Lock()
	{
		// Tweens are stopped first so that a reset in progress does not keep moving the camera
		// while it is locked.
		StopResetDefaultPosition();
		isLock = true;
	}
	
	public void UnLock()
	{
		isLock = false;
	}
	
	public void ResetDefaultPosition()
	{
		Debug.Log("ResetDefaultPosition");

		// The reset pose keeps the player's facing with the preset's pitch; it is rebuilt from the
		// player each time and overwrites resetRotate.rotation.
		var playerRot = content.player.transform.localRotation.eulerAngles;
		playerRot.x             = resetRotate.rotation.x;
		resetRotate.rotation = playerRot;
		
		resetFieldOfView._from = content.mainCamera.fieldOfView;
		resetFieldOfView.StartITween();
		resetRotate.RotateTo(content.mainCamera.gameObject);
		// The offset tween copies the rotation's ease and time, so delta reaches its target
		// together with the camera.
		resetDelta.easeType = resetRotate.easeType;
		resetDelta.time     = resetRotate.time;
		resetDelta._from = delta;
		resetDelta.StartITween();
	}
	
	public void StopResetDefaultPosition()
	{
		Debug.Log("StopResetDefaultPosition");
		// Each Stop runs only when that setting has a tweenTarget.
		if (resetFieldOfView.tweenTarget != null)	resetFieldOfView.Stop();
		if (resetRotate.tweenTarget      != null)	resetRotate.Stop();
		if (resetDelta.tweenTarget       != null)	resetDelta.Stop();
		
		if (autoResetFieldOfView.tweenTarget != null)	autoResetFieldOfView.Stop();
		if (autoResetRotate.tweenTarget      != null)	autoResetRotate.Stop();
		
		CancelInvoke("AutoResetDefaultPosition");
	}
	
	void UpdateFieldOfView(float val)
	{
		if (!isStart)	return;
		// Ignored before Init.
		content.mainCamera.fieldOfView = val;
	}
	
	void UpdateDelta(Vector2 val)
	{
		// Overwrites the accumulated offset, so the next Swip starts from val.
		delta = val;
	}

	void AutoResetDefaultPosition()
	{
		// Skips when a setting is missing, the component is off, or the player is in an event, is
		// moving or has no camera control.
		if (autoResetFieldOfView == null ||
		    autoResetRotate      == null ||
		    !enabled || !gameObject.activeSelf || this == null || content.mainCamera == null || content.player.isEvent || content.player.isMove || !content.player.joystic.isCameraControll)	return;
		Debug.Log("AutoResetDefaultPosition");
		autoResetFieldOfView._from = content.mainCamera.fieldOfView;
		autoResetFieldOfView.StartITween();
		autoResetRotate.RotateTo(content.mainCamera.gameObject);
		// Uses the auto-reset field of view and rotation but the shared resetDelta tween, timed
		// with the auto rotation's ease and time.
		resetDelta.easeType = autoResetRotate.easeType;
		resetDelta.time     = autoResetRotate.time;
		resetDelta._from = delta;
		resetDelta.StartITween();
	}
}
