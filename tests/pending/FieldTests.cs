using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// J40 (story adventure): from the game's start, the resident AdventureManager plays the sample pack
/// (Resources/MP/Event/Data/sample_adventure.txt, event 1000001 of events.csv) to its end: lines, a choice, a picture.
/// Waits in tests/pending: the script loads and the adventure content opens, but the panel's placeholder parts
/// (message labels, effect objects) are too shallow for AdventurePanel.Start, so the script stays at its first line
/// (see the field report). Then it moves to tests/Game.Tests.
/// </summary>
public class FieldTests
{
	/// <summary>
	/// The game up to its title, then what the log-in (J4, not running yet from the title) leaves behind: the master
	/// data the story reads (events, texts, game constants) set up from the CSV the server stand-in serves, a user
	/// (a man, a knight). The resident prefab holds the adventure manager.
	/// </summary>
	private static void StartAndLogIn()
	{
		Game.Start();
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 10f));

		string dir = Path.Combine(Resources.ProjectRoot, "002_Assets", "Resources", "Game", "MasterDatas");
		var served = new Dictionary<string, int>();
		foreach (string path in Directory.GetFiles(dir, "*.csv"))
		{
			served[Path.GetFileNameWithoutExtension(path)] = 1;
		}
		List<string> needs = DatabaseManager.CheckUpdateAll(served).FindAll(name => name == "events" || name == "texts" || name == "game_constants");
		var versions = new Dictionary<string, int>();
		var masters = new Dictionary<string, string>();
		foreach (string name in needs)
		{
			versions[name] = 1;
			masters[name] = File.ReadAllText(Path.Combine(dir, name + ".csv"));
		}
		DatabaseManager.SetupAll(needs, versions, masters);
		Assert.True(EngineLoop.RunUntil(() => !DatabaseManager.IsBusy, 10f));
		GameManager.UserData.Value = new UserData { sex = Sex.Man };
		GameManager.RaidStatusData.ReferenceValue.user_raid.job_id = Job.Knight;

		ResidentRoot.Add(new GameObject("AdventureManager", typeof(AdventureManager)));
		EngineLoop.Step();
	}

	[Fact]
	public void StoryScriptPlaysToItsEnd()
	{
		StartAndLogIn();
		bool finished = false;
		AdventureManager.PlayEvent(1000001L, () => finished = true);
		Assert.True(EngineLoop.RunUntil(() => AdventureManager.instance.adventurePanel != null && AdventureManager.instance.adventurePanel.isStart, 10f));
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("ようこそ。"), 10f));

		// lines are read by tapping the message window; the choice "一緒に行く" leads to t03, not t04
		for (int i = 0; i < 30 && !finished; i++)
		{
			if (PlayerScene.Show().Contains("一緒に行く"))
			{
				Assert.True(PlayerScene.Tap("select0", "OnSelect"));
			}
			else
			{
				PlayerScene.Tap("messageWindow", "OnClick");
			}
			EngineLoop.Run(1f);
			Assert.DoesNotContain("あとで会おうね。", PlayerScene.Show());
		}
		Assert.True(finished);
		Assert.False(AdventureManager.IsPlaying);
	}
}
