/*
 * Runs one raid boss enemy: AutoAttacking picks the next attack, starts its animation, sets
 * animator triggers that chain follow-up animations, and loads the effect prefabs that attack
 * needs the first time they are used. IndividualAnimationControl then reads which animation is
 * playing and the seconds elapsed in it, and fires each stage of that attack once: damage,
 * effects, camera shake and camera moves, sounds and voice lines. The two methods share state
 * through localTime, localTime2 and localAtackCount, a step counter that each stage checks and
 * advances, and through konoha_type, which AutoAttacking chooses and the later animations read.
 * Start must run first, because it caches the mission, camera and raid parameters, reads tuning
 * constants and records the starting HP that the running damage total is measured against.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Enemy behaviour built on EnemyCommonData; the overrides below replace the shared hooks for
/// attack choice, per-frame animation handling, damage reaction and teardown.
/// </summary>
internal class m_armor_zero_max1 : EnemyCommonData
{
    /// <summary>
    /// Value from EnemyNormalAi: 0, 1 and 2 each start an attack family in AutoAttacking's switch,
    /// and any other value only clears attackSet.
    /// </summary>
    private int attack_type;
    private MissionController mission;
    private MissionCamera mCamera;
    /// <summary>
    /// Loaded in Start only when graphicsQuality is nonzero, so it stays null at quality 0.
    /// </summary>
    internal GameObject smokeEffectPrefab;
    /// <summary>
    /// Fetched once from GetCommonPrefabKey1 when effect preload is on; hoveringEffect holds the
    /// single instance made from it.
    /// </summary>
    internal GameObject hoveringEffectPrefab;
    internal GameObject hoveringEffect;
    /// <summary>
    /// Each effect prefab field is filled lazily in AutoAttacking from its prefab key, and only
    /// while it is still null. A null field makes the matching stage skip its effect, while damage
    /// and sound still happen.
    /// </summary>
    internal GameObject dougurumaEffectPrefab1;
    internal GameObject dougurumaEffectPrefab2;
    internal GameObject dougurumaEffectPrefab3;
    internal GameObject canonEffectPrefabSt;
    internal GameObject canonEffectPrefabLp;
    internal GameObject canonEffectPrefabEd;
    internal GameObject canonEffectPrefabHt;
    /// <summary>
    /// Instance of the cannon loop effect, kept so the end stage of ZeroMaxAttack4 can destroy it
    /// before spawning the end effect.
    /// </summary>
    internal GameObject canonEffect;
    internal GameObject konohaEffectPrefab1;
    internal GameObject konohaEffectPrefab2;
    internal GameObject konohaEffectPrefabSt;
    internal GameObject konohaEffectPrefabLp;
    internal GameObject konohaEffectPrefabSl;
    /// <summary>
    /// Most recent konoha start or loop instance; ZeroMaxAttack10 destroys whichever one is stored
    /// here at its 2.2 second step.
    /// </summary>
    internal GameObject konohaEffect;
    /// <summary>
    /// Seconds since the current attack was requested. It advances only while the mission is
    /// unpaused and is reset to 0 in Idle and whenever AutoAttacking starts an attack.
    /// </summary>
    private float localTime;
    /// <summary>
    /// Second clock that ZeroMaxAttack10 resets at its first step, so that animation's later steps
    /// are timed from that moment and not from the attack request.
    /// </summary>
    private float localTime2;
    /// <summary>
    /// Advances like localTime but also stops while the mission is in compulsion idling, and it is
    /// never reset here.
    /// </summary>
    private float totalTime;
    /// <summary>
    /// Stage counter for the running attack. Each timed stage fires only at a given value and then
    /// moves it forward. ZeroMaxAttack4 uses 300 and above for its repeated cannon hits. The values
    /// 0x270f and 0x3e7 act as markers that make the death sounds play once.
    /// </summary>
    private int localAtackCount;
    /// <summary>
    /// Counts the attacks AutoAttacking has started; while it is 0, a roll of attack type 2 is
    /// rerolled.
    /// </summary>
    private int attack_ai_count;
    /// <summary>
    /// True from the moment an attack is requested until that attack's animation is current and
    /// clears it. While it is true, Damaged will not switch to the Damage animation.
    /// </summary>
    private bool attackSet;
    /// <summary>
    /// Limits the damage reaction to once per stay in Damage; Idle and each new attack clear it.
    /// </summary>
    private bool damageFlag;
    private RaidEnemyParamerterData raid_para;
    /// <summary>
    /// Stays false until the first Damage animation, so the very first hit plays no damage voice
    /// and only sets this flag.
    /// </summary>
    private bool battleDamageVoice;
    /// <summary>
    /// 0 or 1, chosen in AutoAttacking. It is added to ability_3_no and selects the reflect buff
    /// type, the konoha prefab and the log texts.
    /// </summary>
    private int konoha_type;
    /// <summary>
    /// localTime value the next cannon hit waits for: it starts at 3.8 and grows by 0.4 after each
    /// hit.
    /// </summary>
    private float hit_frame;
    /// <summary>
    /// The *_p1 and *_p2 percentages are compared with Random.Range(0, 100), which returns 0 to 99.
    /// A value of 30 gives a 30% chance, 0 never passes and 100 or more always passes. The p1 set
    /// is used when GetEnemyNormalAiType returns true, and the p2 set otherwise.
    /// </summary>
    private int douguruma_p1;
    private int rakkaryusui_p1;
    private int konoha_p1;
    private int douguruma_p2;
    private int rakkaryusui_p2;
    private int konoha_p2;
    /// <summary>
    /// Whole seconds ZeroMaxAttack8 holds before branching. The wait ends once konoha_time is
    /// strictly greater than this value.
    /// </summary>
    private int konoha_wait;
    /// <summary>
    /// HP percentage threshold: the third chained attack can only be triggered while HP is at or
    /// below HP_MAX * rakkaryusui_hp / 100.
    /// </summary>
    private int rakkaryusui_hp;
    /// <summary>
    /// Nonzero enables the NPC voice lines; every voice call in this class checks it.
    /// </summary>
    private int lean_voice;
    /// <summary>
    /// Seconds spent in ZeroMaxAttack8. Exactly 0 marks the frame on which the reflect buff is
    /// attached.
    /// </summary>
    private float konoha_time;
    /// <summary>
    /// Texts 01 to 05 are resolved once in Start. Texts 04 and 05 may have a constant substituted
    /// into them there.
    /// </summary>
    private string konoha_text_01;
    private string konoha_text_02;
    private string konoha_text_03;
    private string konoha_text_04;
    private string konoha_text_05;

    public m_armor_zero_max1()
    {
    }

    /// <summary>
    /// Expects one call per frame, because its clocks add Time.deltaTime. It pins the boss height,
    /// handles timeout, then runs the timed stages of whichever attack animation is current. After
    /// that it handles damage and death, and finally publishes the damage total.
    /// </summary>
    internal override void IndividualAnimationControl()
    {
        // Subtracting (y - 1) along up sets y to exactly 1 and leaves x and z alone; at y = 3.2 it
        // subtracts 2.2, giving 1.
        this.transform.position -= Vector3.up * (this.transform.position.y - 1f);
        // The cast truncates toward zero, so 0.7 seconds left already gives 0. Every damage step
        // below also requires this value to be above 0.
        int num = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;
        // Once time is up, breaking sights are cleared and the player and both friends are stopped
        // with AI off and set to Idle. This is repeated on every call while the time stays at 0 or
        // below.
        if (num <= 0)
        {
            BreakingSightManager.Instance.DestroyAllBreakingSight();
            if (this.mission.thePlayer != null)
            {
                this.mission.thePlayer.timeAfterLastAttack = 0f;
                this.mission.thePlayer.SetAIEnabled(false);
                this.mission.thePlayer.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
            }
            if (this.mission.friendA != null)
            {
                this.mission.friendA.timeAfterLastAttack = 0f;
                this.mission.friendA.SetAIEnabled(false);
                this.mission.friendA.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
            }
            if (this.mission.friendB != null)
            {
                this.mission.friendB.timeAfterLastAttack = 0f;
                this.mission.friendB.SetAIEnabled(false);
                this.mission.friendB.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
            }
        }
        // The hovering effect depends on the raid preload flag and a non-null common key. The
        // prefab is fetched once, and an instance is created only while hoveringEffect is null,
        // which keeps it to a single instance.
        if ((this.mission != null) && (RaidMissionController.Instance.raid_effect_preload && (this.GetCommonPrefabKey1() != null)))
        {
            if (this.hoveringEffectPrefab == null)
            {
                this.hoveringEffectPrefab = AbilityEffectDefinition.GetEffectPrefab(this.GetCommonPrefabKey1());
            }
            if ((this.hoveringEffectPrefab != null) && (this.hoveringEffect == null))
            {
                this.hoveringEffect = Utility.Instantiate(base.gameObject, this.hoveringEffectPrefab, Vector3.zero + (Vector3.down * 1f), Quaternion.identity);
            }
        }
        // Until the raid battle starts, the attack timer is held at ATTACK_DELAY - 1.5, floored at
        // 0. For example, 4.0 gives 2.5, and any delay of 1.5 or less gives 0. AutoAttacking
        // applies the same hold.
        if (!RaidMissionController.Instance.raid_battle_start)
        {
            if (this.attribute.ATTACK_DELAY > 1.5f)
            {
                this.timeAfterLastAttack = this.attribute.ATTACK_DELAY - 1.5f;
            }
            else
            {
                this.timeAfterLastAttack = 0f;
            }
        }
        // Pausing freezes both stage clocks, so stage timings are measured in unpaused seconds.
        if ((this.mission != null) && !this.mission.isPause)
        {
            this.localTime += Time.deltaTime;
            this.localTime2 += Time.deltaTime;
            if (!this.mission.compulsionIdling)
            {
                this.totalTime += Time.deltaTime;
            }
        }
        // Returning to Idle clears the stage state, so the next attack begins at step 0 with fresh
        // clocks.
        if (this.IsCurrentAnimation(Animation.Idle))
        {
            this.localTime = 0f;
            this.localTime2 = 0f;
            this.localAtackCount = 0;
            this.damageFlag = false;
        }
        // ZeroMaxAttack1 has one hit at 1.1 seconds. The count == 0 test makes it fire once, and
        // the count then becomes 1.
        if (this.IsCurrentAnimation(Animation.ZeroMaxAttack1))
        {
            if (!this.IsCurrentAnimation(Animation.Idle))
            {
                this.attackSet = false;
            }
            // The camera shake, the effect and the sound happen even when the damage conditions
            // fail, for example with no time left.
            if ((this.localTime >= 1.1f) && (this.localAtackCount == 0))
            {
                if (((this.targetPC != null) && this.mission.inBattle) && (num > 0))
                {
                    this.abilityController.abilityTarget = this.targetPC.attribute;
                    Ability componentInChildren = base.gameObject.GetComponentInChildren<Ability>();
                    if (componentInChildren == null)
                    {
                        componentInChildren = base.gameObject.AddComponent<Ability>();
                    }
                    // The chained hits use consecutive ability records: ZeroMaxAttack1 uses
                    // ability_1_no, ZeroMaxAttack2 uses +1 and ZeroMaxAttack3 uses +2.
                    EnemyAbilityData data1 = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(this.raid_para.ability_1_no);
                    componentInChildren.SetAbilityData(data1, this.attribute);
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, componentInChildren, this.attribute, this.targetPC.attribute);
                }
                iTween.ShakePosition(this.mCamera.gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0.05f), "isloacl", true, "time", 0.2f, "delay", 0f));
                if (this.dougurumaEffectPrefab1 != null)
                {
                    Utility.Instantiate(this.mission.transform.parent.gameObject, this.dougurumaEffectPrefab1, this.targetPC.damageEffectRoot.position, Quaternion.identity);
                }
                SoundUtility.PlaySE(base.gameObject, "RAIDBOSS_LERAJE_DOUGURUMA_ATTACK1");
                this.localAtackCount = 1;
            }
        }
        // ZeroMaxAttack2 follows ZeroMaxAttack1 through the attack1_2 trigger. localTime is not
        // reset between them unless Idle comes in between, so its 1.5 and 3 second thresholds
        // count from the start of the whole chain. The < tests let it continue from count 1.
        if (this.IsCurrentAnimation(Animation.ZeroMaxAttack2))
        {
            if ((this.localTime >= 1.5f) && (this.localAtackCount < 2))
            {
                this.localAtackCount = 2;
                if (this.lean_voice != 0)
                {
                    SoundUtility.PlayRandomNpcVoice("LEAN_ATTACK");
                }
            }
            if ((this.localTime >= 3f) && (this.localAtackCount < 3))
            {
                if (((this.targetPC != null) && this.mission.inBattle) && (num > 0))
                {
                    this.abilityController.abilityTarget = this.targetPC.attribute;
                    Ability ability2 = base.gameObject.GetComponentInChildren<Ability>();
                    if (ability2 == null)
                    {
                        ability2 = base.gameObject.AddComponent<Ability>();
                    }
                    // The second hit also strikes the other side. If the target is the player,
                    // each living friend is hit as well. If the target is friendA or friendB, the
                    // living player is hit as well, so with friendA targeted friendB is spared. If
                    // the target is none of these, only a living friendA takes the extra hit.
                    EnemyAbilityData data2 = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(this.raid_para.ability_1_no + 1);
                    ability2.SetAbilityData(data2, this.attribute);
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability2, this.attribute, this.targetPC.attribute);
                    if (this.targetPC == this.mission.thePlayer)
                    {
                        if ((this.mission.friendA != null) && (this.mission.friendA.attribute.HP > 0f))
                        {
                            Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability2, this.attribute, this.mission.friendA.attribute);
                        }
                        if ((this.mission.friendB != null) && (this.mission.friendB.attribute.HP > 0f))
                        {
                            Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability2, this.attribute, this.mission.friendB.attribute);
                        }
                    }
                    else if ((this.targetPC == this.mission.friendA) || (this.targetPC == this.mission.friendB))
                    {
                        if (this.mission.thePlayer.attribute.HP > 0f)
                        {
                            Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability2, this.attribute, this.mission.thePlayer.attribute);
                        }
                    }
                    else if ((this.mission.friendA != null) && (this.mission.friendA.attribute.HP > 0f))
                    {
                        Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability2, this.attribute, this.mission.friendA.attribute);
                    }
                }
                iTween.ShakePosition(this.mCamera.gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0.05f), "isloacl", true, "time", 0.5f, "delay", 0f));
                if (this.dougurumaEffectPrefab2 != null)
                {
                    // GameObject.Find looks up the scene by object name. The effect is spawned 2
                    // units below and 4 units back from that object, along world axes.
                    GameObject obj3 = GameObject.Find("Hips");
                    Utility.Instantiate(base.gameObject, this.dougurumaEffectPrefab2, ((obj3.transform.position + (Vector3.down * 2f)) + (Vector3.back * 4f)), Quaternion.identity);
                }
                SoundUtility.PlaySE(base.gameObject, "RAIDBOSS_LERAJE_DOUGURUMA_ATTACK2");
                this.localAtackCount = 3;
            }
        }
        // ZeroMaxAttack3 ends the chain, and its times are also measured from the first attack. At
        // 4.2 seconds it shows the name of ability_1_no + 2 and plays the voice (count 4). At 4.4
        // seconds it deals the heavier hit with a larger shake (count 5).
        if (this.IsCurrentAnimation(Animation.ZeroMaxAttack3))
        {
            if ((this.localTime >= 4.2f) && (this.localAtackCount < 4))
            {
                this.localAtackCount = 4;
                if (this.raid_para.ability1_name_disp != 0)
                {
                    this.AbilityEffectNameDisp(this.raid_para.ability_1_no + 2, 0);
                }
                if (this.lean_voice != 0)
                {
                    SoundUtility.PlayNpcVoice("LEAN_BATTLE_ATTACK_BIG");
                }
            }
            if ((this.localTime >= 4.4f) && (this.localAtackCount < 5))
            {
                if (((this.targetPC != null) && this.mission.inBattle) && (num > 0))
                {
                    this.abilityController.abilityTarget = this.targetPC.attribute;
                    Ability ability3 = base.gameObject.GetComponentInChildren<Ability>();
                    if (ability3 == null)
                    {
                        ability3 = base.gameObject.AddComponent<Ability>();
                    }
                    EnemyAbilityData data3 = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(this.raid_para.ability_1_no + 2);
                    ability3.SetAbilityData(data3, this.attribute);
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability3, this.attribute, this.targetPC.attribute);
                }
                iTween.ShakePosition(this.mCamera.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.05f), "isloacl", true, "time", 0.5f, "delay", 0f));
                if (this.dougurumaEffectPrefab3 != null)
                {
                    Utility.Instantiate(this.mission.transform.parent.gameObject, this.dougurumaEffectPrefab3, this.targetPC.transform.position, Quaternion.identity);
                }
                SoundUtility.PlaySE(base.gameObject, "RAIDBOSS_LERAJE_RAKKARYUSUI");
                this.localAtackCount = 5;
            }
        }
        // ZeroMaxAttack4 is the cannon. It charges at 0.8 seconds (count 1), swings the camera and
        // shows the breaking sight at 1.3 seconds (count 2), and fires at 3.1 seconds (count 300).
        // It then lands repeated hits, spawns the end effects at 5.8 seconds (count 3 to 4) and
        // makes a final hit at 6.1 seconds (count 5).
        if (this.IsCurrentAnimation(Animation.ZeroMaxAttack4))
        {
            if (!this.IsCurrentAnimation(Animation.Idle))
            {
                this.attackSet = false;
            }
            // attackSet was cleared just above whenever this animation is current, so in practice
            // the charge stage is gated by time and count.
            if (((this.localTime > 0.8f) && (this.localAtackCount == 0)) && !this.attackSet)
            {
                GameObject obj4 = GameObject.Find("RightHand");
                if (this.canonEffectPrefabSt != null)
                {
                    Utility.Instantiate(obj4, this.canonEffectPrefabSt, Vector3.right * 0.75f, Quaternion.identity);
                }
                this.localAtackCount = 1;
                // The extra camera is turned on with these position and rotation offsets, speed
                // and type. The next stage replaces them, and the end stage turns the extra camera
                // off.
                this.mCamera.raidExtraCameraPosOffset.x = -0.5f;
                this.mCamera.raidExtraCameraPosOffset.y = 4f;
                this.mCamera.raidExtraCameraPosOffset.z = 15f;
                this.mCamera.raidExtraCameraRotOffset.x = -0.5f;
                this.mCamera.raidExtraCameraRotOffset.y = 0f;
                this.mCamera.raidExtraCameraSpeed = 1.5f;
                this.mCamera.raidExtraCameraType = 0;
                this.mCamera.raidExtraCamera = true;
                SoundUtility.PlaySE(base.gameObject, "RAIDBOSS_LERAJE_CANNON_CHARGE");
            }
            if ((this.localTime > 1.3f) && (this.localAtackCount == 1))
            {
                this.localAtackCount = 2;
                this.mCamera.raidExtraCameraPosOffset.x = 16f;
                this.mCamera.raidExtraCameraPosOffset.y = 5f;
                this.mCamera.raidExtraCameraPosOffset.z = -5f;
                this.mCamera.raidExtraCameraRotOffset.x = 5f;
                this.mCamera.raidExtraCameraRotOffset.y = -40f;
                this.mCamera.raidExtraCameraSpeed = 5f;
                this.mCamera.raidExtraCameraType = 1;
                this.mCamera.raidExtraCamera = true;
                // The sight appears only when the manager does not report sights as disabled. It
                // is cleared again from 2.3 seconds and once more when the cannon fires.
                if (!BreakingSightManager.Instance.IsSightsDisabled())
                {
                    BreakingSightManager.Instance.ShowBreakingSight(this);
                }
            }
            // This check matches on every call from 2.3 to 3.1 seconds while the count is 2, so
            // the sights are cleared repeatedly during that window.
            if ((this.localTime > 2.3f) && (this.localAtackCount == 2))
            {
                BreakingSightManager.Instance.DestroyAllBreakingSight();
            }
            if ((this.localTime > 3.1f) && (this.localAtackCount == 2))
            {
                GameObject obj5 = GameObject.Find("RightHand");
                if (this.canonEffectPrefabLp != null)
                {
                    this.canonEffect = Utility.Instantiate(obj5, this.canonEffectPrefabLp, Vector3.right * 0.75f, Quaternion.Euler(-85f, 70f, 0f));
                }
                SoundUtility.PlaySE(base.gameObject, "RAIDBOSS_LERAJE_CANNON_SHOT");
                iTween.ShakePosition(this.mCamera.gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0.05f), "isloacl", true, "time", 2.7f, "delay", 0f));
                // Setting 300 takes the sequence out of the == 2 stages and into the repeated-hit
                // range tested by >= 300. hit_frame sets the first hit at 3.8 seconds.
                this.localAtackCount = 300;
                this.hit_frame = 3.8f;
                if (this.lean_voice != 0)
                {
                    SoundUtility.PlayNpcVoice("LEAN_BATTLE_ATTACK_BIG");
                }
                BreakingSightManager.Instance.DestroyAllBreakingSight();
            }
            // Each repeated hit uses ability_2_no as an Element attack. It hits the support
            // character, then the player and each friend that is still alive, and only while the
            // battle runs with time left.
            if ((this.localTime > this.hit_frame) && (this.localAtackCount >= 300))
            {
                this.abilityController.abilityTarget = this.targetPC.attribute;
                Ability ability5 = base.gameObject.GetComponentInChildren<Ability>();
                if (ability5 == null)
                {
                    ability5 = base.gameObject.AddComponent<Ability>();
                }
                EnemyAbilityData data5 = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(this.raid_para.ability_2_no);
                ability5.SetAbilityData(data5, this.attribute);
                if (((RaidMissionAbility.Instance.supportChar != null) && this.mission.inBattle) && (num > 0))
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability5, this.attribute, RaidMissionAbility.Instance.supportChar.attribute);
                }
                if ((this.mission.thePlayer.attribute.HP > 0f) && this.mission.inBattle && (num > 0))
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability5, this.attribute, this.mission.thePlayer.attribute);
                }
                if (((this.mission.friendA != null) && (this.mission.friendA.attribute.HP > 0f)) && (this.mission.inBattle && (num > 0)))
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability5, this.attribute, this.mission.friendA.attribute);
                }
                if (((this.mission.friendB != null) && (this.mission.friendB.attribute.HP > 0f)) && (this.mission.inBattle && (num > 0)))
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability5, this.attribute, this.mission.friendB.attribute);
                }
                // The count climbs past 300 while hit_frame moves up by 0.4, so hits land as
                // localTime passes 3.8, 4.2, 4.6, 5.0 and so on. Once hit_frame exceeds 5.4, the
                // count drops to 3. That ends the >= 300 range and unlocks the end stage without a
                // shake for that hit.
                this.localAtackCount++;
                this.hit_frame += 0.4f;
                if (this.hit_frame > 5.4f)
                {
                    this.localAtackCount = 3;
                }
                else
                {
                    iTween.ShakePosition(this.mCamera.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.05f), "isloacl", true, "time", 0.3f, "delay", 0f));
                }
            }
            // The end stage destroys the loop instance, spawns the end effect on the hand and the
            // impact effect at the player's position, and hands the camera back.
            if ((this.localTime > 5.8f) && (this.localAtackCount == 3))
            {
                Object.Destroy(this.canonEffect);
                GameObject obj6 = GameObject.Find("RightHand");
                if (this.canonEffectPrefabEd != null)
                {
                    Utility.Instantiate(obj6, this.canonEffectPrefabEd, Vector3.right * 0.75f, Quaternion.Euler(-85f, 70f, 0f));
                }
                if (this.canonEffectPrefabHt != null)
                {
                    Utility.Instantiate(this.mission.transform.parent.gameObject, this.canonEffectPrefabHt, this.mission.thePlayer.transform.position, Quaternion.identity);
                }
                this.localAtackCount = 4;
                this.mCamera.raidExtraCameraType = 0;
                this.mCamera.raidExtraCameraSpeed = 1f;
                this.mCamera.raidExtraCamera = false;
            }
            // The final blast uses ability_2_no + 1 on the same set of targets. The count of 5
            // matches no later stage, so the cannon sequence ends here.
            if ((this.localTime > 6.1f) && (this.localAtackCount == 4))
            {
                iTween.ShakePosition(this.mCamera.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.1f), "isloacl", true, "time", 0.7f, "delay", 0f));
                this.abilityController.abilityTarget = this.targetPC.attribute;
                Ability ability6 = base.gameObject.GetComponentInChildren<Ability>();
                if (ability6 == null)
                {
                    ability6 = base.gameObject.AddComponent<Ability>();
                }
                EnemyAbilityData data6 = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(this.raid_para.ability_2_no + 1);
                ability6.SetAbilityData(data6, this.attribute);
                if (((RaidMissionAbility.Instance.supportChar != null) && this.mission.inBattle) && (num > 0))
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability6, this.attribute, RaidMissionAbility.Instance.supportChar.attribute);
                }
                if ((this.mission.thePlayer.attribute.HP > 0f) && this.mission.inBattle && (num > 0))
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability6, this.attribute, this.mission.thePlayer.attribute);
                }
                if (((this.mission.friendA != null) && (this.mission.friendA.attribute.HP > 0f)) && (this.mission.inBattle && (num > 0)))
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability6, this.attribute, this.mission.friendA.attribute);
                }
                if (((this.mission.friendB != null) && (this.mission.friendB.attribute.HP > 0f)) && (this.mission.inBattle && (num > 0)))
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability6, this.attribute, this.mission.friendB.attribute);
                }
                SoundUtility.PlaySE(base.gameObject, "RAIDBOSS_LERAJE_CANNON_HIT");
                this.mCamera.raidExtraCameraSpeed = 2f;
                this.localAtackCount = 5;
            }
        }
        // ZeroMaxAttack7 spawns the konoha prefab for konoha_type at its first unpaused moment
        // (count 1). Resetting konoha_time to 0 arms the buff setup in ZeroMaxAttack8.
        if (this.IsCurrentAnimation(Animation.ZeroMaxAttack7))
        {
            if (!this.IsCurrentAnimation(Animation.Idle))
            {
                this.attackSet = false;
            }
            if (((this.localTime > 0f) && (this.localAtackCount == 0)) && !this.attackSet)
            {
                GameObject obj7 = GameObject.Find("Hips");
                if (this.konoha_type == 0)
                {
                    if (this.konohaEffectPrefab1 != null)
                    {
                        Utility.Instantiate(obj7, this.konohaEffectPrefab1, Vector3.zero, Quaternion.identity);
                    }
                }
                else if (this.konohaEffectPrefab2 != null)
                {
                    Utility.Instantiate(obj7, this.konohaEffectPrefab2, Vector3.zero, Quaternion.identity);
                }
                this.localAtackCount = 1;
                this.konoha_time = 0f;
            }
        }
        // While konoha_time is still exactly 0, the first unpaused update sets up ability
        // ability_3_no + konoha_type, zeroes reflect_damage and attaches the physical or element
        // reflect buff. Adding deltaTime afterwards moves past 0, so this setup normally runs
        // once.
        if (this.IsCurrentAnimation(Animation.ZeroMaxAttack8))
        {
            if (!this.mission.isPause)
            {
                if (this.konoha_time == 0f)
                {
                    this.abilityController.abilityTarget = this.targetPC.attribute;
                    Ability ability7 = base.gameObject.GetComponentInChildren<Ability>();
                    if (ability7 == null)
                    {
                        ability7 = base.gameObject.AddComponent<Ability>();
                    }
                    EnemyAbilityData data7 = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(this.raid_para.ability_3_no + this.konoha_type);
                    ability7.SetAbilityData(data7, this.attribute);
                    this.attribute.reflect_damage = 0f;
                    if (this.konoha_type == 0)
                    {
                        this.AttachBuff(BattleBuffType.RaidBoss_LerajeReturnPhysical, ability7);
                    }
                    else
                    {
                        this.AttachBuff(BattleBuffType.RaidBoss_LerajeReturnElement, ability7);
                    }
                }
                this.konoha_time += Time.deltaTime;
            }
            // With konoha_wait = 5, this branch is taken once konoha_time exceeds 5. A positive
            // reflect_damage gathered during the wait fires attack3_1, otherwise attack3_2 fires,
            // and any active reflect buff is ended early.
            if (this.konoha_time > this.konoha_wait)
            {
                if (this.attribute.reflect_damage > 0f)
                {
                    this.animator.SetTrigger("attack3_1");
                }
                else
                {
                    this.animator.SetTrigger("attack3_2");
                }
                if (this.IsEnableBuff(BattleBuffType.RaidBoss_LerajeReturnPhysical))
                {
                    LerajeReturnPhysical buff = this.GetEnableBuff(BattleBuffType.RaidBoss_LerajeReturnPhysical) as LerajeReturnPhysical;
                    buff.ForceEndRequest();
                }
                if (this.IsEnableBuff(BattleBuffType.RaidBoss_LerajeReturnElement))
                {
                    LerajeReturnElement element = this.GetEnableBuff(BattleBuffType.RaidBoss_LerajeReturnElement) as LerajeReturnElement;
                    element.ForceEndRequest();
                }
            }
        }
        // ZeroMaxAttack10 starts only when the count is 1, which ZeroMaxAttack7 set. From there,
        // localTime2 drives the start effect and log text, then the loop effect at 0.05, the slash
        // at 0.1 and the damage at 0.22. The boss is invincible from 0.3 seconds until normal
        // guard returns at 2.2 seconds, when the last konoha instance is destroyed.
        if (this.IsCurrentAnimation(Animation.ZeroMaxAttack10))
        {
            if ((this.localTime >= 0f) && (this.localAtackCount == 1))
            {
                if (this.raid_para.ability3_name_disp != 0)
                {
                    AbilityManager.Instance.ShowAbilityName(this.konoha_text_01);
                }
                if (this.konohaEffectPrefabSt != null)
                {
                    GameObject obj8 = GameObject.Find("Hips");
                    this.konohaEffect = Utility.Instantiate(obj8, this.konohaEffectPrefabSt, Vector3.zero, Quaternion.identity);
                }
                SoundUtility.PlaySE(base.gameObject, "RAIDBOSS_LERAJE_KONOHA_ATTACK");
                if (this.lean_voice != 0)
                {
                    SoundUtility.PlayNpcVoice("LEAN_BATTLE_SPECIALMOVE_2");
                }
                this.localAtackCount = 2;
                this.localTime2 = 0f;
                GameObject obj9 = Object.Instantiate(RaidMissionAbility.Instance.LogUIPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
                obj9.transform.parent = this.mission.uiParent;
                obj9.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                // The log text matches the reflect type: konoha_text_02 for type 0 and
                // konoha_text_03 for type 1.
                if (this.konoha_type == 0)
                {
                    obj9.transform.Find("RaidLogLabel").GetComponent<UILabel>().text = this.konoha_text_02;
                }
                else
                {
                    obj9.transform.Find("RaidLogLabel").GetComponent<UILabel>().text = this.konoha_text_03;
                }
            }
            if ((this.localTime2 >= 0.05f) && (this.localAtackCount == 2))
            {
                if (this.konohaEffectPrefabLp != null)
                {
                    GameObject obj10 = GameObject.Find("Hips");
                    this.konohaEffect = Utility.Instantiate(obj10, this.konohaEffectPrefabLp, Vector3.zero, Quaternion.identity);
                }
                this.localAtackCount = 3;
            }
            if ((this.localTime2 >= 0.1f) && (this.localAtackCount == 3))
            {
                if (this.konohaEffectPrefabSl != null)
                {
                    Utility.Instantiate(this.mission.transform.parent.gameObject, this.konohaEffectPrefabSl, base.transform.position, Quaternion.identity);
                }
                this.localAtackCount = 4;
            }
            if ((this.localTime2 >= 0.22f) && (this.localAtackCount == 4))
            {
                if (((this.targetPC != null) && this.mission.inBattle) && (num > 0))
                {
                    // This reuses the Ability component that ZeroMaxAttack8 set up with the konoha
                    // ability record, instead of loading one again.
                    Ability ability8 = base.gameObject.GetComponentInChildren<Ability>();
                    // The stored reflect damage is truncated into the ability's fixed value, so
                    // 1234.7 becomes 1234. Every target then takes that fixed amount.
                    ability8.VARIABLE_3 = (int)this.attribute.reflect_damage;
                    if (((RaidMissionAbility.Instance.supportChar != null) && this.mission.inBattle) && (num > 0))
                    {
                        Damage.MeleeAbilityFixDamage(ability8, this.attribute, RaidMissionAbility.Instance.supportChar.attribute, 0f);
                    }
                    // Only the player is spared while in the Dodge state; the support character
                    // and the friends have no such check.
                    if (((this.mission.thePlayer.attribute.HP > 0f) && this.mission.inBattle) && ((num > 0) && (this.mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.Dodge)))
                    {
                        Damage.MeleeAbilityFixDamage(ability8, this.attribute, this.mission.thePlayer.attribute, 0f);
                    }
                    if (((this.mission.friendA != null) && (this.mission.friendA.attribute.HP > 0f)) && (this.mission.inBattle && (num > 0)))
                    {
                        Damage.MeleeAbilityFixDamage(ability8, this.attribute, this.mission.friendA.attribute, 0f);
                    }
                    if (((this.mission.friendB != null) && (this.mission.friendB.attribute.HP > 0f)) && (this.mission.inBattle && (num > 0)))
                    {
                        Damage.MeleeAbilityFixDamage(ability8, this.attribute, this.mission.friendB.attribute, 0f);
                    }
                }
                this.localAtackCount = 5;
            }
            if ((this.localTime2 >= 0.3f) && (this.localAtackCount == 5))
            {
                this.SetGuardStatus(GUARD_STATUS.GUARD_STATUS_INVINCIBLE);
                this.localAtackCount = 6;
            }
            if ((this.localTime2 >= 2.2f) && (this.localAtackCount == 6))
            {
                this.SetGuardStatus(GUARD_STATUS.GUARD_STATUS_NORMAL);
                Object.Destroy(this.konohaEffect);
                this.localAtackCount = 7;
            }
        }
        // ZeroMaxAttack12 only clears attackSet.
        if (this.IsCurrentAnimation(Animation.ZeroMaxAttack12) && !this.IsCurrentAnimation(Animation.Idle))
        {
            this.attackSet = false;
        }
        // Entering Damage clears a pending break flag together with the breaking sights. The
        // damage voice is handled once per visit through damageFlag, and the first visit ever only
        // sets battleDamageVoice.
        if (this.IsCurrentAnimation(Animation.Damage))
        {
            if (this.animator.GetBool("break"))
            {
                BreakingSightManager.Instance.DestroyAllBreakingSight();
                this.animator.SetBool("break", false);
            }
            if (!this.damageFlag)
            {
                this.damageFlag = true;
                if (this.battleDamageVoice)
                {
                    if (this.lean_voice != 0)
                    {
                        SoundUtility.PlayRandomNpcVoice("LEAN_DAMAGE");
                    }
                }
                else
                {
                    this.battleDamageVoice = true;
                }
            }
        }
        // After death, the break flag and sights are cleared on every call. Die is requested
        // unless a death animation is already playing, and raid_boss_die is set. The 0x270f marker
        // in localAtackCount makes the death sound, voice and shake happen once even if Die is
        // requested again.
        if (!this.alive)
        {
            this.animator.SetBool("break", false);
            BreakingSightManager.Instance.DestroyAllBreakingSight();
            if (!this.IsCurrentAnimation(Animation.ZeroMaxDieL) && !this.IsCurrentAnimation(Animation.Die))
            {
                this.animator.speed = 1f;
                this.RequestPlayAnimation(Animation.Die);
                RaidMissionController.Instance.raid_boss_die = true;
                if (this.localAtackCount != 0x270f)
                {
                    SoundUtility.PlaySE(base.gameObject, "RAIDBOSS_LERAJE_DEAD");
                    if (this.lean_voice != 0)
                    {
                        SoundUtility.PlayNpcVoice("LEAN_BATTLE_KNOCKOUT_DEAD");
                    }
                    this.localAtackCount = 0x270f;
                    iTween.ShakePosition(this.mCamera.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.01f), "isloacl", true, "time", 1f, "delay", 0.3f));
                }
            }
        }
        // The Dead animation plays its sound once, guarded by a separate marker value.
        if (this.IsCurrentAnimation(Animation.Dead) && (this.localAtackCount != 0x3e7))
        {
            SoundUtility.PlaySE(base.gameObject, "RAIDBOSS_LERAJE_DEAD");
            this.localAtackCount = 0x3e7;
        }
        // The damage total is the HP recorded in Start minus the current HP truncated to int. For
        // example, 500000 minus 123456.8 gives 500000 - 123456 = 376544.
        RaidMissionController.Instance.raid_boss_total_damage = RaidMissionController.Instance.raid_boss_init_hp - ((int)this.attribute.HP);
    }

    /// <summary>
    /// Sets the alive and enemy flags, reads the percentages, timing, HP threshold and voice switch
    /// from the constant database, and resolves the log texts. It caches the camera, mission and
    /// raid parameters and stores the current HP as the raid's starting HP. It ends with SetAI.
    /// </summary>
    internal override void Start()
    {
        SaveData saveData = SaveDataManager.SaveData;
        this.enemy_flag = true;
        this.alive = true;
        this.finalAbilitySet = false;
        this.last_attack = 0x270f;
        this.VoiceToneSetting();
        this.douguruma_p1 = Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_DOUGURUMA2_PARCENT_AI1").IntValue;
        this.rakkaryusui_p1 = Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_RAKKARYUSUI_PARCENT_AI1").IntValue;
        this.konoha_p1 = Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_KONOHA_PARCENT_AI1").IntValue;
        this.douguruma_p2 = Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_DOUGURUMA2_PARCENT_AI2").IntValue;
        this.rakkaryusui_p2 = Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_RAKKARYUSUI_PARCENT_AI2").IntValue;
        this.konoha_p2 = Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_KONOHA_PARCENT_AI2").IntValue;
        this.konoha_wait = Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_KONOHA_TIME").IntValue;
        this.rakkaryusui_hp = Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_RAKKARYUSUI_HP").IntValue;
        this.konoha_text_01 = TextDatabase.Change("C_RAID_MISSION_ARMOR_ZERO_MAX_MESSAGE_01");
        this.konoha_text_02 = TextDatabase.Change("C_RAID_MISSION_ARMOR_ZERO_MAX_MESSAGE_02");
        this.konoha_text_03 = TextDatabase.Change("C_RAID_MISSION_ARMOR_ZERO_MAX_MESSAGE_03");
        // When the guard constant is below 100, texts 04 and 05 are built with its value
        // substituted for {0}; a value of 50 inserts "50". Otherwise the fixed texts 06 and 07 are
        // used.
        if (Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_KONOHA_DAMAGE_GUARD").IntValue < 100)
        {
            this.konoha_text_04 = TextDatabase.Change("C_RAID_MISSION_ARMOR_ZERO_MAX_MESSAGE_04").Replace("{0}", Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_KONOHA_DAMAGE_GUARD").IntValue.ToString());
            this.konoha_text_05 = TextDatabase.Change("C_RAID_MISSION_ARMOR_ZERO_MAX_MESSAGE_05").Replace("{0}", Database<GameConstantDatabase, GameConstantData>.Get("ARMOR_ZERO_MAX_KONOHA_DAMAGE_GUARD").IntValue.ToString());
        }
        else
        {
            this.konoha_text_04 = TextDatabase.Change("C_RAID_MISSION_ARMOR_ZERO_MAX_MESSAGE_06");
            this.konoha_text_05 = TextDatabase.Change("C_RAID_MISSION_ARMOR_ZERO_MAX_MESSAGE_07");
        }
        this.lean_voice = Database<GameConstantDatabase, GameConstantData>.Get("RAID_LERAJE_LEAN_BATTLE_VOICE").IntValue;
        this.breakingSightElapsedTime = 0f;
        this.mCamera = MissionCamera.Instance;
        this.mission = MissionController.Instance;
        RaidMissionController.Instance.raid_boss_init_hp = (int)this.attribute.HP;
        this.raid_para = RaidMissionController.Instance.raid_enemy_paramerter_data;
        if (saveData.graphicsQuality != 0)
        {
            this.smokeEffectPrefab = Resources.Load("Mission/System/AbilityEffect/common_effect/co_smoke02") as GameObject;
        }
        this.charaController = base.GetComponent<CharacterController>();
        this.SetAI();
    }

    /// <summary>
    /// Does nothing during compulsion idling or outside battle. Before the raid starts it holds the
    /// attack timer. Once the raid has started, it picks and requests a new attack only when no
    /// attack animation and no Damage animation is playing.
    /// </summary>
    internal override void AutoAttacking()
    {
        if (this.mission != null)
        {
            if (this.mission.compulsionIdling)
            {
                return;
            }
            if (!this.mission.inBattle)
            {
                return;
            }
        }
        if (!RaidMissionController.Instance.raid_battle_start)
        {
            if (this.attribute.ATTACK_DELAY > 1.5f)
            {
                this.timeAfterLastAttack = this.attribute.ATTACK_DELAY - 1.5f;
            }
            else
            {
                this.timeAfterLastAttack = 0f;
            }
        }
        else if (!this.isPlayingNormalAttackAnimation() && !this.IsCurrentAnimation(Animation.Damage))
        {
            // The cast truncates, so 1.9 seconds left gives 1 and blocks new attacks. No attack
            // starts in the last two seconds.
            if ((int)RaidMissionTimeoutMonitor.Instance.timeLeft >= 2)
            {
                if (this.IsEnableDebuff(BattleDebuffType.Paralyze))
                {
                    Paralyze debuff = this.GetEnableDebuff(BattleDebuffType.Paralyze) as Paralyze;
                    // A temporary paralyze uses up this chance to attack and resets the stage
                    // clocks and the attack timer.
                    if (debuff.IsTemporarilyParalyze(true))
                    {
                        debuff.TemporarilyParalyze();
                        this.localTime = 0f;
                        this.localTime2 = 0f;
                        this.localAtackCount = 0;
                        this.timeAfterLastAttack = 0f;
                        return;
                    }
                }
                // While attack_ai_count is 0, a result of 2 is rerolled, so the first attack is
                // type 0, 1 or another value.
                do
                {
                    this.attack_type = this.EnemyNormalAi();
                }
                while ((this.attack_ai_count == 0) && (this.attack_type == 2));
                // In standalone mode at raid level 2, the rolled type is replaced with 2 every
                // time, including for the first attack.
                if (this.mission.standAloneMode && (RaidMissionController.Instance.raid_lv == 2))
                {
                    this.attack_type = 2;
                }
                // An attack starts only against a living target; otherwise SetTargetPC is asked to
                // pick a new target.
                if ((this.alive && (this.targetPC != null)) && (this.targetPC.attribute.HP > 0f))
                {
                    this.attackSet = true;
                    switch (this.attack_type)
                    {
                        // Type 0 requests ZeroMaxAttack1. With the douguruma percentage, it also
                        // sets attack1_2 to chain ZeroMaxAttack2. Only then, if a second roll
                        // passes and HP is at or below the threshold, it sets attack1_3 for
                        // ZeroMaxAttack3. For example, with HP_MAX 100000 and rakkaryusui_hp 30,
                        // the third attack needs HP of 30000 or less.
                        case 0:
                            this.RequestPlayAnimation(Animation.ZeroMaxAttack1);
                            if ((this.GetAbilityPrefabKey1a() != null) && (this.dougurumaEffectPrefab1 == null))
                            {
                                this.dougurumaEffectPrefab1 = AbilityEffectDefinition.GetEffectPrefab(this.GetAbilityPrefabKey1a());
                            }
                            {
                                int num;
                                int num2;
                                if (this.GetEnemyNormalAiType())
                                {
                                    num = this.douguruma_p1;
                                    num2 = this.rakkaryusui_p1;
                                }
                                else
                                {
                                    num = this.douguruma_p2;
                                    num2 = this.rakkaryusui_p2;
                                }
                                if (Random.Range(0, 100) < num)
                                {
                                    if ((this.GetAbilityPrefabKey1b() != null) && (this.dougurumaEffectPrefab2 == null))
                                    {
                                        this.dougurumaEffectPrefab2 = AbilityEffectDefinition.GetEffectPrefab(this.GetAbilityPrefabKey1b());
                                    }
                                    this.animator.SetTrigger("attack1_2");
                                    if ((Random.Range(0, 100) < num2) && (this.attribute.HP <= ((this.attribute.HP_MAX * this.rakkaryusui_hp) / 100)))
                                    {
                                        if ((this.GetAbilityPrefabKey1c() != null) && (this.dougurumaEffectPrefab3 == null))
                                        {
                                            this.dougurumaEffectPrefab3 = AbilityEffectDefinition.GetEffectPrefab(this.GetAbilityPrefabKey1c());
                                        }
                                        this.animator.SetTrigger("attack1_3");
                                    }
                                }
                                // Two shakes are queued at once: a light one now and a stronger
                                // one delayed by 1.3 seconds.
                                iTween.ShakePosition(this.mCamera.gameObject, iTween.Hash("amount", new Vector3(0.1f, 0.1f, 0.05f), "isloacl", true, "time", 0.5f, "delay", 0f));
                                iTween.ShakePosition(this.mCamera.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.05f), "isloacl", true, "time", 0.4f, "delay", 1.3f));
                                RaidMissionAbility.Instance.SetTargetAngle(this, 0.5f, 0f);
                                if (this.raid_para.ability1_name_disp != 0)
                                {
                                    this.AbilityEffectNameDisp(this.raid_para.ability_1_no, 0);
                                }
                                if (this.lean_voice != 0)
                                {
                                    SoundUtility.PlayRandomNpcVoice("LEAN_ATTACK");
                                }
                                SoundUtility.PlaySE(base.gameObject, "RAIDBOSS_LERAJE_DOUKURUMA_CHARGE");
                                break;
                            }
                        // Type 1 requests the cannon ZeroMaxAttack4, loads its four prefabs,
                        // retargets the player and shows the ability_2_no name.
                        case 1:
                            this.RequestPlayAnimation(Animation.ZeroMaxAttack4);
                            if ((this.GetAbilityPrefabKey2a() != null) && (this.canonEffectPrefabSt == null))
                            {
                                this.canonEffectPrefabSt = AbilityEffectDefinition.GetEffectPrefab(this.GetAbilityPrefabKey2a());
                            }
                            if ((this.GetAbilityPrefabKey2b() != null) && (this.canonEffectPrefabLp == null))
                            {
                                this.canonEffectPrefabLp = AbilityEffectDefinition.GetEffectPrefab(this.GetAbilityPrefabKey2b());
                            }
                            if ((this.GetAbilityPrefabKey2c() != null) && (this.canonEffectPrefabEd == null))
                            {
                                this.canonEffectPrefabEd = AbilityEffectDefinition.GetEffectPrefab(this.GetAbilityPrefabKey2c());
                            }
                            if ((this.GetAbilityPrefabKey2d() != null) && (this.canonEffectPrefabHt == null))
                            {
                                this.canonEffectPrefabHt = AbilityEffectDefinition.GetEffectPrefab(this.GetAbilityPrefabKey2d());
                            }
                            this.targetPC = this.mission.thePlayer;
                            RaidMissionAbility.Instance.SetTargetAngle(this, 0.5f, 0f);
                            if (this.raid_para.ability2_name_disp != 0)
                            {
                                this.AbilityEffectNameDisp(this.raid_para.ability_2_no, 0);
                            }
                            if (this.lean_voice != 0)
                            {
                                SoundUtility.PlayNpcVoice("LEAN_BATTLE_SPECIALMOVE_KILLSIGHT");
                            }
                            break;
                        // Type 2 requests ZeroMaxAttack7 and chooses konoha_type from the player's
                        // combat stance. A passing roll makes the type match the stance, with
                        // Physical giving 0; a failing roll gives the other type. With konoha_p1
                        // at 70 and a Physical player, that means a 70% chance of type 0 and a 30%
                        // chance of type 1.
                        case 2:
                            this.RequestPlayAnimation(Animation.ZeroMaxAttack7);
                            iTween.ShakePosition(this.mCamera.gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0.05f), "isloacl", true, "time", 0.7f, "delay", 0f));
                            RaidMissionAbility.Instance.SetTargetAngle(this, 0.5f, 0f);
                            {
                                int num3;
                                if (this.GetEnemyNormalAiType())
                                {
                                    num3 = this.konoha_p1;
                                }
                                else
                                {
                                    num3 = this.konoha_p2;
                                }
                                if (Random.Range(0, 100) < num3)
                                {
                                    if (this.mission.thePlayer.combatStance == RaidMissionBase.CombatStance.Physical)
                                    {
                                        this.konoha_type = 0;
                                    }
                                    else
                                    {
                                        this.konoha_type = 1;
                                    }
                                }
                                else if (this.mission.thePlayer.combatStance == RaidMissionBase.CombatStance.Physical)
                                {
                                    this.konoha_type = 1;
                                }
                                else
                                {
                                    this.konoha_type = 0;
                                }
                            }
                            // With name display on, a log entry is parented under the mission UI
                            // at half scale, showing text 04 for type 0 or 05 for type 1, along
                            // with the name of ability_3_no + konoha_type.
                            if (this.raid_para.ability3_name_disp != 0)
                            {
                                GameObject obj2 = Object.Instantiate(RaidMissionAbility.Instance.LogUIPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
                                obj2.transform.parent = this.mission.uiParent;
                                obj2.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                                if (this.konoha_type == 0)
                                {
                                    obj2.transform.Find("RaidLogLabel").GetComponent<UILabel>().text = this.konoha_text_04;
                                }
                                else
                                {
                                    obj2.transform.Find("RaidLogLabel").GetComponent<UILabel>().text = this.konoha_text_05;
                                }
                                this.AbilityEffectNameDisp(this.raid_para.ability_3_no + this.konoha_type, 0);
                            }
                            if ((this.GetAbilityPrefabKey3a() != null) && (this.konohaEffectPrefab1 == null))
                            {
                                this.konohaEffectPrefab1 = AbilityEffectDefinition.GetEffectPrefab(this.GetAbilityPrefabKey3a());
                            }
                            if ((this.GetAbilityPrefabKey3b() != null) && (this.konohaEffectPrefab2 == null))
                            {
                                this.konohaEffectPrefab2 = AbilityEffectDefinition.GetEffectPrefab(this.GetAbilityPrefabKey3b());
                            }
                            if ((this.GetAbilityPrefabKey3c() != null) && (this.konohaEffectPrefabSt == null))
                            {
                                this.konohaEffectPrefabSt = AbilityEffectDefinition.GetEffectPrefab(this.GetAbilityPrefabKey3c());
                            }
                            if ((this.GetAbilityPrefabKey3d() != null) && (this.konohaEffectPrefabLp == null))
                            {
                                this.konohaEffectPrefabLp = AbilityEffectDefinition.GetEffectPrefab(this.GetAbilityPrefabKey3d());
                            }
                            if ((this.GetAbilityPrefabKey3e() != null) && (this.konohaEffectPrefabSl == null))
                            {
                                this.konohaEffectPrefabSl = AbilityEffectDefinition.GetEffectPrefab(this.GetAbilityPrefabKey3e());
                            }
                            SoundUtility.PlaySE(base.gameObject, "RAIDBOSS_LERAJE_KONOHA_CHARGE");
                            if (this.lean_voice != 0)
                            {
                                SoundUtility.PlayNpcVoice("LEAN_BATTLE_SPECIALMOVE_1");
                            }
                            // The player becomes the target of this attack whatever target was
                            // chosen before.
                            this.targetPC = this.mission.thePlayer;
                            break;
                        // An unknown type only clears attackSet, but the resets below still run
                        // and still count as an attack.
                        default:
                            this.attackSet = false;
                            break;
                    }
                    // These resets start the new attack's stages from 0 and restart the attack
                    // timer. The counter increase ends the first-attack reroll.
                    this.localTime = 0f;
                    this.localTime2 = 0f;
                    this.localAtackCount = 0;
                    this.timeAfterLastAttack = 0f;
                    this.attack_ai_count++;
                    this.damageFlag = false;
                }
                else
                {
                    RaidMissionAbility.Instance.SetTargetPC(this);
                }
            }
        }
    }

    /// <summary>
    /// Sets up the given ability against the current target and has the ability controller make its
    /// effect. It returns true when that happened and false when there is no target or the battle
    /// is not running.
    /// </summary>
    internal bool AbilityEffectSet(int ability_id)
    {
        bool flag = false;
        if ((this.targetPC != null) && this.mission.inBattle)
        {
            this.abilityController.abilityTarget = this.targetPC.attribute;
            Ability componentInChildren = base.gameObject.GetComponentInChildren<Ability>();
            if (componentInChildren == null)
            {
                componentInChildren = base.gameObject.AddComponent<Ability>();
            }
            EnemyAbilityData data = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(ability_id);
            componentInChildren.SetAbilityData(data, this.attribute);
            this.abilityController.MakeEffect(componentInChildren);
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Reports whether any attack animation of this boss is current. AutoAttacking uses it to avoid
    /// starting a new attack over a running one. Die and Damage are not in the list.
    /// </summary>
    internal override bool isPlayingNormalAttackAnimation()
    {
        if (this.IsCurrentAnimation(Animation.ZeroMaxAttack1, false) || this.IsCurrentAnimation(Animation.ZeroMaxAttack1E) || this.IsCurrentAnimation(Animation.ZeroMaxAttack2) || this.IsCurrentAnimation(Animation.ZeroMaxAttack2E) || this.IsCurrentAnimation(Animation.ZeroMaxAttack3) || this.IsCurrentAnimation(Animation.ZeroMaxAttack4) || this.IsCurrentAnimation(Animation.ZeroMaxAttack7) || this.IsCurrentAnimation(Animation.ZeroMaxAttack8) || this.IsCurrentAnimation(Animation.ZeroMaxAttack10) || this.IsCurrentAnimation(Animation.ZeroMaxAttack11) || this.IsCurrentAnimation(Animation.ZeroMaxAttack12) || this.IsCurrentAnimation(Animation.ZeroMaxAttack13) || this.IsCurrentAnimation(Animation.ZeroMaxAttack14))
        {
            return true;
        }
        return false;
    }

    internal override void Die()
    {
        base.Die();
    }

    /// <summary>
    /// A hit switches to Damage only from Idle, outside compulsion idling, and only while no attack
    /// request is pending, so hits never interrupt an attack that is starting.
    /// </summary>
    internal override void Damaged()
    {
        if (!MissionController.Instance.compulsionIdling && (this.IsCurrentAnimation(Animation.Idle) && !this.attackSet))
        {
            this.RequestPlayAnimation(Animation.Damage);
        }
    }

    /// <summary>
    /// Waits 0.9 seconds of unpaused time before invoking the ability controller.
    /// </summary>
    internal override IEnumerator UseAbility()
    {
        yield return this.StartCoroutine(this.WaitForSecondsAndBoundByPause(0.9f));
        this.abilityController.Invoke();
        yield return true;
    }

    /// <summary>
    /// Drops the references to every prefab before the base teardown. The instance fields
    /// hoveringEffect, canonEffect and konohaEffect are not touched here.
    /// </summary>
    internal override void OnDestroy()
    {
        this.smokeEffectPrefab = null;
        this.hoveringEffectPrefab = null;
        this.dougurumaEffectPrefab1 = null;
        this.dougurumaEffectPrefab2 = null;
        this.dougurumaEffectPrefab3 = null;
        this.canonEffectPrefabSt = null;
        this.canonEffectPrefabLp = null;
        this.canonEffectPrefabEd = null;
        this.canonEffectPrefabHt = null;
        this.konohaEffectPrefab1 = null;
        this.konohaEffectPrefab2 = null;
        this.konohaEffectPrefabSt = null;
        this.konohaEffectPrefabLp = null;
        this.konohaEffectPrefabSl = null;
        base.OnDestroy();
    }
}
