/*
 * Fires a homing fireball. In Shot, IsTargetLook stays on until frame 38. At frame 38, it plays
 * the shot sound, spawns a shot effect on the launcher and a projectile at the launcher's
 * position, clears IsCheckContinueFlag and moves to FlyTowardTarget. Each update,
 * FlyMoveTowardTarget moves the projectile toward the target's hit-effect root at ProjectileSpeed.
 * When the returned distance is under 0.5 plus the target's model radius, it plays the hit effect
 * and sound, deals element damage, destroys the projectile and moves to WaitEnd. The ability ends
 * once the animation is no longer current and ProcessStateElapsedTime reaches 1.0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 爆弾の魔法攻撃（火）アビリティ
/// </summary>
internal class AbilityEffect_5100130 : AbilityEffect_ProcessBase
{
    //エフェクト
    private GameObject shotEffectPrefab;       //射出エフェクトプレハブ
    /// <summary>
    /// Only passed to Utility.Instantiate when non-null; otherwise no projectile object exists.
    /// </summary>
    private GameObject projectileEffectPrefab; //弾エフェクトプレハブ
    /// <summary>
    /// Used only when the projectile lands, through AbilityEffect.FlyHit.
    /// </summary>
    private GameObject hitEffectPrefab;        //着弾エフェクトプレハブ

    /// <summary>
    /// Parented to the launcher; destroyed only in ReleaseResources.
    /// </summary>
    private GameObject shotEffectObject;       //射出エフェクトオブジェクト
    /// <summary>
    /// Destroyed on landing or in ReleaseResources, whichever happens first.
    /// </summary>
    private GameObject projectileEffectObject; //弾エフェクトオブジェクト

    //アニメーションID
    readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability3;    //魔法モーション

    //弾の半径
    readonly float ProjectileRadius = 0.5f;     //着弾判定に使う弾の半径

    /***********************************************************
    オブジェクト破棄時処理
     ***********************************************************/
    internal override void OnDestroy()
    {
        // All three prefab references are cleared before base.OnDestroy runs.
        shotEffectPrefab = null;
        projectileEffectPrefab = null;
        hitEffectPrefab = null;

        base.OnDestroy();
    }

    /***********************************************************
    リソース読込
     ***********************************************************/
    protected override IEnumerator LoadResources()
    {

        //エフェクト
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(ResourcesPath.AbilityEffect.BOMB_FIRE_BALL_INVOKE, 
            (System.Action<GameObject>)((GameObject res) => { shotEffectPrefab = res; })));
        // The three loads run one after another; each yield waits for the previous load.
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(ResourcesPath.AbilityEffect.BOMB_FIRE_BALL_PROJECTILE,
            (System.Action<GameObject>)((GameObject res) => { projectileEffectPrefab = res; }))); ;
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(ResourcesPath.AbilityEffect.BOMB_FIRE_BALL_HIT, 
            (System.Action<GameObject>)((GameObject res) => { hitEffectPrefab = res; }))); ;

        yield return true;
    }

    /***********************************************************
    リソース解放
     ***********************************************************/
    protected override void ReleaseResources()
    {
        //エフェクト生成物解放
        if (shotEffectObject != null)
        {
            GameObject.Destroy(shotEffectObject);
        }
        if (projectileEffectObject != null)
        {
            GameObject.Destroy(projectileEffectObject);
        }
    }

    /***********************************************************
    アビリティ開始
     ***********************************************************/
    protected override void ProcessStart()
    {
        EnemyCommonData userObj = User as EnemyCommonData;
        userObj.RequestPlayAnimation(AnimationId);
        // Target look is not set here; the first update sets it from the animation frame.
        ProcessState = (int)State.Shot;
    }

    /***********************************************************
    アビリティ終了
     ***********************************************************/
    protected override void ProcessEnd()
    {

    }

    /***********************************************************
    アビリティ更新処理
     ***********************************************************/
    protected override void ProcessUpdate()
    {
        MissionController mcInstance = MissionController.Instance;
        EnemyCommonData userObj = User as EnemyCommonData;
        bool isCurrentAnimation = userObj.IsCurrentAnimation(AnimationId);
        // Unlike a forced transition, only the Shot case reacts to the animation ending, so a
        // projectile already in flight keeps flying after the animation stops.
        if (isCurrentAnimation)
        {
            if (!userObj.IsPassedCurrentAnimationFrame(38))
            {
                //魔法発射まで注視
                IsTargetLook = true;
            }
            else
            {
                IsTargetLook = false;
            }
        }

        switch ((State)ProcessState)
        {
            case State.Shot:

                // If the animation ends before frame 38, nothing is fired and the ability goes
                // straight to WaitEnd.
                if (!isCurrentAnimation)
                {
                    //攻撃モーションが終了した。
                    ProcessState = (int)State.WaitEnd;
                    IsTargetLook = false;
                }
                else if (userObj.IsPassedCurrentAnimationFrame(38))
                {
                    //攻撃モーションがある程度進んだ
                    Transform launcherTransform = User.attackMagicLauncher;

                    //魔法発射
                    SoundUtility.PlaySE(launcherTransform.gameObject, SoundUtility.KeySE.COMBAT_BOMB_SHOT);

                    if (shotEffectPrefab != null)
                    {
                        // Parented to the launcher, so this effect follows it.
                        shotEffectObject = Utility.Instantiate(launcherTransform.gameObject, shotEffectPrefab);
                    }
                    if (projectileEffectPrefab != null)
                    {
                        // Placed at the launcher with identity rotation under the mission
                        // controller's parent, so it moves independently of the user.
                        projectileEffectObject = Utility.Instantiate(mcInstance.transform.parent.gameObject, projectileEffectPrefab, launcherTransform.position, Quaternion.identity);
                    }

                    //第二射撃を行わない
                    this.IsCheckContinueFlag = false;

                    //着弾を待つ状態になる
                    ProcessState = (int)State.FlyTowardTarget;
                }
                break;
            case State.FlyTowardTarget:
                //弾は対象の頭に向かって飛ぶ
                Vector3 headPos = Target.abilityHitEffectRoot.position;

                //移動判定
                float distanceToTarget = AbilityEffect.FlyMoveTowardTarget(projectileEffectObject, headPos, ProjectileSpeed, false);
                // For example, with a model radius of 0.4 the projectile lands once it is closer
                // than 0.9. If no projectile object exists, the block below is skipped, so there
                // is no effect or damage, but the state still moves to WaitEnd.
                if (distanceToTarget < (ProjectileRadius + Target.GetModelRadius()))
                {
                    //対象に到達した場合、着弾
                    if (projectileEffectObject != null)
                    {
                        // The position is read before the object is destroyed below.
                        Vector3 projectilePos = projectileEffectObject.transform.position;
                        string sePath = SoundUtility.KeySE.COMBAT_BOMB_SHOT_HIT;
                        AbilityEffect.FlyHit(projectilePos, hitEffectPrefab, sePath);

                        EffectOnTarget(new EffectParam(EffectType.ElementDamage, EffectTargetType.Target));

                        GameObject.Destroy(projectileEffectObject);
                    }

                    //終了状態に移行する
                    ProcessState = (int)State.WaitEnd;
                }
                break;
            case State.WaitEnd:
                // Both conditions must hold: the animation has stopped and at least 1.0 has
                // elapsed by ProcessStateElapsedTime.
                if (!isCurrentAnimation && this.ProcessStateElapsedTime >= (1.0f))
                {
                    SetProcessEnd();
                }
                break;
        }
    }

    internal enum State
    {
        Shot,
        FlyTowardTarget,
        WaitEnd,
    }
}
