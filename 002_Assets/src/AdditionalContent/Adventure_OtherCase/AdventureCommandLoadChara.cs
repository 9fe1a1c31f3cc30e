using System.Collections;
using System.Collections.Generic;

sealed class AdventureCommandLoadChara : AdventureCommandBase
{
	internal static readonly string COMMAND = "loadchara";
	public override string command { get { return COMMAND; } }

	int loading;

	public override bool endFlag { get { return loading == 0; } }

	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		loading = script.GetArgmentCount();
		if (loading == 0)
		{
			return false;
		}
		for (int i = 0, max = script.GetArgmentCount(); i < max; ++i)
		{
			adventurePanel.StartCoroutine(Load(adventurePanel, script, script.GetArgment(i)));
		}
		adventurePanel.StartContinueCommand(this);
		return true;
	}

	IEnumerator Load(AdventurePanel adventurePanel, AdventureManager.Script script, string nameKey)
	{
		List<int> anims;
		script.scenario.animsByChara.TryGetValue(nameKey, out anims);
		yield return adventurePanel.StartCoroutine(adventurePanel.characterSprite.CreateFace(nameKey, anims));
		--loading;
	}
}
