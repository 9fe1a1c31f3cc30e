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

	/// <summary>
	/// J5: user A issues a take-over password (the profile's change-password button runs GameManager.SetUserPassword);
	/// a second player (a fresh data folder) taps the title's another-login button, types A's take-over id and
	/// password and logs in as A. A wrong password shows the error and goes back to the title.
	/// </summary>
	[Fact]
	public void TakeOverLogsInAsTheUserWhoIssuedThePassword()
	{
		using (var server = new GameServerProcess())
		{
			StartWith(server);
			Assert.True(EngineLoop.RunUntil(() => GameManager.IsSession && ContentManager.NowContentId != "TitleContent", 60f));
			int userA = GameManager.UserData.ReferenceValue.id;
			// 通信は一度に一つ: 始まったチュートリアルがその段階を保存し終えるまで
			EngineLoop.Run(5f);

			// A: 引継ぎ用パスワードの設定 (プロフィールの「パスワード変更」ボタンが走らせるもの)
			bool issued = false;
			GameManager.Instance.StartCoroutine(GameManager.SetUserPassword(false, success => issued = success));
			TakeOverInputDialog input = null;
			Assert.True(EngineLoop.RunUntil(() => (input = Dialog<TakeOverInputDialog>()) != null, 10f));
			Type(input, "textBox1", "OnClickBox1", "abcd1234");
			Type(input, "textBox2", "OnClickBox2", "abcd1234");
			Press(input, "buttons2", "OnClickButton", DialogButtonId.Yes);
			TakeOverConfirmDialog confirm = null;
			Assert.True(EngineLoop.RunUntil(() => (confirm = Dialog<TakeOverConfirmDialog>()) != null, 10f));
			string successionKey = GameManager.SuccessionKey;
			Assert.Contains("labelUserID label=\"" + successionKey + "\"", PlayerScene.Show());
			Press(confirm, "buttons0", "OnButtonClick", DialogButtonId.Ok);
			Assert.True(EngineLoop.RunUntil(() => issued, 10f));

			// 別の端末: 新しいデータフォルダでタイトルから「別アカウントでログイン」; 違うパスワードはエラーを出してタイトルへ戻す
			Game.Start();
			PlayerScene.SetServerHost(server.Host);
			Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 20f));
			EngineLoop.Run(5f);
			AnotherLogin(successionKey, "abcd9999");
			SystemDialog error = null;
			Assert.True(EngineLoop.RunUntil(() => (error = Dialog<SystemDialog>()) != null, 20f));
			string text = TextDatabase.Change("C_NETWORK_MESSAGE_ERROR_ETC");
			Assert.Contains(string.Format(text.Substring(0, text.IndexOf("{1}")), (int)MessageResultCode.FAILED_CHECK_PASSWORD), PlayerScene.Show());
			Press(error, "buttons1", "OnButtonClick", DialogButtonId.Ok);
			Assert.True(EngineLoop.RunUntil(() => Dialog<SystemDialog>() == null, 10f));
			EngineLoop.Run(5f);
			Assert.Equal("TitleContent", ContentManager.NowContentId);
			Assert.False(GameManager.IsSession);

			AnotherLogin(successionKey, "abcd1234");
			Assert.True(EngineLoop.RunUntil(() => GameManager.IsSession && ContentManager.NowContentId != "TitleContent", 60f));
			Assert.Equal(userA, GameManager.UserData.ReferenceValue.id);
			Assert.Equal(userA, SaveDataManager.Data.userId);
		}
	}

	/// <summary>The title's another-login button, then the take-over id and password typed into the log-in dialog.</summary>
	private static void AnotherLogin(string successionKey, string password)
	{
		Assert.True(PlayerScene.Tap("ContentManager", "OnAnotherLoginButtonClick"));
		TakeOverInputDialog input = null;
		Assert.True(EngineLoop.RunUntil(() => (input = Dialog<TakeOverInputDialog>()) != null, 20f));
		Type(input, "textBox1", "OnClickBox1", successionKey);
		Type(input, "textBox2", "OnClickBox2", password);
		Press(input, "buttons2", "OnClickButton", DialogButtonId.Yes);
	}

	/// <summary>The open dialog of a type (its prefab's clone).</summary>
	private static T Dialog<T>() where T : Component
	{
		GameObject go = PlayerScene.FindActive(typeof(T).Name + "(Clone)");
		return go != null && go.activeInHierarchy ? go.GetComponent<T>() : null;
	}

	/// <summary>Typing into a dialog's text box: its box button opens the keyboard, the keys fill the box's input.</summary>
	private static void Type(Component dialog, string box, string handler, string text)
	{
		dialog.gameObject.SendMessage(handler);
		dialog.transform.Find(box).GetComponentInChildren<UIInput>(true).value = text;
	}

	/// <summary>
	/// A dialog button pressed: the prefab (missing) wires each button to its dialog's handler and gives it its
	/// result; NGUI's click then reaches the button.
	/// </summary>
	private static void Press(Component dialog, string button, string handler, DialogButtonId result)
	{
		GameObject go = dialog.transform.Find(button).gameObject;
		MenuButtonSetterSimple setter = go.GetComponent<MenuButtonSetterSimple>();
		setter.ClickTarget = dialog.gameObject;
		setter.ClickFunc = handler;
		(go.GetComponent<DialogResultHolder>() ?? go.AddComponent<DialogResultHolder>()).result = result.ToString();
		go.SendMessage("OnClick");
	}
}
