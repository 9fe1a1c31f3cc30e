/*
 * Performs a delayed area attack centred on the user. At frame 20 of Ability2 it spawns the range
 * effect at the user's position, and once ProcessStateElapsedTime reaches 1 second it applies
 * ElementDamage to EnemyRange targets around the user. The damage centre is read again at that
 * moment, so it follows the user if it has moved since the effect appeared. WaitEnd closes the
 * process only when the animation is no longer current and ProcessStateElapsedTime has reached 2
 * seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ケウルナ能力2.
/// </summary>
internal class AbilityEffect_5102330 : AbilityEffect_ProcessBase
{
    internal enum State
    {
        /// <summary>攻撃準備</summary>
        AttackReady,
        /// <summary>攻撃</summary>
        Attack,
        /// <summary>アニメーション終了待ち</summary>
        WaitEnd,
    }

    // アニメーションID
    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability2;

    // リソース
    private GameObject rangeEffectPrefab;

    //===============================================================
    // リソース

    internal override void OnDestroy()
    {
        this.rangeEffectPrefab = null;
        base.OnDestroy();
    }

    protected override System.Collections.IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("COEURL_ELECTRIC", (res) => { this.rangeEffectPrefab = res; }));
        yield return true;
    }

    /// <summary>
    /// Nothing to release: the range effect instance is not tracked by this class.
    /// </summary>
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
        this.ProcessState = (int)State.AttackReady;
        this.IsTargetLook = false;

        // 音を鳴らす
        SoundUtility.PlaySE(user.gameObject, "COMBAT_M_CEOURL_01_BLASTER");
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
        MissionController missionCtrl = MissionController.Instance;

        EnemyCommonData user = User as EnemyCommonData;

        bool playAnim = user.IsCurrentAnimation(this.AnimationId) == isApplyLockWalk;

        switch((State)this.ProcessState)
        {
        case State.AttackReady:
            {
                // If the animation stops before frame 20, neither the effect nor the damage
                // happens.
                if(!playAnim)
                {
                    this.ProcessState = (int)State.WaitEnd;
                }
                else if(user.IsPassedCurrentAnimationFrame(20))
                {
                    // エフェクト生成
                    GameObject rangeEffectObj = Utility.Instantiate(missionCtrl.transform.parent.gameObject, this.rangeEffectPrefab);
                    rangeEffectObj.transform.position = user.Position;

                    this.ProcessState = (int)State.Attack;
                    // Cleared once the attack is committed.
                    this.IsCheckContinueFlag = false;
                }
            }
            break;
        // Attack does not check the animation, so the damage still lands after Ability2 has ended.
        case State.Attack:
            {
                // 1秒待つ
                if(this.ProcessStateElapsedTime >= 1.0f)
                {
                    AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage,
                        AbilityEffect.EffectTargetType.EnemyRange);
                    // 自分の位置を中心に範囲攻撃する
                    effectParam.effectPos = user.Position;
                    EffectOnTarget(effectParam);
                    // 音を鳴らす
                    SoundUtility.PlaySE(user.gameObject, "COMBAT_THUNDAGA_SHG_HIT_01");

                    this.ProcessState = (int)State.WaitEnd;
                }
            }
            break;
        case State.WaitEnd:
            if(!playAnim)
            {
                // Both conditions must hold, so the process lingers for the 2-second wait even
                // after the animation has ended.
                if(this.ProcessStateElapsedTime >= 2.0f)
                {
                    SetProcessEnd();
                }
            }
            break;
        }
    }
}
