/*
 * Drives a mission's flow as a chain of AI models. MissionControllerAIController starts the ready
 * model and switches to the battle model when it ends. It then picks either the complete sequence
 * or the between-waves sequence by comparing MissionController.missionProgress with missionLevels.
 * The between-waves path resets all four models and starts the ready model again, so one set of
 * objects serves every wave. The complete sequence is an AIModelFsm whose TransitionCheck moves to
 * the next slot only when the running state sets a TransitionValue equal to its own index, passing
 * through the clear message, tutorial navigation, NPC dialogue, fade-out, a post-mission event and
 * the hand-off to MissionResultContent.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the four phase models and keeps the active one in currentAI; only that one is updated.
/// </summary>
internal class MissionControllerAIController : AIController
{
    private MissionControllerAIModelFsm_Ready_RainTrace readyAI;

    private MissionControllerAIModel_Battle_RainTrace battleAI;

    private MissionControllerAIModelFsm_EndToNext_RainTrace endToNextAI;

    private MissionControllerAIModelFsm_EndComplete_RainTrace endCompleteAI;

    private AIModel currentAI;

    /// <summary>
    /// Builds and initializes every model before any is started, then starts only the ready model.
    /// AIUpdate does nothing until all four fields are set.
    /// </summary>
    internal override void Initialize()
    {
        this.readyAI = new MissionControllerAIModelFsm_Ready_RainTrace();
        this.readyAI.Initialize();
        this.battleAI = new MissionControllerAIModel_Battle_RainTrace();
        this.battleAI.Initialize();
        this.endToNextAI = new MissionControllerAIModelFsm_EndToNext_RainTrace();
        this.endToNextAI.Initialize();
        this.endCompleteAI = new MissionControllerAIModelFsm_EndComplete_RainTrace();
        this.endCompleteAI.Initialize();
        this.readyAI.Start();
        this.currentAI = this.readyAI;
    }

    /// <summary>
    /// At most one hand-off is checked per call, because the branches are chained with else. The
    /// current model is updated afterwards, so a model that was just started gets its first Update
    /// in the same call. No branch leaves the complete model, so once it is current it stays
    /// current.
    /// </summary>
    protected override void AIUpdate(float deltaTime)
    {
        if (this.readyAI == null || this.battleAI == null || this.endToNextAI == null || this.endCompleteAI == null)
        {
            return;
        }
        if (this.currentAI == this.readyAI && this.readyAI.IsEnd())
        {
            this.battleAI.Start();
            this.currentAI = this.battleAI;
        }
        else if (this.currentAI == this.battleAI && this.battleAI.IsEnd())
        {
            MissionController instance = MissionController.Instance;
            // The ending is chosen by progress: with missionLevels 3, a missionProgress of 3 leads
            // to the complete sequence while 1 leads to the between-waves sequence. Any value at
            // or above missionLevels counts as complete.
            if (instance.missionProgress >= instance.missionLevels)
            {
                this.endCompleteAI.Start();
                this.currentAI = this.endCompleteAI;
            }
            else
            {
                this.endToNextAI.Start();
                this.currentAI = this.endToNextAI;
            }
        }
        else if (this.currentAI == this.endToNextAI && this.endToNextAI.IsEnd())
        {
            // Every model is reset, not just the finished ones, so the next wave starts from clean
            // ready, battle and ending models before the ready model is started again.
            this.readyAI.Reset();
            this.battleAI.Reset();
            this.endCompleteAI.Reset();
            this.endToNextAI.Reset();
            this.readyAI.Start();
            this.currentAI = this.readyAI;
        }
        if (this.currentAI != null)
        {
            this.currentAI.Update(deltaTime);
        }
    }

    /// <summary>
    /// Returns the current model's debug text, or an empty string while no model is current.
    /// </summary>
    internal override string DebugLogText()
    {
        if (this.currentAI != null)
        {
            return this.currentAI.DebugLogText();
        }
        return string.Empty;
    }
}

/// <summary>
/// Runs the end-of-mission sequence after the last objective is cleared. Each slot of stateArray
/// holds the state whose index matches the State value of the same name.
/// </summary>
internal class MissionControllerAIModelFsm_EndComplete_RainTrace : AIModelFsm
{
    /// <summary>
    /// The aliases after Max reuse the values of earlier states, so they name the same slots. Max
    /// equals the count of eight real states.
    /// </summary>
    internal enum State
    {
        Init,
        Tutorial,
        NpcDialogue,
        FadeOut,
        FadeOutAfterWaitTime,
        EndEvent,
        BattleEnd,
        End,
        Max,
        Wait1 = Tutorial,
        Animation = FadeOut,
        Wait2 = FadeOutAfterWaitTime,
        MissionEnd = EndEvent,
        BattleEnd_Endroll = BattleEnd,
    }

    internal enum Transition
    {
        InitEnd,
        TutorialEnd,
        NpcDialogueEnd,
        FadeOutEnd,
        FadeOutAfterWaitTimeEnd,
        EndEventEnd,
        BattleEndEnd
    }

    internal MissionControllerAIModelFsm_EndComplete_RainTrace()
        : base(0)
    {
    }

    protected override void CreateStateArray()
    {
        // The integer passed to each reusable state is the TransitionValue it reports when done,
        // and it equals that state's slot, which is what TransitionCheck compares against. The NPC
        // dialogue here waits 4.5 seconds after the dialogue ends.
        this.stateArray = new AIFsmState[8];
        this.stateArray[0] = new AIFsmState_MissionController_EndComplete_Init();
        this.stateArray[1] = new AIFsmState_MissionController_EndComplete_Tutorial();
        this.stateArray[2] = new AIFsmState_MissionController_EndComplete_NpcDialogue(4.5f, 2);
        this.stateArray[3] = new AIFsmState_Utility_BattleFadeOut(3);
        this.stateArray[4] = new AIFsmState_Utility_WaitTime(1f, 4);
        this.stateArray[5] = new AIFsmState_MissionController_EndComplete_EndEvent();
        this.stateArray[6] = new AIFsmState_MissionController_EndComplete_BattleEnd();
        this.stateArray[7] = new AIFsmState_Utility_End();
    }

    /// <summary>
    /// Advances strictly one slot at a time: a value counts only when it equals the current state's
    /// index, so a value left by an earlier state cannot skip ahead. The End slot has no case, so
    /// the sequence stops there.
    /// </summary>
    protected override void TransitionCheck(int currentState, int transitionValue)
    {
        switch ((MissionControllerAIModelFsm_EndComplete_RainTrace.State)currentState)
        {
        case State.Init:
            if (transitionValue == 0)
            {
                base.TransitionState(1);
            }
            break;
        case State.Tutorial:
            if (transitionValue == 1)
            {
                base.TransitionState(2);
            }
            break;
        case State.NpcDialogue:
            if (transitionValue == 2)
            {
                base.TransitionState(3);
            }
            break;
        case State.FadeOut:
            if (transitionValue == 3)
            {
                base.TransitionState(4);
            }
            break;
        case State.FadeOutAfterWaitTime:
            if (transitionValue == 4)
            {
                base.TransitionState(5);
            }
            break;
        case State.EndEvent:
            if (transitionValue == 5)
            {
                base.TransitionState(6);
            }
            break;
        case State.BattleEnd:
            if (transitionValue == 6)
            {
                base.TransitionState(7);
            }
            break;
        }
    }

    internal override string DebugLogText()
    {
        string text = base.DebugLogText();
        return "--MissionControllerAIModelFsm_EndComplete_RainTrace--\n" + text;
    }
}

/// <summary>
/// Shows the mission's closing message and moves on in the same update.
/// </summary>
internal class AIFsmState_MissionController_EndComplete_Init : AIFsmState
{
    internal AIFsmState_MissionController_EndComplete_Init()
        : base("Init")
    {
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        MissionController instance = MissionController.Instance;
        // Outside raids the complete message is always shown. In a raid, nothing is shown while
        // the first enemy of the first objective is still alive, but the state moves on either
        // way.
        if (!instance.raidMission)
        {
            instance.ShowCompleteMessage();
        }
        else if (!instance.objectives[0].enemyInstances[0].gameObject.GetComponent<EnemyCommonData>().alive)
        {
            // The raid message depends on exception_camera in the raid enemy parameters: 2 selects
            // the wave victory message, and every other value selects the complete message.
            if (RaidMissionController.Instance.raid_enemy_paramerter_data.exception_camera != 2)
            {
                instance.ShowCompleteMessage();
            }
            else
            {
                instance.ShowWaveVictoryMessage();
            }
        }
        base.TransitionValue = 0;
    }
}

/// <summary>
/// Holds the sequence while an active tutorial cannot start navigation yet, then starts the
/// win-message navigation. With no tutorial manager, or a disabled one, it passes straight through.
/// </summary>
internal class AIFsmState_MissionController_EndComplete_Tutorial : AIFsmState
{
    internal AIFsmState_MissionController_EndComplete_Tutorial()
        : base("Tutorial")
    {
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        if (MissionTutorialManager.instance != null && MissionTutorialManager.instance.isEnable)
        {
            if (!MissionTutorialManager.instance.IsNavigationStartEnable())
            {
                // Returning before TransitionValue is set keeps the state in place, so this check
                // repeats on the next update.
                return;
            }
            MissionTutorialManager.instance.StartWinMessageNavi();
        }
        base.TransitionValue = 1;
    }
}

/// <summary>
/// Plays the battle-end NPC dialogue and waits for it to finish plus a fixed delay, then reports
/// the transition value given to the constructor. Both ending sequences use it, with delays of 4.5
/// and 2 seconds.
/// </summary>
internal class AIFsmState_MissionController_EndComplete_NpcDialogue : AIFsmState
{
    private enum Step
    {
        None,
        DialogueEndWait,
        WaitTime,
        End
    }

    /// <summary>
    /// Starts at None, so an update that runs before Start does nothing unless the screen is
    /// touched.
    /// </summary>
    private AIFsmState_MissionController_EndComplete_NpcDialogue.Step step = AIFsmState_MissionController_EndComplete_NpcDialogue.Step.None;

    private float waitTime;

    private float waitTimer;

    private int setTransitionValue = -1;

    internal AIFsmState_MissionController_EndComplete_NpcDialogue(float waitTime, int setTransitionValue)
        : base("NpcDialogue")
    {
        this.waitTime = waitTime;
        this.setTransitionValue = setTransitionValue;
    }

    /// <summary>
    /// Clears the step and timer so that a later entry into the same instance does not resume from
    /// an earlier wait.
    /// </summary>
    internal override void Init()
    {
        base.Init();
        this.step = AIFsmState_MissionController_EndComplete_NpcDialogue.Step.None;
        this.waitTimer = 0f;
    }

    internal override void Start()
    {
        base.Start();
        MissionController instance = MissionController.Instance;
        // The surrender button is turned off for the ending; the ready sequence turns it back on
        // at its go sign.
        instance.surrenderButton.SetEnable(false);
        instance.StartNpcDialogue(BattleNpcDialogueHappenTimingType.BattleEnd);
        this.step = AIFsmState_MissionController_EndComplete_NpcDialogue.Step.DialogueEndWait;
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        bool touchBegan = false;
        // Any touch that begins this frame skips straight to End, whatever step is current, even
        // while the dialogue is still playing.
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.touches[i].phase == TouchPhase.Began)
            {
                touchBegan = true;
            }
        }
        // The skip is applied before the switch, so the End case reports the transition value in
        // this same update.
        if (touchBegan)
        {
            this.step = AIFsmState_MissionController_EndComplete_NpcDialogue.Step.End;
        }
        switch (this.step)
        {
        case AIFsmState_MissionController_EndComplete_NpcDialogue.Step.DialogueEndWait:
            // Waits while tutorial navigation is running or a dialogue is still marked as playing.
            // The delay begins only when both are clear.
            if (MissionTutorialManager.instance != null && MissionTutorialManager.instance.IsNavigation())
            {
                break;
            }
            if (MissionController.Instance.currentPlayNpcDialogueData != null)
            {
                break;
            }
            this.step = AIFsmState_MissionController_EndComplete_NpcDialogue.Step.WaitTime;
            break;
        case AIFsmState_MissionController_EndComplete_NpcDialogue.Step.WaitTime:
            // The timer accumulates frame time: with waitTime 4.5 and a deltaTime of 0.5, it
            // reaches 4.5 on the ninth update. The step then becomes End, which reports on the
            // next update.
            this.waitTimer += deltaTime;
            if (this.waitTimer >= this.waitTime)
            {
                this.step = AIFsmState_MissionController_EndComplete_NpcDialogue.Step.End;
            }
            break;
        case AIFsmState_MissionController_EndComplete_NpcDialogue.Step.End:
            // End sets the value on every update until the FSM leaves this state.
            base.TransitionValue = this.setTransitionValue;
            break;
        }
    }

    internal override string DebugLogText()
    {
        string text = base.DebugLogText();
        text += "Step = " + this.step + "\n";
        return text;
    }
}

/// <summary>
/// Plays the mission's post-event when one applies, and holds the sequence until
/// MissionController.isEventPlaying is false.
/// </summary>
internal class AIFsmState_MissionController_EndComplete_EndEvent : AIFsmState
{
    internal AIFsmState_MissionController_EndComplete_EndEvent()
        : base("EndEvent")
    {
    }

    internal override void Start()
    {
        base.Start();
        MissionController mission = MissionController.Instance;
        // Only tutorial missions look for a post-event. Raid missions and missions without start
        // data keep INVALID_ID and start nothing.
        if (mission.isTutorial)
        {
            long postEventId = GlobalDefinition.INVALID_ID;
            if (!mission.raidMission && mission.missionStartRecieveData != null)
            {
                MissionData missionData = Database<MissionDatabase, MissionData>.Get(mission.missionStartRecieveData.missionId);
                postEventId = missionData.post_event_id;
            }
            // The event status is looked up only for a valid id, and an event already cleared is
            // not played again.
            if (postEventId != GlobalDefinition.INVALID_ID && !GameManager.EventStatuses.GetListItemAtType(postEventId).IsCleared)
            {
                // The flag is raised before StartEvent and lowered in its completion callback,
                // which is what Update polls before moving on.
                mission.isEventPlaying = true;
                QuestManager.StartEvent(postEventId, delegate
                {
                    mission.isEventPlaying = false;
                });
            }
        }
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        MissionController instance = MissionController.Instance;
        // When no event was started here, this moves on as soon as the flag is false, whatever
        // else set it.
        if (!instance.isEventPlaying)
        {
            base.TransitionValue = 5;
        }
    }
}

/// <summary>
/// Ends the battle by building a MissionResultContentDelivery from the mission's collected results
/// and asking ContentManager to switch to MissionResultContent.
/// </summary>
internal class AIFsmState_MissionController_EndComplete_BattleEnd : AIFsmState
{
    internal AIFsmState_MissionController_EndComplete_BattleEnd()
        : base("BattleEnd")
    {
    }

    internal override void Start()
    {
        base.Start();
        MissionController instance = MissionController.Instance;
        // Fog is turned off before the content change for both mission kinds.
        RenderSettings.fog = false;
        if (!instance.raidMission)
        {
            // When missionStartRecieveData is null, a null delivery is still passed to the content
            // change.
            MissionResultContentDelivery delivery = null;
            if (instance.missionStartRecieveData != null)
            {
                delivery = new MissionResultContentDelivery();
                delivery.transactionId = instance.missionStartRecieveData.transactionId;
                delivery.missionId = instance.missionStartRecieveData.missionId;
                delivery.companyData1 = instance.missionStartRecieveData.companyData1;
                delivery.companyData2 = instance.missionStartRecieveData.companyData2;
                delivery.getItems = instance.getDropItems;
                delivery.firstBadgeItems = instance.firstBadgeItems;
                delivery.killEnemies = instance.killEnemies;
                delivery.clearTime = instance.clearTime;
                delivery.abilityKillCount = instance.abilityKillCount;
                delivery.sightKillCount = instance.sightKillCount;
                // The used summoned NPC ids are copied into a new list, so later changes to the
                // mission's list do not reach the delivery.
                delivery.useBondAbilityIds = new List<int>(instance.useSummonedNpcIdList);
                delivery.raidMission = instance.raidMission;
                if (instance.missionStartRecieveData != null)
                {
                    MissionData missionData = Database<MissionDatabase, MissionData>.Get(instance.missionStartRecieveData.missionId);
                    delivery.missionPostEventId = missionData.post_event_id;
                    delivery.eventRaidId = missionData.event_raid_enemy;
                }
            }
            // Only the non-raid path raises isChangingToMissionResult before requesting the
            // change.
            instance.isChangingToMissionResult = true;
            ContentManager.ReqChangeContentFromClass(typeof(MissionResultContent), delivery, null);
        }
        else
        {
            // The raid delivery carries the same base fields plus the raid id, level, boss result,
            // total damage and job ability data.
            MissionResultContentDelivery raidDelivery = null;
            if (instance.missionStartRecieveData != null)
            {
                raidDelivery = new MissionResultContentDelivery();
                raidDelivery.transactionId = instance.missionStartRecieveData.transactionId;
                raidDelivery.missionId = instance.missionStartRecieveData.missionId;
                raidDelivery.companyData1 = instance.missionStartRecieveData.companyData1;
                raidDelivery.companyData2 = instance.missionStartRecieveData.companyData2;
                raidDelivery.getItems = instance.getDropItems;
                raidDelivery.firstBadgeItems = instance.firstBadgeItems;
                raidDelivery.killEnemies = instance.killEnemies;
                raidDelivery.clearTime = instance.clearTime;
                raidDelivery.abilityKillCount = instance.abilityKillCount;
                raidDelivery.sightKillCount = instance.sightKillCount;
                raidDelivery.useBondAbilityIds = new List<int>(instance.useSummonedNpcIdList);
                raidDelivery.raidMission = instance.raidMission;
                raidDelivery.raidId = instance.missionStartRecieveData.raidExtraData.raid_id;
                // The level from user_raid is used when it is present; otherwise the level from
                // raidExtraData is used.
                if (instance.missionStartRecieveData.raidExtraData.user_raid != null)
                {
                    raidDelivery.raidLevel = instance.missionStartRecieveData.raidExtraData.user_raid.raid_level;
                }
                else
                {
                    raidDelivery.raidLevel = instance.missionStartRecieveData.raidExtraData.raid_level;
                }
                raidDelivery.success = RaidMissionController.Instance.raid_boss_die;
                raidDelivery.raid_enemy_damage = RaidMissionController.Instance.raid_boss_total_damage;
                raidDelivery.ability_ids = new List<int>();
                // A raid_use_job_ability of 0 adds nothing, which leaves ability_ids empty.
                if (RaidMissionController.Instance.raid_use_job_ability != 0)
                {
                    raidDelivery.ability_ids.Add(RaidMissionController.Instance.raid_use_job_ability);
                }
                raidDelivery.taken_job_ability_ids = new List<string>();
                if (RaidMissionController.Instance != null)
                {
                    RaidEnemyData raid_enemy_data = RaidMissionController.Instance.raid_enemy_data;
                    raidDelivery.missionPostEventId = raid_enemy_data.post_event_id;
                }
            }
            ContentManager.ReqChangeContentFromClass(typeof(MissionResultContent), raidDelivery, null);
        }
    }

    /// <summary>
    /// Reports 6 on every update, so the sequence enters End right after the content change has
    /// been requested.
    /// </summary>
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        base.TransitionValue = 6;
    }
}
