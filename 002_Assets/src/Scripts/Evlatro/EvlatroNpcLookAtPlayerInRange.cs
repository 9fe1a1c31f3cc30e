/*
 * Controls an NPC that stands at a start waypoint and reacts when the player comes within range by
 * turning toward them, showing a heart particle effect and setting animator parameters.
 * CreateModel instantiates the model, and OnModelCreated links up the EvlatroNPC controller, the
 * player, the head object and the heart effect. CheckRange, CheckPlayerIsToTheRight and the iTween
 * callbacks then feed the Animator and the rotation. LateUpdate pins the NPC to its start waypoint
 * until the heart effect exists, overrides rotation while the look-end tween runs, and shows the
 * heart only while it plays with the NPC in view.
 */
using UnityEngine;

/// <summary>
/// 一定範囲でプレイヤー呼応するNPCの制御コンポーネント.
/// </summary>
class EvlatroNpcLookAtPlayerInRange : EvlatroOptionNpcBace {

	// FSM の遷移値 (AIFsmState_EvlatroLookAtNpc_* が参照; 値は EvlatroLookAtNpcAIModelFsm_RainTrace.Transition)
	internal enum Transition {
		/// <summary>
		/// Each value equals the matching transition of EvlatroLookAtNpcAIModelFsm_RainTrace, so
		/// the two enums can be cast into each other.
		/// </summary>
		ReadyEnd = (int)EvlatroLookAtNpcAIModelFsm_RainTrace.Transition.ReadyEnd,
		SetStartPosEnd = (int)EvlatroLookAtNpcAIModelFsm_RainTrace.Transition.SetStartPosEnd,
		LookAtPlayerWaitEnd = (int)EvlatroLookAtNpcAIModelFsm_RainTrace.Transition.LookAtPlayerWaitEnd,
		LoohAtPlayerEnd = (int)EvlatroLookAtNpcAIModelFsm_RainTrace.Transition.LookAtPlayerEnd,
	}

	[SerializeField]
	private float playerInRange = 5f;

	[SerializeField][Impl]
	private iTweenSettingLook mLookTween;
	[SerializeField][Impl]
	private iTweenSettingValueVector3 mLookCancelTween;

	[SerializeField]
	private RAIN.Path.Waypoint startWaypoint;
	[SerializeField]
	private ParticleSystem heartEffectPrefab;
	private EvlatroContent content;

	/// <summary>
	/// Random.Range with integers excludes the maximum, so look IDs fall from 1 to 3.
	/// </summary>
	private static readonly int sLookIDRangeMin = 1;
	private static readonly int sLookIDRangeMax = 4;
	private int lookID = sLookIDRangeMin;
	private bool rangeIn = false;
	private bool oldRangeIn = false;
	private bool isLookEndTween = false;
	private Vector3 rotateAngle;
	private bool isSetStartTransform = false;

	/// <summary>
	/// Tags tested on Animator layer 0 by CheckAnimationStateTag.
	/// </summary>
	internal static readonly string sStateTag_Idel = "Idle";
	internal static readonly string sStateTag_LookStart = "LookStart";
	internal static readonly string sStateTag_LookLoop = "LookLoop";

	private ParticleSystem heartEffect;
		
	internal iTweenSettingLook lookTween { get { return mLookTween; } }
	internal iTweenSettingValueVector3 lookCancelTween { get { return mLookCancelTween; } }

	internal bool rangeInFlagUpdate {
		get { return (rangeIn != oldRangeIn); }
	}
	internal GameObject head {
		get;
		private set;
	}

	private CharacterController thisChara = null;

	void Start()
	{
		// Shrinks any CharacterController to almost no volume: a 0.001 radius with zero height,
		// centred on the object.
		this.thisChara = GetComponent<CharacterController>();
		
		if (this.thisChara != null) {
			this.thisChara.radius = 0.001f;
			this.thisChara.center = new Vector3 (0, 0, 0);
			this.thisChara.height = 0;
		}
	}

	/// <summary>
	/// モデルの生成.
	/// </summary>
	/// <param name="data">データ.</param>
	internal override void CreateModel(NpcData data)
	{
		// Overridden so that the model callback is this class's OnModelCreated, which also sets up
		// the player, head and heart effect.
		NpcDatabase.InstantiateModel(data, StandardContentType.Evlatro, gameObject, OnModelCreated);
	}

