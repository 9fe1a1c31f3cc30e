using UnityEngine;

sealed class AdventureCommandSelect : AdventureCommandBase
{
	internal static readonly string COMMAND = "select";
	public override string command { get { return COMMAND; } }

	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		if (IsBranchLine(script.nowData))
		{
			return false;
		}
		adventurePanel.StartSelect(GetMessages(script));
		return true;
	}

	internal static string[] GetMessages(AdventureManager.Script script)
	{
		string[] messages = new string[script.GetArgmentCount() - 1];
		for (int i = 0; i < messages.Length; ++i)
		{
			messages[i] = script.GetMessage(script.GetArgment(i + 1));
		}
		return messages;
	}

	static bool IsBranchLine(AdventureManager.Script.Data data)
	{
		int no;
		return data.argment.Count == 2 && (data.argment[1] == "end" || int.TryParse(data.argment[1], out no));
	}

	/// <summary>選んだ分岐へ脚本をつなぐ.</summary>
	internal static void CommandSelectSwitching(AdventureManager.Script script, int selectNo)
	{
		AdventureManager.Script.Data selectData = script.Get();
		string scopeId = selectData.argment[0];
		string selectLabel = selectNo.ToString();

		AdventureManager.Script.Data branch = null;
		AdventureManager.Script.Data branchLast = null;
		AdventureManager.Script.Data endData = null;
		for (AdventureManager.Script.Data data = selectData.next; data != null; data = data.next)
		{
			if (data.command != COMMAND || data.argment.Count != 2 || data.argment[0] != scopeId)
			{
				continue;
			}
			if (branch != null && branchLast == null)
			{
				branchLast = data.prev;
			}
			if (data.argment[1] == selectLabel)
			{
				branch = data;
			}
			if (data.argment[1] == "end")
			{
				endData = data;
				break;
			}
		}
		if (branch == null || endData == null)
		{
			Debug.LogWarning(COMMAND + " " + scopeId + ": 選択肢 " + selectNo + " か end がありません");
			return;
		}
		selectData.next = branch;
		if (branchLast != null && branchLast != branch)
		{
			branchLast.next = endData;
		}
		else
		{
			branch.next = endData;
		}
	}
}
