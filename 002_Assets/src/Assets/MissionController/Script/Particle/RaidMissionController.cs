/*
 * Drives the party side of a raid boss fight as a scene singleton that reads the shared
 * MissionController every frame. Start creates four child transforms to serve as fixed ability
 * targets and begins loading a hit effect. Update then does four things: it names the boss label
 * once, holds attack timers during the opening raid battle, snaps the player and the two friends
 * back to their standing spots, and corrects their die and revive animations. missileBreakBom
 * spawns a break visual chosen by the components on the player's target and runs the breakEffect
 * slow-motion sequence, while partsBreakAdd, partsBreakGet and partsBreakReset keep a count of
 * part breaks. This class never assigns raid_data or raid_enemy_paramerter_data, yet Update reads
 * both, so they have to be set before the boss label appears and before the battle starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using CruFramework.Audio;
using UnityEngine;

internal class RaidMissionController : MonoBehaviour
{
    internal enum targetPositionType
    {
        Close,
        Middle,
        Far
    }

    internal RaidData raid_data;

    internal RaidEnemyData raid_enemy_data;

    internal RaidEnemyParamerterData raid_enemy_paramerter_data;

    internal int raid_id = 1;

    internal int tmp_raid_enemy_id = 1;

    internal int raid_lv = 1;

    internal int act_type = 1;

    internal int raid_use_job_ability;

    internal int raid_boss_init_hp;

    internal int raid_boss_total_damage;

    internal int raid_boss_platoon_total_damage;

    internal bool raid_boss_die;

    internal string raid_enemy_name = "ベヒーモス";

    internal Vector3 entrancePOS;

    /// <summary>
    /// Spot the player is pinned to while auto-attacking, changing target or paralyzed; on the
    /// first battle frame Update replaces its z with 11 when exception_camera is 1, or with 5 when
    /// it is 2.
    /// </summary>
    internal Vector3 player_def_pos = new Vector3(0.71f, 0f, 9.44f);

    /// <summary>
    /// Friend A's counterpart of player_def_pos, with the same z rules.
    /// </summary>
    internal Vector3 friend_a_def_pos = new Vector3(-0.54f, 0f, 9.44f);

    /// <summary>
    /// Friend B's counterpart of player_def_pos, with the same z rules.
    /// </summary>
    internal Vector3 friend_b_def_pos = new Vector3(1.96f, 0f, 9.44f);

    [SerializeField]
    internal float combatantDamageFactor;

    internal GameObject breakSightBom;

    internal GameObject breakSightBomPrefab;

    internal GameObject breakSightBomPrefab2;

    /// <summary>
    /// Index 0 is the player, 1 friend A, 2 friend B and 3 summoned; Start fills the array and
    /// Update positions each entry on that character's first battle frame.
    /// </summary>
    internal Transform[] dummyAbilityTarget = new Transform[4];

    internal Vector3[] dummyTargetPosition = new Vector3[3]
    {
        new Vector3(0f, 0f, 1.5f),
        new Vector3(0f, 0f, 3.5f),
        new Vector3(0f, 0f, 5f)
    };

    private static RaidMissionController instance = null;

    private PlayerCharacterOnMission player;

    private MissionController mission;

    /// <summary>
    /// Set on the player's first battle frame; once it is true, Update keeps running even after
    /// inBattle turns false.
    /// </summary>
    internal bool player_def_flag;

    internal bool friend_a_def_flag;

    private bool friend_b_def_flag;

    /// <summary>
    /// While true, the player is not pulled back to player_def_pos.
    /// </summary>
    internal bool player_move_flag;

    internal bool friend_a_move_flag;

    internal bool friend_b_move_flag;

    internal bool raid_battle_start;

    internal bool raid_effect_preload;

    internal bool raid_effect_all_preload;

    private bool nameSet;

    /// <summary>
    /// Raised only by partsBreakAdd and cleared only by partsBreakReset.
    /// </summary>
    private int partsBreakCount;

    /// <summary>
    /// Update lowers this by frame time while openingRaidBattle is set.
    /// </summary>
    internal float openingRaidBattleCount;

    /// <summary>
    /// Makes the enemy's attack timer be set only once after openingRaidBattleCount drops to 3.5 or
    /// below.
    /// </summary>
    private bool openingRaidBattleFlag;

    internal bool openingRaidBattleUltemaFlag;

    internal bool kizunaSummonAttackFlag;

    internal bool[] raidTeamOnehourFlag;

    internal int raidTeamOnehourCount;

	internal float CombatantDamageFactor
	{
		get
		{
			return combatantDamageFactor;
		}
	}

	internal Vector3 EntrancePOS
	{
		get
		{
			return entrancePOS;
		}
		set
		{
			entrancePOS = value;
		}
	}

	public static RaidMissionController Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// The first instance becomes Instance; any later one destroys only this component, not its
	/// GameObject.
	/// </summary>
	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			UnityEngine.Object.Destroy(this);
		}
	}

	private void Start()
	{
		mission = MissionController.Instance;
		player_def_flag = false;
		friend_a_def_flag = false;
		friend_b_def_flag = false;
		// Four bare GameObjects are parented to this object so that their positions can be moved
		// freely as ability targets.
		GameObject playerTargetObject = new GameObject();
		GameObject friendATargetObject = new GameObject();
		GameObject friendBTargetObject = new GameObject();
		GameObject summonedTargetObject = new GameObject();
		playerTargetObject.name = "Dummy Ability Target Player";
		friendATargetObject.name = "Dummy Ability Target Friend A";
		friendBTargetObject.name = "Dummy Ability Target Friend B";
		summonedTargetObject.name = "Dummy Ability Target Summoned";
		dummyAbilityTarget[0] = playerTargetObject.transform;
		dummyAbilityTarget[1] = friendATargetObject.transform;
		dummyAbilityTarget[2] = friendBTargetObject.transform;
		dummyAbilityTarget[3] = summonedTargetObject.transform;
		dummyAbilityTarget[0].parent = base.transform;
		dummyAbilityTarget[1].parent = base.transform;
		dummyAbilityTarget[2].parent = base.transform;
		dummyAbilityTarget[3].parent = base.transform;
		kizunaSummonAttackFlag = false;
		StartCoroutine(abilityEffectPrefabManagerRead());
	}

	private IEnumerator abilityEffectPrefabManagerRead()
	{
		// Polls every frame until the mission's prefab manager exists, then loads
		// COMMON_MIS_HIT_L, the same key missileBreakBom later asks for.
		while (!mission.abilityEffectPrefabManager)
		{
			yield return null;
		}
		yield return StartCoroutine(mission.abilityEffectPrefabManager.LoadEffectKey("COMMON_MIS_HIT_L", AbilityEffectPrefabManager.LOAD_LEVEL.PLAYER));
	}

	private void Update()
	{
		// Searches for the label every frame until a BossNameLabel object with a UILabel is found;
		// nameSet then ends the search.
		if (!nameSet)
		{
			GameObject bossNameObject = GameObject.Find("BossNameLabel");
			if (bossNameObject != null)
			{
				UILabel bossNameLabel = bossNameObject.gameObject.GetComponent<UILabel>();
				if (bossNameLabel != null)
				{
					nameSet = true;
					// Opening and mission raids show the bare name. Otherwise a level suffix is
					// added, with a trailing plus when act_type is 2 or more; for example, level 5
					// at act_type 2 gives " Lv5+". A debug raid id replaces both the name source
					// and the level.
					if (mission.openingRaidBattle || (mission.missionStartRecieveData != null && mission.missionStartRecieveData.raidExtraData != null && mission.missionStartRecieveData.raidExtraData.missionRaid))
					{
						bossNameLabel.text = raid_data.raid_enemy_name;
					}
					else if (GameManager.DebugRaidId.HasValue)
					{
						if (act_type < 2)
						{
							bossNameLabel.text = Database<RaidDatabase, RaidData>.Get(GameManager.DebugRaidId.Value).raid_enemy_name + " Lv" + GameManager.DebugRaidLevel;
						}
						else
						{
							bossNameLabel.text = Database<RaidDatabase, RaidData>.Get(GameManager.DebugRaidId.Value).raid_enemy_name + " Lv" + GameManager.DebugRaidLevel + "+";
						}
					}
					else if (act_type < 2)
					{
						bossNameLabel.text = raid_data.raid_enemy_name + " Lv" + raid_lv;
					}
					else
					{
						bossNameLabel.text = raid_data.raid_enemy_name + " Lv" + raid_lv + "+";
					}
				}
			}
		}
		// Suppose openingRaidBattleCount starts at 5. The target's timer stays 0 for the first 1.5
		// seconds, is set once to the enemy's attack delay when the count falls to 3.5, and is
		// pinned to 0 again every frame once the count reaches 0.
		if (mission.openingRaidBattle)
		{
			if (openingRaidBattleCount > 0f)
			{
				openingRaidBattleCount -= Time.deltaTime;
				if (openingRaidBattleCount > 3.5f)
				{
					if (mission.thePlayer.targetEnemy != null)
					{
						mission.thePlayer.targetEnemy.timeAfterLastAttack = 0f;
					}
				}
				else if (!openingRaidBattleFlag && mission.thePlayer.targetEnemy != null)
				{
					mission.thePlayer.targetEnemy.timeAfterLastAttack = mission.thePlayer.targetEnemy.attribute.GetAttackDelay();
					openingRaidBattleFlag = true;
				}
			}
			else if (mission.thePlayer != null && mission.thePlayer.targetEnemy != null)
			{
				mission.thePlayer.targetEnemy.timeAfterLastAttack = 0f;
			}
			// The timeout monitor must sit on the MissionController's GameObject. In the final
			// second, the player's and friend A's attack timers are zeroed every frame.
			RaidMissionTimeoutMonitor timeoutMonitor = mission.GetComponent<RaidMissionTimeoutMonitor>();
			if (timeoutMonitor.timeLeft <= 1f)
			{
				if (mission.thePlayer != null)
				{
					mission.thePlayer.timeAfterLastAttack = 0f;
				}
				if (mission.friendA != null)
				{
					mission.friendA.timeAfterLastAttack = 0f;
				}
			}
		}
		// Nothing below runs outside battle until the player has been set up once.
		if (!mission.inBattle && !player_def_flag)
		{
			return;
		}
		player = mission.thePlayer;
		if (player != null)
		{
			// First frame only: apply the camera exception, place the player and summoned targets
			// (the summoned one 2 units forward), and load the full attack delay.
			if (!player_def_flag)
			{
				switch (raid_enemy_paramerter_data.exception_camera)
				{
				case 1:
					player_def_pos = new Vector3(0.71f, 0f, 11f);
					break;
				case 2:
					player_def_pos = new Vector3(0.71f, 0f, 5f);
					break;
				}
				player_def_flag = true;
				dummyAbilityTarget[0].position = player.transform.position;
				dummyAbilityTarget[3].position = player.transform.position;
				dummyAbilityTarget[3].position += Vector3.forward * 2f;
				player.timeAfterLastAttack = player.attribute.GetAttackDelay();
			}
			else if (player.state == PlayerCharacterOnMission.PlayerState.AutoAttacking || player.state == PlayerCharacterOnMission.PlayerState.ChangingTarget || player.state == PlayerCharacterOnMission.PlayerState.Paralyze)
			{
				// Pins the player unless a move is in progress or HP is 0.
				if (!player_move_flag && mission.thePlayer.attribute.HP > 0f)
				{
					player.transform.position = player_def_pos;
				}
			}
			// A dead character that is not yet in its die animation is moved along: idle goes to
			// Die_Start, and run goes to Idle so that a later frame can reach Die_Start.
			if (player.IsDead() && !player.isPlayingDieAnimation())
			{
				if (player.isPlayingIdleAnimation())
				{
					player.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Die_Start);
				}
				if (player.isPlayingRunAnimation())
				{
					player.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
				}
			}
			// A living character still showing the die animation is revived, but not while paused
			// or while idling is forced.
			if (!player.IsDead() && !mission.compulsionIdling && !mission.isPause && player.isPlayingDieAnimation())
			{
				player.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Revive);
			}
		}
		if (mission.friendA != null)
		{
			if (!friend_a_def_flag)
			{
				switch (raid_enemy_paramerter_data.exception_camera)
				{
				case 1:
					friend_a_def_pos = new Vector3(-0.54f, 0f, 11f);
					break;
				case 2:
					friend_a_def_pos = new Vector3(-0.54f, 0f, 5f);
					break;
				}
				friend_a_def_flag = true;
				dummyAbilityTarget[1].position = mission.friendA.transform.position;
				// Friend A starts at two thirds of its attack delay and friend B at one third,
				// while the player gets the full delay; with a 3 second delay the three timers
				// start at 3, 2 and 1.
				mission.friendA.timeAfterLastAttack = mission.friendA.attribute.GetAttackDelay() * 2f / 3f;
			}
			else if (mission.friendA.state == PlayerCharacterOnMission.PlayerState.AutoAttacking || mission.friendA.state == PlayerCharacterOnMission.PlayerState.ChangingTarget || mission.friendA.state == PlayerCharacterOnMission.PlayerState.Paralyze)
			{
				if (!friend_a_move_flag && mission.friendA.attribute.HP > 0f)
				{
					mission.friendA.transform.position = friend_a_def_pos;
				}
			}
			if (mission.friendA.IsDead() && !mission.friendA.isPlayingDieAnimation())
			{
				if (mission.friendA.isPlayingIdleAnimation())
				{
					mission.friendA.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Die_Start);
				}
				if (mission.friendA.isPlayingRunAnimation())
				{
					mission.friendA.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
				}
			}
			if (!mission.friendA.IsDead() && !mission.compulsionIdling && !mission.isPause && mission.friendA.isPlayingDieAnimation())
			{
				mission.friendA.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Revive);
			}
		}
		// Friend B's block mirrors friend A's; this early return only skips it when there is no
		// friend B.
		if (!(mission.friendB != null))
		{
			return;
		}
		if (!friend_b_def_flag)
		{
			switch (raid_enemy_paramerter_data.exception_camera)
			{
			case 1:
				friend_b_def_pos = new Vector3(1.96f, 0f, 11f);
				break;
			case 2:
				friend_b_def_pos = new Vector3(1.96f, 0f, 5f);
				break;
			}
			friend_b_def_flag = true;
			dummyAbilityTarget[2].position = mission.friendB.transform.position;
			mission.friendB.timeAfterLastAttack = mission.friendB.attribute.GetAttackDelay() * 1f / 3f;
		}
		else if (mission.friendB.state == PlayerCharacterOnMission.PlayerState.AutoAttacking || mission.friendB.state == PlayerCharacterOnMission.PlayerState.ChangingTarget || mission.friendB.state == PlayerCharacterOnMission.PlayerState.Paralyze)
		{
			if (!friend_b_move_flag && mission.friendB.attribute.HP > 0f)
			{
				mission.friendB.transform.position = friend_b_def_pos;
			}
		}
		if (mission.friendB.IsDead() && !mission.friendB.isPlayingDieAnimation())
		{
			if (mission.friendB.isPlayingIdleAnimation())
			{
				mission.friendB.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Die_Start);
			}
			if (mission.friendB.isPlayingRunAnimation())
			{
				mission.friendB.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
			}
		}
		if (!mission.friendB.IsDead() && !mission.compulsionIdling && !mission.isPause && mission.friendB.isPlayingDieAnimation())
		{
			mission.friendB.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Revive);
		}
	}

	internal void missileBreakBom(Vector3 pos)
	{
		// Does nothing if the player has 0 HP or no target. Otherwise one of three branches runs:
		// FINIS_MAHOUJIN_L_DEST for effect 3001481 or 3001482, card_destroy for 3001490, or else
		// COMMON_MIS_HIT_L plus BreakingAttack unless 3001251 is present.
		if (mission.thePlayer.attribute.HP == 0f || mission.thePlayer.targetEnemy == null)
		{
			return;
		}
		AbilityEffect_3001481 effect3001481 = mission.thePlayer.targetEnemy.gameObject.GetComponentInChildren<AbilityEffect_3001481>();
		AbilityEffect_3001482 effect3001482 = mission.thePlayer.targetEnemy.gameObject.GetComponentInChildren<AbilityEffect_3001482>();
		if (effect3001481 != null || effect3001482 != null)
		{
			// Each prefab is fetched once and cached in its field; if the lookup returns null,
			// nothing spawns and the next call tries again.
			if (breakSightBomPrefab2 == null)
			{
				breakSightBomPrefab2 = AbilityEffectDefinition.GetEffectPrefab("FINIS_MAHOUJIN_L_DEST");
			}
			if (breakSightBomPrefab2 != null)
			{
				// Spawned at pos under Instance's parent; the new object is kept in breakSightBom.
				breakSightBom = Utility.Instantiate(Instance.transform.parent.gameObject, breakSightBomPrefab2, pos, Quaternion.identity);
			}
		}
		else
		{
			AbilityEffect_3001490 effect3001490 = mission.thePlayer.targetEnemy.gameObject.GetComponentInChildren<AbilityEffect_3001490>();
			if (effect3001490 != null)
			{
				StartCoroutine(effect3001490.card_destroy());
			}
			else
			{
				if (breakSightBomPrefab == null)
				{
					breakSightBomPrefab = AbilityEffectDefinition.GetEffectPrefab("COMMON_MIS_HIT_L");
				}
				if (breakSightBomPrefab != null)
				{
					breakSightBom = Utility.Instantiate(Instance.transform.parent.gameObject, breakSightBomPrefab, pos, Quaternion.identity);
				}
				AbilityEffect_3001251 effect3001251 = mission.thePlayer.targetEnemy.gameObject.GetComponentInChildren<AbilityEffect_3001251>();
				if (effect3001251 == null)
				{
					mission.thePlayer.RequestPlayAnimation(PlayerCharacterOnMission.Animation.BreakingAttack);
				}
			}
		}
		AbilityEffect_3000161 effect3000161 = mission.thePlayer.targetEnemy.gameObject.GetComponentInChildren<AbilityEffect_3000161>();
		// Extra break damage is dealt only when the target carries effect 3000161 and
		// raid_data.term_no is 2 or more.
		if (effect3000161 != null && raid_data.term_no >= 2)
		{
			Damage.MeleeBreakSightDamage(mission.thePlayer.ability.breakingAbility, mission.thePlayer.attribute, mission.thePlayer.targetEnemy.attribute, 0f);
		}
		// Every call that passes the early return resets the player's attack status and starts
		// breakEffect, whichever visual was chosen.
		mission.thePlayer.ResetAttackStatus();
		StartCoroutine(breakEffect());
	}

	private void OnDestroy()
	{
		breakSightBomPrefab = null;
	}

	/// <summary>
	/// The grayscale flash lasts 0.3 seconds of real time, so its length does not depend on the
	/// time scale.
	/// </summary>
	internal IEnumerator partsBreakEffect()
	{
		MissionCamera.Instance.GrayscaleEffectOnOff(true);
		yield return StartCoroutine(GetRealTime.WaitForSecondsByRealTime(0.3f));
		MissionCamera.Instance.GrayscaleEffectOnOff(false);
		yield return true;
	}

	/// <summary>
	/// Timed in real seconds because it halves the time scale. After 0.6 s, grayscale and half
	/// speed begin; 0.1 s later the critical hit sound plays; 0.3 s after that, colour and normal
	/// speed return, about 1 s in all. The state then returns to normal unless a nimbus ability is
	/// active.
	/// </summary>
	internal IEnumerator breakEffect()
	{
		yield return StartCoroutine(GetRealTime.WaitForSecondsByRealTime(0.6f));
		MissionCamera.Instance.GrayscaleEffectOnOff(true);
		mission.ChangeTimeScale(0.5f);
		yield return StartCoroutine(GetRealTime.WaitForSecondsByRealTime(0.1f));
		SoundUtility.PlaySE(mission.thePlayer.gameObject, "COMBAT_CRITICAL_HIT");
		yield return StartCoroutine(GetRealTime.WaitForSecondsByRealTime(0.3f));
		MissionCamera.Instance.GrayscaleEffectOnOff(false);
		mission.ChangeTimeScale(1f);
		if (MissionController.Instance.nowState != MissionController.playState.nimbusAbility)
		{
			mission.nowState = MissionController.playState.normal;
		}
		yield return true;
	}

	/// <summary>
	/// Counts a break only while the player has HP, and also points the player's ability at the
	/// current target's attribute.
	/// </summary>
	internal void partsBreakAdd()
	{
		if (mission.thePlayer.attribute.HP != 0f)
		{
			mission.thePlayer.ability.abilityTarget = mission.thePlayer.targetEnemy.attribute;
			partsBreakCount++;
		}
	}

	internal int partsBreakGet()
	{
		return partsBreakCount;
	}

	internal void partsBreakReset()
	{
		partsBreakCount = 0;
	}
}
