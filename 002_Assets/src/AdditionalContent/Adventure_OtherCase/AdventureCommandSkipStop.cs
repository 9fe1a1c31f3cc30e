sealed class AdventureCommandSkipStop : AdventureCommandBase
{
	internal static readonly string COMMAND = "skipstop";
	public override string command { get { return COMMAND; } }

	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		return false;
	}

	/// <summary>この先にスキップ停止点があるか.</summary>
	internal static bool Exist(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		for (AdventureManager.Script.Data data = script.nowData; data != null; data = data.next)
		{
			if (data.command == COMMAND)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>スキップ停止点まで進める (シナリオも合わせる). 無ければ false.</summary>
	internal static bool JumpStart(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		if (!Exist(adventurePanel, script))
		{
			return false;
		}
		while (script.nowData.command != COMMAND)
		{
			if (script.nowData.command == AdventureCommandMessage.COMMAND)
			{
				script.scenario.Set(script.nowData.argment[0]);
			}
			script.UpdateData();
		}
		return true;
	}
}
