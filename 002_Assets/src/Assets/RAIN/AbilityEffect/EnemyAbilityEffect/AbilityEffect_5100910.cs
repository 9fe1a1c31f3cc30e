/*
 * Runs a sonic strike that reaches the target at any range, with the damage left open to
 * subclasses. Ability2 starts together with a sound, and the enemy faces the target until frame
 * 28. At frame 28 a hit effect spawns at the target's position, a hit sound plays, and
 * AttackDamage applies the damage once. WaitEnd then holds the process until the animation stops
 * being current. Subclasses such as AbilityEffect_5100920 change only AttackDamage, keeping this
 * timing.
 */
using UnityEngine;

internal class AbilityEffect_5100910 : AbilityEffect_ProcessBase
{
    /// <summary>
    /// Filled by LoadResources. When null, the visual is skipped but damage is still applied.
    /// </summary>
    private GameObject hitEffectPrefab = null;

    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability2;

    internal enum State
    {
        Attack,
        WaitEnd,
    }

    internal override void OnDestroy()
    {
        // Drops the prefab reference before the base class teardown.
        hitEffectPrefab = null;
        base.OnDestroy();
    }

    protected override System.Collections.IEnumerator LoadResources()
    {
        yield return StartCoroutine(
            AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "AHRIMAN_ULTRASONIC_HIT_S",
            (GameObject res) =>
            {
                hitEffectPrefab = res;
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
        SoundUtility.PlaySE(commonData.gameObject, "COMBAT_M_AHRIMAN_MOVE_02");
        ProcessState = (int)State.Attack;
    }

    protected override void ProcessEnd()
    {
    }

    protected override void ProcessUpdate()
    {
        bool t = true;
        MissionController missionController = MissionController.Instance;

        var commonData = User as EnemyCommonData;
        bool isAnimationCurrent = commonData.IsCurrentAnimation(AnimationId) == t;
        // 振り向く
        if (isAnimationCurrent)
        {
            // Facing stays on through frame 28, the frame of the hit.
            if (!commonData.IsPassedCurrentAnimationFrame(28))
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
            // Runs before the switch. If the animation is replaced before frame 28, Attack is
            // skipped and AttackDamage never runs.
            ProcessState = (int)State.WaitEnd;
            IsTargetLook = false;
        }

        switch ((State)ProcessState)
        {
            //----------------
            // 攻撃の瞬間
            //----------------
            case State.Attack:
                if (commonData.IsPassedCurrentAnimationFrame(28))
                {
                    //-------------------------
                    // モーション中のエフェクト
                    //-------------------------
                    if (hitEffectPrefab != null)
                    {
                        // Spawned under the mission controller's parent at the target's position
                        // with no rotation, so it stays where the target was at the moment of the
                        // hit.
                        GameObject effect = Utility.Instantiate(
                            missionController.transform.parent.gameObject,
                            hitEffectPrefab,
                            Target.Position,
                            Quaternion.identity
                        );
                    }
                    // 攻撃SE
                    SoundUtility.PlaySE(commonData.gameObject, "COMBAT_M_AHRIMAN_ULTRASONIC_WAVES_ATTACK_HIT");
                    // ダメージ
                    AttackDamage();

                    // Cleared at the moment of the hit, after the damage call.
                    IsCheckContinueFlag = false;
                    // Moving on right away limits the hit to a single frame, because the frame
                    // test stays true afterwards.
                    ProcessState = (int)State.WaitEnd;
                }
                break;

            //----------------
            // 終了
            //----------------
            case State.WaitEnd:

                // NomalAttackForceでアニメーションが置き換わってもダメージが出る様にする必要がある
                if (isAnimationCurrent == false)
                {
                    SetProcessEnd();
                }
                break;
        }
    }

    /// <summary>
    /// Override point for the damage dealt at frame 28; the base version applies plain element
    /// damage to the target.
    /// </summary>
    protected virtual void AttackDamage()
    {
        EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage, AbilityEffect.EffectTargetType.Target));
    }
}
