/*
 * Drives the player character for the Evlatro content: building its avatar, choosing between the
 * RAIN agent and a custom AI controller, fading the body when the camera gets close, feeding the
 * animator's speed parameter, and running automatic moves. Awake sets up pathing and the AI first.
 * Init, or CreateAvatar when Init was not yet called, sets isStart, and CreateAvatar sets
 * isCreated once every avatar part is ready. The content calls ContentUpdate and ContentLateUpdate
 * each frame. MoveTo stores a completion callback that MoveEnd clears and invokes; a new MoveTo
 * first fires any callback still pending.
 */
using UnityEngine;
using RAIN.Core;
using RAIN.Path;
using RAIN.BehaviorTrees;
using System;
using System.Collections;

[System.Serializable]
public class EvlatroPlayer : MonoBehaviour
{
	/// <summary>
	/// _PlayAnimation turns these values into animator bool names through id.GetName().
	/// </summary>
	public enum AnimationId
	{
		[Name("idle")]
		Idle,
		[Name("walk")]
		Walk,
		[Name("run")]
		Run,
	}

	/// <summary>
	/// Position at the previous ContentLateUpdate, used to derive speed. SetPos and CreateAvatar
	/// reset it so a teleport does not read as a burst of speed.
	/// </summary>
	private Vector3 oldPos;

	[SerializeField]
	internal EvlatroPlayerJoystickMove joystic;

	private GameObject root_mesh;
	private SkinnedMeshRenderer skinnedMesh;

	/// <summary>
	/// isFade is true while an iTween fade runs, which blocks a new fade until endFadeOut or
	/// endFadeIn clears it.
	/// </summary>
	private bool isFade;
	private bool modelVisible;
	internal bool isStartRun = false;

	/// <summary>
	/// Holds each body material's shader from before the fades swap in a transparent one, so
	/// endFadeIn can restore them by index.
	/// </summary>
	private meshData tempMesh;

	public bool isStart { get; private set; }
	public bool isCreated { get; private set; }

	internal AvatarController controller { get; private set; }

	private EvlatroContent content;
	private GameObject mainCamera;

	// デバッグ用、まとめてRAIN無しにする
	internal static bool IsEnableRAINRemove = false;

	/// <summary>
	/// Counts how long the player has stayed nearly still during an automatic move. It is reset
	/// whenever a frame moves faster.
	/// </summary>
	private float moveEndForceCheckElapsedTime = 0;
	private readonly float MoveEndForceCheckTime = 1;

	public bool isMove { get; private set; }
	public bool isMoveEndForce { get; private set; }
	internal float isMoveTime { get; private set; }

	public GameObject waypoint { get; private set; }
	public GameObject lookTarget { get; private set; }

	public bool isEvent { get; set; }

	public CharacterController characterController { get; private set; }

	internal AIController aiController;

	internal PathManager pathManager;

	internal float speed { get; private set; }
	internal float joystic_rate { get; set; }

	public bool isLookAt { get; private set; }

	protected bool mIsAnimetionControll = true;
	public bool isAnimetionControll { get { return mIsAnimetionControll; } }

	/// <summary>
	/// With the defaults, the body fades out closer than 1.68 and fades back in farther than 1.72.
	/// The gap between them stops the fade from flickering at the boundary.
	/// </summary>
	[SerializeField]
	private float unVisibleDistance = 1.7f;
	[SerializeField]
	private float distanceMargin = 0.02f;

	internal GameObject head { get; private set; }

	/// <summary>
	/// Completion callback for the current automatic move, invoked once by MoveEnd or by the next
	/// MoveTo.
	/// </summary>
	private System.Action onCompleteMove;

