/*
 * Drives one raid boss enemy through its attacks, which are staged on a timeline. AutoAttacking
 * picks an attack and starts its animation, resetting the shared localTime and localAtackCount.
 * IndividualAnimationControl runs every frame and advances that attack through fixed time marks,
 * dealing damage, swapping the emblem effects, showing breaking sights and playing sounds.
 * localAtackCount is the stage gate: each step fires only at its expected count and then raises
 * it, so each step happens once. A barrier phase uses defenseAbilityFlag and emblem slots 2 to 7
 * and runs alongside the normal attacks until every flag is cleared. Start must run first, because
 * it fills the emblem array, the flag array, the mission references and the raid parameters that
 * the other methods read.
 */
using System;
using System.Collections;
using UnityEngine;

internal class n_ninbusu2 : EnemyCommonData
{
    /// <summary>
    /// Attack code picked by EnemyNormalAi or forced by AutoAttacking: 0, 1 and 2 map to three
    /// attack animations, and 999 starts the barrier phase.
    /// </summary>
    private int attack_type;

    private MissionController mission;

    private MissionCamera mCamera;

    private Transform effectRootTransform;

    internal GameObject[] emblemEffect;

    internal GameObject impactEffectPrefab;

    internal GameObject impactEffect;

    /// <summary>
    /// Seconds since the current attack was started, scaled by animator speed; every time mark in
    /// IndividualAnimationControl is measured against it, and Idle or a new attack resets it to 0.
    /// </summary>
    private float localTime;

    /// <summary>
    /// Accumulates scaled time while the mission is unpaused and not in forced idling, and is never
    /// reset in this class.
    /// </summary>
    private float totalTime;

    /// <summary>
    /// Stage counter for the running attack timeline; each timed step requires one value and
    /// advances it, and 999 and 9999 are used as markers once the boss is dead or dying.
    /// </summary>
    private int localAtackCount;

    /// <summary>
    /// Set once the barrier attack has been chosen; nothing in this class clears it, so the barrier
    /// phase starts at most once per instance.
    /// </summary>
    private bool defenseAbility;

    /// <summary>
    /// True while the barrier phase is running, that is, while at least one entry of
    /// defenseAbilityFlag is still true.
    /// </summary>
    private bool defenseAbilitySet;

    /// <summary>
    /// Set when AutoAttacking starts an attack; while it is set, Damaged will not interrupt with
    /// the hit animation, and some attack branches clear it once their animation is playing.
    /// </summary>
    private bool attackSet;

    /// <summary>
    /// One flag per barrier emblem, where index i pairs with emblemEffect[i + 2]; a flag is cleared
    /// once its emblem object no longer exists.
    /// </summary>
    private bool[] defenseAbilityFlag;

    /// <summary>
    /// Timer for one barrier cycle: a new emblem is picked at 0, sights are removed after 0.75
    /// seconds, and the timer wraps after 1.75 seconds.
    /// </summary>
    private float defenseAbilityTime;

    /// <summary>
    /// Index of the barrier emblem picked for the current cycle, always in 0 to 5 after a pick.
    /// </summary>
    private int rand_no;

    private bool damageFlag;

    /// <summary>
    /// Number of part-break windows missed during the attack on NinbusuAttack8; it goes from 0 to 2
    /// and selects the ability and the emblem set.
    /// </summary>
    private int ragnaCount;

    /// <summary>
    /// Number of breaking sights still allowed after an attack; it is refilled to 6 when the
    /// barrier phase ends.
    /// </summary>
    private int breakRushCount;

    private bool battleStartVoice;

    private bool battleEndVoice;

    private bool battleDamageVoice;

    private bool battleWinVoice;

    /// <summary>
    /// Raid parameter block read in Start; it supplies the ability numbers used by the damage
    /// steps.
    /// </summary>
    private RaidEnemyParamerterData raid_para;

    /// <summary>
    /// Fixed yaw of 171.7 degrees applied to the boss every frame while NinbusuAttack8 plays.
    /// </summary>
    private readonly Vector3 ragnaAngle = new Vector3(0f, 171.7f, 0f);

