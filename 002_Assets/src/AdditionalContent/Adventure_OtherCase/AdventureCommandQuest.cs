sealed class AdventureCommandQuest : AdventureCommandBase
{
	internal static readonly string COMMAND = "quest";
	public override string command { get { return COMMAND; } }

	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		script.UpdateQuestStatus();
		return false;
	}

	/// <summary>スキップしても更新するか.</summary>
	internal static bool IsForcedUpdate(AdventureManager.Script.Data data)
	{
		return data.argment.Contains("force");
	}
}
