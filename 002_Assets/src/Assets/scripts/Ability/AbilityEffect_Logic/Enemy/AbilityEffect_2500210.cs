/*
 * Runs a spear-avatar enemy's melee hit. ProcessStart plays the NormalAttack animation and a
 * randomly chosen spear swish sound, and stores the matching hit sound. It plays an attack voice
 * if the user is an n_avatar_spear. At frame 25, ProcessUpdate applies physical damage to the
 * target and plays the stored hit sound, then waits for the animation to end. An animation change
 * before frame 25 skips the hit.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// アバター槍の近接攻撃処理
/// </summary>
class AbilityEffect_2500210 : AbilityEffect_ProcessBase
{
    /// <summary>
    /// 処理の状態
    /// </summary>
    internal enum State
    {
        /// <summary>
        /// Waits for frame 25 to land the thrust.
        /// </summary>
        Attack,
        WaitEnd,
    }

    /// <summary>
    /// Filled in by ProcessStart so that the impact sound matches the swish variant.
    /// </summary>
    private string hitSE = string.Empty;

    /// <summary>
    /// アニメーションの定義
    /// </summary>
    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.NormalAttack;

    /// <summary>
    /// リソースの読み込み
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator LoadResources()
    {
        yield return true;
    }

    /// <summary>
    /// リソースの解放
    /// </summary>
    protected override void ReleaseResources()
    {
    }

    /// <summary>
    /// 処理を開始する
    /// </summary>
    protected override void ProcessStart()
    {
        EnemyCommonData enemyCommonData = this.User as EnemyCommonData;
        // 攻撃アニメーションを再生する
        enemyCommonData.RequestPlayAnimation(this.AnimationId);

        // The state must be Attack before the first update for the frame-25 check to run.
        this.ProcessState = (int)State.Attack;

        // The integer Random.Range excludes its maximum, so the variant is 1 to 3. For example, 3
        // gives SPEAR_SWISH_03 now and SPEAR_HIT_03 on impact.
        var swishSEnum = UnityEngine.Random.Range(1, 4);
        SoundUtility.PlaySE(enemyCommonData.gameObject, "SPEAR_SWISH_0" + swishSEnum);
        hitSE = "SPEAR_HIT_0" + swishSEnum;

        // The voice plays only when User is an n_avatar_spear. For other users the as-cast gives
        // null and this step is skipped.
        n_avatar_spear avatarSpear = this.User as n_avatar_spear;
        if (avatarSpear != null)
        {
            avatarSpear.PlayAttackVoice();
        }
    }

    /// <summary>
    /// 処理を終了する
    /// </summary>
    protected override void ProcessEnd()
    {
    }

    /// <summary>
    /// 処理更新
    /// </summary>
    protected override void ProcessUpdate()
    {
        bool animeFlag = true;

        EnemyCommonData enemyCommonData = this.User as EnemyCommonData;

        // 現在のアニメーションにより処理を変える
        bool isCurrentAnimation = enemyCommonData.IsCurrentAnimation(this.AnimationId) == animeFlag;
        if (isCurrentAnimation)
        {
            // The enemy tracks the target until frame 25, when the thrust lands.
            if (!enemyCommonData.IsPassedCurrentAnimationFrame(25))
            {
                // ターゲットを見る
                IsTargetLook = true;
            }
            else
            {
                // ターゲットを見る終了
                IsTargetLook = false;
            }
        }

        // 現在のアニメーションが別のものに変更されていたら処理を終了する
        if (!isCurrentAnimation)
        {
            // 終了待ちへ
            this.ProcessState = (int)State.WaitEnd;

            // ターゲットを見る終了
            IsTargetLook = false;
        }

        // An interrupted animation has already forced WaitEnd above, so no damage is dealt.
        switch ((State)this.ProcessState)
        {
            case State.Attack:
                // The hit happens once, because the state leaves Attack in the same frame.
                if (enemyCommonData.IsPassedCurrentAnimationFrame(25))
                {
                    // ダメージ処理を呼ぶ
                    EffectOnTarget(new EffectParam(EffectType.PhysicalDamage, EffectTargetType.Target));

                    SoundUtility.PlaySE(enemyCommonData.gameObject, hitSE);

                    // 終了待ちへ
                    this.ProcessState = (int)State.WaitEnd;
                }
                break;

            // Ends on the first update where NormalAttack is no longer current.
            case State.WaitEnd:
                // 終了待ち
                if (!isCurrentAnimation)
                {
                    // 終了する
                    SetProcessEnd();
                }
                break;

            default:
                break;
        }
    }
}
