/// <summary>
/// Holds a summoned NPC's ability phase as a two-state FSM: AbilityAttack, then End once that state
/// reports transitionValue 0. IsEnd reports reaching index 1, which the State enum names End.
/// MissionSummonedNpcAIController waits for that to start its disappear FSM.
/// </summary>
internal class MissionSummonedNpcAIModelFsm_Ability_RainTrace : AIModelFsm
{
	internal MissionSummonedNpcAIModelFsm_Ability_RainTrace(PlayerCharacterOnMission npc) : base(0)
	{
		this.npc = npc;
	}

	protected override void CreateStateArray()
	{
		this.stateArray = new AIFsmState[2];
		this.stateArray[0] = new AIFsmState_MissionSummonedNpc_Ability_AbilityAttack(this.npc);
		this.stateArray[1] = new AIFsmState_Utility_End();
	}

	protected override void TransitionCheck(int currentState, int transitionValue)
	{
		if ((MissionSummonedNpcAIModelFsm_Ability_RainTrace.State)currentState == MissionSummonedNpcAIModelFsm_Ability_RainTrace.State.AbilityAttack && transitionValue == 0)
		{
			base.TransitionState(1);
		}
	}

	internal bool IsEnd()
	{
		return this.CurrentState == 1;
	}

	internal override string DebugLogText()
	{
		return "--MissionSummonedNpcAIModelFsm_Ability_RainTrace--\n" + base.DebugLogText();
	}

	protected PlayerCharacterOnMission npc;

	internal enum State
	{
		AbilityAttack,
		End,
		Max
	}

	internal enum Transition
	{
		AbilityAttackEnd
	}
}
