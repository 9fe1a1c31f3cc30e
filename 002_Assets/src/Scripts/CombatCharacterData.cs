/*
 * Holds one combat character's shared state and the Unity-side plumbing that the character's
 * behaviour code drives. Awake picks the Animator, loads the effect prefabs from Resources and
 * adds a CharacterBuffManager, to which every buff and debuff call is forwarded. Derived classes
 * fill animationDataList with SetAnimationData, and each array index becomes an animation id.
 * RequestPlayAnimation queues an id that LateUpdate turns into an Animator trigger, while
 * PlayAnimationForce sets the trigger at once. Each frame, Update tracks on-screen visibility,
 * eases the yaw toward a SetLookAt target and keeps the round shadow under the character.
 * StartFadeOut and StartFadeIn swap material shaders and tween their alpha through iTween.
 */
using System.Collections;
using System.Collections.Generic;

using RAIN.Core;
using RAIN.Action;

using UnityEngine;

/// <summary>
/// Most virtual members here are hooks whose base bodies do nothing or return false, 0 or null.
/// Derived character classes supply the real behaviour.
/// </summary>
internal class CombatCharacterData : MonoBehaviour
{
	/// <summary>
	/// Each character stays None until SetCharacterType is called, and while None every Is* test
	/// and IsCompany return false. IsFriend groups Friend with both raid-party types.
	/// </summary>
	internal enum CharacterType
	{
		None = -1,
		
		Player,				//　自分のプレイヤー
		Friend,				//　フレンド（オートプレイヤー）
		Enemy,				//　敵
		SummonedNpc,		//　召喚された仲間
		RaidOtherNpcComtat,			// レイドバトルで、コンバットエリートに戦ってもらう別パーティ用
		RaidOtherNpcJobAbility,		// レイドバトルで、ジョブアビリティを使用してもらう別パーティ用
	};

	#region public Parameters
	/// <summary> アニメフラグ </summary>
	internal enum AnimationEventFlag
	{
		lookAtTarget,
		breakingSight,

		/// <summary>
		/// Used as the flag count: ResetAnimationFlag clears animFlag up to this value, so animFlag
		/// must have at least this many slots (two today).
		/// </summary>
		EventFlagMax
	};
	/// <summary>
	/// Each member carries the same integer as its AnimationEventFlag, so it can be cast and used
	/// directly as an index into animFlag.
	/// </summary>
	internal enum AddOnFrag
	{
		LOOK_AT_TARGET = (int)AnimationEventFlag.lookAtTarget,
		BREAKING_SIGHT = (int)AnimationEventFlag.breakingSight,
	};
	#endregion
	
	#region	Script internal Parameters
	
	/// <summary> ダメージエフェクト1のプレハブ名 </summary>
	[SerializeField]
	internal string meleeHitEffectName	 = "co_hit00";
	
	/// <summary> ダメージエフェクト2のプレハブ名 </summary>
	[SerializeField]
	internal string damageEffectName	 = "co_blood00";
	
	/// <summary> ガード開始エフェクトのプレハブ名 </summary>
	[SerializeField]
	internal string guardStartEffectName = "cd_guard_st";
	
	/// <summary> ガード継続エフェクトのプレハブ名 </summary>
	[SerializeField]
	internal string guardContinuousEffectName = "cd_guard_loop";
	
	/// <summary> ガード中エフェクトのプレハブ名 </summary>
	[SerializeField]
	internal string guardOnEffectName	 = "cd_guard";
	
	/// <summary> ガード終了エフェクトのプレハブ名 </summary>
	[SerializeField]
	internal string guardEndEffectName	 = "cd_guard_ed";
	#endregion
	
	#region	private Parameters
	/// <summary>
	/// When this is set, animation calls (triggers, bools, speed, state queries, root motion) go
	/// through it instead of the animator field.
	/// </summary>
	protected AvatarController avatarController;
	
	/// <summary>
	/// Assigned only through SetAnimator, which Awake calls with the Animator chosen from the
	/// children.
	/// </summary>
	protected Animator animator;
	
	/// <summary> RoundShadow用スケール </summary>
	[SerializeField]
	internal float roundShadowScale = 1.0f;
	
	[SerializeField]
	internal	float	stepAwaySpeed;
	
	/// <summary> パラメータ </summary>
	[SerializeField]
	internal	CombatAttributes	attribute;
	
	/// <summary> アニメーションの足元 </summary>
	[SerializeField]
	internal	Transform	animationPivot;
	
	/// <summary> キャラの親 </summary>
	[SerializeField]
	internal	Transform	transformParent;
	
	/// <summary> 腰のジョイント情報　異常プレビュー付与などで使用 </summary>
	[SerializeField]
	internal	Transform	transformHips;
	
	[SerializeField]
	internal	Transform	damageEffectRoot;
	
	internal	Transform	meleeWeaponEffectRoot;
	
	[SerializeField]
	internal	Transform	abilityHitEffectRoot;
	
	[SerializeField]
	internal	Transform	abilityHeadEffectRoot;
	
	[SerializeField]
	internal	Transform	targetPivot;
	
	[SerializeField]
	internal	Transform	attackMagicLauncher;
	
	[SerializeField]
	internal	Transform	attackMagicLauncher2;
	
	[SerializeField]
	internal	Transform	transformWeapon;

	[SerializeField]
	internal	Transform	roundShadowAttachNode;
	
	/// <summary>
	/// Loaded in Awake by appending the matching *Name field to a fixed Resources folder. The
	/// critical-hit prefab uses a fixed name instead. Resources.Load returns null for a missing
	/// asset, and the `as GameObject` cast gives null for other types, so users must null-check
	/// these.
	/// </summary>
	internal		GameObject meleeHitEffectPrefab;
	internal		GameObject criticalHitEffectPrefab;
	internal		GameObject damageEffectPrefab;
	internal		GameObject guardStartEffectPrefab;
	internal		GameObject guardContinuousEffectPrefab;
	internal		GameObject guardOnEffectPrefab;
	internal		GameObject guardEndEffectPrefab;
	
	// ガード状態
	internal		bool		guardOn			= false;
	
	internal	float		damageImpact;			// 付与されるダメージによる体が反る挙動の大きさ
	
	internal	float		damageStopDuration;		// ヒットストップ時間
	
	/// <summary>
	/// Assigned in Awake from GetModelRadius, but only when a CharacterController is attached to
	/// this object.
	/// </summary>
	internal	float		damageEffectRadius;		// 攻撃を受けた時のエフェクト生成半径
	
	[SerializeField]
	public		float		MotionSpeed				= 1.0f;
	
	/// <summary>
	/// SetGuardStatus forces this back to NONE for the hard and invincible guard states, unless it
	/// is REVIVE.
	/// </summary>
	internal enum DAMAGE_STATUS
	{
		DAMAGE_STATUS_NONE,						// 怯んでいない
		DAMAGE_STATUS_HIT,						// 怯んでいる
		DAMAGE_STATUS_DOWN,						// ボロボロ状態
		DAMAGE_STATUS_REVIVE,					// ボロボロからの復活状態
	};

