/*
 * Runs an ice area attack. ProcessStart plays Ability1 and enters Attack. ProcessUpdate keeps
 * IsTargetLook on until frame 47. Once frame 47 is passed, it spawns the ice effect at the
 * launcher's position and rotation, applies element damage to enemies in range around the user,
 * plays the hit sound, clears IsCheckContinueFlag and moves to WaitEnd. The ability ends when the
 * animation is no longer current; if that happens before frame 47, no damage is dealt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 爆弾の範囲攻撃（氷）アビリティ
/// </summary>
internal class AbilityEffect_5100210 : AbilityEffect_ProcessBase
{
    //エフェクト
    protected GameObject bombEffectPrefab;         //爆弾エフェクトプレハブ

    //アニメーションID
    readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;    //導入動作

    /***********************************************************
    オブジェクト破棄時処理
     ***********************************************************/
    internal override void OnDestroy()
    {
        // The prefab reference is cleared before base.OnDestroy runs.
        bombEffectPrefab = null;

        base.OnDestroy();
    }

    /***********************************************************
    リソース読込
     ***********************************************************/
    protected override IEnumerator LoadResources()
    {

        //エフェクト
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(ResourcesPath.AbilityEffect.BOMB_ICE_BALL_HIT, 
            (System.Action<GameObject>)((GameObject res) => { bombEffectPrefab = res; }))); ;

        yield return true;
    }

    /***********************************************************
    リソース解放
     ***********************************************************/
    protected override void ReleaseResources()
    {

    }

    /***********************************************************
    アビリティ開始
     ***********************************************************/
    protected override void ProcessStart()
    {
        EnemyCommonData userObj = User as EnemyCommonData;
        userObj.RequestPlayAnimation(AnimationId);
        ProcessState = (int)State.Attack;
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
        if (isCurrentAnimation)
        {
            // Aim is held until the damage frame itself.
            if (!userObj.IsPassedCurrentAnimationFrame(47))
            {
                //着弾まで注視
                IsTargetLook = true;
            }
            else
            {
                IsTargetLook = false;
            }
        }

        // An animation that stops before frame 47 skips the Attack case entirely, and WaitEnd ends
        // the ability in this same update.
        if (!isCurrentAnimation)
        {
            //戻るアニメーション終了時は遷移する
            ProcessState = (int)State.WaitEnd;
            IsTargetLook = false;
        }

        switch ((State)ProcessState)
        {
            case State.Attack:
                // The effect, damage and sound fire on the first update past frame 47; the state
                // change below keeps them from repeating.
                if (userObj.IsPassedCurrentAnimationFrame(47))
                {
                    if (bombEffectPrefab != null)
                    {
                        Transform launcherTransform = User.attackMagicLauncher;
                        // The spawned effect is not kept in a field, so ReleaseResources has
                        // nothing of it to destroy.
                        Utility.Instantiate(mcInstance.transform.parent.gameObject, bombEffectPrefab, launcherTransform.position, launcherTransform.rotation);
                    }

                    //効果発生
                    EffectParam effectParam = new EffectParam(EffectType.ElementDamage, EffectTargetType.EnemyRange);
                    // The range is centered on the user's own position, not on the launcher where
                    // the effect appears.
                    effectParam.effectPos = userObj.Position;
                    EffectOnTarget(effectParam);

                    SoundUtility.PlaySE(userObj.gameObject, SoundUtility.KeySE.COMBAT_E_PUDDING_I_ATTACK_HIT);

                    //第二射撃を行わない
                    this.IsCheckContinueFlag = false;
                    // IsCheckContinueFlag is cleared before leaving Attack.
                    ProcessState = (int)State.WaitEnd;
                }
                break;
            case State.WaitEnd:
                if (!isCurrentAnimation)
                {
                    SetProcessEnd();
                }
                break;
        }
    }

    internal enum State
    {
        Attack,
        WaitEnd,
    }
}