	/// <summary>
	/// 距離によって各種更新処理を行う.
	/// </summary>
	internal bool CheckRange()
	{
		oldRangeIn = rangeIn;
		
		// Needs content from OnModelCreated. Example: with the player 4.9 units away and the
		// default range of 5 this is true; if the previous call gave false, a new look_id is drawn
		// and the method returns true.
		rangeIn = ((transform.position - content.player.transform.position).magnitude <= playerInRange);

		if (rangeIn != oldRangeIn) {
			lookID = Random.Range(sLookIDRangeMin, sLookIDRangeMax);
			controller.animator.SetInteger ("look_id", lookID);
		}

		// range_in is written on every call, look_id only when the range result changes.
		controller.animator.SetBool("range_in", rangeIn);
		
		if(rangeInFlagUpdate) Debug.LogFormat("<color=cyan> CheckRange </color> range_in:<color=lime> {0} </color>" +
				"rangeInFlagUpdate:<color=lime> {1} </color> look_id:<color=lime> {2} </color>", 
		                          rangeIn, rangeInFlagUpdate, lookID);

		return rangeInFlagUpdate;
	}

	internal void CheckPlayerIsToTheRight()
	{
		Vector3 dirPl = (content.player.transform.position - transform.position).normalized;
		// Rotating forward 90 degrees about the up axis gives the NPC's right side; the dot
		// product is 1 with the player directly right, -1 directly left, and 0 ahead or behind.
		Vector3 dirCharaToTheRight = Quaternion.AngleAxis ( 90f, Vector3.up) * transform.forward;
		controller.animator.SetFloat("player_is_to_the_right", Vector3.Dot(dirCharaToTheRight, dirPl));
	}

	internal bool CheckAnimationStateTag(string tag)
	{
		return controller.animator.GetCurrentAnimatorStateInfo(0).IsTag(tag);
	}

	#region iTween Callback

	private void OnStartLookPlayerEnd()
	{
		// Makes LateUpdate apply rotateAngle each frame; the heart is activated but held stopped
		// until PlayEffectHart.
		isLookEndTween = true;
		heartEffect.gameObject.SetActive(true);
		heartEffect.Stop();
	}

	private void OnUpdateLookPlayerEnd(Vector3 val)
	{
		rotateAngle = val;
	}

	private void OnCompleteLookPlayerEnd()
	{
		Debug.Log ("<color=lime> OnCompleteLookPlayerEnd </color>");
		isLookEndTween = false;
	}

	#endregion

	/// <summary>
	/// 初期の配置のセットを行う
	/// </summary>
	void LateUpdate()
	{
		// Position and rotation snap to the waypoint every frame until OnModelCreated creates the
		// heart effect; the 0.001 raise keeps the NPC just above the waypoint.
		if (isSetStartTransform == false) {
			transform.position = this.startWaypoint.transform.position  + new Vector3(0, 0.001f, 0);
			transform.rotation = this.startWaypoint.transform.rotation;
			if(heartEffect != null){
				heartEffect.transform.localPosition = head.transform.position - transform.position;
				isSetStartTransform = true;
			}
		}

		// Applied in LateUpdate so the tweened angle replaces any rotation set earlier in the
		// frame.
		if (isLookEndTween) {
			transform.localEulerAngles = rotateAngle;
		}
		
		if (content != null && heartEffect != null && heartEffect.isPlaying) {

			Vector3 screenPos = content.mainCamera.WorldToViewportPoint(transform.position);
			float catchRange = 0f;
			
			// Viewport x and y from 0 to 1 with z not negative means the NPC's origin is in view
			// and in front of the camera; catchRange 0 adds no margin.
			if (screenPos.x >= 0f - catchRange
			    && screenPos.x <= 1f + catchRange
			    && screenPos.y >= 0f - catchRange
			    && screenPos.y <= 1f + catchRange
			    && screenPos.z >= 0f
			    ) {
				heartEffect.gameObject.SetActive (true);
			} else {
				heartEffect.gameObject.SetActive (false);
			}
		}

	}

	internal void PlayEffectHart()
	{
		heartEffect.gameObject.SetActive (true);
		// Stopping first makes Play restart the effect from the beginning even if it was already
		// playing.
		heartEffect.Stop();
		heartEffect.Play();
	}

	/// <summary>
	/// モデル生成処理後のコールバック.
	/// </summary>
	/// <param name="obj">生成済みのモデルオブジェクト.</param>
	private void OnModelCreated (GameObject obj){
		
		// Reuses an EvlatroNPC already on the model or adds one; controller is the base-class
		// field that Play forwards to.
		if((controller = obj.GetComponent<EvlatroNPC>()) == null) {
			controller = obj.AddComponent<EvlatroNPC>();
		}
		
		Debug.Log ("myonn a");
		content = ContentManager.NowContent as EvlatroContent;
		Debug.Log ("myonn b");
		// Needs the current content to be an EvlatroContent with a player.
		mLookTween.lookTarget = content.player.transform;

        Debug.Log ("myonn c");
        head = Evlatro.Utility.SearchGameObjectInChildren(this.gameObject, "Head");
        heartEffect = Evlatro.Utility.Instantiate<ParticleSystem>(gameObject, heartEffectPrefab.gameObject);
		heartEffect.Stop ();
		heartEffect.Clear ();
		
		isInit = true;
		
	}
}