	/// <summary>
	/// IsInvincible reads the two INVINCIBLE values, IsJump reads JUMP, and IsEnableRangeAttackOnly
	/// builds on IsJump.
	/// </summary>
	internal enum GUARD_STATUS
	{
		GUARD_STATUS_NORMAL,					// ダメージ通常ガード中
		GUARD_STATUS_HARD,						// ダメージ通常ガード中（被ダメージ減少量：大）
		GUARD_STATUS_SUPER_HARD,				// ダメージ通常ガード中（被ダメージ減少量：最大）
		GUARD_STATUS_INVINCIBLE_REVIVE,			// 無敵状態（復活時）
		GUARD_STATUS_INVINCIBLE,				// 無敵状態（緊急回避・移動スキル発動中・絶対ガード中）
		GUARD_STATUS_JUMP,						// 対象外
	}
	
	internal enum WIN_STATUS
	{
		WIN_STATUS_NONE,
		WIN_STATUS_START,						// 勝利アニメ処理開始
		WIN_STATUS_WAIT,						// 勝利アニメ開始されるのを待っている状態
		WIN_STATUS_ANIMATION,					// 勝利アニメ中
		WIN_STATUS_END,							// 勝利アニメ終了
	}

	/// <summary>
	/// These statuses are reset to their first or NORMAL value by InitializeMission.
	/// </summary>
	internal	DAMAGE_STATUS	damageStatus;
	internal	GUARD_STATUS	guardStatus;
	internal	bool			attackedStatus;			// AIから攻撃されたかのレスポンスフラグ
	internal	bool			attackedAnimationStatus;// 被ダメージアニメーションが遷移したフラグ
	internal	WIN_STATUS		winStatus;
	internal	bool			alreadyDeadStatus;		// 死んでいるステータスか
	
	internal	AnimationEventReceiver eventReceiver;
	
	[SerializeField]
	internal int damage_reaction_resistance		= 5;	// ノックバック耐性
	
	[SerializeField]
	internal int damage_reaction_resistance2	= 999;	// ふっとばない程度のノックバック耐性。ごく一部MOBにだけ設定してあります
	
	/// <summary>
	/// Only GetModelRadius reads this here. It returns the controller's radius, or 0 when the field
	/// is null.
	/// </summary>
	internal CharacterController charaController;
	
	/// <summary> コンバット対象 </summary>
	internal	GameObject	whoAttacked;
	
	/// <summary> 自分を攻撃してきたスキル </summary>
	internal	Ability		damagedAbility;
	
	//　敵陣営かどうか（プレイヤーか敵か）
	internal bool	enemy_flag	= false;
	#endregion
	
	// ユニットウィンドウ用
	private	float 	screenMargin;						// スクリーンマージン
	internal	Vector3 targetPos;		// ターゲット方向ベクトル
	internal	float targetPosSetTime;	// targetPos更新時間
	
	/// <summary>
	/// Created lazily by UpdateRoundShadow and then reused. Scale and layer are applied only at
	/// creation.
	/// </summary>
	private	GameObject	roundShadowObj;

	/// <summary> SkinnedMeshRenderer </summary>
	private	SkinnedMeshRenderer[]	skinnedMeshs;

	/// <summary>
	/// Set by StartFadeOut and never cleared, so only the first fade-out call on a character takes
	/// effect.
	/// </summary>
	private bool isFadeOut;

	/// <summary>
	/// Default duration in seconds used by SetLookAt(pos). A value of 0 makes it snap, and a
	/// negative value makes it ignore the call.
	/// </summary>
	[SerializeField]
	internal	float turn_time = 0.1f;
	/// <summary>
	/// Turn-in-progress state written by SetLookAt and consumed each frame by UpdateRotation.
	/// </summary>
	private	bool	isTargetRotateY;
	private	float	targetRotateY;
	private float targetRotateYSpeedPerSecond;

	/// <summary>
	/// Added in Awake. Every buff and debuff wrapper checks it for null and then returns null or
	/// false, or does nothing.
	/// </summary>
	private CharacterBuffManager buffManager;
	
	#region buff

	/// <summary> プレイヤーメンバー用のバフアイコン表示リスト</summary>
	internal BuffIconManager buffIconManager;
	/// <summary> プレイヤーメンバー用の状態異常アイコン表示リスト</summary>
	internal BuffStatusIconManager buffStatusIconManager;
	/// <summary> デバフのサイズ </summary>
	internal EffectSizeType debuffSize;

	#endregion
	
	

	#region property
	// 自分自身の位置
	internal Vector3 Position
	{
		// Move, SetGround, SetLookAt and the shadow code all go through this property, so they
		// work in world space, not local space.
		get { return this.transform.position; }
		set { this.transform.position = value; }
	}
	
	// 自分自身の回転
	internal Quaternion Rotation
	{
		get { return this.transform.rotation; }
		set { this.transform.rotation = value; }
	}
	
	// 自分自身のオイラー角
	internal Vector3 EulerAngles
	{
		get { return this.transform.eulerAngles; }
		set { this.transform.eulerAngles = value; }
	}
	#endregion

	/// <summary>
	/// Awake must run before the animation and fade methods, because it selects the animator and
	/// caches the skinned mesh renderers through SetAnimator.
	/// </summary>
	internal virtual void Awake()
	{
		// Only in a raid mission with several Animators under the character does the choice vary.
		// Raid enemy ids 14 and 26 take the last Animator in GetComponentsInChildren order, and
		// every other case takes the first Animator GetComponentInChildren finds.
		if (MissionController.Instance != null && MissionController.Instance.raidMission)
		{
			//同一ジョイントの2つのアニメータを処理(マンモス兜)
			Animator[] anim = transform.GetComponentsInChildren<Animator>();
			if (anim.Length > 1)
			{
				if (RaidMissionController.Instance.tmp_raid_enemy_id == 14 ||
				    RaidMissionController.Instance.tmp_raid_enemy_id == 26)
				{
					SetAnimator(anim[anim.Length - 1]);
				}
				else
				{
					SetAnimator(transform.GetComponentInChildren<Animator>());
				}
			}
			else
			{
				SetAnimator(transform.GetComponentInChildren<Animator>());
			}
		}
		else
		{
			SetAnimator(transform.GetComponentInChildren<Animator>());
		}
		
		// リソースから各エフェクト取得
		meleeHitEffectPrefab = Resources.Load ("Mission/System/AbilityEffect/common_effect/" + meleeHitEffectName) as GameObject;
		// The critical-hit effect has no serialized name field, so its prefab cannot be swapped
		// per character in the Inspector.
		criticalHitEffectPrefab = Resources.Load ("Mission/System/AbilityEffect/common_effect/co_critical_hit00") as GameObject;
		damageEffectPrefab = Resources.Load ("Mission/System/AbilityEffect/common_effect/" + damageEffectName) as GameObject;
		guardStartEffectPrefab = Resources.Load ("Mission/System/AbilityEffect/common_effect/" + guardStartEffectName) as GameObject;
		guardContinuousEffectPrefab = Resources.Load ("Mission/System/AbilityEffect/common_effect/" + guardContinuousEffectName) as GameObject;
		guardOnEffectPrefab	 = Resources.Load ("Mission/System/AbilityEffect/common_effect/" + guardOnEffectName) as GameObject;
		guardEndEffectPrefab = Resources.Load ("Mission/System/AbilityEffect/common_effect/" + guardEndEffectName) as GameObject;
		
		CharacterController	characterController = GetComponent<CharacterController>();

		if (characterController != null)
		{
			// GetModelRadius reads the charaController field, not this local variable.
			damageEffectRadius = GetModelRadius();
			characterController.detectCollisions = true;
		}
		
		// Extra viewport margin for the visibility test in Update. For example, with 0.1 the
		// character counts as visible while its viewport x and y stay within -0.1 to 1.1.
		screenMargin = Database<GameConstantDatabase, GameConstantData>.Get ("OUT_OF_SIGHT_FACTOR").FloatValue;
		
		isFadeOut = false;

		isTargetRotateY = false;
		targetRotateY = 0f;
		targetRotateYSpeedPerSecond = 0f;

		charCollisionFlag = true;
		
		// Each call adds a new CharacterBuffManager component to this GameObject.
		buffManager = AddBuffManagerComponent();
	}

