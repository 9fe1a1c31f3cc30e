/*
 * Runs the between-waves sequence after an objective that is not the last is cleared. The steps
 * are a wave victory message, a one-second pause, tutorial win navigation, NPC dialogue with a
 * two-second delay, a fade-out and a two-second pause, then MissionController.GoToNextObjective.
 * Each state sets a TransitionValue equal to its slot, and TransitionCheck advances only on that
 * match. The controller polls IsEnd; once the End slot is reached, it resets every model and
 * restarts the ready sequence.
 */
using UnityEngine;

internal class MissionControllerAIModelFsm_EndToNext_RainTrace : AIModelFsm
{
    internal enum State
    {
        Init,
        InitAfterWaitTime,
        Tutorial,
        NpcDialogue,
        FadeOut,
        FadeOutAfterWaitTime,
        GoToNext,
        End,
        Max
    }

    internal enum Transition
    {
        InitEnd,
        InitAfterWaitTimeEnd,
        TutorialEnd,
        NpcDialogueEnd,
        FadeOutEnd,
        FadeOutAfterWaitTimeEnd,
        GoToNextEnd
    }

    internal MissionControllerAIModelFsm_EndToNext_RainTrace()
        : base(0)
    {
    }

    protected override void CreateStateArray()
    {
        // Slots follow the State enum, and the integer given to each reusable state is the value
        // it reports, matching its slot.
        this.stateArray = new AIFsmState[8];
        this.stateArray[0] = new AIFsmState_MissionController_EndToNext_Init();
        this.stateArray[1] = new AIFsmState_Utility_WaitTime(1f, 1);
        this.stateArray[2] = new AIFsmState_MissionController_EndToNext_Tutorial();
        this.stateArray[3] = new AIFsmState_MissionController_EndComplete_NpcDialogue(2f, 3);
        this.stateArray[4] = new AIFsmState_Utility_BattleFadeOut(4);
        this.stateArray[5] = new AIFsmState_Utility_WaitTime(2f, 5);
        this.stateArray[6] = new AIFsmState_MissionController_EndToNext_GoToNext();
        this.stateArray[7] = new AIFsmState_Utility_End();
    }

    /// <summary>
    /// Moves one slot forward only when the value equals the current slot. End has no case, so the
    /// FSM rests there.
    /// </summary>
    protected override void TransitionCheck(int currentState, int transitionValue)
    {
        switch ((MissionControllerAIModelFsm_EndToNext_RainTrace.State)currentState)
        {
        case State.Init:
            if (transitionValue == 0)
            {
                base.TransitionState(1);
            }
            break;
        case State.InitAfterWaitTime:
            if (transitionValue == 1)
            {
                base.TransitionState(2);
            }
            break;
        case State.Tutorial:
            if (transitionValue == 2)
            {
                base.TransitionState(3);
            }
            break;
        case State.NpcDialogue:
            if (transitionValue == 3)
            {
                base.TransitionState(4);
            }
            break;
        case State.FadeOut:
            if (transitionValue == 4)
            {
                base.TransitionState(5);
            }
            break;
        case State.FadeOutAfterWaitTime:
            if (transitionValue == 5)
            {
                base.TransitionState(6);
            }
            break;
        case State.GoToNext:
            if (transitionValue == 6)
            {
                base.TransitionState(7);
            }
            break;
        }
    }

    /// <summary>
    /// True once slot 7, End, is current; MissionControllerAIController polls this to start the
    /// next wave.
    /// </summary>
    internal bool IsEnd()
    {
        return base.CurrentState == 7;
    }

    internal override string DebugLogText()
    {
        string text = base.DebugLogText();
        return "--MissionControllerAIModelFsm_EndToNext_RainTrace--\n" + text;
    }
}

internal class AIFsmState_MissionController_EndToNext_Init : AIFsmState
{
    internal AIFsmState_MissionController_EndToNext_Init()
        : base("Init")
    {
    }

    /// <summary>
    /// Shows the wave victory message and moves on in the same update.
    /// </summary>
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        MissionController instance = MissionController.Instance;
        instance.ShowWaveVictoryMessage();
        base.TransitionValue = 0;
    }
}

internal class AIFsmState_MissionController_EndToNext_Tutorial : AIFsmState
{
    internal AIFsmState_MissionController_EndToNext_Tutorial()
        : base("Tutorial")
    {
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (MissionTutorialManager.instance != null && MissionTutorialManager.instance.isEnable)
        {
            // Holds in place while an active tutorial cannot start navigation yet, like the
            // complete sequence's tutorial state but reporting 2.
            if (!MissionTutorialManager.instance.IsNavigationStartEnable())
            {
                return;
            }
            MissionTutorialManager.instance.StartWinMessageNavi();
        }
        base.TransitionValue = 2;
    }
}

internal class AIFsmState_MissionController_EndToNext_GoToNext : AIFsmState
{
    private float waitTimer;

    internal AIFsmState_MissionController_EndToNext_GoToNext()
        : base("GoToNext")
    {
    }

    /// <summary>
    /// Zeroes the timer so that a later entry into this state counts a fresh second.
    /// </summary>
    internal override void Init()
    {
        base.Init();
        this.waitTimer = 0f;
    }

    internal override void Start()
    {
        base.Start();
        MissionController instance = MissionController.Instance;
        // The coroutine runs on the MissionController component, so it keeps going after this
        // state is left.
        instance.StartCoroutine(instance.GoToNextObjective());
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        // The state moves on after one second of accumulated time, whether or not the coroutine
        // has finished; at a deltaTime of 0.25, that is the fourth update.
        this.waitTimer += deltaTime;
        if (this.waitTimer >= 1f)
        {
            base.TransitionValue = 6;
        }
    }
}
