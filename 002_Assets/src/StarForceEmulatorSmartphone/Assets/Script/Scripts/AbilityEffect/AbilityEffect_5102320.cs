/*
 * Fires a single projectile from the user's attackMagicLauncher at the target. At frame 30 of
 * Ability1 it spawns a muzzle effect and a projectile, which is moved toward the target's
 * abilityHitEffectRoot on each update until it is within ProjectileRadius plus the target's model
 * radius. It then plays the hit effect and sound, applies damage and destroys the projectile.
 * LoadResources rolls the kill-attack chance before loading, because the roll picks both the
 * projectile and hit prefabs and whether the hit deals Hp1Damage instead of ElementDamage. The ad
 * hoc sight effect shown in ProcessStart is hidden after 1 second of ProcessElapsedTime or in
 * ProcessEnd.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ケウルナ能力2.
/// </summary>
internal class AbilityEffect_5102320 : AbilityEffect_ProcessBase
{
    internal enum State
    {
        /// <summary>射撃</summary>
        Shot,
        /// <summary>目標に向かって飛んでいる</summary>
        FlyTowardTarget,
        /// <summary>アニメーション終了待ち</summary>
        WaitEnd,
    }

    // アニメーションID
    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;

    // 攻撃を当てたとみなす距離(誤差調整用)
    private readonly float ProjectileRadius = 0.5f;

    // リソース
    private GameObject shotEffectPrefab;
    private GameObject projectileEffectPrefab;
    private GameObject hitEffectPrefab;

    // インスタンス
    private GameObject shotEffectObject;
    /// <summary>
    /// Tracked so ReleaseResources can destroy the projectile if the process ends while it is still
    /// in flight.
    /// </summary>
    private GameObject projectileEffectObject;
    // steps
    // 視界消去を消したか
    private bool isDestroyBreakingSight;
    // キルアタック
    private bool isKillAttack;

    //===============================================================
    // リソース

    internal override void OnDestroy()
    {
        this.shotEffectPrefab = null;
        this.projectileEffectPrefab = null;
        this.hitEffectPrefab = null;
        base.OnDestroy();
    }

    protected override System.Collections.IEnumerator LoadResources()
    {
        // キルアタック判定
        int randNum = UnityEngine.Random.Range(0, 100);
        // The integer overload of Random.Range returns 0 to 99, so VARIABLE_1 works as a
        // percentage: 25 matches 25 of 100 values, 0 or less never gives a kill attack, and 100 or
        // more always does.
        if(randNum < this.ability.VARIABLE_1)
        {
            this.isKillAttack = true;
        }

        // The muzzle effect is the same for both outcomes; only the projectile and hit prefabs
        // differ.
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BOMB_THUNDER_BALL_INVOKE", (res) => { this.shotEffectPrefab = res; }));
        if(this.isKillAttack)
        {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("ELECTRIC_BIG_SHOT", (res) => { this.projectileEffectPrefab = res; }));
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("ELECTRIC_BIG_HIT", (res) => { this.hitEffectPrefab = res; }));
        }
        else
        {
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BOMB_THUNDER_BALL_PROJECTILE", (res) => { this.projectileEffectPrefab = res; }));
            yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BOMB_THUNDER_BALL_HIT", (res) => { this.hitEffectPrefab = res; }));
        }
        yield return true;
    }

    protected override void ReleaseResources()
    {
        if(this.shotEffectObject != null)
        {
            Destroy(this.shotEffectObject);
        }
        if(this.projectileEffectObject != null)
        {
            Destroy(this.projectileEffectObject);
        }
    }

    //===============================================================

    protected override void ProcessStart()
    {
        EnemyCommonData user = User as EnemyCommonData;

        // アニメーションを再生する
        user.RequestPlayAnimation(this.AnimationId);
        this.ProcessState = (int)State.Shot;

        // 視界消去高を表示
        this.isDestroyBreakingSight = false;
        // isDestroyBreakingSight was just set false, so the timed hide in ProcessUpdate or
        // ProcessEnd knows a hide is owed.
        BreakingSightManager.Instance.ShowAddHocEffectSight(user);

        // 音を鳴らす
        SoundUtility.PlaySE(user.gameObject, "COMBAT_M_CEOURL_01_BLASTER");
    }

    protected override void ProcessEnd()
    {
        // 視界消去高を消す
        EnemyCommonData user = User as EnemyCommonData;
        // Skips the hide when ProcessUpdate already did it after 1 second.
        if(!this.isDestroyBreakingSight)
        {
            BreakingSightManager.Instance.HideBreakingSight(user);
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
        // The user tracks the target only while the animation is current and before frame 30; from
        // frame 30 on, it stops turning.
        if(playAnim)
        {
            if(!user.IsPassedCurrentAnimationFrame(30))
            {
                this.IsTargetLook = true;
            }
            else
            {
                this.IsTargetLook = false;
            }
        }

        // 再生終了に関わらず1秒経過していたら視界消去高を消す
        if(!this.isDestroyBreakingSight && this.ProcessElapsedTime >= 1.0f)
        {
            BreakingSightManager.Instance.HideBreakingSight(user);
            this.isDestroyBreakingSight = true;
        }

        switch((State)this.ProcessState)
        {
        case State.Shot:
            {
                // If the animation ends before frame 30, no projectile is fired and no damage is
                // dealt.
                if(playAnim != isApplyLockWalk)
                {
                    this.ProcessState = (int)State.WaitEnd;
                    this.IsTargetLook = false;
                }
                else if(user.IsPassedCurrentAnimationFrame(30))
                {
                    // 弾を生成
                    Transform shotPosition = this.User.attackMagicLauncher;
                    this.shotEffectObject = Utility.Instantiate(missionCtrl.transform.parent.gameObject, this.shotEffectPrefab, shotPosition.position, Quaternion.identity);
                    this.projectileEffectObject = Utility.Instantiate(missionCtrl.transform.parent.gameObject, this.projectileEffectPrefab, shotPosition.position, Quaternion.identity);

                    // Cleared once the projectile has been launched.
                    this.IsCheckContinueFlag = false;
                    this.ProcessState = (int)State.FlyTowardTarget;
                }
            }
            break;
        // This state does not check the animation, so the projectile keeps flying until it hits
        // even after Ability1 has ended.
        case State.FlyTowardTarget:
            {
                Vector3 targetPosition = this.Target.abilityHitEffectRoot.position;
                // The target position is read again on each update, so the projectile follows a
                // moving target; ProjectileSpeed comes from the base class.
                float distance = AbilityEffect.FlyMoveTowardTarget(this.projectileEffectObject, targetPosition, this.ProjectileSpeed, false);

                // 指定以下の距離になったら攻撃をヒットしたとみなす
                if(distance < this.ProjectileRadius + this.Target.GetModelRadius())
                {
                    // hit演出
                    if(this.projectileEffectObject != null)
                    {
                        Vector3 effectPos = this.projectileEffectObject.transform.position;
                        string seName = "COMBAT_M_CEOURL_01_BLASTER_HIT";
                        AbilityEffect.FlyHit(effectPos, this.hitEffectPrefab, seName);
                        
                        if(this.isKillAttack)
                        {
                            EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.Hp1Damage, AbilityEffect.EffectTargetType.Target));
                        }
                        else
                        {
                            EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage, AbilityEffect.EffectTargetType.Target));
                        }
                        Destroy(this.projectileEffectObject);
                    }

                    this.ProcessState = (int)State.WaitEnd;
                }
            }
            break;
        case State.WaitEnd:
            // A projectile that lands early still waits here until the animation is no longer
            // current.
            if(playAnim != isApplyLockWalk)
            {
                SetProcessEnd();
            }
            break;
        }
    }
}
