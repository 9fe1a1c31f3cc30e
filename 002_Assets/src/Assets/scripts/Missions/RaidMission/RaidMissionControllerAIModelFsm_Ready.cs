/// <summary>
/// Drives the raid ready phase as a linear chain: init, load wait, event end wait, ready, a
/// one-second wait, battle fade-in, go sign and in-battle wait, then End. TransitionCheck moves
/// state N to N+1 only when that state reports value N, so the wait and fade-in states are built
/// with 4 and 5 to match their own slots. When InBattleWait reports 7 the chain jumps to slot 9,
/// which leaves slot 8 null and unreached by this table. Any other value causes no transition here,
/// and DebugLogText prefixes the base log with this class's header.
/// </summary>
internal class RaidMissionControllerAIModelFsm_Ready_RainTrace : MissionControllerAIModelFsm_Ready_RainTrace
{
	internal RaidMissionControllerAIModelFsm_Ready_RainTrace()
	{
	}

	protected override void CreateStateArray()
	{
		this.stateArray = new AIFsmState[10];
		this.stateArray[0] = new AIFsmState_MissionController_Ready_Init();
		this.stateArray[1] = new AIFsmState_MissionController_Ready_LoadWait();
		this.stateArray[2] = new AIFsmState_MissionController_Ready_EventEndWait();
		this.stateArray[3] = new AIFsmState_MissionController_Ready_Ready();
		this.stateArray[4] = new AIFsmState_Utility_WaitTime(1f, 4);
		this.stateArray[5] = new AIFsmState_Utility_BattleFadeIn(5);
		this.stateArray[6] = new AIFsmState_RaidMissionController_Ready_GoSign();
		this.stateArray[7] = new AIFsmState_MissionController_Ready_InBattleWait();
		this.stateArray[9] = new AIFsmState_Utility_End();
	}

	protected override void TransitionCheck(int currentState, int transitionValue)
	{
		switch ((MissionControllerAIModelFsm_Ready_RainTrace.State)currentState)
		{
		case MissionControllerAIModelFsm_Ready_RainTrace.State.Init:
			if (transitionValue == 0)
			{
				this.TransitionState(1);
				return;
			}
			break;
		case MissionControllerAIModelFsm_Ready_RainTrace.State.LoadWait:
			if (transitionValue == 1)
			{
				this.TransitionState(2);
				return;
			}
			break;
		case MissionControllerAIModelFsm_Ready_RainTrace.State.EventEndWait:
			if (transitionValue == 2)
			{
				this.TransitionState(3);
				return;
			}
			break;
		case MissionControllerAIModelFsm_Ready_RainTrace.State.Ready:
			if (transitionValue == 3)
			{
				this.TransitionState(4);
				return;
			}
			break;
		case MissionControllerAIModelFsm_Ready_RainTrace.State.ReadyAfterWaitTime:
			if (transitionValue == 4)
			{
				this.TransitionState(5);
				return;
			}
			break;
		case MissionControllerAIModelFsm_Ready_RainTrace.State.FadeIn:
			if (transitionValue == 5)
			{
				this.TransitionState(6);
				return;
			}
			break;
		case MissionControllerAIModelFsm_Ready_RainTrace.State.GoSign:
			if (transitionValue == 6)
			{
				this.TransitionState(7);
				return;
			}
			break;
		case MissionControllerAIModelFsm_Ready_RainTrace.State.InBattleWait:
			if (transitionValue == 7)
			{
				this.TransitionState(9);
				return;
			}
			break;
		default:
			return;
		}
	}

	internal override string DebugLogText()
	{
		string text = base.DebugLogText();
		return "--RaidMissionControllerAIModelFsm_Ready_RainTrace--\n" + text;
	}
}
