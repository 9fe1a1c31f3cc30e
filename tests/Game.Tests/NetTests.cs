using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>J4, J6, J7: log-in from the title through the game server stand-in (its messages, the save file).</summary>
public class NetTests
{
	private static void StartWith(GameServerProcess server)
	{
		Game.Start();
		PlayerScene.SetServerHost(server.Host);
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 20f));
		EngineLoop.Run(5f);
		Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
	}

	[Fact]
	public void StartSignsUpLogsInAndOpensTheNextContent()
	{
		using (var server = new GameServerProcess())
		{
			StartWith(server);
			Assert.True(EngineLoop.RunUntil(() => !string.IsNullOrEmpty(ContentManager.NowContentId) && ContentManager.NowContentId != "TitleContent", 60f));
			Assert.True(GameManager.IsSession);
			// サインアップで受け取ったログイン情報がセーブデータに書かれている
			Assert.False(string.IsNullOrEmpty(SaveDataManager.Data.loginUsername));
			Assert.False(string.IsNullOrEmpty(SaveDataManager.Data.loginPassword));
		}
	}

	[Fact]
	public void MaintenanceShowsTheErrorDialog()
	{
		using (var server = new GameServerProcess("--maintenance"))
		{
			StartWith(server);
			EngineLoop.Run(15f);
			Assert.Equal("TitleContent", ContentManager.NowContentId);
			Assert.False(GameManager.IsSession);
			// 保守中の知らせ (システムダイアログ) が開いている
			string screen = PlayerScene.Show();
			Assert.Contains("SystemDialog(Clone)", screen);
			Assert.Contains(MenuUtility.GetText("C_NETWORK_MESSAGE_ERROR_MAINTENANCE"), screen);
		}
	}

	[Fact]
	public void SaveFileIsWrittenEncryptedAndReadOnTheNextStart()
	{
		using (var server = new GameServerProcess())
		{
			StartWith(server);
			Assert.True(EngineLoop.RunUntil(() => GameManager.IsSession, 60f));
			string username = SaveDataManager.Data.loginUsername;
			string folder = Application.persistentDataPath;
			string file = Directory.GetFiles(folder, "game.sav", SearchOption.AllDirectories).Single();
			Assert.DoesNotContain(username, Encoding.UTF8.GetString(File.ReadAllBytes(file)));

			// 次の起動: 同じデータフォルダで最初の場面から
			EngineLoop.Reset();
			Application.persistentDataPath = folder;
			PlayerScene.Load();
			Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 20f));
			Assert.Equal(username, SaveDataManager.Data.loginUsername);
		}
	}

	[Fact]
	public void LogInRefusedByTheServerShowsTheResultCodeAndReturnsToTheTitle()
	{
		string folder;
		using (var server = new GameServerProcess())
		{
			StartWith(server);
			Assert.True(EngineLoop.RunUntil(() => GameManager.IsSession, 60f));
			folder = Application.persistentDataPath;
		}

		// 次の起動は別のサーバーへ: 保存したログイン情報をそのサーバーは知らない (LOGIN_FAILED)
		using (var server = new GameServerProcess())
		{
			EngineLoop.Reset();
			Application.persistentDataPath = folder;
			PlayerScene.SetServerHost(server.Host);
			PlayerScene.Load();
			Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 20f));
			EngineLoop.Run(5f);
			Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
			EngineLoop.Run(15f);

			Assert.False(GameManager.IsSession);
			Assert.Equal("TitleContent", ContentManager.NowContentId);
			// 結果コードの知らせ (MessageResultCodeUtility の文) にコード 102 が出る
			string text = TextDatabase.Change("C_NETWORK_MESSAGE_ERROR_ETC");
			string expected = string.Format(text.Substring(0, text.IndexOf("{1}")), (int)MessageResultCode.LOGIN_FAILED);
			Assert.Contains("SystemDialog(Clone)", PlayerScene.Show());
			Assert.Contains(expected, PlayerScene.Show());
		}
	}
}
