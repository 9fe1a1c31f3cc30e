/*
 * Drives the mission camera as a singleton MonoBehaviour that moves once per LateUpdate, after
 * Init has run, by switching on CameraState. The states cover an opening start sequence, the
 * Target state's auto-follow orbit around the player, raid presets used when targeting an enemy,
 * fixed look-at states for abilities, breaking attacks and projectiles, and an end-of-mission
 * orbit. Frame times are averaged into delta_time, which the orbit integration, braking and zoom
 * easing read. Other code calls Init once the mission's player exists, then StartCamera, Orbit and
 * ChangeTarget for input, and iTween-based one-shot moves that call back into methods here by
 * name. Unless collisionFlag is off, CheckCameraCollision then pulls the camera in front of map
 * geometry between it and its focus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Database;

public class MissionCamera : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake to run; later copies remove their own component, so this keeps
	/// pointing at the first camera.
	/// </summary>
	private static MissionCamera instance = null;
	internal static MissionCamera Instance {
		get { return instance; }
	}

	/// <summary>
	/// Number of recent frame times averaged into delta_time, and the length of the ring buffer
	/// that holds them.
	/// </summary>
	internal const int DELTATIME_BUFFER =						30;
	/// <summary>
	/// Base for the angular brake rates: 30*2*3*2 gives 360 deg/s² and 30*2*3*3.5 gives 630 deg/s²,
	/// each multiplied by delta_time in BrakeVelocity.
	/// </summary>
	internal const float DELTATIME_VELOCITY =					30f;
	/// <summary>
	/// Orbit scales input by this. At 60 fps (delta_time about 0.0167), one unit of horizontal drag
	/// adds 0.30*900*0.0167, about 4.5 deg/s, to the yaw velocity.
	/// </summary>
	internal const float DELTATIME_ACCELERATION =				900f;

	/// <summary>
	/// ChangeTarget loads this into targetLockFrame, which AutoCamera counts down by
	/// Time.deltaTime. While it is positive, enemy tracking uses the three scale factors below.
	/// </summary>
	internal const float AUTO_CAMERA_TARGET_LOCK_FRAME =		60f; /* [Frame:FPS60] */
	/// <summary>
	/// While a tap lock is active, these factors multiply the tracking dead-zone angle (x0.6), the
	/// maximum turn speed (x4) and the turn acceleration (x3).
	/// </summary>
	internal const float AUTO_CAMERA_TARGET_CHANGE_ANGLE =		0.6f;
	internal const float AUTO_CAMERA_TARGET_CHANGE_VELOCITY =	4f;
	internal const float AUTO_CAMERA_TARGET_CHANGE_ACCELERATION =	3f;
	/// <summary>
	/// Orbit sets orbitFrame to this. AutoCamera decrements orbitFrame only while the yaw velocity
	/// is exactly zero and skips enemy tracking while it is positive.
	/// </summary>
	internal const float AUTO_CAMERA_ORBIT_RESTART_FRAME =		2f; /* [Frame:FPS60] */

    /// <summary>
    /// Static switch read in Start. When true, the RAIN agent on this object is disabled and an
    /// AIController, ticked from Update, takes its place.
    /// </summary>
    internal static bool IsEnableRAINRemove = false;

	[SerializeField]
	private float fieldOfView;

	/// <summary>
	/// AutoCamera and AutoCameraRaidBattle ease thisCamera.fieldOfView toward this value each call.
	/// Direct FOV tweens that leave it unchanged are therefore drawn back toward it afterwards.
	/// </summary>
	[SerializeField]
	internal float targetFieldOfView = 37f;

	[SerializeField]
	internal Transform playerCharacter;

	/// <summary>
	/// Pitch bound in degrees. It is the lower limit of thisAngleY (range behindCameraAngle to 25)
	/// in AutoCamera and SetOrbitCameraByAngle, and the upper limit in RotateOnTheBehind.
	/// </summary>
	[SerializeField]
	internal float behindCameraAngle = 15f;
	/// <summary>
	/// Init adds the transform's local position to these two offsets, turning them into local-space
	/// z and y values.
	/// </summary>
	[SerializeField]
	internal float zDistanceForBehindCamera;
	[SerializeField]
	internal float yDistanceForBehindCamera;

	/// <summary>
	/// Durations in seconds of the start-sequence phases. SetStartCameraState copies the one for
	/// the entered phase into startCameraTargetTime.
	/// </summary>
	[SerializeField]
	internal float startCameraLookPlayerTime = 1f;
	/// <summary>
	/// Position of the first enemy instance of the current objective, captured by StartCamera. It
	/// is the aim point the MoveToEnemy phase ends on.
	/// </summary>
	private Vector3 startCameraTargetEnemyLookPos = Vector3.zero;
	[SerializeField]
	internal float startCameraMoveToEnemyTime = 0.5f;
	/// <summary>
	/// Interpolation endpoints for the camera position and aim point, captured when the MoveToEnemy
	/// phase starts.
	/// </summary>
	private Vector3 startCameraStartPos = Vector3.zero;
	private Vector3 startCameraEndPos = Vector3.zero;
	private Vector3 startCameraStartTargetPos = Vector3.zero;
	private Vector3 startCameraEndTargetPos = Vector3.zero;

	[SerializeField]
	internal float startCameraLookEnemyTime = 0.25f;
	[SerializeField]
	internal float startCameraMoveToPlayerTime = 1f;

	/// <summary>
	/// Orbit yaw (X) and pitch (Y) in degrees, combined as Quaternion.Euler(thisAngleY, thisAngleX,
	/// 0) to place the camera behind its look point.
	/// </summary>
	[SerializeField]
	private	float thisAngleX;
	[SerializeField]
	private	float thisAngleY = -10f;

    /// <summary>
    /// Height above the ground-level target used as the look point in AutoCameraRaid.
    /// </summary>
    [SerializeField]
    private float lookAnglePosY;

	/// <summary>
	/// Orbit radius in the Target state. ResetTransform restores it from startDistance, and
	/// SetCameraDistance sets both together.
	/// </summary>
	[SerializeField]
	internal float cameraDistance;
	[SerializeField]
	internal float stateWaitTime = 2f;
	[SerializeField]
	internal float lookTime = 0.5f;
	[SerializeField]
	internal float movingTime = 1.5f;

	[SerializeField]
	internal bool targetingToEnemy;
	[SerializeField]
	internal bool raidMissionMode;

	/// <summary>
	/// CheckCameraCollision returns immediately when this is false. StartCamera sets it back to
	/// true.
	/// </summary>
	private bool collisionFlag = true;
	/// <summary>
	/// Selects the raid framing preset in LateUpdate: 0 is close, 2 is far, and any other value
	/// uses the middle preset.
	/// </summary>
	internal int raidCameraDistance = 1;

	[SerializeField]
	internal CameraState currentState = CameraState.Target;
	/// <summary>
	/// Assigned in Init from the mission's main camera; zoom, viewport-rect and clip-plane writes
	/// go through it.
	/// </summary>
	internal Camera thisCamera;
	internal Transform targetCharacterTransform;
	/// <summary>
	/// The Target state moves the camera only while this is true. LateUpdate forces it off for the
	/// duration of an opening raid battle.
	/// </summary>
	internal bool autoCamereaOn = true;
	internal AIController aiController;
	internal float startDistance = 6.8f;
	[SerializeField]
	internal float autoCameraLerpRate = 1.5f;
	[SerializeField]
	internal float autoCameraLerpTime = 5.5f;
	internal float cameraTargetHeight = 1.05f;
	/// <summary>
	/// Inputs to TargetAngle. The dead-zone limit is multiplied by the current field of view, so at
	/// 37° FOV a value of 0.5 lets the enemy drift 18.5° off-centre before the camera starts
	/// turning.
	/// </summary>
	internal float autoCameraTargetAcceleration = 675f;
	internal float autoCameraTargetVelocityMax = 49.5f;
	internal float autoCameraTargetAngleLimit = 0.5f;
	[SerializeField]
	internal Vector3 autoCameraPosOffset = new Vector3(0, 0, 0 ); //x, y, z
	[SerializeField]
	internal Vector3 autoCameraLookOffset = new Vector3 (0, 0, 0);
	/// <summary>
	/// Raid camera pose: iTween MoveUpdate and RotateUpdate use these as the target position and
	/// Euler rotation. LateUpdate overwrites them from the preset or extra-camera values before
	/// each move.
	/// </summary>
	internal Vector3 raidAutoCameraPosOffset = new Vector3(0, 0, 0 ); //x, y, z
	internal Vector3 raidAutoCameraRotOffset = new Vector3 (0, 0, 0);
	internal Vector3 raidExtraCameraPosOffset = new Vector3(0, 0, 0 ); //x, y, z
	internal Vector3 raidExtraCameraRotOffset = new Vector3 (0, 0, 0);
	/// <summary>
	/// Current phase of the opening sequence. UpdateStartCamera does nothing in None or End.
	/// </summary>
	internal StartCameraState startCameraState;
	private float startCameraStateElapsedTime;
	private float startCameraTargetTime;

	/// <summary>
	/// Smoothed orbit radius and look height. Each AutoCamera call moves them halfway toward the
	/// requested values, and the end-camera phases snapshot them as their interpolation starting
	/// points.
	/// </summary>
	private float distance;
	private float height;
	/// <summary>
	/// Angular velocities in degrees per second. They are integrated by delta_time, clamped to ±186
	/// and braked in AutoCamera.
	/// </summary>
	private float thisAngleVelocityX;
	private float thisAngleVelocityY;
	/// <summary>
	/// Seconds left before enemy tracking may resume after a manual orbit.
	/// </summary>
	private float orbitFrame;
	private float targetLockFrame;
	private bool targetAngleFlag;
	/// <summary>
	/// Once the enemy leaves the dead zone, TargetAngle sets this to 0.22 and keeps accelerating
	/// until it runs out, even if the enemy is back inside the limit.
	/// </summary>
	private float targetAngleCheckFrame;

	private EndCameraType endCameraType;
	private EndCameraState endCameraState;

	/// <summary>
	/// Averaged frame time used by all velocity, braking and zoom math. It is zero when
	/// Time.deltaTime is zero.
	/// </summary>
	private float delta_time;
	private int   delta_time_buffer_index;
	private int   delta_time_buffer_amount;
	/// <summary>
	/// Ring buffer of the last DELTATIME_BUFFER positive frame times. delta_time_buffer_index is
	/// the next slot to write and delta_time_buffer_amount is how many slots hold data.
	/// </summary>
	private float[] delta_time_buffer = new float[DELTATIME_BUFFER];

	/// <summary>
	/// The LookPlayer phase sweeps yaw from -20° to -180° relative to the player's forward, at a
	/// radius of 6 around a point cameraTargetHeight above the player.
	/// </summary>
	static readonly	float START_CAMERA_LOOK_PLAYER_START_ANGLE =	-20f;
	static readonly	float START_CAMERA_LOOK_PLAYER_END_ANGLE =		-180f;
	static readonly	float START_CAMERA_LOOK_PLAYER_DISTANCE =		6f;
	/// <summary>
	/// Offset added to the enemy position to give the camera's end point in the MoveToEnemy phase:
	/// 2.3 up and 14 back along world z.
	/// </summary>
	static readonly	Vector3 START_CAMERA_MOVE_TO_ENEMY_OFFSET =		new Vector3( 0f, 2.3f, -14f );
	/// <summary>
	/// Seconds spent in the current end-camera phase, capped at endCameraFrameMax so phase
	/// interpolations stop at their end values.
	/// </summary>
	private float endCameraFrame;
	private float endCameraFrameMax;
	private float endCameraDistance;
	private float endCameraHeight;
	private float endCameraTargetHeight;

	internal Transform target;
	internal Transform targetEnemy;
	internal float TargetFieldOfView {
		get{ return targetFieldOfView; }
		set{ targetFieldOfView = value; }
	}
	internal Vector3 targetPos;
	internal Vector3 cameraPos;
	internal Vector3 focalPoint;
	internal bool reset;
	internal bool newCameraMode;
	internal bool initialized;
	/// <summary>
	/// Last look-at point. SetLookAt keeps it in step with the camera's aim, and AutoCamera and
	/// AppuiCamera lerp it toward the new focus.
	/// </summary>
	private Vector3 reference = Vector3.zero;
	internal float StateWaitTime {
		get{ return stateWaitTime; }
		set{ stateWaitTime = value; }
	}
	internal float stateWaitTimeCounter;
	internal CameraState CurrentState {
		get{ return currentState; }
		set{ currentState = value; }
	}
	internal bool otherTargeting;

	private MissionController mission;
	internal bool raidExtraCamera;
	internal int raidExtraCameraType;
	internal bool raidExtraCameraFoV;
	internal float raidExtraCameraSpeed = 2f;
	internal float raidExtraFieldOfView = 37f;
	internal bool platooncamera;
	internal float jobabilityCameraTimer;
	internal MissionObjective missionObj;
	private Transform raidTransform;
	/// <summary>
	/// Set by FinishRunCamera when the RunCamera tween completes.
	/// </summary>
	internal bool runCameraFinished;
	/// <summary>
	/// Written through iTween's onGameSetAutoCameraOffset callback. AutoCamera adds it to both the
	/// focus point and the camera position, shifting the whole rig.
	/// </summary>
	internal Vector3 autoCameraOffset;


	/// <summary>
	/// Phases run LookPlayer, MoveToEnemy, LookEnemy, MoveToPlayer and End, in that order.
	/// BattleStartEnemyToPC has the same value as MoveToPlayer.
	/// </summary>
	internal enum StartCameraState
	{
		None,
		LookPlayer,
		MoveToEnemy,
		LookEnemy,
		MoveToPlayer,
		End,
		BattleStartEnemyToPC = MoveToPlayer,
	};

	/// <summary>
	/// Chosen at random on the first End update. AroundRightPlayer passes direction -1 and
	/// AroundLeftPlayer passes +1 to AroundCamera.
	/// </summary>
	internal enum EndCameraType
	{
		None,
		AroundRightPlayer,
		AroundLeftPlayer
	};

	/// <summary>
	/// AroundCamera steps None, then Stay (0.1 s), then MoveToPlayer (1.2 s), then AroundPlayer (4
	/// s), then LeavePlayer. LeavePlayer interpolates over 15 s and then holds.
	/// </summary>
	internal enum EndCameraState
	{
		None,
		Stay,
		MoveToPlayer,
		AroundPlayer,
		LeavePlayer,
		End
	};

	/// <summary>
	/// LateUpdate has cases only for Start, Target, Ability, BreakingAttack, FollowProjectile and
	/// End. In the other states only the collision check touches the position.
	/// </summary>
	internal enum CameraState
	{
		None,
		Start,
		Behind,
		Front,
		Side,
		BirdsEye,
		Target,
		BreakingAttack,
		Ability,
		FollowProjectile,
		End,
		Summon
	}

	/// <summary>
	/// Keeps the first instance as the singleton. A duplicate destroys only this component, not its
	/// GameObject.
	/// </summary>
	void Awake()
	{
		if (instance == null) {
			instance = this;

			// Registers the offset setter as iTween's static callback so tweens elsewhere can
			// shift the auto camera.
			iTween.onGameSetAutoCameraOffset = SetAutoCameraOffset;
		}
		else {
			Destroy (this);
		}
	}

	/// <summary>
	/// Caches the mission controller. Init dereferences it, so Init has to run after Start.
	/// </summary>
	void Start () {
		mission = MissionController.Instance;

		// A positive debug override skips the database read and leaves IsEnableRAINRemove as it
		// is. Otherwise the flag comes from the constant, where 1 means enabled.
		if ( !GameManager.DebugRAINRemoveSetting.HasValue || GameManager.DebugRAINRemoveSetting.Value <= 0) {
			// DB の値を見て RAIN のオンオフを決める
			IsEnableRAINRemove = Database.Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_RAIN_REMOVE_ENABLE").IntValue == 1;
		}

		// Creates the controller only once and only when the flag is on. The RAINAgent component
		// must exist on this object, because its enabled flag is written without a check.
		if (aiController == null && IsEnableRAINRemove) {
			gameObject.GetComponent<RAIN.Core.RAINAgent>().enabled = false;
			if(!raidMissionMode){
				aiController = new MissionCameraAIController();
			} else {
				aiController = new RaidMissionCameraAIController();
			}
			aiController.Initialize();
		}
	}

	/// <summary>
	/// Binds the camera to the mission's player and seeds the angles from the current transform. It
	/// leaves currentState at None, so LateUpdate moves nothing until StartCamera or another state
	/// change.
	/// </summary>
	internal void Init()
	{
		playerCharacter = mission.thePlayer.transform;
		target = playerCharacter;

		// Converts the configured offsets to local-space values by adding the current local
		// position; calling Init again adds it again.
		zDistanceForBehindCamera = transform.localPosition.z + zDistanceForBehindCamera;
		yDistanceForBehindCamera = transform.localPosition.y + yDistanceForBehindCamera;

		currentState = CameraState.None;
		thisCamera = mission.mainCamera;
		thisAngleY = behindCameraAngle;

		thisAngleX = transform.eulerAngles.y;

		initialized = true;

		int missionProgress = mission.missionProgress;
		// When missionProgress is past the last objective, missionObj keeps its previous value.
		if (missionProgress < mission.objectives.Length) {
			missionObj = mission.objectives[missionProgress];
		}
		// An opening battle skips the start-sequence placement, leaving the camera where it is.
		if (!mission.openingBattle) {
			StartCameraInit ();
		}
		// Seeds the smoothed radius and height so the first AutoCamera call does not ease in from
		// zero.
		distance = cameraDistance;
		height = cameraTargetHeight;

		endCameraType = EndCameraType.None;
		endCameraState = EndCameraState.None;
		endCameraFrame = 0f;
		autoCameraOffset = Vector3.zero;
	}

	/// <summary>
	/// Only ticks the AI controller. Camera motion is in LateUpdate, which Unity runs after every
	/// Update, so it sees the positions characters reached this frame.
	/// </summary>
	void Update ()
	{
		if (aiController != null) {
			aiController.Update (Time.deltaTime);
		}
	}

	/// <summary>
	/// Nothing runs before Init has set initialized, including the collision check.
	/// </summary>
	void LateUpdate () {
		if (initialized == false) {
			return;
		}
		// A zero frame time (for example while paused) skips the buffer and passes straight
		// through as 0. With three recorded frames of 0.016, 0.016 and 0.034, the average is
		// 0.022.
		float deltaTime = Time.deltaTime;
		if (deltaTime > 0.0f) {
			delta_time_buffer[delta_time_buffer_index] = deltaTime;
			delta_time_buffer_index++;
			if (delta_time_buffer_index >= DELTATIME_BUFFER) {
				delta_time_buffer_index = 0;
			}
			// The count saturates at 30 while the index wraps, so after 30 frames the loop sums
			// the whole buffer. Before that it sums exactly the slots already written.
			delta_time_buffer_amount++;
			if (delta_time_buffer_amount >= DELTATIME_BUFFER) {
				delta_time_buffer_amount = DELTATIME_BUFFER;
			}

			float delta_time_buffer_sum = 0.0f;
			for (int i = 0; i < delta_time_buffer_amount; i++) {
				delta_time_buffer_sum += delta_time_buffer[i];
			}
			deltaTime = delta_time_buffer_sum / delta_time_buffer_amount;
		}
		delta_time = deltaTime;

		// In a raid, any state other than Start is forced to Target each frame.
		if (mission.raidMission) {
			if (mission.openingRaidBattle) {
				autoCamereaOn = false;
			}
			if (currentState != CameraState.Start && currentState != CameraState.Target) {
				currentState = CameraState.Target;
			}
		}

		switch (currentState) {
		case CameraState.Start:
			UpdateStartCamera();
			break;
		case CameraState.Target:
			// Outside enemy targeting, the camera orbits the player with lerping and automatic
			// turning toward the player's target enemy.
			if(autoCamereaOn == true){
				if(targetingToEnemy == false){
					AutoCamera(playerCharacter.transform, cameraDistance, cameraTargetHeight, true , true);
				}else{
					// raidTransform persists across frames, so the preset framing keeps running
					// after the player's target enemy becomes null.
					if(raidMissionMode){
						platooncamera = false;

						if(mission.thePlayer.targetEnemy != null){
							raidTransform = mission.thePlayer.targetEnemy.transform;
							// The extra camera copies its own pose and, when raidExtraCameraFoV is
							// set, its own FOV. Otherwise it uses the raid data FOV before moving.
							if(raidExtraCamera){
								raidAutoCameraPosOffset = raidExtraCameraPosOffset;
								raidAutoCameraRotOffset = raidExtraCameraRotOffset;
								if(raidExtraCameraFoV){
									targetFieldOfView = raidExtraFieldOfView;
								}else{
									targetFieldOfView = RaidMissionController.Instance.raid_enemy_paramerter_data.target_field_of_view;
								}
								AutoCameraRaidBattle();
							}
						}

						// The raid presets come from the raid enemy parameter data, chosen by
						// raidCameraDistance.
						if(raidTransform != null && !platooncamera && !raidExtraCamera){
							switch (raidCameraDistance){
								case 0:
									raidAutoCameraPosOffset.x = RaidMissionController.Instance.raid_enemy_paramerter_data.close_camera_position_x;
									raidAutoCameraPosOffset.y = RaidMissionController.Instance.raid_enemy_paramerter_data.close_camera_position_y;
									raidAutoCameraPosOffset.z = RaidMissionController.Instance.raid_enemy_paramerter_data.close_camera_position_z;
									raidAutoCameraRotOffset.x = RaidMissionController.Instance.raid_enemy_paramerter_data.close_camera_rotate_x;
									raidAutoCameraRotOffset.y = RaidMissionController.Instance.raid_enemy_paramerter_data.close_camera_rotate_y;
								break;
								case 2:
									raidAutoCameraPosOffset.x = RaidMissionController.Instance.raid_enemy_paramerter_data.far_camera_position_x;
									raidAutoCameraPosOffset.y = RaidMissionController.Instance.raid_enemy_paramerter_data.far_camera_position_y;
									raidAutoCameraPosOffset.z = RaidMissionController.Instance.raid_enemy_paramerter_data.far_camera_position_z;
									raidAutoCameraRotOffset.x = RaidMissionController.Instance.raid_enemy_paramerter_data.far_camera_rotate_x;
									raidAutoCameraRotOffset.y = RaidMissionController.Instance.raid_enemy_paramerter_data.far_camera_rotate_y;
								break;
								default:
									raidAutoCameraPosOffset.x = RaidMissionController.Instance.raid_enemy_paramerter_data.middle_camera_position_x;
									raidAutoCameraPosOffset.y = RaidMissionController.Instance.raid_enemy_paramerter_data.middle_camera_position_y;
									raidAutoCameraPosOffset.z = RaidMissionController.Instance.raid_enemy_paramerter_data.middle_camera_position_z;
									raidAutoCameraRotOffset.x = RaidMissionController.Instance.raid_enemy_paramerter_data.middle_camera_rotate_x;
									raidAutoCameraRotOffset.y = RaidMissionController.Instance.raid_enemy_paramerter_data.middle_camera_rotate_y;
								break;
							}

							PlayerCharacterOnMission player = mission.thePlayer;
							// This buff overrides whichever preset was chosen with the far preset.
							if (player.IsEnableBuff(BattleBuffType.RaidJobCover_FromAnotherPlayer))
							{
								raidAutoCameraPosOffset.x = RaidMissionController.Instance.raid_enemy_paramerter_data.far_camera_position_x;
								raidAutoCameraPosOffset.y = RaidMissionController.Instance.raid_enemy_paramerter_data.far_camera_position_y;
								raidAutoCameraPosOffset.z = RaidMissionController.Instance.raid_enemy_paramerter_data.far_camera_position_z;
								raidAutoCameraRotOffset.x = RaidMissionController.Instance.raid_enemy_paramerter_data.far_camera_rotate_x;
								raidAutoCameraRotOffset.y = RaidMissionController.Instance.raid_enemy_paramerter_data.far_camera_rotate_y;
							}

							AutoCameraRaidBattle();
						}
					}
				}
			}
			break;
		// Re-aims every frame at the target enemy's damage effect root, so this state needs the
		// player to have a target enemy.
		case CameraState.Ability:
			SetLookAt(mission.thePlayer.targetEnemy.damageEffectRoot);
			break;
		case CameraState.BreakingAttack:
			SetLookAt(targetPos);
			break;
		// Aims at the projectile Transform until target is null. After that the camera holds its
		// last pose.
		case CameraState.FollowProjectile:
			if(target != null){
				LockOnTarget(target.position);
			}
			break;
		case CameraState.End:
			UpdateEndCamera();
			break;
		}
		// Runs after the state update so the collision correction has the final say on position
		// this frame.
		CheckCameraCollision();
	}

	/// <summary>
	/// Only records the Transform and sets otherTargeting. It does not move the camera.
	/// </summary>
	internal void TargetingTo(Transform targeting){
		targetCharacterTransform = targeting;
		otherTargeting = true;
	}

	/// <summary>
	/// Only the strings "target" and "ability" are handled; any other value leaves the state
	/// unchanged.
	/// </summary>
	internal void SetCameraState(string setState)
	{
		switch (setState)
		{
		case "target":
			currentState = CameraState.Target;
			break;
		case "ability":
			currentState = CameraState.Ability;
			stateWaitTimeCounter = 0f;
			break;
		}
	}

	internal void SetAutoCameraOffset(Vector3 setTransform)
	{
		autoCameraOffset = setTransform;
	}

	/// <summary>
	/// Tweens the camera over 0.6 s (ignoring time scale) to 4 units along the target's local +z
	/// and 0.55 up. LockOnTarget re-aims it each step at a point 1.5 behind and 1.25 up. TargetOff
	/// undoes the rect and clip changes.
	/// </summary>
	internal void TargetForAbility(GameObject target)
	{
		cameraPos = target.transform.TransformPoint( 0, 0.55f, 4);
		focalPoint = target.transform.TransformPoint (0, 1.25f, -1.5f);
		iTween.MoveTo (gameObject,
		               iTween.Hash (	"position", cameraPos,
									"time" , 0.6f, 
		                         	"ignoretimescale" , true,
		                         	"easetype" , iTween.EaseType.easeOutCubic,
		                         	"onupdate" , "LockOnTarget",
		                         	"onupdatetarget" , gameObject,
		                         	"onupdateparams" , focalPoint
		                         	));

		float thisRectWidth = gameObject.GetComponent<Camera>().rect.width;
		// Narrows the viewport to 64% of the width, anchored at the left edge, through
		// UpdateViewPortRect.
		iTween.ValueTo (gameObject,
		                iTween.Hash (
								"from" , thisRectWidth,
								"to" , 0.64f,
								"time" , 0.6f, 
		                        "ignoretimescale" , true,
		                        "easetype" , iTween.EaseType.easeInOutCubic,
		                        "onupdate" , "UpdateViewPortRect",
		                        "onupdatetarget" , gameObject
		                        ));

		Debug.Log ("camera moved");

		// Raises the near clip plane while framed this close. TargetOff puts it back to 0.1.
		this.thisCamera.nearClipPlane = 2.5f;
	}

	/// <summary>
	/// Named as iTween's onupdate callback so the camera re-aims at the focal point on every tween
	/// step.
	/// </summary>
	internal void LockOnTarget(Vector3 target)
	{
		SetLookAt(target);
	}

	/// <summary>
	/// iTween onupdate callback: keeps the rect anchored at the bottom-left with full height and
	/// sets only its width.
	/// </summary>
	internal void UpdateViewPortRect(float newValue)
	{
		thisCamera.rect = new Rect (0f, 0f, newValue, 1f);
	}

	/// <summary>
	/// Restores the full-screen viewport and the default near clip plane changed by
	/// TargetForAbility.
	/// </summary>
	internal void TargetOff()
	{
		thisCamera.rect = new Rect (0f, 0f, 1f, 1f);
		this.thisCamera.nearClipPlane = 0.1f;
	}

	internal void ChangeShootingTarget(GameObject newTarget)
	{
		target = newTarget.transform;
	}

	/// <summary>
	/// Places the camera dis units from target along world forward pitched by angle about X, then
	/// aims at target. For example, angle 0 and dis 5 gives a point 5 units along +z from the
	/// target.
	/// </summary>
	internal void GoInFrontOfTheTarget(float angle, float dis)
	{
		Quaternion rotation = Quaternion.Euler(angle, 0f, 0f);
		Vector3 position = rotation * Vector3.forward * dis + target.position;
		transform.position = position;

		SetLookAt(target);
	}

	/// <summary>
	/// Begins the opening sequence. The current objective needs at least one enemy instance, whose
	/// position becomes the enemy aim point. It also clears the end-camera state, the frame-time
	/// average and the orbit and lock timers.
	/// </summary>
	internal void StartCamera()
	{
		currentState = CameraState.Start;
		MissionObjective mo = mission.GetCurrentObjective ();
		startCameraTargetEnemyLookPos = mo.enemyInstances[0].transform.position;

		endCameraType = EndCameraType.None;
		endCameraState = EndCameraState.None;
		endCameraFrame = 0f;
		delta_time_buffer_index = 0;
		delta_time_buffer_amount = 0;
		collisionFlag = true;
		orbitFrame = 0f;
		targetLockFrame = 0f;
		// The first objective gets the full sweep around the player; later objectives go straight
		// to the enemy fly-to.
		if (mission.missionProgress == 0) {
			SetStartCameraState (StartCameraState.LookPlayer);
		}
		else {
			SetStartCameraState (StartCameraState.MoveToEnemy);
		}
	}

	/// <summary>
	/// Puts the camera where the sweep starts: -20° for the first objective, or -180° (the sweep's
	/// end) for later ones. This way MoveToEnemy begins from the same pose the sweep would have
	/// reached.
	/// </summary>
	internal void StartCameraInit()
	{
		float angle = START_CAMERA_LOOK_PLAYER_START_ANGLE;
		if (mission.missionProgress > 0) {
			angle = START_CAMERA_LOOK_PLAYER_END_ANGLE;
		}

		Quaternion rotation = Quaternion.Euler(0f, angle, behindCameraAngle);
		Vector3 lookPos = playerCharacter.position + Vector3.up * cameraTargetHeight;
		Vector3 position = rotation * playerCharacter.forward * START_CAMERA_LOOK_PLAYER_DISTANCE + lookPos;
		transform.position = position;

		SetLookAt (lookPos);
	}

	/// <summary>
	/// Advances the active start phase using unsmoothed Time.deltaTime. Each phase ends on the
	/// first update at or past its duration, and SetStartCameraState then moves on to the next
	/// phase.
	/// </summary>
	private void UpdateStartCamera()
	{
		if (startCameraState == StartCameraState.None || startCameraState == StartCameraState.End) {
			return;
		}

		startCameraStateElapsedTime += Time.deltaTime;

		// Eases out along a quarter sine. At half the phase time the angle is 45°, so ratio is sin
		// 45°, about 0.707; at full time it is 1.
		float ratio = 1f;
		// A zero or negative duration leaves ratio at 1, and the phase finishes on its first
		// update.
		if (startCameraTargetTime > 0f) {
			float angle = 90f * (startCameraStateElapsedTime / startCameraTargetTime);
			angle = Mathf.Clamp (angle, 0f, 90f);
			ratio = Mathf.Sin (Mathf.PI * angle / 180f);
			ratio = Mathf.Clamp (ratio, 0f, 1f);
		}

		bool doChangeState = false;
		if (startCameraStateElapsedTime >= startCameraTargetTime) {
			ratio = 1f;
			doChangeState = true;
		}

		switch (startCameraState) {
		// Sweeps yaw through 160° (-20° to -180°) around the player while aiming at the player.
		case StartCameraState.LookPlayer:
			float start = START_CAMERA_LOOK_PLAYER_START_ANGLE;
			float end = START_CAMERA_LOOK_PLAYER_END_ANGLE;
			float nowAngle = start + (end - start) * ratio;

			Quaternion rotation = Quaternion.Euler(0f, nowAngle, behindCameraAngle);
			Vector3 lookPos = playerCharacter.position + Vector3.up * cameraTargetHeight;
			Vector3 position = rotation * playerCharacter.forward * START_CAMERA_LOOK_PLAYER_DISTANCE + lookPos;
			transform.position = position;
			SetLookAt (lookPos);

			if (doChangeState) {
				SetStartCameraState (StartCameraState.MoveToEnemy);
			}
			break;
		// Interpolates the camera position and its aim point together, ending framed on the enemy.
		case StartCameraState.MoveToEnemy:
			// カメラの位置
			transform.position = startCameraStartPos + (startCameraEndPos - startCameraStartPos) * ratio;

			// カメラの注視位置.
			Vector3 targetlookpos = startCameraStartTargetPos + (startCameraEndTargetPos - startCameraStartTargetPos) * ratio;
			SetLookAt (targetlookpos);

			if (doChangeState) {
				SetStartCameraState (StartCameraState.LookEnemy);
			}
			break;
		// Holds the pose for startCameraLookEnemyTime, then starts the return.
		case StartCameraState.LookEnemy:
			if (doChangeState) {
				SetStartCameraState (StartCameraState.MoveToPlayer);
			}
			break;
		// Heads for the same orbit position AutoCamera computes in the Target state, so the
		// hand-over does not jump.
		case StartCameraState.MoveToPlayer:
			// The angle runs 0° to 180°, so sin(angle) rises to 1 and falls back to 0, adding a
			// 5-unit upward hump midway.
			float angleN = 180f * (startCameraStateElapsedTime / startCameraTargetTime);
			if (startCameraStateElapsedTime >= startCameraTargetTime) {
				angleN = 180f;
			}
			float moveRatio = Mathf.Sin (Mathf.PI * angleN / 180f);
			float moveY = moveRatio * 5f;
			Quaternion rot = Quaternion.Euler (thisAngleY, thisAngleX, 0f);
			Vector3 plpos = playerCharacter.position + Vector3.up * cameraTargetHeight;
			Vector3 pos = rot * Vector3.back * cameraDistance + plpos;
			pos += autoCameraPosOffset;

			float moveSpeedRatio = Time.deltaTime / startCameraTargetTime;
			if (moveSpeedRatio > 0f) {
				// move can update
				Vector3 move = (pos + new Vector3(0f, moveY, 0f) - transform.position) * moveSpeedRatio;
				Vector3 targetDistance = transform.position - pos;

				// Each frame closes Time.deltaTime/duration of the gap, but never moves less than
				// the smaller of 0.5 units and the remaining distance. This prevents a slow
				// asymptotic crawl; near the goal, one step covers the rest of the distance.
				float targetDistanceSpeedRatio = 0.5f;
				if (targetDistance.magnitude < targetDistanceSpeedRatio) {
					targetDistanceSpeedRatio = targetDistance.magnitude;
				}
				if (move.magnitude < targetDistanceSpeedRatio) {
					move *= targetDistanceSpeedRatio / move.magnitude;
				}
				transform.position += move;

				targetDistance = transform.position - pos;
				// Ends once time is up and the camera is within 0.1 of the goal and not above it
				// by more than 0.1, or unconditionally at twice the phase time. It then snaps
				// AutoCamera without lerp to settle the orbit.
				if ((doChangeState && transform.position.y <= (pos.y + 0.1f) && targetDistance.magnitude <= 0.1f) ||
					(startCameraStateElapsedTime >= startCameraTargetTime * 2f)) {
					SetLookAt (plpos);
					AutoCamera (playerCharacter.transform, cameraDistance, cameraTargetHeight, false, true);
					SetStartCameraState (StartCameraState.End);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Re-entering the current phase is ignored, so repeated calls do not restart its timer.
	/// </summary>
	private void SetStartCameraState(StartCameraState state)
	{
		// Re-entering the current phase is ignored, so repeated calls do not restart its timer.
		if (startCameraState == state) {
			return;
		}

		startCameraState = state;
		startCameraStateElapsedTime = 0f;

		switch (startCameraState) {
		case StartCameraState.LookPlayer:
			startCameraTargetTime = startCameraLookPlayerTime;
			break;
		case StartCameraState.MoveToEnemy:
			startCameraTargetTime = startCameraMoveToEnemyTime;
			startCameraStartPos = transform.position;
			startCameraEndPos = startCameraTargetEnemyLookPos + START_CAMERA_MOVE_TO_ENEMY_OFFSET;
			// The starting aim point lies along the camera's current forward, at the
			// camera-to-enemy distance. The aim interpolation therefore begins exactly where the
			// camera is already looking.
			startCameraStartTargetPos = transform.position + transform.forward * (transform.position - startCameraTargetEnemyLookPos).magnitude;
			startCameraEndTargetPos = startCameraTargetEnemyLookPos;
			break;
		case StartCameraState.LookEnemy:
			startCameraTargetTime = startCameraLookEnemyTime;
			break;
		case StartCameraState.MoveToPlayer:
			startCameraTargetTime = startCameraMoveToPlayerTime;
			startCameraStartPos = transform.position;
			break;
		}
	}

	/// <summary>
	/// Runs the end-of-mission orbit around the player. The first call only picks the direction;
	/// AroundCamera starts on the next frame.
	/// </summary>
	private void UpdateEndCamera()
	{
		// The look height is the player's controller height, reduced by 0.3 for the Girl avatar
		// type.
		float height = mission.thePlayer.charaController.height;
		switch( mission.thePlayer.GetAvatarSex()){
			case AvatarModelType.Boy:   // 男
				break;
			case AvatarModelType.Girl:  // 女
				height -= 0.3f; 		// 0.3はモデルの調整。女キャラクターが浮いて見える
				break;
		}

		switch (endCameraType) {
		case EndCameraType.None:
			// Range with int arguments excludes the maximum, so rand is 0 or 1 and each direction
			// has an equal chance.
			int rand = Random.Range(0,2);

			switch (rand) {
				case 0:
					endCameraType = EndCameraType.AroundRightPlayer;
					break;
				default:
					endCameraType = EndCameraType.AroundLeftPlayer;
					break;
			}
			break;
		case EndCameraType.AroundRightPlayer:
			// targetCheckFlag is false here, so the end orbit never turns toward an enemy.
			AroundCamera (playerCharacter.transform, height, -1f, false, true);
			break;
		case EndCameraType.AroundLeftPlayer:
			AroundCamera (playerCharacter.transform, height, 1f, false, true);
			break;
		}
	}

	/// <summary>
	/// True only while the start sequence is in its MoveToPlayer phase.
	/// </summary>
	internal bool IsGoSignStartCamera()
	{
		bool result = false;
		if (startCameraState == StartCameraState.MoveToPlayer) {
			result = true;
		}

		return result;
	}

	internal bool IsEndStartCamera()
	{
		return startCameraState == StartCameraState.End;
	}

	/// <summary>
	/// iTween onupdate callback for RunCamera. newValue is a yaw in degrees. The camera sits
	/// startDistance along world right rotated by that yaw, around a look point at least 1.7 above
	/// the target, and never below y 0.5.
	/// </summary>
	private void RotateForStartCamera(float newValue) {
		float height = cameraTargetHeight;
		if (cameraTargetHeight < 1.7f) {
			height = 1.7f;
		}
		Vector3 lookPosz = target.position + Vector3.up * height;
		Quaternion rotation = Quaternion.Euler(0f, newValue, behindCameraAngle);
		Vector3 position = rotation * Vector3.right * startDistance + lookPosz;
		if (position.y <= 0.5f) {
			position.y = 0.5f;
		}
		transform.position = position;
		SetLookAt (target);
	}

	/// <summary>
	/// Sweeps yaw from -160° to -270° over 2 s through RotateForStartCamera, then FinishRunCamera
	/// raises runCameraFinished.
	/// </summary>
	internal void RunCamera()
	{
		iTween.ValueTo (gameObject,
		                iTween.Hash (	"from" , -160,
		                             	"to" , -270,
		                             	"time" , 2f,
		                             	"easetype" , iTween.EaseType.easeOutCubic,
		                             	"onupdate" , "RotateForStartCamera",
		                             	"onupdatetarget" , gameObject,
										"oncompletetarget" , gameObject,
										"oncomplete" , "FinishRunCamera"
		                             	));
	}
	internal void FinishRunCamera()
	{
		runCameraFinished = true;
	}

	/// <summary>
	/// Sets a 5-unit radius, nudges yaw by 2°, and applies the raid FOV immediately. It then
	/// teleports to a fixed pose and tweens for 4.5 s toward a point derived from the objective's
	/// leader spawn point. missionObj must already be set, as Init does.
	/// </summary>
	internal void RaidStartCamera()
	{
		// startDistance is changed as well, so a later ResetTransform keeps the 5-unit radius.
		cameraDistance = startDistance = 5f;
		thisAngleX += 2f;
		targetFieldOfView = RaidMissionController.Instance.raid_enemy_paramerter_data.target_field_of_view;
		thisCamera.fieldOfView = targetFieldOfView;
		Vector3 position;

		// An opening raid battle and exception_camera values 3 and 1 each select their own
		// framing; anything else uses the default.
		if (mission.openingRaidBattle) {
			transform.eulerAngles = new Vector3 (-10, 0, 0);
			transform.position = new Vector3 (0.2f, 2, -20);
			position = missionObj.leaderSpawnPoint.position - (Vector3.left * 0) - (Vector3.forward * 17);
		} else if(RaidMissionController.Instance.raid_enemy_paramerter_data.exception_camera == 3){
			transform.eulerAngles = new Vector3 (-15, 20, 0);
			transform.position = new Vector3 (0, 5, 30);
			// Adding the spawn height times Vector3.down cancels the spawn's y. For spawn (0,3,10)
			// with exception_camera 1, the other branch gives (0.86, 1, -44.5), so the end height
			// stays fixed whatever the spawn height.
			position = missionObj.leaderSpawnPoint.position + (Vector3.left * 11) + (Vector3.back * 78) + (Vector3.up*1) + (missionObj.leaderSpawnPoint.position.y * Vector3.down);
		} else{
			transform.eulerAngles = new Vector3 (-10, 0, 0);
			transform.position = new Vector3 (0.2f, 1.2f, -20);
			if(RaidMissionController.Instance.raid_enemy_paramerter_data.exception_camera == 1){
				position = missionObj.leaderSpawnPoint.position - (Vector3.left * 0.86f) - (Vector3.forward * 54.5f) + (Vector3.up*1) + (missionObj.leaderSpawnPoint.position.y * Vector3.down);
			} else {
				position = missionObj.leaderSpawnPoint.position - (Vector3.left * 0.75f) - (Vector3.forward * 17) + (Vector3.up*0.5f) + (missionObj.leaderSpawnPoint.position.y * Vector3.down);
			}
		}
		// Uses iTween's time-scaled default, unlike most tweens here, which pass ignoretimescale.
		iTween.MoveTo (gameObject,
			iTween.Hash ("position", position,
				"time", 4.5f,
				"easetype", iTween.EaseType.easeOutCubic,
				"ignoretimescale", true
			)); 
	}

	/// <summary>
	/// Frames the raid result. It raises cameraTargetHeight to 2 and rebinds missionObj to the
	/// first objective before picking one of two fixed paths.
	/// </summary>
	internal void RaidResultCamera()
	{
		cameraTargetHeight = 2f;
		missionObj = mission.objectives [0];
		if (RaidMissionController.Instance.raid_enemy_paramerter_data.exception_camera != 3) {
			// With cameraTargetHeight 2, this point is (0, 2.5, -5).
			Vector3 lookToposition = Vector3.zero + Vector3.back * 5 + Vector3.up * (cameraTargetHeight + 0.5f);
			// These two model ids start the camera at 2.5 height instead of 0.5. Both then tween
			// for 5 s to the look point while facing it.
			if (RaidMissionController.Instance.raid_data.g_model == 20032 || RaidMissionController.Instance.raid_data.g_model == 20046) {
				transform.position = new Vector3 (0, 2.5f, -20);
			} else {
				transform.position = new Vector3 (0, 0.5f, -20);
			}
			SetLookAt(lookToposition);

			iTween.MoveTo (gameObject,
			              iTween.Hash ("position", lookToposition,
			             "time", 5f,
			             "easetype", iTween.EaseType.easeOutCubic,
	                     "looktarget", lookToposition,
			             "ignoretimescale", true
			             )); 
		} else {
			// The alternate path moves from (-7,5,-25) to (-10,0.5,-60) over 20 s with a fixed
			// rotation and no look target.
			Vector3 position = new Vector3 (-10, 0.5f, -60);
			transform.position = new Vector3 (-7, 5, -25);
			transform.eulerAngles = new Vector3 (-10, 5, 0);
			iTween.MoveTo (gameObject,
				iTween.Hash ("position", position,
					"time", 20f,
					"easetype", iTween.EaseType.easeOutCubic,
					"ignoretimescale", true
				)); 
		}
	}
	internal void RaidRunCamera()
	{
	}

	/// <summary>
	/// Tweens for 3 s to a framing behind and above the leader spawn point. exception_camera 1 uses
	/// a wider, higher spot.
	/// </summary>
	internal void RaidAbilityCamera()
	{
		Vector3 position;
		if(RaidMissionController.Instance.raid_enemy_paramerter_data.exception_camera == 1){
			position = (Vector3.back * 35) + (Vector3.right*2) + missionObj.leaderSpawnPoint.position +(Vector3.up*4);
		} else {
			position = (Vector3.back * 28) + (Vector3.right*6) + missionObj.leaderSpawnPoint.position +(Vector3.up*2);
		}
		iTween.MoveTo (gameObject,
			iTween.Hash ("position", position,
				"time", 3f,
				"easetype", iTween.EaseType.easeOutCubic
			)); 
		// While this counts down in AutoCameraRaidBattle, the raid auto camera and its FOV easing
		// stay idle so they do not fight this tween.
		jobabilityCameraTimer = 3f;
	}

	/// <summary>
	/// Tweens a pitch angle from startAngle to targetAngle over time, applying it through
	/// RotateForSummonCamera.
	/// </summary>
	internal void SummonCamera(float startAngle, float targetAngle, float time)
	{
		iTween.ValueTo (gameObject,
		                iTween.Hash (	"from" , startAngle,
		                             "to" , targetAngle,
		                             "time" , time, 
		                             "easetype" , iTween.EaseType.easeOutCubic,
		                             "onupdate" , "RotateForSummonCamera",
		                             "onupdatetarget" , gameObject
		                             ));
	}

	internal void StartBattleCamera()
	{
	}

	/// <summary>
	/// Keeps the current distance to target, swings the camera to world forward pitched by newValue
	/// about X, and aims at the world y axis at the target's height.
	/// </summary>
	internal void RotateForSummonCamera(float newValue) {
		float distance = Vector3.Distance (target.position, transform.position);
		Quaternion rotation = Quaternion.Euler(newValue, 0f, 0f);
		Vector3 position = rotation * Vector3.forward * distance + target.position;
		transform.position = position;
		// x and z are zero here, not the target's, so the aim is at the world origin column.
		Vector3 lookPosz = new Vector3(0 , target.position.y , 0);
		SetLookAt (lookPosz);
	}

	/// <summary>
	/// Tweens the camera to the orbit position the current angles and radius give around
	/// targetPosition. The look height is at least 1.7 and the camera stays at least 0.5 high. Only
	/// position is tweened, so the aim is left to other code.
	/// </summary>
	internal void SetTargetPositionCamera(Vector3 targetPosition, float time)
	{
		float height = cameraTargetHeight;
		if (cameraTargetHeight < 1.7f) {
			height = 1.7f;
		}
		Vector3 lookPosz = targetPosition + Vector3.up * height;
		Quaternion rotation = Quaternion.Euler(thisAngleY, thisAngleX, 0f);
		Vector3 position = rotation * Vector3.back * cameraDistance + lookPosz;
		if (position.y <= 0.5f) {
			position.y = 0.5f;
		}

		iTween.MoveTo (gameObject,
		               iTween.Hash (	"position", position,
		                         		"time" , time,
		                         		"easetype" , iTween.EaseType.easeOutCubic,
		                         		"ignoretimescale" , true
		                         		));
	}

	/// <summary>
	/// Follows targetTrans with a lerped look point, at 0.8 times the orbit radius and height, with
	/// the camera kept at least 1.55 high.
	/// </summary>
	internal void AppuiCamera(Transform targetTrans, float setFieldOfView)
	{
		Vector3 pos = targetTrans.position;
		// Uses raw Time.deltaTime scaled by autoCameraLerpRate. The fraction of the gap closed per
		// frame grows with frame time.
		reference = Vector3.Lerp (reference, pos, Time.deltaTime * autoCameraLerpRate);
		SetLookAt (reference);

		Quaternion cameraRotation = Quaternion.Euler(thisAngleY, thisAngleX, 0f);
		Vector3 cameraPos = cameraRotation * Vector3.back * cameraDistance * 0.8f + reference + Vector3.up * cameraTargetHeight * 0.8f;
		cameraPos += autoCameraPosOffset;
		if(cameraPos.y <= 1.55f) {
			cameraPos.y = 1.55f;
		}
		transform.position = cameraPos;

		// Halves the FOV gap on every call, so 57 toward 47 goes 52, 49.5, 48.25, and so on.
		if (thisCamera.fieldOfView != setFieldOfView) {
			float zoomScale = Mathf.Abs (thisCamera.fieldOfView - setFieldOfView) * 0.5f;
			if (thisCamera.fieldOfView > setFieldOfView) {
				thisCamera.fieldOfView = thisCamera.fieldOfView - zoomScale;
			}
			if (thisCamera.fieldOfView < setFieldOfView) {
				thisCamera.fieldOfView = thisCamera.fieldOfView + zoomScale;
			}
		}
	}

	/// <summary>
	/// Sets the FOV that AutoCamera eases toward, then runs the regular update.
	/// </summary>
	internal void AutoCamera(Transform targetTrans, float targetDistance, float targetHeight, float setFieldOfView, bool targetCheckFlag, bool lerpFlag)
	{
		targetFieldOfView = setFieldOfView;
		AutoCamera (targetTrans, targetDistance, targetHeight, targetCheckFlag, lerpFlag);
	}

	/// <summary>
	/// Auto-follow core: smooths height and look point, optionally turns toward the player's target
	/// enemy, integrates and brakes the angular velocities, then places the camera on the orbit and
	/// eases the FOV. Every state that orbits the player goes through here.
	/// </summary>
	internal void AutoCamera(Transform targetChara, float targetDistance, float targetHeight, bool targetCheckFlag, bool lerpFlag)
	{
		float frame = Time.deltaTime;

		targetAngleFlag = false;
		target = targetChara;
		// Moves halfway per call. Going from 1.05 to 2 gives 1.525, then 1.7625.
		height = height + (targetHeight - height ) * 0.5f;

		// The focus uses the target's ground position plus the smoothed height, so it does not
		// follow the target's vertical motion.
		Vector3 focusPos = target.position;
		focusPos.y = 0f;
		focusPos += Vector3.up * height + autoCameraLookOffset + autoCameraOffset;
		if (lerpFlag) {
			// At 60 fps, 5.5*0.0167 closes about 9% of the gap per frame. Without lerp the focus
			// snaps at once.
			reference = Vector3.Lerp (reference, focusPos, autoCameraLerpTime * delta_time);
		}
		else {
			reference = focusPos;
		}
		SetLookAt (reference);

		// Enemy tracking runs only when requested and when the player has a target enemy.
		if (targetCheckFlag && mission.thePlayer.targetEnemy != null) {

			float absTargetAngle;
			Vector3 from = transform.position;
			Vector3 to = mission.thePlayer.targetEnemy.transform.position;

			from.y = 0f;
			to.y = 0f;

			Vector3 distance = to - from;
			// Yaw from camera to enemy on the ground plane. Atan2(x, z) gives 0° for +z and 90°
			// for +x, matching Unity's yaw.
			absTargetAngle = Mathf.Atan2 (distance.x, distance.z) * Mathf.Rad2Deg;

			// A recent manual orbit suspends tracking until orbitFrame runs out.
			if (orbitFrame <= 0f) {
				float targetAngleLimitScale = 1f;
				float accelerationScale = 1f;
				float velocityScale = 1f;

				// During a tap lock: tighter dead zone, faster turn. Otherwise targetAngleFlag
				// selects the lighter brake below.
				if (targetLockFrame > 0f) {
					targetAngleLimitScale = AUTO_CAMERA_TARGET_CHANGE_ANGLE;
					velocityScale = AUTO_CAMERA_TARGET_CHANGE_VELOCITY;
					accelerationScale = AUTO_CAMERA_TARGET_CHANGE_ACCELERATION;
				} else {
					targetAngleFlag = true;
				}

				thisAngleVelocityX = TargetAngle (absTargetAngle, thisAngleX, 
				                                  thisCamera.fieldOfView * autoCameraTargetAngleLimit * targetAngleLimitScale,
				                                  thisAngleVelocityX,
				                                  autoCameraTargetVelocityMax * velocityScale,
				                                  autoCameraTargetAcceleration * accelerationScale);
			}
		}

		// Caps spin at 186 deg/s, including the velocity AroundCamera adds.
		thisAngleVelocityX = Mathf.Clamp (thisAngleVelocityX, -186f, 186f);
		thisAngleVelocityY = Mathf.Clamp (thisAngleVelocityY, -186f, 186f);

		thisAngleX += thisAngleVelocityX * delta_time;
		thisAngleY += thisAngleVelocityY * delta_time;
		// Keeps pitch between behindCameraAngle and 25°.
		thisAngleY = ClampAngle (thisAngleY, behindCameraAngle, 25f);

		// Normal tracking brakes at 360 deg/s², and a lock, orbit or untracked frame brakes at 630
		// deg/s². Both are scaled by delta_time inside BrakeVelocity.
		if (targetAngleFlag) {
			thisAngleVelocityX = BrakeVelocity (thisAngleVelocityX, MissionCamera.DELTATIME_VELOCITY*2f*3f*2f);
			thisAngleVelocityY = BrakeVelocity (thisAngleVelocityY, MissionCamera.DELTATIME_VELOCITY*2f*3f*2f);
		} else {
			thisAngleVelocityX = BrakeVelocity (thisAngleVelocityX, MissionCamera.DELTATIME_VELOCITY*2f*3f*3.5f);
			thisAngleVelocityY = BrakeVelocity (thisAngleVelocityY, MissionCamera.DELTATIME_VELOCITY*2f*3f*3.5f);
		}

		// Counts down only after the manual spin has braked to exactly zero, so tracking resumes
		// AUTO_CAMERA_ORBIT_RESTART_FRAME seconds after the camera comes to rest.
		if (thisAngleVelocityX == 0f && orbitFrame > 0f) {
			orbitFrame -= frame;
		}
		if (targetLockFrame > 0f) {
			targetLockFrame -= frame;
		}
		if (targetAngleCheckFrame > 0f) {
			targetAngleCheckFrame -= frame;
		}

		Quaternion cameraRotation = Quaternion.Euler(thisAngleY, thisAngleX, 0f);
		// Halves the gap to the requested radius each call.
		distance = distance + (targetDistance - distance) * 0.5f;
		Vector3 cameraPos = cameraRotation * Vector3.back * distance + reference;
		cameraPos = cameraPos + autoCameraPosOffset + autoCameraOffset;

		// Keeps the camera at least 0.05 above world y 0.
		if (cameraPos.y <= 0.05f) {
			cameraPos.y = 0.05f;
		}
		transform.position = cameraPos;

		// The step is 1% of the gap times delta_time. A 10° gap at 60 fps closes about 0.0017° per
		// frame, a slow exponential approach.
		if (thisCamera.fieldOfView != targetFieldOfView) {
			float zoomScale = Mathf.Abs (thisCamera.fieldOfView - targetFieldOfView) * 0.01f * delta_time;
			if (thisCamera.fieldOfView > targetFieldOfView) {
				thisCamera.fieldOfView = thisCamera.fieldOfView - zoomScale;
			}
			if (thisCamera.fieldOfView < targetFieldOfView) {
				thisCamera.fieldOfView = thisCamera.fieldOfView + zoomScale;
			}
		}
	}

	/// <summary>
	/// Runs the end-camera phases on top of AutoCamera. Each phase snapshots the smoothed radius
	/// and height and interpolates them linearly toward new values over its duration. From
	/// MoveToPlayer on, 540*delta_time*direction is added to the yaw velocity each call, which the
	/// next AutoCamera clamps, integrates and brakes.
	/// </summary>
	internal void AroundCamera(Transform targetChara, float targetHeight, float direction, bool targetCheckFlag, bool lerpFlag)
	{
		endCameraFrame += Time.deltaTime;
		// Capping the timer makes every interpolation hold its end value once its phase time is
		// reached.
		if (endCameraFrame >= endCameraFrameMax) {
			endCameraFrame = endCameraFrameMax;
		}

		switch (endCameraState) {
		// Initialises the first phase only; the camera is not moved on this call.
		case EndCameraState.None:
			endCameraFrame = 0f;
			endCameraFrameMax = 0.1f;
			endCameraState = EndCameraState.Stay;
			break;
		// Plain orbit for 0.1 s, then captures the radius, height and target height as starting
		// points.
		case EndCameraState.Stay:
			AutoCamera (targetChara, cameraDistance, cameraTargetHeight, targetCheckFlag, lerpFlag);
			if (endCameraFrame >= endCameraFrameMax) {
				endCameraDistance = distance;
				endCameraHeight = height;
				endCameraTargetHeight = targetHeight;
				endCameraFrame = 0f;
				endCameraFrameMax = 1.2f;
				endCameraState = EndCameraState.MoveToPlayer;
			}
			break;
		// Over 1.2 s the radius goes to 2 and the look height to 0.65 of the target height, while
		// the spin builds.
		case EndCameraState.MoveToPlayer:
			AutoCamera (targetChara, 
				endCameraDistance + (2.0f - endCameraDistance) * endCameraFrame / endCameraFrameMax, 
				endCameraHeight + (endCameraTargetHeight * 0.65f - endCameraHeight) * endCameraFrame / endCameraFrameMax, 
				targetCheckFlag, lerpFlag);
			// The added velocity takes effect on the next AutoCamera call, which integrates and
			// brakes it.
			thisAngleVelocityX += 540f * delta_time * direction;
			
			if (endCameraFrame >= endCameraFrameMax) {
				endCameraDistance = distance;
				endCameraHeight = height;
				endCameraFrame = 0f;
				endCameraFrameMax = 4f;
				endCameraState = EndCameraState.AroundPlayer;
			}
			break;
		// Over 4 s the radius tightens to 1.1 and the height goes to 0.8 of the target height.
		case EndCameraState.AroundPlayer:
			AutoCamera (targetChara, 
				endCameraDistance + (1.1f - endCameraDistance) * endCameraFrame / endCameraFrameMax, 
				endCameraHeight + (endCameraTargetHeight * 0.8f - endCameraHeight) * endCameraFrame / endCameraFrameMax, 
				targetCheckFlag, lerpFlag);
			thisAngleVelocityX += 540f * delta_time * direction;

			if (endCameraFrame >= endCameraFrameMax) {
				endCameraDistance = distance;
				endCameraHeight = height;
				endCameraFrame = 0f;
				endCameraFrameMax = 15f;
				endCameraState = EndCameraState.LeavePlayer;
			}
			break;
		// Returns to the normal radius over 15 s while still spinning. There is no further
		// transition.
		case EndCameraState.LeavePlayer:
			AutoCamera (targetChara,
				endCameraDistance + (cameraDistance - endCameraDistance) * endCameraFrame / endCameraFrameMax, 
			    endCameraHeight + (endCameraTargetHeight * 0.8f - endCameraHeight) * endCameraFrame / endCameraFrameMax,  // 数字を上げると画面下側に寄る
			    targetCheckFlag, lerpFlag);
			thisAngleVelocityX += 540f * delta_time * direction;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Tweens the camera toward an orbit position around targetTrans taken at ground level, with
	/// iTween's per-frame Look/MoveUpdate smoothing. It also moves the FOV 5% of the gap per call.
	/// </summary>
	internal void AutoCameraRaid(Transform targetTrans, float setFieldOfView)
	{

		target = targetTrans;

		// Moves the target Transform itself to y 0 for the computations and restores it at the
		// end, so other code sees the shift only during this call.
		float tempY = target.position.y; 
		target.position -= Vector3.up * tempY;

		Vector3 lookPosz = target.position + Vector3.up * cameraTargetHeight;
		Quaternion rotation = Quaternion.Euler(thisAngleY, thisAngleX, 0f);
		Vector3 position = rotation * Vector3.back * cameraDistance + lookPosz;

		position += autoCameraPosOffset;

		if (position.y <= 0.05f) {
			position.y = 0.05f;
		}

		// The long time makes LookUpdate turn only a small step per frame.
		iTween.LookUpdate (gameObject, 
			               iTween.Hash ("looktarget", target.position + Vector3.up * lookAnglePosY + autoCameraLookOffset,
			               "time" , 50f
		                   ));

		iTween.MoveUpdate (gameObject,
		                   iTween.Hash ( 
			               "position", position,
			               "time" , 6f
			               ));

		if (thisCamera.fieldOfView != setFieldOfView) {
			float zoomScale = Mathf.Abs (thisCamera.fieldOfView - setFieldOfView) * 0.05f;
			if (thisCamera.fieldOfView > setFieldOfView) {
				thisCamera.fieldOfView = thisCamera.fieldOfView - zoomScale;
			}
			if (thisCamera.fieldOfView < setFieldOfView) {
				thisCamera.fieldOfView = thisCamera.fieldOfView + zoomScale;
			}
		}

		// Restores the target's height removed above.
		target.position += Vector3.up * tempY;
	}

	/// <summary>
	/// Eases the camera toward the raid pose in raidAutoCameraPosOffset and
	/// raidAutoCameraRotOffset, then moves the FOV 5% of the gap per call, so 47 toward 37 gives
	/// 46.5, then 46.025.
	/// </summary>
	internal void AutoCameraRaidBattle() {
		// While an ability framing is running, this only counts down; position, rotation and FOV
		// are left alone.
		if (jobabilityCameraTimer > 0) {
			jobabilityCameraTimer -= Time.deltaTime;
		} else {
				if(!raidExtraCamera){
					iTween.MoveUpdate (gameObject,
						iTween.Hash ("position", raidAutoCameraPosOffset,
							"time" , raidExtraCameraSpeed,
							"easetype", iTween.EaseType.easeOutCubic,
							"ignoretimescale" , true
						));

					iTween.RotateUpdate (gameObject,
						iTween.Hash ("rotation", raidAutoCameraRotOffset,
							"time" , raidExtraCameraSpeed,
							"easetype", iTween.EaseType.easeOutCubic,
							"ignoretimescale" , true
						));
				}else{
					if(raidExtraCameraType == 0){
						iTween.MoveUpdate (gameObject,
							iTween.Hash ("position", raidAutoCameraPosOffset,
								"time" , raidExtraCameraSpeed
							));
						iTween.RotateUpdate (gameObject,
							iTween.Hash ("rotation", raidAutoCameraRotOffset,
								"time" , raidExtraCameraSpeed
							));
					}else{
						iTween.MoveUpdate (gameObject,
							iTween.Hash ("position", raidAutoCameraPosOffset,
								"time" , raidExtraCameraSpeed,
								"easetype", iTween.EaseType.easeOutCubic
							));
						iTween.RotateUpdate (gameObject,
							iTween.Hash ("rotation", raidAutoCameraRotOffset,
								"time" , raidExtraCameraSpeed,
								"easetype", iTween.EaseType.easeOutCubic
							));
					}
				}
			// The FOV easing runs only once the timer has expired, in the same branch as the pose
			// update.
			if (thisCamera.fieldOfView != targetFieldOfView) {
				float zoomScale = Mathf.Abs (thisCamera.fieldOfView - targetFieldOfView) * 0.05f;
				if (thisCamera.fieldOfView > targetFieldOfView) {
					thisCamera.fieldOfView = thisCamera.fieldOfView - zoomScale;
				}
				if (thisCamera.fieldOfView < targetFieldOfView) {
					thisCamera.fieldOfView = thisCamera.fieldOfView + zoomScale;
				}
			}
		}
	}

	/// <summary>
	/// Applies drag input to the orbit velocity, only in the Target state and outside raids. Zero
	/// input brakes at the heavy rate; other input accelerates the spin and suspends enemy
	/// tracking.
	/// </summary>
	internal void Orbit(float delta_x, float delta_y)
	{
		if (currentState != CameraState.Target) {
			return;
		}
		if (mission.raidMission) {
			return;
		}
		// Both deltas must be exactly zero to brake; any input, however small, counts as a drag.
		if (delta_x == 0f && delta_y == 0f) {
			thisAngleVelocityX = BrakeVelocity (thisAngleVelocityX, DELTATIME_VELOCITY*2f*3f*3.5f);
			thisAngleVelocityY = BrakeVelocity (thisAngleVelocityY, DELTATIME_VELOCITY*2f*3f*3.5f);
		}
		else {
            float rate;
            SaveData save = SaveDataManager.Instance;
            // A setting of 0 inverts both axes (rate -1); any other value keeps them as given.
            if(save.battleCameraControll == 0) {
                rate = -1;
            }
            else {
                rate = 1;
            }
			
			// Pitch is subtracted and uses 0.06 against yaw's 0.30, so vertical drag is a fifth as
			// strong and runs the opposite way.
			this.thisAngleVelocityX += delta_x * 0.30f * DELTATIME_ACCELERATION * delta_time * rate;
			this.thisAngleVelocityY -= delta_y * 0.06f * DELTATIME_ACCELERATION * delta_time * rate;
			// Starts the tracking cooldown and cancels any tap lock, so manual control takes over
			// at once.
			orbitFrame = AUTO_CAMERA_ORBIT_RESTART_FRAME;
			targetLockFrame = 0f;
		}
	}

	/// <summary>
	/// Snaps the orbit to the given angles without easing, in the Target state only. The position
	/// is built around a point 2 above the target, kept at least 0.9 high, and aimed 1 above the
	/// target.
	/// </summary>
	internal void SetOrbitCameraByAngle(float angleX, float angleY)
	{
		if (currentState != CameraState.Target) {
			return;
		}

		Vector3 lookPosz = target.position + Vector3.up * 2f;
		thisAngleX = angleX;
		thisAngleY = ClampAngle (angleY, behindCameraAngle, 25f);
		Quaternion cameraRotation = Quaternion.Euler(thisAngleY, thisAngleX, 0f);
		Vector3 cameraPos = cameraRotation * Vector3.back * cameraDistance + lookPosz;
		if (cameraPos.y <= 0.9f) {
			cameraPos.y = 0.9f;
		}
		transform.position = cameraPos;

		SetLookAt (target.position + Vector3.up * 1f);
	}

	/// <summary>
	/// A tap starts the lock timer and clears the manual-orbit cooldown, so tracking turns at once
	/// with the lock factors. An automatic switch to a different target drops the lock; an
	/// automatic re-pick of the same target keeps it.
	/// </summary>
	public void ChangeTarget(bool sameTarget, bool tapped)
	{
		if (tapped) {
			targetLockFrame = AUTO_CAMERA_TARGET_LOCK_FRAME;
			orbitFrame = 0f;
		}
		else if (!sameTarget) {
			targetLockFrame = 0f;
		}
	}

	/// <summary>
	/// Rotates in place by 0.15° per input unit. Pitch is clamped between -35 and behindCameraAngle
	/// and applied negated to the local rotation.
	/// </summary>
	internal void RotateOnTheBehind(float delta_x, float delta_y)
	{
		thisAngleX += delta_x * 0.15f;
		thisAngleY += delta_y * 0.15f;

		thisAngleY = ClampAngle (thisAngleY, -35, this.behindCameraAngle);
		transform.localRotation = Quaternion.Euler(-thisAngleY, thisAngleX, 0f);
	}

	/// <summary>
	/// Restores the FOV and radius, then lays out the rig for the current mode.
	/// </summary>
	internal void ResetTransform()
	{
		thisCamera.fieldOfView = targetFieldOfView;
		cameraDistance = startDistance;
		// Classic mode detaches to the player's parent, returns to Target and snaps behind at yaw
		// 0. New mode parents the camera to the player, so it moves with the player, and only
		// resets pitch.
		if (newCameraMode == false) {
			currentState = CameraState.Target;
			transform.parent = playerCharacter.parent;
			SetOrbitCameraByAngle (0.0f, this.behindCameraAngle);
		} else {
			transform.parent = playerCharacter;
			thisAngleY = behindCameraAngle;
		}
	}

	/// <summary>
	/// Flips newCameraMode and rebuilds the rig for it.
	/// </summary>
	internal void ModeChange()
	{
		if (newCameraMode == false) {
			newCameraMode = true;
		} else {
			newCameraMode = false;
		}
		ResetTransform();
	}

	internal void Reset()
	{
		ResetTransform ();
		reset = true;
	}

	/// <summary>
	/// Removes whole turns and then clamps. The integer cast truncates toward zero and keeps the
	/// fraction, so 400 becomes 40, -400 becomes -40, and 725.5 becomes 5.5.
	/// </summary>
	internal float ClampAngle(float angle, float min, float max)
	{
		// Removes whole turns and then clamps. The integer cast truncates toward zero and keeps
		// the fraction, so 400 becomes 40, -400 becomes -40, and 725.5 becomes 5.5.
		int quotient = (((int) angle) / 360) * 360;

		angle -= quotient;

		return Mathf.Clamp (angle, min, max);
	}

	/// <summary>
	/// Re-expresses angle within ±180° of base_angle, so the result minus the base is the shortest
	/// signed turn. With base 350 and target 10, the difference is -340, wrapped to 20, giving 370.
	/// </summary>
	private float NormalizeAngle(float angle, float base_angle)
	{
		// Re-expresses angle within ±180° of base_angle, so the result minus the base is the
		// shortest signed turn. With base 350 and target 10, the difference is -340, wrapped to
		// 20, giving 370.
		float new_angle = this.ClampAngle(angle - base_angle, -360.0f, 360.0f);

		if (new_angle > 180.0f) new_angle = -(360.0f - new_angle);
		else if (new_angle < (-180.0f)) new_angle = 360.0f + new_angle;

		new_angle = (base_angle + new_angle);

		return new_angle;
	}

	/// <summary>
	/// Returns the new yaw velocity. It accelerates toward target_angle only while the shortest
	/// difference exceeds limit_angle, or during the 0.22 s window that follows. Otherwise it
	/// returns velocity unchanged and the caller's brake slows it.
	/// </summary>
	private float TargetAngle(float target_angle, float base_angle, float limit_angle,
	                          float velocity, float velocity_max, float acceleration)
	{
		float new_angle = this.NormalizeAngle(target_angle, base_angle);
		bool  targetCheckAngle = false;

		// For example, with the limit at 18.5° and an enemy 30° off-centre, the check trips and
		// turning begins.
		if (Mathf.Abs (new_angle - base_angle) > limit_angle) {
			targetCheckAngle = true;
		}
		// Each frame outside the limit re-arms the window, so turning continues briefly after the
		// enemy is back inside.
		if (targetCheckAngle || targetAngleCheckFrame > 0f) {
			if (targetCheckAngle) {
				targetAngleCheckFrame = 0.22f;
			}
			// At 60 fps, 675 becomes about 11.25 deg/s added per frame, up to velocity_max (49.5
			// unless scaled by a lock). Exactly equal angles change nothing.
			acceleration *= delta_time;
			if (new_angle < base_angle) {
				if (velocity > -velocity_max) {
					velocity -= acceleration;
					if (velocity < -velocity_max) velocity = -velocity_max;
				}
			}
			else if (new_angle > base_angle) {
				if (velocity < velocity_max) {
					velocity += acceleration;
					if (velocity > velocity_max) velocity = velocity_max;
				}
			}
		}
		return velocity;
	}

	/// <summary>
	/// Tweens the FOV, ignoring time scale, to 0.1° narrower per unit of zoomRate, clamped to
	/// 10–80. targetFieldOfView is left alone, so AutoCamera later eases back toward it. It is
	/// skipped while the raid extra camera owns the FOV.
	/// </summary>
	internal void ZoomInOutTime(float zoomRate, float time){
		if(raidExtraCameraFoV){
			return;
		}
		// Positive zoomRate narrows the view; 50 takes a 37° FOV to 32°.
		float newValue = thisCamera.fieldOfView - zoomRate * 0.1f;

		if (newValue < 10f) {
			newValue = 10f;
		}
		if (newValue > 80f) {
			newValue = 80f;
		}
		iTween.ValueTo (gameObject,
		                iTween.Hash (	"from" , thisCamera.fieldOfView,
		             "to" , newValue,
		             "time" , time,
		             "easetype" , iTween.EaseType.easeOutCubic,
		             "onupdate" , "UpdateFieldOfView",
		             "onupdatetarget" , gameObject,
		             "ignoretimescale" , true
		             ));
	}

	/// <summary>
	/// Like ZoomInOutTime but immediate and clamped to 20–65. Skipped while the raid extra camera
	/// owns the FOV.
	/// </summary>
	internal void ZoomInOut(float zoomRate)
	{
		if(raidExtraCameraFoV){
			return;
		}
		float newValue = thisCamera.fieldOfView - zoomRate * 0.1f;

		if (newValue < 20f) {
			newValue = 20f;
		}
		if (newValue > 65f) {
			newValue = 65f;
		}
		// Setting both keeps AutoCamera's easing from pulling the zoom back.
		thisCamera.fieldOfView = newValue;
		targetFieldOfView = newValue;
	}

	/// <summary>
	/// Aims the shot at a point 90% of the way from whoIs to its target enemy and 1.5 up. The
	/// camera goes (3, 0, 1.5) from there in whoIs's local axes over 0.05 s. whoIs must have a
	/// target enemy; currentState is not changed.
	/// </summary>
	internal void SetLookCamera(PlayerCharacterOnMission whoIs)
	{
		// Aims the shot at a point 90% of the way from whoIs to its target enemy and 1.5 up. The
		// camera goes (3, 0, 1.5) from there in whoIs's local axes over 0.05 s. whoIs must have a
		// target enemy; currentState is not changed.
		targetPos = whoIs.transform.position + (whoIs.targetEnemy.transform.position - whoIs.transform.position) *.9f + Vector3.up*1.5f;

		Vector3 cameraSetPos = whoIs.transform.InverseTransformPoint (targetPos);
		cameraSetPos = whoIs.transform.TransformPoint (cameraSetPos + new Vector3 (3, 0, 1.5f));

		iTween.MoveTo (gameObject,
		               iTween.Hash (	"position", cameraSetPos,
		             "time" , 0.05f,
		             "easetype" , iTween.EaseType.easeOutCubic,
		             "ignoretimescale" , true
		                             ));
	}

	/// <summary>
	/// Frames an attack at a point 65% toward the enemy and 1 up, from (4, 0.5, 1.2) in the
	/// attacker's local axes. It switches to BreakingAttack so LateUpdate keeps aiming at
	/// targetPos, and tweens the FOV to 47 over 0.3 s.
	/// </summary>
	internal void BreakingAttack(PlayerCharacterOnMission whoIs, float cameraWaitTime)
	{
		targetPos = whoIs.transform.position + (whoIs.targetEnemy.transform.position - whoIs.transform.position) *.65f + Vector3.up*1f;
		Vector3 cameraSetPos = whoIs.transform.InverseTransformPoint (targetPos);
		cameraSetPos = whoIs.transform.TransformPoint (cameraSetPos + new Vector3 (4, .5f, 1.2f));
		// CheckCameraCollision also uses targetPos as its ray origin in this state.
		currentState = CameraState.BreakingAttack;
		iTween.MoveTo (gameObject,
		               iTween.Hash (	"position", cameraSetPos,
		             "time" , 0.05f,
		             "easetype" , iTween.EaseType.easeOutCubic,
		             "ignoretimescale" , true
		                             ));
		iTween.ValueTo (gameObject,
		                iTween.Hash (	"from" , thisCamera.fieldOfView,
		             "to" , 47,
		             "time" , 0.3f,
		             "easetype" , iTween.EaseType.easeOutCubic,
		             "onupdate" , "UpdateFieldOfView",
		             "onupdatetarget" , gameObject,
		             "ignoretimescale" , true
		             ));
	}

	/// <summary>
	/// Enters Ability and jumps the camera (a tween with time 0) to a local offset of (2.5, 1.7, 2)
	/// from whoIs. It then widens the FOV to 67 over 0.2 s. LateUpdate's Ability case keeps aiming
	/// at the target enemy's damage effect root.
	/// </summary>
	internal void StartAbilityCamera(PlayerCharacterOnMission whoIs)
	{
		currentState = CameraState.Ability;
		cameraPos = whoIs.transform.TransformPoint( 2.5f, 1.7f, 2);
		focalPoint = whoIs.transform.TransformPoint (0f, 1.4f, 0f);
		iTween.MoveTo (gameObject,
		               iTween.Hash (	"position", cameraPos,
		                         		"time" , 0,
		                         		"ignoretimescale" , true,
		                         		"easetype" , iTween.EaseType.easeOutCubic,
		                         		"onupdate" , "LockOnTarget",
		                         		"onupdatetarget" , gameObject,
		                         		"onupdateparams" , focalPoint
		                         		));
		iTween.ValueTo (gameObject,
		                iTween.Hash (	"from" , thisCamera.fieldOfView,
		             "to" , 67,
		             "time" , 0.2f,
		             "easetype" , iTween.EaseType.easeOutCubic,
		             "onupdate" , "UpdateFieldOfView",
		             "onupdatetarget" , gameObject,
		             "ignoretimescale" , true
		             ));
	}

	/// <summary>
	/// Tweens for 0.7 s to offset in the player's local space. The aim is not changed here.
	/// </summary>
	internal void AbilityCamera(Vector3 offset)
	{
		Vector3 destPos = playerCharacter.TransformPoint( offset );
		iTween.MoveTo (gameObject,
		               iTween.Hash (	"position", destPos,
		           "time" , 0.7f,
		           "easetype" , iTween.EaseType.easeInOutSine
		                             ));
	}

	internal void UpdateFieldOfView(float newValue)
	{
		thisCamera.fieldOfView = newValue;
	}

	/// <summary>
	/// Coroutine that waits waitTime in scaled seconds, tweens the FOV back to 37 over 0.1 s, snaps
	/// the camera behind target 0.65 up (classic mode only), and returns to the Target state.
	/// </summary>
	internal IEnumerator BackToNormalCamera(PlayerCharacterOnMission whoIs, float waitTime)
	{
		yield return new WaitForSeconds (waitTime);

		iTween.ValueTo (gameObject,
		                iTween.Hash (	"from" , thisCamera.fieldOfView,
		             "to" , 37,
		             "time" , 0.1f,
		             "easetype" , iTween.EaseType.easeOutCubic,
		             "onupdate" , "UpdateFieldOfView",
		             "onupdatetarget" , gameObject
		             ));
		// In new camera mode the camera is parented to the player, so only the state is restored.
		if (newCameraMode == false)
		{
		Vector3 targetPos = target.position + Vector3.up * 0.65f;
		Quaternion thisRotation = Quaternion.Euler(thisAngleY, thisAngleX, 0f);
		Vector3 thisPosition = thisRotation * Vector3.back * cameraDistance + targetPos;
		transform.position = thisPosition;
		SetLookAt (target);
		}
		currentState = CameraState.Target;

		yield return true;

	}

	internal bool FrameAll()
	{
		bool result = false;

		return result;
	}

	/// <summary>
	/// Needs a MotionBlur component on this object; it is read without a null check.
	/// </summary>
	internal void MotionBlurOnOff(bool on)
	{
		MotionBlur blur = gameObject.GetComponent<MotionBlur>();
		blur.enabled = on;
	}
	
	/// <summary>
	/// Grayscale can only be switched on during battle; a request to turn it on outside battle
	/// turns it off instead.
	/// </summary>
	internal void GrayscaleEffectOnOff(bool on)
	{
		if (on && mission.inBattle == false) {
			on = false;
		}

		GrayscaleEffect grayscale = gameObject.GetComponent<GrayscaleEffect>();
		grayscale.enabled = on;
	}

	/// <summary>
	/// Updating startDistance too keeps ResetTransform from restoring an older radius.
	/// </summary>
	internal void SetCameraDistance(float dist)
	{
		cameraDistance = dist;
		startDistance = dist;
	}

	internal void SetRaidCameraDistance(int dist)
	{
		raidCameraDistance = dist;
	}

	/// <summary>
	/// Casts a ray from the current focus toward the camera, on the camera's own layer. If it hits
	/// anything under the map's collision root, the camera is moved to just in front of the nearest
	/// hit.
	/// </summary>
	private void CheckCameraCollision() 	//イベントカメラの当たり判定
	{
		// Casts a ray from the current focus toward the camera, on the camera's own layer. If it
		// hits anything under the map's collision root, the camera is moved to just in front of
		// the nearest hit.
		if (false == this.collisionFlag) { return; }

		 
		Vector3 offsetPos = transform.position; // オフセット座標

		// Default origin for states without a case below: 10 units ahead, so the ray runs back
		// toward the camera.
		Vector3 position = offsetPos + transform.forward * 10; // 添字で長さを決められる
		// In Target and End the focus is 1 above the player's ground position plus the look
		// offset, not the smoothed orbit point.
		switch (currentState) {
		case CameraState.Target:
		case CameraState.End:
			position = playerCharacter.transform.position;
			position.y = 0f;
			position += Vector3.up * 1f + autoCameraLookOffset;
                      
			break;
		case CameraState.Ability:
			position = mission.thePlayer.targetEnemy.damageEffectRoot.transform.position;
			break;
		case CameraState.BreakingAttack:
			position = targetPos;
			break;
		case CameraState.FollowProjectile:
			position = target.position;
			break;
		}

		// Points from the focus to the camera, so the ray covers exactly the segment between them.
		Vector3 distance = offsetPos - position;

		// レイと複数のオブジェクトとの当り判定
		var hits = new List<RaycastHit>(
			Physics.RaycastAll(position, // 視点
			                   distance.normalized, // 方向
			                   distance.magnitude, // 長さ
			                   1 << this.gameObject.layer)); // layer マスク

		if (hits.Count > 0)
		{
			// Hits outside the collision root are dropped. The index advances only when nothing is
			// removed, so no entry is skipped.
			GameObject root = MapManager.GetCameraCollisionRoot();
			// コリジョンのルートオブジェクト以下にあるオブジェクト以外は対象から除外する
			for (int i = 0; i < hits.Count; ) {
				if (false == Utility.ContainsGameObjectInChildren(root, hits[i].collider.gameObject)) {
					hits.RemoveAt(i);
				}
				else {
					i++;
				}
			}
			// Sorted by distance so the hit nearest the focus decides the position.
			if (hits.Count > 0) {
				hits.Sort((x, y) => { 
					if (x.distance < y.distance) { return -1; } 
					else if (x.distance > y.distance) { return 1; }
					return 0;
				});
				// Steps back toward the focus by 0.1% of the focus-to-camera vector, about 6 mm
				// for a 6-unit span, so the camera sits on the focus side of the surface.
				offsetPos = hits[0].point - distance * 0.001f;
			}
		}

		// Written every time; with no valid hit it is the unchanged position.
		this.transform.position = offsetPos;
	}
	
	/// <summary>
	/// Every aim change goes through these overloads so reference always matches where the camera
	/// looks, and AutoCamera's lerp continues from there.
	/// </summary>
	private void SetLookAt(Vector3 setposition)
	{
		reference = setposition;
		transform.LookAt( setposition );
	}
	
	private void SetLookAt(Transform settransform)
	{
		reference = settransform.position;
		transform.LookAt( settransform );
	}

	/// <summary>
	/// Reduces the speed's magnitude by brake*delta_time and stops at zero without crossing it. For
	/// example, 5 deg/s against a 630 brake at 60 fps (10.5 step) becomes 0.
	/// </summary>
	private float BrakeVelocity(float velocity, float brake)
	{
		brake *= delta_time;

		if (velocity > 0f) {
			if (velocity > brake) {
				velocity -= brake;
			}
			else {
				velocity = 0f;
			}
		}
		else if (velocity < 0f) {
			if (velocity < -brake) {
				velocity += brake;
			}
			else {
				velocity = 0f;
			}
		}

		return velocity;
	}
}
