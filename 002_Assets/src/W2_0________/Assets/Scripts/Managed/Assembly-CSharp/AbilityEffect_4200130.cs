/*
 * Runs a crouch-and-guard ability in three states. ProcessStart requests the start animation. When
 * the loop animation becomes current, ProcessUpdate attaches a Guard buff with the ability's
 * INTENSITY and enters guard stance. Once ProcessStateElapsedTime reaches ability.VARIABLE_2, it
 * requests the end animation and force-ends the buff. When none of the three animations is
 * current, the ability finishes. ProcessEnd force-ends any Guard buff still active, so the guard
 * is released even when the flow is cut short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マンモス(雷)中段アビリティ
/// アビリティ：その場に屈んで自身に防御バフをかけ、一定時間後に防御を解除する。
/// </summary>
internal class AbilityEffect_4200130 : AbilityEffect_ProcessBase
{
    //アニメーションID
    readonly EnemyCommonData.Animation AnimationStartId = EnemyCommonData.Animation.Ability2_Start;    
    /// <summary>
    /// The start, loop and end IDs are checked together: the ability counts as running while any
    /// one of them is current.
    /// </summary>
    readonly EnemyCommonData.Animation AnimationLoopId = EnemyCommonData.Animation.Ability2_Loop;
    readonly EnemyCommonData.Animation AnimationEndId = EnemyCommonData.Animation.Ability2_End;
    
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
        userObj.RequestPlayAnimation(AnimationStartId);
        ProcessState = (int)State.DefenseStart;
        // Target look is turned off for the whole ability; no later step turns it back on.
        IsTargetLook = false;

    }

    /***********************************************************
    アビリティ終了
     ***********************************************************/
    protected override void ProcessEnd()
    {
        EnemyCommonData userObj = User as EnemyCommonData;

        //防御を残していた場合は、解除する
        if (userObj.IsEnableBuff(BattleBuffType.Guard))
        {
            // The "as Guard" cast yields null if the active buff is not a Guard, and the following
            // call would then throw.
            Guard targetExecutionBuff = userObj.GetEnableBuff(BattleBuffType.Guard) as Guard;
            targetExecutionBuff.ForceEndRequest();
        }
    }

    /***********************************************************
    アビリティ更新処理
     ***********************************************************/
    protected override void ProcessUpdate()
    {
        EnemyCommonData userObj = User as EnemyCommonData;
        // All three flags are read up front because the forced-WaitEnd test and the WaitEnd case
        // both need every one of them.
        bool isCurrentAnimationStart = userObj.IsCurrentAnimation(AnimationStartId);
        bool isCurrentAnimationLoop = userObj.IsCurrentAnimation(AnimationLoopId);
        bool isCurrentAnimationEnd = userObj.IsCurrentAnimation(AnimationEndId);

        //防御アニメーション状態チェック
        if (!isCurrentAnimationStart && !isCurrentAnimationLoop && !isCurrentAnimationEnd)
        {
            // For example, if the start animation is interrupted before the loop begins, the Guard
            // buff is never attached. WaitEnd then ends the ability in this same update.
            ProcessState = (int)State.WaitEnd;
        }

        switch ((State)ProcessState)
        {
            case State.DefenseStart:
                //防御開始
                if (isCurrentAnimationLoop)
                {
                    //防御開始モーション終了で防御待機モーションに移行した。防御開始する
                    userObj.AttachBuff(BattleBuffType.Guard, this.ability.INTENSITY, (float)9999.0f);
                    // Reached only on the first update where the loop animation is current, so the
                    // buff is attached once. Its large duration is not relied on: the buff is
                    // ended below or in ProcessEnd.
                    userObj.StartGuardStance();
                    ProcessState = (int)State.DefenseLoop;
                }
                break;
            case State.DefenseLoop:
                // With VARIABLE_2 = 3, for example, the first update where the elapsed value is at
                // least 3 releases the guard.
                if (ProcessStateElapsedTime >= ability.VARIABLE_2)
                {
                    // The end animation is requested before the buff is removed. While it plays,
                    // the forced-WaitEnd test above stays false until it finishes.
                    userObj.RequestPlayAnimation(AnimationEndId);
                    //防御解除
                    if (userObj.IsEnableBuff(BattleBuffType.Guard))
                    {
                        Guard targetExecutionBuff = userObj.GetEnableBuff(BattleBuffType.Guard) as Guard;
                        targetExecutionBuff.ForceEndRequest();
                    }

                    ProcessState = (int)State.WaitEnd;
                }
                break;
            case State.WaitEnd:
                // Same condition as the forced transition, so the ability ends on the first update
                // with none of the guard animations current.
                if (!isCurrentAnimationStart && !isCurrentAnimationLoop && !isCurrentAnimationEnd)
                {
                    SetProcessEnd();
                }
                break;
        }
    }

    internal enum State
    {
        DefenseStart,
        DefenseLoop,
        WaitEnd,
    }
}