	/// <summary>
	/// Called per mission to clear the animation request state and the statuses. Clearing
	/// lastSetTriggerName means the next PlayAnimation will not reset the previous trigger.
	/// </summary>
	internal virtual void InitializeMission()
	{
		lastRequestAnimationId			= -1;
		lastRequestAnimationIdBuffer	= -1;
		lastSetTriggerName				= string.Empty;

		attackedStatus				= false;
		attackedAnimationStatus		= false;
		
		damageStatus				= DAMAGE_STATUS.DAMAGE_STATUS_NONE;
		guardStatus					= GUARD_STATUS.GUARD_STATUS_NORMAL;
		winStatus					= WIN_STATUS.WIN_STATUS_NONE;
		
		// 向き初期化
		Rotation = Quaternion.identity;
	}

	/// <summary>
	/// Skips the visibility test when there is no MissionController, but still runs rotation and
	/// shadow updates.
	/// </summary>
	internal virtual void Update()
	{
		if (MissionController.Instance != null)
		{
			Camera camera = MissionController.Instance.mainCamera;
			// Viewport x and y are 0 to 1 across the screen, and z is the depth in front of the
			// camera. A negative z means the character is behind the camera and is treated as not
			// visible even when x and y fit.
			Vector3 viewportPoint = camera.WorldToViewportPoint(Position);

			if (viewportPoint.x < (0f - screenMargin) || viewportPoint.x > (1f + screenMargin)
			|| 	viewportPoint.y < (0f - screenMargin) || viewportPoint.y > (1f + screenMargin)
			|| 	viewportPoint.z < 0)
			{
				isScreenVisible = false;
			}
			else
			{
				isScreenVisible = true;
			}
		}
		
		UpdateRotation();
		
		UpdateRoundShadow();
	}
	
	/// <summary>
	/// Requests made during the frame are applied here, so several RequestPlayAnimation calls in
	/// one frame leave only the last id to play.
	/// </summary>
	internal virtual void LateUpdate()
	{
		if (lastRequestAnimationId != -1)
		{
			// The pending id is cleared after playing, so the same id can be requested again on a
			// later frame.
			PlayAnimation (lastRequestAnimationId);
			lastRequestAnimationId = -1;
		}
		
		// The buffered id stays set until the animator's layer-0 current state matches that
		// animation's stateInfoName. Until then, IsCurrentAnimation with requestCheck reports the
		// animation as already playing.
		if (lastRequestAnimationIdBuffer >= 0)
		{
			Animator currentAnimator = null;
			
			if (avatarController != null)
			{
				currentAnimator = avatarController.GetDefaultAnimator();
			}
			else
			{
				currentAnimator = animator;
			}
			
			if (currentAnimator != null)
			{
				AnimatorStateInfo stateInfo = currentAnimator.GetCurrentAnimatorStateInfo (0);

				if (animationDataList.Count > 0 && stateInfo.IsName(animationDataList[lastRequestAnimationIdBuffer].stateInfoName))
				{
					lastRequestAnimationIdBuffer = -1;
				}
			}
		}
	}

	/// <summary>
	/// Only drops this component's references to the effect prefabs and icon managers. No Resources
	/// unload call is made here.
	/// </summary>
	internal virtual void OnDestroy()
	{
		// PrefabのUnload
		meleeHitEffectPrefab = null;
		criticalHitEffectPrefab = null;
		damageEffectPrefab = null;
		guardStartEffectPrefab = null;
		guardContinuousEffectPrefab = null;
		guardOnEffectPrefab	 = null;
		guardEndEffectPrefab = null;
		
		buffIconManager = null;
		buffStatusIconManager = null;
	}

	internal void SetCharacterType(CharacterType characterType)
	{
		this.characterType = characterType;
	}

	internal bool IsPlayer()
	{
		return (characterType == CharacterType.Player);
	}

	internal bool IsFriend()
	{
		// The two raid NPC types count as friends in IsFriend and in IsCompany, even though they
		// also have their own tests below.
		return (characterType == CharacterType.Friend || characterType == CharacterType.RaidOtherNpcComtat || characterType == CharacterType.RaidOtherNpcJobAbility);
	}
	
	internal bool IsRaidOtherNpcComtat()
	{
		return (characterType == CharacterType.RaidOtherNpcComtat);
	}
	
	internal bool IsRaidOtherNpcJobAbility()
	{
		return (characterType == CharacterType.RaidOtherNpcJobAbility);
	}

	internal bool IsEnemy()
	{
		return (characterType == CharacterType.Enemy);
	}
	
	// 召喚されたNPCか
	internal bool IsSummonedNpc()
	{
		return (characterType == CharacterType.SummonedNpc);
	}
	
	/// <summary>
	/// 同陣営かの判定
	/// </summary>
	/// <param name="target">Target.</param>
	internal bool IsCompany(CombatCharacterData target)
	{
		// The ally side is Player, Friend (including both raid types) or SummonedNpc, and the
		// other side is Enemy. For example, a Friend and a SummonedNpc give true, and an Enemy and
		// a Player give false. A None character is on neither side, so the result is false.
		bool	flag	= false;
		
		if(IsPlayer() || IsFriend() || IsSummonedNpc()) {
			if(target.IsPlayer() || target.IsFriend() || target.IsSummonedNpc()) {
				flag	= true;
			}	
		}
		else if(IsEnemy() && target.IsEnemy()) {
			flag	= true;
		}

		return flag;
	}

	/// <summary>
	/// モデルの半径を出力する
	/// </summary>
	internal float GetModelRadius()
	{
		float ret = 0.0f;

		if (charaController != null) ret = charaController.radius;

		return ret;
	}

	/// <summary> 移動処理 </summary>
	internal void Move(Vector3 moveDir, float speed)
	{
		// Adds straight to the world position, with no deltaTime scaling and no
		// CharacterController collision, so the caller must supply the per-frame distance.
		Vector3 moveVec = moveDir * speed;

		Move(moveVec);
	}

	/// <summary> 移動処理 </summary>
	internal void Move(Vector3 moveVec)
	{
		Position += moveVec;
	}

	/// <summary> 回転処理 </summary>
	internal void Turn(Quaternion turnRot)
	{
		// Right-multiplying applies turnRot relative to the character's current orientation, not
		// in world axes.
		Rotation *= turnRot;
	}

	/// <summary> 接地処理 </summary>
	internal void SetGround()
	{
		// Forces the world y to 0, so it assumes the ground plane is at height 0.
		Vector3 newPos = Position;
		newPos.y = 0.0f;
		Position = newPos;
	}

	internal void SetAvatarController(AvatarController avatarController)
	{
		this.avatarController = avatarController;
	}

	internal bool HasAvatarController()
	{
		return (avatarController != null);
	}

	/// <summary>
	/// Dereferences avatarController without a check, so call HasAvatarController first.
	/// </summary>
	internal AvatarModelType GetAvatarSex()
	{
		return (avatarController.Information.modelType);
	}

