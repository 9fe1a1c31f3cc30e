/*
 * Prepares each wave and hands control to the battle. The ready FSM waits for loading and any
 * running event, then plays the wave's music and tutorial picture, pauses and fades in. It then
 * waits for the camera's go-sign moment to open the objective's entrance and show the wave
 * message, and finally waits for battle to begin and the start camera to finish. The battle model
 * runs five checks on every update in a fixed order and reports its end through the clear check,
 * which tells MissionControllerAIController to pick an ending. MissionControllerBattleProcessBase
 * gives those checks a name and an elapsed-time counter.
 */
using UnityEngine;

/// <summary>
/// Each State value is both the slot its state occupies in stateArray and the TransitionValue that
/// slot reports when done.
/// </summary>
internal class MissionControllerAIModelFsm_Ready_RainTrace : AIModelFsm
{
    internal enum State
    {
        Init,
        LoadWait,
        EventEndWait,
        Ready,
        ReadyAfterWaitTime,
        FadeIn,
        GoSign,
        InBattleWait,
        StartCameraEndWait,
        End,
        Max
    }

    internal enum Transition
    {
        InitEnd,
        LoadWaitEnd,
        EventEndWaitEnd,
        ReadyEnd,
        ReadyAfterWaitTimeEnd,
        FadeInEnd,
        GoSignEnd,
        InBattleWaitEnd,
        StartCameraEndWaitEnd
    }

    internal MissionControllerAIModelFsm_Ready_RainTrace()
        : base(0)
    {
    }

    protected override void CreateStateArray()
    {
        // Ten slots, one for each State before Max. The WaitTime and BattleFadeIn states take
        // their own slot number as the value they report.
        this.stateArray = new AIFsmState[10];
        this.stateArray[0] = new AIFsmState_MissionController_Ready_Init();
        this.stateArray[1] = new AIFsmState_MissionController_Ready_LoadWait();
        this.stateArray[2] = new AIFsmState_MissionController_Ready_EventEndWait();
        this.stateArray[3] = new AIFsmState_MissionController_Ready_Ready();
        this.stateArray[4] = new AIFsmState_Utility_WaitTime(1f, 4);
        this.stateArray[5] = new AIFsmState_Utility_BattleFadeIn(5);
        this.stateArray[6] = new AIFsmState_MissionController_Ready_GoSign();
        this.stateArray[7] = new AIFsmState_MissionController_Ready_InBattleWait();
        this.stateArray[8] = new AIFsmState_MissionController_Ready_StartCameraEndWait();
        this.stateArray[9] = new AIFsmState_Utility_End();
    }

    /// <summary>
    /// Each state must report its own index for the FSM to advance one slot. Any other value leaves
    /// it in place, and End has no case.
    /// </summary>
    protected override void TransitionCheck(int currentState, int transitionValue)
    {
        switch ((MissionControllerAIModelFsm_Ready_RainTrace.State)currentState)
        {
        case State.Init:
            if (transitionValue == 0)
            {
                base.TransitionState(1);
            }
            break;
        case State.LoadWait:
            if (transitionValue == 1)
            {
                base.TransitionState(2);
            }
            break;
        case State.EventEndWait:
            if (transitionValue == 2)
            {
                base.TransitionState(3);
            }
            break;
        case State.Ready:
            if (transitionValue == 3)
            {
                base.TransitionState(4);
            }
            break;
        case State.ReadyAfterWaitTime:
            if (transitionValue == 4)
            {
                base.TransitionState(5);
            }
            break;
        case State.FadeIn:
            if (transitionValue == 5)
            {
                base.TransitionState(6);
            }
            break;
        case State.GoSign:
            if (transitionValue == 6)
            {
                base.TransitionState(7);
            }
            break;
        case State.InBattleWait:
            if (transitionValue == 7)
            {
                base.TransitionState(8);
            }
            break;
        case State.StartCameraEndWait:
            if (transitionValue == 8)
            {
                base.TransitionState(9);
            }
            break;
        }
    }

