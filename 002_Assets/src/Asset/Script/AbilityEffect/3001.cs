/*
 * Runs three enemy abilities as MakeEffect coroutines built on AbilityEffectEx, and each has an
 * empty subclass that reuses it under a second ID. The first loads three prefabs, spawns eight
 * projectiles at named wing transforms, lets them rise and then gives each one its own player
 * target in random order. FlyTowardsTarget moves those projectiles with per-frame deltas and deals
 * damage when one arrives, and End removes whatever is left. The second waits for the party to
 * settle, freezes player control, sweeps a beam through timed rotations, damages every living
 * party member and restores the state it saved. The third detaches all buffs through
 * EffectOnTarget and ends at once.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Eight-projectile attack whose slots share one index across every array below, so index i always
/// refers to the same wing transform, projectile, break sight, state and target.
/// </summary>
class AbilityEffect_3001311 : AbilityEffectEx
{
    /// <summary>
    /// Cached from enemyController at the start of MakeEffect; FlyTowardsTarget and
    /// MakeAbilityEffectOnTarget read it afterwards, so neither may run before MakeEffect has set
    /// it.
    /// </summary>
    EnemyCommonData thisEnemy;
    /// <summary>
    /// Spawn points looked up by name: indices 0–3 are the right-side transforms and 4–7 the
    /// left-side ones, and the sideways drift in FlyTowardsTarget depends on that order.
    /// </summary>
    Transform[] effect_transform;
    GameObject[] urokoEffect;
    GameObject urokoEffectPrefab;
    BreakingSight[] urokoBreaking;
    /// <summary>
    /// 0 means the projectile is still rising; once its slot is picked it becomes 1 and the
    /// projectile homes on targetSub at the same index.
    /// </summary>
    int[] urokoState;
    /// <summary>
    /// Holds each projectile's own target, copied when its slot is picked, so later target changes
    /// on the enemy do not redirect projectiles already homing.
    /// </summary>
    private PlayerCharacterOnMission[] targetSub;

    /// <summary>
    /// Drops the prefab references before the base cleanup runs.
    /// </summary>
    internal override void OnDestroy()
    {
        urokoEffectPrefab = null;
        rootEffectPrefab = null;
        targetEffectPrefab = null;

        base.OnDestroy();
    }

    /// <summary>
    /// Timeline: 0.5 s, root effects on the wings, 0.5 s, spawn projectiles, 2 s of rising, eight
    /// slot picks 0.3 s apart (2.4 s in all), 0.5 s, then End. Projectiles that have not reached
    /// their targets by then are destroyed by End.
    /// </summary>
    internal override IEnumerator MakeEffect()
    {
        urokoEffectPrefab = null;
        rootEffectPrefab = null;
        targetEffectPrefab = null;
        projectile = null;

        thisEnemy = enemyController.thisEnemy;

        // Each of these eight names has to resolve to a scene object; GameObject.Find returns null
        // for a missing one, and the .transform access would then throw.
        effect_transform = new Transform[8];
        effect_transform[0] = GameObject.Find("RightWing2").transform;
        effect_transform[1] = GameObject.Find("RightWing3").transform;
        effect_transform[2] = GameObject.Find("RightWing4").transform;
        effect_transform[3] = GameObject.Find("RightWing5").transform;
        effect_transform[4] = GameObject.Find("LeftWing2").transform;
        effect_transform[5] = GameObject.Find("LeftWing3").transform;
        effect_transform[6] = GameObject.Find("LeftWing4").transform;
        effect_transform[7] = GameObject.Find("LeftWing5").transform;

        // All four arrays are reset on every run, so a reused component never carries slots over
        // from an earlier cast.
        targetSub = new PlayerCharacterOnMission[8];
        urokoEffect = new GameObject[8];
        urokoBreaking = new BreakingSight[8];
        urokoState = new int[8];
        for (int i = 0; i < 8; i++)
        {
            targetSub[i] = null;
            urokoEffect[i] = null;
            urokoBreaking[i] = null;
            urokoState[i] = 0;
        }

        targetEffectPrefab = null;
        rootEffectPrefab = null;
        urokoEffectPrefab = null;
        // Each prefab loads only when its key is non-null; a missing key leaves that prefab null,
        // and every later use of it is guarded.
        if (thisEnemy.GetAbilityPrefabKey1a() != null)
        {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetAbilityPrefabKey1a(), (res) =>
            {
                urokoEffectPrefab = res;
            }));
        }
        if (thisEnemy.GetAbilityPrefabKey1b() != null)
        {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetAbilityPrefabKey1b(), (res) =>
            {
                rootEffectPrefab = res;
            }));
        }

        if (thisEnemy.GetAbilityPrefabKey1c() != null)
        {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetAbilityPrefabKey1c(), (res) =>
            {
                targetEffectPrefab = res;
            }));
        }

        // Moves the raid camera to a wide view for the launch; a closer framing replaces it after
        // the rise.
        var mCamera = MissionCamera.Instance;
        mCamera.raidExtraCameraPosOffset.x = 0f;
        mCamera.raidExtraCameraPosOffset.y = 1;
        mCamera.raidExtraCameraPosOffset.z = 15;
        mCamera.raidExtraCameraRotOffset.x = -50;
        mCamera.raidExtraCameraRotOffset.y = -2;
        mCamera.raidExtraCamera = true;

        thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.BahamuteAttack1);
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));

        if (rootEffectPrefab != null)
        {
            // The root effect is placed at Vector3.zero under each wing transform, so it sits on
            // that transform rather than at the world origin.
            Utility.Instantiate(effect_transform[0].gameObject, rootEffectPrefab, Vector3.zero, Quaternion.identity);
            Utility.Instantiate(effect_transform[1].gameObject, rootEffectPrefab, Vector3.zero, Quaternion.identity);
            Utility.Instantiate(effect_transform[2].gameObject, rootEffectPrefab, Vector3.zero, Quaternion.identity);
            Utility.Instantiate(effect_transform[3].gameObject, rootEffectPrefab, Vector3.zero, Quaternion.identity);
            Utility.Instantiate(effect_transform[4].gameObject, rootEffectPrefab, Vector3.zero, Quaternion.identity);
            Utility.Instantiate(effect_transform[5].gameObject, rootEffectPrefab, Vector3.zero, Quaternion.identity);
            Utility.Instantiate(effect_transform[6].gameObject, rootEffectPrefab, Vector3.zero, Quaternion.identity);
            Utility.Instantiate(effect_transform[7].gameObject, rootEffectPrefab, Vector3.zero, Quaternion.identity);
        }

        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));

        if (urokoEffectPrefab != null)
        {
            // Projectiles are parented to the mission, not to the wings, so they start at the
            // wing's world position but do not follow later wing movement.
            urokoEffect[0] = Utility.Instantiate(mission.transform.gameObject, urokoEffectPrefab, effect_transform[0].position, Quaternion.identity);
            urokoEffect[0].transform.eulerAngles = new Vector3(90, 0, 0);
            urokoEffect[1] = Utility.Instantiate(mission.transform.gameObject, urokoEffectPrefab, effect_transform[1].position, Quaternion.identity);
            urokoEffect[1].transform.eulerAngles = new Vector3(90, 0, 0);
            urokoEffect[2] = Utility.Instantiate(mission.transform.gameObject, urokoEffectPrefab, effect_transform[2].position, Quaternion.identity);
            urokoEffect[2].transform.eulerAngles = new Vector3(90, 0, 0);
            urokoEffect[3] = Utility.Instantiate(mission.transform.gameObject, urokoEffectPrefab, effect_transform[3].position, Quaternion.identity);
            urokoEffect[3].transform.eulerAngles = new Vector3(90, 0, 0);
            urokoEffect[4] = Utility.Instantiate(mission.transform.gameObject, urokoEffectPrefab, effect_transform[4].position, Quaternion.identity);
            urokoEffect[4].transform.eulerAngles = new Vector3(90, 0, 0);
            urokoEffect[5] = Utility.Instantiate(mission.transform.gameObject, urokoEffectPrefab, effect_transform[5].position, Quaternion.identity);
            urokoEffect[5].transform.eulerAngles = new Vector3(90, 0, 0);
            urokoEffect[6] = Utility.Instantiate(mission.transform.gameObject, urokoEffectPrefab, effect_transform[6].position, Quaternion.identity);
            urokoEffect[6].transform.eulerAngles = new Vector3(90, 0, 0);
            urokoEffect[7] = Utility.Instantiate(mission.transform.gameObject, urokoEffectPrefab, effect_transform[7].position, Quaternion.identity);
            urokoEffect[7].transform.eulerAngles = new Vector3(90, 0, 0);

            // Marks this object as a launched projectile with hit cleared, which is the state the
            // homing logic expects while the projectiles fly.
            projectile = gameObject;
            launched = true;
            hit = false;
        }

        yield return StartCoroutine(WaitForSecondsAndBoundByPause(2f));
        mCamera.raidExtraCameraPosOffset.x = 0.5f;
        mCamera.raidExtraCameraPosOffset.y = 0.5f;
        mCamera.raidExtraCameraPosOffset.z = 2;
        mCamera.raidExtraCameraRotOffset.x = -20;
        mCamera.raidExtraCameraRotOffset.y = 0;

        // Picks a random slot each pass; a slot already taken undoes the increment and redraws
        // without waiting, so the loop ends with all eight slots picked exactly once.
        for (int i = 0; i < 8; i++)
        {
            int atc_uroko = UnityEngine.Random.Range(0, 8);
            if (urokoState[atc_uroko] == 0)
            {
                // SetTargetPC writes thisEnemy.targetPC, which is copied on the next line, so
                // these two calls have to stay in this order.
                RaidMissionAbility.Instance.SetTargetPC(thisEnemy);
                targetSub[atc_uroko] = thisEnemy.targetPC;
                urokoState[atc_uroko]++;
                // Without the projectile prefab no projectiles exist, so no break sight is shown,
                // but the slot state and target are still set.
                if (urokoEffectPrefab != null)
                {
                    urokoBreaking[atc_uroko] = BreakingSightManager.Instance.ShowMissileBreakSight(urokoEffect[atc_uroko]);
                }
                yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.3f));
            }
            else
            {
                i--;
            }
        }

        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));
        // hit and the camera are set before End so the ability reports a finished state while End
        // clears the remaining objects.
        hit = true;
        mCamera.raidExtraCamera = false;
        enemyController.status = AbilityController.AbilityStatus.Resulted;
        End();
        projectile = null;
    }

    /// <summary>
    /// Because movement is scaled by Time.deltaTime, this expects to be called once per frame.
    /// Slots whose projectile is null are skipped, whether they were never spawned or have already
    /// hit.
    /// </summary>
    internal override void FlyTowardsTarget()
    {
        thisEnemy.timeAfterLastAttack = 0.0f;

        for (int i = 0; i < 8; i++)
        {
            if (urokoEffect[i] != null)
            {
                if (urokoState[i] == 0)
                {
                    // Rising projectiles drift outwards by side: 0 and 4 go straight up, and the
                    // others move sideways at 1/12, 1/8 or 1/4 of the upward speed as the index
                    // grows. With projectileSpeed 12, slot 3 drifts 3 units per second against 12
                    // upwards.
                    urokoEffect[i].transform.position += Vector3.up * Time.deltaTime * projectileSpeed;
                    switch (i)
                    {
                        case 1:
                            urokoEffect[i].transform.position += Vector3.left * Time.deltaTime * projectileSpeed / 12;
                            break;
                        case 2:
                            urokoEffect[i].transform.position += Vector3.left * Time.deltaTime * projectileSpeed / 8;
                            break;
                        case 3:
                            urokoEffect[i].transform.position += Vector3.left * Time.deltaTime * projectileSpeed / 4;
                            break;
                        case 5:
                            urokoEffect[i].transform.position += Vector3.right * Time.deltaTime * projectileSpeed / 12;
                            break;
                        case 6:
                            urokoEffect[i].transform.position += Vector3.right * Time.deltaTime * projectileSpeed / 8;
                            break;
                        case 7:
                            urokoEffect[i].transform.position += Vector3.right * Time.deltaTime * projectileSpeed / 4;
                            break;
                        default: // 0,4
                            break;
                    }
                }
                else
                {
                    var thisAttribute = targetSub[i].attribute;
                    var pos = thisAttribute.thisCharacter.abilityHitEffectRoot.position;
                    urokoEffect[i].transform.LookAt(pos);
                    // Moves a fixed fraction of the remaining distance each frame; with
                    // projectileSpeed 10 at 0.02 s a frame it covers 9% of the gap per frame, so
                    // it slows as it approaches and relies on the 0.6 threshold below to finish.
                    urokoEffect[i].transform.position = Vector3.Lerp(urokoEffect[i].transform.position, pos, Time.deltaTime * projectileSpeed * 0.45f);

                    float distance = Vector3.Distance(urokoEffect[i].transform.position, pos);
                    // On arrival the break sight and projectile are removed and their slots
                    // nulled, so this block runs only once per projectile.
                    if (distance < 0.6)
                    {
                        BreakingSightManager.Instance.DestroyBreakingSight(urokoBreaking[i]);
                        StartCoroutine(MakeAbilityEffectOnTarget(thisAttribute.thisCharacter.abilityHitEffectRoot.position));
                        Destroy(urokoBreaking[i]);
                        Destroy(urokoEffect[i]);
                        urokoBreaking[i] = null;
                        urokoEffect[i] = null;
                        iTween.ShakePosition(MissionCamera.Instance.gameObject, iTween.Hash(
                            "amount", new Vector3(0.1f, 0.1f, 0.05f),
                            "isloacl", true,
                            "time", 0.30f
                        ));
                        // timeLeft is truncated to an int, so with 0.9 s remaining it becomes 0
                        // and the hit shows its effects but deals no damage.
                        int timeLeft = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;
                        if (timeLeft > 0)
                            Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, thisEnemy.attribute, thisAttribute);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns the hit effect at the target point and plays the hit sound; hitEffect holds only the
    /// latest instance, and End destroys that one.
    /// </summary>
    internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
    {
        if (targetEffectPrefab != null)
        {
            hitEffect = Utility.Instantiate(mission.transform.parent.gameObject, targetEffectPrefab, pos, Quaternion.identity);
        }
        else
        {
            hitEffect = null;
        }

        if (hitEffectSound != null)
        {
            SoundUtility.PlaySE(thisEnemy.gameObject, hitEffectSound);
        }

        yield return true;
    }

    /// <summary>
    /// Clears the last hit effect, every projectile still alive and all break sights before the
    /// base cleanup.
    /// </summary>
    internal override void End()
    {
        if (hitEffect != null)
        {
            Destroy(hitEffect);
        }
        if (urokoEffect != null)
        {
            for (int i = 0; i < urokoEffect.Length; i++)
            {
                if (urokoEffect[i] != null)
                {
                    Destroy(urokoEffect[i]);
                }
            }
        }
        BreakingSightManager.Instance.DestroyAllBreakingSight();
        base.End();
    }
}

/// <summary>
/// Same eight-projectile ability under another ID, with no changes.
/// </summary>
class AbilityEffect_3001312 : AbilityEffect_3001311
{

}

/// <summary>
/// Scripted multi-stage attack that locks player control for its whole run and hands it back at the
/// end.
/// </summary>
class AbilityEffect_3001331 : AbilityEffectEx
{
    //バハムート ラストスパート

    const float MINIMUM_WAIT_TIME = 2.5f;
    /// <summary>
    /// Object found by name and hidden for the whole sequence, then shown again at the end if it
    /// was found.
    /// </summary>
    GameObject interruptWindow;
    /// <summary>Finalエフェクト#2</summary>
    GameObject beamPrefab;
    /// <summary>Finalエフェクト#3</summary>
    GameObject hitPrefab;
    /// <summary>Chant用オブジェクト</summary>
    GameObject chantEffect;

    EnemyCommonData thisEnemy;
    Vector3 effect_position;

    /// <summary>
    /// Keeps the enemy's ATTACK_DELAY while it is raised to 999; it is written back near the end of
    /// MakeEffect.
    /// </summary>
    float ATTACK_DELAY_BAK = 0;

    internal override void OnDestroy()
    {
        beamPrefab = null;
        hitPrefab = null;
        rootEffectPrefab = null;
        targetEffectPrefab = null;

        base.OnDestroy();
    }

    /// <summary>
    /// Order matters: save and raise the attack delay, load prefabs, charge, wait for the party,
    /// lock controls, play the beam and damage, then restore controls, AI, camera and the attack
    /// delay before End.
    /// </summary>
    internal override IEnumerator MakeEffect()
    {
        interruptWindow = GameObject.Find("Surrender Button");
        if (interruptWindow != null)
        {
            interruptWindow.SetActive(false);
        }

        targetEffectPrefab = null;
        thisEnemy = enemyController.thisEnemy;
        ATTACK_DELAY_BAK = thisEnemy.attribute.ATTACK_DELAY;
        thisEnemy.attribute.ATTACK_DELAY = 999.0f;

        //ボス攻撃時のオート復帰を無効に
        MissionController.Instance.compulsionIdling = true;
        rootEffectPrefab = null;//Chant
        chantEffect = null;
        targetEffectPrefab = null;//Final1
        beamPrefab = null;//Final2
        hitPrefab = null;//Final3
        // The chant effect is created right after its prefab loads, under rootTransform at
        // Vector3.zero.
        if (thisEnemy.GetChantPrefabKey() != null)
        {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetChantPrefabKey(), (res) =>
            {
                rootEffectPrefab = res;
            }));

            chantEffect = Utility.Instantiate(rootTransform.gameObject, rootEffectPrefab, Vector3.zero, Quaternion.identity);
        }
        if (thisEnemy.GetFinalPrefabKey1() != null)
        {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetFinalPrefabKey1(), (res) =>
            {
                targetEffectPrefab = res;
            }));
        }

        if (thisEnemy.GetFinalPrefabKey2() != null)
        {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetFinalPrefabKey2(), (res) =>
            {
                beamPrefab = res;
            }));
        }

        if (thisEnemy.GetFinalPrefabKey3() != null)
        {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetFinalPrefabKey3(), (res) =>
            {
                hitPrefab = res;
            }));
        }

        SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_BOSS_CHARGE");

        //カウントをストップ
        thisEnemy.timeAfterLastAttack = 0f;

        // Waits for the ability's DURATION, or 2.5 s if that is shorter; a DURATION of 1 still
        // waits 2.5 s.
        if (this.ability.DURATION > MINIMUM_WAIT_TIME)
        {
            yield return StartCoroutine(WaitForSecondsAndBoundByPause(this.ability.DURATION));
        }
        else
        {
            yield return StartCoroutine(WaitForSecondsAndBoundByPause(MINIMUM_WAIT_TIME));
        }

        //プレイヤーが奥義硬直中だったら抜ける
        yield return StartCoroutine(playerAbilityEndWait());
        //プレイヤーの挙動を停止させる
        mission.nowState = MissionController.playState.nimbusAbility;
        //奥義ボタンをロック
        AbilityManager.Instance.isAbilityButtonEnable = false;

        //カメラ
        var mCamera = MissionCamera.Instance;
        mCamera.raidExtraCameraPosOffset.x = 0.5f;
        mCamera.raidExtraCameraPosOffset.y = 0.8f;
        mCamera.raidExtraCameraPosOffset.z = -3;
        mCamera.raidExtraCameraRotOffset.x = -10;
        mCamera.raidExtraCameraRotOffset.y = 0;
        mCamera.raidExtraCamera = true;

        // The player's AI is switched off unconditionally, while each friend is checked for null
        // first.
        mission.thePlayer.SetAIEnabled(false);
        if (mission.friendA != null)
        {
            mission.friendA.SetAIEnabled(false);
        }
        if (mission.friendB != null)
        {
            mission.friendB.SetAIEnabled(false);
        }

        //エフェクト消す
        if (chantEffect != null) chantEffect.SetActive(false);
        thisEnemy.timeAfterLastAttack = 0f;

        //アニメーションの再生
        thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.BahamuteAbility1);
        // Turns the enemy to a yaw of 180 degrees before the cast effect is placed relative to it.
        enemyController.thisEnemy.transform.eulerAngles = new Vector3(0, 180, 0);

        // Used as a position under the enemy's transform on the next instantiate, and later reused
        // for rotations.
        effect_position = new Vector3(0, -1, 4.5f);
        if (targetEffectPrefab != null)
        {
            //エフェクト生成
            rootEffect = Utility.Instantiate(thisEnemy.transform.gameObject, targetEffectPrefab, effect_position, Quaternion.identity);
        }
        else
        {
            rootEffect = null;
        }

        SoundUtility.PlaySE("RAIDBOSS_BAMAHUT_MEGAFLARE_CAST");

        RaidMissionController.Instance.player_move_flag = false;
        RaidMissionController.Instance.friend_a_move_flag = false;
        RaidMissionController.Instance.friend_b_move_flag = false;

        yield return StartCoroutine(WaitForSecondsAndBoundByPause(2.7f));

        // The beam starts 7.5 units above and 1.5 units back from the enemy, in world space, under
        // the mission's parent.
        effect_position = thisEnemy.transform.position + Vector3.up * 7.5f + Vector3.back * 1.5f;
        if (beamPrefab != null)
        {
            //ビーム生成
            hitEffect = Utility.Instantiate(mission.transform.parent.gameObject, beamPrefab, effect_position, Quaternion.identity);
            hitEffect.transform.eulerAngles = new Vector3(40, 179, 0);
        }
        else
        {
            hitEffect = null;
        }

        SoundUtility.PlaySE("RAIDBOSS_BAMAHUT_MEGAFLARE_SHOT");

        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));

        // From here effect_position holds Euler angles for the beam sweep, not a position.
        effect_position = new Vector3(20, 179, 0);
        if (hitEffect != null)
        {
            iTween.RotateTo(hitEffect.gameObject, iTween.Hash(
                        "rotation", effect_position,
                        "time", 1.5f,
                        "easetype", iTween.EaseType.easeInOutQuad,
                        "ignoretimescale", true
                        ));
        }
        //１秒待つ
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(1f));

        // Random.Range with integer bounds returns 0 to 10, so this pitch is 30–40 and the next
        // one 20–30.
        effect_position = new Vector3(30 + UnityEngine.Random.Range(0, 11), 110, 0);
        if (hitEffect != null)
        {
            iTween.RotateTo(hitEffect.gameObject, iTween.Hash(
                        "rotation", effect_position,
                        "time", 2f,
                        "easetype", iTween.EaseType.easeInOutQuad,
                        "ignoretimescale", true
                        ));
        }

        yield return StartCoroutine(WaitForSecondsAndBoundByPause(1f));

        effect_position = new Vector3(20 + UnityEngine.Random.Range(0, 11), 250, 0);
        if (hitEffect != null)
        {
            // This tween is not given the easing and ignoretimescale options that the other
            // rotations use.
            iTween.RotateTo(hitEffect.gameObject, iTween.Hash(
                        "rotation", effect_position,
                        "time", 3f
                        ));
        }
        // Each new rotation starts before the previous tween's time has run out, so the sweep is
        // set by these waits as much as by the tween times.
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));

        effect_position = new Vector3(30, 179, 0);
        if (hitEffect != null)
        {
            iTween.RotateTo(hitEffect.gameObject, iTween.Hash(
                        "rotation", effect_position,
                        "time", 1f,
                        "easetype", iTween.EaseType.easeInOutQuad,
                        "ignoretimescale", true
                        ));
        }

        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.8f));

        effect_position = new Vector3(0, 179, 0);
        if (hitEffect != null)
        {
            iTween.RotateTo(hitEffect.gameObject, iTween.Hash(
                        "rotation", effect_position,
                        "time", 2f,
                        "easetype", iTween.EaseType.easeInOutQuad,
                        "ignoretimescale", true
                        ));
        }

        yield return StartCoroutine(WaitForSecondsAndBoundByPause(1f));

        SoundUtility.PlaySE("RAIDBOSS_BAMAHUT_MEGAFLARE_EXPLOSION");

        // Damage, a doubled-size hit effect and a damage animation go to each party member that
        // exists and still has HP; dead members are skipped.
        if (mission.friendA != null && mission.friendA.attribute.HP > 0)
        {
            Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability, thisEnemy.attribute, mission.friendA.attribute);

            //エフェクト
            if (hitPrefab != null)
            {
                var tmp_hit = Utility.Instantiate(mission.transform.parent.gameObject, hitPrefab, mission.friendA.transform.position, Quaternion.identity);
                tmp_hit.transform.localScale = new Vector3(2, 2, 2);
            }
            mission.friendA.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Damage);
        }
        if (mission.friendB != null && mission.friendB.attribute.HP > 0)
        {
            Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability, thisEnemy.attribute, mission.friendB.attribute);

            //エフェクト
            if (hitPrefab != null)
            {
                var tmp_hit = Utility.Instantiate(mission.transform.parent.gameObject, hitPrefab, mission.friendB.transform.position, Quaternion.identity);
                tmp_hit.transform.localScale = new Vector3(2, 2, 2);
            }
            mission.friendB.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Damage);
        }
        if (mission.thePlayer != null && mission.thePlayer.attribute.HP > 0)
        {
            Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability, thisEnemy.attribute, mission.thePlayer.attribute);

            //エフェクト
            if (hitPrefab != null)
            {
                var tmp_hit = Utility.Instantiate(mission.transform.parent.gameObject, hitPrefab, mission.thePlayer.transform.position, Quaternion.identity);
                tmp_hit.transform.localScale = new Vector3(2, 2, 2);
            }
            mission.thePlayer.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Damage);
        }

        //アニメーションの再生
        thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.BahamuteAbility3);

        //特殊技が予約中なら終了させる
        thisEnemy.abilityController.status = AbilityController.AbilityStatus.Resulted;

        //不眠防止の怯み(カウント初期化)
        thisEnemy.timeAfterLastAttack = 0f;
        // The beam, cast effect and chant effect are destroyed here rather than in End, so they
        // disappear when the damage lands.
        if (hitEffect != null) Destroy(hitEffect);
        if (rootEffect != null) Destroy(rootEffect);
        if (chantEffect != null) Destroy(chantEffect);

        // Resets the play state only if nothing has changed it away from the value set earlier.
        if (mission.nowState == MissionController.playState.nimbusAbility)
        {
            mission.nowState = MissionController.playState.normal;
        }

        //奥義ボタンをアンロック
        AbilityManager.Instance.isAbilityButtonEnable = true;

        // Zeroes the first entry of both ability tables on the enemy's controller.
        thisEnemy.abilityController.ABILITY_ID_SETS[0] = 0;
        thisEnemy.abilityController.ABILITY_PREFERENCES[0] = 0;

        yield return StartCoroutine(WaitForSecondsAndBoundByPause(1f));
        MissionController.Instance.compulsionIdling = false;
        MissionController.Instance.finalAbilityNow = false;
        mCamera.raidExtraCamera = false;
        if (interruptWindow != null)
        {
            interruptWindow.SetActive(true);
        }
        mission.thePlayer.SetAIEnabled(true);
        mission.thePlayer.SetState(PlayerCharacterOnMission.PlayerState.AutoAttacking);
        if (mission.friendA != null)
        {
            mission.friendA.SetAIEnabled(true);
        }
        if (mission.friendB != null)
        {
            mission.friendB.SetAIEnabled(true);
        }

        // Restores the saved delay and presets the counter to delay minus 2.5; with a saved delay
        // of 10 the counter restarts at 7.5, and a delay of 2.5 or less restarts it at 0.
        thisEnemy.attribute.ATTACK_DELAY = ATTACK_DELAY_BAK;
        if (ATTACK_DELAY_BAK > MINIMUM_WAIT_TIME)
        {
            thisEnemy.timeAfterLastAttack = ATTACK_DELAY_BAK - MINIMUM_WAIT_TIME;
        }
        else
        {
            thisEnemy.timeAfterLastAttack = 0.0f;
        }
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(1f));

        End();
        yield return true;
    }

    /// <summary>
    /// Polls once per frame, since each yield of a plain value waits one frame. Living friends are
    /// waited on first, then the player and any summon attack, so the sequence only starts when
    /// everyone is idle.
    /// </summary>
    private IEnumerator playerAbilityEndWait()
    {
        if (mission.friendA != null && mission.friendA.attribute.HP > 0)
        {
            // Keeps waiting while the friend is alive and is either not playing an idle or
            // concentration animation or not in an AutoAttacking or Concentration state; the
            // friend's death also ends the wait.
            while (mission.friendA.attribute.HP > 0 && (((!mission.friendA.isPlayingIdleAnimation() && !mission.friendA.isPlayingConcentrationAnimation()) || (mission.friendA.state != PlayerCharacterOnMission.PlayerState.AutoAttacking && mission.friendA.state != PlayerCharacterOnMission.PlayerState.Concentration))))
            {
                yield return false;
            }
        }

        if (mission.friendB != null && mission.friendB.attribute.HP > 0)
        {
            while (mission.friendB.attribute.HP > 0 && (((!mission.friendB.isPlayingIdleAnimation() && !mission.friendB.isPlayingConcentrationAnimation()) || (mission.friendB.state != PlayerCharacterOnMission.PlayerState.AutoAttacking && mission.friendB.state != PlayerCharacterOnMission.PlayerState.Concentration))))
            {
                yield return false;
            }
        }

        // Set before waiting on the player, and cleared by MakeEffect after the sequence ends.
        MissionController.Instance.finalAbilityNow = true;

        // The player has no HP check here and may additionally be in the ChangingTarget or
        // PrepareAbility state; the wait also continues while the mission is in the ability play
        // state.
        while (MissionController.Instance.nowState == MissionController.playState.ability
            || ((!mission.thePlayer.isPlayingIdleAnimation() && !mission.thePlayer.isPlayingConcentrationAnimation())
                || (mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.AutoAttacking
                    && mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.Concentration
                    && mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.ChangingTarget
                    && mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.PrepareAbility))
        )
        {
            yield return false;
        }

        while (RaidMissionController.Instance.kizunaSummonAttackFlag)
        {
            yield return false;
        }
    }

    /// <summary>
    /// Destroys whichever of the cast effect, projectile and beam are still set, then runs the base
    /// cleanup.
    /// </summary>
    internal override void End()
    {
        if (rootEffect != null) Destroy(rootEffect);
        if (projectile != null) Destroy(projectile);
        if (hitEffect != null) Destroy(hitEffect);
        base.End();
    }
}

/// <summary>
/// Same scripted attack under another ID, with no changes.
/// </summary>
class AbilityEffect_3001332 : AbilityEffect_3001331
{
}

/// <summary>
/// Single-step ability with no prefabs or waits of its own.
/// </summary>
class AbilityEffect_3001341 : AbilityEffectEx
{
    EnemyCommonData thisEnemy;
    // バフ消し

    internal override void OnDestroy()
    {
        base.OnDestroy();
    }

    internal override IEnumerator MakeEffect()
    {
        // Requests a BuffDetach sub-effect with target type EnemyAll and buff type BuffAll, then
        // ends in the same frame.
        EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.None, AbilityEffect.SubEffectType.BuffDetach, AbilityEffect.EffectTargetType.EnemyAll, BattleMultiBuffType.BuffAll));

        End();
        yield return true;
    }
}

/// <summary>
/// Same buff-detach ability under another ID, with no changes.
/// </summary>
class AbilityEffect_3001342 : AbilityEffect_3001341
{
}
