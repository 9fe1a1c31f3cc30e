/// <summary>
/// Orders a raid NPC's job-ability turn as three states by index, Init, Ability and End, matching
/// the State enum. Init moves to Ability on transitionValue 0, and Ability moves to End on 1; these
/// are the values those states set.
/// </summary>
internal class RaidOtherNpcJobAbilityAIModelFsm_Ability_RainTrace : AIModelFsm
{
	internal RaidOtherNpcJobAbilityAIModelFsm_Ability_RainTrace(PlayerCharacterOnMission character) : base(0)
	{
		this.character = character;
	}

	protected override void CreateStateArray()
	{
		this.stateArray = new AIFsmState[3];
		this.stateArray[0] = new AIFsmState_RaidOtherNpcJobAbility_Ability_Init(this.character);
		this.stateArray[1] = new AIFsmState_RaidOtherNpcJobAbility_Ability_Ability(this.character);
		this.stateArray[2] = new AIFsmState_Utility_End();
	}

	protected override void TransitionCheck(int currentState, int transitionValue)
	{
		// Checked before the state switch on every call: a battle that is over and cleared forces
		// End from any state, whatever the transition value.
		if (!MissionController.Instance.inBattle && MissionController.Instance.clearBattle)
		{
			base.TransitionState(2);
			return;
		}
		switch ((RaidOtherNpcJobAbilityAIModelFsm_Ability_RainTrace.State)currentState)
		{
		case RaidOtherNpcJobAbilityAIModelFsm_Ability_RainTrace.State.Init:
			if (transitionValue == 0)
			{
				base.TransitionState(1);
			}
			break;
		case RaidOtherNpcJobAbilityAIModelFsm_Ability_RainTrace.State.Ability:
			if (transitionValue == 1)
			{
				base.TransitionState(2);
			}
			break;
		}
	}

	/// <summary>
	/// True once index 2, End, is reached, whether normally or through the battle-cleared jump.
	/// </summary>
	internal bool IsEnd()
	{
		return this.CurrentState == 2;
	}

	internal override string DebugLogText()
	{
		return "--RaidOtherNpcJobAbilityAIModelFsm_Ability_RainTrace--\n" + base.DebugLogText();
	}

	protected PlayerCharacterOnMission character;

	internal enum State
	{
		Init,
		Ability,
		End,
		Max
	}

	internal enum Transition
	{
		InitEnd,
		AbilityEnd
	}
}