    /// <summary>
    /// True when slot 9, End, is current; the controller then starts the battle model.
    /// </summary>
    internal bool IsEnd()
    {
        return base.CurrentState == 9;
    }

    internal override string DebugLogText()
    {
        string text = base.DebugLogText();
        return "--MissionControllerAIModelFsm_Ready_RainTrace--\n" + text;
    }
}

internal class AIFsmState_MissionController_Ready_Init : AIFsmState
{
    internal AIFsmState_MissionController_Ready_Init()
        : base("Init")
    {
    }

    /// <summary>
    /// Passes straight on to LoadWait in its first update.
    /// </summary>
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        base.TransitionValue = 0;
    }
}

internal class AIFsmState_MissionController_Ready_LoadWait : AIFsmState
{
    internal AIFsmState_MissionController_Ready_LoadWait()
        : base("LoadWait")
    {
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        MissionController instance = MissionController.Instance;
        // Stays here until MissionController reports everything loaded.
        if (instance.everythingsLoaded)
        {
            base.TransitionValue = 1;
        }
    }
}

internal class AIFsmState_MissionController_Ready_EventEndWait : AIFsmState
{
    internal AIFsmState_MissionController_Ready_EventEndWait()
        : base("EventEndWait")
    {
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        MissionController instance = MissionController.Instance;
        // Holds while any event is playing and moves on once isEventPlaying is false.
        if (!instance.isEventPlaying)
        {
            base.TransitionValue = 2;
        }
    }
}

internal class AIFsmState_MissionController_Ready_Ready : AIFsmState
{
    internal AIFsmState_MissionController_Ready_Ready()
        : base("Ready")
    {
    }

    /// <summary>
    /// Starts the wave's music on entry: normal missions ask the current objective to play its BGM,
    /// and raid missions play raid_bgm unless it is empty. An active tutorial also starts its wave
    /// tutorial picture here, which Update then waits on.
    /// </summary>
    internal override void Start()
    {
        base.Start();
        MissionController instance = MissionController.Instance;
        if (!instance.raidMission)
        {
            MissionObjective currentObjective = instance.GetCurrentObjective();
            currentObjective.PlayBgm();
        }
        else if (instance.raid_bgm != string.Empty)
        {
            SoundUtility.PlayBGM(instance.raid_bgm, false);
        }
        if (MissionTutorialManager.instance != null && MissionTutorialManager.instance.isEnable)
        {
            MissionTutorialManager.instance.StartWaveTutorialPicture();
        }
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        bool readyToProceed = false;
        // With an active tutorial the state waits for the picture to end; without one it moves on
        // in its first update.
        if (MissionTutorialManager.instance != null && MissionTutorialManager.instance.isEnable)
        {
            if (MissionTutorialManager.instance.IsEndWaveTutorialPicture())
            {
                readyToProceed = true;
            }
        }
        else
        {
            readyToProceed = true;
        }
        if (readyToProceed)
        {
            base.TransitionValue = 3;
        }
    }
}

internal class AIFsmState_MissionController_Ready_GoSign : AIFsmState
{
    internal AIFsmState_MissionController_Ready_GoSign()
        : base("GoSign")
    {
    }