	void Awake()
	{
		var rainAgent = GetComponent<RAINAgent>();
		rainAgent.maxSpeed = Database<GameConstantDatabase, GameConstantData>.Get("EVLATRO_TAP_MOVE_SPEED").FloatValue;

		rainAgent.enabled = false; // ここはfalseを維持(メニューのロード終了後に有効化される)
		characterController = GetComponent<CharacterController>();

		// When the debug setting is present and positive, the database flag is not read and the
		// static flag keeps its current value.
		var dbgRAINRemove = GameManager.DebugRAINRemoveSetting;
		if (dbgRAINRemove == null ||
			dbgRAINRemove.Value <= 0)
		{
			IsEnableRAINRemove = Database<GameConstantDatabase, GameConstantData>.Get("EVLATRO_RAIN_REMOVE_ENABLE").IntValue == 1;
		}
		if (IsEnableRAINRemove)
		{
			// Uses an existing PathManager if there is one. Otherwise it copies the waypoints of
			// the first child that has a RAINPathManager into a newly added PathManager. If no
			// child has one, pathManager stays null.
			if (pathManager == null)
			{
				pathManager = gameObject.GetComponent<PathManager>();
				if (pathManager == null)
				{
					foreach (Transform child in this.transform)
					{
						var rainPath = child.gameObject.GetComponent<RAINPathManager>();
						if(rainPath != null)
						{
							pathManager = gameObject.AddComponent<PathManager>();
							var wayPoints = rainPath.waypointCollection;
							pathManager.Setup(wayPoints);
							break;
						}
					}

				}
				else
				{
					pathManager.Setup();
				}
							
			}
			// In this mode the RAIN agent stays off and EvlatroPlayerAIController replaces it,
			// ticked from Update.
			if (aiController == null)
			{
				gameObject.GetComponent<RAINAgent>().enabled = false;
				aiController = new EvlatroPlayerAIController(this);
				if (aiController != null)
				{
					aiController.Initialize();
				}
			}
		}
	}
	/// <summary>
	/// Only ticks when aiController was created, that is, only in RAIN-remove mode.
	/// </summary>
	void Update()
	{
		if (aiController != null)
		{
			aiController.Update(Time.deltaTime);
		}
	}

	internal void Init(EvlatroContent content_)
	{
		content = content_;
		mainCamera = content.mainCamera.gameObject;
		joystic.Init(content);

		if (GlobalDefinition.IsDebug)
		{
			var watcher = gameObject.AddComponent<RAINWatcher>();
			if (watcher == null)
			{
				EvlatroContent.Log("RAINWatcher cant set!");
			}
		}
		isStart = true;
	}

	/// <summary>
	/// コンテンツのLate（キャラの後）でコールされる処理
	/// </summary>
	internal void ContentLateUpdate()
	{
		// Returns only when both flags are false. The controller check below covers the time
		// before the avatar exists.
		if (!isStart && !isCreated)
		{
			return;
		}
		if (controller != null)
		{
			var v = transform.position - oldPos;
			v.y = 0f;
			// Horizontal speed from the per-frame displacement: moving 0.05 in a 0.02 s frame
			// gives 2.5.
			speed = v.magnitude / Time.deltaTime;

			// During events, or when the joystick does not drive the camera, the measured speed
			// feeds the animator. Otherwise an automatic move forces 1 and manual play passes the
			// joystick rate.
			if (isEvent || !joystic.isCameraControll)
			{
				controller.SetFloat("joystic_rate", speed);
			}
			else
			{
				if (isMove)
				{
					controller.SetFloat("joystic_rate", 1f);
				}
				else
				{
					controller.SetFloat("joystic_rate", joystic_rate);
				}
			}
			oldPos = transform.position;
		}
	}

