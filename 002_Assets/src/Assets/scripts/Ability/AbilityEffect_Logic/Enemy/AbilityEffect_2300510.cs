/*
 * Runs an enemy rifle volley. ProcessStart plays the Ability2 animation and sets the shot count
 * and interval. ProcessUpdate is a per-frame state machine. Between animation frames 55 and 85 it
 * fires up to VARIABLE_1 shots, evenly spaced in time, and each shot spawns a trail, a hit effect,
 * a hit sound and physical damage on the target. The muzzle effect is created once, on the first
 * frame past 55. It is removed in WaitEnd, or in ReleaseResources if the process is torn down
 * first. The ability finishes once the enemy's current animation is no longer Ability2.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// スナイパーライフル撃ち(ガンナーの攻撃アビリティ1相当)
/// </summary>
class AbilityEffect_2300510 : AbilityEffect_ProcessBase
{
    /// <summary>
    /// 撃つエフェクトのPrefab
    /// </summary>
    GameObject shotEffectPrefab;

    /// <summary>
    /// 発射エフェクトのPrefab
    /// </summary>
    GameObject bulletEffectPrefab;

    /// <summary>
    /// ヒットエフェクトのPrefab
    /// </summary>
    GameObject hitEffectPrefab;

    /// <summary>
    /// 撃つエフェクトの実体
    /// </summary>
    GameObject shotEffectObject;

    /// <summary>
    /// 撃つ弾数
    /// </summary>
    int shotCount;

    /// <summary>
    /// 撃った数
    /// </summary>
    int currentShotCount;

    /// <summary>
    /// 撃つ時間間隔
    /// </summary>
    float shotIntervalTime;

    /// <summary>
    /// 撃ってからの経過時間
    /// </summary>
    float shotIntervalElapsedTime;

    /// <summary>
    /// アニメーションの定義
    /// </summary>
    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability2;

    /// <summary>
    /// 処理の状態
    /// </summary>
    internal enum State
    {
        /// <summary>
        /// Firing phase: does nothing before frame 55, fires from frame 55, and gives up at frame
        /// 85 even if shots remain.
        /// </summary>
        Shot,
        /// <summary>
        /// Cleanup phase: removes the muzzle effect and waits for the animation to change.
        /// </summary>
        WaitEnd,
    }

    /// <summary>
    /// 解放処理
    /// </summary>
    internal override void OnDestroy()
    {
        // Prefabを参照しない
        this.shotEffectPrefab = null;
        this.bulletEffectPrefab = null;
        this.hitEffectPrefab = null;

        // Prefab references are cleared before base teardown, so this object keeps no hold on the
        // loaded assets.
        base.OnDestroy();
    }

    /// <summary>
    /// リソースの読み込み
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator LoadResources()
    {
        // 発射エフェクト
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BHEI_LINE_SMOKE", res =>
        {
            // 発射エフェクトを保持する
            this.bulletEffectPrefab = res;
        }));

        // ヒットエフェクト
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BHEI_MACHINGUN_HIT_S", res =>
        {
            // ヒットエフェクトを保持する
            this.hitEffectPrefab = res;
        }));

        // 撃つエフェクト
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BHEI_MACHINGUN_SHOT_S", res =>
        {
            // 撃つエフェクトを保持する
            this.shotEffectPrefab = res;
        }));

        // Each prefab is loaded one after another. A failed load leaves its field null, and every
        // use below checks for null.
        yield return true;
    }

    /// <summary>
    /// リソースの解放
    /// </summary>
    protected override void ReleaseResources()
    {
        // 撃つエフェクトを削除
        if (this.shotEffectObject != null)
        {
            // Only the muzzle effect is tracked here. Bullet trails and hit effects are spawned
            // without keeping a reference.
            GameObject.Destroy(this.shotEffectObject);
        }
    }

    /// <summary>
    /// 処理を開始する
    /// </summary>
    protected override void ProcessStart()
    {
        // Every method in this class treats User as EnemyCommonData.
        EnemyCommonData enemyCommonData = this.User as EnemyCommonData;
        // 武器構え待機アニメーションを再生する
        enemyCommonData.RequestPlayAnimation(this.AnimationId);

        this.ProcessState = (int)State.Shot;

        this.shotCount = this.ability.VARIABLE_1;
        this.currentShotCount = 0;
        // The interval leaves equal gaps around the shots. For example, VARIABLE_1 = 3 gives 1/4 =
        // 0.25 s, so shots come about 0.25, 0.5 and 0.75 s after frame 55. With a count of 0 the
        // interval is 1 s, and one shot still fires, because the count is only compared after a
        // shot.
        this.shotIntervalTime = 1.0f / (this.shotCount + 1);

        SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_E_ARMAOR_MACHINEGUN_DET");
    }

    /// <summary>
    /// 処理を終了する
    /// </summary>
    protected override void ProcessEnd()
    {
    }

    /// <summary>
    /// 処理更新
    /// </summary>
    protected override void ProcessUpdate()
    {
        // animeFlag is always true, so the comparison below just passes the bool through.
        bool animeFlag = true;

        // The parent of the mission controller's transform is used as the scene parent for the
        // spawned bullet and hit effects.
        MissionController missionController = MissionController.Instance;

        //ターゲットの位置情報
        EnemyCommonData enemyCommonData = this.User as EnemyCommonData;

        // 現在のアニメーションにより処理を変える
        bool isCurrentAnimation = enemyCommonData.IsCurrentAnimation(this.AnimationId) == animeFlag;
        if (isCurrentAnimation)
        {
            // The enemy faces the target until frame 85, which covers the whole firing window.
            if (!enemyCommonData.IsPassedCurrentAnimationFrame(85))
            {
                // ターゲットを見る
                IsTargetLook = true;
            }
            else
            {
                // ターゲットを見るのをやめる
                IsTargetLook = false;
            }
        }

        // 現在のアニメーションが別のものに変更されていたら処理を終了する
        if (!isCurrentAnimation)
        {
            // 終了待ちへ
            this.ProcessState = (int)State.WaitEnd;

            // ターゲットを見るのをやめる
            IsTargetLook = false;
        }

        // The animation-change check above runs before this switch. A changed animation therefore
        // reaches WaitEnd cleanup in the same frame.
        switch ((State)this.ProcessState)
        {
            case State.Shot:
                // Frame 85 is checked before frame 55, so once past 85 no more shots fire.
                if (enemyCommonData.IsPassedCurrentAnimationFrame(85))
                {
                    // 終了待ちへ
                    this.ProcessState = (int)State.WaitEnd;
                }
                else if (enemyCommonData.IsPassedCurrentAnimationFrame(55))
                {
                    // 武器構えエフェクトの設定を取得する
                    Transform attackMagic = enemyCommonData.attackMagicLauncher;

                    // The null check on shotEffectObject keeps the muzzle effect to a single
                    // instance across frames.
                    if (this.shotEffectPrefab != null && this.shotEffectObject == null)
                    {
                        // 武器構えエフェクトを生成する
                        this.shotEffectObject = Utility.Instantiate(attackMagic.gameObject, this.shotEffectPrefab);

                        // セットした向きへ回転する
                        this.shotEffectObject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 270.0f, 0.0f));
                    }

                    // 銃弾の発射
                    this.shotIntervalElapsedTime += Time.deltaTime;
                    // Time accumulates only on frames past 55. Resetting to 0 after a shot
                    // discards any overshoot, so each gap is at least one interval.
                    if (this.shotIntervalElapsedTime >= shotIntervalTime)
                    {
                        if (this.bulletEffectPrefab != null)
                        {
                            GameObject bulletEffect = Utility.Instantiate(missionController.transform.parent.gameObject,
                                this.bulletEffectPrefab, attackMagic.position, Quaternion.identity);
                            BulletTrail trail = bulletEffect.GetComponent<BulletTrail>();
                            // The trail's end point is 25 units along the launcher's local forward
                            // axis, not the target position.
                            trail.pos = attackMagic.TransformPoint(Vector3.forward * 25);
                            trail.launched = true;
                        }

                        if (hitEffectPrefab != null)
                        {
                            // The hit effect is placed using GetRandomPos on the target's
                            // hit-effect root, with 0.3 as its argument. The hit sound plays only
                            // when the hit prefab is loaded.
                            Utility.Instantiate(missionController.transform.parent.gameObject,
                                this.hitEffectPrefab, AbilityEffect.GetRandomPos(this.Target.abilityHitEffectRoot, 0.3f), Quaternion.identity);
                            SoundUtility.PlaySE(this.Target.gameObject, "COMBAT_E_BHEI_BAYONET_SHOT_HIT");
                        }

                        // ダメージ処理を呼ぶ
                        EffectOnTarget(new EffectParam(EffectType.PhysicalDamage, EffectTargetType.Target));

                        // Damage above is applied on every shot, whether or not the effect prefabs
                        // loaded. After the last shot the state moves to WaitEnd.
                        ++currentShotCount;
                        shotIntervalElapsedTime = 0.0f;
                        if (currentShotCount >= shotCount)
                        {
                            // 終了待ちへ
                            this.ProcessState = (int)State.WaitEnd;
                        }
                    }
                }
                break;

            case State.WaitEnd:
                // 終了待ち
                if (this.shotEffectObject != null)
                {
                    // 武器構えエフェクトを削除する
                    GameObject.Destroy(this.shotEffectObject);
                }
                // Unity's == reports a destroyed object as null, so the Destroy above stops
                // repeating once the muzzle effect is gone. The process ends only after the enemy
                // leaves the Ability2 animation.
                if (!isCurrentAnimation)
                {
                    // 終了する
                    SetProcessEnd();
                }
                break;

            default:
                break;
        }
    }
}
