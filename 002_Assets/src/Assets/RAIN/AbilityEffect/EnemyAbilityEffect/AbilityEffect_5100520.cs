/*
 * Runs a melee normal attack that hits only a target in reach. ProcessStart starts NormalAttack
 * and plays its start sound once. The enemy faces the target until frame 7. From frame 7 on, each
 * frame in Attack checks the target distance and applies physical damage once when it is at most
 * 0.5. WaitEnd then waits for the animation to stop being current.
 */
using UnityEngine;

internal class AbilityEffect_5100520 : AbilityEffect_ProcessBase
{
    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.NormalAttack;

    internal enum State
    {
        Attack,
        WaitEnd,
    }

    protected override System.Collections.IEnumerator LoadResources()
    {
        yield return true;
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
        // 一度だけのSE
        SoundUtility.PlaySE(commonData.gameObject, "COMBAT_M_HANDLEG_01_ATTACK1");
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
            // Facing ends at frame 7, the same frame the hit window opens.
            if (!commonData.IsPassedCurrentAnimationFrame(7))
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
                // While the target is out of reach, the state stays Attack and the test repeats
                // each frame. So a target that closes in later in the animation is still hit. For
                // example, a distance of 0.8 at frame 7 and 0.4 at frame 12 gives a hit at frame
                // 12.
                if (commonData.IsPassedCurrentAnimationFrame(7))
                {
                    float dis = commonData.GetTargetDistanceExRadius();
                    if (dis <= 0.5f)
                    {
                        // ダメージ
                        EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.Target));

                        // 攻撃SE
                        SoundUtility.PlaySE(commonData.gameObject, "COMBAT_M_HANDLEG_01_ATTACK1_HIT");

                        // Moving to WaitEnd right after the hit keeps it to one hit per use.
                        ProcessState = (int)State.WaitEnd;
                    }
                }
                break;

            //----------------
            // 終了
            //----------------
            case State.WaitEnd:

                // NomalAttackForForceAnimationでアニメーションが置き換わってもダメージが出る様にする必要がある
                if (isAnimationCurrent == false)
                {
                    // If the target never came within 0.5, the process ends here with no damage.
                    SetProcessEnd();
                }
                break;
        }
    }
}
