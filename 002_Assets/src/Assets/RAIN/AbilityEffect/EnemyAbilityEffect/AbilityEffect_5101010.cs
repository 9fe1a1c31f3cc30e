/*
 * Lets the enemy give itself the Berserk buff. ProcessStart starts Ability1 and opens a
 * breaking-sight display through BreakingSightManager. The display is closed after 1 s of process
 * time, or in ProcessEnd if the process ends before then. At frame 90 the buff is attached to the
 * user, with the loaded prefab shown at its hip. WaitEnd then holds the process until the
 * animation stops being current.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_5101010 : AbilityEffect_ProcessBase
{
    /// <summary>
    /// Shown at the user's hip when the buff is attached. If loading yields null, it is passed on
    /// as null.
    /// </summary>
    protected GameObject buffEffectPrefab = null;
    /// <summary>
    /// Set once the sight display has been hidden, so that ProcessEnd and the 1 s timer never both
    /// hide it.
    /// </summary>
    private bool isDestroyBreakingSight;

    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;

    internal enum State
    {
        Buff,
        WaitEnd,
    }


    protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(
            AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "BERSERK_START",
            (GameObject res) =>
            {
                buffEffectPrefab = res;
            }
            ));
        yield return true; // 必ずCoroutineメソッドはこれをつけること！
    }

    protected override void ReleaseResources()
    {

    }

    protected override void ProcessStart()
    {
        // Grand・Successor
        EnemyCommonData commonData = User as EnemyCommonData;
        commonData.RequestPlayAnimation(AnimationId);
        ProcessState = (int)State.Buff;
        // Facing is turned off for the whole buff animation; this class never turns it on.
        IsTargetLook = false;

        isDestroyBreakingSight = false;
        BreakingSightManager.Instance.ShowAddHocEffectSight(commonData);
    }

    protected override void ProcessEnd()
    {
        if (isDestroyBreakingSight == false)
        {
            var commonData = User as EnemyCommonData;
            BreakingSightManager.Instance.HideBreakingSight(commonData);
        }
    }

    protected override void ProcessUpdate()
    {
        bool t = true;

        var commonData = User as EnemyCommonData;
        bool isAnimationCurrent = commonData.IsCurrentAnimation(AnimationId) == t;

         // 念のためFrameが足らず、Animationが終らなかったとき用
        if (!isAnimationCurrent)
        {
            // If the animation is replaced before frame 90, Buff is skipped and the buff is never
            // attached.
            ProcessState = (int)State.WaitEnd;
        }

        // 破壊不能補足用エフェクト 瞬間的にしたいので、一定時間経過で閉じる
        if (!isDestroyBreakingSight && ProcessElapsedTime >= 1f)
        {
            // Runs regardless of state. For example, if the animation ends at 0.6 s, ProcessEnd
            // hides the display instead, because the flag is still false.
            BreakingSightManager.Instance.HideBreakingSight(commonData);
            isDestroyBreakingSight = true;
        }

        switch ((State)ProcessState)
        {
            //----------------
            // バフの瞬間
            //----------------
            case State.Buff:
                // Frame 90 is late in the animation, so an interruption before then cancels the
                // buff.
                if (commonData.IsPassedCurrentAnimationFrame(90))
                {
                    AbilityEffect.EffectParam param = new AbilityEffect.EffectParam(AbilityEffect.EffectType.None,
                                                                                    AbilityEffect.SubEffectType.BuffAttach, AbilityEffect.EffectTargetType.Self,
                                                                                    BattleBuffType.Berserk);
                    param.SetupTargetEffect(buffEffectPrefab, AbilityEffect.VisualEffectTarget.Hip, null);
                    EffectOnTarget(param);

                    // Leaving Buff right away keeps the buff from being attached again on later
                    // frames.
                    ProcessState = (int)State.WaitEnd;
                }
                break;

            //----------------
            // 終了
            //----------------
            case State.WaitEnd:

                // NomalAttackForceでアニメーションが置き換わってもダメージが出る様にする必要がある
                if (isAnimationCurrent == false )
                {
                    SetProcessEnd();
                }
                break;
        }
    }
}
