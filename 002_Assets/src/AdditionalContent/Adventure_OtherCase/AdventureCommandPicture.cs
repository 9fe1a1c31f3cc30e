sealed class AdventureCommandPicture : AdventureCommandBase
{
	internal static readonly string COMMAND = "picture";
	public override string command { get { return COMMAND; } }

	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		float fadeTime;
		if (!float.TryParse(script.GetArgment(1), out fadeTime))
		{
			fadeTime = 0.5f;
		}
		adventurePanel.picture.show(script.GetFirstArgment(), fadeTime);
		return true;
	}
}
