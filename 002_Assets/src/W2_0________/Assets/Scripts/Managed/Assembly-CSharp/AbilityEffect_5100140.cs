/*
 * Runs a close-range hit in two states. ProcessStart plays NormalAttack and a sound and enters
 * Attack. ProcessUpdate keeps IsTargetLook on until frame 22. From frame 22 on, it checks
 * GetTargetDistanceExRadius on every update; at 0.5 or less it deals physical damage, plays the
 * hit sound and moves to WaitEnd. If the target stays out of reach, the ability simply ends when
 * the animation is no longer current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 爆弾の通常攻撃
/// アビリティ：近くのターゲットに物理ダメージ
/// </summary>
internal class AbilityEffect_5100140 : AbilityEffect_ProcessBase
{
    //アニメーションID
    readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.NormalAttack;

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

        SoundUtility.PlaySE(userObj.gameObject, SoundUtility.KeySE.COMBAT_BOMB_ATTACK);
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
            if (!userObj.IsPassedCurrentAnimationFrame(22))
            {
                IsTargetLook = true;
            }
            else
            {
                IsTargetLook = false;
            }
        }

        // Any animation end, hit or miss, forces WaitEnd, which then ends the ability in this same
        // update.
        if (!isCurrentAnimation)
        {
            //戻るアニメーション終了時は遷移する
            ProcessState = (int)State.WaitEnd;
            IsTargetLook = false;
        }

        switch ((State)ProcessState)
        {
            case State.Attack:
                // On a miss the state stays Attack, so reach is re-checked on every later update
                // while the animation plays.
                if (userObj.IsPassedCurrentAnimationFrame(22))
                {
                    float distance = userObj.GetTargetDistanceExRadius();
                    // The comparison is inclusive: a distance of 0.5 hits, 0.51 does not.
                    if (distance <= 0.5f)
                    {
                        //ダメージの発生
                        EffectOnTarget(new EffectParam(EffectType.PhysicalDamage, EffectTargetType.Target));

                        SoundUtility.PlaySE(userObj.gameObject, SoundUtility.KeySE.COMBAT_BOMB_ATTACK_HIT);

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
