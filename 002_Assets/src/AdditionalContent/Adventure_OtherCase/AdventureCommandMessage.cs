using UnityEngine;

sealed class AdventureCommandMessage : AdventureCommandBase
{
	internal static readonly string COMMAND = "message";
	public override string command { get { return COMMAND; } }

	/// <summary>メッセージ完了時の呼び出し.</summary>
	internal CommandScheduler OnCompleteSchedule { get; set; }

	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		if (script.GetFirstArgment() == "clear")
		{
			adventurePanel.MessageClear();
			return false;
		}

		adventurePanel.text = script.GetMessage();
		adventurePanel.StartMessage(script.GetCharacterState(), false);
		return true;
	}
}
