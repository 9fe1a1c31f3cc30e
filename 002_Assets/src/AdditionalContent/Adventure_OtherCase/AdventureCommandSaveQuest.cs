sealed class AdventureCommandSaveQuest : AdventureCommandBase
{
	internal static readonly string COMMAND = "savequest";
	public override string command { get { return COMMAND; } }

	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		script.UpdateQuestStatus();
		return false;
	}
}