    internal override void Start()
    {
        base.Start();
        MissionController instance = MissionController.Instance;
        // Re-enables the surrender button that the ending sequences turned off.
        instance.surrenderButton.SetEnable(true);
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        MissionCamera camera = MissionCamera.Instance;
        // Nothing happens until the mission camera reaches its go-sign point. The state then does
        // all its work in that one update and reports 6.
        if (camera.IsGoSignStartCamera())
        {
            MissionController mission = MissionController.Instance;
            // Outside an opening raid battle, the go sign is set, friends are notified and the
            // current objective's entrance is activated. missionProgress indexes objectives here,
            // so it must be below their count.
            if (!mission.openingRaidBattle)
            {
                mission.goSign = true;
                mission.NotifyGoSignToFriends();
                mission.objectives[mission.missionProgress].entrance.gameObject.SetActive(true);
            }
            // With missionLevels 3, progress 0 shows the start message, 1 the wave start message
            // and 2 the boss encounter message. The boss check comes first, so with a single
            // level, progress 0 shows the boss message.
            if (mission.missionProgress == mission.missionLevels - 1)
            {
                mission.ShowBossEncounterMessage();
            }
            else if (mission.missionProgress == 0)
            {
                mission.ShowStartMessage();
            }
            else
            {
                mission.ShowWaveStartMessage();
            }
            // Player names are shown only on the first wave, whichever message was chosen above.
            if (mission.missionProgress == 0)
            {
                mission.ShowPlayersName();
            }
            base.TransitionValue = 6;
        }
    }
}

internal class AIFsmState_MissionController_Ready_InBattleWait : AIFsmState
{
    internal AIFsmState_MissionController_Ready_InBattleWait()
        : base("InBattleWait")
    {
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        MissionController instance = MissionController.Instance;
        // Waits for the mission to report that battle has begun, then clears the goSign flag that
        // GoSign set.
        if (instance.inBattle)
        {
            instance.goSign = false;
            // Raid missions start their timeout count here, so the count begins only once battle
            // has started.
            if (instance.raidMission)
            {
                RaidMissionTimeoutMonitor component = instance.GetComponent<RaidMissionTimeoutMonitor>();
                component.CountStart();
            }
            base.TransitionValue = 7;
        }
    }
}

internal class AIFsmState_MissionController_Ready_StartCameraEndWait : AIFsmState
{
    internal AIFsmState_MissionController_Ready_StartCameraEndWait()
        : base("StartCameraEndWait")
    {
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        MissionController instance = MissionController.Instance;
        MissionCamera camera = MissionCamera.Instance;
        // An opening battle skips the wait for the start camera; otherwise the state holds until
        // the camera reports that its start sequence has ended.
        if (instance.openingBattle || camera.IsEndStartCamera())
        {
            base.TransitionValue = 8;
        }
    }
}

/// <summary>
/// Runs the battle phase as a fixed list of independent checks rather than a state machine, and
/// ends when the clear check reports a clear.
/// </summary>
internal class MissionControllerAIModel_Battle_RainTrace : AIModel
{
    /// <summary>
    /// The Process values match the slots of processArray; IsEnd relies on ClearCheck sitting in
    /// slot 3.
    /// </summary>
    internal enum Process
    {
        TutorialCheck,
        NpcDialogueCheck,
        GameOverCheck,
        ClearCheck,
        ReinforcementCheck,
        Max
    }

    private MissionControllerBattleProcessBase[] processArray;

    /// <summary>
    /// Creates and initializes every check before the base initialization runs.
    /// </summary>
    internal override void Initialize()
    {
        this.processArray = new MissionControllerBattleProcessBase[5];
        this.processArray[0] = new MissionControllerBattleProcess_TutorialCheck();
        this.processArray[1] = new MissionControllerBattleProcess_NpcDialogueCheck();
        this.processArray[2] = new MissionControllerBattleProcess_GameOverCheck();
        this.processArray[3] = new MissionControllerBattleProcess_ClearCheck();
        this.processArray[4] = new MissionControllerBattleProcess_ReinforcementCheck();
        if (this.processArray != null)
        {
            MissionControllerBattleProcessBase[] array = this.processArray;
            for (int i = 0; i < array.Length; i++)
            {
                MissionControllerBattleProcessBase missionControllerBattleProcessBase = array[i];
                if (missionControllerBattleProcessBase != null)
                {
                    missionControllerBattleProcessBase.Init();
                }
            }
        }
        base.Initialize();
    }

