using UnityEngine;

sealed class AdventureCommandNarration : AdventureCommandBase
{
	internal static readonly string COMMAND = "narration";
	public override string command { get { return COMMAND; } }

	const string PREFAB_PATH = "Event/Adventure/AdventurePanelNarration";
	static GameObject prefab;

	/// <summary>ナレーションの prefab を読んでおく.</summary>
	internal static void Init()
	{
		prefab = Resources.Load<GameObject>(PREFAB_PATH);
	}

	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		if (prefab == null)
		{
			Init();
		}
		AdventurePanelNarration narration = Utility.Instantiate<AdventurePanelNarration>(adventurePanel.gameObject, prefab);
		narration.Init();
		switch (script.GetArgmentCount())
		{
		case 1: narration.fadeIn(script.GetMessage(script.GetArgment(0))); break;
		case 2: narration.fadeIn(script.GetMessage(script.GetArgment(0)), script.GetMessage(script.GetArgment(1))); break;
		default: narration.fadeIn(script.GetMessage(script.GetArgment(0)), script.GetMessage(script.GetArgment(1)), script.GetMessage(script.GetArgment(2))); break;
		}
		narration.WaitClick(adventurePanel);
		adventurePanel.narration = narration;
		return true;
	}
}
