/*
 * Runs an enemy rocket shot. ProcessStart plays the Ability1 animation. At frame 50, ProcessUpdate
 * spawns a projectile at the second launcher and then homes it on the target every frame. When the
 * projectile comes within 0.5 units, it spawns an explosion through FlyHit and applies physical
 * damage to an enemy range centred on the impact point. It then destroys the projectile and waits
 * for the animation to end. Only the Shot state reacts to an animation change, so a rocket already
 * in flight keeps flying and still hits.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ロケットランチャー撃ち(ブラスターの攻撃アビリティ1相当)
/// </summary>
class AbilityEffect_2300520 : AbilityEffect_ProcessBase
{
    /// <summary>
    /// 発射する弾のPrefab
    /// </summary>
    GameObject projectileEffectPrefab;

    /// <summary>
    /// ヒットエフェクトのPrefab
    /// </summary>
    GameObject hitEffectPrefab;

    /// <summary>
    /// 飛翔体の実体
    /// </summary>
    GameObject projectileEffectObject;

    /// <summary>
    /// アニメーションの定義
    /// </summary>
    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;

    /// <summary>
    /// 飛翔体が目標に近づいたかどうかの距離
    /// </summary>
    private readonly float ProjectileRadius = 0.5f;

    /// <summary>
    /// 処理の状態
    /// </summary>
    internal enum State
    {
        /// <summary>
        /// Waits for frame 50 to launch; it aborts to WaitEnd if the animation changes before then.
        /// </summary>
        Shot,
        /// <summary>
        /// Moves the projectile each frame until it arrives.
        /// </summary>
        FlyTowardTarget,
        /// <summary>
        /// Ends once the Ability1 animation is no longer current.
        /// </summary>
        WaitEnd,
    }

    /// <summary>
    /// 解放処理
    /// </summary>
    internal override void OnDestroy()
    {
        // Prefabを参照しない
        this.projectileEffectPrefab = null;
        this.hitEffectPrefab = null;

        // Clearing both prefab references before base teardown drops this object's hold on the
        // assets.
        base.OnDestroy();
    }

    /// <summary>
    /// リソースの読み込み
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator LoadResources()
    {
        // 飛翔体
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BHEI_LINE_SMOKE", res =>
        {
            // 飛翔体を保持する
            this.projectileEffectPrefab = res;
        }));

        // ヒットエフェクト
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BHEI_ROCKET_BOM", res =>
        {
            // 爆発エフェクトを保持する
            this.hitEffectPrefab = res;
        }));

        yield return true;
    }

    /// <summary>
    /// リソースの解放
    /// </summary>
    protected override void ReleaseResources()
    {
        // 飛翔体を削除
        if (this.projectileEffectObject != null)
        {
            // Covers teardown while the rocket is still in flight. After a normal hit the
            // projectile has already been destroyed.
            GameObject.Destroy(this.projectileEffectObject);
        }
    }

    /// <summary>
    /// 処理を開始する
    /// </summary>
    protected override void ProcessStart()
    {
        EnemyCommonData enemyCommonData = this.User as EnemyCommonData;
        // 撃つアニメーションを再生する
        enemyCommonData.RequestPlayAnimation(this.AnimationId);

        // The state must be Shot before the first update. Otherwise the switch would not wait for
        // frame 50.
        this.ProcessState = (int)State.Shot;

        SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_E_ARMAOR_CANON_POSE");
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
        bool animeFlag = true;

        MissionController missionController = MissionController.Instance;

        //ターゲットの位置情報
        EnemyCommonData enemyCommonData = this.User as EnemyCommonData;

        // 現在のアニメーションにより処理を変える
        bool isCurrentAnimation = enemyCommonData.IsCurrentAnimation(this.AnimationId) == animeFlag;
        if (isCurrentAnimation)
        {
            // The enemy tracks the target until frame 85, well past the frame-50 launch.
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

        switch ((State)this.ProcessState)
        {
            case State.Shot:
                // This is the only place that reacts to an animation change. FlyTowardTarget and
                // WaitEnd do not reset the state.
                if (!isCurrentAnimation)
                {
                    // 終了待ちへ
                    this.ProcessState = (int)State.WaitEnd;

                    // ターゲットを見るのをやめる
                    IsTargetLook = false;
                }
                else if (enemyCommonData.IsPassedCurrentAnimationFrame(50))
                {
                    // 武器構えエフェクトの設定を取得する
                    Transform attackMagic = enemyCommonData.attackMagicLauncher2;

                    // 発射する飛翔体を生成
                    projectileEffectObject = Utility.Instantiate(missionController.transform.parent.gameObject,
                        this.projectileEffectPrefab, attackMagic.position, attackMagic.rotation);

                    // 武器構え発射SE再生
                    SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_E_ARMAOR_CANON_SHOT");

                    // 太鼓判演出時は実行しない
                    this.IsCheckContinueFlag = false;
                    // 飛翔体発射待ち
                    this.ProcessState = (int)State.FlyTowardTarget;
                }

                // Launch happens once, because the state leaves Shot in the same frame.
                break;

            // Target.Position is read again every frame, so the rocket follows a moving target.
            // FlyMoveTowardTarget moves the projectile at ProjectileSpeed and returns the
            // remaining distance.
            case State.FlyTowardTarget:
                {
                    // 飛翔体をターゲットに近づける
                    Vector3 target = Target.Position;
                    // 移動
                    var distance = AbilityEffect.FlyMoveTowardTarget(projectileEffectObject, target, this.ProjectileSpeed, false);
                    // ついたら終了処理
                    if (distance < ProjectileRadius)
                    {
                        // If the projectile object no longer exists, no explosion or damage
                        // happens, but the state still moves to WaitEnd.
                        if (projectileEffectObject != null)
                        {
                            // ヒットエフェクトを生成する
                            var pos = projectileEffectObject.transform.position;
                            var se = "COMBAT_E_ARMAOR_CANON_HIT";
                            AbilityEffect.FlyHit(pos, this.hitEffectPrefab, se);

                            // ダメージ処理を呼ぶ
                            var param = new EffectParam(EffectType.PhysicalDamage, EffectTargetType.EnemyRange);
                            // The EnemyRange damage is given the impact position as effectPos.
                            param.effectPos = pos;
                            EffectOnTarget(param);

                            // 飛翔体を削除 
                            GameObject.Destroy(projectileEffectObject);
                        }

                        // Once here, WaitEnd ends the process on the first frame the animation is
                        // not Ability1. That can be at once if the animation changed during
                        // flight.
                        this.ProcessState = (int)State.WaitEnd;
                    }
                }
                break;

            case State.WaitEnd:
                // 終了待ち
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
