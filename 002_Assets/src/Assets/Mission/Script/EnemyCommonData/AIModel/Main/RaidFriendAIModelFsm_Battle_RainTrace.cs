/// <summary>
/// The raid player battle machine rebuilt with nine states. Most are mission-player states, with
/// raid target selection at index 1 and the raid-friend attack sequence at index 3.
/// </summary>
internal class RaidFriendAIModelFsm_Battle_RainTrace : RaidPlayerAIModelFsm_Battle_RainTrace
{
	internal RaidFriendAIModelFsm_Battle_RainTrace(PlayerCharacterOnMission character)
		: base(character)
	{
	}

	protected override void CreateStateArray()
	{
		stateArray = new AIFsmState[9];
		stateArray[0] = new AIFsmState_MissionPlayer_Battle_ActionStart();
		stateArray[1] = new AIFsmState_RaidPlayer_Battle_GetTarget(character);
		stateArray[2] = new AIFsmState_MissionPlayer_Battle_AttackSequenceWait(character);
		// This state reports 3 when its nested raid-friend attack round has ended.
		stateArray[3] = new AIFsmState_RaidFriend_Battle_AttackSequence(character);
		stateArray[4] = new AIFsmState_MissionPlayer_Battle_Damage(character);
		stateArray[5] = new AIFsmState_MissionPlayer_Battle_Die(character);
		stateArray[6] = new AIFsmState_MissionPlayer_Battle_Dodge(character);
		stateArray[7] = new AIFsmState_MissionPlayer_Battle_Paralyze(character);
		stateArray[8] = new AIFsmState_MissionPlayer_Battle_Win(character);
	}

	internal override string DebugLogText()
	{
		string text = base.DebugLogText();
		return "--RaidFriendAIModelFsm_Battle_RainTrace--\n" + text;
	}
}