	internal void SetAnimator(Animator animator)
	{
		this.animator = animator;
		
		if (animator != null)
		{
			// Collects the renderers under this whole GameObject, including inactive ones, not
			// only those under the animator. The fade methods use this list. When the animator is
			// null, the previous list is kept.
			SkinnedMeshRenderer[]	skinnedMeshRenderers	= base.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			
			SetSkinnedMeshRenderer(skinnedMeshRenderers);
		}
	}
	
	/// <summary>
	/// AvatarControllerにAnimationEventReceiverを追加・設定する(GameObjectが必要なのでここで一括で行う)
	/// </summary>
	internal AnimationEventReceiver AddAnimationEventReceiverComponent()
	{
		AnimationEventReceiver animationEventReceiver = null;

		if (animator != null)
		{
			// Added to the animator's own GameObject, because Unity delivers animation events to
			// components beside the Animator. Calling this twice adds a second receiver. The
			// method returns null when there is no animator.
			animationEventReceiver = animator.gameObject.AddComponent<AnimationEventReceiver>();
			animationEventReceiver.owner = this;
		}

		return animationEventReceiver;
	}

	internal CharacterBuffManager AddBuffManagerComponent()
	{
		CharacterBuffManager buffManager = gameObject.AddComponent<CharacterBuffManager>();
		return buffManager;
	}

	/// <summary>
	/// AnimationData設定用関数
	/// </summary>
	/// <param name="dataArray">Animation data.</param>
	protected void SetAnimationData(AnimationData[] dataArray)
	{
		// Replaces the whole list. The position of each entry in dataArray becomes the animation
		// id that Request, Force, Play and IsCurrentAnimation index with, so call this before any
		// animation request.
		animationDataList.Clear();

		foreach (AnimationData data in dataArray)
		{
			animationDataList.Add(data);
		}
	}

	/// <summary>
	/// Root-motion translation for this frame. It is zeroed while the mission is paused or the Bind
	/// debuff is active, which stops animation-driven movement. This assumes
	/// MissionController.Instance exists.
	/// </summary>
	internal Vector3 GetAnimationDeltaPosition()
	{
		Vector3 deltaPosition = Vector3.zero;
		
		if (avatarController != null)
		{
			deltaPosition = avatarController.DeltaPosition;
		}
		else if (animator != null)
		{
			deltaPosition = animator.deltaPosition;
		}
		
		//　コマ送り確認用
		if (MissionController.Instance.isPause ) {
			
			deltaPosition = Vector3.zero;
		}
		if (IsEnableDebuff (BattleDebuffType.Bind)) {
			deltaPosition = Vector3.zero;
		}

		return deltaPosition;
	}

	/// <summary>
	/// アニメーションによる回転量
	/// </summary>
	/// <returns></returns>
	internal Quaternion GetAnimationDeltaRotation()
	{
		// Unlike the position delta, rotation is zeroed only while paused, so a Bind debuff still
		// lets root-motion turning through.
		Quaternion deltaRotation = Quaternion.identity;

		if (avatarController != null)
		{
			deltaRotation = avatarController.DeltaRotation;
		}
		else if (animator != null)
		{
			deltaRotation = animator.deltaRotation;
		}
		
		//　コマ送り確認用
		if (MissionController.Instance.isPause ) {
			
			deltaRotation = Quaternion.identity;
		}

		return deltaRotation;
	}

	// アニメーションに即座に反映しない
	protected virtual bool IsPlayEnableAnimation(int animId)
	{
		// Derived classes can veto a requested animation. PlayAnimationForce skips this check.
		return true;
	}

	// animIdをrequest "off" のときは -1
	protected void RequestPlayAnimation(int animId)
	{
		// Repeating the id that is still pending does nothing. Passing -1 cancels a pending
		// request made earlier in the same frame and clears the buffer. A new id also clears
		// animFlag.
		if (lastRequestAnimationId != animId)
		{
			lastRequestAnimationId = animId;
			lastRequestAnimationIdBuffer = animId;
			ResetAnimationFlag();
		}
	}

	// 強制的にシーンにアニメーションを反映する
	protected void PlayAnimationForce(int animId)
	{
		// Plays now instead of in LateUpdate, bypassing the veto and the already-playing check,
		// and cancels any pending request. The buffer still lets IsCurrentAnimation see the id
		// before the animator enters the state.
		lastRequestAnimationId = -1;
		lastRequestAnimationIdBuffer = animId;
		ResetAnimationFlag();
		PlayAnimation (animId, true);
	}

	/// <summary>
	/// アニメーション設定用関数
	/// </summary>
	private void PlayAnimation(int animId, bool forcePlay = false)
	{
		// Without forcing, the animation is skipped when the hook refuses it or when the animator
		// is already in or moving to that state. The id -1 never plays.
		bool isPlayEnabled = true;

		// オフの場合
		if (animId == -1)
		{
			isPlayEnabled = false;
		}
		else if (forcePlay == false)
		{
			if (!IsPlayEnableAnimation (animId))
			{
				isPlayEnabled = false;
			}
			else if (IsCurrentAnimation (animId, false) && forcePlay == false)
			{
				isPlayEnabled = false;
			}
		}

		if (isPlayEnabled == true)
		{
			if (animationDataList.Count > 0)
			{
				var triggerName = animationDataList[animId].triggerName;
			
				// 有り得ないパターンだが、念のため
				if (triggerName != string.Empty)
				{
					if (avatarController != null)
					{
						// Resetting the previously set trigger keeps a trigger that has not fired
						// yet from starting a stale transition after the new one.
						if (lastSetTriggerName != string.Empty)
						{
							avatarController.ResetTrigger(lastSetTriggerName);
						}
					
						// トリガーがセットされているなら再度SetTriggerしない
						if (!avatarController.GetBool( triggerName ) )
						{
							avatarController.SetTrigger(triggerName);
						}
					}
					else if (animator != null)
					{
						if (lastSetTriggerName != string.Empty)
						{
							animator.ResetTrigger(lastSetTriggerName);
						}
					
						// トリガーがセットされているなら再度SetTriggerしない
						if (!animator.GetBool( triggerName ) )
						{
							animator.SetTrigger(triggerName);
						}
					}
					
					lastSetTriggerName = triggerName;
				}
			}
		}
	}
	
	/// <summary>
	/// The avatar controller takes priority, and the plain animator is used only when there is no
	/// avatar controller.
	/// </summary>
	internal void SetAnimationSpeed(float speed)
	{
		if (avatarController != null)
		{
			avatarController.Speed = speed;
		}
		else if (animator != null)
		{
			animator.speed = speed;
		}
	}
	
	/// <summary>
	/// アニメーターのBoolを設定する
	/// </summary>
	internal void SetAnimationBool(string name, bool value)
	{
		if (avatarController != null)
		{
			avatarController.SetBool(name, value);
		}
		else if (animator != null)
		{
			animator.SetBool(name, value);
		}
	}
		
