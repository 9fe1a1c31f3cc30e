using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// J9–J19: the home menu's contents open from the title the way the home menu buttons open them
/// (ContentManager.ReqChangeContentFromClass), with the server stand-in running, and their first screen shows.
/// </summary>
public class MenuATests
{
	/// <summary>J16 settings, J17 help, J15 login bonus: their first screens open from the home.</summary>
	[Fact]
	public void MenuContentsOpen()
	{
		using (var server = new GameServerProcess())
		using (var log = Capture())
		{
			StartAndOpen(server, typeof(SettingContent), log.Writer);
			Assert.Contains("subGraphic", PlayerScene.Show());
			Open(typeof(HelpContent), log.Writer);
			Assert.Contains("labelDescription", PlayerScene.Show());
			Open(typeof(LoginBonusContent), log.Writer);
		}
	}

	/// <summary>
	/// The game from its start to the title with the server stand-in, the start button tapped (the user signs up),
	/// the masters in; then the content opened as the home menu opens it.
	/// </summary>
	internal static void StartAndOpen(GameServerProcess server, Type content, StringWriter log)
	{
		// the first start signs the user up and opens the opening tutorial; the tutorial's end is saved as the
		// tutorial saves it, and the next start logs the same user in to the home
		Game.Start();
		PlayerScene.SetServerHost(server.Host);
		LogIn();
		bool saved = false;
		GameManager.SaveTutorialState(TutorialType.Basic, (int)TutorialBasicStep.End, () => saved = true);
		Assert.True(EngineLoop.RunUntil(() => saved, 20f));
		string folder = Application.persistentDataPath;
		EngineLoop.Reset();
		Application.persistentDataPath = folder;
		PlayerScene.Load();
		LogIn();
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "HomeContent", 20f), ContentManager.NowContentId);
		Open(content, log);
	}

	private static void LogIn()
	{
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f));
		EngineLoop.Run(2f);
		Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
		Assert.True(EngineLoop.RunUntil(() => GameManager.IsSession && ContentManager.NowContentId != "TitleContent", 60f));
	}

	/// <summary>
	/// J10: a crystal gacha drawn from its record; the server stand-in takes the price from the master's price row,
	/// draws an item set by the master's weights and hands its item over; the result dialog shows it.
	/// </summary>
	[Fact]
	public void GachaDrawIsPaidAndHandsTheItemOver()
	{
		using (var server = new GameServerProcess())
		using (var log = Capture())
		{
			StartAndOpen(server, typeof(GachaContent), log.Writer);
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("prefabRecord(Clone)") != null, 10f));
			int crystal = GameManager.UserData.ReferenceValue.TotalCrystal;
			Assert.True(PlayerScene.Tap("prefabRecord(Clone)", "OnClickPlayGachaButton"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("MenuSimpleDialog") != null, 10f));
			Assert.Contains("label=\"クリスタルガチャを5で引きますか？\"", PlayerScene.Show());
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			Assert.True(EngineLoop.RunUntil(() => GameManager.UserData.ReferenceValue.TotalCrystal == crystal - 5, 10f));
			EngineLoop.Run(1f);
			// the one item drawn is owned and named in the result dialog
			int sword = GameManager.GetItemCount(101);
			int uniform = GameManager.GetItemCount(201);
			Assert.Equal(1, sword + uniform);
			Assert.Contains("labelSingleItemName label=\"" + (sword == 1 ? "ブロードソード" : "学生服") + "\"", PlayerScene.Show());
			Assert.DoesNotContain("Exception", log.Text);
		}
	}

	/// <summary>The game's console output, kept for the asserts, until disposed.</summary>
	private static LogCapture Capture()
	{
		return new LogCapture();
	}

	private sealed class LogCapture : IDisposable
	{
		private readonly TextWriter console = Console.Out;

		internal readonly StringWriter Writer = new StringWriter();

		internal LogCapture()
		{
			Console.SetOut(Writer);
		}

		internal string Text
		{
			get { return Writer.ToString(); }
		}

		public void Dispose()
		{
			Console.SetOut(console);
		}
	}

	/// <summary>Opens a content as the home menu buttons do; it must open with no fatal error.</summary>
	internal static void Open(Type content, StringWriter log)
	{
		log.GetStringBuilder().Clear();
		ContentManager.ReqChangeContentFromClass(content);
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == content.Name, 10f), content.Name + " did not open: " + log);
		EngineLoop.Run(2f);
		string text = log.ToString();
		Assert.False(text.Contains("FATAL ERROR"), content.Name + ": " + text);
		Assert.False(text.Contains("at MenuContentBase.OnInitialize"), content.Name + ": " + text);
	}
}