	internal void ContentUpdate()
	{
		if (!isStart && !isCreated)
		{
			return;
		}
		// Fades are skipped while one is running, with no camera, or once isStartRun is set.
		if (!isFade && mainCamera != null && !isStartRun)
		{
			if (modelVisible)
			{
				if (Vector3.Distance(transform.position, mainCamera.transform.position) < unVisibleDistance - distanceMargin)
				{

					if (skinnedMesh != null)
					{
						// The transparent shader is swapped in so that alpha changes show. iTween
						// then calls SetShaderAlpha and endFadeOut by method name over 0.3 s, so
						// renaming those methods breaks the fade.
						SetMaterialsShader(skinnedMesh.materials, Shader.Find("Transparent/Diffuse ZWrite/Diffuse ZWrite +40"));
					}
					iTween.ValueTo(gameObject, iTween.Hash(
						   "from", 1f,
						   "to", 0f,
						   "time", 0.3f,
						   "onupdate", "SetShaderAlpha",
						   "oncomplete", "endFadeOut"
						   )
					);

					modelVisible = false;
					isFade = true;
				}
			}
			else
			{
				if (Vector3.Distance(transform.position, mainCamera.transform.position) > unVisibleDistance + distanceMargin)
				{
					// The body object is reactivated before fading in, because endFadeOut
					// deactivated it.
					if (root_mesh != null)
					{
						root_mesh.SetActive(true);
					}

					if (skinnedMesh != null)
					{
						SetMaterialsShader(skinnedMesh.materials, Shader.Find("Transparent/Diffuse ZWrite/Diffuse ZWrite +40"));
					}



					iTween.ValueTo(gameObject, iTween.Hash(
						  "from", 0f,
						  "to", 1f,
						  "time", 0.3f,
						  "onupdate", "SetShaderAlpha",
						  "oncomplete", "endFadeIn"
						  )
					);

					modelVisible = true;
					isFade = true;
				}
			}
		}
		// ペリステリウム移動中
		if (isMove && !isMoveEndForce)
		{
			Debug.WriteLine("EvlatroPlayer::Speed = " + speed);
			isMoveTime += Time.deltaTime;
			// 8秒以内に目的地に移動できていない場合は強制的に終了
			if (isMoveTime >= 8)
			{
				isMoveEndForce = true;
			}
			// スピードが一定以下（if move delay => 0.01f）の場合も強制的に終了
			if (speed <= 0.01f)
			{
				// しかし、移動開始直後のスピード=0の場合もあるので
				// 一定時間（MoveEndForceCheckTime）分移動していなかったら強制的に終了みたいな
				moveEndForceCheckElapsedTime += Time.deltaTime;
				Debug.WriteLine("EvlatroPlayer::MoveEndForceCheckElapsedTime = " + moveEndForceCheckElapsedTime);
				// For example, if speed stays at or below 0.01 for 1 s in total, the move is
				// forced to end. A single faster frame resets the count.
				if (moveEndForceCheckElapsedTime >= MoveEndForceCheckTime)
				{
					isMoveEndForce = true;
				}
			}

			else
			{
				moveEndForceCheckElapsedTime = 0;
			}

		}

	}


	private struct meshData
	{
		public Shader[] shaders;
	}

	/// <summary>
	/// Records each body material's shader in material order, which endFadeIn relies on.
	/// </summary>
	private void SetMeshData()
	{
		if (controller != null && controller.BodyRenderer != null)
		{
			root_mesh = controller.BodyRenderer.gameObject;
			skinnedMesh = controller.BodyRenderer;
			if (skinnedMesh.materials != null)
			{
				tempMesh.shaders = new Shader[skinnedMesh.materials.Length + 1];
				int index = 0;
				foreach (Material m in skinnedMesh.materials)
				{
					tempMesh.shaders[index] = m.shader;
					index++;
				}
			}
		}
	}

	//透明度指定
	void SetShaderAlpha(float value)
	{
		var col = Color.white;
		col.a = value;
		//iTweenで上書きするものを素材に掛け合わせる/すでに掛け合わされている値と相乗される
		if (skinnedMesh != null)
		{
			SetMaterialsColor(skinnedMesh.materials, col);
		}
	}


	private void SetMaterialsColor(Material[] targetMaterials,Color setColor)
	{
		foreach (Material mat in targetMaterials)
		{
			mat.color = setColor;
		}
	}

	private void SetMaterialsShader(Material[] targetMaterials, Shader setShader)
	{
		foreach (Material mat in targetMaterials)
		{
			mat.shader = setShader;
		}
	}

	void endFadeOut()
	{
		if (root_mesh != null)
		{
			root_mesh.SetActive(false);
		}
		isFade = false;
		modelVisible = false;
	}

	/// <summary>
	/// Puts back the shaders that SetMeshData saved, matched by material index.
	/// </summary>
	void endFadeIn()
	{
		isFade = false;
		modelVisible = true;

		if (skinnedMesh != null && tempMesh.shaders != null)
		{
			if (skinnedMesh.materials != null)
			{
				int index = 0;
				foreach (Material m in skinnedMesh.materials)
				{
					m.shader = tempMesh.shaders[index];
					index++;
				}
			}
		}
	}

