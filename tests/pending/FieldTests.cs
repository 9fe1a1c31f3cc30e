using UnityEngine;
using Xunit;

/// <summary>
/// J40 (story adventure): from the game's start, the resident AdventureManager plays the sample pack
/// (Resources/MP/Event/Data/sample_adventure.txt, event 1000001 in events.csv) to its end: lines, a choice, a picture.
/// Waits in tests/pending until what it stands on runs: the Initializer's resident managers (DatabaseManager's
/// generation raises 19010 on this tree; GameManager is then never initialised), the log-in (J4: master data,
/// user data with sex and job) and the adventure content prefab stand-in (see the field report). Then it moves to
/// tests/Game.Tests.
/// </summary>
public class FieldTests
{
	[Fact]
	public void StoryScriptPlaysToItsEnd()
	{
		Game.Start();
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 10f));
		// the resident prefab holds the adventure manager
		ResidentRoot.Add(new GameObject("AdventureManager", typeof(AdventureManager)));
		EngineLoop.Step();

		bool finished = false;
		AdventureManager.PlayEvent(1000001L, () => finished = true);
		Assert.True(EngineLoop.RunUntil(() => AdventureManager.IsRunning, 10f));
		Assert.Contains("ようこそ。", PlayerScene.Show());

		// lines are read by tapping the message window; the choice "一緒に行く" leads to t03
		for (int i = 0; i < 20 && !finished; i++)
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
		Assert.False(AdventureManager.IsRunning);
	}
}
