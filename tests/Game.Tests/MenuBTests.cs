using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// J20–J29 (menu-b): the home menu's contents open as the home menu opens them
/// (ContentManager.ReqChangeContentFromClass) and show their first screen.
/// </summary>
public class MenuBTests
{
	/// <summary>
	/// The game from its start to the title with the server stand-in, the start button tapped (the user signs up and
	/// logs in), the user's tutorial saved as finished; the game started again (the save file keeps the user) to the
	/// home; the masters in; then the content opened as the home menu opens it.
	/// </summary>
	private static void StartAndOpen(GameServerProcess server, Type content, Action beforeOpen = null, object delivery = null)
	{
		Game.Start();
		PlayerScene.SetServerHost(server.Host);
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f));
		EngineLoop.Run(2f);
		Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
		Assert.True(EngineLoop.RunUntil(() => GameManager.ExecuteGame, 30f));
		bool saved = false;
		GameManager.SaveTutorialState(TutorialType.Basic, (int)TutorialBasicStep.End, () => saved = true);
		Assert.True(EngineLoop.RunUntil(() => saved, 30f));
		// the player again: the title logs the saved user in and opens the home
		EngineLoop.Reset();
		PlayerScene.Load();
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f));
		EngineLoop.Run(2f);
		Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "HomeContent" && !DatabaseManager.IsBusy, 30f));
		LoadMasters();
		// the resident map manager (the home screen's map) of the game's scene
		if (MapManager.instance == null)
		{
			ResidentRoot.Add(new GameObject("MapManager", typeof(MapManager)));
		}
		if (beforeOpen != null)
		{
			beforeOpen();
		}
		ContentManager.ReqChangeContentFromClass(content, delivery, null);
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == content.Name, 20f));
	}

	/// <summary>J27: mission select opens with the title bar showing the user's money and crystals.</summary>
	[Fact]
	public void MissionSelectShowsTheUsersMoney()
	{
		using (var server = new GameServerProcess())
		{
			StartAndOpen(server, typeof(MissionSelectContent), () => GameManager.UserData.ReferenceValue.gill = 12345);
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelValueMoney1 label=\"12,345\""), 10f));
			Assert.Contains("spriteIcon1 sprite=AmountIconMoney", PlayerScene.Show());
		}
	}

	/// <summary>J25: deck make opens its deck editor (DeckMakeAdditionalContent) after the user's decks came.</summary>
	[Fact]
	public void DeckMakeOpensTheDeckEditor()
	{
		using (var server = new GameServerProcess())
		{
			StartAndOpen(server, typeof(DeckMakeContent));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("DeckMakeAdditionalContent"), 10f));
			Assert.Equal("DeckMakeContent", ContentManager.NowContentId);
		}
	}

	/// <summary>J28: the tutorial's home opens.</summary>
	[Fact]
	public void TutorialHomeOpens()
	{
		using (var server = new GameServerProcess())
		{
			StartAndOpen(server, typeof(TutorialHomeContent));
			EngineLoop.Run(2f);
			Assert.Equal("TutorialHomeContent", ContentManager.NowContentId);
			Assert.True(((Component)ContentManager.NowContent).gameObject.activeInHierarchy);
		}
	}

	/// <summary>J29: the all-results screen opens (as the home opens it after a mission).</summary>
	[Fact]
	public void AllResultOpens()
	{
		using (var server = new GameServerProcess())
		{
			StartAndOpen(server, typeof(AllResultContent));
			EngineLoop.Run(2f);
			Assert.Equal("AllResultContent", ContentManager.NowContentId);
			Assert.True(((Component)ContentManager.NowContent).gameObject.activeInHierarchy);
		}
	}

	/// <summary>
	/// The log-in's master data step (master/get_masters then DatabaseManager.SetupAll) with every master the
	/// server stand-in serves, until the log-in from the title (J4) gets there by itself.
	/// </summary>
	internal static void LoadMasters()
	{
		string dir = Path.Combine(Resources.ProjectRoot, "002_Assets", "Resources", "Game", "MasterDatas");
		var served = new Dictionary<string, int>();
		foreach (string path in Directory.GetFiles(dir, "*.csv"))
		{
			served[Path.GetFileNameWithoutExtension(path)] = 1;
		}
		List<string> needs = DatabaseManager.CheckUpdateAll(served);
		var versions = new Dictionary<string, int>();
		var masters = new Dictionary<string, string>();
		foreach (string name in needs)
		{
			string path = Path.Combine(dir, name + ".csv");
			versions[name] = 1;
			masters[name] = File.Exists(path) ? File.ReadAllText(path) : string.Empty;
		}
		DatabaseManager.SetupAll(needs, versions, masters);
		Assert.True(EngineLoop.RunUntil(() => !DatabaseManager.IsBusy, 20f));
	}
}
