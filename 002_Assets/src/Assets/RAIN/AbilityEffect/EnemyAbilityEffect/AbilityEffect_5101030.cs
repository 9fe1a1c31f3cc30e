/*
 * Runs a scratch attack whose hit can land only within a short frame window. NormalAttack plays,
 * and the enemy faces the target until frame 18. A hit is tried from frame 17 to 20, each frame,
 * applying physical damage once when the target distance is at most 0.5. After frame 20 the attack
 * gives up. WaitEnd then ends the process once the animation stops being current.
 */
using System.Collections;

internal class AbilityEffect_5101030 : AbilityEffect_ProcessBase
{
    private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.NormalAttack;

    internal enum State
    {
        Attack,
        WaitEnd,
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }

    protected override void ReleaseResources()
    {
    }

    protected override void ProcessStart()
    {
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

        var commonData = User as EnemyCommonData;
        bool isAnimationCurrent = commonData.IsCurrentAnimation(AnimationId) == t;
        if (isAnimationCurrent)
        {
            // Facing ends at frame 18, one frame into the hit window.
            if (!commonData.IsPassedCurrentAnimationFrame(18))
            {
                IsTargetLook = true;
            }
            else
            {
                IsTargetLook = false;
            }
        }

        if (!isAnimationCurrent)
        {
            // If the animation is replaced, the remaining window is skipped and the process moves
            // to end.
            ProcessState = (int)State.WaitEnd;
            IsTargetLook = false;
        }


        switch ((State)ProcessState)
        {
            //----------------
            // ひっかき攻撃
            //----------------
            case State.Attack:
                // The frame-20 test must come first, because the frame-17 test stays true
                // afterwards. For example, a target in reach at frame 19 is hit, but a target that
                // closes in at frame 21 is not.
                if (commonData.IsPassedCurrentAnimationFrame(20))
                {
                    ProcessState = (int)State.WaitEnd;
                }
                else if (commonData.IsPassedCurrentAnimationFrame(17))
                {
                    // Checked every frame within the window, so a target can step into reach
                    // partway through it.
                    float dis = commonData.GetTargetDistanceExRadius();
                    if (dis <= 0.5f)
                    {
                        // ダメージ
                        EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.Target));

                        // 攻撃SE
                        SoundUtility.PlaySE(commonData.gameObject, "COMBAT_M_DUALHORN_01_ATTACK_HIT");

                        // Leaving Attack right after the hit prevents a second hit in the same
                        // window.
                        ProcessState = (int)State.WaitEnd;
                    }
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
}
