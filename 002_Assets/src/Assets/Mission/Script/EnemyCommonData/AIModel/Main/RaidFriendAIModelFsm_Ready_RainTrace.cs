/// <summary>
/// The raid player ready machine unchanged, except for a debug-text header naming this class.
/// </summary>
internal class RaidFriendAIModelFsm_Ready_RainTrace : RaidPlayerAIModelFsm_Ready_RainTrace
{
	internal RaidFriendAIModelFsm_Ready_RainTrace(PlayerCharacterOnMission character)
		: base(character)
	{
	}

	internal override string DebugLogText()
	{
		string text = base.DebugLogText();
		return "--RaidFriendAIModelFsm_Ready_RainTrace--\n" + text;
	}
}
