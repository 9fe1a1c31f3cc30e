/*
 * Keeps an object sized by the screen size of a world unit at its depth and turned along camera
 * forward, without the icon base class's depth, fade or click handling. Start fetches the current
 * content, and LateUpdate does the sizing and turning.
 */
using System;
using UnityEngine;

[Serializable]
public class EvlatroEventIcon3DBillboard : MonoBehaviour {
	
	private EvlatroContent content;
	
	// Use this for initialization
	private void Start () {
		content = ContentManager.NowContent as EvlatroContent;
		if(content == null){
			//ゴミファイルであるのでシーン遷移につき消す
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// LateUpdate
	/// </summary>
	public void LateUpdate() {
		if(content == null || content.mainCamera == null) {
			return;
		}
		
	    var camera = content.mainCamera.transform;
		var cameraForward = camera.rotation * Vector3.forward;

		// If menuContent is null the scale stays zero, so the object is drawn at zero size.
		// Otherwise the UI root's scale is the base.
		Vector3 tmpScale = Vector3.zero;
		if(content.menuContent != null) {
			tmpScale = content.uiRoot.transform.localScale;
		}

		var handleSize = GetHandleSize(transform.position);
		tmpScale.x *= handleSize;
		tmpScale.y *= handleSize;
		transform.localScale = tmpScale * 0.5f;
		
		// Looks along the camera's forward direction, not toward the camera, so the object stays
		// parallel to the screen.
		transform.LookAt(transform.position + cameraForward);

	}
	
	/// <summary>
	/// Same projection as EvlatroEventIcon3D.GetHandleSize, without the scaleMin squeeze: 100 px
	/// per world unit gives 3.
	/// </summary>
	protected float GetHandleSize(Vector3 position) {

		var cam = content.mainCamera;
		var camTrans = cam.transform;
		var camPos = camTrans.position;
		
		//カメラ視錐の最奥から見たポジション
		float forcusDistance = Vector3.Dot(position - camPos, camTrans.TransformDirection(new Vector3(0.0f,0.0f,1.0f)));
		Vector3 handlePos = cam.WorldToScreenPoint(camPos + camTrans.TransformDirection(new Vector3(0.0f,0.0f,forcusDistance)));
		Vector3 handleSizePos = cam.WorldToScreenPoint(camPos + camTrans.TransformDirection(new Vector3(1.0f,0.0f,forcusDistance)));
		float scale = (handlePos - handleSizePos).magnitude;
		float result = 300.0f / Mathf.Max(scale, 0.0001f);
		
		return result;
	}
}
