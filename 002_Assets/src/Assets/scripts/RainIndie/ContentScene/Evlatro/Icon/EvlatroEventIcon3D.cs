/*
 * Base class for NGUI icons that float over a world point (EvlatroEventIconPoint) in the Evlatro
 * content. Init must be called before Start can finish. Start then waits for init, matches scale
 * to the UI root, waits for every child ICheckStart, records each widget's depth and hooks the
 * fade callback, and finally sets isStart. Each LateUpdate, while enabled and the point is in
 * front of the camera, it sizes the icon by the screen size of a world unit, lets subclasses
 * reposition it, and faces it along camera forward; otherwise it hides widgets and collider.
 * Clicks move the player to the point and block further clicks until the move ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public abstract class EvlatroEventIcon3D : MonoBehaviour, ICheckStart {

	public enum PointType {
        /// <summary> キャラクターアイコン </summary>
        Npc,
        /// <summary> エリア移動アイコン </summary>
        Scene,
        PlayerName,
    }

	/// <summary>
	/// Threshold under which GetHandleSize pulls its result upward.
	/// </summary>
	protected static readonly float scaleMin = 3.0f;
	
	[SerializeField] protected UIPanelAlphaFade panelAlphaFade;
	
	public EvlatroEventIconPoint iconPoint { get; protected set; }

	public bool isEnable { get; set; }
	public bool isDispIn { get; private set; }
	public bool isStart { get; private set; }
	
	private EvlatroContent content;
	/// <summary>
	/// Each child widget paired with its depth at Start; the depth setter adds an offset to these
	/// stored depths, so repeated sets do not accumulate.
	/// </summary>
	protected List<Widget> widgetList = new List<Widget>();
	protected NpcPopupIcon iconId;
	protected int npcId;
	/// <summary>弊社伝統の初期化フラグ</summary>
	protected bool init;

	protected UIButtonScale buttonScale;
	
	protected bool isPress;
	/// <summary>
	/// True from a click that starts a player move until OnMoveEnd; while set, clicks are ignored
	/// and SetActive keeps the collider off.
	/// </summary>
	private bool isClickMove;
	
	public abstract PointType type { get; }
	
	/// <summary>
	/// depth...Public
	/// </summary>
	internal int depth {
		// Returns the first widget's recorded start depth, not its current one, and 0 when no
		// widgets are collected yet.
		get {
			if ( widgetList != null && widgetList.Count > 0 ) {
				return widgetList[0].depth;
			}
			return 0;
		}
		set {
			foreach ( var widget in widgetList ) {
				widget.widget.depth = widget.depth + value;
			}
		}
	}
	/// <summary>
	/// Starting from 0 means depthMax is never below 0 and depthMin never above 0: depths 3 and 5
	/// give depthMin 0.
	/// </summary>
	internal int depthMax {
		get {
			int result = 0;
			foreach ( var widget in widgetList ) {
				result = Mathf.Max(widget.depth, result);
			}
			return result;
		}
	}
	internal int depthMin {
		get {
			int result = 0;
			foreach ( var widget in widgetList ) {
				result = Mathf.Min(widget.depth, result);
			}
			return result;
		}
	}
	internal float alpha {
		get {
			return panelAlphaFade.alpha;
		}
	}
	
	/// <summary>
	/// public Start()
	/// </summary>
	/// <returns>
	/// The start.
	/// </returns>
	public virtual IEnumerator Start() {

		content = ContentManager.NowContent as EvlatroContent;
		// Destroy takes effect at the end of the frame; the coroutine stops along with the object.
		if(content == null){
			//ゴミファイルであるのでシーン遷移につき消す
			Destroy(gameObject);
		}

		// Waits until Init has been called, normally by EvlatroEventIconPoint.CreateIcon right
		// after instantiation.
		while( !init ) {
			yield return null;
		}
		
		//パネルでスケールを合わせる
		if(content.uiRoot != null) {
			transform.parent.localScale = content.uiRoot.transform.localScale;
			transform.localScale = content.uiRoot.ResolutionCorrespondenceScale;
		}
		
		buttonScale = GetComponent<UIButtonScale>();
	
		//Load列が全部終わるのを強制ウェイト
		var transforms = this.GetComponentsInChildren<Transform>(true);
		foreach( var trans in transforms ) {
			if(trans == this.transform) {
				continue;
			}
			var components = trans.GetComponents<Component>();
			foreach( var component in components ) {
				if(component as ICheckStart != null) {
					//なんちゅうイレギュラー...
					var check = component as ICheckStart;
					while( !check.isStart ) {
						yield return null;
					}
				}
			}
		}
		
		// These recorded depths are the base that the depth setter adds its offset to.
		var widgets = this.GetComponentsInChildren<UIWidget>(true);
		foreach( var it in widgets ) {
			widgetList.Add(
				new Widget(){
					widget = it,
					depth = it.depth,
				}
			);
		}

		// OnCompleteFade re-enables the collider once a fade ends while isDispIn is true.
		panelAlphaFade.AddCallbackDelegate(OnCompleteFade);
		panelAlphaFade.Reset();

		isStart = true;
		
	}
	
	/// <summary>
	/// Leaves isDispIn false, so nothing is visible until FadeIn or DispOn is called.
	/// </summary>
	public void Init( EvlatroEventIconPoint iconPoint, NpcPopupIcon iconId, int npcId ) {
		
		this.iconPoint = iconPoint;
		this.iconId = iconId;
		this.npcId = npcId;
		this.init = true;

		this.isEnable = true;
		this.isDispIn = false;

	}
	
	/// <summary>
	/// LateUpdate
	/// </summary>
	public void LateUpdate() {
		// Stays idle until Start has collected widgets and a main camera exists.
		if(content == null || !init || widgetList.Count == 0 || content.mainCamera == null) {
			return;
		}
		
		if(isEnable) {
			
			SetActive(true);

			var camera = content.mainCamera.transform;
			var cameraForward = camera.rotation * Vector3.forward;
			var dir = (iconPoint.position - camera.position).normalized;
			
			//カメラ視錐内
			if(Vector3.Dot(cameraForward, dir) >= 0){

				// While pressed, the button's pressed scale is used as the base instead of one.
				Vector3 tmpScale = isPress ? buttonScale.pressed : Vector3.one;
				var handleSize = GetHandleSize(transform.position);
				tmpScale.x *= handleSize;
				tmpScale.y *= handleSize;
				transform.localScale = tmpScale * 0.5f;

				Vector3 tmppos = Vector3.zero;
				// The lift grows with handle size: 1.5 gives 0 and 3 gives 45.
				tmppos.y = (handleSize - 1.5f) * 30;
				transform.localPosition = tmppos;

				RePosision();

				// Faces along the camera's forward direction rather than toward the camera's
				// position, so all icons stay parallel to the screen.
				transform.LookAt(transform.position + cameraForward);

			} else {
				SetActive(false);
			}

		} else {
			SetActive(false);
		}
	}
	
	/// <summary>
	/// 継承先でのポジション補正
	/// </summary>
	protected virtual void RePosision() {
	}
	
	/// <summary>
	/// IconScale
	/// </summary>
	/// <returns>The handle size.</returns>
	/// <param name="position">Position.</param>
	protected float GetHandleSize(Vector3 position) {
		
		// Projects two points one world unit apart, at the given position's depth, to the screen
		// and divides 300 by their pixel distance. One unit spanning 100 px gives 3, and 200 px
		// gives 1.5. The Max guard avoids dividing by zero.
		var cam = content.mainCamera;
		var camTrans = cam.transform;
		var camPos = camTrans.position;

		//カメラ視錐の最奥から見たポジション
		float forcusDistance = Vector3.Dot(position - camPos, camTrans.TransformDirection(new Vector3(0.0f, 0.0f, 1.0f)));
		Vector3 handlePos = cam.WorldToScreenPoint(camPos + camTrans.TransformDirection(new Vector3(0.0f, 0.0f, forcusDistance)) );
		Vector3 handleSizePos = cam.WorldToScreenPoint(camPos + camTrans.TransformDirection(new Vector3(1.0f, 0.0f, forcusDistance)) );
		float scale = (handlePos - handleSizePos).magnitude;
		float result = 300.0f / Mathf.Max(scale, 0.0001f);
		
		//結果の結ぼれ解消
		if(result < scaleMin) {
			// Results below 3 map to 2r/3+1: 1.5 becomes 2 and 0 becomes 1, so small sizes are
			// squeezed into 1..3.
			result += (scaleMin - result) / scaleMin;
		}
		
		return result;
	}

	/// <summary>
	/// ウィジェットの有効状態を変更
	/// </summary>
	/// <param name="enable"></param>
	protected void SetActive(bool enable) {
		if (content == null || !init) {
			return;
		}

		// Widgets show only when the panel is not fully transparent. The collider is enabled only
		// when no click move is pending.
		if (enable && panelAlphaFade.alpha > 0) {

			this.collider.enabled = !isClickMove;

			for (int i = 0, size = widgetList.Count; i < size; i++) {
				var widget = widgetList[i];
				widget.widget.gameObject.SetActive(true);
			}

		} else {

			this.collider.enabled = false;

			for (int i = 0, size = widgetList.Count; i < size; i++) {
				widgetList[i].widget.gameObject.SetActive(false);
			}

		}
	}
	
	/// <summary>
	/// Raises the click event.
	/// </summary>
	internal void OnClick() {

		Debug.Log("OnClick:" + this.name);
		if ( content == null ) {
			return;
		}
		
		// A click is ignored while the player is moving, is in an event, or is already walking
		// because of this icon.
		if ( !content.player.isMove	&& !content.player.isEvent && !isClickMove ) {

			Debug.Log("MoveTo:" + iconPoint.playerStopPoint.name);
			content.player.MoveTo(iconPoint.playerStopPoint, iconPoint.basePoint, OnMoveEnd);
			
			isClickMove = true;
			// Turns off the touch collider made by CreateIcon until OnMoveEnd.
			if(iconPoint.CharacterIconCollider != null) {
				iconPoint.CharacterIconCollider.enabled = false;
			}

		}
			
	}
	private void OnMoveEnd() {
		isClickMove = false;
		if(iconPoint.CharacterIconCollider != null) {
			iconPoint.CharacterIconCollider.enabled = true;
		}
	}

	/// <summary>
	/// Raises the press event.
	/// </summary>
	/// <param name="isPress">If set to <c>true</c> is press.</param>
	internal void OnPress(bool isPress) {
		
		// Read in LateUpdate to choose the pressed scale.
		this.isPress = isPress;
		
	}
	
	/// <summary> もちろん即隠す仕様も用意してあります </summary>
	public void FadeOut() {
		
		// Turns the collider off at once, and clears isDispIn so that OnCompleteFade after the
		// fade-out does not re-enable it.
		panelAlphaFade.FadeOut();
		
		//オブジェクトを表示中であるフラグの解除 : コライダー崩すと面倒なので
		isDispIn = false;
		
		this.collider.enabled = false;
		
	}
	
	/// <summary> もちろん即出す仕様も用意してあります </summary>
	public void FadeIn() {
		
		// The collider comes back only when the fade completes, through OnCompleteFade.
		panelAlphaFade.FadeIn();
		isDispIn = true;
		
	}
	
	public void DispOn() {
		
		panelAlphaFade.alpha = 1;
		isDispIn = true;
		// No fade runs here, so the completion handler is called directly to enable the collider.
		OnCompleteFade();
		
	}
	public void DispOff() {
		
		panelAlphaFade.alpha = 0;
		isDispIn = false;
		
		this.collider.enabled = false;
		
	}
	
	private void OnCompleteFade() {
		
		if(isDispIn) {
			this.collider.enabled = true;
		}
		
	}
	
	/// <summary>
	/// Pairs a widget with the depth it had when Start recorded it.
	/// </summary>
	public struct Widget {
		internal UIWidget widget;
		internal int depth;
	}

}