	/// <summary>
	/// Coroutine that waits, without a timeout, for the user avatar, then its Evlatro animator
	/// controller, then every part animator except LimitValue. After that it parents the avatar at
	/// the local origin and caches the head and the mesh. If any of these never arrives, the
	/// coroutine waits forever.
	/// </summary>
	public IEnumerator CreateAvatar()
	{
		EvlatroContent.Log("Player CreateAvatar S");
		if (!isStart)
		{
			EvlatroContent.Log("Player Ex Init");
			Init(ContentManager.NowContent as EvlatroContent);
		}

		// Cleared so that the wait loop below stops only on the avatar created by this call.
		controller = null;
		StartCoroutine(GameManager.CreateUserAvatar(gameObject.layer, (ctl) =>
		{
			controller = ctl;
			EvlatroContent.Log("CreateUserAvatar");
		}));
		while (controller == null)
		{
			yield return 0;
		}

		RuntimeAnimatorController runtime = null;
		StartCoroutine(controller.SetController(AvatarControllerType.Evlatro, (rac) =>
		{
			runtime = rac;
			if (rac == null)
			{
				Debug.LogError("SetController: null");
			}
			EvlatroContent.Log("Create RuntimeAnimatorController");
		}));

		// If SetController reports null, runtime stays null and this loop keeps waiting.
		while (runtime == null)
		{
			yield return 0;
		}
		EvlatroContent.Log("Create controller set");

		controller.VisibleWeapon = false;
		controller.transform.parent = transform;
		controller.transform.localPosition = Vector3.zero;
		controller.transform.localRotation = Quaternion.identity;

		oldPos = transform.position;

		// animator だけどまって強制終了する場合がある対応
		// GetAnimatorでnullだった場合にnullまわりでエラー終了していたので
		// そこでなくnullの場合はまって進まず強制終了するようにする対応
		foreach(var type in System.Enum.GetValues(typeof(AvatarObjectPart)) as AvatarObjectPart[] )
		{
			if (type == AvatarObjectPart.LimitValue)
			{
				// 管理用の列挙なので対象外
				continue;
			}
			EvlatroContent.Log("GetAnimator:"+type);
			while (controller.GetAnimator(type) == null)
			{
				yield return null;
			}
		}

		EvlatroContent.Log("Create Parts");
		head = Utility.SearchGameObjectInChildren(controller.gameObject, "Head");


		var animators = controller.gameObject.GetComponentsInChildren<Animator>();
		foreach(Animator anim in animators)
		{
			// Every animator object except the one named "Avatar" is deactivated, and each of them
			// still gets an event receiver.
			if( anim.gameObject.name != "Avatar" ) anim.gameObject.SetActive(false);
			
			// Animationのイベントを受け取れるようにスクリプトを追加
			anim.gameObject.AddComponent<EvlatroAnimationEventReceiver>();
		}
		SetMeshData();

		// Only at this point does ContentLateUpdate begin driving the animator.
		modelVisible = true;
		isCreated = true;
	}

	internal void StartRAIN()
	{
		EvlatroContent.Log("StartRAIN");
		SetAIEnabled(true);
	}

	internal void StopRAIN()
	{
		EvlatroContent.Log("StopRAIN");
		SetAIEnabled(false);
	}

	/// <summary>
	/// RAIN用フラグ制御
	/// </summary>
	/// <param name="enabled_flag">If set to <c>true</c> enabled_flag.</param>
	internal void SetAIEnabled(bool enabled_flag)
	{
		if (gameObject != null)
		{
			if (aiController != null)
			{
				aiController.Enable = enabled_flag;
			}
			else
			{
				// まれにnull例外
				var agent = gameObject.GetComponent<RAINAgent>();
				if (agent != null)
				{
					agent.enabled = enabled_flag;
				}
			}
		}
	}

