// Written from its callers (AdventureManager): "sightselect <scope> <scenario id>..." shows the sight and then
// its choices; the branches are written as for "select" (AdventureManager.OnSelect / OnClickSight switch them).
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
