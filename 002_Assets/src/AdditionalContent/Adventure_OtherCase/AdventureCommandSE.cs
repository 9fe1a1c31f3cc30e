sealed class AdventureCommandSE : AdventureCommandBase
{
	internal static readonly string COMMAND = "se";
	public override string command { get { return COMMAND; } }

	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		SoundUtility.PlaySE(script.GetFirstArgment().ToUpper());
		return false;
	}
}
