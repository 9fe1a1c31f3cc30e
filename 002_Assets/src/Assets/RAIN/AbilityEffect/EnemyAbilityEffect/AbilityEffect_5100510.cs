/*
 * Runs a single poison strike that needs no range check. Ability1 plays, and the enemy turns
 * toward the target until frame 15. At frame 15 a poison hit effect spawns at the target's
 * damageEffectRoot, a sound plays and element damage is applied once. After that, WaitEnd holds
 * the process until the animation is no longer current. If the animation is replaced before frame
 * 15, the pre-switch check jumps to WaitEnd and no damage is dealt.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_5100510 : AbilityEffect_ProcessBase
{
    /// <summary>
    /// Filled by LoadResources. If loading yields null, the visual is skipped but the damage still
    /// happens.
    /// </summary>
    protected GameObject poisonEffectPrefab = null;

    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;

    internal enum State
    {
        Attack,
        WaitEnd,
    }

    internal override void OnDestroy()
    {
        // Drops the prefab reference before the base class tears down.
        poisonEffectPrefab = null;
        base.OnDestroy();
    }

    protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(
            AbilityEffectDefinition.GetEffectPrefabCoroutine(
            "HUNDLEG_POISON_HIT",
            (GameObject res) =>
            {
                poisonEffectPrefab = res;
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
            // Facing stays on through frame 15, so the strike lands in the direction the enemy
            // last faced.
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
            ProcessState = (int)State.WaitEnd;
            IsTargetLook = false;
        }

        switch ((State)ProcessState)
        {
            //----------------
            // 攻撃の瞬間
            //----------------
            case State.Attack:
                // There is no distance test, unlike the melee attacks in this group, so the hit
                // reaches the target at any range.
                if (commonData.IsPassedCurrentAnimationFrame(15))
                {
                    if (poisonEffectPrefab != null)
                    {
                        // Spawned under the mission controller's parent at the target's
                        // damageEffectRoot with no rotation, so it stays in world space and does
                        // not follow the target.
                        GameObject effect = Utility.Instantiate(
                            missionController.transform.parent.gameObject,
                            poisonEffectPrefab,
                            Target.damageEffectRoot.position,
                            Quaternion.identity
                        );
                    }

                    // 攻撃SE
                    SoundUtility.PlaySE(commonData.gameObject, "COMBAT_M_HANDLEG_01_VENOM_ATTACK_HIT_01");

                    // ダメージ
                    EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage, AbilityEffect.EffectTargetType.Target));

                    // Leaving Attack at once keeps the hit from repeating on later frames, since
                    // the frame test stays true.
                    ProcessState = (int)State.WaitEnd;

                }
                break;

            //----------------
            // 終了
            //----------------
            case State.WaitEnd:

                // ↓でアニメーションが置き換わってもダメージが出る様にする必要がある
                if (isAnimationCurrent == false)
                {
                    SetProcessEnd();
                }
                break;
        }
    }
}