    /// <summary>
    /// Per-frame driver. It runs the global checks for timeout, voices and timers first, then a
    /// block for each animation that may be playing, so several blocks can run in one frame, and it
    /// ends by publishing the total damage.
    /// </summary>
    internal override void IndividualAnimationControl()
    {
        // The time left is truncated to whole seconds, so 0.8 seconds left becomes 0 and already
        // counts as expired. Later damage steps also require num > 0.
        int num = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;
        if (num <= 0)
        {
            // Once time runs out this runs every frame: it removes the sights, resets the attack
            // timers of the player and both friends, turns off their AI and sends them to Idle.
            BreakingSightManager.Instance.DestroyAllBreakingSight();
            if (mission.thePlayer != null)
            {
                mission.thePlayer.timeAfterLastAttack = 0f;
                mission.thePlayer.SetAIEnabled(false);
                mission.thePlayer.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
            }
            if (mission.friendA != null)
            {
                mission.friendA.timeAfterLastAttack = 0f;
                mission.friendA.SetAIEnabled(false);
                mission.friendA.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
            }
            if (mission.friendB != null)
            {
                mission.friendB.timeAfterLastAttack = 0f;
                mission.friendB.SetAIEnabled(false);
                mission.friendB.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
            }
            if (!battleEndVoice && attribute.HP > 0f)
            {
                battleEndVoice = true;
            }
        }
        // The battle start voice plays once per instance, guarded by battleStartVoice.
        if (RaidMissionController.Instance.raid_battle_start && !battleStartVoice)
        {
            SoundUtility.PlayNpcVoice("NIMBUS_BATTLE_START");
            battleStartVoice = true;
        }
        if (mission != null && mission.thePlayer != null)
        {
            // The win voice plays once when the player's HP is exactly 0, and it is armed again
            // whenever the player's HP is above 0, so it can play again after a revive.
            if (mission.thePlayer.attribute.HP == 0f)
            {
                if (!battleWinVoice)
                {
                    SoundUtility.PlayNpcVoice("NIMBUS_BATTLE_END");
                    battleWinVoice = true;
                }
            }
            else
            {
                battleWinVoice = false;
            }
        }
        // Before the raid starts, the attack timer is held 1.5 seconds below ATTACK_DELAY, or at 0
        // when the delay is shorter. For example, a delay of 4 holds it at 2.5.
        if (!RaidMissionController.Instance.raid_battle_start)
        {
            if (attribute.ATTACK_DELAY > 1.5f)
            {
                timeAfterLastAttack = attribute.ATTACK_DELAY - 1.5f;
            }
            else
            {
                timeAfterLastAttack = 0f;
            }
        }
        if (mission != null && !mission.isPause)
        {
            // Both clocks are scaled by animator.speed so the timed steps stay in step with a
            // slowed or sped-up animation, and both stop while the mission is paused.
            localTime += Time.deltaTime * animator.speed;
            if (!mission.compulsionIdling)
            {
                totalTime += Time.deltaTime * animator.speed;
            }
        }
        // Back in Idle, an attack that reached at least its first step earns a breaking sight,
        // provided rush charges remain and no sight is shown or disabled. The timeline is then
        // reset for the next attack.
        if (IsCurrentAnimation(EnemyCommonData.Animation.Idle))
        {
            if (localAtackCount > 0 && breakRushCount > 0 && !BreakingSightManager.Instance.IsSightsDisabled() && !BreakingSightManager.Instance.IsBreakingSightExist())
            {
                BreakingSightManager.Instance.ShowBreakingSight(this);
                breakRushCount--;
            }
            localTime = 0f;
            localAtackCount = 0;
            damageFlag = false;
        }
        if (defenseAbilitySet)
        {
            // When all six barrier emblems have been cleared, the phase ends: rush charges are
            // refilled to 6 and any running barrier buff is ended early.
            if (!defenseAbilityFlag[0] && !defenseAbilityFlag[1] && !defenseAbilityFlag[2] && !defenseAbilityFlag[3] && !defenseAbilityFlag[4] && !defenseAbilityFlag[5])
            {
                defenseAbilitySet = false;
                breakRushCount = 6;
                if (IsEnableBuff(BattleBuffType.RaidBoss_NinbusBarrier))
                {
                    NinbusBarrier ninbusBarrier = GetEnableBuff(BattleBuffType.RaidBoss_NinbusBarrier) as NinbusBarrier;
                    ninbusBarrier.ForceEndRequest();
                }
            }
            else
            {
                // A new cycle picks a random emblem that is still live. The loop always ends
                // because the check above guarantees at least one flag is true. The sight is
                // attached to emblemEffect[rand_no + 2] only while time remains.
                if (defenseAbilityTime == 0f)
                {
                    while (true)
                    {
                        rand_no = UnityEngine.Random.Range(0, 6);
                        if (defenseAbilityFlag[rand_no])
                        {
                            break;
                        }
                    }
                    if (num > 0)
                    {
                        BreakingSightManager.Instance.ShowMissileBreakSight(emblemEffect[rand_no + 2]);
                    }
                }
                defenseAbilityTime += Time.deltaTime;
                // This runs on every frame from 0.75 to 1.75 seconds, not just once. The flag is
                // cleared only if the picked emblem object is gone by then; Unity compares
                // destroyed objects equal to null.
                if (defenseAbilityTime > 0.75f)
                {
                    if (emblemEffect[rand_no + 2] == null)
                    {
                        defenseAbilityFlag[rand_no] = false;
                    }
                    BreakingSightManager.Instance.DestroyAllBreakingSight();
                }
                // Wrapping to exactly 0 makes the next frame pick a new emblem. Because Attack1
                // starts the timer at 0.1, the first pick waits one full cycle of about 1.65
                // seconds.
                if (defenseAbilityTime > 1.75f)
                {
                    defenseAbilityTime = 0f;
                }
            }
        }
        if (IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack1))
        {
            if (!IsCurrentAnimation(EnemyCommonData.Animation.Idle))
            {
                attackSet = false;
            }
            // One second into the barrier animation, the six barrier emblems in slots 2 to 7 are
            // replaced with the key 3 prefab, and the barrier phase starts.
            if (localTime >= 1f && localAtackCount == 0)
            {
                if (GetCommonPrefabKey3() != null)
                {
                    mahojinChange("maho3", GetCommonPrefabKey3(), 2);
                    mahojinChange("maho4", GetCommonPrefabKey3(), 3);
                    mahojinChange("maho5", GetCommonPrefabKey3(), 4);
                    mahojinChange("maho6", GetCommonPrefabKey3(), 5);
                    mahojinChange("maho7", GetCommonPrefabKey3(), 6);
                    mahojinChange("maho8", GetCommonPrefabKey3(), 7);
                }
                localAtackCount = 1;
                defenseAbilitySet = true;
                defenseAbilityTime = 0.1f;
            }
        }
        // Timeline shared by the two sword attacks: emblem 0 and a voice at 0.25 s, a hit at 0.45
        // s, emblem 0 swapped for emblem 1 at 0.65 s, a second hit at 0.85 s, and cleanup at 1.05
        // s.
        if (IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack4) || IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack5))
        {
            if (!IsCurrentAnimation(EnemyCommonData.Animation.Idle))
            {
                // A breaking sight is offered only on the first frame of a freshly started attack,
                // because attackSet is cleared right after.
                if (attackSet && breakRushCount > 0 && !BreakingSightManager.Instance.IsSightsDisabled() && !BreakingSightManager.Instance.IsBreakingSightExist())
                {
                    BreakingSightManager.Instance.ShowBreakingSight(this);
                    breakRushCount--;
                }
                attackSet = false;
            }
            if (localTime >= 0.25f && localAtackCount == 0)
            {
                if (GetCommonPrefabKey1() != null)
                {
                    mahojinChange("maho1", GetCommonPrefabKey1(), 0);
                }
                // Random.Range with int bounds excludes the upper bound, so this picks one of
                // three voice lines with equal chance.
                switch (UnityEngine.Random.Range(0, 3))
                {
                case 0:
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUSU_VO_ATK_01");
                    break;
                case 1:
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUSU_VO_ATK_02");
                    break;
                case 2:
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUSU_VO_ATK_03");
                    break;
                }
                localAtackCount = 1;
            }
            if (localTime >= 0.45f && localAtackCount == 1)
            {
                // Each hit needs a live target, an active battle and time left. The stage still
                // advances when these fail, so a skipped hit is not retried later.
                if (targetPC != null && mission.inBattle && num > 0 && targetPC.attribute.HP > 0f)
                {
                    abilityController.abilityTarget = targetPC.attribute;
                    // An existing Ability component is reused and reloaded with ability_1_no
                    // before each hit. One is added only when none is found.
                    Ability ability = base.gameObject.GetComponentInChildren<Ability>();
                    if (ability == null)
                    {
                        ability = base.gameObject.AddComponent<Ability>();
                    }
                    EnemyAbilityData enemyAbilityData = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(raid_para.ability_1_no);
                    ability.SetAbilityData(enemyAbilityData, attribute);
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, attribute, targetPC.attribute);
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUSU_SWORD_HIT");
                }
                localAtackCount = 2;
            }
            if (localTime >= 0.65f && localAtackCount == 2)
            {
                if (GetCommonPrefabKey1() != null)
                {
                    UnityEngine.Object.Destroy(emblemEffect[0].gameObject);
                    mahojinChange("maho2", GetCommonPrefabKey1(), 1);
                }
                localAtackCount = 3;
            }
            if (localTime >= 0.85f && localAtackCount == 3)
            {
                if (targetPC != null && mission.inBattle && num > 0 && targetPC.attribute.HP > 0f)
                {
                    abilityController.abilityTarget = targetPC.attribute;
                    Ability ability = base.gameObject.GetComponentInChildren<Ability>();
                    if (ability == null)
                    {
                        ability = base.gameObject.AddComponent<Ability>();
                    }
                    EnemyAbilityData enemyAbilityData = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(raid_para.ability_1_no);
                    ability.SetAbilityData(enemyAbilityData, attribute);
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, attribute, targetPC.attribute);
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUSU_SWORD_HIT");
                }
                localAtackCount = 4;
            }
            if (localTime >= 1.05f && localAtackCount == 4)
            {
                BreakingSightManager.Instance.DestroyAllBreakingSight();
                if (GetCommonPrefabKey1() != null)
                {
                    UnityEngine.Object.Destroy(emblemEffect[1].gameObject);
                }
                localAtackCount = 5;
            }
        }
        if (IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack6))
        {
            // Using <= 5 lets this attack begin even if counts from an earlier timeline are left
            // over. The emblems for slots 0 and 1 appear at 1.4 s, then the three hits follow at
            // 1.5, 1.7 and 1.9 s.
            if (localTime >= 1.4f && localAtackCount <= 5)
            {
                if (GetCommonPrefabKey1() != null)
                {
                    mahojinChange("maho1", GetCommonPrefabKey1(), 0);
                    mahojinChange("maho2", GetCommonPrefabKey1(), 1);
                }
                switch (UnityEngine.Random.Range(0, 2))
                {
                case 0:
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUDU_VO_ATK2_01");
                    break;
                case 1:
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUDU_VO_ATK2_02");
                    break;
                }
                localAtackCount = 6;
            }
            if (localTime >= 1.5f && localAtackCount == 6)
            {
                abilityController.abilityTarget = targetPC.attribute;
                Ability ability2 = base.gameObject.GetComponentInChildren<Ability>();
                if (ability2 == null)
                {
                    ability2 = base.gameObject.AddComponent<Ability>();
                }
                // These hits use ability_2_no and hit nearby characters as well. If the target is
                // the player, friends A and B are hit too. If the target is a friend, the player
                // is hit too.
                EnemyAbilityData enemyAbilityData2 = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(raid_para.ability_2_no);
                ability2.SetAbilityData(enemyAbilityData2, attribute);
                if (targetPC != null && mission.inBattle && num > 0 && targetPC.attribute.HP > 0f)
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability2, attribute, targetPC.attribute);
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUSU_SWORD_HIT");
                }
                if (targetPC == mission.thePlayer)
                {
                    if (mission.inBattle && num > 0 && mission.friendA != null && mission.friendA.attribute.HP > 0f)
                    {
                        Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability2, attribute, mission.friendA.attribute);
                    }
                    if (mission.inBattle && num > 0 && mission.friendB != null && mission.friendB.attribute.HP > 0f)
                    {
                        Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability2, attribute, mission.friendB.attribute);
                    }
                }
                if (targetPC == mission.friendA || targetPC == mission.friendB)
                {
                    if (mission.inBattle && num > 0 && mission.thePlayer.attribute.HP > 0f)
                    {
                        Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability2, attribute, mission.thePlayer.attribute);
                    }
                }
                localAtackCount = 7;
            }
            if (localTime >= 1.7f && localAtackCount == 7)
            {
                abilityController.abilityTarget = targetPC.attribute;
                Ability ability3 = base.gameObject.GetComponentInChildren<Ability>();
                if (ability3 == null)
                {
                    ability3 = base.gameObject.AddComponent<Ability>();
                }
                EnemyAbilityData enemyAbilityData3 = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(raid_para.ability_2_no);
                ability3.SetAbilityData(enemyAbilityData3, attribute);
                if (targetPC != null && mission.inBattle && num > 0 && targetPC.attribute.HP > 0f)
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability3, attribute, targetPC.attribute);
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUSU_SWORD_HIT");
                }
                if (targetPC == mission.thePlayer)
                {
                    if (mission.inBattle && num > 0 && mission.friendA != null && mission.friendA.attribute.HP > 0f)
                    {
                        Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability3, attribute, mission.friendA.attribute);
                    }
                    if (mission.inBattle && num > 0 && mission.friendB != null && mission.friendB.attribute.HP > 0f)
                    {
                        Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability3, attribute, mission.friendB.attribute);
                    }
                }
                if (targetPC == mission.friendA || targetPC == mission.friendB)
                {
                    if (mission.inBattle && num > 0 && mission.thePlayer.attribute.HP > 0f)
                    {
                        Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability3, attribute, mission.thePlayer.attribute);
                    }
                }
                localAtackCount = 8;
            }
            if (localTime >= 1.9f && localAtackCount == 8)
            {
                abilityController.abilityTarget = targetPC.attribute;
                Ability ability4 = base.gameObject.GetComponentInChildren<Ability>();
                if (ability4 == null)
                {
                    ability4 = base.gameObject.AddComponent<Ability>();
                }
                EnemyAbilityData enemyAbilityData4 = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(raid_para.ability_2_no);
                ability4.SetAbilityData(enemyAbilityData4, attribute);
                if (targetPC != null && mission.inBattle && num > 0 && targetPC.attribute.HP > 0f)
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability4, attribute, targetPC.attribute);
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUSU_SWORD_HIT");
                }
                if (targetPC == mission.thePlayer)
                {
                    if (mission.inBattle && num > 0 && mission.friendA != null && mission.friendA.attribute.HP > 0f)
                    {
                        Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability4, attribute, mission.friendA.attribute);
                    }
                    if (mission.inBattle && num > 0 && mission.friendB != null && mission.friendB.attribute.HP > 0f)
                    {
                        Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability4, attribute, mission.friendB.attribute);
                    }
                }
                if (targetPC == mission.friendA || targetPC == mission.friendB)
                {
                    if (mission.inBattle && num > 0 && mission.thePlayer.attribute.HP > 0f)
                    {
                        Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability4, attribute, mission.thePlayer.attribute);
                    }
                }
                localAtackCount = 9;
            }
            // At 2.1 seconds both sword emblems are removed, which closes this timeline at count
            // 10.
            if (localTime >= 2.1f && localAtackCount == 9)
            {
                if (GetCommonPrefabKey1() != null)
                {
                    UnityEngine.Object.Destroy(emblemEffect[0].gameObject);
                    UnityEngine.Object.Destroy(emblemEffect[1].gameObject);
                }
                localAtackCount = 10;
            }
        }
        if (IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack7))
        {
            // This attack makes the boss invincible and turns on the raid extra camera with fixed
            // position and rotation offsets, both reapplied every frame while it plays. It also
            // resets ragnaCount before the NinbusuAttack8 sequence.
            if (!IsCurrentAnimation(EnemyCommonData.Animation.Idle))
            {
                attackSet = false;
                SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_INVINCIBLE);
            }
            MissionCamera missionCamera = MissionCamera.Instance;
            missionCamera.raidExtraCameraPosOffset.x = 3.5f;
            missionCamera.raidExtraCameraPosOffset.y = 1.5f;
            missionCamera.raidExtraCameraPosOffset.z = -10f;
            missionCamera.raidExtraCameraRotOffset.x = -10f;
            missionCamera.raidExtraCameraRotOffset.y = -10f;
            missionCamera.raidExtraCamera = true;
            ragnaCount = 0;
        }
        if (IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack8))
        {
            // localTime is not reset when moving from NinbusuAttack7 to NinbusuAttack8 and then
            // NinbusuAttack9, so these time marks count from the last reset in AutoAttacking or
            // Idle.
            base.transform.localRotation = Quaternion.Euler(ragnaAngle);
            if (localTime >= 1.5f && localAtackCount == 0)
            {
                // At 1.5 seconds a part-break sight is attached to the scene object named
                // "RightForeArm_eff", and the base emblem set 0 is placed in all eight slots.
                GameObject gameObject = GameObject.Find("RightForeArm_eff");
                BreakingSightManager.Instance.ShowPartsBreakSight(gameObject);
                RagnaEffectSet(ragnaCount);
                localAtackCount = 1;
                SoundUtility.PlaySE("COMBAT_N_NINBUSU_HATUDO");
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    SoundUtility.PlaySE("COMBAT_N_NINBUDU_VO_RAGNAOKE_02");
                }
                else
                {
                    SoundUtility.PlaySE("COMBAT_N_NINBUDU_VO_RAGNAOKE_03");
                }
            }
            if (localTime >= 2f && localAtackCount == 1)
            {
                // A part-break count of 0 means the window was missed, so ragnaCount goes up and
                // the emblems move to the next set. The counter is then reset and a new sight
                // opens for the second window.
                if (RaidMissionController.Instance.partsBreakGet() == 0)
                {
                    ragnaCount++;
                    RagnaEffectSet(ragnaCount);
                }
                BreakingSightManager.Instance.DestroyAllBreakingSight();
                RaidMissionController.Instance.partsBreakReset();
                GameObject gameObject2 = GameObject.Find("RightForeArm_eff");
                BreakingSightManager.Instance.ShowPartsBreakSight(gameObject2);
                localAtackCount = 2;
            }
            // The second window closes at 2.5 seconds. With both windows missed, ragnaCount ends
            // at 2; if the player breaks the part in both windows, it stays at 0.
            if (localTime >= 2.5f && localAtackCount == 2)
            {
                if (RaidMissionController.Instance.partsBreakGet() == 0)
                {
                    ragnaCount++;
                    RagnaEffectSet(ragnaCount);
                }
                BreakingSightManager.Instance.DestroyAllBreakingSight();
                localAtackCount = 3;
            }
            if (localTime >= 3f && localAtackCount == 3)
            {
                // At 3 seconds the boss moves to NinbusuAttack9 itself; the count of 4 carries
                // over into that animation's timeline.
                RequestPlayAnimation(EnemyCommonData.Animation.NinbusuAttack9);
                localAtackCount = 4;
            }
        }
        if (IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack9))
        {
            // At 7 seconds one of two voice lines is picked at random.
            if (localTime >= 7f && localAtackCount == 4)
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    SoundUtility.PlaySE("COMBAT_N_NINBUDU_VO_RAGNAOKE_04");
                }
                else
                {
                    SoundUtility.PlaySE("COMBAT_N_NINBUDU_VO_RAGNAOKE_05");
                }
                localAtackCount = 5;
            }
            if (localTime >= 9f && localAtackCount == 5)
            {
                // Landing at 9 seconds ends invincibility and resolves the strike. Its ability
                // number is ability_3_no plus ragnaCount, so two missed windows use ability_3_no +
                // 2, and any other count uses ability_3_no itself.
                SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_NORMAL);
                SoundUtility.PlaySE("COMBAT_N_NINBUSU_LANDING");
                abilityController.abilityTarget = targetPC.attribute;
                Ability ability5 = base.gameObject.GetComponentInChildren<Ability>();
                if (ability5 == null)
                {
                    ability5 = base.gameObject.AddComponent<Ability>();
                }
                EnemyAbilityData enemyAbilityData5 = null;
                switch (ragnaCount)
                {
                case 2:
                    enemyAbilityData5 = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(raid_para.ability_3_no + 2);
                    if (GetAbilityPrefabKey3d() != null)
                    {
                        impactEffectPrefab = AbilityEffectDefinition.GetEffectPrefab(GetAbilityPrefabKey3d());
                    }
                    break;
                case 1:
                    enemyAbilityData5 = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(raid_para.ability_3_no + 1);
                    if (GetAbilityPrefabKey3d() != null)
                    {
                        impactEffectPrefab = AbilityEffectDefinition.GetEffectPrefab(GetAbilityPrefabKey3d());
                    }
                    break;
                default:
                    enemyAbilityData5 = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(raid_para.ability_3_no);
                    if (GetAbilityPrefabKey3d() != null)
                    {
                        impactEffectPrefab = AbilityEffectDefinition.GetEffectPrefab(GetAbilityPrefabKey3d());
                    }
                    break;
                }
                ability5.SetAbilityData(enemyAbilityData5, attribute);
                // Element damage hits the player, each living friend and, when the cover buff is
                // active, the support character. An impact effect is spawned at each one's
                // position. impactEffect ends up holding only the last one spawned.
                if (mission.inBattle && num > 0 && mission.thePlayer.attribute.HP > 0f)
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability5, attribute, mission.thePlayer.attribute);
                    if (impactEffectPrefab != null)
                    {
                        impactEffect = Utility.Instantiate(RaidMissionController.Instance.transform.parent.gameObject, impactEffectPrefab, mission.thePlayer.transform.position, Quaternion.identity);
                    }
                }
                if (mission.inBattle && num > 0 && mission.friendA != null && mission.friendA.attribute.HP > 0f)
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability5, attribute, mission.friendA.attribute);
                    if (impactEffectPrefab != null)
                    {
                        impactEffect = Utility.Instantiate(RaidMissionController.Instance.transform.parent.gameObject, impactEffectPrefab, mission.friendA.transform.position, Quaternion.identity);
                    }
                }
                if (mission.inBattle && num > 0 && mission.friendB != null && mission.friendB.attribute.HP > 0f)
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability5, attribute, mission.friendB.attribute);
                    if (impactEffectPrefab != null)
                    {
                        impactEffect = Utility.Instantiate(RaidMissionController.Instance.transform.parent.gameObject, impactEffectPrefab, mission.friendB.transform.position, Quaternion.identity);
                    }
                }
                if (mission.thePlayer.IsEnableBuff(BattleBuffType.RaidJobCover_FromAnotherPlayer) && mission.inBattle && num > 0)
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability5, attribute, RaidMissionAbility.Instance.supportChar.attribute);
                    if (impactEffectPrefab != null)
                    {
                        impactEffect = Utility.Instantiate(RaidMissionController.Instance.transform.parent.gameObject, impactEffectPrefab, RaidMissionAbility.Instance.supportChar.transform.position, Quaternion.identity);
                    }
                }
                localAtackCount = 6;
            }
            // Half a second after landing, all eight emblem slots are destroyed and the extra
            // camera is turned off, leaving the count at 7.
            if (localTime >= 9.5f && localAtackCount == 6)
            {
                if (GetAbilityPrefabKey3d() != null)
                {
                    UnityEngine.Object.Destroy(emblemEffect[0].gameObject);
                    UnityEngine.Object.Destroy(emblemEffect[1].gameObject);
                    UnityEngine.Object.Destroy(emblemEffect[2].gameObject);
                    UnityEngine.Object.Destroy(emblemEffect[3].gameObject);
                    UnityEngine.Object.Destroy(emblemEffect[4].gameObject);
                    UnityEngine.Object.Destroy(emblemEffect[5].gameObject);
                    UnityEngine.Object.Destroy(emblemEffect[6].gameObject);
                    UnityEngine.Object.Destroy(emblemEffect[7].gameObject);
                }
                localAtackCount = 7;
                MissionCamera missionCamera2 = MissionCamera.Instance;
                missionCamera2.raidExtraCamera = false;
            }
        }
        if (IsCurrentAnimation(EnemyCommonData.Animation.Damage))
        {
            // When the hit animation plays with the animator's "break" flag set, the sights are
            // removed and the flag is cleared so this happens once.
            if (animator.GetBool("break"))
            {
                BreakingSightManager.Instance.DestroyAllBreakingSight();
                animator.SetBool("break", false);
            }
            if (!damageFlag)
            {
                damageFlag = true;
            }
        }
        // On death, the break flag and sights are cleared every frame. The die animation is
        // requested and raid_boss_die is set only while neither death animation is playing yet.
        // The 9999 marker makes the groggy sound play only once.
        if (!alive)
        {
            animator.SetBool("break", false);
            BreakingSightManager.Instance.DestroyAllBreakingSight();
            if (!IsCurrentAnimation(EnemyCommonData.Animation.NinbusuDieL) && !IsCurrentAnimation(EnemyCommonData.Animation.Die))
            {
                animator.speed = 1f;
                RequestPlayAnimation(EnemyCommonData.Animation.Die);
                RaidMissionController.Instance.raid_boss_die = true;
                if (localAtackCount != 9999)
                {
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUSU_GROGGY1_S");
                    localAtackCount = 9999;
                }
            }
        }
        if (IsCurrentAnimation(EnemyCommonData.Animation.Dead) && localAtackCount != 999)
        {
            localAtackCount = 999;
        }
        // Total damage is the starting HP minus the current HP with the fraction dropped. For
        // example, 500000 minus 123456.7 gives 376544.
        RaidMissionController.Instance.raid_boss_total_damage = RaidMissionController.Instance.raid_boss_init_hp - (int)attribute.HP;
    }

    /// <summary>
    /// Sets up the boss. It records the starting HP for the damage total, caches the mission,
    /// camera and raid parameters, hides the scene objects mahojin_1 to mahojin_8, and prepares
    /// eight empty emblem slots and six raised barrier flags before SetAI.
    /// </summary>
    internal override void Start()
    {
        // The double negation reads as "the current content is ResultRaidMissionContent", and only
        // in that case is battleEndVoice set ahead of time.
        if (!(ContentManager.NowContentId != "ResultRaidMissionContent"))
        {
            battleEndVoice = true;
        }
        enemy_flag = true;
        alive = true;
        finalAbilitySet = false;
        last_attack = 9999;
        VoiceToneSetting();
        breakingSightElapsedTime = 0f;
        mCamera = MissionCamera.Instance;
        mission = MissionController.Instance;
        RaidMissionController.Instance.raid_boss_init_hp = (int)attribute.HP;
        raid_para = RaidMissionController.Instance.raid_enemy_paramerter_data;
        charaController = base.gameObject.GetComponent<CharacterController>();
        dummyErase("mahojin_1");
        dummyErase("mahojin_2");
        dummyErase("mahojin_3");
        dummyErase("mahojin_4");
        dummyErase("mahojin_5");
        dummyErase("mahojin_6");
        dummyErase("mahojin_7");
        dummyErase("mahojin_8");
        emblemEffect = new GameObject[8];
        emblemEffect[0] = null;
        emblemEffect[1] = null;
        emblemEffect[2] = null;
        emblemEffect[3] = null;
        emblemEffect[4] = null;
        emblemEffect[5] = null;
        emblemEffect[6] = null;
        emblemEffect[7] = null;
        defenseAbilityFlag = new bool[6];
        defenseAbilityFlag[0] = true;
        defenseAbilityFlag[1] = true;
        defenseAbilityFlag[2] = true;
        defenseAbilityFlag[3] = true;
        defenseAbilityFlag[4] = true;
        defenseAbilityFlag[5] = true;
        SetAI();
    }

    /// <summary>
    /// Chooses and starts the next attack. It runs only in battle, outside forced idling, with at
    /// least 2 whole seconds left, and while no boss attack animation is playing. Every started
    /// attack resets the shared timeline to stage 0.
    /// </summary>
    internal override void AutoAttacking()
    {
        if (mission != null)
        {
            if (mission.compulsionIdling)
            {
                return;
            }
            if (!mission.inBattle)
            {
                return;
            }
        }
        // Before the raid starts, the timer is held in the same way as in
        // IndividualAnimationControl, and no attack is chosen.
        if (!RaidMissionController.Instance.raid_battle_start)
        {
            if (attribute.ATTACK_DELAY > 1.5f)
            {
                timeAfterLastAttack = attribute.ATTACK_DELAY - 1.5f;
            }
            else
            {
                timeAfterLastAttack = 0f;
            }
            return;
        }
        int num = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;
        if (num >= 2 && !mission.compulsionIdling && !isPlayingNormalAttackAnimation())
        {
            if (IsEnableDebuff(BattleDebuffType.Paralyze))
            {
                Paralyze paralyze = GetEnableDebuff(BattleDebuffType.Paralyze) as Paralyze;
                // A temporary paralysis uses up this attack turn: the timeline and attack timer
                // are reset with no attack started.
                if (paralyze.IsTemporarilyParalyze(true))
                {
                    paralyze.TemporarilyParalyze();
                    localTime = 0f;
                    localAtackCount = 0;
                    timeAfterLastAttack = 0f;
                    return;
                }
            }
            RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
            // The final attack AI takes priority, but not while the barrier phase or its animation
            // is active. A true result ends the turn here.
            if (!defenseAbilitySet && !IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack1) && EnemyFinalAttackAi(true))
            {
                attackSet = true;
                localTime = 0f;
                localAtackCount = 0;
                timeAfterLastAttack = 0f;
                return;
            }
            attack_type = EnemyNormalAi();
            // While the barrier is up, attack type 2 is replaced by 0. This keeps the
            // NinbusuAttack7 sequence from starting during the barrier.
            if ((defenseAbilitySet || IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack1)) && attack_type == 2)
            {
                last_attack = (attack_type = 0);
            }
            // The barrier is picked once HP falls below other_ability_preference_2 percent of max
            // HP, with a chance of other_ability_preference_1 percent per turn. For example, with
            // max HP 100000 and a preference of 50, it becomes possible below 50000 HP.
            if (!defenseAbility && attribute.HP < attribute.HP_MAX * raid_enemy_paramerter_data.other_ability_preference_2 / 100 && UnityEngine.Random.Range(0, 100) < raid_enemy_paramerter_data.other_ability_preference_1)
            {
                last_attack = (attack_type = 999);
                defenseAbility = true;
            }
            if (alive && targetPC != null && targetPC.attribute.HP > 0f)
            {
                attackSet = true;
                switch (attack_type)
                {
                // Barrier start: it plays the ability effect and three camera shakes, places the
                // key 2 emblems in slots 2 to 7, and forces the target to the player. The key 3
                // swap follows one second later in IndividualAnimationControl.
                case 999:
                    RequestPlayAnimation(EnemyCommonData.Animation.NinbusuAttack1);
                    AbilityEffectSet(raid_enemy_paramerter_data.other_ability_no_1);
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0.05f), "isloacl", true, "time", 0.5f, "delay", 0f));
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.05f), "isloacl", true, "time", 1f, "delay", 0.5f));
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.1f, 0.1f, 0.01f), "isloacl", true, "time", 0.6f, "delay", 2f));
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUSU_JIN");
                    if (GetCommonPrefabKey2() != null)
                    {
                        mahojinChange("maho3", GetCommonPrefabKey2(), 2);
                        mahojinChange("maho4", GetCommonPrefabKey2(), 3);
                        mahojinChange("maho5", GetCommonPrefabKey2(), 4);
                        mahojinChange("maho6", GetCommonPrefabKey2(), 5);
                        mahojinChange("maho7", GetCommonPrefabKey2(), 6);
                        mahojinChange("maho8", GetCommonPrefabKey2(), 7);
                    }
                    targetPC = mission.thePlayer;
                    if (raid_enemy_paramerter_data.other_ability1_name_disp != 0)
                    {
                        AbilityEffectNameDisp(raid_enemy_paramerter_data.other_ability_no_1, 0);
                    }
                    break;
                case 0:
                    RequestPlayAnimation(EnemyCommonData.Animation.NinbusuAttack4);
                    // The shake delays are spread across the animation so each shake lines up with
                    // a later swing, not the moment of the request.
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.1f, 0.1f, 0.01f), "isloacl", true, "time", 0.3f, "delay", 0.2f));
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0.05f), "isloacl", true, "time", 0.4f, "delay", 0.5f));
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.05f), "isloacl", true, "time", 0.4f, "delay", 0.9f));
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.1f, 0.1f, 0.01f), "isloacl", true, "time", 0.6f, "delay", 1.3f));
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUSU_SWORD_1");
                    if (raid_enemy_paramerter_data.ability1_name_disp != 0)
                    {
                        AbilityEffectNameDisp(raid_enemy_paramerter_data.ability_1_no, 0);
                    }
                    break;
                case 1:
                    RequestPlayAnimation(EnemyCommonData.Animation.NinbusuAttack5);
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.1f, 0.1f, 0.01f), "isloacl", true, "time", 0.3f, "delay", 0.2f));
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0.05f), "isloacl", true, "time", 0.4f, "delay", 0.5f));
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0.05f), "isloacl", true, "time", 0.4f, "delay", 0.9f));
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.05f), "isloacl", true, "time", 0.6f, "delay", 1.4f));
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.1f, 0.1f, 0.01f), "isloacl", true, "time", 0.6f, "delay", 2f));
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUSU_SWORD_2");
                    if (raid_enemy_paramerter_data.ability2_name_disp != 0)
                    {
                        AbilityEffectNameDisp(raid_enemy_paramerter_data.ability_2_no, 0);
                    }
                    break;
                case 2:
                    // Any sight left on screen is cleared before the NinbusuAttack7 sequence
                    // starts, and the target is forced to the player. The last two shakes, at 10
                    // and 11 seconds, fall near the landing.
                    BreakingSightManager.Instance.DestroyAllBreakingSight();
                    RequestPlayAnimation(EnemyCommonData.Animation.NinbusuAttack7);
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.1f, 0.1f, 0.02f), "isloacl", true, "time", 0.5f, "delay", 1.5f));
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0.03f), "isloacl", true, "time", 0.5f, "delay", 2f));
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.04f), "isloacl", true, "time", 0.5f, "delay", 2.5f));
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.4f, 0.4f, 0.05f), "isloacl", true, "time", 1f, "delay", 10f));
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.1f, 0.1f, 0.01f), "isloacl", true, "time", 0.5f, "delay", 11f));
                    targetPC = mission.thePlayer;
                    SoundUtility.PlaySE("COMBAT_N_NINBUSU_JUMP");
                    SoundUtility.PlaySE("COMBAT_N_NINBUDU_VO_RAGNAOKE_01");
                    if (raid_enemy_paramerter_data.ability3_name_disp != 0)
                    {
                        AbilityEffectNameDisp(raid_enemy_paramerter_data.ability_3_no, 0);
                    }
                    break;
                default:
                    // Any other attack type starts nothing and drops attackSet, but the timeline
                    // reset below still runs.
                    attackSet = false;
                    break;
                }
                localTime = 0f;
                localAtackCount = 0;
                timeAfterLastAttack = 0f;
                damageFlag = false;
                // The part-break counter is reset only outside the barrier phase.
                if (!defenseAbilitySet)
                {
                    RaidMissionController.Instance.partsBreakReset();
                }
            }
            else
            {
                // With no living target, RaidMissionAbility is asked to pick a new target. The
                // boss then always turns toward its target, whichever branch ran.
                RaidMissionAbility.Instance.SetTargetPC(this);
            }
            RaidMissionAbility.Instance.SetTargetAngle(this, 0.5f, 0f);
        }
    }

    /// <summary>
    /// Fills all eight emblem slots from one of three prefab keys: type 0, 1 or 2 picks the a, b or
    /// c key. Any other value, or a null key, leaves the emblems unchanged.
    /// </summary>
    internal void RagnaEffectSet(int type)
    {
        switch (type)
        {
        case 0:
            if (GetAbilityPrefabKey3a() != null)
            {
                mahojinChange("maho1", GetAbilityPrefabKey3a(), 0);
                mahojinChange("maho2", GetAbilityPrefabKey3a(), 1);
                mahojinChange("maho3", GetAbilityPrefabKey3a(), 2);
                mahojinChange("maho4", GetAbilityPrefabKey3a(), 3);
                mahojinChange("maho5", GetAbilityPrefabKey3a(), 4);
                mahojinChange("maho6", GetAbilityPrefabKey3a(), 5);
                mahojinChange("maho7", GetAbilityPrefabKey3a(), 6);
                mahojinChange("maho8", GetAbilityPrefabKey3a(), 7);
            }
            break;
        case 1:
            if (GetAbilityPrefabKey3b() != null)
            {
                mahojinChange("maho1", GetAbilityPrefabKey3b(), 0);
                mahojinChange("maho2", GetAbilityPrefabKey3b(), 1);
                mahojinChange("maho3", GetAbilityPrefabKey3b(), 2);
                mahojinChange("maho4", GetAbilityPrefabKey3b(), 3);
                mahojinChange("maho5", GetAbilityPrefabKey3b(), 4);
                mahojinChange("maho6", GetAbilityPrefabKey3b(), 5);
                mahojinChange("maho7", GetAbilityPrefabKey3b(), 6);
                mahojinChange("maho8", GetAbilityPrefabKey3b(), 7);
            }
            break;
        case 2:
            if (GetAbilityPrefabKey3c() != null)
            {
                mahojinChange("maho1", GetAbilityPrefabKey3c(), 0);
                mahojinChange("maho2", GetAbilityPrefabKey3c(), 1);
                mahojinChange("maho3", GetAbilityPrefabKey3c(), 2);
                mahojinChange("maho4", GetAbilityPrefabKey3c(), 3);
                mahojinChange("maho5", GetAbilityPrefabKey3c(), 4);
                mahojinChange("maho6", GetAbilityPrefabKey3c(), 5);
                mahojinChange("maho7", GetAbilityPrefabKey3c(), 6);
                mahojinChange("maho8", GetAbilityPrefabKey3c(), 7);
            }
            break;
        }
    }

    /// <summary>
    /// Plays the visual effect of one enemy ability on the current target, using the shared Ability
    /// component. It returns true only when a target exists and the mission is in battle, and false
    /// with no effect otherwise.
    /// </summary>
    internal bool AbilityEffectSet(int ability_id)
    {
        bool result = false;
        if (targetPC != null && mission.inBattle)
        {
            abilityController.abilityTarget = targetPC.attribute;
            Ability ability = base.gameObject.GetComponentInChildren<Ability>();
            if (ability == null)
            {
                ability = base.gameObject.AddComponent<Ability>();
            }
            EnemyAbilityData enemyAbilityData = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(ability_id);
            ability.SetAbilityData(enemyAbilityData, attribute);
            abilityController.MakeEffect(ability);
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Deactivates the scene object with the given name. GameObject.Find only returns active
    /// objects, so an inactive or missing name does nothing.
    /// </summary>
    internal void dummyErase(string name)
    {
        GameObject gameObject = GameObject.Find(name);
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Replaces emblem slot no with a new instance of the prefab named by name2, created at the
    /// anchor object named name1 with zero offset and zero rotation. If the prefab lookup returns
    /// null, the old emblem in the slot is kept.
    /// </summary>
    internal void mahojinChange(string name1, string name2, int no)
    {
        GameObject gameObject = GameObject.Find(name1);
        effectRootTransform = gameObject.transform;
        GameObject gameObject2 = AbilityEffectDefinition.GetEffectPrefab(name2);
        if (gameObject2 != null)
        {
            // The old instance in the slot is destroyed first so that each slot holds at most one
            // live emblem.
            if (emblemEffect[no] != null)
            {
                UnityEngine.Object.Destroy(emblemEffect[no].gameObject);
            }
            emblemEffect[no] = Utility.Instantiate(effectRootTransform.gameObject, gameObject2, Vector3.zero, Quaternion.identity);
            emblemEffect[no].transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        }
    }

    /// <summary>
    /// Returns true while any of the ten boss attack or ability animations is playing.
    /// AutoAttacking uses it so that a new attack never cuts off one that is still running.
    /// </summary>
    internal override bool isPlayingNormalAttackAnimation()
    {
        if (IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack1) || IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack4) || IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack5) || IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack6) || IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack7) || IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack8) || IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAttack9) || IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAbilityReady) || IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAbility) || IsCurrentAnimation(EnemyCommonData.Animation.NinbusuAbilityEnd))
        {
            return true;
        }
        return false;
    }

    internal override void Die()
    {
        base.Die();
    }

    internal override void Damaged()
    {
        // The hit animation plays only from Idle, outside forced idling and when no attack has
        // just been started. The first hit that qualifies plays no voice and only turns on the
        // damage voice; after that, each one plays one of four voice lines at random.
        if (!MissionController.Instance.compulsionIdling && IsCurrentAnimation(EnemyCommonData.Animation.Idle) && !attackSet)
        {
            RequestPlayAnimation(EnemyCommonData.Animation.Damage);
            if (battleDamageVoice)
            {
                switch (UnityEngine.Random.Range(0, 4))
                {
                case 0:
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUDU_VO_DMG1_01");
                    break;
                case 1:
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUDU_VO_DMG1_02");
                    break;
                case 2:
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUDU_VO_DMG1_03");
                    break;
                case 3:
                    SoundUtility.PlaySE(base.gameObject, "COMBAT_N_NINBUDU_VO_DMG1_04");
                    break;
                }
            }
            else
            {
                battleDamageVoice = true;
            }
        }
    }

    /// <summary>
    /// Waits 0.9 seconds, with the wait held while the game is paused, then fires the ability
    /// controller.
    /// </summary>
    internal override IEnumerator UseAbility()
    {
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.9f));
        abilityController.Invoke();
        yield return true;
    }

    /// <summary>
    /// Only drops the references to the prefab and the eight emblem slots before the base cleanup.
    /// The emblem objects themselves are not destroyed here.
    /// </summary>
    internal override void OnDestroy()
    {
        impactEffectPrefab = null;
        emblemEffect[0] = null;
        emblemEffect[1] = null;
        emblemEffect[2] = null;
        emblemEffect[3] = null;
        emblemEffect[4] = null;
        emblemEffect[5] = null;
        emblemEffect[6] = null;
        emblemEffect[7] = null;
        base.OnDestroy();
    }
}
