/*
 * Plays the scripted ending of a won raid: it loads the raid's map and boss, then runs a timed
 * sequence in which the boss dies, a success banner appears and a name plate slides through,
 * before it leaves the screen. OnInitialize picks the raid, from the delivery or from the field
 * defaults when there is none, and fills the shared RaidMissionController state. Start then runs
 * LoadRaidObjective, which builds one MissionObjective, loads effects and finally sets
 * loadingflag. Update does nothing until that flag is set, then drives every timed step from
 * totalTime, shifted by addTime for bosses 14 and 26. The audio listener pushed at the end of
 * loading is popped in OnFinalize.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using UnityEngine;

internal sealed class ResultRaidMissionContent : StandardContentAdapter
{
	[SerializeField]
	internal ScreenFadeInOut screenFadeInOut;

	private ResultRaidMissionContentDelivery contentDelivery;

	[Obfuscation(Exclude = true)]
	internal static readonly string PREFAB_NAME = "RaidMission/Content/ResultRaidMissionContent/ResultRaidMissionContent";

	[Obfuscation(Exclude = true)]
	internal static readonly bool INTERNAL_RESOURCE = false;

	/// <summary>
	/// Name plate objects looked up by boss id, using entry tmp_raid_enemy_id - 1; for example, id
	/// 1 finds "uiEnemyName1" and id 5 finds "uiEnemyName8", so the order of entries matters.
	/// </summary>
	private static readonly string[] ENEMY_NAME_PREFAB = new string[]
	{
		"uiEnemyName1",
		"uiEnemyName2",
		"uiEnemyName3",
		"uiEnemyName4",
		"uiEnemyName8",
		"uiEnemyName9",
		"uiEnemyName0",
		"uiEnemyName5",
		"uiEnemyName7",
		"uiEnemyName6",
		"uiEnemyName10",
		"uiEnemyName11",
		"uiEnemyName12",
		"uiEnemyName13",
		"uiEnemyName14",
		"uiEnemyName15",
		"uiEnemyName16",
		"uiEnemyName17",
		"uiEnemyName18",
		"uiEnemyName19",
		"uiEnemyName20",
		"uiEnemyName21",
		"uiEnemyName22",
		"uiEnemyName23",
		"uiEnemyName24",
		"uiEnemyName25",
		"uiEnemyName26",
		"uiEnemyName27",
		"uiEnemyName28",
		"uiEnemyName29"
	};

	/// <summary>
	/// Seconds counted by Update since loading finished; every step of the sequence is timed
	/// against it.
	/// </summary>
	private float totalTime;

	/// <summary>
	/// Extra delay added to the later steps; it is 8 for bosses 14 and 26 and otherwise stays 0.
	/// </summary>
	private float addTime;

	/// <summary>
	/// Set at the end of LoadRaidObjective; until then Update returns at once, so it never touches
	/// objectives before they exist.
	/// </summary>
	private bool loadingflag;

	private bool animeflag;

	private bool messageflag;

	/// <summary>
	/// Ensures the leave request at the end of the sequence is sent only once.
	/// </summary>
	private bool raidResultEnd;

	private string miyuu_key;

	private GameObject miyuuEffectPrefab;

	private GameObject miyuuEffect;

	internal MissionObjective[] objectives = null;

	internal GameObject RaidSuccessPrefab;

	internal GameObject RaidSuccessEffect;

	/// <summary>
	/// Used when no delivery is given; OnInitialize overwrites both ids from the delivery
	/// otherwise.
	/// </summary>
	private int tmp_raid_id = 90165;

	private int tmp_raid_enemy_id = 1;

	/// <summary>
	/// Stays at 1 in this class, so boss data is always fetched for level 1.
	/// </summary>
	private int tmp_raid_lv = 1;

	public override void OnInitialize(object delivery)
	{
		// Set before base.OnInitialize so the mission controller is already in result mode while
		// the base class initializes.
		MissionController.Instance.raidResultMode = true;
		MissionController.Instance.roundShadow = Resources.Load("Mission/System/AbilityEffect/common_effect/co_shadow_model") as GameObject;
		base.OnInitialize(delivery);
		// A null delivery passes the cast and leaves the default raid ids in place; a delivery of
		// another type throws here.
		this.contentDelivery = (ResultRaidMissionContentDelivery)delivery;
		if (this.contentDelivery != null)
		{
			this.tmp_raid_id = this.contentDelivery.raid_id;
			this.tmp_raid_enemy_id = Database<RaidDatabase, RaidData>.Get(this.tmp_raid_id).origin_id;
		}
		RaidMissionController.Instance.raid_data = Database<RaidDatabase, RaidData>.Get(this.tmp_raid_id);
		RaidMissionController.Instance.raid_lv = this.tmp_raid_lv;
		RaidMissionController.Instance.act_type = 1;
		RaidMissionController.Instance.tmp_raid_enemy_id = this.tmp_raid_enemy_id;
		// The boss level data and parameter data below are both keyed by raid_enemy_id from the
		// raid record, not by origin_id.
		int raid_enemy_id = RaidMissionController.Instance.raid_data.raid_enemy_id;
		RaidMissionController.Instance.raid_enemy_data = RaidEnemyDatabase.GetFromIdLv(raid_enemy_id, this.tmp_raid_lv);
		RaidMissionController.Instance.raid_id = this.tmp_raid_id;
		RaidMissionController.Instance.raid_enemy_name = RaidMissionController.Instance.raid_data.raid_enemy_name;
		RaidMissionController.Instance.raid_boss_platoon_total_damage = 0;
		RaidMissionController.Instance.raid_enemy_paramerter_data = Database<RaidEnemyParamerterDatabase, RaidEnemyParamerterData>.Get(raid_enemy_id);
		this.totalTime = 0f;
	}

	[DebuggerHidden]
	private IEnumerator Start()
	{
		// The fade-in waits until the whole objective, map and effects have loaded.
		yield return base.StartCoroutine(this.LoadRaidObjective());
		this.screenFadeInOut.FadeIn();
		yield break;
	}

	internal DateTime DateStr2DateTime(string dateStr)
	{
		// Parses the string as UTC and returns a UTC DateTime; any string not matching this exact
		// pattern throws FormatException.
		string text = "yyyy-MM-dd HH:mm:ss";
		return DateTime.ParseExact(dateStr, text, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
	}

	[DebuggerHidden]
	private IEnumerator LoadRaidObjective()
	{
		this.objectives = new MissionObjective[1];
		GameObject gameObject = Resources.Load("Mission/System/GameLevel/MissionObjective") as GameObject;
		GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject, Vector3.zero, Quaternion.identity) as GameObject;
		gameObject2.transform.parent = base.gameObject.transform;
		gameObject2.name = "RaidObjective0";
		this.objectives[0] = gameObject2.GetComponent<MissionObjective>();
		// Only the map id lookup differs by raid category: the flag passed is true for MissionRaid
		// and false otherwise.
		if (RaidMissionController.Instance.raid_data.category_id == RaidCategory.MissionRaid)
		{
			this.objectives[0].mapId = MissionController.CorrectRaidMapId(Database<RaidDatabase, RaidData>.Get(this.tmp_raid_id).g_model, true);
		}
		else
		{
			this.objectives[0].mapId = MissionController.CorrectRaidMapId(Database<RaidDatabase, RaidData>.Get(this.tmp_raid_id).g_model, false);
		}
		this.objectives[0].bgm = Database<RaidDatabase, RaidData>.Get(this.tmp_raid_id).bgm;
		SoundUtility.StopAllBGM();
		SaveData settingData = SaveDataManager.Data;
		int raid_enemy_id = Database<RaidDatabase, RaidData>.Get(this.tmp_raid_id).raid_enemy_id;
		// Both prefab names use prefab_id, except at Low quality, where the second name uses
		// prefab_id_low.
		if (settingData.graphicsQuality != GraphicsQuality.Low)
		{
			this.objectives[0].enemyLeaderPrefabName = RaidEnemyDatabase.GetFromIdLv(raid_enemy_id, 1).prefab_id;
			this.objectives[0].enemyLeaderPrefabName2 = RaidEnemyDatabase.GetFromIdLv(raid_enemy_id, 1).prefab_id;
		}
		else
		{
			this.objectives[0].enemyLeaderPrefabName = RaidEnemyDatabase.GetFromIdLv(raid_enemy_id, 1).prefab_id;
			this.objectives[0].enemyLeaderPrefabName2 = RaidEnemyDatabase.GetFromIdLv(raid_enemy_id, 1).prefab_id_low;
		}
		this.objectives[0].raidEnemyDatabaseId = RaidEnemyDatabase.GetFromIdLv(raid_enemy_id, 1).id;
		this.objectives[0].reinforcementsOn = false;
		this.objectives[0].reinforcements = 0;
		this.objectives[0].otherEnemyDatas = new BattleEnemyData[0];
		// These steps run in order: the map and boss prefab are loaded before the objective is
		// activated and the level is started.
		yield return base.StartCoroutine(this.objectives[0].LoadMap());
		yield return base.StartCoroutine(this.objectives[0].LoadRaidEnemyPrefab());
		this.objectives[0].gameObject.SetActive(true);
		yield return base.StartCoroutine(this.objectives[0].RaidInitiateThisLevel());
		// The objectives are shared with MissionController only after RaidInitiateThisLevel, so
		// enemyInstances[0] exists for the lines below and for Update.
		MissionController.Instance.objectives = this.objectives;
		this.objectives[0].enemyInstances[0].SetActive(true);
		EnemyCommonData enemyCommonData = this.objectives[0].enemyInstances[0].gameObject.GetComponent<EnemyCommonData>();
		enemyCommonData.eventReceiver = enemyCommonData.AddAnimationEventReceiverComponent();
		// The effect manager is created only if none exists, and it is registered with
		// AbilityEffectDefinition so that GetPrefab can resolve keys loaded through it.
		if (MissionController.Instance.abilityEffectPrefabManager == null)
		{
			MissionController.Instance.abilityEffectPrefabManager = base.gameObject.AddComponent<AbilityEffectPrefabManager>();
			AbilityEffectDefinition.PrefabManager = MissionController.Instance.abilityEffectPrefabManager;
		}
		// Loaded now so Update can fetch the RAID_SUCCESS prefab when the banner is due.
		yield return base.StartCoroutine(MissionController.Instance.abilityEffectPrefabManager.LoadEffectKey("RAID_SUCCESS", AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER));
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		// Bosses 14 and 26 get 8 extra seconds and two quality-specific effects; a key that is
		// null or "nothing" is not loaded.
		if (this.tmp_raid_enemy_id == 14 || this.tmp_raid_enemy_id == 26)
		{
			this.addTime = 8f;
			switch (settingData.graphicsQuality)
			{
			case GraphicsQuality.Low:
				if (raid_enemy_paramerter_data.common_1_low != null && raid_enemy_paramerter_data.common_1_low != "nothing")
				{
					yield return base.StartCoroutine(MissionController.Instance.abilityEffectPrefabManager.LoadEffectKey(raid_enemy_paramerter_data.common_1_low, AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER));
				}
				if (raid_enemy_paramerter_data.common_10_low != null && raid_enemy_paramerter_data.common_10_low != "nothing")
				{
					yield return base.StartCoroutine(MissionController.Instance.abilityEffectPrefabManager.LoadEffectKey(raid_enemy_paramerter_data.common_10_low, AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER));
				}
				// miyuu_key takes the common_10 key even when it was skipped above as null or
				// "nothing".
				this.miyuu_key = raid_enemy_paramerter_data.common_10_low;
				break;
			case GraphicsQuality.Normal:
				if (raid_enemy_paramerter_data.common_1_normal != null && raid_enemy_paramerter_data.common_1_normal != "nothing")
				{
					yield return base.StartCoroutine(MissionController.Instance.abilityEffectPrefabManager.LoadEffectKey(raid_enemy_paramerter_data.common_1_normal, AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER));
				}
				if (raid_enemy_paramerter_data.common_10_normal != null && raid_enemy_paramerter_data.common_10_normal != "nothing")
				{
					yield return base.StartCoroutine(MissionController.Instance.abilityEffectPrefabManager.LoadEffectKey(raid_enemy_paramerter_data.common_10_normal, AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER));
				}
				this.miyuu_key = raid_enemy_paramerter_data.common_10_normal;
				break;
			case GraphicsQuality.High:
				if (raid_enemy_paramerter_data.common_1_high != null && raid_enemy_paramerter_data.common_1_high != "nothing")
				{
					yield return base.StartCoroutine(MissionController.Instance.abilityEffectPrefabManager.LoadEffectKey(raid_enemy_paramerter_data.common_1_high, AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER));
				}
				if (raid_enemy_paramerter_data.common_10_high != null && raid_enemy_paramerter_data.common_10_high != "nothing")
				{
					yield return base.StartCoroutine(MissionController.Instance.abilityEffectPrefabManager.LoadEffectKey(raid_enemy_paramerter_data.common_10_high, AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER));
				}
				this.miyuu_key = raid_enemy_paramerter_data.common_10_high;
				break;
			}
		}
		MissionCamera.Instance.RaidResultCamera();
		// From here on Update runs its timeline.
		this.loadingflag = true;
		if (this.miyuuEffectPrefab == null && this.miyuu_key != null)
		{
			this.miyuuEffectPrefab = AbilityEffectDefinition.GetPrefab(this.miyuu_key);
		}
		if (this.miyuuEffectPrefab != null)
		{
			// The effect is placed at (-5, 10, 0) under the parent of RaidMissionController;
			// Update removes it at 5 + addTime seconds.
			this.miyuuEffect = Utility.Instantiate(RaidMissionController.Instance.transform.parent.gameObject, this.miyuuEffectPrefab, Vector3.zero + Vector3.left * 5f + Vector3.up * 10f, Quaternion.identity);
		}
		// Paired with PopAudioListener in OnFinalize.
		SoundUtility.PushAudioListener2D();
		yield break;
	}

	public override void OnFinalize()
	{
		SoundUtility.PopAudioListener();
		base.OnFinalize();
	}

	[DebuggerHidden]
	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		// The completed callback fires one frame after the base open, and the coroutine then waits
		// until management control is granted.
		yield return base.StartCoroutine(base.Open(null));
		yield return null;
		ContentManager.CallCompleted(onCompleted);
		while (!base.ManagementControl)
		{
			yield return null;
		}
		yield break;
	}

	private void Update()
	{
		if (!this.loadingflag)
		{
			return;
		}
		// Each frame, these UI objects are moved under this content's object once they exist.
		GameObject gameObject = GameObject.Find("RaidBoss HP Bar(Clone)");
		if (gameObject != null)
		{
			gameObject.transform.parent = base.gameObject.transform;
		}
		GameObject gameObject2 = GameObject.Find("UI Target Change(Clone)");
		if (gameObject2 != null)
		{
			gameObject2.transform.parent = base.gameObject.transform;
		}
		this.totalTime += Time.deltaTime;
		// Boss 3 is pinned to (0, -25, 57.5) on every frame.
		if (this.tmp_raid_enemy_id == 3)
		{
			EnemyCommonData component = this.objectives[0].enemyInstances[0].gameObject.GetComponent<EnemyCommonData>();
			component.transform.position = new Vector3(0f, -25f, 57.5f);
		}
		// The death animation is requested once at 2 seconds, and not again if it is already
		// playing.
		if (this.totalTime >= 2f && !this.animeflag)
		{
			EnemyCommonData component = this.objectives[0].enemyInstances[0].gameObject.GetComponent<EnemyCommonData>();
			if (!component.IsCurrentAnimation(EnemyCommonData.Animation.Dead))
			{
				component.RequestPlayAnimation(EnemyCommonData.Animation.Dead);
			}
			this.animeflag = true;
		}
		GameObject gameObject3 = null;
		// Ids outside 1–30 have no name plate, so the movement steps below are skipped.
		if (this.tmp_raid_enemy_id > 0 && this.tmp_raid_enemy_id <= 30)
		{
			gameObject3 = GameObject.Find(ResultRaidMissionContent.ENEMY_NAME_PREFAB[this.tmp_raid_enemy_id - 1]);
		}
		// The banner and sound fire once at 7 + addTime seconds; the banner is put under the
		// RaidUI object with unit scale at its origin.
		if (this.totalTime >= 7f + this.addTime && !this.messageflag)
		{
			this.messageflag = true;
			GameObject gameObject4 = GameObject.Find("RaidUI");
			if (this.RaidSuccessPrefab == null)
			{
				this.RaidSuccessPrefab = AbilityEffectDefinition.GetPrefab("RAID_SUCCESS");
			}
			if (this.RaidSuccessPrefab != null && this.RaidSuccessEffect == null)
			{
				this.RaidSuccessEffect = Utility.Instantiate(gameObject4.gameObject, this.RaidSuccessPrefab, Vector3.zero, Quaternion.identity);
			}
			if (this.RaidSuccessEffect != null)
			{
				this.RaidSuccessEffect.transform.localScale = Vector3.one;
				this.RaidSuccessEffect.transform.localPosition = Vector3.zero;
			}
			SoundUtility.PlaySE(MissionCamera.Instance.gameObject, "SYSTEM_RESULT_ANNOUNCE_RAID_SUCCESS");
		}
		// Plate timeline with addTime 0: from 6.84 seconds it slides right at 13 units per second
		// until x reaches 0, and from 9.5 seconds it slides right off again; with addTime 8 these
		// become 14.84 and 17.5 seconds.
		if (this.totalTime >= 9.5f + this.addTime && gameObject3 != null)
		{
			gameObject3.transform.position += Vector3.right * 13f * Time.deltaTime;
		}
		else if (this.totalTime >= 6.84f + this.addTime)
		{
			if (gameObject3 != null && gameObject3.transform.position.x < 0f)
			{
				gameObject3.transform.position += Vector3.right * 13f * Time.deltaTime;
				if (gameObject3.transform.position.x > 0f)
				{
					// Clamps an overshoot back to exactly 0; for example, x = -0.1 with a step of
					// 0.26 gives 0.16, and subtracting 0.16 leaves 0.
					gameObject3.transform.position -= Vector3.right * gameObject3.transform.position.x;
				}
			}
		}
		else if (this.totalTime >= 5f + this.addTime && (this.tmp_raid_enemy_id == 14 || this.tmp_raid_enemy_id == 26) && this.miyuuEffect != null)
		{
			UnityEngine.Object.Destroy(this.miyuuEffect);
			this.miyuuEffect = null;
			this.objectives[0].enemyInstances[0].gameObject.SetActive(false);
		}
		// At 12 + addTime seconds (12, or 20 for bosses 14 and 26) the screen leaves by popping
		// back when the delivery has a popContent, and otherwise by changing to HomeContent.
		if (this.totalTime >= 12f + this.addTime && !this.raidResultEnd)
		{
			this.raidResultEnd = true;
			if (this.contentDelivery != null && this.contentDelivery.popContent != null)
			{
				ContentManager.ReqPopContent(null, this.contentDelivery.onPopFinished);
			}
			else
			{
				ContentManager.ReqChangeContentFromClass(typeof(HomeContent), null, null);
			}
		}
	}

	[DebuggerHidden]
	public override IEnumerator ReqClose(ContentFinishedCallback OnFinished)
	{
		yield return base.StartCoroutine(base.ReqClose(null));
		// The finished callback is called with true only after the base close has completed.
		ContentManager.CallFinished(OnFinished, true);
		yield break;
	}

	private void OnDestroy()
	{
		// Restores normal game speed when this content is destroyed, whatever scale was set during
		// the result.
		Time.timeScale = 1f;
		this.RaidSuccessPrefab = null;
	}
}
