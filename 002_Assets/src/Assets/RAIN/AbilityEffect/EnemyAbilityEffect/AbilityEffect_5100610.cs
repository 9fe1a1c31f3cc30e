/*
 * Runs a curse attack that can end in an instant-kill result. Ability1 and a cast sound start
 * together. At frame 15 a curse effect is attached under the target's hip transform, and the state
 * moves to Damage. After DamageWaitTime, a roll against ability.VARIABLE_1 picks a special or a
 * normal damage type. The process ends only once both the animation has finished and the curse
 * object has gone.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_5100610 : AbilityEffect_ProcessBase
{
    /// <summary>
    /// The prefab is loaded once. curseEffectObject is the instance spawned from it, and
    /// ReleaseResources destroys that instance if it still exists.
    /// </summary>
    private GameObject curseEffectPrefab = null;
    private GameObject curseEffectObject = null;

    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;

    /// <summary>
    /// Seconds counted by ProcessStateElapsedTime after entering Damage, before damage is applied.
    /// </summary>
    private readonly float DamageWaitTime = 1.2f;

    internal enum State
    {
        Attack,
        Damage,
        WaitEnd,
    }

    internal override void OnDestroy()
    {
        curseEffectPrefab = null;
        base.OnDestroy();
    }

    protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(
            AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "KYAPPA_CURSE_HIT",
            (GameObject res) =>
            {
                curseEffectPrefab = res;
            }
            ));
        yield return true; // 必ずCoroutineメソッドはこれをつけること！
    }

    protected override void ReleaseResources()
    {

        if (curseEffectObject != null)
        {
            Destroy(curseEffectObject);
        }
    }

    protected override void ProcessStart()
    {
        // Grand・Successor
        EnemyCommonData commonData = User as EnemyCommonData;
        commonData.RequestPlayAnimation(AnimationId);
        ProcessState = (int)State.Attack;

        // 攻撃SE
        SoundUtility.PlaySE(commonData.gameObject, "COMBAT_M_KYAPPA_01_CURSE");
    }

    protected override void ProcessEnd()
    {
    }

    protected override void ProcessUpdate()
    {
        bool t = true;

        var commonData = User as EnemyCommonData;
        bool isAnimationCurrent = commonData.IsCurrentAnimation(AnimationId) == t;
        // 振り向く
        if (isAnimationCurrent)
        {
            // Facing stays on through frame 15, when the curse is placed.
            if (!commonData.IsPassedCurrentAnimationFrame(15))
            {
                IsTargetLook = true;
            }
            else
            {
                IsTargetLook = false;
            }
        }

        // 念のためFrameが足らず、Animationが終らなかったとき用
        if (!isAnimationCurrent)
        {
            // Because this runs first, if the animation ends during the 1.2 s wait, the state
            // leaves Damage and no damage is applied.
            ProcessState = (int)State.WaitEnd;
            IsTargetLook = false;
        }

        switch ((State)ProcessState)
        {
            //----------------
            // 攻撃の瞬間
            //----------------
            case State.Attack:
                if (commonData.IsPassedCurrentAnimationFrame(15))
                {
                    //-------------------------
                    // モーション中のエフェクト
                    //-------------------------
                    if (curseEffectPrefab != null)
                    {
                        Transform effectRootTransform = AbilityEffect.GetEffectTargetPos(Target, AbilityEffect.VisualEffectTarget.Hip);
                        // The effect is parented to the hip transform, so it follows the target as
                        // it moves.
                        curseEffectObject = Utility.Instantiate(effectRootTransform.gameObject, curseEffectPrefab);

                        // 被弾SE
                        SoundUtility.PlaySE(commonData.gameObject, "COMBAT_M_KYAPPA_01_CURSE_HIT");
                    }

                    // Cleared at the moment the curse lands, the same point at which
                    // AbilityEffect_5100910 clears it.
                    IsCheckContinueFlag = false;
                    ProcessState = (int)State.Damage;
                }
                break;

            //----------------
            // ダメージ
            //----------------
            case State.Damage:
                if (ProcessStateElapsedTime >= DamageWaitTime)
                {
                    // Range(0, 100) returns 0..99. So VARIABLE_1 is a percent chance: 25 lets
                    // rolls 0..24 through, 25 of the 100 values.
                    int ran = UnityEngine.Random.Range(0, 100);
                    if (ran < ability.VARIABLE_1)
                    {
                        // A player target gets Hp1Damage, and any other target gets KillDamage.
                        if (Target.IsPlayer())
                        {
                            //---------------
                            // 死なない最小ダメージ
                            //---------------
                            EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.Hp1Damage, AbilityEffect.EffectTargetType.Target));
                        }
                        else
                        {
                            EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.KillDamage, AbilityEffect.EffectTargetType.Target));
                        }
                    }
                    else
                    {
                        //---------------
                        // 通常ダメージ
                        //---------------
                        EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage, AbilityEffect.EffectTargetType.Target));
                    }


                    ProcessState = (int)State.WaitEnd;
                }
                break;

            //----------------
            // 終了
            //----------------
            case State.WaitEnd:

                // NomalAttackForceでアニメーションが置き換わってもダメージが出る様にする必要がある
                if (isAnimationCurrent == false && curseEffectObject == null)
                {
                    SetProcessEnd();
                }
                break;
        }
    }
}