	/// <summary>
	/// 指定したアニメーションを再生している場合に真
	/// </summary>
	internal bool IsCurrentAnimation(int animId, bool requestCheck = true)
	{
		// With requestCheck, a pending or forced id counts as current immediately. Otherwise layer
		// 0 is checked, and during a transition the destination state is compared, so an animation
		// being blended in already counts. Negative ids and a missing animator give false.
		bool value	= false;
		
		Animator currentAnimator = null;
		
		if (avatarController != null)
		{
			currentAnimator = avatarController.GetDefaultAnimator();
		}
		else
		{
			currentAnimator = animator;
		}
		
		if (currentAnimator != null && animId >= 0)
		{
			if (requestCheck && lastRequestAnimationIdBuffer == animId)
			{
				value	= true;
			}
			else if (currentAnimator.IsInTransition (0) == false)
			{
				AnimatorStateInfo stateInfo = currentAnimator.GetCurrentAnimatorStateInfo(0);

				if (animationDataList.Count > 0 && stateInfo.IsName(animationDataList[animId].stateInfoName))
				{
					value = true;
				}
			}
			else
			{
				AnimatorStateInfo stateInfo = currentAnimator.GetNextAnimatorStateInfo(0);

				if (animationDataList.Count > 0 && stateInfo.IsName(animationDataList[animId].stateInfoName))
				{
					value = true;
				}
			}
		}

		return value;
	}

	/// <summary>
	/// 現在の再生位置に該当するフレーム数を返す
	/// </summary>
	internal int GetCurrentAnimationFrame()
	{
		// Converts layer-0 progress into a frame number at a fixed 30 frames per second. During a
		// transition the destination state is measured.
		var	curAnimator	= null as Animator;
		if(avatarController) {
			curAnimator	= avatarController.GetDefaultAnimator();
		}
		else {
			curAnimator	= animator;
		}
		
		int		frameCount	= 0;
		float	time		= 0f;
		
		AnimatorStateInfo stateInfo;
		if(curAnimator) {
			if(curAnimator.IsInTransition(0) == false) {
				stateInfo	= curAnimator.GetCurrentAnimatorStateInfo(0);
				// normalizedTime counts whole plays. For a looping 2-second state at
				// normalizedTime 2.5, time is 5 seconds, the 2 full loops are removed to leave 1
				// second, and the frame is 30. A non-looping state is not wrapped, so its frame
				// can keep rising past the clip's end.
				time		= stateInfo.normalizedTime * stateInfo.length;
				if(stateInfo.loop) {
					int loopCount	= (int)(time / stateInfo.length);
					time		   -= stateInfo.length * loopCount;
				}
			}
			else {
				stateInfo	= curAnimator.GetNextAnimatorStateInfo(0);
				time		= stateInfo.normalizedTime * stateInfo.length;
				if(stateInfo.loop) {
					int loopCount	= (int)(time / stateInfo.length);
					time   		   -= stateInfo.length * loopCount;
				}
			}
			
			float animFramePerSec	= 30f;
			int baseFrameCount		= (int)(time * animFramePerSec);
			
			// Checks the truncated frame and both neighbours so the frame whose 1/30-second window
			// holds the time is returned. For time 1.0, frame 29 ends exactly at 1.0 and is
			// rejected, and frame 30 is returned.
			for(int offset = -1; offset <= 1; ++offset) {
				int curCount	= baseFrameCount + offset;
				float minTime	= curCount / animFramePerSec;
				float maxTime	= (curCount + 1) / animFramePerSec;
				if(time >= minTime && time < maxTime) {
					frameCount	= curCount;
					break;
				}
			}
		}
		
		return frameCount;
	}

	/// <summary>
	/// 現在の再生位置が指定したフレームを経過している場合に真
	/// </summary>
	internal bool IsPassedCurrentAnimationFrame(int frame)
	{
		bool result = false;
		
		// Does not check which animation is playing, only how far the current one has run.
		if (GetCurrentAnimationFrame() >= frame)
		{
			result = true;
		}
		
		return result;
	}

	/// <summary>
	/// 現在の再生位置が指定したフレームを経過している場合に真
	/// </summary>
	internal bool IsPassedCurrentAnimationFrame(int animationID, int frame)
	{
		bool result = false;
		
		// Also returns true once the given animation is no longer current (with the pending
		// check), so a caller waiting for a frame does not wait forever after the animation has
		// changed.
		if (   GetCurrentAnimationFrame() >= frame
			|| IsCurrentAnimation(animationID) == false
		)
		{
			result = true;
		}
		
		return result;
	}

	/// <summary>
	/// アニメーション遷移中である場合に真
	/// </summary>
	internal bool IsInTransition()
	{
		bool value		= false;
		
		// Only the plain animator field is checked here, not the avatar controller's default
		// animator as in the other queries.
		if (animator != null && animator.IsInTransition(0))
		{
			value		= true;
		}
		
		return value;
	}
	
	/// <summary>
	/// avatarController.GetJoint()のファサード
	/// </summary>
	/// <param name="jointName">Joint name.</param>
	internal Transform GetJoint(string jointName)
	{
		// Returns null when there is no avatar controller.
		Transform result = null;

		// アバターの場合
		if (avatarController != null)
		{
			result = avatarController.GetJoint(jointName);
		}

		return result;
	}

	/// <summary>
	/// 自分自身の回転処理
	/// </summary>
	private void UpdateRotation()
	{
		
		// Turns the yaw toward targetRotateY at a constant rate in degrees per second, taking the
		// shorter way around through MoveTowardsAngle. It stops once within 0.01 degrees. For
		// example, 90 degrees at 900 degrees per second and 60 frames per second moves 15 degrees
		// a frame and arrives in six frames.
		if (isTargetRotateY)
		{
			float rotateSpeedPerFrame = targetRotateYSpeedPerSecond * Time.deltaTime;
			
			float rotY = Mathf.MoveTowardsAngle(EulerAngles.y, targetRotateY, rotateSpeedPerFrame);
			
			var rot	= new Vector3(EulerAngles.x, rotY, EulerAngles.z);
			
			if (rot != Vector3.zero)
			{
				EulerAngles = rot;
			}
			
			float deltaRot = this.targetRotateY - EulerAngles.y;
			if (Mathf.Abs(deltaRot) <= 0.01f)
			{
				isTargetRotateY = false;
			}
		}
	}

	internal void SetLookAt(Vector3 pos)
	{
		SetLookAt(pos, turn_time);
	}

	internal void SetLookAt(Vector3 pos, float time)
	{
		// The target is flattened to the ground plane. A negative time, or a target within 0.1
		// units horizontally (squared length at most 0.01), leaves the facing unchanged.
		Vector3 dir = pos - this.Position;
		dir.y = 0;
		
		if (time < 0f || dir.sqrMagnitude <= 0.1*0.1)
		{
			return;
		}
		
		if (time > 0f)
		{
			Quaternion rotTo = Quaternion.LookRotation(dir);
			
			targetRotateY =  rotTo.eulerAngles.y;
			
			var deltaAngle	= Mathf.DeltaAngle(EulerAngles.y, targetRotateY);
			// The speed comes from the shortest signed angle, so the turn takes about `time`
			// seconds whichever way it goes.
			targetRotateYSpeedPerSecond = Mathf.Abs(deltaAngle) / time;
			
			isTargetRotateY = true;
		}
		else
		{
			// With time 0, the character snaps by using the unflattened point, so a height
			// difference also pitches it. Any turn in progress is cancelled.
			transform.LookAt(pos);
			isTargetRotateY = false;
		}
	}

	/// <summary>
	/// ダメージアニメーションの再生
	/// </summary>
	internal virtual void PlayDamageAnimation()
	{

	}
	
	/// <summary>
	/// パライズアニメーションの再生
	/// </summary>
	internal virtual void PlayParalyzeDamageAnimation()
	{

	}

	/// <summary>
	/// 回避アニメーションの再生
	/// </summary>
	internal virtual void PlayDodgeAnimation()
	{
		
	}
	
