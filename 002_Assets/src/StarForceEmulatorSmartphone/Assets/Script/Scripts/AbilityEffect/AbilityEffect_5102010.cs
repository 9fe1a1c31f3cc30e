/*
 * Runs a multi-hit dart attack as a three-state machine advanced by ProcessUpdate. In Attack it
 * waits for frame 21 of the Ability1 animation. In Attacking it deals a fixed-damage hit to the
 * target every 0.1 seconds until VARIABLE_1 hits have landed. WaitEnd ends the process once the
 * animation is no longer current. LoadResources must fill the two effect prefabs first;
 * ProcessStart starts the animation and, when VARIABLE_2 is positive, shows the ad hoc sight
 * effect, which frame 21 or ProcessEnd hides, with isDestroyBreakingSight making sure it is hidden
 * only once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// サボテンダー能力1
/// </summary>
internal class AbilityEffect_5102010 : AbilityEffect_ProcessBase
{
    internal enum State
    {
        /// <summary>攻撃</summary>
        Attack,
        /// <summary>攻撃中</summary>
        Attacking,
        /// <summary>アニメーション終了待ち</summary>
        WaitEnd,
    }

    // アニメーションID
    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;

    // リソース
    private GameObject shotEffectPrefab;
    private GameObject hitEffectPrefab;

    // インスタンス
    private GameObject shotEffectObject;
    private GameObject hitEffectObject;
    /// <summary>
    /// Number of hits dealt in Attacking; starts at zero and is compared with ability.VARIABLE_1.
    /// </summary>
    private int currentShotCount;

    // steps
    private float shotIntervalTime;

    // 破壊されたか？
    private bool isDestroyBreakingSight = true;

    //===============================================================
    // リソース

    internal override void OnDestroy()
    {
        this.shotEffectPrefab = null;
        this.hitEffectPrefab = null;
        base.OnDestroy();
    }

    protected override System.Collections.IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("SABOTENDER_SHOT", (res) => { this.shotEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("SABOTENDER_HIT", (res) => { this.hitEffectPrefab = res; }));
        yield return true;
    }

    protected override void ReleaseResources()
    {
        // Only the spawned effect instances are destroyed here; the prefab references are cleared
        // in OnDestroy.
        if(this.shotEffectObject != null)
        {
            Destroy(this.shotEffectObject);
        }
        if(this.hitEffectObject != null)
        {
            Destroy(this.hitEffectObject);
        }
    }

    //===============================================================
    // 共通処理

    /// <summary>
    /// Processの開始
    /// </summary>
    protected override void ProcessStart()
    {
        EnemyCommonData user = User as EnemyCommonData;

        // アニメーションを再生する
        user.RequestPlayAnimation(this.AnimationId);
        this.ProcessState = (int)State.Attack;
        this.IsTargetLook = true;

        // 音を鳴らす
        SoundUtility.PlaySE(user.gameObject, "COMBAT_M_SABOTENDER_01_DART_ATTACK_MOVE");

        // 視界消去バフがついているか
        if(this.ability.VARIABLE_2 > 0)
        {
            // Marks that a hide is owed, so whichever comes first, frame 21 in ProcessUpdate or
            // ProcessEnd, calls HideBreakingSight.
            this.isDestroyBreakingSight = false;
            // 詳細は未定のため、現状は視界消去・高で処理する
            BreakingSightManager.Instance.ShowAddHocEffectSight(user);
        }
    }

    /// <summary>
    /// Processの終了
    /// </summary>
    protected override void ProcessEnd()
    {
        // 視界消去・高を消す
        if(!this.isDestroyBreakingSight)
        {
            EnemyCommonData user = User as EnemyCommonData;
            BreakingSightManager.Instance.HideBreakingSight(user);
            this.isDestroyBreakingSight = true;
        }
    }

    /// <summary>
    /// Processの更新
    /// </summary>
    protected override void ProcessUpdate()
    {
        const bool isApplyLockWalk = true;
        MissionController missionCtrl = MissionController.Instance;

        EnemyCommonData user = User as EnemyCommonData;

        bool playAnim = user.IsCurrentAnimation(this.AnimationId);
        // From any state, an animation that is no longer current forces WaitEnd, so remaining hits
        // are dropped; e.g. with VARIABLE_1 at 5 and the animation ending after 3 hits, the last 2
        // are never dealt.
        if(playAnim != isApplyLockWalk)
        {
            this.ProcessState = (int)State.WaitEnd;
            this.IsTargetLook = false;
        }

        switch((State)this.ProcessState)
        {
        case State.Attack:
            {
                if(user.IsPassedCurrentAnimationFrame(21))
                {
                    // 視界縮小を消す
                    if(!this.isDestroyBreakingSight)
                    {
                        BreakingSightManager.Instance.HideBreakingSight(user);
                        this.isDestroyBreakingSight = true;
                    }

                    // With VARIABLE_1 of zero or less no shot effect is spawned and no damage is
                    // dealt; the process only waits for the animation to end.
                    if(this.ability.VARIABLE_1 > 0)
                    {
                        if(this.shotEffectPrefab != null)
                        {
                            Transform shotPosition = user.attackMagicLauncher;
                            this.shotEffectObject = Utility.Instantiate(missionCtrl.transform.parent.gameObject, this.shotEffectPrefab, shotPosition.position, this.User.Rotation);
                        }
                        this.ProcessState = (int)State.Attacking;
                        // Starting the timer far above 0.1 makes the first Attacking update fire a
                        // hit at once instead of 0.1 seconds later.
                        this.shotIntervalTime = 999; // 最初の弾
                        // 音を鳴らす
                        SoundUtility.PlaySE(user.gameObject, "COMBAT_M_SABOTENDER_01_DART_ATTACK");
                    }
                    else
                    {
                        this.ProcessState = (int)State.WaitEnd;
                    }
                }
            }
            break;
        case State.Attacking:
            {
                this.shotIntervalTime += Time.deltaTime;

                if(this.shotIntervalTime >= 0.1f)
                {
                    // Only one hit effect is created per process: later hits add no effect while
                    // hitEffectObject is still set.
                    if(this.hitEffectPrefab != null && this.hitEffectObject == null)
                    {
                        // The hit effect is placed at a random point near the target's
                        // abilityHitEffectRoot and faces along the user-to-hit direction with y
                        // zeroed, so it stays level.
                        Vector3 hitPos = AbilityEffect.GetRandomPos(this.Target.abilityHitEffectRoot, 0.3f);
                        Vector3 lookDir = hitPos - this.User.Position;
                        lookDir.y = 0;

                        Quaternion hitRot = Quaternion.FromToRotation(Vector3.forward, lookDir.normalized);
                        this.hitEffectObject = Utility.Instantiate(missionCtrl.transform.parent.gameObject, this.hitEffectPrefab, hitPos, hitRot);
                    }

                    EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.FixDamage,
                        AbilityEffect.EffectTargetType.Target));
                    // 音を鳴らす
                    SoundUtility.PlaySE(user.gameObject, "COMBAT_M_SABOTENDER_01_DART_ATTACK_HIT");

                    this.shotIntervalTime = 0.0f;
                    this.currentShotCount++;
                }

                // Checked after the hit on every update; e.g. VARIABLE_1 of 3 gives hits on the
                // first Attacking update and about 0.1 and 0.2 seconds later, then WaitEnd.
                if(this.currentShotCount >= this.ability.VARIABLE_1)
                {
                    this.ProcessState = (int)State.WaitEnd;
                }
            }
            break;
        case State.WaitEnd:
            // The process ends only after the animation is no longer current, however early the
            // hits finished.
            if(playAnim != isApplyLockWalk)
            {
                SetProcessEnd();
            }
            break;
        }
    }
}
