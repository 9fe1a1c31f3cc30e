/*
 * Fires a projectile that flies until it reaches the target. Three prefabs are loaded in turn. At
 * frame 15 of Ability1, a shot effect and a projectile appear at the user's attackMagicLauncher.
 * In FlyTowardTarget the projectile moves each frame toward the target's abilityHitEffectRoot.
 * Once it comes close enough, a hit effect plays, element damage is applied and the projectile is
 * destroyed. The process ends when the animation is over and at least 1 s has passed in WaitEnd.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_5100930 : AbilityEffect_ProcessBase
{
    /// <summary>
    /// Prefabs are kept for the life of the component and cleared in OnDestroy. The two object
    /// fields hold live instances, which ReleaseResources destroys if they still exist.
    /// </summary>
    private GameObject shotEffectPrefab = null;
    private GameObject projectileEffectPrefab = null;
    private GameObject hitEffectPrefab = null;

    private GameObject shotEffectObject = null;
    private GameObject projectileEffectObject = null;

    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;
    /// <summary>
    /// Added to the target's model radius to form the hit distance. For example, a model radius of
    /// 1.0 gives a hit once the distance drops below 1.5.
    /// </summary>
    private readonly float ProjectileRadius = 0.5f;

    internal enum State
    {
        Shot,
        FlyTowardTarget,
        WaitEnd,
    }

    internal override void OnDestroy()
    {
        shotEffectPrefab = null;
        projectileEffectPrefab = null;
        hitEffectPrefab = null;
        base.OnDestroy();
    }

    protected override IEnumerator LoadResources()
    {
        // Each yield waits for its loader to finish, so the three prefabs load one after another.
        yield return StartCoroutine(
            AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "AHRIMAN_AERO_INVOKE",
            (GameObject res) =>
            {
                shotEffectPrefab = res;
            }
            ));
        yield return StartCoroutine(
            AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "AHRIMAN_AERO_PROJECTILE",
            (GameObject res) =>
            {
                projectileEffectPrefab = res;
            }
            ));
        yield return StartCoroutine(
            AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "AHRIMAN_AERO_HIT",
            (GameObject res) =>
            {
                hitEffectPrefab = res;
            }
            ));
        yield return true; // 必ずCoroutineメソッドはこれをつけること！
    }

    protected override void ReleaseResources()
    {
        if (shotEffectObject != null)
        {
            Destroy(shotEffectObject);
        }
        if (projectileEffectObject != null)
        {
            Destroy(projectileEffectObject);
        }
    }

    protected override void ProcessStart()
    {
        // Grand・Successor
        EnemyCommonData commonData = User as EnemyCommonData;
        commonData.RequestPlayAnimation(AnimationId);
        ProcessState = (int)State.Shot;
        // Played on this component's own GameObject, not on the enemy as in the other attacks.
        SoundUtility.PlaySE(gameObject, "COMBAT_M_AHRIMAN_VACUUM_ATTACK");
    }

    protected override void ProcessEnd()
    {
    }

    protected override void ProcessUpdate()
    {
        bool t = true;
        MissionController missionController = MissionController.Instance;

        var commonData = User as EnemyCommonData;
        bool isAnimationCurrent = commonData.IsCurrentAnimation(AnimationId) == t;
        // 振り向く
        if (isAnimationCurrent)
        {
            // Facing stays on through frame 15, so the projectile leaves toward where the target
            // was at that point.
            if (!commonData.IsPassedCurrentAnimationFrame(15))
            {
                IsTargetLook = true;
            }
            else
            {
                IsTargetLook = false;
            }
        }

        switch ((State)ProcessState)
        {
            //----------------
            // 発射
            //----------------
            case State.Shot:

                // This class has no check before the switch, so only the Shot case reacts to the
                // animation ending. Once the projectile is out, it keeps flying even if the
                // animation is replaced.
                if (isAnimationCurrent == false)
                {
                    ProcessState = (int)State.WaitEnd;
                    IsTargetLook = false;
                }
                else if (commonData.IsPassedCurrentAnimationFrame(15))
                {
                    Transform launcherPos = User.attackMagicLauncher;
 
                    // 発射音
                    SoundUtility.PlaySE(launcherPos.gameObject, "COMBAT_M_AHRIMAN_VACUUM_ATTACK_HIT");
                    if (shotEffectPrefab != null)
                    {
                        // Both objects spawn under the mission controller's parent at the
                        // launcher, so they do not follow the enemy's later movement.
                        shotEffectObject = Utility.Instantiate(
                            missionController.transform.parent.gameObject,
                            shotEffectPrefab,
                            launcherPos.position,
                            Quaternion.identity
                        );
                    }

                    if (projectileEffectPrefab != null)
                    {
                        projectileEffectObject = Utility.Instantiate(
                            missionController.transform.parent.gameObject,
                            projectileEffectPrefab,
                            launcherPos.position,
                            Quaternion.identity
                        );
                    }

                    // Cleared when the projectile is released, before any hit is known.
                    IsCheckContinueFlag = false;
                    ProcessState = (int)State.FlyTowardTarget;
                }
                break;

            //----------------
            // 目標に向かって進む
            //----------------
            case State.FlyTowardTarget:

                Vector3 target = Target.abilityHitEffectRoot.position;
                // Moves the projectile toward the target by ProjectileSpeed and returns the
                // remaining distance d, which is compared against the hit radius.
                float d = AbilityEffect.FlyMoveTowardTarget(projectileEffectObject, target, ProjectileSpeed, false);
                if (d < (ProjectileRadius + Target.GetModelRadius()))
                {
                    // 攻撃
                    if (projectileEffectObject != null)
                    {
                       //-------------------------
                       // 着弾時エフェクト
                       //-------------------------
                       var to = projectileEffectObject.transform.position;
                       string seName = "COMBAT_M_AHRIMAN_VACUUM_ATTACK_HIT";

                       // The hit effect and sound appear at the projectile's position, not at the
                       // aim point.
                       AbilityEffect.FlyHit(to, hitEffectPrefab, seName);

                        // 攻撃実行
                        EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage, AbilityEffect.EffectTargetType.Target));


                        // 削除
                        Destroy(projectileEffectObject);
                    }

                    ProcessState = (int)State.WaitEnd;
                }
                break;

            //----------------
            // 終了
            //----------------
            case State.WaitEnd:

                // Requires both that the animation has finished and that at least 1 s has passed
                // since entering WaitEnd, whichever comes later.
                if (isAnimationCurrent == false && ProcessStateElapsedTime >= 1.0f)
                {
                    SetProcessEnd();
                }
                break;
        }
    }
}
