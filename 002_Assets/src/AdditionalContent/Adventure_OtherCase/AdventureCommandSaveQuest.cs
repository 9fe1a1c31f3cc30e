// Written from its callers (AdventureManager): "savequest" marks the event as one that updates the quest status.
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