	/// <summary>
	/// 待機アニメ再生か
	/// </summary>
	internal virtual bool isPlayingIdleAnimation()
	{
		// The base versions of these animation state queries report false, and derived classes
		// answer for their own animation sets.
		return false;
	}

	/// <summary>
	/// 移動アニメ再生中か
	/// </summary>
	internal virtual bool isPlayingRunAnimation()
	{
		return false;
	}
	
	/// <summary>
	/// 攻撃アニメ再生中か
	/// </summary>
	internal virtual bool isPlayingNormalAttackAnimation()
	{
		return false;
	}
	internal virtual bool isPlayingAttackAnimation()
	{
		return false;
	}

	/// <summary>
	/// 崩し攻撃アニメーション中かどうか
	/// </summary>
	internal virtual bool isPlayingBreakingAttackAnimation()
	{
		return false;
	}

	/// <summary>
	/// ダメージアニメ再生中か
	/// </summary>
	internal virtual bool isPlayingDamageAnimation()
	{
		return false;
	}

	/// <summary>
	/// 死亡アニメ再生中か
	/// </summary>
	internal virtual bool isPlayingDieAnimation()
	{
		return false;
	}

	/// <summary>
	/// 勝利アニメ再生中か
	/// </summary>
	internal virtual bool isPlayingWinAnimation()
	{
		return false;
	}
	
	/// <summary>
	/// 回避アニメ再生中か
	/// </summary>
	internal virtual bool isPlayingDodgeAnimation()
	{
		return false;
	}

	/// <summary>
	/// 死亡した場合に呼ばれる
	/// </summary>
	internal virtual void Damaged()
	{
	}

	/// <summary>
	/// 死亡しているか?
	/// </summary>
	internal bool IsDead()
	{
		// Based only on the HP in the serialized attribute, independent of alreadyDeadStatus. The
		// attribute must be assigned.
		bool died = false;
		
		if (attribute.HP <= 0) died = true;
		return died;
	}

	/// <summary> Enemyのユニットディレクターに通知するのに使っている </summary>
	internal virtual void SetAIEnabled(bool enabled_flag)
	{

	}

	internal virtual void SetGuardStatus(GUARD_STATUS setGuardStatus)
	{
		// ガードステータス設定
		guardStatus = setGuardStatus;

		// The HARD, SUPER_HARD and both INVINCIBLE states clear any flinch back to NONE, but a
		// REVIVE state is kept. NORMAL and JUMP leave damageStatus as it is.
		switch(setGuardStatus)
		{
		case GUARD_STATUS.GUARD_STATUS_NORMAL:
		break;
		case GUARD_STATUS.GUARD_STATUS_HARD:
		case GUARD_STATUS.GUARD_STATUS_SUPER_HARD:
		case GUARD_STATUS.GUARD_STATUS_INVINCIBLE_REVIVE:
		case GUARD_STATUS.GUARD_STATUS_INVINCIBLE:
			if (damageStatus != DAMAGE_STATUS.DAMAGE_STATUS_REVIVE)
			{
				damageStatus = DAMAGE_STATUS.DAMAGE_STATUS_NONE;
			}
		break;
		}
	}

	/// <summary>
	/// 無敵状態であるか
	/// </summary>
	internal bool IsInvincible()
	{
		// Outside the raid opening, the two INVINCIBLE guard states count. An active RevivalBuff
		// counts at any time, including during the opening.
		bool ret = false;
		//オープニング中はHPゲージ等の表示が若干遅れているのでそれらの表示が完了するまで無敵にして対策
		if (!MissionController.Instance.openingRaidBattle)
		{
			switch(guardStatus)
			{
			case GUARD_STATUS.GUARD_STATUS_INVINCIBLE_REVIVE:
			case GUARD_STATUS.GUARD_STATUS_INVINCIBLE:
				ret = true;
				break;
			}
		}

		if (IsEnableBuff(BattleBuffType.RevivalBuff))
		{
			ret = true;
		}

		return ret;
	}

	/// <summary>
	/// ジャンプ状態であるか
	/// </summary>
	internal bool IsJump()
	{
		return (guardStatus == GUARD_STATUS.GUARD_STATUS_JUMP);
	}

	/// <summary>
	/// 回避状態であるか
	/// </summary>
	internal virtual bool IsDodge()
	{
		return false;
	}

	// 遠隔攻撃以外は、回避できる
	internal bool IsEnableRangeAttackOnly()
	{
		// True while jumping or while the derived class reports a dodge.
		bool value = false;

		if (IsJump())
		{
			value = true;
		}

		if (IsDodge())
		{
			value = true;
		}

		return value;
	}

	// 一時的にパライズさせるかどうか
	internal virtual bool IsEnableTemporarilyParalyze()
	{
		// The base class allows temporary paralysis, and derived classes may refuse it.
		bool value = true;

		return value;
	}
	
	/// <summary>
	/// ポーズ中、止まる時間を考慮した Wait
	/// </summary>
	/// <param name="seconds">Seconds.</param>
	internal IEnumerator WaitForSecondsAndBoundByPause(float seconds)
	{
		// Coroutine that adds the frame time only while the mission is not paused, so paused time
		// is not counted. For example, a 1-second wait with 0.5 seconds of pause in the middle
		// lasts about 1.5 seconds of real time. It assumes MissionController.Instance exists.
		float timeElapsed = 0;
		while (timeElapsed < seconds)
		{
			if (!MissionController.Instance.isPause)
			{
				timeElapsed += Time.deltaTime;
			}
			
			yield return null;
		}
		
		// Yielding a non-null value that is not a wait instruction makes the coroutine wait one
		// more frame before it ends.
		yield return true;
	}

	private void UpdateRoundShadow()
	{
		// A Friend without an avatar controller never gets a round shadow.
		if (IsFriend() && !HasAvatarController()) return;
		
		// もしまだSpawnしてなかった場合は、生成する
		if (roundShadowObj == null && MissionController.Instance != null && MissionController.Instance.roundShadowMode )
		{
			// The shadow is created only while roundShadowMode is on. Once it exists, it keeps
			// following the character even if the mode is turned off later.
			roundShadowObj = Utility.Instantiate(gameObject, MissionController.Instance.roundShadow);
			
			// スケール設定
			roundShadowObj.transform.localScale = new Vector3(roundShadowScale, roundShadowScale, roundShadowScale);
			
			// レイヤー設定
			if (transformParent != null)
			{
				Utility.SetLayerRecursively(roundShadowObj, transformParent.gameObject.layer);
			}
		}

		if (roundShadowObj != null)
		{
			// 追従
			if ( roundShadowAttachNode != null ) {
				// The shadow follows the attach node when one is set, otherwise the character
				// root. Its height is then pinned just above y = 0.
				roundShadowObj.transform.position = roundShadowAttachNode.position;
			} else {
				roundShadowObj.transform.position = this.Position;
			}
			// Yはマップの上にのせておく
			roundShadowObj.transform.position = new Vector3(roundShadowObj.transform.position.x, 0.05f, roundShadowObj.transform.position.z);
		}
	}

	protected void SetSkinnedMeshRenderer(SkinnedMeshRenderer[] skinnedMeshRenderers)
	{
		skinnedMeshs = skinnedMeshRenderers;
	}
	
	/// <summary>
	/// Reading SkinnedMeshRenderer.materials gives per-renderer material instances, so shader and
	/// colour changes affect only this character.
	/// </summary>
	private void SetMaterialsShader(Material[] targetMaterials, Shader setShader)
	{
		foreach (Material material in targetMaterials)
		{
			material.shader = setShader;
		}
	}
	
