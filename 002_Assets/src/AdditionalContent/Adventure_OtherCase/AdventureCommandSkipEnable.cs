sealed class AdventureCommandSkipEnable : AdventureCommandBase
{
	internal static readonly string COMMAND = "skipenable";
	public override string command { get { return COMMAND; } }

	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		if (script.GetFirstArgment() == "off")
		{
			adventurePanel.DispOutSkipButton();
		}
		else
		{
			adventurePanel.DispInSkipButton();
		}
		return false;
	}
}
