/*
 * Runs one battle scene as a singleton controller. Start waits until SetupUIAdditionalContent has
 * handed over the UI references. It then loads the wave objectives from mission start data, raid
 * data, opening-battle data or debug data, followed by the first map and its enemies, the player,
 * up to two friends or an NPC ally, and the ability effect prefabs, and finally sets
 * everythingsLoaded. GoToNextObjective and LoadNextObjective move the fight on wave by wave: they
 * load objectives[missionProgress], while the wall, reinforcement and summon helpers read
 * objectives[missionProgress - 1] as the level being fought. Pause and ChangeTimeScale share
 * isPause, baseTimeScale and addTimeScale to set Time.timeScale. Update accumulates clearTime and
 * drives the post-load of friend avatars, one friend at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MissionController : MonoBehaviour {
	/// <summary>
	/// Created in Start only when RAIN removal is enabled. When it is non-null, Update ticks it
	/// every frame and StartGameOver leaves the RAIN agent on this object disabled instead of
	/// re-enabling it.
	/// </summary>
	internal AIController								aiController;
	/// <summary>
	/// Singleton backing field. Awake keeps the first controller and destroys the component on any
	/// later one, so Instance is null until that first Awake has run.
	/// </summary>
	private static MissionController instance					= null;

	/// <summary>
	/// Static, so its value carries over between scenes. Start recomputes it from the
	/// BATTLE_RAIN_REMOVE_ENABLE constant only when no positive debug override is set; otherwise it
	/// keeps whatever value it already had, which starts as false.
	/// </summary>
	internal static bool 								IsEnableRAINRemove = false;

	public static MissionController Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// Checked and cleared by StoreFriendAvatar, and reset to false when Start finishes loading.
	/// </summary>
	internal bool isChangingToMissionResult { get; set; }

	/// <summary>
	/// While a battle runs, the wave being fought is objectives[missionProgress - 1], the index the
	/// wall helpers read. For example, missionProgress 2 with inBattle true reports 1; outside a
	/// battle the raw value is returned.
	/// </summary>
	internal int CurrentMissionProgress {
		get {
			if (inBattle) {
				return missionProgress - 1;
			}
			return missionProgress;
		}
	}

	public ScreenFadeInOut						 		screen;
	[SerializeField]
	internal GameObject									missionContent;
	[SerializeField]
	internal GraphicsQuality							graphicsQuality								= GraphicsQuality.High;
	[SerializeField]
	internal int										missionID;
	/// <summary>
	/// Set true at the end of Start and of GoToNextObjective. GoToNextObjective clears it while the
	/// next wave loads.
	/// </summary>
	internal bool										everythingsLoaded;
	[SerializeField]
	internal bool										goSign;
	/// <summary>
	/// missionLevels, objectives and enemyNumbers are sized together to the wave count by whichever
	/// loader runs: LoadObjective, LoadRaidObjective, DebugObjectiveLoad or
	/// LoadObjectiveOpeningBattle.
	/// </summary>
	internal int										missionLevels;
	public int											missionProgress;
	/// <summary>
	/// Per wave, the leader plus its other enemies. For example, a wave listing four enemies stores
	/// 4.
	/// </summary>
	internal int[]										enemyNumbers;
	internal MissionObjective[]							objectives;
	internal AbilityEffectPrefabManager					abilityEffectPrefabManager;

	public	bool										isDebug;
	public	bool										inBattle;
	public	bool										clearBattle;

	internal static DebugWatch							debugWatch									= new DebugWatch();

	internal GameObject									playerInfoOnHeadSource;
	internal GameObject									enemyInfoOnHeadSource;
	internal GameObject									raidBossHpBarSource;
	internal GameObject									raidBossInfoOnHeadSource;
	internal GameObject									uiTargetChangeSource;
	internal PlayerCharacterOnMission					thePlayer;
	internal PlayerCharacterOnMission					friendA;
	internal PlayerCharacterOnMission					friendB;
	/// <summary>
	/// These flags decide whether friendA and friendB are touched at all. The loaders set them, and
	/// the NPC ally path forces isExistFriendA to true after the guest friends have been skipped.
	/// </summary>
	private		bool									isExistFriendA;
	private		bool									isExistFriendB;
	[SerializeField]
	internal	Camera									mainCamera;
	[SerializeField]
	internal	Camera									guiCamera;

	public		Transform								uiParent;
	[SerializeField]
	internal	GameObject								result_GameOver;
	internal	int										resultIndex;

	internal AbilityManager								abilityManager; // 解析アビリティ管理インスタンスのキャッシュ
	private MissionCamera								missionCamera;
	internal	GameObject								damageNumberParentSource;
	internal	GameObject[]							damageNumberSource; // ダメージ数表示インスタンスのキャッシュ
	/// <summary>
	/// Raised by ResetPlayerCharactersStatus and cleared by GoToNextObjective once the party has
	/// been placed on the new wave.
	/// </summary>
	internal	bool									prepareTheNext;
	internal	FloatingText							floatingTextSource;
	/// <summary>
	/// Every entry is destroyed and the list emptied at the start of LoadNextObjective. A non-empty
	/// list makes IsExistSummonedNPC return true without asking the characters.
	/// </summary>
	internal List<PlayerCharacterOnMission> summonedNpcList = new List<PlayerCharacterOnMission>();
	[SerializeField]
	internal	GameObject								missionStartMessagePrefab;
	[SerializeField]
	internal	GameObject								missionWaveStartMessagePrefab;
	[SerializeField]
	internal	GameObject								missionEndMessagePrefab;
	[SerializeField]
	internal	GameObject								bossEncounterMessagePrefab;
	[SerializeField]
	internal	GameObject								floatingColliderPrefab;
	[SerializeField]
	internal	GameObject								waveVictoryMessagePrefab;
	internal	UISprite								buffIconSource;
	internal	GameObject								roundShadow;
	internal	GameObject								dyingBlood;
	internal	GameObject								dropItem;
	private		GameObject								sceneEffect;
	internal	GameObject								specificHitEffect;
	internal	bool									standAloneMode;
	internal	string									debugMapID;
	[SerializeField]
	internal	GameObject								raidTeamNumberStartMessagePrefab;
	[SerializeField]
	internal	GameObject								raidTeamNumberEndMessagePrefab;
	[SerializeField]
	internal	bool									raidMission								= false;
	internal	bool									raidMissionSupport						= true;
	[SerializeField]
	internal	bool									openingBattle							= false;
	[SerializeField]
	internal	bool									openingRaidBattle						= false;
	[SerializeField]
	internal	bool									debugBehaviorCheckerMode				= false;
	[SerializeField]
	internal	GameObject								missionObjectiveParent;
	internal bool missionFailedApiEnd = false;
	
	/// <summary>
	/// Maps item id to pickup count, maintained by AddGetDropItem.
	/// </summary>
	internal Dictionary<int, int>						getDropItems							= new Dictionary<int, int>();
	/// <summary>
	/// Filled once in Start with the drop item ids of waves that have a first-appearance popup id,
	/// and only while the mission's status exists and is not cleared. Duplicates are kept.
	/// </summary>
	internal List<int>									firstBadgeItems							= new List<int>();
	/// <summary>
	/// Every object in it is destroyed and the list cleared by DestroyEffect, which runs on each
	/// wave change and in OnDestroy.
	/// </summary>
	internal List<GameObject>							dropItemObjectList						= new List<GameObject>();
	internal	MissionGameOverAdditionalContent		gameOverContent;
	/// <summary>
	/// Two message slots used only in the opening battle. NaviMessage fills the first empty slot. A
	/// slot reads as empty again after its object is destroyed, because a destroyed Unity object
	/// compares equal to null.
	/// </summary>
	NavigationMenuAdditionalContent[]					naviContentArray						= new NavigationMenuAdditionalContent[2];
	/// <summary>
	/// Seconds of battle, accumulated in Update while IsBattleTimerEnable is true and
	/// compulsionIdling is false. It is reset to 0 when Start finishes.
	/// </summary>
	internal float										clearTime								= 0;
	internal MissionStartRecieveData					missionStartRecieveData;
	internal OpeningBattleRecieveData					openingBattleRecieveData;
	/// <summary>
	/// Incremented by every StartGameOver and passed to the game-over content when that content is
	/// created.
	/// </summary>
	internal int										continueCount							= 0;
	internal DialogueInBattle							dialogueInBattleSource;
	[SerializeField]
	private NavigationMenuAdditionalContent					naviContentPrefab;
	/// <summary>
	/// Maps enemy id to kill count, maintained by AddKillEnemy and summed by IsKillEnemy.
	/// </summary>
	internal Dictionary<int, int>						killEnemies								= new Dictionary<int, int>();
	internal int										abilityKillCount						= 0;
	internal int										sightKillCount							= 0;
	internal List<int>									useSummonedNpcIdList					= new List<int>();
	/// <summary>
	/// Recomputed by UseSummonedNpcId and shown by BondsValueUpDisp only when it is greater than
	/// zero.
	/// </summary>
	private int											bondsUpValue							= 0;
	internal PlayerAndFriends							playerManager;
	/// <summary>
	/// While true, Update stops adding to clearTime even if the battle timer is otherwise running.
	/// </summary>
	internal bool										compulsionIdling						= false;
	internal	bool									finalAbilityNow							= false;
	internal Surrender									surrenderButton;
	internal BattleInterruptWindow						interruptWindow;
	internal bool isEventPlaying = false;
	internal bool isOpeningBattleNextWave = false;

	/// <summary>
	/// ChangeTimeScale sets Time.timeScale to baseTimeScale * addTimeScale while isPause is false,
	/// and to 0 while it is true. Update and the shop callbacks also write Time.timeScale directly.
	/// </summary>
	private float										baseTimeScale							= 1f;
	private float										addTimeScale							= 1f;
	internal bool										isPause									= false;

	internal bool										isTutorial								= false;
	internal bool										isTutorialReinforcement					= false;
	internal bool										isFinishAllWaveTutorial					= true;

	/// <summary>
	/// Built in Start for non-raid missions only, with one entry per objective. The NPC dialogue
	/// methods read it only when raidMission is false.
	/// </summary>
	private List<WaveData>								waveDataList;
	/// <summary>
	/// Passed as the fade-in duration when a post-loaded friend avatar is shown.
	/// </summary>
	static readonly float								FRIEND_FADEOUT_TIME						= 1.0f;
	/// <summary>
	/// The dialogue StartNpcDialogueProcess is currently playing. If it is replaced or cleared from
	/// outside, the running non-opening loop stops. The timing type value LimitValue marks that
	/// nothing is playing.
	/// </summary>
	internal BattleNpcDialogueData						currentPlayNpcDialogueData				= null;
	internal BattleNpcDialogueHappenTimingType			currentPlayNpcDialogueTimingType		= BattleNpcDialogueHappenTimingType.LimitValue;
	internal bool										isNpcDialogueRareEnemyPop				= false;
	internal bool										isNpcDialogueReinforcement				= false;
	internal bool										roundShadowMode							= false;
	internal bool										cameraReverse							= false;

	internal bool										raidResultMode							= false;

	internal string										raid_bgm								= string.Empty;
	internal int										raid_enemy_beaten_day					= 24;
	internal int										raid_enemy_beaten_month					= 4;
	internal int										raid_enemy_beaten_year					= 2014;
	/// <summary>
	/// Hidden navigation contents built in advance by LoadNpcDialogContent. DispNpcDialog takes the
	/// first non-null entry and nulls its slot, so each content is used at most once per wave.
	/// OnDestroy destroys whatever is left.
	/// </summary>
	private List<NavigationAdditionalContentBase>		npcLeftDialogContentList				= new List<NavigationAdditionalContentBase>();
	private List<NavigationAdditionalContentBase>		npcRightDialogContentList				= new List<NavigationAdditionalContentBase>();
	/// <summary>
	/// Set to the length of the opening raid dialogue list; StartNpcDialogueProcess loops over that
	/// many lines.
	/// </summary>
	internal int										openingRaidMaxValue						= 1;
	internal GameObject bondsValueUpSource;
	internal MissionGameOverAdditionalContent.Result gameOverResult;
	internal bool isSetupUiAdditionalContent;
	internal bool isForceUpdateReturnShopContent;
	internal BattleDodgeButton dodgeButton;

	/// <summary>
	/// nowPlay is an alias with the same value as normal.
	/// </summary>
	public enum playState
	{
		normal = 0
	,	breakSight
	,	ability
	,	limitBreak
	,	jobAbility
	,	dead
	,	finalAbility
	,	nimbusAbility
	,	nowPlay = normal
	}
	
	internal			playState						nowState;

	/// <summary>
	/// Six flags indexed by model * 3 + weapon, with Boy = 0 and Girl = 1, and Sword = 0, Spear =
	/// 1, MagicalGun = 2. Each avatar loader sets its flag. In raid missions Start reads the flags
	/// to decide which dummy characters to load and destroy.
	/// </summary>
	internal bool[]		animationReadFlag;
	/// <summary>
	/// A non-zero value loads an NPC ally as friendA through LoadFriendAceCharacterData instead of
	/// guest friends. Start takes it from the mission start data and then lets a debug value
	/// override it.
	/// </summary>
	internal int		npc_type						= 0;

	#region Nameplates
	internal ShowPlayerNameInBattle						newPlayerName;
	internal ShowPlayerNameInBattle						newFriendAName;
	internal ShowPlayerNameInBattle						newFriendBName;
	#endregion

	/// <summary>
	/// フレンドアバターのポストロード要求フラグ
	/// </summary>
	private bool needPostLoadFriendA = false;
	/// <summary>
	/// フレンドアバターのポストロード要求フラグ
	/// </summary>
	private bool needPostLoadFriendB = false;
	/// <summary>
	/// ポストロード中フラグ（同時に２つロードしないように）
	/// </summary>
	private bool isStartedPostLoad = false;
	/// <summary>
	/// ポストロードのクリティカルセクション用
	/// </summary>
	private bool isPostLoading = false;

	internal DeckSlotDataForMissionGuest				auto_data;
	internal DeckSlotDataForMissionGuest				command_data1;
	internal DeckSlotDataForMissionGuest				command_data2;
	internal DeckSlotDataForMissionGuest				command_data3;
	internal DeckSlotDataForMissionGuest				command_data4;
	internal BattleDeckSlotData							autoSlot;
	internal BattleDeckSlotData							commandSlot1;
	internal BattleDeckSlotData							commandSlot2;
	internal BattleDeckSlotData							commandSlot3;
	internal BattleDeckSlotData							commandSlot4;
	internal List<BattleDeckSlotData>					commandSlot;

	/// <summary>
	/// Mission start payload. When it is null, Start treats the run as standalone and loads debug
	/// objectives; many later lookups check it for null before reading it.
	/// </summary>
	internal class MissionStartRecieveData
	{
		internal int									missionId;
		internal UserData								playerData;
		internal MissionGuestData						companyData1;
		internal MissionGuestData						companyData2;
		internal string									transactionId;
		internal List<BattleMissionWaveData>			missionWaveDataList;
		internal int									npc_type;
		internal int									npc_bond;
		/// <summary>
		/// Non-null with missionRaid set marks a mission-style raid (see IsMissionRaid). Such a
		/// raid skips the team-number messages and gets mission-style game-over info.
		/// </summary>
		internal RaidExtraData							raidExtraData;
	}
	internal class RaidExtraData
	{
		internal UserData user;
		internal int raid_id;
		internal int raid_level;
		internal RaidUserStatusData user_raid;
		internal List<RaidJobAbilityStatusData> job_abilities;
		internal List<RaidTeamMemberData> team_members;
		internal bool in_cooltime;
		internal int team_number;
		internal int act_type;
		internal bool missionRaid;
		internal System.Type exitContent;
	}
	internal class OpeningBattleRecieveData
	{
		internal DebugMissionData.debugPlayerData		playerData;
		internal List<BattleMissionWaveData>			battleWaveDataList						= new List<BattleMissionWaveData>();
	}

	/// <summary>
	/// Pairs a wave's objective with that wave's dialogue data. When Start has no mission start
	/// data the wave id is INVALID_ID, so missionDialogueData stays null and the wave has no NPC
	/// dialogue.
	/// </summary>
	[System.Serializable]
	internal class WaveData
	{
		internal MissionObjective missionObjective;
		internal MissionDialogueData missionDialogueData;
		internal WaveData(int waveId, MissionObjective objective)
		{
			missionObjective = objective;
			if (waveId != GlobalDefinition.INVALID_ID)
			{
				missionDialogueData = MissionDialogueDatabase.GetEnableMissionDialogueData(waveId);
			}
		}
	}

	internal class DebugWatch
	{
		internal System.DateTime							debugTime1;
		internal System.DateTime							debugTime2;
		internal void checkTime(string str)
		{
		}
	}


	#region Life Cycle

	/// <summary>
	/// Keeps the first controller as the singleton and destroys only this component, not its
	/// GameObject, on any duplicate. The first controller also forces isDebug on and tells iTween
	/// to treat the game as paused whenever isPause is set.
	/// </summary>
	private void Awake()
	{
		if (instance == null) {
			instance = this;
			isDebug = true;
			iTween.onGamePause = () => { return isPause; };
		}
		else {
			Destroy( this );
		}
	}

	/// <summary>
	/// Undoes the scene-wide state the controller set up: effects, game-over content, navigation,
	/// breaking sights, the temporary SE and voice mutes, and the static prefab manager hook. It
	/// then drops its cached prefab references and destroys the dialogue contents that were never
	/// used.
	/// </summary>
	private void OnDestroy() {
		DestroyEffect();

		DestroyGameOverContent();

		NavigationManager.instance.Clear();

		if (BreakingSightManager.Instance != null)
		{
			BreakingSightManager.Instance.DestroyAllBreakingSight();
		}

		SoundUtility.SetSETemporaryMute(false);
		SoundUtility.SetVoiceTemporaryMute(false);

		// Clears the static assignment made in Start before the manager's prefabs are released.
		AbilityEffectDefinition.PrefabManager						= null;

		abilityEffectPrefabManager.ReleaseAll();
		abilityEffectPrefabManager						= null;
		abilityManager									= null;
		raidBossHpBarSource								= null;
		raidBossInfoOnHeadSource						= null;
		uiTargetChangeSource							= null;
		damageNumberParentSource						= null;
		missionStartMessagePrefab						= null;
		missionWaveStartMessagePrefab					= null;
		missionEndMessagePrefab							= null;
		bossEncounterMessagePrefab						= null;
		floatingColliderPrefab							= null;
		buffIconSource									= null;
		waveVictoryMessagePrefab						= null;
		raidTeamNumberStartMessagePrefab				= null;
		raidTeamNumberEndMessagePrefab					= null;
		dialogueInBattleSource							= null;
		naviContentPrefab								= null;
		roundShadow										= null;
		dyingBlood										= null;
		dropItem										= null;
		specificHitEffect								= null;
		floatingTextSource								= null;
		playerInfoOnHeadSource							= null;
		enemyInfoOnHeadSource							= null;
		bondsValueUpSource								= null;
		surrenderButton									= null;
		interruptWindow									= null;
		screen											= null;
		// Clears each entry of the array copied in SetupUIAdditionalContent; the array itself is
		// kept.
		if (damageNumberSource != null)
		{
			for (var i = 0; i < damageNumberSource.Length; i++)
			{
				damageNumberSource[i]					= null;
			}
		}

		if (DebugBattleLoading.Instance != null)
		{
			Destroy(DebugBattleLoading.Instance.gameObject);
		}

		foreach(var c in npcLeftDialogContentList)
		{
			if (c != null)
			{
				Destroy(c.gameObject);
			}
		}

		foreach (var c in npcRightDialogContentList)
		{
			if (c != null)
			{
				Destroy(c.gameObject);
			}
		}
	}

	/// <summary>
	/// Runs as a coroutine. It first yields until the UI hand-off is done and loads the shared
	/// effect assets; in raid-result mode it stops there with only the camera cached. Otherwise it
	/// chooses an objective source, loads the first wave and then the characters, builds
	/// waveDataList and the first-clear badge items, prepares the dialogue contents for wave 0, and
	/// sets everythingsLoaded. AddEasyBusy and SubEasyBusy bracket the whole load.
	/// </summary>
	private IEnumerator Start() {
		var saveData = SaveDataManager.Data;
		graphicsQuality									= saveData.graphicsQuality;
		roundShadowMode									= (saveData.graphicsShadow == GraphicsShadow.Round);
		// A positive debug override skips the constant lookup, so IsEnableRAINRemove keeps its
		// previous value.
		if (GameManager.DebugRAINRemoveSetting == null
		|| GameManager.DebugRAINRemoveSetting.Value <= 0) {
			IsEnableRAINRemove = (1 == GameConstantDatabase.Get("BATTLE_RAIN_REMOVE_ENABLE").IntValue);
		}
		// When RAIN removal is on, the RAIN agent on this object is disabled and a raid or
		// non-raid AIController is created and initialised in its place. Update then ticks that
		// controller every frame.
		if (aiController == null
		&&  IsEnableRAINRemove) {
			GetComponent<RAIN.Core.RAINAgent>().enabled = false;
			if (!Instance.raidMission) {
				aiController = new MissionControllerAIController();
			}
			else {
				aiController = new RaidMissionControllerAIController();
			}
			aiController.Initialize();
		}

		debugWatch = new DebugWatch();
		debugWatch.debugTime1							= System.DateTime.Now;
		debugWatch.debugTime2							= System.DateTime.Now;
		debugWatch.checkTime("_______Start S");

		// Polls one frame at a time until SetupUIAdditionalContent sets the flag, because Start
		// later uses the references it fills in, such as surrenderButton and uiParent.
		while (!isSetupUiAdditionalContent)
		{
			yield return null;
		}

		DebugBattleLoading.StartTimeWatch(DebugBattleLoading.TimeWatchType.MissionControllerTotal);

		clearBattle										= false;

		roundShadow										= UnityEngine.Resources.Load("Mission/System/AbilityEffect/common_effect/co_shadow_model") as GameObject;
		dyingBlood										= UnityEngine.Resources.Load("Mission/System/AbilityEffect/common_effect/co_blood_model") as GameObject;
		// Waits for the SPECIFIC_HIT prefab lookup; its callback stores the result in
		// specificHitEffect.
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("SPECIFIC_HIT", (GameObject res) => { specificHitEffect = res; }));

		// The prefab manager is added to this GameObject and published statically. Both ability
		// effect loaders run later in Start, so they find it already in place.
		abilityEffectPrefabManager						= gameObject.AddComponent<AbilityEffectPrefabManager>();
		AbilityEffectDefinition.PrefabManager						= abilityEffectPrefabManager;

		// In raid-result mode only the camera reference is set. everythingsLoaded stays false and
		// the busy counter is never raised.
		if (raidResultMode)
		{
			missionCamera = MissionCamera.Instance;
			yield break;
		}

		// Paired with SubEasyBusy near the end of Start, so every wait in between runs with the
		// counter raised.
		ContentManager.AddEasyBusy();


		abilityManager									= AbilityManager.Instance;
		playerManager									= PlayerAndFriends.Instance;
		SoundUtility.SEClearCache();
		SoundUtility.VoiceClearCache();
		
		GameObject se;
		GameObject voicePlayer;
		
		// The combat SE and voice players are instantiated as siblings of this controller, under
		// transform.parent.
		se												= Object.Instantiate(UnityEngine.Resources.Load("Mission/System/SE/CombatSE"), Vector3.zero, Quaternion.identity) as GameObject;
		se.transform.parent								= transform.parent;
		voicePlayer										= Object.Instantiate(UnityEngine.Resources.Load("Mission/System/SE/CombatVoices"), Vector3.zero, Quaternion.identity) as GameObject;
		voicePlayer.transform.parent					= transform.parent;
		dropItem										= UnityEngine.Resources.Load("Mission/System/DropItem/DropItem") as GameObject;

		if (missionStartRecieveData != null) {
			npc_type = missionStartRecieveData.npc_type;
		}
		// When the debug raid NPC value is set, it overrides the npc_type taken from the mission
		// start data.
		if (GameManager.DebugRaidNpc != null) {
			npc_type = GameManager.DebugRaidNpc.Value;
		}

		// Behavior-checker mode skips all objective and character loading in this block.
		if (debugBehaviorCheckerMode == false) {
			var debugData = FindObjectOfType( typeof(DebugMissionData) ) as DebugMissionData;
			if (openingBattle == false) {
				// Standalone mode or missing start data selects debug objectives. The raid
				// prototype scene is the exception: it fills RaidMissionController from debug ids,
				// or from fixed fallback ids when none are set.
				if (standAloneMode == true || missionStartRecieveData == null) {
					if (Application.loadedLevelName != "RaidMission_Prototype") {
						yield return StartCoroutine( DebugObjectiveLoad( debugData ) );
					}
					else {
						var tmp_raid_id = 90165;
						var tmp_raid_lv = 1;
						if (GameManager.DebugRaidId != null) {
							tmp_raid_id = GameManager.DebugRaidId.Value;
						}
						if (GameManager.DebugRaidLevel != null) {
							tmp_raid_lv = GameManager.DebugRaidLevel.Value;
						}
						// The opening raid battle resets the raid id and level to the fixed
						// opening values, overriding any debug values.
						if (openingRaidBattle == true) {
							tmp_raid_id = 90165;
							tmp_raid_lv = 1;
						}
						RaidMissionController.Instance.raid_data = RaidDatabase.Get(tmp_raid_id);
						var raid_enemy_id = RaidMissionController.Instance.raid_data.raid_enemy_id;
						RaidMissionController.Instance.raid_enemy_data = RaidEnemyDatabase.GetFromIdLv( raid_enemy_id, tmp_raid_lv );
						RaidMissionController.Instance.raid_id = tmp_raid_id;
						RaidMissionController.Instance.act_type = 1;
						RaidMissionController.Instance.raid_enemy_name = RaidMissionController.Instance.raid_data.raid_enemy_name;
						RaidMissionController.Instance.raid_enemy_paramerter_data = RaidEnemyParamerterDatabase.Get(raid_enemy_id);
						yield return StartCoroutine( LoadRaidObjective() );
					}				
				}
				else {
					if (raidMission == false) {
						yield return StartCoroutine( LoadObjective() );
					}
					else {
						// For a real raid, a debug raid id rebuilds the RaidMissionController data
						// here. Without it, the raid data already held by RaidMissionController is
						// used unchanged.
						if (GameManager.DebugRaidId != null) {
							var tmp_raid_id = GameManager.DebugRaidId.Value;
							var tmp_raid_lv = GameManager.DebugRaidLevel.Value;
							if (openingRaidBattle == true) {
								tmp_raid_id = 90165;
								tmp_raid_lv = 1;
							}
							RaidMissionController.Instance.raid_data = RaidDatabase.Get(tmp_raid_id);
							RaidMissionController.Instance.raid_lv = tmp_raid_lv;
							int raid_enemy_id = RaidMissionController.Instance.tmp_raid_enemy_id;
							RaidMissionController.Instance.raid_enemy_data = RaidEnemyDatabase.GetFromIdLv( raid_enemy_id, tmp_raid_lv );
							RaidMissionController.Instance.raid_id = tmp_raid_id;
							RaidMissionController.Instance.act_type = 1;
							RaidMissionController.Instance.raid_enemy_name = RaidMissionController.Instance.raid_data.raid_enemy_name;
							RaidMissionController.Instance.raid_enemy_paramerter_data = RaidEnemyParamerterDatabase.Get(raid_enemy_id);
						}
						yield return StartCoroutine( LoadRaidObjective() );
					}
				}
				debugWatch.checkTime("_______LoadFirstObjective S");
				// Must run before the character loaders. It activates objectives[0], and
				// GetCurrentObjective, which LoadFriendAceCharacterData uses to parent the NPC
				// ally, finds the active objective.
				yield return StartCoroutine( LoadFirstObjective() );
				debugWatch.checkTime("_______LoadFirstObjective E");

				// Allocated fresh before the character loaders below, which set the entries for
				// the combinations they load. The opening-battle branch does not allocate it.
				animationReadFlag				= new bool[6];
				animationReadFlag[0]			= false;
				animationReadFlag[1]			= false;
				animationReadFlag[2]			= false;
				animationReadFlag[3]			= false;
				animationReadFlag[4]			= false;
				animationReadFlag[5]			= false;
				if (standAloneMode == true) {
					yield return StartCoroutine( DebugCharaLoad( debugData ) );
				}
				else {
					yield return StartCoroutine( LoadPlayerCharacters() );
				}
				debugWatch.checkTime("_______LoadPlayerCharacters E");
			}
			else {
				yield return StartCoroutine( LoadObjectiveOpeningBattle() );
				yield return StartCoroutine( LoadFirstObjective() );
				yield return StartCoroutine( LoadPlayerCharactersOpeningBattle() );
			}

			// In raids, each body model with no loaded combination gets one dummy Sword or Spear
			// character. Random.Range(0,2) gives 0 or 1, and adding 2 selects the Girl cases. At
			// Medium quality the MagicalGun flags 2 and 5 also count as loaded. For example, if
			// only a Boy with a Spear is loaded (flag 1), no Boy dummy is loaded but one Girl
			// dummy is.
			if (raidMission == true) {
				if (SaveDataManager.Data.graphicsQuality != GraphicsQuality.Medium) {
					if (animationReadFlag[0] == false && animationReadFlag[1] == false) {
						yield return StartCoroutine( LoadDummySupportCharacters(Random.Range(0,2)) );
					}
					if (animationReadFlag[3] == false && animationReadFlag[4] == false) {
						yield return StartCoroutine( LoadDummySupportCharacters(Random.Range(0,2)+2) );
					}
				}
				else {
					if (animationReadFlag[0] == false && animationReadFlag[1] == false && animationReadFlag[2] == false) {
						yield return StartCoroutine( LoadDummySupportCharacters(Random.Range(0,2)) );
					}
					if (animationReadFlag[3] == false && animationReadFlag[4] == false && animationReadFlag[5] == false) {
						yield return StartCoroutine( LoadDummySupportCharacters(Random.Range(0,2)+2) );
					}
				}
			}
		}

		if (!raidMission)
		{
			waveDataList = new List<WaveData>();
			// Pairs each objective with the wave id at the same index in the start data, so the
			// two lists must line up one to one. Without start data every entry gets INVALID_ID.
			for (var i = 0; i < objectives.Length; i++)
			{
				int waveId = GlobalDefinition.INVALID_ID;
				if (missionStartRecieveData != null)
				{
					waveId = missionStartRecieveData.missionWaveDataList[i].wave_id;
				}
				waveDataList.Add(new WaveData(waveId, objectives[i]));
			}
		}

		// Check first Tutorial or Challenge
		if (!raidMission || IsMissionRaid())
		{
			if (missionStartRecieveData != null)
			{
				// Badge items are collected only when the mission's status entry exists and is not
				// yet cleared. Each wave with a valid first-appearance popup id adds all of its
				// valid drop item ids.
				var statusData = GameManager.MissionStatuses.GetListItemAtType(missionStartRecieveData.missionId);
				if (statusData != null && !statusData.IsCleared)
				{
					foreach (var waveData in missionStartRecieveData.missionWaveDataList)
					{
						if (waveData != null && waveData.wave_id != GlobalDefinition.INVALID_ID)
						{
							var missionWaveData = MissionWaveDatabase.Get(waveData.wave_id);
							if (missionWaveData != null && missionWaveData.mission_enemy_popup_id_f != GlobalDefinition.INVALID_ID) // Tutorial or Challenge
							{
								foreach (var dropItemData in waveData.DropItems)
								{
									if (dropItemData != null && dropItemData.item_id != GlobalDefinition.INVALID_ID)
									{
										firstBadgeItems.Add(dropItemData.item_id);
									}
								}
							}
						}
					}
				}
			}
		}

		// Creates the start message prefab at the origin and destroys it one frame later. The
		// message the player sees is created separately by ShowStartMessage.
		GameObject mesObj = Object.Instantiate(
			missionStartMessagePrefab,
			Vector3.zero,
			Quaternion.identity
			) as GameObject;

		yield return null;
		Destroy( mesObj );
		// Builds the dialogue contents for the first wave; LoadNextObjective does the same for
		// every later wave.
		yield return StartCoroutine( LoadNpcDialogContent(objectives[0]) );

		// Loading is finished here: the flags are reset, the camera is cached and the busy counter
		// is lowered.
		everythingsLoaded								= true;
		missionCamera									= MissionCamera.Instance;
		clearTime										= 0f;
		isChangingToMissionResult						= false;
		isOpeningBattleNextWave							= false;
		ContentManager.SubEasyBusy();
		surrenderButton.SetEnable(false);

		debugWatch.checkTime("_______Start E");

		DebugBattleLoading.EndTimeWatch(DebugBattleLoading.TimeWatchType.MissionControllerTotal);
		DebugBattleLoading.EndTimeWatch(DebugBattleLoading.TimeWatchType.Total);

		yield return true;
	}

	/// <summary>
	/// Each frame it ticks the code-side AI, advances clearTime, applies any pending shop-return
	/// fade with time frozen, and advances the friend avatar post-load by at most one step.
	/// </summary>
	private void Update () {
		if (aiController != null) {
			aiController.Update( Time.deltaTime );
		}

		if (IsBattleTimerEnable()
		&&  !compulsionIdling) {
			clearTime += (Time.deltaTime);
		}

		// Set by the shop delivery callback. On the next frame the screen fades in and
		// Time.timeScale is frozen at 0; the shop push callback later sets it back to 1.
		if (isForceUpdateReturnShopContent)
		{
			screen.FadeIn();
			Time.timeScale = 0f;

			isForceUpdateReturnShopContent = false;
		}

		// isPostLoading is cleared only inside the SetController callback of
		// LoadFriendAvatarAndSetup, so only one friend avatar loads at a time. A pending friend A
		// load starts before friend B's, and once neither flag is set, post-loading ends.
		if (isStartedPostLoad && !isPostLoading) {
			if (needPostLoadFriendA) {
				isPostLoading = true;
				StartCoroutine(LoadFriendAvatarAndSetup(friendA, missionStartRecieveData.companyData1));
				needPostLoadFriendA = false;
			}
			else if (needPostLoadFriendB) {
				isPostLoading = true;
				StartCoroutine(LoadFriendAvatarAndSetup(friendB, missionStartRecieveData.companyData2));
				needPostLoadFriendB = false;
			}
			else {
				Debug.Log("## Friends PostLoad Completed !!");
				isStartedPostLoad = false;
			}
		}
	}

	#endregion

	/// <summary>
	/// Copies references out of the common UI content into this controller's caches, then sets
	/// isSetupUiAdditionalContent, which releases the wait at the top of Start. Start cannot move
	/// past that wait until this has been called.
	/// </summary>
	internal void SetupUIAdditionalContent(CommonUIAdditionalContent uiContent)
	{
		guiCamera						= uiContent.guiCamera;
		screen							= uiContent.screenFadeInOut;
		uiParent						= uiContent.addObjectRootTransform;
		surrenderButton					= uiContent.interruptButtonObj.GetComponent<Surrender>();
		interruptWindow					= uiContent.interruptWindow;
		uiTargetChangeSource			= uiContent.uiTargetChangeSource;
		playerInfoOnHeadSource			= uiContent.playerInfoOnHeadSource;
		enemyInfoOnHeadSource			= uiContent.enemyInfoOnHeadSource;
		raidBossHpBarSource				= uiContent.raidBossHpBarSource;
		raidBossInfoOnHeadSource		= uiContent.raidBossInfoOnHeadSource;
		dialogueInBattleSource			= uiContent.dialogueInBattleSource;
		damageNumberParentSource		= uiContent.damageNumberParentSource;
		// The damage number sources are copied into a new array of the same length rather than
		// sharing the UI content's array.
		damageNumberSource				= new GameObject[uiContent.damageNumberSource.Length];
		for (var i = 0; i < uiContent.damageNumberSource.Length; i++)
		{
			damageNumberSource[i]		= uiContent.damageNumberSource[i];
		}
		bondsValueUpSource				= uiContent.bondsValueUpSource;
		buffIconSource					= uiContent.buffIconSource;
		floatingTextSource				= uiContent.floatingTextSource;
		dodgeButton						= uiContent.dodgeButtonObj.GetComponent<BattleDodgeButton>();

		// The breaking sight source is handed over only when BreakingSightManager exists.
		if (BreakingSightManager.Instance != null)
		{
			BreakingSightManager.Instance.SetBreakingSightSource(uiContent.breakingSightSource, this);
		}

		isSetupUiAdditionalContent		= true;
	}

	internal bool IsExistFriendA() {
		return (isExistFriendA);
	}
	internal bool IsExistFriendB() {
		return (isExistFriendB);
	}

	/// <summary>
	/// Returns true as soon as any summoned NPC is listed. Otherwise it asks the player, then each
	/// friend that exists, whether it is summoning, and finally checks the ability manager's summon
	/// flag. A friend is dereferenced only when its existence flag is set.
	/// </summary>
	public bool IsExistSummonedNPC()
	{
		bool output = false;
		if( summonedNpcList.Count > 0  ){ output = true; }
		else{
		output =
			thePlayer.IsSummoningNpc()			||
			( IsExistFriendA() && friendA.IsSummoningNpc() )				||
			( IsExistFriendB() && friendB.IsSummoningNpc() ) ||
			abilityManager.isSummonedNpcAbilityInvoke;
		}
		return output;
	}

	/// <summary>
	/// Swaps certain raid map ids for alternative ids when graphics quality is not High, or when
	/// the caller passes missinRaid. Each listed id maps to one id at Medium quality and another at
	/// any other quality, and unlisted ids pass through unchanged. For example, at High quality
	/// with missinRaid false any id is returned as is; with missinRaid true at High, 20026 takes
	/// the non-Medium branch and becomes 20035.
	/// </summary>
	public static int CorrectRaidMapId(int mapId, bool missinRaid = false)
	{
		var saveData = SaveDataManager.Data;
		if ((saveData.graphicsQuality != GraphicsQuality.High) || missinRaid)
		{
			// The checks run in sequence on the updated value. No replacement id appears among the
			// listed ids, so at most one replacement happens.
			if (mapId == 20024 || mapId == 20030 || mapId == 20031)
			{
				if ( saveData.graphicsQuality == GraphicsQuality.Medium )
				{
					mapId = 20033;
				}
				else
				{
					mapId = 20034;
				}
			}
			if (mapId == 20026)
			{
				if ( saveData.graphicsQuality == GraphicsQuality.Medium )
				{
					mapId = 20036;
				}
				else
				{
					mapId = 20035;
				}
			}
			if (mapId == 20028)
			{
				if ( saveData.graphicsQuality == GraphicsQuality.Medium )
				{
					mapId = 20042;
				}
				else
				{
					mapId = 20041;
				}
			}
			if (mapId == 20040)
			{
				if ( saveData.graphicsQuality == GraphicsQuality.Medium )
				{
					mapId = 20044;
				}
				else
				{
					mapId = 20043;
				}
			}
			if (mapId == 20046)
			{
				if ( saveData.graphicsQuality == GraphicsQuality.Medium )
				{
					mapId = 20048;
				}
				else
				{
					mapId = 20047;
				}
			}
			if (mapId == 20053)
			{
				if ( saveData.graphicsQuality == GraphicsQuality.Medium )
				{
					mapId = 20055;
				}
				else
				{
					mapId = 20054;
				}
			}
		}
		return mapId;
	}
	
	/// <summary>
	/// Builds exactly one raid objective with one leader, no other enemies and no reinforcements.
	/// For a mission raid, the drop items of every wave are merged into it and the first enemy of
	/// wave 0 becomes the leader data. Otherwise the leader comes only from the
	/// RaidMissionController enemy data.
	/// </summary>
	private IEnumerator LoadRaidObjective() {
		DebugBattleLoading.StartTimeWatch(DebugBattleLoading.TimeWatchType.RaidObjective);

		List<BattleDropItemData> all_drop_items = new List<BattleDropItemData>();
		BattleEnemyData enemyData = null;

		bool missinRaid = false;

		if(missionStartRecieveData != null && missionStartRecieveData.raidExtraData != null && missionStartRecieveData.raidExtraData.missionRaid)
		{
			var waveL = missionStartRecieveData.missionWaveDataList.Count;

			for( int i = 0; waveL > i; i++ ){
				var missionWaveData = missionStartRecieveData.missionWaveDataList[ i ];
				var dropItems = missionWaveData.DropItems;
				for( int j = 0; dropItems.Count > j; ++j ){
					all_drop_items.Add( dropItems[j] );
				}
				if (i == 0) {
					enemyData = missionWaveData.enemies[0];
				}
			}
			missinRaid = true;
		}

		var L												= 1;

		missionLevels										= L;
		objectives											= new MissionObjective[L];
		enemyNumbers										= new int[L];

		GameObject obj										= Object.Instantiate(UnityEngine.Resources.Load("Mission/System/GameLevel/MissionObjective") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
		obj.transform.parent								= missionObjectiveParent.transform;
		obj.name											= "RaidObjective" + 0;

		objectives[0]										= obj.GetComponent<MissionObjective>();
		// Without a mission-raid leader, enemyLeaderData and enemyLeaderId are left at their
		// prefab values.
		if( enemyData != null ){
			objectives[0].enemyLeaderData					= enemyData;
			objectives[0].enemyLeaderId						= enemyData.id;
		}
		objectives[0].SetDropItemData(all_drop_items);

		// The opening raid battle uses a fixed map, a fixed BGM key and the fixed raid id. Other
		// raids take the map and BGM from the raid data; raid_bgm keeps a copy in both cases.
		if (openingRaidBattle) {
			objectives[0].mapId								= 20032;
			raid_bgm = objectives[0].bgm					= "RAID_BATTLE_OP_ARRANGE";
			RaidMissionController.Instance.raid_id = 90165;

		}
		else {
			objectives[0].mapId								= RaidMissionController.Instance.raid_data.g_model;
			raid_bgm = objectives[0].bgm					= RaidMissionController.Instance.raid_data.bgm;
		}

		var saveData = SaveDataManager.Data;
		// The correction runs after the opening/regular choice, so the opening map id also goes
		// through CorrectRaidMapId.
		objectives[0].mapId = MissionController.CorrectRaidMapId(objectives[0].mapId, missinRaid);

		
		
		// At Medium quality the second leader prefab name uses the prefab_id_low variant; at any
		// other quality both names hold the same prefab id.
		if (saveData.graphicsQuality != GraphicsQuality.Medium)
		{
			objectives[0].enemyLeaderPrefabName				= RaidMissionController.Instance.raid_enemy_data.prefab_id;
			objectives[0].enemyLeaderPrefabName2 = RaidMissionController.Instance.raid_enemy_data.prefab_id;
		}
		else 
		{
			objectives[0].enemyLeaderPrefabName				= RaidMissionController.Instance.raid_enemy_data.prefab_id;
			objectives[0].enemyLeaderPrefabName2 = RaidMissionController.Instance.raid_enemy_data.prefab_id_low;
		}

		objectives[0].raidEnemyDatabaseId 			= RaidMissionController.Instance.raid_enemy_data.id;
		objectives[0].reinforcementsOn					= false;
		objectives[0].reinforcements					= 0;
		objectives[0].otherEnemyDatas					= new BattleEnemyData[0];
		enemyNumbers[0]									= 1;

		DebugBattleLoading.EndTimeWatch(DebugBattleLoading.TimeWatchType.RaidObjective);

		yield return true;
	}

	/// <summary>
	/// Creates one MissionObjective per wave in the start data, parented under
	/// missionObjectiveParent. Enemy 0 of each wave becomes the leader and the rest fill
	/// otherEnemyDatas. For example, four enemies give three others and enemyNumbers 4. Every wave
	/// needs at least one enemy, because the array is sized enemies.Count - 1.
	/// </summary>
	private IEnumerator LoadObjective() {
		DebugBattleLoading.StartTimeWatch(DebugBattleLoading.TimeWatchType.MissionObjective);

		var L												= missionStartRecieveData.missionWaveDataList.Count;

		missionLevels										= L;
		objectives											= new MissionObjective[L];
		enemyNumbers										= new int[L];

		for (var i = 0; L > i; ++i) 
		{
			var missionWaveData								= missionStartRecieveData.missionWaveDataList[i];

			GameObject obj									= Object.Instantiate(UnityEngine.Resources.Load("Mission/System/GameLevel/MissionObjective") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
			obj.transform.parent							= missionObjectiveParent.transform;
			obj.name										= "Objective" + i;
			
			objectives[i]									= obj.GetComponent<MissionObjective>();
			objectives[i].mapId								= missionWaveData.g_model;
			objectives[i].bgm								= missionWaveData.bgm;
			
			var otherEnemyCount								= missionWaveData.enemies.Count - 1;
			objectives[i].otherEnemyDatas					= new BattleEnemyData[otherEnemyCount];
			
			for (var cnt = 0; cnt < missionWaveData.enemies.Count; ++cnt) 
			{
				var enemyData								= missionWaveData.enemies[cnt];
				if (cnt == 0)
				{
					objectives[i].enemyLeaderData			= enemyData;
				}
				else
				{
					objectives[i].otherEnemyDatas[cnt - 1]	= enemyData;
				}
			}
			objectives[i].SetDropItemData(missionWaveData.DropItems);
			// Reinforcements are switched on only when repop_num is positive. The count and the
			// remaining-enemy condition are copied either way.
			objectives[i].reinforcementsOn					= ( missionWaveData.repop_num > 0);
			objectives[i].reinforcements					= missionWaveData.reinforcement_num;
			objectives[i].repopNum = missionWaveData.repop_num;
			objectives[i].reinforcementsCondition = missionWaveData.remain_num;
			enemyNumbers[i]									= objectives[i].otherEnemyDatas.Length + 1;
		}

		DebugBattleLoading.EndTimeWatch(DebugBattleLoading.TimeWatchType.MissionObjective);

		yield return true;
	}

	/// <summary>
	/// Loads the player, then any guest friends, then the NPC ally. Each load starts an
	/// asynchronous loader and yields until its callback fills the field. When post-loading is
	/// enabled, guest friends are created without an avatar and flagged for Update to finish later.
	/// After loading, it wires the ability buttons, initialises the player manager, sets the
	/// character types and abilities, and preloads the ability effect prefabs.
	/// </summary>
	private IEnumerator LoadPlayerCharacters() {
		DebugBattleLoading.StartTimeWatch(DebugBattleLoading.TimeWatchType.Character);

		debugWatch.checkTime("_______LoadPlayerCharacters S");

		// Starting avatar info for the debug friend branches; both of those branches modify this
		// same object.
		AvatarInformation info								= new AvatarInformation();
		info.objectMeshId[2]								= 1;
		// thePlayer is nulled so the loop below can tell when the nested avatar callbacks have
		// assigned the new character.
		thePlayer											= null;

		if (!raidMission)
		{
			LoadPlayerCharacterData(
				null,
				(pl) => thePlayer = pl
				);
		}
		else
		{
			LoadPlayerCharacterData(
				"Player_Character_In_RaidBattle",
				(pl) => thePlayer = pl
				);
		}

		while (thePlayer == null)
		{
			yield return 0;
		}

		thePlayer.transform.position						= Vector3.zero;


		isExistFriendA										= false;
		isExistFriendB										= false;
		// Guest friends load only outside both opening battles and when npc_type is 0, one for
		// each non-null company entry.
		if (openingBattle == false && openingRaidBattle == false && npc_type == 0) {
			if (missionStartRecieveData.companyData1 != null)
			{
				isExistFriendA								= true;
			}
			if (missionStartRecieveData.companyData2 != null)
			{
				isExistFriendB								= true;
			}
		}

		var saveData = SaveDataManager.Data;
		if (isExistFriendA)
		{
			friendA											= null;
			if (missionStartRecieveData.companyData1 != null)
			{
				if (!raidMission)
				{
					// With post-loading on, the character is created immediately without an
					// avatar, and needPostLoadFriendA asks Update to attach the avatar once
					// PostLoadFriends has started.
					if (saveData.enablePostLoadFriendAvatar)
					{
						LoadFriendCharacterDataWithoutAvatar(
							"Friendly_NPC_In_Battle",
							missionStartRecieveData.companyData1,
							(fld) => { friendA = fld; needPostLoadFriendA = true; }
							);
					}
					else
					{
						LoadFriendCharacterData(
							"Friendly_NPC_In_Battle",
							missionStartRecieveData.companyData1,
							(fld) => friendA = fld
							);
					}
				}
				else
				{
					if (saveData.enablePostLoadFriendAvatar)
					{
						LoadFriendCharacterDataWithoutAvatar(
							"Friendly_NPC_In_RaidBattle",
							missionStartRecieveData.companyData1,
							(fld) => { friendA = fld; needPostLoadFriendA = true; }
							);
					}
					else
					{
						LoadFriendCharacterData(
							"Friendly_NPC_In_RaidBattle",
							missionStartRecieveData.companyData1,
							(fld) => friendA = fld
							);
					}
				}
				
				while (friendA == null)
				{
					yield return 0;
				}
			}
			else {
				info.weaponCategory							= WeaponCategory.Spear;
				info.bodyTextureId[3]						= 3;
				
				LoadDebugPlayerCharacterData(
					info,
					CombatCharacterData.CharacterType.Friend,
					(fld) => friendA = fld
					);
				
				while (friendA == null)
				{
					yield return 0;
				}
			}
			// The loaders shift friends 10000 units back; this line replaces that position once
			// the callback has run.
			friendA.transform.position						= new Vector3(-3, 0, 0);
		}
		if (isExistFriendB)
		{
			friendB											= null;
			if (missionStartRecieveData.companyData2 != null)
			{
				if (!raidMission)
				{
					if (saveData.enablePostLoadFriendAvatar)
					{
						LoadFriendCharacterDataWithoutAvatar(
							"Friendly_NPC_In_Battle",
							missionStartRecieveData.companyData2,
							(fld) => { friendB = fld; needPostLoadFriendB = true; }
							);
					}
					else
					{
						LoadFriendCharacterData(
							"Friendly_NPC_In_Battle",
							missionStartRecieveData.companyData2,
							(fld) => friendB = fld
							);
					}
				}
				else
				{
					if (saveData.enablePostLoadFriendAvatar)
					{
						LoadFriendCharacterDataWithoutAvatar(
							"Friendly_NPC_In_RaidBattle",
							missionStartRecieveData.companyData2,
							(fld) => { friendB = fld; needPostLoadFriendB = true; }
							);
					}
					else
					{
						LoadFriendCharacterData(
							"Friendly_NPC_In_RaidBattle",
							missionStartRecieveData.companyData2,
							(fld) => friendB = fld
							);
					}
				}

				while (friendB == null)
				{
					yield return 0;
				}
			}
			else {
				info.modelType								= AvatarModelType.Girl;
				info.weaponCategory							= WeaponCategory.MagicalGun;
				info.bodyTextureId[3]						= 4;
				
				LoadDebugPlayerCharacterData(
					info,
					CombatCharacterData.CharacterType.Friend,
					(fld) => friendB = fld
					);
				
				while (friendB == null)
				{
					yield return 0;
				}
			}
			friendB.transform.position						= new Vector3(3, 0, 0);
		}
		// In an opening raid battle, or when npc_type is set, an NPC ally becomes friendA. No
		// guest friends were loaded above in these cases, because that block requires npc_type 0
		// and no opening raid.
		if ((raidMission && openingRaidBattle) || npc_type != 0)
		{
			isExistFriendA = true;
			friendA = null;
			yield return StartCoroutine(LoadFriendAceCharacterData(npc_type));
			friendA.transform.position						= new Vector3(-3, 0, 0);
		}

		debugWatch.checkTime("_______LoadPlayerCharacters Char-Abi");

		abilityManager.limitButton.Setup(thePlayer);
		abilityManager.dodgeButton.Setup(thePlayer);

		// Raids set up the ability button for the player; all other missions hide it.
		if(raidMission){
			abilityManager.abilityButton.Setup(thePlayer);
		}else{
			abilityManager.abilityButton.Dispoff();
		}
		
		playerManager.InitializeIt();
		
		// One frame passes after playerManager.InitializeIt before abilities are applied.
		yield return null;

		debugWatch.checkTime("_______LoadPlayerCharacters Init-SetAbilities");

		thePlayer.SetCharacterType(CombatCharacterData.CharacterType.Player);
		if (thePlayer.ability.deckData != null)
		{
			thePlayer.ability.SetAbilities(true);
		}
		if (isExistFriendA)
		{
			friendA.SetCharacterType(CombatCharacterData.CharacterType.Friend);
			// The condition is false only for the opening raid battle's NPC ally, which already
			// received its abilities through InitializeDebugAbilities.
			if(!raidMission || !openingRaidBattle){
				if (friendA.ability.deckData != null)
				{
					friendA.ability.SetAbilities(false);
				}
			}
		}
		if (isExistFriendB)
		{
			friendB.SetCharacterType(CombatCharacterData.CharacterType.Friend);
			if (friendB.ability.deckData != null)
			{
				friendB.ability.SetAbilities(false);
			}
		}

		yield return StartCoroutine(LoadPlayerAbilityEffectPrefab());

		debugWatch.checkTime("_______LoadPlayerCharacters E");

		DebugBattleLoading.EndTimeWatch(DebugBattleLoading.TimeWatchType.Character);
		
		yield return true;
	}

	/// <summary>
	/// Creates the user's avatar, gives it the mission animator, instantiates the matching
	/// character prefab and parents the avatar under it, then applies user data and battle
	/// parameters and passes the character to callback. All of this happens inside two nested
	/// callbacks, so callers wait on callback rather than on the method returning. A non-null
	/// mindFilename swaps in that behaviour tree.
	/// </summary>
	internal void LoadPlayerCharacterData(string mindFilename, System.Action<PlayerCharacterOnMission> callback)
	{
		UserData userData = GameManager.UserData.Value;
		AvatarController controller = null;

		var avatarUserType = AvatarUserType.Mission;
		// The opening raid battle creates the avatar as EventEquip; every other case uses Mission.
		if ((Instance != null) && Instance.raidMission && Instance.openingRaidBattle)
		{
			avatarUserType = AvatarUserType.EventEquip;
		}

		StartCoroutine(GameManager.CreateUserAvatar(0, avatarUserType, (AvatarController obj) => {
			controller = obj;

			StartCoroutine(controller.SetController(AvatarControllerType.Mission, (RuntimeAnimatorController rac) => {
				
				var control = Instantiate(
					LoadAvatarPrefab(
						controller.Information.modelType,
						controller.Information.weaponCategory
					),
					Vector3.zero,
					Quaternion.identity
					) as PlayerCharacterOnMission;

				// Records which model and weapon combination has loaded. For example, a Girl with
				// a Spear sets animationReadFlag[1 * 3 + 1], which is index 4. A model or weapon
				// that matches none of the cases leaves -1, and nothing is marked.
				int desit = -1;
				int weitt = -1;
				if (controller.Information.modelType == AvatarModelType.Boy) {
					desit = (int)0;
				}
				if (controller.Information.modelType == AvatarModelType.Girl) {
					desit = (int)1;
				}
				if (controller.Information.weaponCategory == WeaponCategory.Sword) {
					weitt = (int)0;
				}
				if (controller.Information.weaponCategory == WeaponCategory.Spear) {
					weitt = (int)1;
				}
				if (controller.Information.weaponCategory == WeaponCategory.MagicalGun) {
					weitt = (int)2;
				}
				if (desit >= 0 && weitt >= 0) {
					animationReadFlag[desit * 3 + weitt]		= true;
				}

				if (mindFilename != null) {
					// The root RAIN agent is disabled while the child mind is pointed at the named
					// behaviour tree and re-initialised with the child agent. resetBehavior is
					// then raised and the agent re-enabled.
					control.gameObject.GetComponent<RAIN.Core.RAINAgent>().enabled = false;
					var rainAgent = control.gameObject.GetComponentInChildren<RAIN.Core.RAINAgent>();
					control.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().behaviorTreeFilename = mindFilename;
					control.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().Init(rainAgent.Agent);
					control.resetBehavior = true;
					control.gameObject.GetComponent<RAIN.Core.RAINAgent>().enabled = true;
				}

				controller.transform.position = Vector3.zero;
				controller.transform.parent = control.transform;
				control.transform.parent = transform.parent;
				control.SetAvatarController(controller);

				control.SetCharacterType(CombatCharacterData.CharacterType.Player);
				// In the opening raid battle the new character is also assigned to thePlayer here,
				// before callback runs, and receives debug abilities. This needs a
				// DebugMissionData object in the scene.
				if (openingRaidBattle) {
					var debugData = FindObjectOfType( typeof(DebugMissionData) ) as DebugMissionData;
					thePlayer = control;
					thePlayer.attribute.weaponCategory = GameManager.UserData.ReferenceValue.avatarInformation.weaponCategory;
					control.ability.InitializeDebugAbilities( debugData.thePlayer, true );
				} else {
					control.ability.deckData = GameManager.BattleDeckData;
				}

				control.name										= userData.char_name;
				control.CopyUserData(userData);
				if (openingRaidBattle) {
					// Chooses the weapon item from the user's weapon category; a category with no
					// case keeps the first id.
					int ability_equip_id = 10001;
					switch(GameManager.UserData.ReferenceValue.avatarInformation.weaponCategory)
					{
						case WeaponCategory.Sword:
							ability_equip_id = 10001;
							break;
						case WeaponCategory.Spear:
							ability_equip_id = 10101;
							break;
						case WeaponCategory.MagicalGun:
							ability_equip_id = 10201;
							break;
						default:
							break;
					}
					EquippableItemData update_weapon = EquippableItemDatabase.Get( ability_equip_id );
					EquippableItemData update_clothes = EquippableItemDatabase.Get( 20001 );
					// The job comes from the raid user status when that status is present;
					// otherwise WhiteMage is used.
					if(missionStartRecieveData != null && missionStartRecieveData.raidExtraData != null && missionStartRecieveData.raidExtraData.user_raid != null){
						BattleParameterCharacter parameter = BattleParameterCharacter.Create(
							1,
							missionStartRecieveData.raidExtraData.user_raid.job_id,
							1,
							update_weapon,
							1,
							update_clothes,
							1
						);
						control.ReflectBattleParameter( parameter );
					}else{
						BattleParameterCharacter parameter = BattleParameterCharacter.Create(
							1,
							Job.WhiteMage,
							1,
							update_weapon,
							1,
							update_clothes,
							1
						);
						control.ReflectBattleParameter( parameter );
					}
				}else{
					// Outside the opening raid the parameters come from
					// BattleParameterCharacter.Create() with no arguments.
					BattleParameterCharacter parameter = BattleParameterCharacter.Create();
					control.ReflectBattleParameter( parameter );
				}
				control.InitializeCharacter();

				callback(control);
			}));
		}));
	}

	/// <summary>
	/// Builds a friend character and its battle parameters without creating an AvatarController, so
	/// callback runs before this method returns. LoadFriendAvatarAndSetup attaches the avatar
	/// later, when Update processes the post-load flags.
	/// </summary>
	private void LoadFriendCharacterDataWithoutAvatar(string mindFilename, MissionGuestData friend, System.Action<PlayerCharacterOnMission> callback)
	{
		AvatarInformation friendInfo = new AvatarInformation();
		friendInfo = friend.userProfileData.avatarInformation;
		Debug.Log("## Load Friend Without Avatar : " + friend.user.char_name);

		// A missing job id or job level falls back to Job 0 and level 0.
		var jobId = (Job)0;
		int jobLevel = 0;

		if (friend.user.job_id != null)
		{
			jobId = friend.user.job_id.Value;
		}
		if (friend.user.job_level != null)
		{
			jobLevel = friend.user.job_level.Value;
		}

		var control = Instantiate(
			LoadAvatarPrefab(
				friendInfo.modelType,
				friendInfo.weaponCategory
			),
			Vector3.zero,
			Quaternion.identity
			) as PlayerCharacterOnMission;
		
		
		int desit = -1;
		int weitt = -1;
		if (friendInfo.modelType == AvatarModelType.Boy) {
			desit = (int)0;
		}
		if (friendInfo.modelType == AvatarModelType.Girl) {
			desit = (int)1;
		}
		if (friendInfo.weaponCategory == WeaponCategory.Sword) {
			weitt = (int)0;
		}
		if (friendInfo.weaponCategory == WeaponCategory.Spear) {
			weitt = (int)1;
		}
		if (friendInfo.weaponCategory == WeaponCategory.MagicalGun) {
			weitt = (int)2;
		}
		if (desit >= 0 && weitt >= 0) {
			animationReadFlag[desit * 3 + weitt]		= true;
		}

		if (mindFilename != null) {
			control.gameObject.GetComponent<RAIN.Core.RAINAgent>().enabled = false;
			var rainAgent = control.gameObject.GetComponentInChildren<RAIN.Core.RAINAgent>();
			control.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().behaviorTreeFilename = mindFilename;
			control.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().Init(rainAgent.Agent);
			control.resetBehavior = true;
			control.gameObject.GetComponent<RAIN.Core.RAINAgent>().enabled = true;
		}


		// The new character is parented beside this controller, under transform.parent.
		control.transform.parent = transform.parent;
			
		control.SetCharacterType(CombatCharacterData.CharacterType.Friend);

		control.ability.deckData = friend.deckData;

		control.name = friend.userProfileData.char_name;
		control.sexID = friend.userProfileData.sex;
		control.CopyUserProfileData(friend.userProfileData, jobId, jobLevel);

		BattleParameterCharacter parameter = BattleParameterCharacter.Create(
			friend.userProfileData,
			jobId,
			jobLevel
			);
		control.ReflectBattleParameter(parameter);

		// Moved 10000 units back; LoadPlayerCharacters places the friend at its battle position
		// once callback has returned.
		control.transform.position += Vector3.back * 10000;
		
		control.InitializeCharacter();			

		callback(control);
	}

	/// <summary>
	/// Does the same character setup as the without-avatar variant, but first creates the friend's
	/// AvatarController and mission animator and parents the avatar under the new character.
	/// callback therefore runs asynchronously.
	/// </summary>
	internal void LoadFriendCharacterData(string mindFilename, MissionGuestData friend, System.Action<PlayerCharacterOnMission> callback)
	{
		AvatarInformation friendInfo = new AvatarInformation();
		friendInfo = friend.userProfileData.avatarInformation;

		var jobId = (Job)0;
		int jobLevel = 0;

		if (friend.user.job_id != null)
		{
			jobId = friend.user.job_id.Value;
		}
		if (friend.user.job_level != null)
		{
			jobLevel = friend.user.job_level.Value;
		}
		
		AvatarController controller                         = null;

		AvatarController.Create(friendInfo,((AvatarController ctl) => {
			controller = ctl;
			StartCoroutine(controller.SetController(AvatarControllerType.Mission, (RuntimeAnimatorController rac) => {
				var control = Instantiate(
					LoadAvatarPrefab(
						friendInfo.modelType,
						friendInfo.weaponCategory
					),
					Vector3.zero,
					Quaternion.identity
					) as PlayerCharacterOnMission;
			
				int desit = -1;
				int weitt = -1;
				if (friendInfo.modelType == AvatarModelType.Boy) {
					desit = (int)0;
				}
				if (friendInfo.modelType == AvatarModelType.Girl) {
					desit = (int)1;
				}
				if (friendInfo.weaponCategory == WeaponCategory.Sword) {
					weitt = (int)0;
				}
				if (friendInfo.weaponCategory == WeaponCategory.Spear) {
					weitt = (int)1;
				}
				if (friendInfo.weaponCategory == WeaponCategory.MagicalGun) {
					weitt = (int)2;
				}
				if (desit >= 0 && weitt >= 0) {
					animationReadFlag[desit * 3 + weitt]		= true;
				}

				if (mindFilename != null) {
					control.gameObject.GetComponent<RAIN.Core.RAINAgent>().enabled = false;
					var rainAgent = control.gameObject.GetComponentInChildren<RAIN.Core.RAINAgent>();
					control.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().behaviorTreeFilename = mindFilename;
					control.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().Init(rainAgent.Agent);
					control.resetBehavior = true;
					control.gameObject.GetComponent<RAIN.Core.RAINAgent>().enabled = true;
				}

				controller.transform.position = Vector3.zero;
				controller.transform.parent = control.transform;
				control.transform.parent = transform.parent;
				control.SetAvatarController(controller);

				control.SetCharacterType(CombatCharacterData.CharacterType.Friend);

				control.ability.deckData = friend.deckData;

				control.name = friend.userProfileData.char_name;
				control.sexID = friend.userProfileData.sex;
				control.CopyUserProfileData(friend.userProfileData, jobId, jobLevel);

				BattleParameterCharacter parameter = BattleParameterCharacter.Create(
					friend.userProfileData,
					jobId,
					jobLevel
					);
				control.ReflectBattleParameter(parameter);

				control.transform.position += Vector3.back * 10000;
				
				control.InitializeCharacter();

				callback(control);
			})
			);
		}));
	}
	
	/// <summary>
	/// Builds a character from a hand-made AvatarInformation with no user data, battle parameters
	/// or behaviour tree change. DebugCharaLoad applies those itself after callback.
	/// </summary>
	internal void LoadDebugPlayerCharacterData(AvatarInformation info, CombatCharacterData.CharacterType type, System.Action<PlayerCharacterOnMission> callback)
	{
		AvatarController controller                         = null;
		AvatarController.Create(info,((AvatarController ctl) => {
		controller = ctl;
		StartCoroutine(controller.SetController(AvatarControllerType.Mission, (RuntimeAnimatorController rac) => {
			var control = Instantiate(
				LoadAvatarPrefab(
					info.modelType,
					info.weaponCategory
				),
				Vector3.zero,
				Quaternion.identity
				) as PlayerCharacterOnMission;
			
			int desit											= -1;
			int weitt											= -1;
			if (info.modelType == AvatarModelType.Boy) {
				desit											= (int)0;
			}
			if (info.modelType == AvatarModelType.Girl) {
				desit											= (int)1;
			}
			if (info.weaponCategory == WeaponCategory.Sword) {
				weitt											= (int)0;
			}
			if (info.weaponCategory == WeaponCategory.Spear) {
				weitt											= (int)1;
			}
			if (info.weaponCategory == WeaponCategory.MagicalGun) {
				weitt											= (int)2;
			}
			if (desit >= 0 && weitt >= 0) {
				animationReadFlag[desit * 3 + weitt]			= true;
			}

			controller.transform.position = Vector3.zero;
			controller.transform.parent = control.transform;
			control.transform.parent = transform.parent;
			
			control.SetCharacterType(type);

			control.SetAvatarController(controller);
			
			control.transform.position = control.transform.position + Vector3.back * 10000;
		
			control.InitializeCharacter();
			
			callback(control);
		})
		);
		}));
	}
	
	/// <summary>
	/// Loads one character for the given type: 0 is Boy Sword, 1 is Boy Spear, 2 is Girl Sword, and
	/// any other value is Girl Spear. It marks that combination's flag, waits until the character
	/// exists, and then destroys both the character and its avatar, so nothing from it stays in the
	/// scene.
	/// </summary>
	internal IEnumerator LoadDummySupportCharacters(int type) {
		AvatarController controller							= null;
		PlayerCharacterOnMission playerCharacter			= null;

		AvatarInformation info								= new AvatarInformation();
		info.objectMeshId[2]								= 1;
		switch (type) {
		case 0:
            info.modelType = AvatarModelType.Boy;
			info.weaponCategory								= WeaponCategory.Sword;
			animationReadFlag[0]							= true;
			break;
		case 1:
            info.modelType = AvatarModelType.Boy;
			info.weaponCategory								= WeaponCategory.Spear;
			animationReadFlag[1]							= true;
			break;
		case 2:
			info.modelType = AvatarModelType.Girl;
			info.weaponCategory								= WeaponCategory.Sword;
			animationReadFlag[3]							= true;
			break;
		case 3:
		default:
			info.modelType = AvatarModelType.Girl;
			info.weaponCategory								= WeaponCategory.Spear;
			animationReadFlag[4]							= true;
			break;
		}

		AvatarController.Create(info,((AvatarController ctl) => {
		controller = ctl;
		StartCoroutine(controller.SetController(AvatarControllerType.Mission, (RuntimeAnimatorController rac) => {
			playerCharacter									= Instantiate(
				LoadAvatarPrefab(
					info.modelType,
					info.weaponCategory
				),
				Vector3.zero,
				Quaternion.identity
				) as PlayerCharacterOnMission;
	
			playerCharacter.transform.parent				= transform.parent;
		})
		);
		}));
			
		// playerCharacter is assigned only in the innermost callback, after the avatar and its
		// animator are ready.
		while (playerCharacter == null) {
			yield return 0;
		}

		if (controller != null)
		{
			Destroy(controller.gameObject);
		}
		if (playerCharacter != null)
		{
			Destroy(playerCharacter.gameObject);
		}

		yield return true;
	}

	/// <summary>
	/// Sets the go-sign flag on each friend that exists.
	/// </summary>
	internal void NotifyGoSignToFriends() {
		if (IsExistFriendA())
		{
			friendA.IsDetectedGoSign = true;
		}
		if (IsExistFriendB())
		{
			friendB.IsDetectedGoSign = true;
		}
	}

	/// <summary>
	/// フレンドアバターのポストロード開始
	/// </summary>
	internal void PostLoadFriends() {
		var saveData = SaveDataManager.Data;
		// Only raises the start flag; Update performs the loads. Nothing happens when
		// enablePostLoadFriendAvatar is off.
		if (saveData.enablePostLoadFriendAvatar) {
			isStartedPostLoad = true;
		}
	}

	/// <summary>
	/// 非同期フレンドアバターロード＆セットアップ
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity" )]
	private IEnumerator LoadFriendAvatarAndSetup(PlayerCharacterOnMission loadTargetChara, MissionGuestData friend) {
		// Returns straight after starting the avatar creation, and the real work happens in
		// callbacks. The avatar is created inactive under the existing character and activated
		// once its animator is ready. The character is then re-initialised, its skinned meshes set
		// up and faded in, and isPostLoading is cleared so Update can start the next friend.
		float startTime = Time.realtimeSinceStartup;
		Debug.Log("## LD:" + loadTargetChara.name + " PostLoad Started");
		AvatarInformation friendInfo = new AvatarInformation();
		friendInfo = friend.userProfileData.avatarInformation;

		AvatarController controller = null;
		AvatarController.Create(friendInfo, ((AvatarController ctl) => {
			controller = ctl;
			controller.transform.position = Vector3.zero;
			controller.transform.parent = loadTargetChara.transform;
			controller.transform.localPosition = Vector3.zero;
			controller.transform.localRotation = Quaternion.identity;
			controller.gameObject.SetActive(false);
			Debug.Log("## LD:" + loadTargetChara.name + " Avatar Created");

			StartCoroutine(controller.SetController(AvatarControllerType.Mission, (RuntimeAnimatorController rac) => {
				controller.gameObject.SetActive(true);
				loadTargetChara.SetAvatarController(controller);
				loadTargetChara.InitializeCharacter();
				loadTargetChara.SetupSkinnedMeshRenderer();
				loadTargetChara.StartFadeIn(FRIEND_FADEOUT_TIME);
				isPostLoading = false;
				Debug.Log("## LD:" + loadTargetChara.name + " PostLoad Completed. Time=" + (Time.realtimeSinceStartup - startTime));
			}));
		}));
		yield break;
	}

	/// <summary>
	/// Builds a Resources path from the model and weapon. For example, Girl with MagicalGun loads
	/// "Mission/System/Avatar/Female/Female Magic Gun". An unknown model keeps Male and an unknown
	/// weapon adds no suffix. When the path finds nothing, the Male Sword prefab is loaded instead.
	/// </summary>
	internal PlayerCharacterOnMission LoadAvatarPrefab(AvatarModelType maleOrFemale, WeaponCategory weponID) {
		string desitName								= "Male";
		string weitName									= "";
		if (maleOrFemale == AvatarModelType.Boy) {
			desitName									= "Male";
		}
		else if (maleOrFemale == AvatarModelType.Girl) {
			desitName									= "Female";
		}
		switch (weponID) {
		case WeaponCategory.Sword:
			weitName									= " Sword";
			break;
		case WeaponCategory.Spear:
			weitName									= " Spear";
			break;
		case WeaponCategory.MagicalGun:
			weitName									= " Magic Gun";
			break;
		}
		PlayerCharacterOnMission loaded =
		(PlayerCharacterOnMission)Resources.Load(
		                   "Mission/System/Avatar/" + desitName + "/" + desitName + weitName, typeof(PlayerCharacterOnMission)
 		);
		if (loaded == null)
		{
			loaded = (PlayerCharacterOnMission)Resources.Load(
			                   "Mission/System/Avatar/Male/Male Sword", typeof(PlayerCharacterOnMission)
				);
		}

		return loaded;
	}

	/// <summary>
	/// Does nothing outside the opening battle. Each message creates a navigation content in the
	/// first free slot of naviContentArray, registers it with ContentManager and starts its
	/// show-and-hide coroutine. When both slots are busy, the message is dropped.
	/// </summary>
	internal void NaviMessage(string dialogue, float hideTime)
	{
		if (!openingBattle)
		{
			return;
		}
		for (var i = 0; i < naviContentArray.Length; i++)
		{
			if (naviContentArray[i] == null)
			{
				naviContentArray[i]										= NGUITools.AddChild(gameObject, naviContentPrefab.gameObject).GetComponent<NavigationMenuAdditionalContent>();
				naviContentArray[i].contentAllSetter.Setup(false);
				ContentManager.AddContent(naviContentArray[i].gameObject);
				naviContentArray[i].LocalVisible						= true;
				naviContentArray[i].LocalControl						= false;
				naviContentArray[i].menu.text							= dialogue;
				StartCoroutine(NaviMessageShow(naviContentArray[i], hideTime));
				break;
			}
		}
	}

	/// <summary>
	/// Waits for the menu to initialise, fades it in, and schedules the auto-hide from the fade-in
	/// completion callback.
	/// </summary>
	private IEnumerator NaviMessageShow(NavigationMenuAdditionalContent naviContent, float hideTime)
	{
		while (!naviContent.menu.isInit)
		{
			yield return 0;
		}

		naviContent.menu.StartFade(true, NavigationMenu.Voice.None, () => {
			StartCoroutine(NaviMessageAutoHide(naviContent, hideTime));
		});

		yield return true;
	}

	/// <summary>
	/// After wait seconds the message fades out. It is unregistered and destroyed only if the menu
	/// no longer reports isFadeIn when the fade callback fires.
	/// </summary>
	private IEnumerator NaviMessageAutoHide(NavigationMenuAdditionalContent naviContent, float wait)
	{
		yield return new WaitForSeconds(wait);
		naviContent.menu.StartFade(false, NavigationMenu.Voice.None, () => {
			if (!naviContent.menu.isFadeIn)
			{
				ContentManager.RemoveContent(naviContent.gameObject);
				Destroy(naviContent.gameObject);
				naviContent												= null;
			}
		});

		yield return true;
	}

	#region Show Start and Complete Messages

	/// <summary>
	/// Initialises every CombatUISetter in the scene, then creates one name plate under uiParent
	/// for the player and one for each friend that exists.
	/// </summary>
	internal void ShowPlayersName() {
		foreach (CombatUISetter setter in FindObjectsOfType<CombatUISetter>()) {
			setter.InitiateChildrenUIs();
		}
		var newObject = Utility.Instantiate(uiParent.gameObject, playerInfoOnHeadSource);
		newPlayerName = newObject.GetComponent<ShowPlayerNameInBattle>();
		newPlayerName.transform.localScale = Vector3.one;
		newPlayerName.SetupPlayer(thePlayer, true);

		if (IsExistFriendA())
		{
			var newFriendObject = Utility.Instantiate(uiParent.gameObject, playerInfoOnHeadSource);
			newFriendAName = newFriendObject.GetComponent<ShowPlayerNameInBattle>();
			newFriendAName.transform.localScale = Vector3.one;
			newFriendAName.SetupPlayer(friendA, false);
		}

		if (IsExistFriendB())
		{
			var newFriendObject = Utility.Instantiate(uiParent.gameObject, playerInfoOnHeadSource);
			newFriendBName = newFriendObject.GetComponent<ShowPlayerNameInBattle>();
			newFriendBName.transform.localScale = Vector3.one;
			newFriendBName.SetupPlayer(friendB, false);
		}
	}

	/// <summary>
	/// Maps a world point below the scene through the main camera's viewport into GUI camera space.
	/// The message is then parented under uiParent and its local position reset to (0, 50, 0), so
	/// the final placement comes from that offset; the mapped point is also passed to the raid
	/// team-number display.
	/// </summary>
	internal void ShowStartMessage() {
		Vector3 pos											= new Vector3(0, -600, 0);
		pos													= mainCamera.WorldToViewportPoint(pos);
		pos													= guiCamera.ViewportToWorldPoint(pos);
		pos.z												= 0;
		GameObject mesObj									= Object.Instantiate(
			missionStartMessagePrefab,
			pos,
			Quaternion.identity
			) as GameObject;
		mesObj.transform.parent								= uiParent;
		mesObj.transform.localScale							= new Vector3(1, 1, 1);
		mesObj.transform.localPosition						= new Vector3(0, 50, 0);

		if (raidMission)
		{
			RaidStartTeamNumberDisp(pos);
		}

		SoundUtility.PlaySE("COMBAT_BATTLE_START");
	}

	/// <summary>
	/// Uses the same placement and start sound as ShowStartMessage, but with the wave-start prefab.
	/// </summary>
	internal void ShowWaveStartMessage() {
		Vector3 pos											= new Vector3(0, -600, 0);
		pos													= mainCamera.WorldToViewportPoint(pos);
		pos													= guiCamera.ViewportToWorldPoint(pos);
		pos.z												= 0;
		GameObject mesObj									= Object.Instantiate(
			missionWaveStartMessagePrefab,
			pos,
			Quaternion.identity
			) as GameObject;
		mesObj.transform.parent								= uiParent;
		mesObj.transform.localScale							= new Vector3(1, 1, 1);
		mesObj.transform.localPosition						= new Vector3(0, 50, 0);

		if (raidMission)
		{
			RaidStartTeamNumberDisp(pos);
		}

		SoundUtility.PlaySE("COMBAT_BATTLE_START");
	}
	
	internal void ShowCompleteMessage() {
		// Skipped entirely in the opening raid battle. Otherwise it also shows the raid team
		// number in raids and switches to the result BGM without looping.
		if (!openingRaidBattle) {
			Vector3 pos											= new Vector3(0, -600, 0);
			pos													= mainCamera.WorldToViewportPoint(pos);
			pos													= guiCamera.ViewportToWorldPoint(pos);
			pos.z												= 0;
			GameObject mesObj									= Object.Instantiate(
				missionEndMessagePrefab,
				pos,
				Quaternion.identity
				) as GameObject;
			mesObj.transform.parent								= uiParent;
			mesObj.transform.localScale							= new Vector3(1, 1, 1);
			mesObj.transform.localPosition						= new Vector3(0, 50, 0);
	
			if (raidMission)
			{
				RaidEndTeamNumberDisp(pos);
			}

			SoundUtility.PlayBGM("BATTLE_RESULT", false);
			SoundUtility.PlaySE("COMBAT_BATTLE_END");
		}
	}

	/// <summary>
	/// Same placement as the other messages, with the boss-appearance sound and, in raids, the
	/// start-style team number.
	/// </summary>
	internal void ShowBossEncounterMessage() {


		Vector3 pos											= new Vector3(0, -600, 0);
		pos													= mainCamera.WorldToViewportPoint(pos);
		pos													= guiCamera.ViewportToWorldPoint(pos);
		pos.z												= 0;
		GameObject mesObj									= Object.Instantiate(
			bossEncounterMessagePrefab,
			pos,
			Quaternion.identity
			) as GameObject;
		mesObj.transform.parent								= uiParent;
		mesObj.transform.localScale							= new Vector3(1, 1, 1);
		mesObj.transform.localPosition						= new Vector3(0, 50, 0);
		
		if (raidMission)
		{
			RaidStartTeamNumberDisp(pos);
		}

		SoundUtility.PlaySE("COMBAT_BOSS_APPEAR");
	}

	/// <summary>
	/// Unlike the other messages it plays no sound, and in raids it uses the end-style team number.
	/// </summary>
	internal void ShowWaveVictoryMessage() {
		Vector3 pos											= new Vector3(0, -600, 0);
		pos													= mainCamera.WorldToViewportPoint(pos);
		pos													= guiCamera.ViewportToWorldPoint(pos);
		pos.z												= 0;
		GameObject mesObj									= Object.Instantiate(
			waveVictoryMessagePrefab,
			pos,
			Quaternion.identity
			) as GameObject;
		mesObj.transform.parent								= uiParent;
		mesObj.transform.localScale							= new Vector3(1, 1, 1);
		mesObj.transform.localPosition						= new Vector3(0, 50, 0);

		if (raidMission)
		{
			RaidEndTeamNumberDisp(pos);
		}
	}

	#endregion

	/// <summary>
	/// Uses the objectives already placed in DebugMissionData for missionID instead of
	/// instantiating new ones. When missionID is 0 or less and the scene is Main or the raid
	/// prototype, each level's map id and leader id are overridden with fixed values before
	/// SetupDebugData runs.
	/// </summary>
	internal IEnumerator DebugObjectiveLoad(DebugMissionData debugData) {
		yield return new WaitForSeconds(0.1f);
		var thisLevels										= debugData.debugMission[missionID].levels;
		var L												= thisLevels.Length;

		missionLevels										= L;		
		objectives											= new MissionObjective[L];
		enemyNumbers										= new int[L];

		for (var i = 0; L > i; ++i) {
			objectives[i]									= thisLevels[i];

			if (missionID > 0) {
				// no adjust.
			}
			else if (Application.loadedLevelName == "Main" || Application.loadedLevelName == "RaidMission_Prototype") {
				objectives[i].mapId							= 20024;
				objectives[i].enemyLeaderId					= 30002;
			}
			objectives[i].SetupDebugData();
			enemyNumbers[i]									= thisLevels[i].otherEnemyDatas.Length + 1;
		}

		yield return true;
	}

	/// <summary>
	/// Points the child behaviour-tree mind at mindFilename and re-initialises it with the child
	/// RAIN agent. Unlike the loaders, it neither toggles the root agent nor sets resetBehavior.
	/// </summary>
	internal void SetMindFile(PlayerCharacterOnMission targetMind, string mindFilename)
	{
		var rainAgent = targetMind.GetComponentInChildren<RAIN.Core.RAINAgent>();
		targetMind.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().behaviorTreeFilename = mindFilename;
		targetMind.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().Init(rainAgent.Agent);
	}

	internal void TouchScreen()
	{
		++resultIndex;
	}

	/// <summary>
	/// Returns true when the player is dead.
	/// </summary>
	internal bool CheckPlayersLife()
	{
		if (thePlayer.IsDead())
		{
			return true;
		}
		return false;
	}

	internal IEnumerator MissionFailedApi()
	{
		missionFailedApiEnd								= false;
		missionFailedApiEnd								= true;

		yield break;
	}

	#region Game Over

	/// <summary>
	/// Sets the dead play state, and re-enables the RAIN agent on this object when no code-side AI
	/// replaced it. It then pauses everything, counts a continue and opens the game-over content.
	/// </summary>
	internal void StartGameOver() {
		nowState = playState.dead;
		if (aiController == null)
		{
			gameObject.GetComponent<RAIN.Core.RAINAgent>().enabled = true;
		}
		Pause(true);
		++continueCount;
		ShowGameOver();
	}

	/// <summary>
	/// Reverses ShowGameOver and the pause applied by StartGameOver.
	/// </summary>
	internal void EndGameOver() {
		HideGameOver();
		Pause(false);
	}

	internal void ShowGameOver()
	{
		StartCoroutine(CreateGameOverContent(false));
	}

	internal void HideGameOver()
	{
		DestroyGameOverContent();
	}

	/// <summary>
	/// Opens the crystal shop over the battle, with a raid or mission purchase path. On success,
	/// the delivery callback re-creates the game-over content in shop-return mode, forces dead
	/// characters into their die-loop animation and asks Update to fade in with time frozen. The
	/// push callback restores the audio listener, the fade, navigation and a time scale of 1.
	/// </summary>
	internal void ShowGameOverShopContent()
	{
		PurchasePathType path = PurchasePathType.MissionGameOver;
		if (raidMission)
		{
			path = PurchasePathType.RaidMissionGameOver;
		}

		var data = new ShopContentDelivery(
			ShopContent.SubScene.ShopCrystal,
			path,
			false,
			RightMenu.BackType.Prev,
			ContentManager.NowContent,
			(success) => {
				if (success)
				{
					SoundUtility.PushAudioListener3D(mainCamera.gameObject);
					StartCoroutine(CreateGameOverContent(true));
					if (thePlayer.IsDead())
					{
						thePlayer.PlayDieLoopAnimationForce();
					}
					if ((friendA != null) && friendA.IsDead())
					{
						friendA.PlayDieLoopAnimationForce();
					}
					if ((friendB != null) && friendB.IsDead())
					{
						friendB.PlayDieLoopAnimationForce();
					}
					if (raidMission)
					{
						// For two specific raid origin ids, the first living enemy is forced into
						// its fly-loop animation.
						if (RaidMissionController.Instance.raid_data.origin_id == 20 || RaidMissionController.Instance.raid_data.origin_id == 23)
						{
							var list = MissionEnemyManager.Instance.GetAllEnemiesAlive();
							if (list != null)
							{
								list[0].PlayFlyLoopAnimationForce();
							}
						}
					}
					isForceUpdateReturnShopContent = true;
				}
			}
		);

		ContentManager.ReqPushContentFromClass(
			typeof(ShopContent),
			data,
			(success) => {
				if (success)
				{
					SoundUtility.PopAudioListener();
					screen.FadeIn();
					NavigationManager.instance.Clear();
					Time.timeScale = 1f;
				}
			}
		);
	}

	#endregion

	/// <summary>
	/// Creates the content only when none exists, so repeated calls keep the first one. Mission
	/// runs and mission raids pass the transaction id, mission id and continue count. Plain raids
	/// pass the job ability used, if any, and an empty taken list.
	/// </summary>
	private IEnumerator CreateGameOverContent(bool isReturnFromShop)
	{
		if (gameOverContent == null)
		{
			gameOverContent									= MissionGameOverAdditionalContent.Create(missionContent.gameObject);
			if (missionStartRecieveData != null)
			{
				if (!raidMission || IsMissionRaid())
				{
					gameOverContent.SetupMissionInfo(missionStartRecieveData.transactionId, missionStartRecieveData.missionId, continueCount);
				}
				else
				{
					var ability_ids								= new List<int>();
					var taken_job_ability_ids					= new List<string>();
					// A raid_use_job_ability of 0 means no job ability was used, and the id list
					// stays empty.
					if (RaidMissionController.Instance.raid_use_job_ability != 0) {
						ability_ids.Add(RaidMissionController.Instance.raid_use_job_ability);
					}
					gameOverContent.SetupRaidMissionInfo(missionStartRecieveData.transactionId, ability_ids, taken_job_ability_ids, continueCount);
				}
			}
			if (isReturnFromShop)
			{
				gameOverContent.SetupReturnFromShop();
			}

			ContentManager.AddContent(gameOverContent.gameObject);
		}

		yield return true;
	}

	/// <summary>
	/// Does nothing when no content exists. Otherwise it unregisters, destroys and forgets the
	/// content, so the next CreateGameOverContent builds a new one.
	/// </summary>
	private void DestroyGameOverContent()
	{
		if (gameOverContent != null)
		{
			ContentManager.RemoveContent(gameOverContent.gameObject);
			Destroy(gameOverContent.gameObject);
			gameOverContent									= null;
		}
	}

	/// <summary>
	/// The current wave is the first objective whose GameObject is active; wave changes deactivate
	/// the old objective and activate the new one. Returns null when no objective is active.
	/// </summary>
	internal MissionObjective GetCurrentObjective() {
		for (var i = 0; i < objectives.Length; ++i) {
			if (objectives[i].gameObject.activeSelf) {
				return objectives[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Loads map 0, then the enemy prefabs: the raid variant in the raid prototype scene and in
	/// real raids, the normal one otherwise. It then activates and initiates objectives[0], waits
	/// for the level data, adds the camera scene effect and preloads the enemy ability effects.
	/// </summary>
	internal IEnumerator LoadFirstObjective() {
		DebugBattleLoading.StartTimeWatch(DebugBattleLoading.TimeWatchType.FirstWave);
		DebugBattleLoading.StartTimeWatch(DebugBattleLoading.TimeWatchType.Objective_Map);

		yield return StartCoroutine(LoadLevelMap(0));

		debugWatch.checkTime("_______LoadLevelMap E");

		DebugBattleLoading.EndTimeWatch(DebugBattleLoading.TimeWatchType.Objective_Map);
		DebugBattleLoading.StartTimeWatch(DebugBattleLoading.TimeWatchType.Objective_EnemyPrefab);

		if (Application.loadedLevelName == "RaidMission_Prototype") {
			yield return StartCoroutine(objectives[0].LoadRaidEnemyPrefab());
		}
		else if (raidMission == false || missionStartRecieveData == null)
		{
			yield return StartCoroutine(objectives[0].LoadEnemiesPrefab());
		}
		else
		{
			yield return StartCoroutine(objectives[0].LoadRaidEnemyPrefab());
		}

		debugWatch.checkTime("_______LoadEnemiesPrefab E");

		DebugBattleLoading.EndTimeWatch(DebugBattleLoading.TimeWatchType.Objective_EnemyPrefab);
		DebugBattleLoading.StartTimeWatch(DebugBattleLoading.TimeWatchType.Objective_InitiateWave);

		var objective										= objectives[0];
		objective.gameObject.SetActive(true);

		if (Application.loadedLevelName == "RaidMission_Prototype") {
			yield return StartCoroutine(objective.RaidInitiateThisLevel());
			// In the raid paths the first enemy instance is pushed forward by the raid parameter's
			// add_position_z.
			objective.enemyInstances[0].transform.position += Vector3.forward * RaidMissionController.Instance.raid_enemy_paramerter_data.add_position_z;
		}
		else if (raidMission == false || missionStartRecieveData == null) {
			yield return StartCoroutine(objective.InitiateThisLevel(0));
		}
		else {
			yield return StartCoroutine(objective.RaidInitiateThisLevel());
			objective.enemyInstances[0].transform.position += Vector3.forward * RaidMissionController.Instance.raid_enemy_paramerter_data.add_position_z;
		}

		debugWatch.checkTime("_______RaidInitiateThisLevel E");

		yield return StartCoroutine(CheckTheMapLoaded(objective));
		LoadSceneEffect(objective);

		debugWatch.checkTime("_______CheckTheMapLoaded E");

		DebugBattleLoading.EndTimeWatch(DebugBattleLoading.TimeWatchType.Objective_InitiateWave);
		DebugBattleLoading.StartTimeWatch(DebugBattleLoading.TimeWatchType.Objective_AbilityEffect);

		yield return StartCoroutine(LoadEnemyAbilityEffectPrefab(objective));

		debugWatch.checkTime("_______LoadEnemyAbilityEffectPrefab E");

		DebugBattleLoading.EndTimeWatch(DebugBattleLoading.TimeWatchType.Objective_AbilityEffect);
		DebugBattleLoading.EndTimeWatch(DebugBattleLoading.TimeWatchType.FirstWave);

		yield return true;
	}

	/// <summary>
	/// Clears the finished wave: navigation, dialogue, breaking sights, summoned NPCs, the time
	/// scale, camera effects, enemies, the scene effect, blood and drops. It then loads the map and
	/// enemies for objectives[missionProgress], swaps the active objective and initiates it.
	/// Finally it waits for the level data, re-adds the scene effect, preloads enemy effects,
	/// rebuilds the dialogue contents and, outside raids, starts the wave BGM.
	/// </summary>
	internal IEnumerator LoadNextObjective() {
		NavigationManager.instance.Clear();
		currentPlayNpcDialogueData = null;
		BreakingSightManager.Instance.HideAllBreakingSigths();

		for (int i = 0; i < summonedNpcList.Count; i++)
		{
			if (summonedNpcList [i] != null) {
				Destroy( summonedNpcList [i].gameObject );
			}
		}
		summonedNpcList.Clear();

		ChangeTimeScale(1f);

		MissionCamera.Instance.GrayscaleEffectOnOff(false);
		MissionCamera.Instance.MotionBlurOnOff(false);

		// objectives[missionProgress - 1] is the wave just finished. It stays active until the
		// next wave's map and enemy prefabs have loaded.
		var objective										= objectives[missionProgress - 1];
		foreach (var enemy in objective.enemyInstances) {
			Destroy(enemy);
			// In the opening battle the enemies disappear 0.25 seconds apart; elsewhere they are
			// all destroyed in the same frame.
			if (openingBattle)
				yield return new WaitForSeconds(0.25f);
		}
		if (sceneEffect != null) {
			Destroy( sceneEffect );
		}
		DestroyEffect();
		yield return StartCoroutine(LoadLevelMap(missionProgress));
		yield return StartCoroutine(objectives[missionProgress].LoadEnemiesPrefab());
		objective.gameObject.SetActive(false);
		objective											= objectives[missionProgress];
		objective.gameObject.SetActive(true);



		// The opening battle passes the wave index to InitiateThisLevel; other missions always
		// pass 0.
		if (!openingBattle) {
			yield return StartCoroutine(objectives[missionProgress].InitiateThisLevel(0));
		} else {
			yield return StartCoroutine(objectives[missionProgress].InitiateThisLevel(missionProgress));
		}
		yield return StartCoroutine(CheckTheMapLoaded(objective));
		yield return StartCoroutine(CheckEveryLevelDatasSet(objective));
		LoadSceneEffect(objective);
		yield return StartCoroutine(LoadEnemyAbilityEffectPrefab(objective));
		yield return StartCoroutine(LoadNpcDialogContent(objective));
		if (!raidMission)
		{
			objective.PlayBgm();
		}
		yield return true;
	}

	/// <summary>
	/// Each wave loads its own map, except in the opening battle, where only map 0 is loaded and
	/// later waves reparent the existing map object under the new objective.
	/// </summary>
	internal IEnumerator LoadLevelMap(int levelNum) {
		if (levelNum == 0 || !openingBattle) {
			yield return StartCoroutine(objectives[levelNum].LoadMap());
		}
		else {
			MapManager.instance.mapObject.transform.parent = objectives[levelNum].transform;
		}
		yield return true;
	}

	/// <summary>
	/// Does nothing when the objective's camera effect path loads nothing. Otherwise it attaches
	/// the effect to the mission camera at a fixed local offset and rotation.
	/// </summary>
	internal void LoadSceneEffect(MissionObjective obj) {
		GameObject loaded									= UnityEngine.Resources.Load(obj.cameraEffectPath) as GameObject;
		if (loaded != null) {
			sceneEffect										= Object.Instantiate(loaded, Vector3.zero, Quaternion.identity) as GameObject;
			sceneEffect.transform.parent					= missionCamera.transform;
			sceneEffect.transform.localPosition				= new Vector3(0f, -5f, 10f);
			sceneEffect.transform.localRotation				= Quaternion.Euler(new Vector3(270f, 0f, 0f));
		}
	}

	/// <summary>
	/// PreRelease before the loads and Release after them bracket the enemy-level effect reload. In
	/// between, the effect of every non-null ability of the leader and of each other enemy is
	/// loaded one at a time, and each load is waited on through its completion callback.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1804:RemoveUnusedLocals" )]
	internal IEnumerator LoadEnemyAbilityEffectPrefab(MissionObjective obj) {
		debugWatch.checkTime("_______LoadEnemyAbilityEffectPrefab S");

		abilityEffectPrefabManager.PreRelease(AbilityEffectPrefabManager.LOAD_LEVEL.ENEMY);

		if (obj.enemyLeaderData != null) {
			bool isEnd;
			foreach (var ability in obj.enemyLeaderData.enemyData.abilityData)
			{
				if (ability == null)
				{
					continue;
				}
				isEnd = false;
				// isEnd is reset before each load and set by that load's callback, which makes the
				// loads run strictly one after another.
				StartCoroutine(abilityEffectPrefabManager.LoadAbilityPrefab(ability, AbilityEffectPrefabManager.LOAD_LEVEL.ENEMY, () => { isEnd = true; }));
				while (!isEnd)
				{
					yield return null;
				}
			}
		}

		if (obj.otherEnemyDatas != null) {
			bool isEnd;
			foreach (var enemy in obj.otherEnemyDatas) {
				foreach (var ability in enemy.enemyData.abilityData)
				{
					if (ability == null)
					{
						continue;
					}
					isEnd = false;
					StartCoroutine(abilityEffectPrefabManager.LoadAbilityPrefab(ability, AbilityEffectPrefabManager.LOAD_LEVEL.ENEMY, () => { isEnd = true; }));
					while (!isEnd)
					{
						yield return null;
					}
				}
			}
		}

		debugWatch.checkTime("_______LoadEnemyAbilityEffectPrefab System S");

		abilityEffectPrefabManager.Release();

		debugWatch.checkTime("_______LoadEnemyAbilityEffectPrefab E");
	}
	
	/// <summary>
	/// Loads effect prefabs one at a time for the player's chained and auto abilities, then for
	/// each friend that exists, then a fixed set for raids and a fixed common set. A friend's
	/// chained loads are capped by two game constants when GRAPHICS_LOW_TRUE is 2, or 1 in a raid;
	/// otherwise both caps are 999.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1804:RemoveUnusedLocals" )]
	internal IEnumerator LoadPlayerAbilityEffectPrefab() {
		debugWatch.checkTime("_______LoadPlayerAbilityEffectPrefab S");

		var saveData = SaveDataManager.Data;

		{
			bool isEnd;
			foreach (var abilityChain in thePlayer.ability.abilitySlots) {
				foreach (var ability in abilityChain.slot) {
					isEnd = false;
					StartCoroutine(abilityEffectPrefabManager.LoadPlayerAbilityPrefab(ability.abilityID, ability.LEVEL, false, () => { isEnd = true; }));
					while (!isEnd)
					{
						yield return null;
					}
				}
			}
		}

		{
			bool isEnd;
			foreach (var ability in thePlayer.ability.autoAbilitySlot) {
				isEnd = false;
				StartCoroutine(abilityEffectPrefabManager.LoadPlayerAbilityPrefab(ability.abilityID, ability.LEVEL, false, () => { isEnd = true; }));
				while (!isEnd)
				{
					yield return null;
				}
			}
		}

		int max_chain =  999;
		int max_slot =  999;
		var low_true = GameConstantDatabase.Get("GRAPHICS_LOW_TRUE").IntValue;
		if(( low_true == 1 && raidMission ) || low_true == 2)
		{
			max_chain =  GameConstantDatabase.Get("GRAPHICS_LOW_NPC_ABILITY_CHAIN").IntValue;
			max_slot =  GameConstantDatabase.Get("GRAPHICS_LOW_NPC_ABILITY_SLOT").IntValue;
		}

		if (IsExistFriendA())
		{
		{
			int chain_count = 0;
			int slot_count = 0;
			bool isEnd;
			foreach (var abilityChain in friendA.ability.abilitySlots) {
				// slot_count caps how many chains load: with max_slot 2, chains 0 and 1 load and
				// the rest are skipped. chain_count caps abilities within one chain and is reset
				// after each chain.
				if( slot_count++ >= max_slot){
					continue;
				}
				foreach (var ability in abilityChain.slot) {
					if( chain_count++ >= max_chain){
						continue;
					}
					isEnd = false;
					StartCoroutine(abilityEffectPrefabManager.LoadPlayerAbilityPrefab(ability.abilityID, ability.LEVEL, true, () => { isEnd = true; }));
					while (!isEnd)
					{
						yield return null;
					}
				}
				chain_count = 0;
			}
		}

		{
			bool isEnd;
			// A friend's auto abilities load without either cap.
			foreach (var ability in friendA.ability.autoAbilitySlot) {
				isEnd = false;
				StartCoroutine(abilityEffectPrefabManager.LoadPlayerAbilityPrefab(ability.abilityID, ability.LEVEL, false, () => { isEnd = true; }));
				while (!isEnd)
				{
					yield return null;
				}
			}
		}
		}

		if (IsExistFriendB())
		{
		{
			int chain_count = 0;
			int slot_count = 0;
			bool isEnd;
			foreach (var abilityChain in friendB.ability.abilitySlots) {
				if( slot_count++ >= max_slot){
					continue;
				}
				foreach (var ability in abilityChain.slot) {
					if( chain_count++ >= max_chain){
						continue;
					}
					isEnd = false;
					StartCoroutine(abilityEffectPrefabManager.LoadPlayerAbilityPrefab(ability.abilityID, ability.LEVEL, true, () => { isEnd = true; }));
					while (!isEnd)
					{
						yield return null;
					}
				}
				chain_count = 0;
			}
		}

		{
			bool isEnd;
			foreach (var ability in friendB.ability.autoAbilitySlot) {
				isEnd = false;
				StartCoroutine(abilityEffectPrefabManager.LoadPlayerAbilityPrefab(ability.abilityID, ability.LEVEL, false, () => { isEnd = true; }));
				while (!isEnd)
				{
					yield return null;
				}
			}
		}
		}

		debugWatch.checkTime("_______LoadPlayerAbilityEffectPrefab System");

		if (raidMission)
		{
			// Outside Medium quality, raids also preload five fixed ability effects by id.
			if (saveData.graphicsQuality != GraphicsQuality.Medium)
			{
				bool isEnd = false;
				StartCoroutine(abilityEffectPrefabManager.LoadAbilityPrefab(AbilityDatabase.Get(60001), AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER, () => { isEnd = true; }));
				while (!isEnd)
				{
					yield return null;
				}
				isEnd = false;
				StartCoroutine(abilityEffectPrefabManager.LoadAbilityPrefab(AbilityDatabase.Get(60002), AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER, () => { isEnd = true; }));
				while (!isEnd)
				{
					yield return null;
				}
				isEnd = false;
				StartCoroutine(abilityEffectPrefabManager.LoadAbilityPrefab(AbilityDatabase.Get(60003), AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER, () => { isEnd = true; }));
				while (!isEnd)
				{
					yield return null;
				}
				isEnd = false;
				StartCoroutine(abilityEffectPrefabManager.LoadAbilityPrefab(AbilityDatabase.Get(60004), AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER, () => { isEnd = true; }));
				while (!isEnd)
				{
					yield return null;
				}
				isEnd = false;
				StartCoroutine(abilityEffectPrefabManager.LoadAbilityPrefab(AbilityDatabase.Get(60005), AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER, () => { isEnd = true; }));
				while (!isEnd)
				{
					yield return null;
				}
			}
			// In the opening raid battle a scene object found by name is moved under
			// RaidMissionController's parent; that object must exist in the scene.
			if (openingRaidBattle) {
				GameObject but = GameObject.Find("アルテマ");
				but.transform.parent = RaidMissionController.Instance.transform.parent;
			}
		}

		{
			// Six fixed ability effects are preloaded for every mission type.
			bool isEnd = false;
			StartCoroutine(abilityEffectPrefabManager.LoadAbilityPrefab(AbilityDatabase.Get(50101), AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER, () => { isEnd = true; }));
			while (!isEnd)
			{
				yield return null;
			}
			isEnd = false;
			StartCoroutine(abilityEffectPrefabManager.LoadAbilityPrefab(AbilityDatabase.Get(50102), AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER, () => { isEnd = true; }));
			while (!isEnd)
			{
				yield return null;
			}
			isEnd = false;
			StartCoroutine(abilityEffectPrefabManager.LoadAbilityPrefab(AbilityDatabase.Get(50103), AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER, () => { isEnd = true; }));
			while (!isEnd)
			{
				yield return null;
			}
			isEnd = false;
			StartCoroutine(abilityEffectPrefabManager.LoadAbilityPrefab(AbilityDatabase.Get(50104), AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER, () => { isEnd = true; }));
			while (!isEnd)
			{
				yield return null;
			}
			isEnd = false;
			StartCoroutine(abilityEffectPrefabManager.LoadAbilityPrefab(AbilityDatabase.Get(50105), AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER, () => { isEnd = true; }));
			while (!isEnd)
			{
				yield return null;
			}
			isEnd = false;
			StartCoroutine(abilityEffectPrefabManager.LoadAbilityPrefab(AbilityDatabase.Get(50106), AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER, () => { isEnd = true; }));
			while (!isEnd)
			{
				yield return null;
			}
		}

		debugWatch.checkTime("_______LoadPlayerAbilityEffectPrefab E");
	}

	/// <summary>
	/// Builds hidden left and right NPC navigation contents for the coming dialogue: two per side
	/// for each timing type that has enabled dialogue data, taken from this objective's wave or
	/// from the raid enemy's data. The opening raid gets six left contents instead. For example, a
	/// wave with dialogue for three timing types gets six left and six right contents. Any old
	/// contents are destroyed first.
	/// </summary>
	internal IEnumerator LoadNpcDialogContent(MissionObjective objective)
	{
		int leftDialogCount = 0;
		int rightDialogCount = 0;

		if (!raidMission)
		{
			for (int i = 0; i < waveDataList.Count; i++)
			{

				var waveData = waveDataList[i];
				// Only waves whose objective is the one passed in are counted, matched by
				// reference.
				if (waveData.missionDialogueData != null && waveData.missionObjective == objective)
				{
					for (int j = 0; j < (int)BattleNpcDialogueHappenTimingType.LimitValue; ++j)
					{
						var dataList = waveData.missionDialogueData.GetEnableDialogueDataList((BattleNpcDialogueHappenTimingType)j);
						if (dataList != null && dataList.Count > 0)
						{
							leftDialogCount += 2;
							rightDialogCount += 2;
						}
					}
				}
			}
		}
		else if (openingRaidBattle)
		{
			leftDialogCount = 6;
		}
		else
		{
			int raidEnemyDataId = GlobalDefinition.INVALID_ID;
			if (RaidMissionController.Instance != null)
			{
				raidEnemyDataId = RaidMissionController.Instance.raid_enemy_data.id;
			}
			// Without RaidMissionController or with an INVALID_ID enemy, the counts stay 0 and no
			// contents are built.
			if (raidEnemyDataId != GlobalDefinition.INVALID_ID)
			{
				var raidEnemyData = RaidEnemyDatabase.Get(raidEnemyDataId);
				for (int j = 0; j < (int)BattleNpcDialogueHappenTimingType.LimitValue; ++j)
				{
					var dataList = raidEnemyData.GetEnableDialogueDataList((BattleNpcDialogueHappenTimingType)j);
					if (dataList != null && dataList.Count > 0)
					{
						leftDialogCount += 2;
						rightDialogCount += 2;
					}
				}
			}
		}

		// 左会話コンテンツ生成
		foreach (var dialogContent in npcLeftDialogContentList)
		{
			if (dialogContent != null)
			{
				Destroy(dialogContent.gameObject);
			}
		}
		npcLeftDialogContentList.Clear();
		for (int i = 0; i < leftDialogCount; i ++)
		{
			var naviContent = NavigationManager.CreateNaviContent(NavigationID.Battle_Npc_L);
			naviContent.gameObject.SetActive(false);
			npcLeftDialogContentList.Add(naviContent);
		}

		// 右会話コンテンツ生成
		foreach (var dialogContent in npcRightDialogContentList)
		{
			if (dialogContent != null)
			{
				Destroy(dialogContent.gameObject);
			}
		}
		npcRightDialogContentList.Clear();
		for (int i = 0; i < rightDialogCount; i ++)
		{
			var naviContent = NavigationManager.CreateNaviContent(NavigationID.Battle_Npc_R);
			naviContent.gameObject.SetActive(false);
			npcRightDialogContentList.Add(naviContent);
		}
		yield return true;
	}

	/// <summary>
	/// Yields until the objective reports its level data as loaded.
	/// </summary>
	private IEnumerator CheckTheMapLoaded(MissionObjective objective) {
		while (!objective.IsLevelDataLoaded()) {
			yield return null;
		}
		yield return true;
	}
	
	/// <summary>
	/// Yields until the objective's everythingIsLoaded flag is set.
	/// </summary>
	private IEnumerator CheckEveryLevelDatasSet(MissionObjective obj) {
		while (!obj.everythingIsLoaded) {
			yield return null;
		}
		yield return true;
	}

	/// <summary>
	/// Loads the next wave, then resets the party onto it. The camera follows the player; the
	/// player stands at the objective's playerInitPoint, or at the objective's origin when it has
	/// none; friends stand 3 units to each side with their go-sign cleared; AI is re-enabled and
	/// the camera reset. Outside the opening battle it also unpauses and brackets the load with the
	/// busy counter.
	/// </summary>
	internal IEnumerator GoToNextObjective() {
		if (!openingBattle) {
			ContentManager.AddEasyBusy();
			Pause(false);
		}
		everythingsLoaded								= false;
		clearBattle										= false;
		SoundUtility.SEClearCache();
		SoundUtility.VoiceClearCache();
		yield return StartCoroutine(LoadNextObjective());
		missionCamera.target							= thePlayer.gameObject.transform;
		Vector3 basePos									= objectives[missionProgress].gameObject.transform.position;
		if (objectives[missionProgress].playerInitPoint != null) {
			basePos				 						= objectives[missionProgress].playerInitPoint.position;
		}
		thePlayer.gameObject.transform.position 		= basePos;
		thePlayer.gameObject.transform.localRotation	= Quaternion.identity;
		thePlayer.SetAIEnabled(true);
		if (IsExistFriendA())
		{
			friendA.IsDetectedGoSign 					= false;
			friendA.gameObject.transform.position 		= basePos + new Vector3(-3f, 0f, 0f);
			friendA.gameObject.transform.localRotation	= Quaternion.identity;
			friendA.SetAIEnabled(true);
		}
		if (IsExistFriendB())
		{
			friendB.IsDetectedGoSign 					= false;
			friendB.gameObject.transform.position 		= basePos + new Vector3(3f, 0f, 0f);
			friendB.gameObject.transform.localRotation	= Quaternion.identity;
			friendB.SetAIEnabled(true);
		}
		missionCamera.Reset();
		prepareTheNext									= false;
		everythingsLoaded								= true;
		isOpeningBattleNextWave 						= false;
		if (!openingBattle) {
			ContentManager.SubEasyBusy();
		}

		if (MissionTutorialManager.instance != null)
		{
			MissionTutorialManager.instance.NextWave();
		}
		yield return true;
	}

	/// <summary>
	/// Re-initialises the child behaviour-tree mind with the child RAIN agent, keeping its current
	/// tree file.
	/// </summary>
	internal void ResetCharacterBehaviors(GameObject character) {
		var rainAgent = character.GetComponentInChildren<RAIN.Core.RAINAgent>();
		character.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().Init(rainAgent.Agent);
	}
	
	/// <summary>
	/// Clears goSign, raises prepareTheNext, and returns each character that exists to idle with no
	/// target.
	/// </summary>
	internal void ResetPlayerCharactersStatus() {
		goSign											= false;
		prepareTheNext									= true;
		ResetStatus(thePlayer);
		if (IsExistFriendA()) {
			ResetStatus(friendA);
		}
		if (IsExistFriendB()) {
			ResetStatus(friendB);
		}
	}

	/// <summary>
	/// Resets the child sensor and raises resetBehavior so the behaviour restarts, then clears both
	/// targets.
	/// </summary>
	internal void ResetStatus(PlayerCharacterOnMission character) {
		character.gameObject.GetComponentInChildren<RAIN.Sensors.ExpandingBoxSensor>().Reset();
		character.resetBehavior							= true;
		character.SetState(PlayerCharacterOnMission.PlayerState.Idle);
		character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
		character.targetEnemy							= null;
		character.targetInSight							= null;
	}

	/// <summary>
	/// Spawns reinforcements into the wave being fought, objectives[missionProgress - 1].
	/// </summary>
	internal void Reinforce() {
		var thisLevel = objectives[missionProgress - 1];
		StartCoroutine(thisLevel.ReinforceSpawnEnemies());
	}
	
	/// <summary>
	/// Dead characters are revived. Living ones instead get their cooldowns, attributes and debuffs
	/// reset. Every character then receives the revival buff, the play state returns to normal and
	/// any ability chain ends. Friends are checked for null rather than through the existence
	/// flags.
	/// </summary>
	internal void PlayerRevive() {
		if (thePlayer.IsDead()) {
			thePlayer.Revive();
		}
		else {
			thePlayer.ability.ResetAllSlotCoolDown();
			thePlayer.attribute.Reset();
			thePlayer.DetachDebuff(BattleMultiDebuffType.DebuffAll);
		}
		AddRevivalEffect(thePlayer);
		if (friendA != null) {
			if (friendA.IsDead()) {
				friendA.Revive();
			}
			else {
				friendA.ability.ResetAllSlotCoolDown();
				friendA.attribute.Reset();
				friendA.DetachDebuff(BattleMultiDebuffType.DebuffAll);
			}
			AddRevivalEffect(friendA);
		}
		if (friendB != null) {
			if (friendB.IsDead()) {
				friendB.Revive();
			}
			else {
				friendB.ability.ResetAllSlotCoolDown();
				friendB.attribute.Reset();
				friendB.DetachDebuff(BattleMultiDebuffType.DebuffAll);
			}
			AddRevivalEffect(friendB);
		}

		nowState										= playState.normal;
		abilityManager.EndChain();

		// In raids, AI is also switched back on explicitly for each character.
		if (raidMission)
		{
			thePlayer.SetAIEnabled(true);
			if (friendA != null) {
				friendA.SetAIEnabled(true);
			}
			if (friendB != null) {
				friendB.SetAIEnabled(true);
			}
		}
	}
	
	/// <summary>
	/// The buff's duration comes from the CONTINUE_INVINCIBLE_DURATION constant.
	/// </summary>
	internal void AddRevivalEffect(PlayerCharacterOnMission pc) {
		pc.AttachBuff(BattleBuffType.RevivalBuff, 0, GameConstantDatabase.Get("CONTINUE_INVINCIBLE_DURATION").IntValue);
	}

	/// <summary>
	/// The first pickup of an id inserts count 1 and later pickups increment it. For example,
	/// picking up item 5 three times leaves getDropItems[5] at 3.
	/// </summary>
	internal void AddGetDropItem(int itemId) {
		if (!getDropItems.ContainsKey(itemId)) {
			getDropItems.Add(itemId, 1);
		}
		else {
			getDropItems[itemId]++;
		}
	}

	internal void AddKillEnemy(int enemyId) {
		if (!killEnemies.ContainsKey(enemyId)) {
			killEnemies.Add(enemyId, 1);
		}
		else {
			killEnemies[enemyId]++;
		}
	}

	/// <summary>
	/// Sums every count. Each stored count is at least 1, so this is true after any AddKillEnemy
	/// call.
	/// </summary>
	internal bool IsKillEnemy() {
		int killCount = 0;
		foreach (var killId in killEnemies.Keys)
		{
			killCount += killEnemies[killId];
		}

		return killCount > 0;
	}

	/// <summary>
	/// Resets bondsUpValue to 0 and computes a new value only the first time an NPC id is used in
	/// this mission. With start data outside raids it is floor(bond_ability_used_bonus *
	/// bond_factor) + 1; for example, a bonus of 5 and a factor of 1.5 give 8. Raids with start
	/// data get 0. Without start data the value is ceil(10 * bond_factor), so a factor of 1.5 gives
	/// 15.
	/// </summary>
	internal void UseSummonedNpcId(int summonedNpcId) {
		bondsUpValue = 0;
		bool flag = true;
		foreach (int id in useSummonedNpcIdList)
		{
			if (id == summonedNpcId)
			{
				flag = false;
				break;
			}
		}
		if (flag)
		{
			useSummonedNpcIdList.Add(summonedNpcId);
			if (missionStartRecieveData != null)
			{
				if (!raidMission)
				{
					var missionData = MissionDatabase.Get(missionStartRecieveData.missionId);
					var summonNpcData = SummonedNpcDatabase.Get(summonedNpcId);
					if (missionData != null && summonNpcData != null)
					{
						bondsUpValue = Mathf.FloorToInt(missionData.bond_ability_used_bonus * summonNpcData.bond_factor) + 1;
					}
				}
			}
			else
			{
				var summonNpcData = SummonedNpcDatabase.Get(summonedNpcId);
				if (summonNpcData != null)
				{
					bondsUpValue = (int)Mathf.Ceil(10f * summonNpcData.bond_factor);
				}
			}
		}
	}

	internal void AddAbilityKillCount()
	{
		abilityKillCount ++;
	}

	internal void AddSightKillCount()
	{
		sightKillCount ++;
	}

	/// <summary>
	/// Destroys every blood effect found in the scene, then every object recorded in
	/// dropItemObjectList, and empties that list.
	/// </summary>
	internal void DestroyEffect() {
		CoBloodModel[] bloodEffects = FindObjectsOfType(typeof(CoBloodModel)) as CoBloodModel[];
		foreach (CoBloodModel blood in bloodEffects) {
			Destroy(blood.gameObject);
		}
		foreach (GameObject item in dropItemObjectList) {
			Destroy(item);
		}
		dropItemObjectList.Clear();
	}
	
	/// <summary>
	/// Switches AI off for true and on for false, for each character and each enemy of the current
	/// objective that has a code-side AI controller. It pauses or resumes SE and mutes or unmutes
	/// voices, then records isPause and reapplies the time scale, which is 0 while paused. It needs
	/// an active objective, because the result of GetCurrentObjective is used directly.
	/// </summary>
	internal void Pause(bool value) {
		if (thePlayer != null
		&&  thePlayer.aiController != null) {
			thePlayer.SetAIEnabled(!value);
		}
		if (IsExistFriendA() 
		&&  friendA != null
		&&  friendA.aiController != null) {
			friendA.SetAIEnabled(!value);
		}
		if (IsExistFriendB()
		&&  friendB != null
		&&  friendB.aiController != null) {
			friendB.SetAIEnabled(!value);
		}
		var objective									= GetCurrentObjective();
		for (int i = 0; i < objective.enemyInstances.Length; ++i) {
			if (objective.enemyInstances[i] != null) {
				var enemy								= objective.enemyInstances[i].GetComponent<EnemyCommonData>();
				if (enemy != null
				&&  enemy.aiController != null) {
					enemy.SetAIEnabled(!value);
				}
			}
		}

		// SE
		if (value)
		{
			SoundUtility.PauseAllSE();
		}
		else
		{
			SoundUtility.PauseCancelAllSE();
		}

		// Voice
		SoundUtility.SetVoiceTemporaryMute(value);
		
		isPause											= value;
		// Reapplying the stored addTimeScale restores the earlier speed when the game unpauses.
		ChangeTimeScale(addTimeScale);
	}

	/// <summary>
	/// Pauses first, then activates and shows the interrupt window.
	/// </summary>
	internal void StartInterruptWindow()
	{
		Pause(true);
		interruptWindow.gameObject.SetActive(true);
		interruptWindow.ReqDisp(true, true);
	}

	/// <summary>
	/// Waits for the window's hide request to finish before unpausing.
	/// </summary>
	internal IEnumerator EndInterruptWindow()
	{
		interruptWindow.ReqDisp(false, true);
		while (!interruptWindow.IsReqDispEnd())
		{
			yield return 0;
		}
		Pause(false);
	}

	/// <summary>
	/// Changes the base factor and reapplies it with the current extra factor.
	/// </summary>
	internal void SetBaseTimeScale(float timeScale)
	{
		baseTimeScale = timeScale;
		ChangeTimeScale(addTimeScale);
	}

	/// <summary>
	/// Stores the extra factor and, unless paused, sets Time.timeScale to baseTimeScale *
	/// addTimeScale; outside a battle, any extra factor other than 1 is reset to 1 first. For
	/// example, base 1 and factor 0.3 give 0.3 in battle but 1 outside. While paused, the factor is
	/// stored unchanged and Time.timeScale is set to 0.
	/// </summary>
	internal void ChangeTimeScale(float timeScale)
	{
		addTimeScale = timeScale;

		if (!isPause)
		{
			if (addTimeScale != 1f)
			{
				if (!inBattle)
				{
					addTimeScale = 1f;
				}
			}

			Time.timeScale = baseTimeScale * addTimeScale;
		}
		else
		{
			Time.timeScale = 0f;
		}
	}

	/// <summary>
	/// The timer runs once goSign or inBattle is set, and only while the game is not paused.
	/// </summary>
	internal bool IsBattleTimerEnable()
	{
		if (goSign || inBattle)
		{
			if (!isPause)
			{
				return true;
			}
		}

		return false;
	}

	internal void StartNpcDialogue(BattleNpcDialogueHappenTimingType type)
	{
		StartCoroutine(StartNpcDialogueProcess(type));
	}

	/// <summary>
	/// Picks the dialogue list for the timing type: the current objective's wave data, six fixed
	/// entries for the opening raid's BattleOpening, or the raid enemy's data. It filters the list
	/// by weight and picks one entry at random. The opening raid then plays its whole list in
	/// order, running the scripted battle start at the third line. Other modes play the chosen
	/// entry's numbered lines until the entry is replaced from outside.
	/// </summary>
	internal IEnumerator StartNpcDialogueProcess(BattleNpcDialogueHappenTimingType type)
	{
		List<BattleNpcDialogueData> dataList = null;
		if (!raidMission)
		{
			var currentObjective = GetCurrentObjective();
			for (int i = 0; i < waveDataList.Count; i++)
			{

				var waveData = waveDataList[i];
				if (waveData.missionDialogueData != null && waveData.missionObjective == currentObjective)
				{
					dataList = waveData.missionDialogueData.GetEnableDialogueDataList(type);
					break;
				}
			}
		}
		else if (openingRaidBattle)
		{
			if (type == BattleNpcDialogueHappenTimingType.BattleOpening)
			{
				dataList = new List<BattleNpcDialogueData>();
				dataList.Add(BattleNpcDialogueDatabase.Get(30001));
				dataList.Add(BattleNpcDialogueDatabase.Get(30002));
				dataList.Add(BattleNpcDialogueDatabase.Get(30003));
				dataList.Add(BattleNpcDialogueDatabase.Get(30004));
				dataList.Add(BattleNpcDialogueDatabase.Get(30005));
				dataList.Add(BattleNpcDialogueDatabase.Get(30006));
			}
		}
		else
		{
			int raidEnemyDataId = GlobalDefinition.INVALID_ID;
			if (RaidMissionController.Instance != null)
			{
				raidEnemyDataId = RaidMissionController.Instance.raid_enemy_data.id;
			}
			if (raidEnemyDataId != GlobalDefinition.INVALID_ID)
			{
				var raidEnemyData = RaidEnemyDatabase.Get(raidEnemyDataId);
				dataList = raidEnemyData.GetEnableDialogueDataList(type);
			}
		}

		BattleNpcDialogueData startData = null;
		if (dataList != null)
		{
			var startDataList = new List<BattleNpcDialogueData>();
			for (int i = 0; i < dataList.Count; i++)
			{
				var data = dataList[i];
				// An entry with weights passes with success_weight as a truncated percentage of
				// the total. For example, weights 3 and 1 give 75, and the entry passes when
				// Random.Range(0, 100) returns a value below 75. Entries with zero total weight
				// always pass.
				int totalWeight = data.success_weight + data.failure_weight;
				if (totalWeight > 0)
				{
					int weightNum = (int)(((float)(data.success_weight) / (float)totalWeight) * 100.0f);
					if (UnityEngine.Random.Range(0, 100) >= weightNum)
					{
						continue;
					}
				}
				startDataList.Add(data);
			}

			if (startDataList.Count > 0)
			{
				startData = startDataList[0];
				if (startDataList.Count > 1)
				{
					// Random.Range with int bounds excludes the upper bound, so any index of
					// startDataList can be picked.
					int randIndex = UnityEngine.Random.Range(0, startDataList.Count);
					startData = startDataList[randIndex];
				}
			}
		}

		if (startData != null)
		{
			currentPlayNpcDialogueData = startData;
			currentPlayNpcDialogueTimingType = type;
		}

		if (openingRaidBattle && dataList != null)
		{
			openingRaidMaxValue = dataList.Count;
			bool isLeftDialog = false;
			int preNpcId = -1;
			for (var i = 0; i < openingRaidMaxValue; i++)
			{
				currentPlayNpcDialogueData = dataList[i];
				var text = currentPlayNpcDialogueData.text_1;
				text = text.Replace("<player>", GameManager.UserData.Value.char_name);
				var npcId = currentPlayNpcDialogueData.npc_1_id;
				// The side flips each time the speaking NPC changes, starting on the left, so
				// consecutive lines from the same NPC stay on one side.
				if (preNpcId != npcId)
				{
					isLeftDialog = !isLeftDialog;
				}
				preNpcId = npcId;

				if (text != null)
				{
					// The third line is not waited on, so the scripted battle start below begins
					// while that line is still shown.
					if (i == 2)
					{
						StartCoroutine(DispNpcDialog(text, npcId, isLeftDialog, 3));
					}
					else
					{
						yield return StartCoroutine(DispNpcDialog(text, npcId, isLeftDialog, 3));
					}
				}

				// At the third line the battle starts: goSign is set, missionProgress returns to
				// 0, and the coroutine waits until openingRaidBattleCount, set to 13.5 here,
				// reaches 0 or below.
				if (i == 2 && openingRaidMaxValue != 1)
				{
					goSign = true;
					missionProgress = 0;
					RaidMissionController.Instance.raid_battle_start = true;
					RaidMissionController.Instance.openingRaidBattleCount = 13.5f;
					// The player's attack timer starts at two thirds of its attack delay and
					// friendA's at 0.
					thePlayer.timeAfterLastAttack = thePlayer.attribute.GetAttackDelay() * (2f/3f);
					friendA.timeAfterLastAttack = 0;
					while (RaidMissionController.Instance.openingRaidBattleCount > 0)
					{
						yield return null;
					}
				}

				// After the fifth line, the opening raid's ultimate flag is raised on
				// RaidMissionController.
				if (i == 4 && openingRaidMaxValue != 1)
				{
					RaidMissionController.Instance.openingRaidBattleUltemaFlag = true;
				}

				// 会話が終わったら次の会話タイプも通らないように抜ける
				if (i >= openingRaidMaxValue - 1)
				{
					currentPlayNpcDialogueData = null;
					currentPlayNpcDialogueTimingType = BattleNpcDialogueHappenTimingType.LimitValue;
				}
			}
		}
		else
		{
			// npcdialoguedata
			if (startData != null)
			{
				int maxValue = (int)BattleNpcDialogueData.Index.Max;
				bool isLeftDialog = false;
				int preNpcId = -1;
				// Reads the text_N and npc_N_id fields by reflection for N from 1 to Index.Max.
				// Empty texts are not shown, but they still update the side tracking.
				for (int i = 0; i < maxValue; ++i)
				{
					// NPC会話コンテンツを強制的に閉じた場合
					if (currentPlayNpcDialogueData != startData)
					{
						break;
					}

					var dataType = typeof(BattleNpcDialogueData);
					var text = MenuUtility.ConvertText((string)Utility.GetFieldValue(dataType, startData, "text_" + (i + 1)));
					var npcId = (int)Utility.GetFieldValue(dataType, startData, "npc_" + (i + 1) + "_id");
					if (preNpcId != npcId)
					{
						isLeftDialog = !isLeftDialog;
					}
					preNpcId = npcId;
					if (!string.IsNullOrEmpty(text))
					{
						yield return StartCoroutine(DispNpcDialog(text, npcId, isLeftDialog, 2));
					}

					// 会話が終わったら次の会話タイプも通らないように抜ける
					if (i == maxValue - 1)
					{
						// NPC会話コンテンツを強制的に閉じた場合
						if (currentPlayNpcDialogueData == startData)
						{
							currentPlayNpcDialogueData = null;
							currentPlayNpcDialogueTimingType = BattleNpcDialogueHappenTimingType.LimitValue;
						}
					}
				}
			}
		}

		yield return true;
	}

	/// <summary>
	/// Picks the left or right NPC navigation id, switching to the Moogle ids when the NPC's icon
	/// is "Mog". For the plain NPC ids it takes one content built in advance and nulls its slot;
	/// when none is left, or for the Moogle ids, NavigationManager creates a new one. It then waits
	/// at least one second, and after that until no navigation menu content remains.
	/// </summary>
	internal IEnumerator DispNpcDialog(string text, int npcId, bool isLeft, float dispTime)
	{

		var naviId = NavigationID.Battle_Npc_L;
		if (!isLeft)
		{
			naviId = NavigationID.Battle_Npc_R;
		}
		if (npcId != GlobalDefinition.INVALID_ID)
		{
			var npcData = NpcDatabase.Get(npcId);
			if (npcData != null)
			{
				if (npcData.icon == "Mog")
				{
					naviId = NavigationID.Battle_Moogle_L;
					if (!isLeft)
					{
						naviId = NavigationID.Battle_Moogle_R;
					}
				}
			}
		}

		NavigationAdditionalContentBase naviContent = null;
		if (naviId == NavigationID.Battle_Npc_L)
		{
			for (int i = 0; i < npcLeftDialogContentList.Count; i ++)
			{
				if (npcLeftDialogContentList[i] != null)
				{
					naviContent = npcLeftDialogContentList[i];
					npcLeftDialogContentList[i] = null;
					break;
				}
			}
		}
		else if (naviId == NavigationID.Battle_Npc_R)
		{
			for (int i = 0; i < npcRightDialogContentList.Count; i ++)
			{
				if (npcRightDialogContentList[i] != null)
				{
					naviContent = npcRightDialogContentList[i];
					npcRightDialogContentList[i] = null;
					break;
				}
			}
		}

		var dict = new Dictionary<string, object>()
		{
			{ "text", text },
			{ "vc", NavigationMenu.Voice.None },
			{ "npcId", npcId },
			{ "autoHide", 1 },
			{ "hideTime", dispTime }
		};
		// A null content makes NavigationManager build one from the id; otherwise the content
		// built in advance is used.
		if (naviContent == null)
		{
			NavigationManager.StartNavi(naviId, null, dict, false);
		}
		else
		{
			NavigationManager.StartNavi(naviContent, null, dict, false);
		}

		yield return new WaitForSeconds(1f);

		while (NavigationManager.instance.menuContent != null)
		{
			yield return null;
		}

		yield return true;
	}

	/// <summary>
	/// Uses a one-unit margin: a point counts as inside only when it is more than 1 unit from every
	/// wall. For example, with the north wall at z = 10, z = 9 already counts as outside.
	/// </summary>
	internal bool IsPosInsideTheWalls(Vector3 pos) {
		var thisLevel									= objectives[missionProgress - 1];
		var northWall									= thisLevel.northEnd.position.z;
		var southWall									= thisLevel.southEnd.position.z;
		var eastWall									= thisLevel.eastEnd.position.x;
		var westWall									= thisLevel.westEnd.position.x;

		bool	res										= true;
		if (pos.z >= northWall-1f || pos.z <= southWall+1f || pos.x >= eastWall-1f || pos.x <= westWall+1f) {
			res											= false;
		}

		return res;
	}

	/// <summary>
	/// Switches all four wall colliders of the current level between trigger and solid.
	/// </summary>
	public void ChangeWallTrigger(bool trigger) {
		var thisLevel									= objectives[missionProgress - 1];
		thisLevel.northEnd.collider.isTrigger = trigger;
		thisLevel.southEnd.collider.isTrigger = trigger;
		thisLevel.eastEnd.collider.isTrigger = trigger;
		thisLevel.westEnd.collider.isTrigger = trigger;
	}

	/// <summary>
	/// In battle, or when forceCheckFlag is set, clamps x and z to one unit inside the current
	/// level's walls; the clamp is skipped when the level has no north wall. A negative y is lifted
	/// to 0.05. Outside battle only y is corrected. For example, with the east wall at x = 20, x =
	/// 25 becomes 19.
	/// </summary>
	internal Vector3 GetPosInsideTheWalls(Vector3 originalPos, bool forceCheckFlag = false) {
		Vector3 res										= originalPos;
		if (inBattle || forceCheckFlag) {
			var thisLevel								= objectives[missionProgress - 1];

			if(thisLevel.northEnd != null){
				var northWall								= thisLevel.northEnd.position.z;
				var southWall								= thisLevel.southEnd.position.z;
				var eastWall								= thisLevel.eastEnd.position.x;
				var westWall								= thisLevel.westEnd.position.x;

				if (res.z >= northWall-1f) {
					res.z									= northWall-1f;
				}
				if (res.z <= southWall+1f) {
					res.z									= southWall+1f;
				}
				if (res.x >= eastWall-1f) {
					res.x									= eastWall-1f;
				}
				if (res.x <= westWall+1f) {
					res.x									= westWall+1f;
				}
			}
			if (res.y < 0) {
				res.y										= 0.05f;
			}

		}
		else if (res.y < 0) {
			res.y											= 0.05f;
		}

		return res;
	}

	/// <summary>
	/// Instead of only clamping, slides the point along the wall. An overshoot past the north or
	/// south margin is added to x in the direction of the map centre line, and one past the east or
	/// west margin is added to z. For example, with the north wall at z = 10 and centre x = 0, the
	/// point (-2, 0, 12) overshoots by 3, so x becomes 1 and z becomes 9.
	/// </summary>
	internal Vector3 CorrectMovePosByTheWall(Vector3 originalPos) {
		Vector3 res											= originalPos;
		if (inBattle) {
			var thisLevel									= objectives[missionProgress - 1];
			var northWall									= thisLevel.northEnd.position.z;
			var southWall									= thisLevel.southEnd.position.z;
			var eastWall									= thisLevel.eastEnd.position.x;
			var westWall									= thisLevel.westEnd.position.x;
			var mapCenterX									= (eastWall + westWall) / 2;
			var mapCenterZ									= (southWall + northWall) / 2;

			if (res.z >= northWall-1f) {
				if (res.x < mapCenterX) {
					res.x										+= res.z - (northWall-1f);
				}
				else {
					res.x										-= res.z - (northWall-1f);
				}
				res.z										= northWall-1f;
			}
			if (res.z <= southWall+1f) {
				if (res.x < mapCenterX) {
					res.x										+= (southWall+1f) - res.z;
				}
				else {
					res.x										-= (southWall+1f) - res.z;
				}
				res.z										= southWall+1f;
			}
			if (res.x >= eastWall-1f) {
				if (res.z < mapCenterZ) {
					res.z										+= res.x - (eastWall-1f);
				}
				else {
					res.z										-= res.x - (eastWall-1f);
				}
				res.x										= eastWall-1f;
			}
			if (res.x <= westWall+1f) {
				if (res.z < mapCenterZ) {
					res.z										+= (westWall+1f) - res.x;
				}
				else {
					res.z										-= (westWall+1f) - res.x;
				}
				res.x										= westWall+1f;
			}
			if (res.y < 0) {
				res.y										= 0.05f;
			}			
		}
		else if (res.y < 0) {
			res.y											= 0.05f;
		}

		return res;
	}

	/// <summary>
	/// Moves distance units from the target towards the map centre, at height 0. A target exactly
	/// at the centre gives a zero direction and does not move.
	/// </summary>
	internal Vector3 GetEscapePoint(Vector3 targetPos, float distance) {
		Vector3 res										= targetPos;
		res.y											= 0;

		var thisLevel									= objectives[missionProgress - 1];
		var northWall									= thisLevel.northEnd.position.z;
		var southWall									= thisLevel.southEnd.position.z;
		var eastWall									= thisLevel.eastEnd.position.x;
		var westWall									= thisLevel.westEnd.position.x;
		var mapCenterX									= (eastWall + westWall) / 2;
		var mapCenterZ									= (southWall + northWall) / 2;
		var mapCenter									= new Vector3(mapCenterX, 0, mapCenterZ);

		res												+= (mapCenter - res).normalized * distance;

		return res;
	}

	internal Vector3 GetNearestSummonsPoint(Vector3 pos) { // to Summon or Reinforce
		Vector3 res										= pos;

		// With no reinforcement points, or all of them 9999 or more units away, pos itself is
		// returned.
		float	minDist									= 9999;

		var thisLevel									= objectives[missionProgress - 1];
		foreach (var summonPos in thisLevel.reinforcementPoints) {
			var distance								= Vector3.Distance(summonPos.position, pos);
			if (distance < minDist) {
				minDist									= distance;
				res										= summonPos.position;
			}
		}

		return res;
	}

	/// <summary>
	/// Returns a random point in a circle around the map centre whose largest radius is the shorter
	/// map side minus 3. For example, a 30 by 20 map gives a radius of up to 17. The radius is
	/// drawn uniformly, so points fall more densely near the centre.
	/// </summary>
	internal Vector3 GetRandomMovePos() { // to Summon or Reinforce
		Vector3 res										= Vector3.zero;
		res.y											= 0;

		var thisLevel									= objectives[missionProgress - 1];
		var northWall									= thisLevel.northEnd.position.z;
		var southWall									= thisLevel.southEnd.position.z;
		var eastWall									= thisLevel.eastEnd.position.x;
		var westWall									= thisLevel.westEnd.position.x;
		var mapCenterX									= (eastWall + westWall) / 2;
		var mapCenterZ									= (southWall + northWall) / 2;
		float										max;
		if ((eastWall - westWall) >= (northWall - southWall)) {
			max												= (northWall - southWall) - 3;
		}
		else {
			max												= (eastWall - westWall) - 3;
		}

		max												= Random.Range(0.0f, max);
		float										randAngle							= Random.Range(0.0f, 360.0f);
		Vector3										mapCenter							= new Vector3(mapCenterX, 0, mapCenterZ);

		res												= mapCenter + (Quaternion.Euler(Vector3.up * randAngle) * Vector3.forward * max);

		return res;
	}

	/// <summary>
	/// Skipped for mission raids. Writes the last six digits of team_number from right to left into
	/// child sprites 6 down to 1, leaving sprite 0 untouched. For example, 123456 puts 6 in sprite
	/// 6 and 1 in sprite 1. Without start data, the fallback 123456 is shown.
	/// </summary>
	internal void RaidStartTeamNumberDisp( Vector3 pos ){
		if(missionStartRecieveData != null && missionStartRecieveData.raidExtraData != null && missionStartRecieveData.raidExtraData.missionRaid)
		{
			return;
		}

		GameObject mesObj								= Object.Instantiate(
			raidTeamNumberStartMessagePrefab,
			pos,
			Quaternion.identity
		) as GameObject;
		mesObj.transform.parent							= uiParent;
		mesObj.transform.localScale						= new Vector3(1,1,1);
		mesObj.transform.localPosition					= new Vector3(0,150,0);
		UISprite[] teamNumberSprites					= mesObj.transform.GetComponentsInChildren<UISprite>();
		int fromNumber									= 123456;
		if (missionStartRecieveData != null) {
			fromNumber									= missionStartRecieveData.raidExtraData.team_number;
		}
		for(int i = 6; i > 0; i--){
			MenuUtility.ChangeSpriteTexture(teamNumberSprites[i], "PlatoonS" + fromNumber % 10);
			fromNumber									= (fromNumber / 10);
		}
	}

	/// <summary>
	/// Same digit layout as the start display, but with the end prefab, the "Platoon" sprite names
	/// and a higher local offset.
	/// </summary>
	internal void RaidEndTeamNumberDisp( Vector3 pos ){
		if(missionStartRecieveData != null && missionStartRecieveData.raidExtraData != null && missionStartRecieveData.raidExtraData.missionRaid)
		{
			return;
		}
		GameObject mesObj								= Object.Instantiate(
			raidTeamNumberEndMessagePrefab,
			pos,
			Quaternion.identity
			) as GameObject;
		mesObj.transform.parent							= uiParent;
		mesObj.transform.localScale						= new Vector3(1,1,1);
		mesObj.transform.localPosition					= new Vector3(0,200,0);
		UISprite[] teamNumberSprites					= mesObj.transform.GetComponentsInChildren<UISprite>();
		int fromNumber									= 123456;
		if (missionStartRecieveData != null) {
			fromNumber									= missionStartRecieveData.raidExtraData.team_number;
		}
		for(int i = 6; i > 0; i--){
			MenuUtility.ChangeSpriteTexture(teamNumberSprites[i], "Platoon" + fromNumber % 10);
			fromNumber									= (fromNumber / 10);
		}
	}

	/// <summary>
	/// Shows the bond value from the last UseSummonedNpcId call, only when it is positive. It is
	/// anchored at the summoned NPC's head effect root when that root exists, and at the NPC itself
	/// otherwise.
	/// </summary>
	internal void BondsValueUpDisp(PlayerCharacterOnMission summonedNpc) {
		if (bondsUpValue > 0) {
			GameObject disp = Utility.Instantiate(uiParent.gameObject, bondsValueUpSource, Vector3.zero, Quaternion.identity );
			EvlatroEventIcon3D_BondPop script = disp.GetComponent<EvlatroEventIcon3D_BondPop>();
			if (script != null) {
				GameObject target = summonedNpc.gameObject;
				if (summonedNpc.abilityHeadEffectRoot != null)
				{
					target = summonedNpc.abilityHeadEffectRoot.gameObject;
				}
				script.battle_init(target, bondsUpValue);
				script.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// True only when start data, its raid extra data and that data's missionRaid flag are all
	/// present and set.
	/// </summary>
	internal bool IsMissionRaid()
	{
		if (missionStartRecieveData != null && missionStartRecieveData.raidExtraData != null && missionStartRecieveData.raidExtraData.missionRaid)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Acts only while switching to the mission result. It hands each friend's AvatarController to
	/// PreloadManager in slots 0 and 1, then clears the flag so the hand-off happens once per
	/// switch.
	/// </summary>
	internal void StoreFriendAvatar()
	{
		if (isChangingToMissionResult)
		{
			if (friendA != null)
			{
				var avatar = friendA.GetComponentInChildren<AvatarController>();
				
				if (avatar != null)
				{
					PreloadManager.StoreFriendAvatar(0, avatar);
				}
			}
			
			if (friendB != null)
			{
				var avatar = friendB.GetComponentInChildren<AvatarController>();
				
				if (avatar != null)
				{
					PreloadManager.StoreFriendAvatar(1, avatar);
				}
			}

			isChangingToMissionResult = false;
		}
	}
}
