using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The home and its pop-ups, login bonus, settings, help, serial code and SNS,
/// run from the game's start with the server stand-in, tapped as a user taps.
/// </summary>
public class MenuAHomeTests
{
	/// <summary>
	/// The home opens as a log-in leaves it: its menu moves in, the opening poll asks the server for the home info
	/// and the bonuses, the day's pop-up shows; closed, the regular check polls the home info, the status window shows the
	/// gill, and the home menu's gacha button opens the gacha.
	/// </summary>
	[Fact]
	public void HomeMenuOpensTheFeatures()
	{
		using (var server = new GameServerProcess())
		{
			MenuATests.LogInAgain(MenuATests.SignUp(server));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("RollBook") != null, 20f), PlayerScene.Show());
			EngineLoop.Run(2f);
			CloseLoginBonus();
			// the home's regular check asked the server for the home info again after the bonus
			CloseDeviceWarning();
			Assert.True(EngineLoop.RunUntil(() => GameManager.LastUpdateHomeInfoTime.Year > 2000, 10f));
			// the status window shows the user's gill in full, a digit sprite each
			string gill = string.Concat(PlayerScene.FindActive("gillNum").GetComponentsInChildren<UISprite>().Reverse().Select(s => s.spriteName));
			Assert.Equal(GameManager.UserData.Value.gill.ToString(), gill);

