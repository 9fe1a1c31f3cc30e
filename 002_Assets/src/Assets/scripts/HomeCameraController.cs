/*
 * Turns NGUI press, drag and double-click events into camera motion: one finger rotates the camera
 * by an offset from a reset rotation, two fingers change the field of view. The offset lives in
 * delta (x yaw, y pitch) and is clamped to limits held in angleLimit, which Reset shifts whenever
 * the base angle changes. Releasing a press schedules an automatic return to the default view
 * after autoResetTime seconds; pressing or dragging cancels it. Reset, LookTarget and the reset
 * methods share iTween settings whose targets also bound the zoom range, so Init must run before
 * any input arrives.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class HomeCameraController : MonoBehaviour {

	[SerializeField]
	public UIRootEx uiRoot;
	[SerializeField]
	public float dragRate = 0.1f;
	[SerializeField]
	public float zoomRate = 0.1f;
	[SerializeField]
	public BoxCollider boxCollider;
	[SerializeField]
	public iTweenSettingValueFloat resetFieldOfView;
	[SerializeField]
	public iTweenSettingRotate resetRotate;
	[SerializeField]
	public iTweenSettingValueVector2 resetDelta;
	[SerializeField]
	public iTweenSettingValueFloat autoResetFieldOfView;
	[SerializeField]
	public iTweenSettingRotate autoResetRotate;
	[SerializeField]
	public float zoomMin = 37;
	[SerializeField]
	public float autoResetTime = 1.0f;
	[SerializeField]
	private bool isLock = false;

	/// <summary>
	/// The Rect is reused as four angle limits: x left, y right, width up, height under.
	/// </summary>
	[Slider( "Left", 0f, 90f, true, "Right", 0f, 90f, false, "Up", 0f, 90f, true, "Down", 0f, 90f, false )]
	public Rect angleLimit;

	public float left {
		get { return angleLimit.x; }
		set { angleLimit.x = value; }
	}
	public float right {
		get { return angleLimit.y; }
		set { angleLimit.y = value; }
	}
	public float up {
		get { return angleLimit.width; }
		set { angleLimit.width = value; }
	}
	public float under {
		get { return angleLimit.height; }
		set { angleLimit.height = value; }
	}
	private Vector2 delta = Vector2.zero;
	private int touchCount = 0;

	private Vector3 cameraPos;
	private Vector3 targetPos;
	private Vector3 targetToCameraDir;

	private int touchFirstNo = 0;
	private int touchSecondNo = 0;
	private Vector3 defaultPos;
	private Vector3 defaultDir;
	private float touchLength;

	private Camera mainCamera;

	public Vector2 __angle {
		get {
			return delta;
		}
	}

	/// <summary>
	/// The collider spans twice the screen size so drags anywhere on screen hit it; Reset with
	/// equal angles leaves the limits unshifted.
	/// </summary>
	internal void Init(Camera mainCamera) {
		this.mainCamera = mainCamera;
		boxCollider.size = new Vector3( Screen.width * 2f, Screen.height * 2f,
			1f );
		Reset( mainCamera.transform.localEulerAngles, mainCamera.transform.localEulerAngles );
	}

	public void Update() {
		// With fewer than two touches the pinch distance is cleared, so the next pinch's first
		// Zoom call only records a distance.
		if( Mathf.Max( touchCount, Input.touchCount ) < 2 ) {
			touchLength = 0f;
		}
	}

	/// <summary>
	/// Counts presses and remembers which touch indices started the pinch; the count never drops
	/// below zero on release.
	/// </summary>
	public void OnPress( bool isPressed ) {
		if( isLock ) {
			return;
		}

		if( isPressed ) {
			touchCount++;
			if( touchCount == 1 ) {
				touchFirstNo = Input.touchCount - 1;
			}
			else if( touchCount == 2 ) {
				touchSecondNo = Input.touchCount - 1;
				touchLength = Vector2.Distance( Input.touches[ touchFirstNo ].position, Input.touches[ touchSecondNo ].position );
			}
		}
		else {
			touchCount = Mathf.Max( touchCount - 1, 0 );
			touchFirstNo = Mathf.Max( touchSecondNo, Input.touchCount - 1 );
			touchSecondNo = Mathf.Max( touchSecondNo, Input.touchCount - 1 );
		}

		// Pressing stops any reset animation and pending auto-reset; releasing reschedules the
		// auto-reset.
		if( isPressed ) {
			StopResetDefaultPosition();

			CancelInvoke( "AutoResetDefaultPosition" );
		}
		else {
			Invoke( "AutoResetDefaultPosition", autoResetTime );
		}
	}

	private void OnDrag(Vector2 delta) {
		if( isLock ) {
			return;
		}

		if( !enabled || !gameObject.activeSelf ) {
			return;
		}

		// Taking the larger count lets a mouse drag, where Input.touchCount is 0, act as one
		// touch; three or more touches do nothing.
		switch( Mathf.Max( touchCount, Input.touchCount ) ) {
		case 1:
			Swip( delta );
			break;
		case 2:
			Zoom( delta );
			break;
		}

		CancelInvoke( "AutoResetDefaultPosition" );
	}

	private void OnDoubleClick() {
		if( isLock ) {
			return;
		}

		if( !enabled || !gameObject.activeSelf ) {
			return;
		}

		ResetDefaultPosition();
	}

	/// <summary>
	/// Stores the current field of view as the reset target, which also becomes the zoom maximum.
	/// Limits shift by the gap between the two angles: with centerAngle.y 10, resetAngle.y 30, left
	/// -20 and right 20, they become -40 and 0.
	/// </summary>
	internal void Reset( Vector3 resetAngle, Vector3 centerAngle ) {
		delta = Vector2.zero;
		if( resetFieldOfView != null ) {
			resetFieldOfView._to = mainCamera.fieldOfView;
		}
		if( resetRotate != null ) {
			resetRotate.tweenTarget = mainCamera.gameObject;
			resetRotate.rotation = resetAngle;
		}
		if( autoResetFieldOfView != null ) {
			autoResetFieldOfView._to = mainCamera.fieldOfView;
		}
		if( autoResetRotate != null ) {
			autoResetRotate.tweenTarget = mainCamera.gameObject;
			autoResetRotate.rotation = resetAngle;
		}

		left	-= resetAngle.y - centerAngle.y;
		right	-= resetAngle.y - centerAngle.y;
		up		-= resetAngle.x - centerAngle.x;
		under	-= resetAngle.x - centerAngle.x;
	}

	/// <summary>
	/// Derives delta from the angle relative to resetRotate.rotation, swapping axes: rotation
	/// (10,20,0) and angle (15,50,0) give delta (30,5). The result is not clamped.
	/// </summary>
	internal void SetAngle(Vector3 angle) {
		mainCamera.transform.localEulerAngles = angle;
		Vector3 dir = angle - resetRotate.rotation;
		delta.x = dir.y;
		delta.y = dir.x;

		CancelInvoke("AutoResetDefaultPosition");
		Invoke("AutoResetDefaultPosition", autoResetTime);
	}

	private void Swip( Vector2 delta ) {
		// Converts pixels to UI units and scales: manualWidth 1280, Screen.width 640, drag 10,
		// dragRate 0.1 gives 10*1280/640*2*0.1 = 4 degrees. Clamp needs left no greater than
		// right.
		this.delta.x	= Mathf.Clamp( this.delta.x + ( delta.x * uiRoot.manualWidth / Screen.width * 2f * dragRate ), left, right );
		// The Normal option subtracts vertical drag; any other option inverts the pitch direction.
		if ( SaveDataManager.Instance.option.homeCameraControll == CameraControll.Normal ) {
			this.delta.y	= Mathf.Clamp( this.delta.y - ( delta.y * uiRoot.manualHeight / Screen.height * 2f * dragRate ), up, under );
		} else {
			this.delta.y	= Mathf.Clamp( this.delta.y + ( delta.y * uiRoot.manualHeight / Screen.height * 2f * dragRate ), up, under );
		}
		mainCamera.transform.localEulerAngles = resetRotate.rotation + new Vector3( this.delta.y, this.delta.x, 0 );
	}

	/// <summary>
	/// Pinching in raises the field of view: distances 200 then 180 with zoomRate 0.1 add 2
	/// degrees, clamped between zoomMin and resetFieldOfView._to.
	/// </summary>
	private void Zoom( Vector2 delta ) {
		float preTouchLength = touchLength;
		touchLength = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
		if (preTouchLength == 0 ) {
			return;
		}
		if ( preTouchLength != touchLength ) {
			float diff = (preTouchLength - touchLength) * zoomRate;
			mainCamera.fieldOfView = Mathf.Clamp( mainCamera.fieldOfView + diff, zoomMin, resetFieldOfView._to );
		}
	}

	/// <summary>
	/// Stopping first keeps a running reset animation from moving the camera while locked.
	/// </summary>
	public void Lock() {
		StopResetDefaultPosition();
		isLock = true;
	}

	public void UnLock() {
		isLock = false;
	}

	/// <summary>
	/// resetDelta copies the ease and duration of resetRotate so delta changes in step with the
	/// camera rotation.
	/// </summary>
	public void ResetDefaultPosition() {
		Debug.Log( "ResetDefaultPosition" );
		resetFieldOfView._from	= mainCamera.fieldOfView;
		resetFieldOfView.StartITween();
		resetRotate.RotateTo( mainCamera.gameObject );
		resetDelta.easeType		= resetRotate.easeType;
		resetDelta.time			= resetRotate.time;
		resetDelta._from		= delta;
		resetDelta.StartITween();
	}

	/// <summary>
	/// Only settings that have a tween target are stopped.
	/// </summary>
	public void StopResetDefaultPosition() {
		Debug.Log( "StopResetDefaultPosition" );
		if( resetFieldOfView.tweenTarget != null ) {
			resetFieldOfView.Stop();
		}
		if( resetRotate.tweenTarget != null ) {
			resetRotate.Stop();
		}
		if( resetDelta.tweenTarget != null ) {
			resetDelta.Stop();
		}
		if( autoResetFieldOfView.tweenTarget != null ) {
			autoResetFieldOfView.Stop();
		}
		if( autoResetRotate.tweenTarget != null ) {
			autoResetRotate.Stop();
		}
		CancelInvoke( "AutoResetDefaultPosition" );
	}

	/// <summary>
	/// Finds the Euler angles that face target by calling LookAt and then restoring the old angles,
	/// and tweens toward them. Overwriting resetRotate.rotation and resetFieldOfView._to makes the
	/// new view the base for swipes and the zoom maximum, which is why delta is tweened back to
	/// zero.
	/// </summary>
	public void LookTarget( Vector3 target, float fov, float time ) {
		Debug.Log( "LookTarget" );
		resetFieldOfView._from	= mainCamera.fieldOfView;
		resetFieldOfView._to	= fov;
		resetFieldOfView.time	= time;
		resetFieldOfView.StartITween();

		var cpos = mainCamera.transform.localEulerAngles;
		mainCamera.transform.LookAt( target );
		var ret = mainCamera.transform.localEulerAngles;
		mainCamera.transform.localEulerAngles = cpos;

		resetDelta.time			= resetRotate.time;
		resetRotate.rotation	= ret;
		resetRotate.RotateTo( mainCamera.gameObject );
		resetDelta.easeType		= resetRotate.easeType;
		resetDelta.time			= resetRotate.time;
		resetDelta._from		= delta;
		resetDelta._to			= Vector2.zero;
		resetDelta.StartITween();
	}

	private void UpdateFieldOfView( float val ) {
		mainCamera.fieldOfView = val;
	}

	private void UpdateDelta( Vector2 val ) {
		delta = val;
	}

	/// <summary>
	/// Runs by name through Invoke and skips if the settings are missing or the component is
	/// disabled or inactive. Rotation and field of view use the auto-reset settings, while delta
	/// reuses resetDelta with the auto-reset timing.
	/// </summary>
	private void AutoResetDefaultPosition() {
		if ( autoResetFieldOfView == null || autoResetRotate == null || !enabled || !gameObject.activeSelf || this == null ) {
			return;
		}
		Debug.Log( "AutoResetDefaultPosition" );
		autoResetFieldOfView._from	= mainCamera.fieldOfView;
		autoResetFieldOfView.StartITween();
		autoResetRotate.RotateTo( mainCamera.gameObject );
		resetDelta.easeType			= autoResetRotate.easeType;
		resetDelta.time				= autoResetRotate.time;
		resetDelta._from			= delta;
		resetDelta.StartITween();
	}
}
