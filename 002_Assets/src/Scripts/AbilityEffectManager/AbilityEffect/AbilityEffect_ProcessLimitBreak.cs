/*
 * Plays the limit-break animation sequence on a player user as a three-state process, with motion
 * blur on the mission camera for its duration. Ready waits for the loop animation. EffectOn waits
 * 0.1 s, then requests the end animation and calls the EffectOn hook. WaitEnd finishes the process
 * 1 s later. Leaving all three limit-break animations, or the player dying, forces WaitEnd.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_ProcessLimitBreak : AbilityEffect_ProcessBase
{
    private readonly PlayerCharacterOnMission.Animation AnimationStartId = PlayerCharacterOnMission.Animation.LimitBreak_Start;
    private readonly PlayerCharacterOnMission.Animation AnimationLoopId = PlayerCharacterOnMission.Animation.LimitBreak_Loop;
    private readonly PlayerCharacterOnMission.Animation AnimationEndId = PlayerCharacterOnMission.Animation.LimitBreak_End;

    internal override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override IEnumerator LoadResources()
    {
        yield return true;
    }

    protected override void ProcessStart()
    {
        PlayerCharacterOnMission player = base.User as PlayerCharacterOnMission;

        if (player != null)
        {
            player.RequestPlayAnimation(this.AnimationStartId);
        }

            // Blur turned on here is turned off in ProcessEnd, which End always calls.
            MissionCamera.Instance.MotionBlurOnOff(true);

        this.ProcessState = (int)State.Ready;
        this.IsTargetLook = false;
    }

    protected override void ProcessEnd()
    {
            MissionCamera.Instance.MotionBlurOnOff(false);
    }

    protected override void ProcessUpdate()
    {
        bool isLimitBreaking = true;

        PlayerCharacterOnMission player = base.User as PlayerCharacterOnMission;
        isLimitBreaking = player.IsCurrentAnimation(this.AnimationStartId)
            || player.IsCurrentAnimation(this.AnimationLoopId)
            || player.IsCurrentAnimation(this.AnimationEndId);

        // The state setter keeps the timer when WaitEnd is assigned again, so the 1 s counts from
        // first entering WaitEnd.
        if (!isLimitBreaking || player.IsDead())
        {
            this.ProcessState = (int)State.WaitEnd;
            this.IsTargetLook = false;
        }

        switch (this.ProcessState)
        {
            case (int)State.Ready:

                if (player.IsCurrentAnimation(this.AnimationLoopId))
                {
                    this.ProcessState = (int)State.EffectOn;
                }
                break;
            case (int)State.EffectOn:
                if (this.ProcessStateElapsedTime >= 0.1f)
                {
                    player.RequestPlayAnimation(PlayerCharacterOnMission.Animation.LimitBreak_End);

                    this.EffectOn();

                    this.ProcessState = (int)State.WaitEnd;
                }
                break;
            case (int)State.WaitEnd:
                if (this.ProcessStateElapsedTime >= 1f)
                {
                    this.SetProcessEnd();
                }
                break;
        }
    }

    protected override void SetAbilityControllerResult()
    {
        var player = base.User as PlayerCharacterOnMission;
        // Returns the player to auto-attacking before the ability is marked resulted.
        player.SetState(PlayerCharacterOnMission.PlayerState.AutoAttacking);

        if (this.abilityController != null)
        {
            this.abilityController.status = AbilityController.AbilityStatus.Resulted;
        }
    }

    /// <summary>
    /// Empty hook run once, when the end animation is requested; subclasses supply the actual
    /// effect.
    /// </summary>
    protected virtual void EffectOn()
    {
    }

    internal enum State
    {
        Ready,
        EffectOn,
        WaitEnd
    }
}
