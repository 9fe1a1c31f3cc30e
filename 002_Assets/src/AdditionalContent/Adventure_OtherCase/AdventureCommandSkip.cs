using System;

sealed class AdventureCommandSkip : AdventureCommandBase
{
	internal static readonly string COMMAND = "skip";
	public override string command { get { return COMMAND; } }

	/// <summary>イベント終了時に一度呼ぶ.</summary>
	internal Action onEndEvent;

	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		adventurePanel.OnSkip();
		return true;
	}

	public override void OnEndEvent()
	{
		Action action = onEndEvent;
		onEndEvent = null;
		if (action != null)
		{
			action();
		}
	}
}
