/*
 * Runs a spin attack in two states. ProcessStart plays the Ability2 animation and sound and enters
 * Attack. ProcessUpdate keeps IsTargetLook on until frame 10. From frame 15 on, it measures the
 * horizontal distance from the weapon transform to the target on every update; under 1.0 it deals
 * physical damage, plays the hit sound and moves to WaitEnd. When the animation is no longer
 * current, the state is forced to WaitEnd and SetProcessEnd is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マンモス(雷)通常攻撃
/// アビリティ：長い体を大きく1回転させて前方のキャラクターに物理ダメージ
/// </summary>
internal class AbilityEffect_4200220 : AbilityEffect_ProcessBase
{
    //アニメーションID
    readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability2;   

    /***********************************************************
    リソース読込
     ***********************************************************/
    protected override IEnumerator LoadResources()
    {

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

        SoundUtility.PlaySE(userObj.gameObject, "COMBAT_M_SOUHEIMALOW_02_ATTACK");
    }

    /***********************************************************
    アビリティ終了
     ***********************************************************/
    protected override void ProcessEnd()
    {
        //アニメーションを戻さない

    }

    /***********************************************************
    アビリティ更新処理
     ***********************************************************/
    protected override void ProcessUpdate()
    {
        EnemyCommonData userObj = User as EnemyCommonData;
        bool isCurrentAnimation = userObj.IsCurrentAnimation(AnimationId);
        if (isCurrentAnimation)
        {
            // Aim is locked from frame 10, five frames before the reach check begins.
            if (!userObj.IsPassedCurrentAnimationFrame(10))
            {
                IsTargetLook = true;
            }
            else
            {
                IsTargetLook = false;
            }
        }

        // Ends the attack whenever the animation stops, including a miss that was never in reach.
        if (!isCurrentAnimation)
        {
            //戻るアニメーション終了時は遷移する
            ProcessState = (int)State.WaitEnd;
            IsTargetLook = false;
        }

        switch ((State)ProcessState)
        {
            case State.Attack:
                // On a miss the state stays Attack, so every later update re-checks reach until a
                // hit or the animation ends. Damage lands at most once because a hit moves to
                // WaitEnd.
                if (userObj.IsPassedCurrentAnimationFrame(15))
                {
                    //リーチが足りない
                    Vector3 position = Target.Position - userObj.transformWeapon.position;
                    // The height difference is ignored, so only the ground-plane distance is
                    // compared with 1.0.
                    position.y = 0f;
                    float distance = position.magnitude;
                    if (distance < (1.0f))
                    {
                        //ダメージの発生
                        EffectOnTarget(new EffectParam(EffectType.PhysicalDamage, EffectTargetType.Target));

                        SoundUtility.PlaySE(userObj.gameObject, SoundUtility.KeySE.COMBAT_M_SOUHEIMALOW_02_ATTACK_HIT_02);

                        ProcessState = (int)State.WaitEnd;
                    }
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