	private void SetMaterialsColor(Material[] targetMaterials, Color setColor)
	{
		foreach (Material material in targetMaterials)
		{
			material.color = setColor;
		}
	}
	
	/// <summary>
	/// Called by iTween's onupdate through its method name, with the tweened value. The colour is
	/// set to white with that alpha, which replaces any other tint on the materials.
	/// </summary>
	private void SetShaderAlpha(float value)
	{
		var color	= Color.white;
		color.a	= value;
		if(skinnedMeshs != null) {
			foreach(SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshs) {
				if(skinnedMeshRenderer != null) {
					SetMaterialsColor(skinnedMeshRenderer.materials, color);
				}
			}
		}
	}

	/// <summary>
	/// Switches every cached renderer to a transparent shader, tweens the alpha from 1 to 0 over
	/// `time` seconds, then destroys the character through OnEndFadeOut. Nothing is backed up,
	/// because the object does not survive the fade.
	/// </summary>
	internal void StartFadeOut(float time)
	{
		if (isFadeOut == false)
		{
			if(skinnedMeshs != null) {
				foreach(SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshs) {
					SetMaterialsShader(skinnedMeshRenderer.materials, Shader.Find("Transparent/Diffuse ZWrite/Diffuse ZWrite +40"));
				}
			}
			
			iTween.ValueTo(gameObject, 
							iTween.Hash("from", 1f, 
										"to", 0f,
										"time", time,
										"onupdate", "SetShaderAlpha",
										"oncomplete",  "OnEndFadeOut"));
			
			isFadeOut = true;
		}
	}
	
	private void OnEndFadeOut()
	{
		// Destroys the whole character GameObject, including this component and its children.
		Destroy(gameObject);
	}

	/// <summary>
	/// Runs only when no shader backup is held, so a second call during a fade-in cannot overwrite
	/// the backup with the transparent shader. Shaders are stored by material name, and when two
	/// materials share a name only the last one is kept.
	/// </summary>
	internal void StartFadeIn(float time)
	{
		if (skinnedMeshs != null && dictBackupShader.Count == 0)
		{
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshs)
			{
				foreach (Material material in skinnedMeshRenderer.materials)
				{
					dictBackupShader[material.name] = material.shader;
				}
			}
			
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshs)
			{
				SetMaterialsShader(skinnedMeshRenderer.materials, Shader.Find("Transparent/Diffuse ZWrite/Diffuse ZWrite +40"));
			}
			
			iTween.ValueTo(gameObject, 
				iTween.Hash("from", 0f, 
				"to", 1f,
				"time", time,
				"onupdate", "SetShaderAlpha",
				"oncomplete",  "OnEndFadeIn"));

