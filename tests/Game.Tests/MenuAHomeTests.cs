using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// J9, J15–J19 (menu-a, second half): the home and its pop-ups, login bonus, settings, help, serial code and SNS,
/// run from the game's start with the server stand-in, tapped as a user taps.
/// </summary>
public class MenuAHomeTests
{
	/// <summary>J17: help lists the master's categories; a category opens its helps, a help shows its text.</summary>
	[Fact]
	public void HelpCategoryOpensItsPages()
	{
		using (var server = new GameServerProcess())
		{
			MenuATests.StartAndOpen(server, typeof(HelpContent), new StringWriter());
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelCategory label=\"遊び方\""), 10f));
			Assert.True(PlayerScene.Tap("prefabCategory(Clone)", "OnClickPanel"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelTitle label=\"ミッション\""), 10f));
			Assert.True(PlayerScene.Tap("prefabHelp(Clone)", "OnClickPanel"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelDescription label=\"ミッションで敵を倒します\""), 10f));
			Assert.Contains("labelDescriptionTitle label=\"ミッション\"", PlayerScene.Show());
		}
	}

	/// <summary>
	/// J16: the BGM volume moved on the settings' sound page is kept in the save data: on the next start the
	/// title's settings show it.
	/// </summary>
	[Fact]
	public void SettingIsKeptForTheNextStart()
	{
		using (var server = new GameServerProcess())
		{
			MenuATests.StartAndOpen(server, typeof(SettingContent), new StringWriter());
			Assert.True(PlayerScene.Tap("Button (Sound)", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelBgmVolume label=\"100\""), 10f));
			// the slider dragged to 30 %: NGUI's slider sends its value to the page
			PlayerScene.FindActive("subSound").SendMessage("OnSliderChangeBgmVolume", 0.3f);
			Assert.Contains("labelBgmVolume label=\"30\"", PlayerScene.Show());

			// the next start: the title's settings button, the sound page
			string folder = Application.persistentDataPath;
			EngineLoop.Reset();
			Application.persistentDataPath = folder;
			PlayerScene.Load();
			Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("ContentManager", "OnSettingButtonClick"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("subGraphic"), 10f));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("Button (Sound)", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelBgmVolume label=\"30\""), 10f), PlayerScene.Show());
		}
	}
}
