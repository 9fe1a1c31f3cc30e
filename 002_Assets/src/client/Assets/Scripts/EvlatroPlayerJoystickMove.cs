/*
 * Moves the player from an on-screen joystick and keeps a follow camera behind them. Init must run
 * first. It caches the player and menu, takes the setting's position as the camera offset, and
 * hooks LateRainUpdate to an added RAINOverUpdater as its late callback. On each callback the
 * player is left alone during events. It is auto-moved with the joystick disabled when moving,
 * when camera control is off or when an adventure plays. Otherwise it is steered by the joystick
 * relative to camera yaw. The camera target always goes to the setting, and the main camera is
 * moved only after OnStartCameraControll.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public sealed class EvlatroPlayerJoystickMove : MonoBehaviour {

	private EvlatroPlayer player;

	public CameraPointSetting setting;

	private EvlatroContent content;

	private EvlatroMenuAdditionalContent menu;

	internal bool isStart { get; private set; }

	internal bool isCameraControll { get; set; }

	public static readonly float walkSpeed = 4.0f;

	/// <summary>
	/// In the stand state, a drag below this rate gives speed 0, so small deflections don't start
	/// walking.
	/// </summary>
	public static readonly float walkJoysticRate = 0.1f;

	public static readonly float runSpeed = 10.0f;

	public static readonly float runJoysticRate = 0.65f;

	public static readonly float moveStopRate = 0.35f;

	/// <summary>
	/// Slerp fraction per call: each frame closes 15% of the remaining angle to the target heading.
	/// </summary>
	public static readonly float rotateRate = 0.15f;

	/// <summary>
	/// Share of camera pitch applied to the follow offset: a 40° pitch tilts the offset by 20°.
	/// </summary>
	public static readonly float moveCameraRotXRate = 0.5f;

	/// <summary>
	/// Counts processed frames and is reset at the end of each. A value of 2 means the previous
	/// call stopped before the reset.
	/// </summary>
	internal int debugCount = 0;

	internal int debugCountNum = 0;

	[SerializeField]
	public DebugNo debugNo = DebugNo.Non;

	private bool debugNotGroundPos = false;

	/// <summary>
	/// Replaced in Init by the setting's world position, which is then used as the offset from the
	/// player.
	/// </summary>
	private Vector3 cameraPosOffset = new Vector3(0.0f, 1.3f, -4.0f);

	internal void Init(EvlatroContent content_) {
		this.content = content_;
		this.menu = this.content.menuContent;
		this.cameraPosOffset = this.setting.transform.position;
		this.player = this.content.player;
		this.isStart = true;
		this.isCameraControll = false;
		// Debug only: logs to a DebugScreen object when one exists.
		if(GlobalDefinition.IsDebug){
			GameObject dg = GameObject.Find("DebugScreen");
			if(dg != null) if(dg.GetComponent<EvlatroDebugScreen>() != null){ dg.GetComponent<EvlatroDebugScreen>().AddLog("EvlatroPlayerJoystickMove Start:\n");}
		}
		var rainover = this.gameObject.AddComponent<RAINOverUpdater>();
		rainover.lateUpdateCallBack = LateRainUpdate;
		if(GlobalDefinition.IsDebug){
			GameObject dg = GameObject.Find("DebugScreen");
			EvlatroDebugScreen ds = null;
			if(dg != null) ds = dg.GetComponent<EvlatroDebugScreen>();
			if(ds != null){
				ds.AddLog("EvlatroPlayerJoystickMove CheckStatus\n isStart:" + this.isStart + " player:" + this.player + ((this.player == null)? ":player==null":String.Empty) + " content:"+ this.content + "\n");
				ds.AddLog(" menu:" + this.menu + ((this.menu == null)? ":menu==null":String.Empty) + "\n");
				if(this.menu != null ){
					ds.AddLog(" menu.menu:" + this.menu.menu + ((this.menu.menu == null)? ":menu==null":String.Empty) + "\n");
				}
				ds.AddLog(" player.isCreated:" + this.player.isCreated + "\n");
				if(this.menu != null ){
					ds.AddLog(" menu.joystic:" + this.menu.joystic + ((this.menu.joystic == null)? ":menu.joystic==null":String.Empty) + "\n");
				}
				ds.AddLog(" content.mainCamera:" + this.content.mainCamera + " player.controller:" + this.player.controller + "\n");
				if((this.player.controller != null) && (this.menu != null)){
					ds.AddLog(" stateInfo:" + this.player.controller.GetCurrentAnimatorStateInfo(0) + " menu.joystic.joystic:" + this.menu.joystic.joystic + " menu.joystic.dir:" + this.menu.joystic.dir + "\n");
				}
			}
		}
	}

	internal void LateRainUpdate() {
		// The return comes before the debug counters, so skipped frames don't count toward the
		// check at 2.
		if(!this.isStart || !this.player.isCreated || this.content == null || this.menu == null || this.content.mainCamera == null || !this.content.isOpened){
			this.debugNo = DebugNo.Non;
			return;
		}
		if(GlobalDefinition.IsDebug){
			this.debugCount++;
			this.debugCountNum++;
		}

		// Dumps every reference in the chain to find which one broke the previous frame.
		if(GlobalDefinition.IsDebug && this.debugCount==2){
			EvlatroContent.Log("LateRainUpdate debugCount ERR");

			GameObject dg = GameObject.Find("DebugScreen");
			EvlatroDebugScreen ds = null;
			if(dg != null) ds = dg.GetComponent<EvlatroDebugScreen>();
			if(ds != null){
				ds.AddLog("EvlatroPlayerJoystickMove CheckStatus\n isStart:" + this.isStart + " player:" + this.player + ((this.player == null)? ":player==null":String.Empty) + " content:"+ this.content + "\n");
				ds.AddLog(" menu:" + this.menu + ((this.menu == null)? ":menu==null":String.Empty) + "\n");
				ds.AddLog(" menu.menu:" + this.menu.menu + ((this.menu.menu == null)? ":menu==null":String.Empty) + "\n");
				ds.AddLog(" player.isCreated:" + this.player.isCreated + "\n");
				ds.AddLog(" menu.joystic:" + this.menu.joystic + ((this.menu.joystic == null)? ":menu.joystic==null":String.Empty) + "\n");
				ds.AddLog(" content.mainCamera:" + this.content.mainCamera + " player.controller:" + this.player.controller + "\n");
				ds.AddLog(" stateInfo:" + this.player.controller.GetCurrentAnimatorStateInfo(0) + " menu.joystic.joystic:" + this.menu.joystic.joystic + " menu.joystic.dir:" + this.menu.joystic.dir + "\n");
			}
		}

		if(this.player.isEvent) {
			EvlatroContent.Log("LateRainUpdate Event");
			this.debugNo = DebugNo.Event;
		}else if(this.player.isMove || (isCameraControll == false) || AdventureManager.IsPlaying) { //auto move
			EvlatroContent.Log("LateRainUpdate AutoMove");
			this.SetPlayerPositionOnTheGround();
			this.SetCameraPosition();
			this.menu.joystic.isCtrl = false;
			this.debugNo = DebugNo.AutoMove;
		}else{ //input player action
			EvlatroContent.Log("LateRainUpdate Normal");
			this.debugNo = DebugNo.Normal;
			this.menu.joystic.isCtrl = true;
			var euler = this.content.mainCamera.transform.localEulerAngles;

			float speed = 0;
			AnimatorStateInfo state = this.player.controller.GetCurrentAnimatorStateInfo(0);
			// Speed comes from the animator state. Standing uses walk speed only past
			// walkJoysticRate. Walk and run use their fixed speeds, and any other state gives 0.
			if (state.IsName("Base Layer.stand")) {
				speed = (this.menu.joystic.dragRate < EvlatroPlayerJoystickMove.walkJoysticRate) ? 0.0f : EvlatroPlayerJoystickMove.walkSpeed;
			}else if (state.IsName("Base Layer.walk")) {
				speed = EvlatroPlayerJoystickMove.walkSpeed;
			}else if (state.IsName("Base Layer.run")) {
				speed = EvlatroPlayerJoystickMove.runSpeed;
			}
			// Stick x/y map to world x/z and are rotated by camera yaw, so pushing up moves toward
			// the camera's facing. Example: walk, dragRate 0.5, deltaTime 0.02 gives 4 × 0.5 ×
			// 0.02 = 0.04 units.
			Vector3 move = new Vector3(this.menu.joystic.dir.x, 0.0f, this.menu.joystic.dir.y);	
			move = Quaternion.Euler(0.0f, euler.y, 0.0f) * move * speed * this.menu.joystic.dragRate;
			move *= Time.deltaTime;
	
			// Rotate
			Vector3 test_moveing_dir = move;
			float test_dir = move.magnitude;
			test_moveing_dir.y = 0;
			// Tiny moves below 0.01 leave the heading unchanged, so a resting stick doesn't jitter
			// the rotation.
			if(test_moveing_dir.magnitude > 0.01f) {
				test_moveing_dir = test_moveing_dir.normalized;
				euler = this.content.mainCamera.transform.localEulerAngles;
				// acos gives the unsigned angle from world forward, and the cross product's y
				// picks the turn side. Example: a direction of (−1,0,0) gives 90° with cross y −1,
				// so it turns about down and the player faces left.
				float target_dir = Mathf.Acos(Vector3.Dot(Vector3.forward, test_moveing_dir)) * Mathf.Rad2Deg;
				Quaternion target_quat;
				if(Vector3.Cross(Vector3.forward, test_moveing_dir).y >= 0.0f) {
					target_quat = Quaternion.AngleAxis(target_dir, Vector3.up);
				}else {
					target_quat = Quaternion.AngleAxis(target_dir, Vector3.down);
				}
				this.player.transform.rotation = Quaternion.Slerp(this.player.transform.rotation, target_quat, rotateRate);
			}
			// Move
			move = this.player.transform.rotation * Vector3.forward * test_dir;
			if(this.player.controller != null) {
				move = this.player.controller.DeltaPosition;
			}
			this.player.characterController.Move(move);
			this.SetPlayerPositionOnTheGround();
	
			speed = this.player.speed;
			this.SetCameraPosition();
			
			// Dragging hides the side menu. At rest while standing, with neither the side nor the
			// map menu visible, the side menu is shown again.
			if(this.menu.joystic.dragRate > 0.01f) {
				if(this.menu.IsVisibleSideMenu) {
					Debug.LogWarning("メニューをはける");
					this.menu.menu.MenuOut();
				}
			}else {
				if((state.IsName("Base Layer.stand")) && (!this.menu.IsVisibleSideMenu) && (!this.menu.IsVisibleMapMenu)) {
					Debug.LogWarning("メニューを表示する");
					this.menu.menu.MenuIn();
				}
			}

		}
		// This runs for every branch, so the player sees the current drag rate even in events and
		// auto move.
		this.player.joystic_rate = this.menu.joystic.dragRate;

		if(GlobalDefinition.IsDebug){
			this.debugCount = 0;
		}
	}

	private void SetCameraPosition() {
		// Under camera control the live camera angles are used; otherwise the setting's local
		// angles are.
		var camera_euler = this.content.mainCamera.transform.rotation.eulerAngles;
		if(isCameraControll == false) {
			camera_euler = this.setting.transform.localEulerAngles;
		}
		// The offset is rotated by yaw, then tilted about the yaw-rotated right axis by
		// moveCameraRotXRate of the pitch.
		var tmp = Quaternion.AngleAxis(camera_euler.y, Vector3.up);
		var camera_pos_offset = tmp * this.cameraPosOffset;
		var camera_pos_offset_axis = tmp * Vector3.right;
		camera_pos_offset = Quaternion.Slerp(Quaternion.identity, Quaternion.AngleAxis(camera_euler.x, camera_pos_offset_axis), EvlatroPlayerJoystickMove.moveCameraRotXRate) * camera_pos_offset;
		var camera_pos = this.player.transform.position + camera_pos_offset;
		this.setting.transform.position = camera_pos;
		this.setting.moveSetting.pos = camera_pos;
		if (isCameraControll == true) {
			// The plane passes through the player, with its normal set to camera forward flattened
			// and reversed. Scaling by 100 vanishes on normalizing.
			var plane = new Plane(new Vector3(-this.content.mainCamera.transform.forward.x * 100.0f, 0, -this.content.mainCamera.transform.forward.z * 100.0f).normalized, this.player.transform.position);
			float rayLength;
			// If the forward ray misses the plane, camera_pos stays unobstructed. Otherwise ppp is
			// where the ray meets it, and obstacles are cast from ppp back toward the camera on
			// this object's layer.
			if (plane.Raycast(new Ray(camera_pos, this.content.mainCamera.transform.forward), out rayLength) == true) {
				var ppp = camera_pos + this.content.mainCamera.transform.forward * rayLength;
				camera_pos_offset = camera_pos - ppp;
				List<RaycastHit> hit_infos_list = new List<RaycastHit>(Physics.RaycastAll(ppp, camera_pos_offset.normalized, camera_pos_offset.magnitude, 1 << this.gameObject.layer));
				if(hit_infos_list.Count > 0) {
					GameObject camera_col_root = MapManager.GetCameraCollisionRoot();
					GameObject stage_area_col_root = MapManager.GetObjCollisionRoot();
					// i advances only when a hit is kept, so RemoveAt never skips the next
					// element. Only colliders under the camera or stage collision roots count.
					for(int i = 0; i < hit_infos_list.Count; ) {
						if(Utility.ContainsGameObjectInChildren(camera_col_root, hit_infos_list[i].collider.gameObject) == false && 
						   Utility.ContainsGameObjectInChildren(stage_area_col_root, hit_infos_list[i].collider.gameObject) == false) {
							hit_infos_list.RemoveAt(i);
						}else {
							i++;
						}
					}
					if(hit_infos_list.Count > 0) {
						hit_infos_list.Sort(delegate(RaycastHit x, RaycastHit y) {
							return (x.distance < y.distance)? -1 : ((x.distance > y.distance)? 1 : 0); });
						// The nearest hit wins, and the camera is pulled slightly toward ppp: 0.1%
						// of the offset, 0.004 units for an offset length of 4.
						camera_pos = hit_infos_list[0].point - camera_pos_offset * 0.001f;
					}
				}
			}			
			this.content.mainCamera.transform.position = camera_pos;
		}
	}

	/// <summary>
	/// Until this is called, LateRainUpdate never enters joystick control and the main camera is
	/// not moved here.
	/// </summary>
	public void OnStartCameraControll() {
		if(GlobalDefinition.IsDebug){
			GameObject dg = GameObject.Find("DebugScreen");
			if(dg != null) if(dg.GetComponent<EvlatroDebugScreen>() != null){ dg.GetComponent<EvlatroDebugScreen>().AddLog("OnStartCameraControll:\n");}
		}
		this.isCameraControll = true;
	}

	/// <summary>
	/// When not grounded, the controller is pushed 2 units down, and collisions stop it on the
	/// ground.
	/// </summary>
	private void SetPlayerPositionOnTheGround() {
		if(this.debugNotGroundPos) {
			return;
		}
		if(this.player.characterController.isGrounded == true){
			return;
		}
		this.player.characterController.Move(Vector3.down * 2.0f);
	}
	
	/// <summary>
	/// Records which LateRainUpdate branch ran last. Non is set on the early return.
	/// </summary>
	public enum DebugNo {
		Non = 0,
		Event,
		AutoMove,
		Normal,
	}
}
