/*
 * Turns finger drags over a screen-sized box collider into a clamped local rotation of the camera
 * hung under rotY, added on top of the auto-rotation setting's base rotation. OnDrag adds each
 * drag into delta, scaled from screen pixels to the UI root's manual size. OnPress stops the auto
 * tween while a finger is down, then restarts it and zeroes delta on release. StartCameraPoint
 * locks input, loads a new angle limit and stops the tween. EndCameraPoint makes the camera's
 * current angle the new base and unlocks.
 */
using System;
using UnityEngine;

/// <summary>
/// 誤爆防止のInvisibleWallにアタッチするスクリプト
/// </summary>
[Serializable]
public class EvlatroDragCameraWindow : MonoBehaviour {

	/// <summary>ドラッグ反応範囲のcollider</summary>
	[SerializeField] private BoxCollider boxCollider;
	/// <summary>カメラをぶら下げているヘッドオブジェクト</summary>
	[SerializeField] private Transform rotY;
	/// <summary>ぶら下げられているカメラ</summary>
	[SerializeField] private Transform cameraObj;
	/// <summary>自動回転</summary>
	[SerializeField] private iTweenSettingRotate cancelSetting;
	/// <summary>ドラッグしてカメラを回転させる係数</summary>
	[SerializeField] private float dragRate = 1.0f;
	/// <summary>自動回転に切り替えるか</summary>
	[SerializeField] private bool isAutoCancel = true;
	/// <summary>指のドラッグ数値</summary>
	[SerializeField] private Vector2 delta;

	/// <summary>
	/// Supplies manualWidth and manualHeight for the pixel-to-UI conversion in OnDrag; if left
	/// unset it is looked up among the parents in Start.
	/// </summary>
	public UIRootEx uiRoot;

	/// <summary>
	/// True from StartCameraPoint until EndCameraPoint; while set, OnDrag and OnPress return at
	/// once.
	/// </summary>
	private bool isLock;

	/// <summary>上下左右の角度制限</summary>
	public Vector4 angleLimit { get; set; }
	/// <summary>
	/// left and up negate x and z, so angleLimit holds magnitudes: (30, 40, 10, 20) gives a yaw
	/// range of -30..40 and a pitch range of -10..20 degrees.
	/// </summary>
	public float left { get { return -angleLimit.x; } }
	public float right { get { return angleLimit.y; } }
	public float up { get { return -angleLimit.z; } }
	public float under { get { return angleLimit.w; } }
	public GameObject cameraPosObj { get { return rotY.gameObject; } }

	/// <summary>
	/// Awake.
	/// </summary>
	public void Awake() {

		//親のpositionとrotationをリセット
		rotY.transform.localPosition = Vector3.zero;
		// Both transforms start from identity, so later rotations are relative only to this
		// object.
		rotY.transform.localRotation = Quaternion.identity;
		//子（ドラッグカメラ）のpositionをリセット
		cameraObj.transform.localPosition = Vector3.zero;
		cameraObj.transform.localRotation = Quaternion.identity;

	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Start () {

		//boxColliderが指定されていなければ、
		if ( boxCollider == null ) {
			//自分にアタッチされているboxColliderを取得
			boxCollider = (BoxCollider)base.collider;
		}
		
		//指の反応範囲を拡張
		boxCollider.size = new Vector3((float)Screen.width, (float)Screen.height, 1);

		// Runs after the collider setup, so a uiRoot assigned in the inspector takes priority over
		// the parent search.
		if ( uiRoot == null) {
			uiRoot = NGUITools.FindInParents<UIRootEx>(gameObject);
		}

	}

	/// <summary>
	/// ドラッグ処理
	/// </summary>
	/// <param name="delta"></param>
	private void OnDrag (Vector2 delta) {
		
		if(isLock) {
			return;
		}
		
		//enableがfalseだったら無反応
		if ( enabled && gameObject.activeSelf ) {

			//dragの差分をdelta(Global)に加算
			this.delta.x += delta.x * uiRoot.manualWidth / Screen.width * 2.0f;
			// Screen pixels are scaled to UI units and doubled: with manualWidth 720 on a
			// 1080-wide screen, a 10 px drag adds 10*720/1080*2 = 13.3. The y value is subtracted
			// because it drives pitch (the Euler x angle).
			this.delta.y -= delta.y * uiRoot.manualHeight / Screen.height * 2.0f;

			//angleLimitを超えない範囲で回転を制限
			cameraObj.localEulerAngles = cancelSetting.rotation + new Vector3(
				Mathf.Clamp(this.delta.y * dragRate, up, under),
				Mathf.Clamp(this.delta.x * dragRate, left, right),
				0
			);

		}

	}

	/// <summary>
	/// 押されてる時はオートを無効に
	/// 離された時はオートを開始、同時に係数をリセット
	/// </summary>
	/// <param name="isPressed"></param>
	public void OnPress (bool isPressed) {
		
		// When isAutoCancel is false, a release never resets delta, so drags keep accumulating on
		// top of each other.
		if(isLock || !isAutoCancel) {
			return;
		}
		
		if ( isPressed ) {

			//自動回転を無効
			cancelSetting.Stop();

		} else {

			//自動回転を開始
			cancelSetting.StartITween();
			//ドラッグ量をリセット
			delta = Vector2.zero;

		}

	}

	public void StartCameraPoint(CameraPointSetting setting) {
		
		// Zeroing delta here means later drags start from the base rotation that EndCameraPoint
		// stores.
		delta = Vector2.zero;
		angleLimit = setting.angleLimit;
		cancelSetting.Stop();
		isLock = true;
		
	}
	
	public void EndCameraPoint() {
		
		// Stores the camera's current angle as the base that OnDrag adds to, so dragging resumes
		// from where the camera point left the camera.
		cancelSetting.rotation = cameraObj.localEulerAngles;
		isLock = false;
		
	}


}
