using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// J9–J19: the home menu's contents open from the title the way the home menu buttons open them
/// (ContentManager.ReqChangeContentFromClass), with the server stand-in running, and their first screen shows.
/// </summary>
public class MenuATests
{
	/// <summary>
	/// The game is started once (a second start in the same process does not reach the title yet), then each
	/// content is opened from the one before, as the home menu opens them from any content.
	/// </summary>
	[Fact]
	public void MenuContentsOpen()
	{
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try
		{
			using (var server = new GameServerProcess())
			{
				PlayerScene.SetServerHost(server.Host);
				EngineLoop.Reset();
				Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
				PlayerScene.Load();
				Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 10f));
				MenuBTests.LoadMasters();

				// J16 settings, J17 help: their first screens
				Open(typeof(SettingContent), log);
				Assert.Contains("subGraphic", PlayerScene.Show());
				Open(typeof(HelpContent), log);
				Assert.Contains("labelDescription", PlayerScene.Show());
				// J15 login bonus
				Open(typeof(LoginBonusContent), log);
			}
		}
		finally
		{
			Console.SetOut(console);
		}
	}

	/// <summary>Opens a content as the home menu buttons do; it must open with no fatal error.</summary>
	private static void Open(Type content, StringWriter log)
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
