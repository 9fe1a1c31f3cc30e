using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>Log-in from the title through the game server stand-in (its messages, the save file).</summary>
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

	/// <summary>A vote for a decision's option, sent to the server, posts the option's id.</summary>
	[Fact]
	public void DecisionVotePostsTheChosenOption()
	{
		using (var server = new GameServerProcess())
		{
			StartWith(server);
			Assert.True(EngineLoop.RunUntil(() => GameManager.IsSession && ContentManager.NowContentId != "TitleContent", 60f));
			EngineLoop.Run(5f);
			using (var log = new MenuATests.LogCapture())
			{
				BattleMissionTests.Send(new MessageDecisionVote(2, null));
				// the body sent (Message#Send's JSON) carries the chosen option
				Assert.Contains("\"option_id\":2", log.Text);
			}
		}
	}

	/// <summary>
	/// Account take-over: user A issues a take-over password (the profile's change-password button runs GameManager.SetUserPassword);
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
			Press(input, "buttons2");
			TakeOverConfirmDialog confirm = null;
			Assert.True(EngineLoop.RunUntil(() => (confirm = Dialog<TakeOverConfirmDialog>()) != null, 10f));
			string successionKey = GameManager.SuccessionKey;
			Assert.Contains("labelUserID label=\"" + successionKey + "\"", PlayerScene.Show());
			Press(confirm, "buttons0");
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
			Press(error, "buttons1");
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

	/// <summary>
	/// Log-in and the tutorial: a new user from the title: character make and the first gacha (FieldTests.MakeCharacter), the opening raid, then the tutorial home's script as a user walks it (its
	/// skip button, the TutorialHome_1 story read to its end, the map button it lights, its two stories, the mission
	/// select button it lights): mission select opens with step 5000 kept on the server, listing the tutorial's mission
	/// only, and its back button goes home.
	/// </summary>
	[Fact]
	public void NewUserWalksTheTutorialHomeToMissionSelectAndHome()
	{
		using (var server = new GameServerProcess())
		{
			Game.Start();
			PlayerScene.SetServerHost(server.Host);
			Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 20f));
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("buttonOk", "OnClick"));
			Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
			FieldTests.MakeCharacter("Rena", "Type_02");
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "TutorialHomeContent", 150f));

			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("mSkipButton") != null, 20f));
			Assert.True(PlayerScene.Tap("mSkipButton", "OnSkipClick"));
			ReadStory("ようこそ。");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("mSkipButton") != null, 20f));
			Assert.True(PlayerScene.Tap("mSkipButton", "OnSkipClick"));
			Navigation(MenuUtility.GetText("C_TUTORIAL_HOME_EVLATRO_TEXT_01"));
			Assert.True(PlayerScene.Tap("mHomeMenu", "OnMap"));
			ReadStory("街へ出る前に、まずはミッションだ。", "ミッションを選んで出撃しよう。");
			Navigation(MenuUtility.GetText("C_TUTORIAL_HOME_MISSION_TEXT_01"));
			Navigation(MenuUtility.GetText("C_TUTORIAL_HOME_MISSION_TEXT_02"));
			Assert.True(PlayerScene.Tap("mHomeMenu", "OnMissionSelect"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "MissionSelectContent", 20f));
			Assert.Equal((int)TutorialBasicStep.Mission_To1Stage, GameManager.GetTutorialState(TutorialType.Basic));
			using (var http = new System.Net.Http.HttpClient())
			{
				var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Post, server.Url + "android/user/get_tutorial_states") { Content = new System.Net.Http.StringContent("{}", Encoding.UTF8, "application/json") };
				request.Headers.Add("X-FL-SessionId", GameManager.SessionId);
				Assert.Contains("\"1\":5000", http.Send(request).Content.ReadAsStringAsync().Result);
			}

			Assert.True(EngineLoop.RunUntil(() => ((MenuContentBase)ContentManager.NowContent).IsControl(), 10f));
			// its stage list: the tutorial's mission only
			Assert.Equal(new[] { "はじめてのミッション" }, Object.FindObjectsOfType<UILabel>().Where(l => l.gameObject.activeInHierarchy && l.transform.parent.name == "recordStage(Clone)").Select(l => l.text).ToArray());
			Assert.True(PlayerScene.Tap("RightMenu", "OnClickBack"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "HomeContent", 20f));
		}
	}

	/// <summary>
	/// The tutorial's mission: a new user who made the character (the sword) and is at mission select's tutorial step (5000) picks the tutorial mission 1040, takes two other users as guests and GO: the
	/// mission shows its first wave's two tutorial pictures and its battle navigation (each closed by a tap), the battle
	/// clears its wave and its result saves the tutorial's next step (7000).
	/// </summary>
	[Fact]
	public void TutorialMissionRunsToItsResultWhichSavesTheNextStep()
	{
		using (var server = new GameServerProcess())
		{
			string weapon = "\"equipment\":{\"weapon_item_id\":1,\"clothes_item_id\":0,\"hat_item_id\":0,\"glasses_item_id\":0,\"mask_item_id\":0,\"accessory1_item_id\":0,\"accessory2_item_id\":0},"
				+ "\"user_equippable_items\":[{\"id\":1,\"item_id\":101,\"level\":1,\"exp\":0,\"limit_over\":0,\"removed_at\":null}]}";
			foreach (string name in new[] { "Rolf", "Mia" })
			{
				server.Plant((string)Post(server, "user/sign_up", null, "{}")["session_id"], "{\"char_name\":\"" + name + "\"," + weapon);
			}
			Start(server);
			FieldTests.MakeCharacter("Rena", "Type_01");
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "OpeningRaidMissionContent", 60f));
			EngineLoop.Run(3f);
			bool saved = false;
			GameManager.SaveTutorialState(TutorialType.Basic, (int)TutorialBasicStep.Mission_To1Stage, () => saved = true);
			Assert.True(EngineLoop.RunUntil(() => saved, 30f));
			// the player again: the start goes to the tutorial's step, mission select
			EngineLoop.Reset();
			PlayerScene.Load();
			Start(null);
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "MissionSelectContent" && ((MenuContentBase)ContentManager.NowContent).IsControl(), 60f), ContentManager.NowContentId + " " + GameManager.GetTutorialState(TutorialType.Basic));
			Assert.True(PlayerScene.Tap("recordStage(Clone)", "OnClick"));
			System.Func<string, MenuRecordMemberCandidate> candidate = name => Object.FindObjectsOfType<MenuRecordMemberCandidate>()
				.FirstOrDefault(r => r.infoFriend != null && r.infoFriend.user.char_name == name && r.gameObject.activeInHierarchy);
			Assert.True(EngineLoop.RunUntil(() => candidate("Rolf") != null && candidate("Mia") != null, 10f));
			EngineLoop.Run(3f);
			candidate("Rolf").gameObject.SendMessage("OnClick");
			EngineLoop.Run(2f);
			candidate("Mia").gameObject.SendMessage("OnClick");
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap(Object.FindObjectOfType<RightMenu>().name, "OnClickGo"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "SampleMissionContent" && MissionController.Instance.isTutorial, 30f));
			// the first wave's two tutorial pictures, each closed by its OK; then the battle's navigation, closed by a tap
			for (int i = 0; i < 2; i++)
			{
				Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("tutorialPictureButton") != null, 30f), PlayerScene.Show());
				Assert.True(PlayerScene.Tap("tutorialPictureButton", "OnClickTutorialPictureButton"));
				EngineLoop.Run(1f);
			}
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("敵に近づくと自動で攻撃します。"), 30f), PlayerScene.Show());
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("mNavigationMenu", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "MissionResultContent", 60f));
			Assert.True(EngineLoop.RunUntil(() => GameManager.GetTutorialState(TutorialType.Basic) == (int)TutorialBasicStep.Mission_ToHome, 10f));
		}
	}

	/// <summary>
	/// The title (of a new player with the server, or of the player loaded again) with its device warning closed, then (the
	/// player loaded again: the user made his character) its news, then its start button.
	/// </summary>
	private static void Start(GameServerProcess server)
	{
		if (server != null)
		{
			Game.Start();
			PlayerScene.SetServerHost(server.Host);
		}
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f));
		EngineLoop.Run(3f);
		Assert.True(PlayerScene.Tap("buttonOk", "OnClick"));
		if (server == null)
		{
			MenuAHomeTests.CloseNews();
		}
		Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
	}

	private static System.Text.Json.Nodes.JsonObject Post(GameServerProcess server, string route, string session, string body)
	{
		using (var http = new System.Net.Http.HttpClient())
		{
			var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Post, server.Url + "android/" + route) { Content = new System.Net.Http.StringContent(body, Encoding.UTF8, "application/json") };
			if (session != null)
			{
				request.Headers.Add("X-FL-SessionId", session);
			}
			return (System.Text.Json.Nodes.JsonObject)System.Text.Json.Nodes.JsonNode.Parse(http.Send(request).Content.ReadAsStringAsync().Result);
		}
	}

	/// <summary>
	/// A story: its line shows, then the window is tapped (a choice takes its first answer, a picture a tap) to its end
	/// (or, with a next story, until that one's line shows).
	/// </summary>
	private static void ReadStory(string line, string next = null)
	{
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains(line), 20f), PlayerScene.Show());
		for (int i = 0; i < 20 && AdventureManager.IsPlaying && (next == null || !PlayerScene.Show().Contains(next)); i++)
		{
			GameObject choice = PlayerScene.FindActive("mPartsParent/mPartsPrefab");
			GameObject picture = PlayerScene.FindActive("mAdventurePanel/GameObject");
			if (choice != null && choice.activeInHierarchy)
			{
				PlayerScene.Tap("mPartsParent/mPartsPrefab", "OnSelect");
			}
			else if (picture != null && picture.activeInHierarchy)
			{
				PlayerScene.Tap("mAdventurePanel/GameObject", "OnClick");
			}
			else
			{
				PlayerScene.Tap("mMessageWindow", "OnClick");
			}
			EngineLoop.Run(1f);
		}
		if (next != null)
		{
			ReadStory(next);
		}
		Assert.False(AdventureManager.IsPlaying);
	}

	/// <summary>A navigation: its text shows, a tap closes it.</summary>
	private static void Navigation(string text)
	{
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("label=\"" + text + "\""), 20f), PlayerScene.Show());
		EngineLoop.Run(1f);
		Assert.True(PlayerScene.Tap("clickCollider", "OnClick"));
		Assert.True(EngineLoop.RunUntil(() => !PlayerScene.Show().Contains("label=\"" + text + "\""), 10f));
		EngineLoop.Run(1f);
	}

	/// <summary>The title's another-login button, then the take-over id and password typed into the log-in dialog.</summary>
	private static void AnotherLogin(string successionKey, string password)
	{
		Assert.True(PlayerScene.Tap("ContentManager", "OnAnotherLoginButtonClick"));
		TakeOverInputDialog input = null;
		Assert.True(EngineLoop.RunUntil(() => (input = Dialog<TakeOverInputDialog>()) != null, 20f));
		Type(input, "textBox1", "OnClickBox1", successionKey);
		Type(input, "textBox2", "OnClickBox2", password);
		Press(input, "buttons2");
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

	/// <summary>A dialog button pressed (the player scene wires each to its dialog): NGUI's click reaches the button.</summary>
	private static void Press(Component dialog, string button)
	{
		dialog.transform.Find(button).gameObject.SendMessage("OnClick");
	}
}