			Assert.True(PlayerScene.Tap("mHomeMenu", "OnGacha"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "GachaContent", 10f), ContentManager.NowContentId);
		}
	}

	/// <summary>
	/// Login bonus: the day's first log-in: the server grants the day-1 login bonus of the user's cycle (the master's item, in
	/// the present box) and the home's pop-up shows it; the same day's next bonus check grants nothing more; the present box hands it over.
	/// </summary>
	[Fact]
	public void LoginBonusIsGrantedOncePerDay()
	{
		using (var server = new GameServerProcess())
		{
			MenuATests.LogInAgain(MenuATests.SignUp(server));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("RollBook") != null, 20f), PlayerScene.Show());
			EngineLoop.Run(2f);
			Assert.Equal(1, GameManager.UserData.ReferenceValue.attendances_count);
			Assert.Single(GameManager.DeliveryItems.Value, d => d.source_id == DeliveryItemSource.LoginBonus && d.user_equippable_item.item_id == 101);
			PlayerScene.FindActive("RollBook").SendMessage("OnClickShareItemButton", 1);
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("label=\"ブロードソード\""), 10f), PlayerScene.Show());
			CloseLoginBonus();

			bool done = false;
			var msg = new MessageUserReceiveBonus((m) => { done = true; return true; });
			SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(msg.RequestConnection());
			Assert.True(EngineLoop.RunUntil(() => done, 10f));
			Assert.Empty(((MessageUserReceiveBonus.MessageRecieveData)msg.RecieveData).login_bonuses);
			Assert.Equal(1, ((MessageUserReceiveBonus.MessageRecieveData)msg.RecieveData).user.attendances_count);

			// the present box: receiving all moves the bonus's sword to the user's items
			MenuATests.Open(typeof(ReceiptBoxContent), new StringWriter());
			Assert.Equal(0, GameManager.GetItemCount(101));
			Assert.True(PlayerScene.Tap("ContentManager", "OnRightMenuButtonReceiveAll"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelCount label=\"0/100\""), 10f), PlayerScene.Show());
			Assert.Equal(1, GameManager.GetItemCount(101));
		}
	}

	/// <summary>
	/// The home menu's menu button opens the other menu, whose buttons the master's display order lists; a tap on a
	/// button moves the other menu out and opens its screen, which stays (the shop's default page: the crystal shop); back
	/// at the home, the other menu is open again.
	/// </summary>
	[Fact]
	public void OtherMenuOpensEachScreen()
	{
		using (var server = new GameServerProcess())
		{
			MenuATests.LogInAgain(MenuATests.SignUp(server), true);
			Assert.True(PlayerScene.Tap("mHomeMenu", "OnMenu"));
			var screens = new[]
			{
				("uiHomeIconGacha", "GachaContent"), ("uiHomeIconShop", "ShopContent"), ("IconFriendList", "FriendListContent"), ("IconMail", "MailContent"),
				("IconProfile", "MyProfileContent"), ("IconLogin", "LoginBonusContent"), ("IconSetting", "SettingContent"),
				("IconInputHelp", "HelpContent"), ("IconInputSerialNumber", "SerialIdInputContent"),
				("IconDiffuse", "SocialNetworkingContent"), ("IconPresentBox", "ReceiptBoxContent"), ("IconHistory", "HistoryContent"),
			};
			foreach ((string icon, string content) in screens)
			{
				Assert.True(EngineLoop.RunUntil(() => OtherMenuButton(icon) != null, 10f), icon + " " + ContentManager.NowContentId);
				EngineLoop.Run(1f);
				OtherMenuButton(icon).SendMessage("OnClick");
				Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == content, 10f), icon + " " + ContentManager.NowContentId);
				EngineLoop.Run(2f);
				Assert.Equal(content, ContentManager.NowContentId);
				ContentManager.ReqChangeContentFromClass(typeof(HomeContent));
				Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "HomeContent", 10f));
			}
		}
	}

	/// <summary>
	/// The home's top menu shows the banner of home_banners (in its period); a tap on it opens what its jump names
	/// (menu:OnGacha, the gacha).
	/// </summary>
	[Fact]
	public void HomeBannerOpensItsJump()
	{
		using (var server = new GameServerProcess())
		{
			MenuATests.LogInAgain(MenuATests.SignUp(server), true);
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("topMenu/buttonList2") != null, 10f), PlayerScene.Show());
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("topMenu/buttonList2", "OnButtonBanner"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "GachaContent", 10f), ContentManager.NowContentId);
		}
	}

	/// <summary>
	/// The home's limited quest icon (homeicon's row, its quest open to accept) opens the quest board, whose return
	/// button goes home; its limited event icon (its event not yet seen) opens the area its content names, the open
	/// space, whose navigation says the icon's text.
	/// </summary>
	[Fact]
	public void LimitedIconsOpenTheBoardAndTheArea()
	{
		using (var server = new GameServerProcess())
		{
			MenuATests.LogInAgain(MenuATests.SignUp(server), true);
			CloseDeviceWarning();
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("downMenu/buttonList7") != null, 10f), PlayerScene.Show());
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("downMenu/buttonList7", "OnLimitedQuest"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("questListItemPrefab(Clone) 000") != null, 20f), ContentManager.NowContentId);
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("buttonReturn", "OnClickReturnButton"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("downMenu/buttonList8") != null, 20f), ContentManager.NowContentId);
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("downMenu/buttonList8", "OnLimitedEvent"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "OpenSpaceContent", 20f), ContentManager.NowContentId);
			// the first visit's two tutorial pictures, each closed by its OK
			foreach (string panel in new[] { "mPanelTutorial01", "mPanelTutorial02" })
			{
				Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive(panel) != null, 20f), PlayerScene.Show());
				EngineLoop.Run(1f);
				Assert.True(PlayerScene.Tap(panel, "ClickOK"));
			}
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("label=\"オープンスペースで案内を聞こう\""), 20f), PlayerScene.Show());
		}
	}

	/// <summary>
	/// A friend's visit (planted on the server: Ben, 10 action points; the user at 20 of 50): the home shows the friend-coming
	/// button, which opens the visit's dialog with Ben's record; the welcome adds the 10 (30/50 in the home's status, as the
	/// server answers), whose bonus window (no item) closes with its button, and ends the visit: the next start shows no friend coming and the 30.
	/// </summary>
	[Fact]
	public void FriendVisitWelcomedGivesItsActionPoints()
	{
		using (var server = new GameServerProcess())
		{
			string folder = OpenVisit(server);
			Assert.True(PlayerScene.Tap("HomeAdditionalContentFriendVisitDialog", "OnAccept"));
			// the friend's greeting and bubble, each skipped by a tap on the home, then his bonus window
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Tap("mMaskCollider", "OnMaskClick") && PlayerScene.FindActive("HomeAdditionalContentFriendBonus") != null, 20f), PlayerScene.Show());
			Assert.Equal(30, GameManager.UserData.ReferenceValue.ActionPoint);
			Assert.Equal("30", string.Concat(PlayerScene.FindActive("nowActionNum").GetComponentsInChildren<UISprite>().Reverse().Select(s => s.spriteName)));
			// the bonus window (no item in it, the visit gave action points only) closed with its button: it goes
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("HomeAdditionalContentFriendBonus", "OnClickShareCloseButton"), PlayerScene.Show());
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("HomeAdditionalContentFriendBonus") == null, 10f), PlayerScene.Show());

			MenuATests.LogInAgain(folder, true);
			Assert.Null(PlayerScene.FindActive("downMenu/buttonList3"));
			Assert.Equal(30, GameManager.UserData.ReferenceValue.ActionPoint);
		}
	}

	/// <summary>A friend's visit refused (planted as above): the rest dialog follows, the visit's 10 added to the 20 all the same.</summary>
	[Fact]
	public void FriendVisitRefusedGivesItsActionPoints()
	{
		using (var server = new GameServerProcess())
		{
			OpenVisit(server);
			Assert.True(PlayerScene.Tap("HomeAdditionalContentFriendVisitDialog", "OnReject"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("HomeAdditionalContentFriendRest") != null, 20f), PlayerScene.Show());
			Assert.Equal(30, GameManager.UserData.ReferenceValue.ActionPoint);
		}
	}

	/// <summary>
	/// The all-result (planted on the server: a class award, the broadsword, with the game's all-result): the home opens it,
	/// its map and its result menu with the planted figures and the award's item; its next button goes home.
	/// </summary>
	[Fact]
	public void AllResultShowsThePlantedFiguresAndGoesHome()
	{
		using (var server = new GameServerProcess())
		{
			string folder = MenuATests.SignUp(server);
			server.Plant(GameManager.SessionId, "{\"class_awards\":[{\"user_delivery_items\":[{\"user_equippable_item\":{\"item_id\":101}}]}],"
				+ "\"all_result_data\":[{\"job_id\":2,\"job_level\":3,\"final_class_ranking\":2,\"final_friend_count\":1,\"final_mission_count\":4,"
				+ "\"final_quest_count\":1,\"final_friend_gacha_count\":0,\"final_crystal_gacha_count\":1,\"final_event_count\":5,\"user_delivery_items\":[]}]}");
			MenuATests.LogInAgain(folder);
			CloseDeviceWarning();
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("resultNum label=\"2位\""), 30f), PlayerScene.Show());
			Assert.NotNull(PlayerScene.FindActive("mapParent/sch04_06"));
			Assert.Contains("itemName label=\"ブロードソード\"", PlayerScene.Show());
			Assert.True(PlayerScene.Tap("nextButton", "OnClickNext"));
			// the menu's last second is the clock's (AllResultAdditionalContent.cs:642), not the frames'
			Assert.True(EngineLoop.RunUntil(() => { System.Threading.Thread.Sleep(2); return ContentManager.NowContentId == "HomeContent"; }, 60f), ContentManager.NowContentId);
		}
	}

	/// <summary>
	/// An NPC's visit (planted on the server: NPC 1, his greeting and his event 1060001): the home shows him with the
	/// greeting, then plays the event, whose two lines end at the home.
	/// </summary>
	[Fact]
	public void NpcVisitShowsTheNpcAndPlaysItsEvent()
	{
		using (var server = new GameServerProcess())
		{
			string folder = MenuATests.SignUp(server);
			server.Plant(GameManager.SessionId, "{\"zero_visit_event_id\":1060001,\"zero_visit_message\":\"おじゃまします\",\"zero_visit_voice\":\"ACE_RELATIONSHIP_BESTFRIEND\",\"zero_visit_npc_id\":1}");
			MenuATests.LogInAgain(folder);
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("labelMessage")?.GetComponent<UILabel>().text == "おじゃまします", 20f), PlayerScene.Show());
			Assert.NotNull(PlayerScene.FindActive("partnerAvatar0/npc001_evlatro"));
			// the greeting's 2.5 seconds are the clock's (HomeContent.cs:690), not the frames'
			Assert.True(EngineLoop.RunUntil(() => { System.Threading.Thread.Sleep(2); return PlayerScene.FindActive("mMessageWindow") != null; }, 60f), PlayerScene.Show());
			EngineLoop.Run(1f);
			Assert.Contains("mLabel label=\"おはよう。\"", PlayerScene.Show());
			for (int i = 0; i < 2; i++)
			{
				Assert.True(PlayerScene.Tap("mMessageWindow", "OnClick"));
				EngineLoop.Run(1f);
			}
			Assert.True(EngineLoop.RunUntil(() => !AdventureManager.IsPlaying, 10f), PlayerScene.Show());
			Assert.Equal("HomeContent", ContentManager.NowContentId);
		}
	}

	/// <summary>
	/// The results a start brings, planted on the server for a user past the tutorial: a lost raid's award (its event shows
	/// the raid's result), a level reset's award (its result's two pages) and a class award (the class judgement's logo, then the class
	/// result from the user's class before), one after another at the home, each turned and closed by its next button; the awards' swords reach the present box.
	/// The next start brings none of them: only a won raid's award, planted since, which shows the raid's boss falling and goes home.
	/// </summary>
	[Fact]
	public void PlantedAwardsShowTheirResultsOnce()
	{
		using (var log = new MenuATests.LogCapture())
		using (var server = new GameServerProcess())
		{
			const string sword = "\"user_delivery_items\":[{\"user_equippable_item\":{\"item_id\":101}}]";
			string folder = MenuATests.SignUp(server);
			// the next start, logged in (the results come before the home is opened)
			Action start = () =>
			{
				EngineLoop.Reset();
				Application.persistentDataPath = folder;
				PlayerScene.Load();
				MenuATests.LogIn();
			};
			// the user's class before the class judgement, which the class result shows as his class history
			server.Plant(GameManager.SessionId, "{\"class_id\":6}");
			server.Plant(GameManager.SessionId, "{\"class_id\":12,\"class_awards\":[{" + sword + "}],\"raid_awards\":[{\"raid_id\":1080,\"is_win\":false," + sword + "}],"
				+ "\"cour_reset_awards\":{\"class_id\":6,\"class_point\":65,\"level\":9,\"cp_reset_awards\":[],\"cp_reset_cps\":[],\"lv_reset_awards\":[],\"lv_reset_levels\":[]}}");
			start();
			foreach (string[] result in new[]
			{
				new[] { "labelTopTitle label=\"ベヒーモス討伐戦の結果\"", "buttonNext", "OnEventNextScene" },
				new[] { "labelParam label=\"最終クラスポイント 65\"", "buttonNext", "OnEventNextScene" },
				new[] { "labelParam label=\"最終レベル Lv9\"", "buttonNext", "OnEventNextScene" },
				new[] { "classResultLogoPrefab", "panelRoot/classResultLogoPrefab/spriteMask/buttonScreen", "OnButton", "OnButton", "OnButton" },
				new[] { "itemName label=\"ブロードソード\"", "buttonNext" },
				new[] { "OldClass sprite=Class6", "buttonNext", "OnEventNextScene" },
			})
			{
				Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive(result[1]) != null && PlayerScene.Show().Contains(result[0]), 20f), PlayerScene.Show());
				EngineLoop.Run(1f);
				foreach (string handler in result.Skip(2))
				{
					Assert.True(PlayerScene.Tap(result[1], handler));
					EngineLoop.Run(1f);
				}
			}
			Assert.True(EngineLoop.RunUntil(() => !AdventureManager.IsPlaying, 10f));

			server.Plant(GameManager.SessionId, "{\"raid_awards\":[{\"raid_id\":1080,\"is_win\":true," + sword + "}]}");
			start();
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("s_bahamut_zero(Clone)"), 20f), PlayerScene.Show());
			Assert.Null(GameManager.LastReceiveClassAwardItemList);
			Assert.Null(GameManager.LastReceiveLvResetAwardItemList);
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "HomeContent", 20f));
			Assert.Equal(3, GameManager.DeliveryItems.Value.Count(d => d.source_id == DeliveryItemSource.RaidAward || d.source_id == DeliveryItemSource.ClassAward));
			// (each start's Initializer logs a test exception)
			Assert.DoesNotContain("Exception:", log.Text.Replace("Exception: System.Exception: Test LogException", string.Empty));
		}
	}

	/// <summary>
	/// A user (at 20 of 50 action points) whom Ben's visit (10 points) awaits, planted on the server, at his home: its
	/// friend-coming button opens the visit's dialog with Ben's record. Answers the user's data folder.
	/// </summary>
	private static string OpenVisit(GameServerProcess server)
	{
		server.Plant((string)MenuBGuildTests.Post(server, "user/sign_up", null, "{}")["session_id"], "{\"char_name\":\"Ben\"}");
		string folder = MenuATests.SignUp(server);
		server.Plant(GameManager.SessionId, "{\"waiting_visitor_id\":100001,\"visitor_action_point\":10,\"action_point\":20}");
		MenuATests.LogInAgain(folder, true);
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("downMenu/buttonList3") != null, 10f), PlayerScene.Show());
		EngineLoop.Run(1f);
		Assert.True(PlayerScene.Tap("downMenu/buttonList3", "OnFriendComing"));
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("characterName label=\"Ben\""), 10f), PlayerScene.Show());
		EngineLoop.Run(1f);
		return folder;
	}

	/// <summary>The other menu's button that shows the icon, once it is in.</summary>
	private static GameObject OtherMenuButton(string icon)
	{
		return UnityEngine.Object.FindObjectsOfType<UISprite>()
			.Where(s => s.spriteName == icon && s.transform.parent.name == "bottunBase" && s.gameObject.activeInHierarchy && s.transform.parent.localScale == Vector3.one)
			.Select(s => s.transform.parent.gameObject).FirstOrDefault();
	}

	/// <summary>The title's device warning (this machine is no known device), closed with its OK button as a user does.</summary>
	internal static void CloseDeviceWarning()
	{
		Assert.True(PlayerScene.Tap("buttonOk", "OnClick"));
		EngineLoop.Run(1f);
	}

	/// <summary>
	/// The web view once it shows the server's news page (the news that a returning user's title waits on after the
	/// device warning, the home's info), closed with its close button as a user closes it.
	/// </summary>
	internal static void CloseNews()
	{
		Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectsOfType<WebViewObject>().Any(w => w.Url != null && w.Url.EndsWith("web/news.php")), 10f), PlayerScene.Show());
		Assert.True(PlayerScene.Tap("panelButtonClose", "ClickClose"));
		Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<WebView>() == null, 10f), PlayerScene.Show());
	}

	internal static void CloseLoginBonus()
	{
		PlayerScene.FindActive("RollBook").SendMessage("OnClickShareCloseButton");
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("HomeAdditionalContentLoginBonus(Clone)") == null, 10f), PlayerScene.Show());
		EngineLoop.Run(2f);
	}

	/// <summary>Help lists the master's categories; a category opens its helps, a help shows its text.</summary>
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
	/// Settings: the battle speed set to fast on the settings' battle page is kept in the save data when the page closes: on
	/// the next start the settings show it.
	/// </summary>
	[Fact]
	public void SettingIsKeptForTheNextStart()
	{
		using (var server = new GameServerProcess())
		{
			MenuATests.StartAndOpen(server, typeof(SettingContent), new StringWriter());
			Assert.True(PlayerScene.Tap("Button (Battle)", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("spriteSpeedFarstButton sprite=uiButtonFastNon"), 10f));
			Assert.True(PlayerScene.Tap("subBattle", "OnClickSpeedFastButton"));
			Assert.True(PlayerScene.Tap("RightMenu", "OnClickBack"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "HomeContent", 10f));

			// the next start: the settings' battle page
			MenuATests.LogInAgain(Application.persistentDataPath, true);
			MenuATests.Open(typeof(SettingContent), new StringWriter());
			Assert.True(PlayerScene.Tap("Button (Battle)", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("spriteSpeedFarstButton sprite=uiButtonFast" + Environment.NewLine), 10f), PlayerScene.Show());
		}
	}

	/// <summary>
	/// Serial code: the page shows its three tabs; a campaign's serial code typed in its dialog: an unknown code is refused by the server stand-in (the result
	/// code's reason shows, nothing is granted); the campaign's code puts its item in the present box; used once
	/// already, it is refused.
	/// </summary>
	[Fact]
	public void SerialCodeGrantsTheCampaignItemOnce()
	{
		using (var server = new GameServerProcess())
		{
			MenuATests.StartAndOpen(server, typeof(SerialIdInputContent), new StringWriter());
			// the page's three tabs
			Assert.True(EngineLoop.RunUntil(() => new[] { "SerialIdInput", "QuestOpen", "QuestReport" }.All(tab => PlayerScene.FindActive("Button (" + tab + ")") != null), 10f));
			SendSerial("99999999");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("label=\"シリアルIDが正しくありません\""), 10f), PlayerScene.Show());
			Assert.DoesNotContain(GameManager.DeliveryItems.Value, d => d.source_id != DeliveryItemSource.LoginBonus);
			CloseDialog();

			SendSerial("20260001");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("label=\"シリアルIDを受け付けました\""), 10f));
			Assert.Contains(GameManager.DeliveryItems.Value, d => d.source_id != DeliveryItemSource.LoginBonus && d.user_equippable_item != null && d.user_equippable_item.item_id == 101);
			CloseDialog();
			SendSerial("20260001");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("label=\"このシリアルIDは入力済みです\""), 10f), PlayerScene.Show());
			Assert.Single(GameManager.DeliveryItems.Value, d => d.source_id != DeliveryItemSource.LoginBonus);
		}
	}

	/// <summary>
	/// Collaborations (planted on the server: collaboration 1's quest cleared, its serial new): the serial page's quest-open
	/// tab carries the new serial's badge; the collaboration's tap shows the planted serial and the badge goes, at the next
	/// start too; the quest-report tab lists collaboration 2, whose quest has ended.
	/// </summary>
	[Fact]
	public void PlantedCollaborationSerialShowsOnceNew()
	{
		using (var server = new GameServerProcess())
		{
			string folder = MenuATests.SignUp(server);
			server.Plant(GameManager.SessionId, "{\"user_quests\":[{\"quest_id\":2,\"accept_status\":4,\"cleared_count\":1,\"order_npc_id\":0,\"requirement_count_1\":1,"
				+ "\"requirement_count_2\":0,\"requirement_count_3\":0}],\"collaboration_serials\":[{\"collaboration_id\":1,\"serial\":\"COLLABO-0001\",\"is_first\":1}]}");
			MenuATests.LogInAgain(folder, true);
			Func<string> badge = () => PlayerScene.FindActive("Button (QuestOpen)").GetComponentsInChildren<UISprite>().Single(s => s.spriteName.StartsWith("BadgeDigit")).spriteName;
			MenuATests.Open(typeof(SerialIdInputContent), new StringWriter());
			Assert.Equal("BadgeDigit1", badge());
			Assert.True(PlayerScene.Tap("Button (QuestOpen)", "OnRightMenuButtonQuestOpen"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("collaboListItemPrefab(Clone) 000") != null, 10f));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("collaboListItemPrefab(Clone) 000", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelCollaborationSerial label=\"COLLABO-0001\"") && badge() == "BadgeDigit0", 10f), PlayerScene.Show());

			MenuATests.LogInAgain(folder, true);
			MenuATests.Open(typeof(SerialIdInputContent), new StringWriter());
			Assert.Equal("BadgeDigit0", badge());
			Assert.True(PlayerScene.Tap("Button (QuestReport)", "OnRightMenuButtonQuestReport"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("collaboListItemPrefab(Clone) 001") != null, 10f), PlayerScene.Show());
		}
	}

	/// <summary>
	/// Shop: symbols: a campaign's serial code puts 10 silver, gold and agito symbols (materials 72001, 72002, 72004) in
	/// the present box; received, they pay each symbol shop's potion (5 each): the server stand-in takes them from the
	/// user's symbols.
	/// </summary>
	[Fact]
	public void ShopExchangesSilverSymbols()
	{
		using (var server = new GameServerProcess())
		{
			var log = new StringWriter();
			MenuATests.StartAndOpen(server, typeof(SerialIdInputContent), log);
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("CampaignRecordPrefab(Clone)#2") != null, 10f));
			MenuATests.Steps("CampaignRecordPrefab(Clone)#2", "OnClick");
			Assert.True(PlayerScene.Type("inputSereal", "20261100"));
			EngineLoop.Run(1f);
			MenuATests.Steps("spriteButton1", "OnTapDecide", "MenuSimpleDialog", "OnClickButton1");
			MenuATests.Open(typeof(ReceiptBoxContent), log);
			var received = GameManager.DeliveryItems.Value.Select(d => d.id).ToList();
			MenuATests.Steps("ContentManager", "OnRightMenuButtonReceiveAll");
			Assert.Equal(10, GameManager.GetSilverSymbolCount());
			// the next present (the first campaign's sword) has an id of its own, none of the received ones
			MenuATests.Open(typeof(SerialIdInputContent), log);
			SendSerial("20260001");
			Func<DeliveryItemData> sword = () => GameManager.DeliveryItems.Value.FirstOrDefault(d => d.user_equippable_item != null && d.user_equippable_item.item_id == 101);
			Assert.True(EngineLoop.RunUntil(() => sword() != null, 10f));
			Assert.DoesNotContain(sword().id, received);

			MenuATests.Open(typeof(ShopContent), log);
			int potions = 0;
			foreach ((string tab, int symbol) in new[] { ("SymbolSilver", 72001), ("SymbolGold", 72002), ("SymbolAgito", 72004) })
			{
				Assert.Equal(10, GameManager.GetItemCount(symbol));
				MenuATests.Steps("ContentManager", "OnRightMenuButtonSymbol", "ContentManager", "OnRightMenuButton" + tab);
				Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelName label=\"ポーション\""), 10f));
				MenuATests.Steps(
					"MenuRecordItem (Cache A)", "OnClick",
					"MenuDialogItemSubChooseToDo", "OnClickButtonBuySell",
					"MenuDialogItemSubInputAmount", "OnClickButton1",
					"MenuDialogItemSubConfirmBuySellS", "OnClickButtonBuySell");
				Assert.True(EngineLoop.RunUntil(() => GameManager.GetItemCount(symbol) == 5, 10f), tab + PlayerScene.Show());
				Assert.Equal(++potions, GameManager.GetItemCount(301));
			}
		}
	}

	private static void CloseDialog()
	{
		Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("MenuSimpleDialog") == null, 10f));
		EngineLoop.Run(1f);
	}

	/// <summary>The campaign tapped, the code typed in its dialog as the keyboard types it, OK tapped.</summary>
	private static void SendSerial(string code)
	{
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("CampaignRecordPrefab(Clone)") != null, 10f));
		Assert.True(PlayerScene.Tap("CampaignRecordPrefab(Clone)", "OnClick"));
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("titleLabel label=\"はじめてキャンペーン\""), 10f));
		EngineLoop.Run(1f);
		Assert.True(PlayerScene.Type("inputSereal", code));
		// (the decide button takes a touch once the dialog has seen the code)
		EngineLoop.Run(1f);
		Assert.True(PlayerScene.Tap("spriteButton1", "OnTapDecide"));
	}

	/// <summary>
	/// SNS: the SNS page shows the invitations the server counted; a Twitter post with nobody logged in to the SNS
	/// stand-in shows the log-in error and tells the server nothing.
	/// </summary>
	[Fact]
	public void SnsPostWithoutLogInShowsTheError()
	{
		using (var server = new GameServerProcess())
		{
			var log = new StringWriter();
			var console = Console.Out;
			Console.SetOut(log);
			try
			{
				MenuATests.StartAndOpen(server, typeof(SocialNetworkingContent), log);
				Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelInviteAmount label=\"招待した人数：0人\""), 10f));
				Assert.True(PlayerScene.Tap("subDiffusion", "OnClickTwitterDiffusionButton"));
				Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("label=\"Twitterにログインしてください\""), 10f));
				Assert.DoesNotContain("MessageInvitationSpread", log.ToString());
			}
			finally
			{
				Console.SetOut(console);
			}
		}
	}

	/// <summary>
	/// The home's info button opens the server's news page in the web view; its close button closes it back to the
	/// home, whose menu button then opens the other menu, whose calendar icon opens the server's calendar page.
	/// </summary>
	[Fact]
	public void InfoOpensTheWebViewAndItsCloseGoesHome()
	{
		using (var server = new GameServerProcess())
		{
			MenuATests.LogInAgain(MenuATests.SignUp(server), true);
			CloseDeviceWarning();
			Assert.True(PlayerScene.Tap("mHomeMenu", "OnInfo"));
			CloseNews();
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContent.ManagementControl, 10f));
			Assert.True(PlayerScene.Tap("mHomeMenu", "OnMenu"));
			Assert.True(EngineLoop.RunUntil(() => OtherMenuButton("IconProfile") != null, 10f), PlayerScene.Show());
			EngineLoop.Run(1f);
			OtherMenuButton("IconCalendar").SendMessage("OnClick");
			Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectsOfType<WebViewObject>().Any(w => w.Url != null && w.Url.EndsWith("web/calendar/index.php")), 10f), PlayerScene.Show());
		}
	}

	/// <summary>
	/// The other menu's return button closes it back to the home, whose status window holds its gauge; the home's info
	/// button then opens the server's news page, and nothing throws.
	/// </summary>
	[Fact]
	public void OtherMenuReturnsToTheHome()
	{
		using (var server = new GameServerProcess())
		using (var log = new MenuATests.LogCapture())
		{
			MenuATests.LogInAgain(MenuATests.SignUp(server), true);
			CloseDeviceWarning();
			Assert.True(PlayerScene.Tap("mHomeMenu", "OnMenu"));
			Assert.True(EngineLoop.RunUntil(() => OtherMenuButton("IconProfile") != null, 10f), PlayerScene.Show());
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("mReturnButton", "OnReturn"));
			Assert.True(EngineLoop.RunUntil(() => OtherMenuButton("IconProfile") == null && ContentManager.NowContent.ManagementControl, 10f), PlayerScene.Show());
			Assert.True(PlayerScene.FindActive("statusWindow/MenuStatusUserDataGauge").activeInHierarchy, PlayerScene.Show());
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.FindActive("mHomeMenu/menuButtonGroup").activeInHierarchy, PlayerScene.Show());
			Assert.True(PlayerScene.Tap("mHomeMenu", "OnInfo"));
			Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectsOfType<WebViewObject>().Any(w => w.Url != null && w.Url.EndsWith("web/news.php")), 10f), PlayerScene.Show());
			Assert.True(PlayerScene.Tap("panelButtonClose", "ClickClose"));
			EngineLoop.Run(3f);
			// the home after the info's close: its menu button and its status window's gauge are back
			Assert.True(PlayerScene.FindActive("mHomeMenu/menuButtonGroup").activeInHierarchy, PlayerScene.Show());
			Assert.True(PlayerScene.FindActive("statusWindow/MenuStatusUserDataGauge").activeInHierarchy, PlayerScene.Show());
			Assert.True(PlayerScene.Tap("mHomeMenu", "OnMenu"));
			Assert.True(EngineLoop.RunUntil(() => OtherMenuButton("IconProfile") != null, 10f), PlayerScene.Show());
			Assert.DoesNotContain("NullReferenceException", log.Text);
		}
	}
}