			// Sets the alpha to 0 right away so the character is not drawn opaque before the
			// tween's first update.
			SetShaderAlpha(0f);
		}
	}

	private void OnEndFadeIn()
	{
		// Restores each material's original shader by name, then clears the backup so a later
		// StartFadeIn can run again. The final colour is left as opaque white from the tween.
		if (dictBackupShader.Count > 0)
		{
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshs)
			{
				foreach (Material material in skinnedMeshRenderer.materials)
				{
					if (dictBackupShader.ContainsKey(material.name))
					{
						material.shader = dictBackupShader[material.name];
					}
				}
			}
			
			dictBackupShader.Clear();
		}
	}

	internal virtual float GetTargetDistanceExRadius()
	{
		return 0;
	}

	internal virtual void PlayRandomSE(string key)
	{
		
	}

	internal virtual void PlayAttackSE()
	{

	}

	internal virtual IEnumerator Shot()
	{
		// The base shot coroutine finishes after one frame without doing anything.
		yield return true;
	}
	
	internal virtual CombatCharacterData GetTarget()
	{
		return null;
	}
	
	/// <summary>
	/// アニメーションバッファを戻す
	/// </summary>
	private void ResetAnimationFlag()
	{
		// Called whenever a new animation is requested or forced, so flags set for the previous
		// animation do not carry over to the new one.
		for (int i = 0; i < (int)AnimationEventFlag.EventFlagMax; i++ )
		{
			animFlag[i] = 0;
		}
	}
	
	/// <summary>
	/// バフ・デバフ絡みの処理
	/// </summary>
	internal Buff GetEnableBuff(BattleBuffType buffType)
	{
		Buff buff = null;

		if (buffManager != null)
		{
			buff = buffManager.GetEnableBuff(buffType);
		}
		return buff;
	}


	/// <summary>
	/// En用バフリスト取得
	/// </summary>
	/// <returns></returns>
	internal List<Buff_En> GetEnableBuffEnList()
	{
		// Returns null rather than an empty list when there is no buff manager.
		if (buffManager != null) 
		{
			return buffManager.GetEnableBuffEnList();
		}
		return null;
	}
	internal Debuff GetEnableDebuff(BattleDebuffType debuffType)
	{
		Debuff debuff = null;

		if (buffManager != null)
		{
			debuff = buffManager.GetEnableDebuff(debuffType);
		}
		return debuff;
	}

	internal bool IsEnableBuff(BattleBuffType buffType)
	{
		bool result = false;

		if (buffManager != null)
		{
			result = buffManager.IsEnableBuff(buffType);
		}

		return result;
	}

	internal bool IsEnableDebuff(BattleDebuffType debuffType)
	{
		bool result = false;

		if (buffManager != null)
		{
			result = buffManager.IsEnableDebuff(debuffType);
		}
		
		return result;
	}
	
	/// <summary>
	/// Buffを付与する(アビリティから)
	/// </summary>
	internal Buff AttachBuff(BattleBuffType buffType, Ability ability)
	{
		// Takes the intensity and duration from the ability, then copies the ability's effect
		// values onto the new buff. It returns null when the ability is null.
		if (ability != null)
		{
			Buff buff = AttachBuff(buffType, ability.INTENSITY, ability.DURATION);
			
			// EffectValue1,2を設定
			buff.SetupAbilityParam(ability);
			
			return buff;
		}
		return null;
	}
	
	/// <summary>
	/// Buffを付与する(パラメータから)
	/// </summary>
	internal Buff AttachBuff(BattleBuffType buffType, int intensity, float duration)
	{
		Buff buff = null;

		if (buffManager != null)
		{
			buff = buffManager.AttachBuff(buffType, intensity, duration);
		}
		return buff;
	}

	/// <summary>
	/// BuffをMissに
	/// </summary>
	internal Buff AttachBuffMiss (BattleBuffType buffType)
	{
		Buff buff = null;
		
		if (buffManager != null)
		{
			buff = buffManager.AttachBuffMiss(buffType);
		}
		return buff;
	}

	/// <summary>
	/// Buffを除去する
	/// </summary>
	/// <param name="buffType">Buff type.</param>
	internal void DetachBuff(BattleBuffType buffType)
	{
		// The status icon named after the buff type is removed too, but only when a buff manager
		// exists.
		if (buffManager != null)
		{
			buffManager.DetachBuff(buffType);
			DetachStatusBuffIcon(buffType.GetName());
		}
	}
	
	/// <summary>
	/// Buffを除去する
	/// </summary>
	/// <param name="multiBuffType">MultiBuff type.</param>
	internal void DetachBuff(BattleMultiBuffType multiBuffType)
	{
		// Expands the combined type into its individual buff types and detaches each one in turn,
		// along with its icon.
		var subTypes	= multiBuffType.GetBuffTypes();
		if (subTypes != null && subTypes.Length > 0)
		{
			foreach (var subType in subTypes)
			{
				DetachBuff(subType);
			}
		}
	}

	/// <summary>
	/// Debuffを付与する(アビリティから)
	/// </summary>
	internal Debuff AttachDebuff(BattleDebuffType debuffType, Ability ability)
	{
		if (ability != null)
		{
			// Mirrors AttachBuff: the intensity and duration come from the ability, which must not
			// be null.
			Debuff debuff = AttachDebuff(debuffType, ability.INTENSITY, ability.DURATION);

			// EffectValue1,2を設定
			debuff.SetupAbilityParam(ability);
			
			return debuff;
		}
		return null;
	}

	/// <summary>
	/// Debuffを付与する
	/// </summary>
	/// <param name="debuffType">Debuff type.</param>
	/// <param name="intensity">Intensity.</param>
	/// <param name="duration">Duration.</param>
	internal Debuff AttachDebuff(BattleDebuffType debuffType, int intensity, float duration)
	{
		Debuff debuff = null;

		if (buffManager != null)
		{
			debuff = buffManager.AttachDebuff(debuffType, intensity, duration);
		}
		return debuff;
	}
	
	/// <summary>
	/// DeBuffをMissに
	/// </summary>
	internal Debuff AttachDebuffMiss(BattleDebuffType debuffType)
	{
		Debuff debuff = null;
		
		if (buffManager != null)
		{
			debuff = buffManager.AttachDebuffMiss(debuffType);
		}
		return debuff;
	}

	/// <summary>
	/// Debuffを除去する
	/// </summary>
	/// <param name="debuffType">Debuff type.</param>
	internal void DetachDebuff(BattleDebuffType debuffType)
	{
		if (buffManager != null)
		{
			buffManager.DetachDebuff(debuffType);
			DetachStatusBuffIcon(debuffType.GetName());
		}
	}
	
	/// <summary>
	/// Debuffを除去する
	/// </summary>
	/// <param name="multiDebuffType">MultiDebuff type.</param>
	internal void DetachDebuff(BattleMultiDebuffType multiDebuffType)
	{
		// Expands the combined type into its individual debuff types and detaches each one in
		// turn, along with its icon.
		var subTypes	= multiDebuffType.GetDebuffTypes();
		if (subTypes != null && subTypes.Length > 0)
		{
			foreach (var subType in subTypes)
			{
				DetachDebuff(subType);
			}
		}
	}
	
	/// <summary>
	/// 特殊なバフとデバフの効果で加算する値
	/// </summary>
	internal virtual int GetSpecificEffectAddValue(CombatCharacterData target)
	{
		return 0;
	}

	/// <summary>
	/// アイコンバフ付与
	/// </summary>
	/// <param name="buffName"></param>
	internal void AttatchStatusBuffIcon(string buffName)
	{
		// The icon methods do nothing when there is no icon manager or when the name is null or
		// empty.
		if (buffStatusIconManager != null && !string.IsNullOrEmpty(buffName))
		{
			buffStatusIconManager.AddBuffIcon(buffName);
		}
	}
	
	/// <summary>
	/// アイコン上書き
	/// </summary>
	/// <param name="buffName"></param>
	internal void OverWriteStatusBuffIcon(string buffName)
	{
		if (buffStatusIconManager != null && !string.IsNullOrEmpty(buffName))
		{
			buffStatusIconManager.OverWriteBuffIcon(buffName);
		}
	}

	/// <summary>
	/// アイコンバフ除去
	/// </summary>
	/// <param name="buffName"></param>
	internal void DetachStatusBuffIcon(string buffName)
	{
		if (buffStatusIconManager != null && !string.IsNullOrEmpty(buffName))
		{
			buffStatusIconManager.RemoveBuffIcon(buffName);
		}
	}

	/// <summary>
	/// 付与すれたエフェクトのサイズ設定
	/// </summary>
	/// <param name="debuffSize"></param>
	internal void SetEffectSizeType(EffectSizeType debuffSize)
	{
		this.debuffSize = debuffSize;
	}

	#region protected parameters
	/// <summary> スキルのモード変更のアニメーションの値と、 モード状態変化した時のアニメーションの値　(クラス内でstringを持つのがスマートではないが、ScriptData変えるの大変なので) </summary>
	protected class AnimationData
	{
		/// <summary>
		/// stateInfoName is matched against the Animator's layer-0 state to decide whether the
		/// animation is playing, and triggerName is the Animator trigger that starts it.
		/// </summary>
		internal string stateInfoName		= string.Empty;
		internal string triggerName			= string.Empty;
		
		/// <summary>Setter </summary>
		internal AnimationData(string stateInfoName, string triggerName)
		{
			this.stateInfoName			= stateInfoName;
			this.triggerName 			= triggerName;
		}
	}
	#endregion

	#region private Parameters
	//　Behaviorからのフラグ設定用
	internal int[]	animFlag  = new int[2];
	
	// キャラクターとの衝突判定（停止も含めて）
	internal bool charCollisionFlag = true;

	/// <summary>
	/// Holds the original shader per material name between StartFadeIn and OnEndFadeIn. A non-empty
	/// dictionary means a fade-in is in progress.
	/// </summary>
	private	Dictionary<string, Shader>	dictBackupShader	= new Dictionary<string, Shader>();
	
	/// <summary>
	/// Stays None until SetCharacterType is called.
	/// </summary>
	private CharacterType characterType = CharacterType.None;
	
	/// <summary>
	/// Id waiting to be played by the next LateUpdate, or -1 when nothing is pending.
	/// </summary>
	private int lastRequestAnimationId = -1;
	/// <summary>
	/// Id last requested or forced, kept until the animator reaches its state. It lets
	/// IsCurrentAnimation report the animation early.
	/// </summary>
	private int lastRequestAnimationIdBuffer = -1;
	/// <summary>
	/// Trigger most recently set, so PlayAnimation can reset it before setting the next one.
	/// </summary>
	private string lastSetTriggerName = string.Empty;

	/// <summary> アニメーションデータのリスト</summary>
	private List<AnimationData> animationDataList = new List<AnimationData>();
	#endregion

	/// <summary> 陣営(プレイヤー・敵)ごとに攻撃時のSEを変更したいケースがあったので追加 </summary>
	internal string		normalAttackHitSE = string.Empty;
	
	/// <summary> 画面に映っているかどうかのフラグ </summary>
	internal bool		isScreenVisible = true;

	// ブレイク攻撃・死亡の演出の待ち時間と区切り (キャラクターごとに上書きする)
	internal virtual float GetBreakingAttackWaitTime()
	{
		// The base wait times for breaking-attack and death presentation are zero, and each
		// character class overrides them.
		return 0f;
	}

	internal virtual float GetBreakingAttackActionWaitTime()
	{
		return 0f;
	}

	internal virtual float GetBreakingAttackAnimationStartWaitTime()
	{
		return 0f;
	}

	internal virtual void OnBreakingAttackAnimationStart()
	{
	}

	internal virtual float GetDieAnimationEndWaitTime()
	{
		return 0f;
	}

	internal virtual void OnDieAnimationEnd()
	{
	}

	// GameObject の表示切り替え
	internal void SetActive(bool value)
	{
		// Deactivating the GameObject also stops this component's Update and LateUpdate, so
		// rotation, shadow following and pending animation requests pause with it.
		gameObject.SetActive(value);
	}
}
