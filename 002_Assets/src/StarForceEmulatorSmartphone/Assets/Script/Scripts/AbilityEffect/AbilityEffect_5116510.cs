/*
 * Blinds the target with an ultrasonic attack. At frame 33 of Ability2 it spawns the hit effect
 * under the target's root transform, plays the hit sound and requests a Blind debuff, with no
 * distance check. The user faces the target until frame 33. If the animation stops before that
 * frame, the state is forced to WaitEnd and nothing is applied; otherwise the process ends once
 * the animation is no longer current.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// アフリマン能力1
/// </summary>
internal class AbilityEffect_5116510 : AbilityEffect_ProcessBase
{
    internal enum State
    {
        /// <summary>攻撃</summary>
        Attack,
        /// <summary>アニメーション終了待ち</summary>
        WaitEnd,
    }

    // アニメーションID
    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability2;

    // リソース
    private GameObject hitEffectPrefab;

    //===============================================================
    // リソース

    internal override void OnDestroy()
    {
        this.hitEffectPrefab = null;
        base.OnDestroy();
    }

    protected override System.Collections.IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AHRIMAN_ULTRASONIC_HIT", (res) => { this.hitEffectPrefab = res; }));
        yield return true;
    }

    protected override void ReleaseResources()
    {
    }

    //===============================================================
    // 共通処理

    protected override void ProcessStart()
    {
        EnemyCommonData user = User as EnemyCommonData;

        // アニメーションを再生する
        user.RequestPlayAnimation(this.AnimationId);

        // 音を鳴らす
        SoundUtility.PlaySE(user.gameObject, "COMBAT_M_AHRIMAN_MOVE_02");

        this.ProcessState = (int)State.Attack;
    }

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
        if(playAnim)
        {
            // Target tracking stops at frame 33, the same frame the debuff is applied.
            if(!user.IsPassedCurrentAnimationFrame(33))
            {
                this.IsTargetLook = true;
            }
            else
            {
                this.IsTargetLook = false;
            }
        }
        if(!playAnim)
        {
            // Forced from any state; the WaitEnd case then ends the process on this same update.
            this.ProcessState = (int)State.WaitEnd;
            this.IsTargetLook = false;
        }

        switch((State)this.ProcessState)
        {
        case State.Attack:
            {
                if(user.IsPassedCurrentAnimationFrame(33))
                {
                    // hit演出
                    if(this.hitEffectPrefab != null)
                    {
                        // When no Root transform is found, the effect is skipped, but the sound
                        // and debuff are still applied.
                        Transform effectTarget = AbilityEffect.GetEffectTargetPos(this.Target, AbilityEffect.VisualEffectTarget.Root);
                        if(effectTarget != null)
                        {
                            // This passes the target's own transform object as the first argument,
                            // where the other abilities pass the mission's parent object, with
                            // zero position and identity rotation.
                            Utility.Instantiate(effectTarget.gameObject, this.hitEffectPrefab, Vector3.zero, Quaternion.identity);
                        }
                    }
                    // 音を鳴らす
                    SoundUtility.PlaySE(user.gameObject, "COMBAT_M_AHRIMAN_ULTRASONIC_WAVES_ATTACK_HIT");

                    // No damage is requested here: the parameters pass EffectType.None with a
                    // BuffAttach sub-effect for BattleDebuffType.Blind.
                    EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.None,
                        AbilityEffect.SubEffectType.BuffAttach, AbilityEffect.EffectTargetType.Target, BattleDebuffType.Blind));

                    // Cleared once the debuff has been applied.
                    this.IsCheckContinueFlag = false;
                    // Leaving Attack right away means the debuff is requested only once.
                    this.ProcessState = (int)State.WaitEnd;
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
