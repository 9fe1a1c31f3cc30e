/// <summary>
/// The player ready machine unchanged, except that its debug text starts with a header naming this
/// class.
/// </summary>
internal class MissionFriendAIModelFsm_Ready_RainTrace : MissionPlayerAIModelFsm_Ready_RainTrace
{
	internal MissionFriendAIModelFsm_Ready_RainTrace(PlayerCharacterOnMission character)
		: base(character)
	{
	}

	internal override string DebugLogText()
	{
		string text = base.DebugLogText();
		return "--MissionFriendAIModelFsm_Ready_RainTrace--\n" + text;
	}
}
