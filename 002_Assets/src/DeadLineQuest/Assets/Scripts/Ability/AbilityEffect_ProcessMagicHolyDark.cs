/*
 * Casts a holy or dark bolt. ProcessStart spawns the hand effect at the user's magic launcher, and
 * on the first update in Shot a Missile object is created under the mission's parent and aimed at
 * Target. When the missile reports a hit, its callback spawns the hit effect, plays the hit sound
 * and deals elemental damage to the missile's target. By then the state has already moved to
 * WaitEnd, which ends the process after 0.7 seconds. The FlyTowardTarget and WaitBomb branches
 * move projectileEffectObject by hand and then deal area damage after bombWaitTime; subclasses
 * reuse this enum, these fields and ProjectileRadius.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_ProcessMagicHolyDark : AbilityEffect_ProcessBase
{
    internal enum State
    {
        Shot,
        FlyTowardTarget,
        WaitBomb,
        WaitEnd,
    }

    // ミサイルエフェクト
    // ターゲットに向けて飛ぶ演出
    // 着弾エフェクト

    protected static readonly float ProjectileRadius = 0.5f;

    // ミサイル

    protected GameObject handEffectPrefab;      // 手元エフェクト
    protected GameObject projectileEffectPrefab;// 発射されるエフェクト
    protected GameObject hitEffectPrefab;       // ヒット時のエフェクト
    protected string shotSE = string.Empty;     // 発射SE
    protected string hitSE = string.Empty;      // ヒットSE
    /// <summary>
    /// Delay before firing, read by the Lite, Ray and Gravity subclasses.
    /// </summary>
    protected float shotWaitTime = 0.1f;
    /// <summary>
    /// Delay between landing and the area damage in WaitBomb; it is also passed to the Ray and
    /// Gravity effect objects.
    /// </summary>
    protected float bombWaitTime = 1.0f;

    /// <summary>
    /// When true, the landing point is flattened to y = 0 so the hit effect and the area centre sit
    /// on the ground.
    /// </summary>
    protected bool isHitEffectGround = true;
    /// <summary>
    /// Added to the target's y position when aiming, so the projectile homes on a point above the
    /// character's origin.
    /// </summary>
    protected float targetPosOffsetY;

    protected GameObject handEffectObject;
    protected GameObject projectileEffectObject;// 飛ばすエフェクトオブジェクト

    /// <summary>
    /// Landing point saved in FlyTowardTarget and used as the area centre in WaitBomb.
    /// </summary>
    protected Vector3 hitPos = Vector3.zero;

    internal override void OnDestroy()
    {
        handEffectPrefab = null;
        projectileEffectPrefab = null;
        hitEffectPrefab = null;

        base.OnDestroy();
    }

    protected override IEnumerator LoadResources()
    {
        // 必要に応じてリソース読み込み

        yield return true;
    }

    /// <summary>
    /// Destroys the hand effect and any projectile object still present; the prefab fields are
    /// cleared separately in OnDestroy.
    /// </summary>
    protected override void ReleaseResources()
    {
        if (handEffectObject != null)
        {
            UnityEngine.Object.Destroy(handEffectObject);
        }

        if (projectileEffectObject != null)
        {
            UnityEngine.Object.Destroy(projectileEffectObject);
        }
    }

    protected override void ProcessStart()
    {
        MissionController mission = MissionController.Instance;

        ProcessState = (int)State.Shot; ;
        IsTargetLook = true;

        Transform launcher = User.attackMagicLauncher;

        // Spawned at the launcher's world position with the user's rotation, but parented under
        // the mission's parent rather than the launcher.
        handEffectObject = Utility.Instantiate(mission.transform.parent.gameObject, this.handEffectPrefab, launcher.position, User.Rotation);
    }

    protected override void ProcessEnd()
    {
    }

    protected override void ProcessUpdate()
    {
        if (User.IsDead())
        {
            // Death forces WaitEnd before the switch, so no missile is fired.
            this.ProcessState = (int)State.WaitEnd;
        }

        switch ((State)ProcessState)
        {
            //弾生成
            case State.Shot:
                {
                    // Copied to a local so the hit callback keeps using this prefab even if
                    // OnDestroy clears the field before the missile reports its hit.
                    GameObject localHitEffectPrefab = this.hitEffectPrefab;

                    // ミサイル発射
                    Transform launcher = User.attackMagicLauncher;
                    GameObject missileObject = Utility.NewGameObject(MissionController.Instance.transform.parent.gameObject);
                    missileObject.name = "Missile";
                    Missile missile = missileObject.AddComponent<Missile>();
                    // Zero launch delay; the callback damages only the target that the missile
                    // carries.
                    missile.Setup(projectileEffectPrefab, 0f, ProjectileSpeed, launcher, Target, (hitMissile) =>
                    {
                        // ヒット状態へ
                        GameObject hitObject = Utility.Instantiate(MissionController.Instance.transform.parent.gameObject,
                                                                   localHitEffectPrefab, hitMissile.GetHitPos(), Quaternion.identity);
                        if (this.hitSE != string.Empty) 
                        {
                            SoundUtility.PlaySE(hitObject, this.hitSE);
                        }
                        AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage, AbilityEffect.EffectTargetType.SetTarget);
                        effectParam.setTarget = hitMissile.GetTarget();
                        EffectOnTarget(effectParam);
                    });

                    // Moves on right after setup without waiting for the hit callback.
                    ProcessState = (int)State.WaitEnd;
                }
                break;

            //弾の移動
            case State.FlyTowardTarget:
                {
                    // Aims at the target's current position on each update, raised by
                    // targetPosOffsetY, so the projectile follows a moving target.
                    Vector3 targetPos = Target.Position;

                    // 位置調整
                    targetPos.y += targetPosOffsetY;

                    // 移動
                    float targetDistance = AbilityEffect.FlyMoveTowardTarget(
                        this.projectileEffectObject,
                        targetPos,
                        this.ProjectileSpeed,
                        true);

                    // ヒット判定
                    if (targetDistance < AbilityEffect_ProcessMagicHolyDark.ProjectileRadius + Target.GetModelRadius())
                    {
                        //ヒットさせる
                        if (this.projectileEffectObject != null)
                        {
                            // Reached once the remaining distance is under ProjectileRadius plus
                            // the target's model radius; with a model radius of 1.0 that is 0.5 +
                            // 1.0 = 1.5 units.
                            this.hitPos = this.projectileEffectObject.transform.position;
                            if (this.isHitEffectGround)
                            {
                                this.hitPos.y = 0;
                            }
                            AbilityEffect.FlyHit(this.hitPos, this.hitEffectPrefab, this.hitSE);

                            UnityEngine.Object.Destroy(this.projectileEffectObject);
                        }
                        // The state changes even when the projectile object is already gone, so
                        // the area damage still follows.
                        ProcessState = (int)State.WaitBomb;
                    }
                }
                break;

            case State.WaitBomb:
                {
                    // After bombWaitTime (1 second by default) a single elemental hit lands on
                    // enemies in range of hitPos.
                    if (ProcessStateElapsedTime >= bombWaitTime)
                    {
                        //ダメージ付与
                        AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage, AbilityEffect.EffectTargetType.EnemyRange);
                        effectParam.effectPos = this.hitPos;
                        EffectOnTarget(effectParam);
                        ProcessState = (int)State.WaitEnd;
                    }
                    break;
                }
            case State.WaitEnd:
                IsTargetLook = false;
                // Fixed 0.7-second tail before the process ends.
                if (ProcessStateElapsedTime >= 0.7f)
                {
                    SetProcessEnd();
                }
                break;
        }
    }
}
