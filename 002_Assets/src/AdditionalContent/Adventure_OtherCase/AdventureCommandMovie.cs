// Written from its callers (AdventureManager): "movie <name>"; movies are not part of the build, so the line is
// logged and the script goes on.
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
