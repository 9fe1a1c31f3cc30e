/*
 * Shows the user's character name on a label that tracks a point above the player's head. Start
 * waits until ContentManager is neither busy nor modal and the content has a player, then sets the
 * text and scales. LateUpdate then places and scales the label every frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public sealed class EvlatroPlayerName : MonoBehaviour {
	[SerializeField]
	private UILabel label;
	
	private EvlatroContent content;
	
	[SerializeField]
	private float posOffsetY = 2.0f;
	
	/// <summary>
	/// The label's parent is always set at this distance along the camera-to-head line, so it
	/// overlays the head at any real depth.
	/// </summary>
	private static readonly float fromCameraLength = 3.0f;

	public IEnumerator Start() {
		while(ContentManager.IsBusy || ContentManager.IsModal) {
			yield return null;
		}
		this.content = ContentManager.NowContent as EvlatroContent;
		// Outside EvlatroContent the object removes itself. LateUpdate's null check also keeps it
		// idle while Start is waiting.
		if(this.content == null) {
			Destroy(this.gameObject);
			yield break;
		}
		while(this.content.player == null) {
			yield return null;
		}
		Debug.Log(GameManager.UserData.Value.char_name);
		this.label.text = GameManager.UserData.Value.char_name;
		this.gameObject.transform.localScale = this.content.uiRoot.transform.localScale;
		this.label.transform.parent.localScale = this.content.uiRoot.ResolutionCorrespondenceScale;
	}
	
	public void LateUpdate() {
		if(this.content == null || this.content.player == null) {
			return;
		}
		var player_pos = this.content.player.transform.position;
		player_pos.y += this.posOffsetY;
		var camera = this.content.mainCamera.transform;
		var camera_forward = camera.rotation * Vector3.forward;
		var line = (player_pos - camera.position).normalized;
		// A negative dot means the head point is behind the camera; the label then keeps its last
		// transform.
		if(Vector3.Dot(camera_forward, line) >= 0.0f) {
			// Scales with zoom: a field of view half the default gives 0.5. This replaces the
			// scale set in Start on the first visible frame.
			float orto = this.content.mainCamera.fieldOfView / CameraSetter.DefaultFieldOfView;
			Vector3 v = Vector3.one;
			this.label.transform.parent.localScale = v * orto;
			var pos = camera.position + line * EvlatroPlayerName.fromCameraLength;
			this.label.transform.parent.position = pos;
			// The label looks along the camera's forward rather than at the camera, so it stays
			// parallel to the view plane.
			this.label.transform.parent.LookAt(this.label.transform.parent.position + camera_forward);
		}
	}
}