	/// <summary>
	/// 自動移動処理
	/// </summary>
	/// <param name="moveTarget">Move target.</param>
	/// <param name="lookTarget">Look target.</param>
	/// <param name="onComplete">On complete.</param>
	public void MoveTo(Waypoint moveTarget, GameObject lookTarget, Action onComplete)
	{
		if(onCompleteMove != null) onCompleteMove();
		onCompleteMove = onComplete;
		Debug.WriteLine("自動移動開始：" +moveTarget);
		if (GlobalDefinition.IsDebug)
		{
			var debugScreenObj = UnityEngine.GameObject.Find("DebugScreen");
			if (debugScreenObj != null && debugScreenObj.GetComponent<EvlatroDebugScreen>() != null)
			{
				debugScreenObj.GetComponent<EvlatroDebugScreen>().AddLog("MoveTo:" + moveTarget + ":" + lookTarget + "\n");
			}
		}
		waypoint = moveTarget != null ? moveTarget.gameObject : null;
		this.lookTarget = lookTarget;
		isMove = true;
		isMoveEndForce = false;
		isMoveTime = 0f;
		moveEndForceCheckElapsedTime = 0f;
		mIsAnimetionControll = false;
		isLookAt = true;
		var content = ContentManager.NowContent as EvlatroContent;
		if (null != content)
		{
			content.menuContent.SetEnableControl(false);
		}
	}

	/// <summary>
	/// Uses the target both as destination and as look target. It clears isLookAt and pulses the
	/// Run animation.
	/// </summary>
	public virtual void MoveTo(GameObject moveTarget,Action onComplete)
	{
		if(onCompleteMove != null) onCompleteMove();
		onCompleteMove = onComplete;

		Debug.WriteLine("自動移動開始：" +moveTarget);
		if (GlobalDefinition.IsDebug)
		{
			var debugScreenObj = UnityEngine.GameObject.Find("DebugScreen");
			if (debugScreenObj != null && debugScreenObj.GetComponent<EvlatroDebugScreen>() != null)
			{
				debugScreenObj.GetComponent<EvlatroDebugScreen>().AddLog("MoveTo:" + moveTarget + "\n");
			}
		}
		waypoint = moveTarget;
		lookTarget = moveTarget;
		isMove = true;
		isMoveEndForce = false;
		isMoveTime = 0f;
		moveEndForceCheckElapsedTime = 0f;
		mIsAnimetionControll = false;
		// ペリ移動時は強制的にRun。
		isLookAt = false;
		var content = ContentManager.NowContent as EvlatroContent;
		if (null != content)
		{
			content.menuContent.SetEnableControl(false);
		}
		PlayAnimation(AnimationId.Run);
	}

	/// <summary>
	/// Restores manual control and menu input. The callback is copied and cleared before it is
	/// invoked, so a callback that starts another MoveTo does not fire itself a second time.
	/// </summary>
	public virtual void MoveEnd()
	{
		Debug.WriteLine("自動移動終了：" + waypoint);
		if (GlobalDefinition.IsDebug)
		{
			var debugScreenObj = UnityEngine.GameObject.Find("DebugScreen");
			if (debugScreenObj != null && debugScreenObj.GetComponent<EvlatroDebugScreen>() != null)
			{
				debugScreenObj.GetComponent<EvlatroDebugScreen>().AddLog("MoveEnd:" + waypoint + "\n");
			}
		}
		waypoint = null;
		isMove = false;
		isMoveEndForce = false;
		moveEndForceCheckElapsedTime = 0f;
		mIsAnimetionControll = true;
		var content = ContentManager.NowContent as EvlatroContent;
		if (null != content && content.menuContent != null)
		{
			content.menuContent.SetEnableControl(true);
		}
		if (onCompleteMove != null)
		{
			var callback = onCompleteMove;
			onCompleteMove = null;
			callback();
		}
	}

	/// <summary>
	/// Resetting oldPos keeps the next speed reading from counting this jump as movement.
	/// </summary>
	public void SetPos(Vector3 pos)
	{
		transform.position = pos;
		oldPos = pos;
	}

	public void PlayAnimation(EvlatroPlayer.AnimationId id)
	{
		StartCoroutine(_PlayAnimation(id));
	}

	/// <summary>
	/// Sets the bool for one frame and then clears it, acting as a one-shot trigger. controller
	/// must already exist, so this only works after CreateAvatar has finished.
	/// </summary>
	IEnumerator _PlayAnimation(EvlatroPlayer.AnimationId id)
	{
		Debug.WriteLine("<color=cyan>" + id + "</color>");
		controller.SetBool( id.GetName(), true );
		yield return null;
		controller.SetBool(id.GetName(),false);
	}


	void OnControllerColliderHit( ControllerColliderHit hit )
	{
	}
}
