/*
 * Performs a bite attack that starts the NormalAttack animation without a start sound. It keeps
 * the user facing the target until frame 20. From frame 20 on, it deals PhysicalDamage to the
 * target once the distance from GetTargetDistanceExRadius is within 0.5. An out-of-range target is
 * checked again on each update until it is hit or the animation is no longer current.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// プルエイル能力1
/// </summary>
internal class AbilityEffect_5113110 : AbilityEffect_ProcessBase
{
    internal enum State
    {
        /// <summary>攻撃</summary>
        Attack,
        /// <summary>アニメーション終了待ち</summary>
        WaitEnd,
    }

    // アニメーションID
    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.NormalAttack;

    //===============================================================
    // リソース

    protected override System.Collections.IEnumerator LoadResources()
    {
        yield return true;
    }

    protected override void ReleaseResources()
    {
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
    }

    /// <summary>
    /// Processの終了
    /// </summary>
    protected override void ProcessEnd()
    {
    }

    /// <summary>
    /// Processの更新
    /// </summary>
    protected override void ProcessUpdate()
    {
        const bool isApplyLockWalk = true;

        EnemyCommonData user = User as EnemyCommonData;

        bool playAnim = user.IsCurrentAnimation(this.AnimationId) == isApplyLockWalk;
        // Target tracking is limited to the part of the animation before frame 20.
        if(playAnim)
        {
            if(!user.IsPassedCurrentAnimationFrame(20))
            {
                this.IsTargetLook = true;
            }
            else
            {
                this.IsTargetLook = false;
            }
        }
        // Whatever the state, an ended animation forces WaitEnd, and the WaitEnd case then ends
        // the process on the same update.
        if(!playAnim)
        {
            this.ProcessState = (int)State.WaitEnd;
            this.IsTargetLook = false;
        }

        switch((State)this.ProcessState)
        {
        case State.Attack:
            {
                if(user.IsPassedCurrentAnimationFrame(20))
                {
                    // 半径を除いた距離を取得
                    float dist = user.GetTargetDistanceExRadius();
                    // 半径の延長で攻撃を判定する
                    if(dist <= 0.5f)
                    {
                        EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage,
                            AbilityEffect.EffectTargetType.Target));
                        // 音を鳴らす
                        SoundUtility.PlaySE(user.gameObject, "COMBAT_E_QUEAL_BITE_HIT");
                        // Leaving Attack ensures the bite lands only once.
                        this.ProcessState = (int)State.WaitEnd;
                    }
                }
            }
            break;
        case State.WaitEnd:
            if(!playAnim)
            {
                SetProcessEnd();
            }
            break;
        }
    }
}
