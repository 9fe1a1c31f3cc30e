using UnityEngine;

sealed class AdventureCommandMovie : AdventureCommandBase
{
	internal static readonly string COMMAND = "movie";
	public override string command { get { return COMMAND; } }

	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		Debug.Log(COMMAND + " " + script.GetFirstArgment());
		return false;
	}
}