    /// <summary>
    /// Starts each check, which through MissionControllerBattleProcessBase.Start also zeroes its
    /// elapsed time.
    /// </summary>
    internal override void Start()
    {
        if (this.processArray != null)
        {
            MissionControllerBattleProcessBase[] array = this.processArray;
            for (int i = 0; i < array.Length; i++)
            {
                MissionControllerBattleProcessBase missionControllerBattleProcessBase = array[i];
                if (missionControllerBattleProcessBase != null)
                {
                    missionControllerBattleProcessBase.Start();
                }
            }
        }
    }

    /// <summary>
    /// Returns every check to its initial state without starting it; the controller calls this
    /// between waves, before the next Start.
    /// </summary>
    internal override void Reset()
    {
        if (this.processArray != null)
        {
            MissionControllerBattleProcessBase[] array = this.processArray;
            for (int i = 0; i < array.Length; i++)
            {
                MissionControllerBattleProcessBase missionControllerBattleProcessBase = array[i];
                if (missionControllerBattleProcessBase != null)
                {
                    missionControllerBattleProcessBase.Init();
                }
            }
        }
    }

    /// <summary>
    /// Every check is updated on each call, in slot order from tutorial to reinforcement, before
    /// the base update.
    /// </summary>
    internal override void Update(float deltaTime)
    {
        if (this.processArray != null)
        {
            MissionControllerBattleProcessBase[] array = this.processArray;
            for (int i = 0; i < array.Length; i++)
            {
                MissionControllerBattleProcessBase missionControllerBattleProcessBase = array[i];
                if (missionControllerBattleProcessBase != null)
                {
                    missionControllerBattleProcessBase.Update(deltaTime);
                }
            }
        }
        base.Update(deltaTime);
    }

    /// <summary>
    /// Defers to the clear check in slot 3, and returns false when that slot is empty.
    /// </summary>
    internal bool IsEnd()
    {
        if (this.processArray[3] != null)
        {
            MissionControllerBattleProcess_ClearCheck missionControllerBattleProcess_ClearCheck = this.processArray[3] as MissionControllerBattleProcess_ClearCheck;
            return missionControllerBattleProcess_ClearCheck.IsClear();
        }
        return false;
    }

    /// <summary>
    /// Appends each check's debug text, one per line, under a header naming this model.
    /// </summary>
    internal override string DebugLogText()
    {
        string text = base.DebugLogText();
        if (this.processArray != null)
        {
            MissionControllerBattleProcessBase[] array = this.processArray;
            for (int i = 0; i < array.Length; i++)
            {
                MissionControllerBattleProcessBase missionControllerBattleProcessBase = array[i];
                if (missionControllerBattleProcessBase != null)
                {
                    text = text + missionControllerBattleProcessBase.DebugLogText() + "\n";
                }
            }
        }
        return "--MissionControllerAIModel_Battle_RainTrace--\n" + text;
    }
}

/// <summary>
/// Common base for battle checks: a name for debug output and a time counter that grows on each
/// Update.
/// </summary>
internal class MissionControllerBattleProcessBase
{
    private float elapsedTime = 0f;

    private string name = string.Empty;

    protected float ElapsedTime
    {
        get
        {
            return this.elapsedTime;
        }
    }

    internal MissionControllerBattleProcessBase(string name)
    {
        this.name = name;
    }

    internal virtual void Init()
    {
        this.elapsedTime = 0f;
    }

    /// <summary>
    /// Calls the virtual Init, so a subclass's Init override also runs on every Start.
    /// </summary>
    internal virtual void Start()
    {
        this.Init();
    }

    internal virtual void Update(float deltaTime)
    {
        // ElapsedTime is the sum of deltaTime since the last Init; three updates of 0.5 give 1.5.
        this.elapsedTime += deltaTime;
    }

    internal virtual string DebugLogText()
    {
        string text = "State = " + this.name + "\n";
        text += "ElapsedTime = " + this.elapsedTime + "\n";
        return text;
    }
}
