sealed class AdventureCommandSightSelect : AdventureCommandBase
{
	internal static readonly string COMMAND = "sightselect";
	public override string command { get { return COMMAND; } }

	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		string[] messages = AdventureCommandSelect.GetMessages(script);
		adventurePanel.ShowSight(true, () => adventurePanel.StartSightSelect(messages));
		return true;
	}
}
