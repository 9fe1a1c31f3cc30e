/*
 * Sequences a gun-avatar enemy's shooting animations; no damage call appears in this class.
 * ProcessStart requests the start animation and enters Ready. Once the enemy reports the loop
 * animation as current, ProcessUpdate counts loop time. After VARIABLE_1 seconds it requests the
 * shoot animation. The process stays alive while any of the four gun animations is current, and it
 * ends on the first update where none of them is.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// アバター銃の攻撃アビリティ1
/// </summary>
class AbilityEffect_2500310 : AbilityEffect_ProcessBase
{
    /// <summary>
    /// 処理の状態
    /// </summary>
    internal enum State
    {
        /// <summary>
        /// Waits in the aiming loop.
        /// </summary>
        Ready,
        /// <summary>
        /// Lasts a single update and only passes through to WaitEnd.
        /// </summary>
        Shoot,
        WaitEnd,
    }

    /// <summary>
    /// Counts seconds spent in the loop animation only. Time spent in the start animation does not
    /// count.
    /// </summary>
    float readyLoopElapsedTime;

    /// <summary>
    /// アニメーションの定義
    /// </summary>
    private readonly EnemyCommonData.Animation AnimationStartId = EnemyCommonData.Animation.AvatarGunShoot_Start;
    private readonly EnemyCommonData.Animation AnimationLoopId = EnemyCommonData.Animation.AvatarGunShoot_Loop;
    private readonly EnemyCommonData.Animation AnimationShootId = EnemyCommonData.Animation.AvatarGunShoot;
    /// <summary>
    /// These four animations form one chain. Any of them being current keeps the process alive.
    /// </summary>
    private readonly EnemyCommonData.Animation AnimationEndId = EnemyCommonData.Animation.AvatarGunShoot_End;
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
        // 武器構え待機アニメーションを再生する
        enemyCommonData.RequestPlayAnimation(this.AnimationStartId);

        this.ProcessState = (int)State.Ready;

        // Reset here so that each activation waits the full VARIABLE_1.
        this.readyLoopElapsedTime = 0;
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

        bool isCurrentAnimationStart = enemyCommonData.IsCurrentAnimation(AnimationStartId) == animeFlag;
        bool isCurrentAnimationLoop = enemyCommonData.IsCurrentAnimation(AnimationLoopId) == animeFlag;
        bool isCurrentAnimationShot = enemyCommonData.IsCurrentAnimation(AnimationShootId) == animeFlag;
        bool isCurrentAnimationEnd = enemyCommonData.IsCurrentAnimation(AnimationEndId) == animeFlag;

        // The enemy aims only during the start and loop animations. It stops turning once the
        // shoot animation begins.
        if (isCurrentAnimationStart || isCurrentAnimationLoop)
        {
            // ターゲットを見る
            IsTargetLook = true;
        }
        else
        {
            // ターゲットを見るのをやめる
            IsTargetLook = false;
        }

        // Only the absence of all four gun animations forces WaitEnd. Moving from one of them to
        // another does not.
        if (!isCurrentAnimationStart && !isCurrentAnimationLoop && !isCurrentAnimationShot && !isCurrentAnimationEnd)
        {
            // アニメーションが終了していたら
            // 終了待ちへ
            this.ProcessState = (int)State.WaitEnd;

            // ターゲットを見るのをやめる
            IsTargetLook = false;
        }

        switch ((State)this.ProcessState)
        {
            case State.Ready:
                if (isCurrentAnimationLoop)
                {
                    readyLoopElapsedTime += Time.deltaTime;
                    // VARIABLE_1 is read as seconds. For example, 2 keeps the enemy aiming for
                    // about 2 s of loop before it shoots.
                    if (readyLoopElapsedTime >= ability.VARIABLE_1)
                    {
                        enemyCommonData.RequestPlayAnimation(AnimationShootId);

                        // The shoot request is made once, because the state leaves Ready in the
                        // same frame.
                        this.ProcessState = (int)State.Shoot;
                    }
                }

                break;

            case State.Shoot:
                // 終了待ちへ
                this.ProcessState = (int)State.WaitEnd;
                break;

            case State.WaitEnd:
                // 終了待ち
                if (!isCurrentAnimationStart && !isCurrentAnimationLoop && !isCurrentAnimationShot && !isCurrentAnimationEnd)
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
