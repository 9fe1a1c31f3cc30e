using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The home menu's contents open as the home menu opens them
/// (ContentManager.ReqChangeContentFromClass) and show their first screen.
/// </summary>
public class MenuBTests
{
	/// <summary>
	/// The game from its start to the title with the server stand-in, the start button tapped (the user signs up and
	/// logs in), the user's tutorial saved as finished; the game started again (the save file keeps the user) to the
	/// home (with the values the server keeps for the user, if given); the masters in; then the content opened as the
	/// home menu opens it.
	/// </summary>
	internal static void StartAndOpen(GameServerProcess server, Type content, Action beforeOpen = null, object delivery = null, string kept = null, string homeMenu = null, Action<string> received = null)
	{
		Game.Start();
		PlayerScene.SetServerHost(server.Host);
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f));
		EngineLoop.Run(2f);
		// (the game's statics outlive a player reset: the log-in of this test's new user is awaited by its session)
		string session = GameManager.SessionId;
		Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
		Assert.True(EngineLoop.RunUntil(() => GameManager.ExecuteGame && GameManager.SessionId != session, 30f));
		bool saved = false;
		GameManager.SaveTutorialState(TutorialType.Basic, (int)TutorialBasicStep.End, () => saved = true);
		Assert.True(EngineLoop.RunUntil(() => saved, 30f));
		if (kept != null)
		{
			// what the user came to own meanwhile (the server keeps it for the user)
			server.Plant(GameManager.SessionId, kept);
		}
		if (received != null)
		{
			// what the user received meanwhile through the server's routes
			received(GameManager.SessionId);
		}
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
		if (homeMenu != null)
		{
			// the home settled (the day's login bonus and the device warning closed as a user closes them), then its menu's button
			SettleHome();
			// "OnMenu/<icon>": the home menu's menu button, then the other menu's button that shows the icon
			string[] taps = homeMenu.Split('/');
			Assert.True(PlayerScene.Tap("mHomeMenu", taps[0]));
			if (taps.Length > 1)
			{
				Func<GameObject> button = () => UnityEngine.Object.FindObjectsOfType<UISprite>().Where(s => s.spriteName == taps[1] && s.transform.parent.name == "bottunBase"
					&& s.gameObject.activeInHierarchy && s.transform.parent.localScale == Vector3.one).Select(s => s.transform.parent.gameObject).FirstOrDefault();
				Assert.True(EngineLoop.RunUntil(() => button() != null, 10f));
				EngineLoop.Run(1f);
				button().SendMessage("OnClick");
			}
		}
		else
		{
			ContentManager.ReqChangeContentFromClass(content, delivery, null);
		}
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == content.Name, 20f));
	}

	/// <summary>The home opened to its end: the day's login bonus and the warning of this unknown device closed as a user closes them.</summary>
	private static void SettleHome()
	{
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("RollBook") != null, 20f));
		EngineLoop.Run(2f);
		PlayerScene.FindActive("RollBook").SendMessage("OnClickShareCloseButton");
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("NastyAlertDialog(Clone)") != null, 10f));
		CloseDeviceWarning();
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContent.ManagementControl, 10f));
		EngineLoop.Run(1f);
	}

	/// <summary>Mission select (the home menu's mission button) opens with the title bar showing the user's money and crystals.</summary>
	[Fact]
	public void MissionSelectShowsTheUsersMoney()
	{
		using (var server = new GameServerProcess())
		{
			StartAndOpen(server, typeof(MissionSelectContent), kept: "{\"gill\":12345}", homeMenu: "OnMissionSelect");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelValueMoney1 label=\"12,345\""), 10f));
			Assert.Contains("spriteIcon1 sprite=AmountIconMoney", PlayerScene.Show());
		}
	}

	/// <summary>
	/// Mission select: the home's mission button opens mission select on the stages of the user's newest open mission's area; a
	/// tap on a stage's row goes to its party select, which lists the other players the server holds as guests; going
	/// with one member is refused as the screen refuses it (two are needed); with both taken the server opens the
	/// mission's transaction with them as companions and that mission starts.
	/// </summary>
	[Fact]
	public void PartySelectTakesTwoGuestsIntoTheTappedMission()
	{
		using (var server = new GameServerProcess())
		{
			var others = new Dictionary<string, int>();
			foreach (string name in new[] { "Rolf", "Mia" })
			{
				string session = (string)Post(server, "user/sign_up", null, "{}")["session_id"];
				server.Plant(session, "{\"char_name\":\"" + name + "\",\"equipment\":{\"weapon_item_id\":1,\"clothes_item_id\":0,\"hat_item_id\":0,\"glasses_item_id\":0,\"mask_item_id\":0,\"accessory1_item_id\":0,\"accessory2_item_id\":0},"
					+ "\"user_equippable_items\":[{\"id\":1,\"item_id\":101,\"level\":1,\"exp\":0,\"limit_over\":0,\"removed_at\":null}]}");
				others[name] = (int)Post(server, "user/get_user", session, "{}")["user"]["id"];
			}
			StartAndOpen(server, typeof(MissionSelectContent), homeMenu: "OnMissionSelect");
			MissionData stage = Database<MissionDatabase, MissionData>.Get(1000);
			Func<GameObject> row = () => UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.text == stage.name && l.gameObject.activeInHierarchy).Select(l => l.transform.parent.gameObject).FirstOrDefault();
			Assert.True(EngineLoop.RunUntil(() => row() != null && ((MenuContentBase)ContentManager.NowContent).IsControl(), 10f), PlayerScene.Show());
			row().SendMessage("OnClick");
			var content = (MissionSelectContent)ContentManager.NowContent;
			Func<string, MenuRecordMemberCandidate> candidate = name => UnityEngine.Object.FindObjectsOfType<MenuRecordMemberCandidate>()
				.FirstOrDefault(r => r.infoFriend != null && r.infoFriend.user.char_name == name && r.gameObject.activeInHierarchy);
			Assert.True(EngineLoop.RunUntil(() => content.subScene == MissionSelectContent.SubScene.Friend && candidate("Rolf") != null && candidate("Mia") != null, 10f));
			Assert.Null(row());
			EngineLoop.Run(3f);
			candidate("Rolf").gameObject.SendMessage("OnClick");
			EngineLoop.Run(2f);
			MemberSelect members = content.subFriend.memberSelect;
			Assert.Equal(others["Rolf"], members.recordMember1.infoFriend.user.id);
			string go = UnityEngine.Object.FindObjectOfType<RightMenu>().name;

			// one member: refused
			Assert.True(PlayerScene.Tap(go, "OnClickGo"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			EngineLoop.Run(2f);
			Assert.Equal("MissionSelectContent", ContentManager.NowContentId);

			candidate("Mia").gameObject.SendMessage("OnClick");
			EngineLoop.Run(2f);
			Assert.Equal(others["Mia"], members.recordMember2.infoFriend.user.id);
			Assert.True(PlayerScene.Tap(go, "OnClickGo"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "SampleMissionContent" && MissionController.Instance != null && MissionController.Instance.missionStartRecieveData != null, 20f));
			// that mission, the companions as the server's mission start answered their profiles
			MissionController.MissionStartRecieveData started = MissionController.Instance.missionStartRecieveData;
			Assert.Equal(1000, started.missionId);
			Assert.Equal("Rolf", started.companyData1.userProfileData.char_name);
			Assert.Equal("Mia", started.companyData2.userProfileData.char_name);
		}
	}

	/// <summary>
	/// Mission select at 0 action points: a stage's tap opens the action point recovery dialog, not the party select; its
	/// use of the one potion gives back 10% of the 50 (the server takes the potion), still short of the stage's 10, so it
	/// offers the crystals, whose use takes one and fills the action points; then the party select opens.
	/// </summary>
	[Fact]
	public void StageTapShortOfActionPointsRecoversThem()
	{
		using (var server = new GameServerProcess())
		{
			StartAndOpen(server, typeof(MissionSelectContent), kept: "{\"action_point\":0,\"action_point_recovers_at\":4102444800,"
				+ "\"user_consumable_item_stacks\":[{\"id\":1,\"item_id\":301,\"item_count\":1,\"use_limit_at\":null}]}", homeMenu: "OnMissionSelect");
			var content = (MissionSelectContent)ContentManager.NowContent;
			Func<GameObject> row = () => UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.text == "スライム討伐" && l.gameObject.activeInHierarchy).Select(l => l.transform.parent.gameObject).FirstOrDefault();
			Assert.True(EngineLoop.RunUntil(() => row() != null && content.IsControl(), 10f), PlayerScene.Show());
			row().SendMessage("OnClick");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("MenuSimpleDialog") != null, 10f), PlayerScene.Show());
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<ActRecoveryDialogAdditionalContent>());
			// its texts from texts.csv (the potion's recovery of 10%), no raw key
			Assert.Contains("label=\"行動力を10%回復しますか？\"", PlayerScene.Show());
			EngineLoop.Run(2f);
			foreach (var (potions, crystals, actionPoint) in new[] { (0, 50, 5), (0, 49, 50) })
			{
				// its use, then the OK of the recovered dialog
				Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
				Assert.True(EngineLoop.RunUntil(() => GameManager.UserData.ReferenceValue.ActionPoint == actionPoint, 10f), PlayerScene.Show());
				Assert.Equal(potions, GameManager.GetItemCount(301));
				Assert.Equal(crystals, GameManager.UserData.ReferenceValue.TotalCrystal);
				EngineLoop.Run(3f);
				Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
				EngineLoop.Run(3f);
			}
			Assert.True(EngineLoop.RunUntil(() => content.subScene == MissionSelectContent.SubScene.Friend, 10f), PlayerScene.Show());
			Assert.Null(UnityEngine.Object.FindObjectOfType<ActRecoveryDialogAdditionalContent>());
		}
	}

	/// <summary>
	/// The action point recovery by crystals when the server holds none of the crystals the client counts: the server
	/// refuses (SHORTAGE_CRYSTAL), the error dialog shows its code, the action points stay 0, and the refusal's reason
	/// (every refused message asks it) is a row of texts.csv: no TEXT_CHANGE is logged.
	/// </summary>
	[Fact]
	public void CrystalRecoveryRefusedWithNoCrystalsLeft()
	{
		using (var server = new GameServerProcess())
		using (var log = new MenuATests.LogCapture())
		{
			StartAndOpen(server, typeof(MissionSelectContent), kept: "{\"action_point\":0,\"action_point_recovers_at\":4102444800}", homeMenu: "OnMissionSelect");
			var content = (MissionSelectContent)ContentManager.NowContent;
			Func<GameObject> row = () => UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.text == "スライム討伐" && l.gameObject.activeInHierarchy).Select(l => l.transform.parent.gameObject).FirstOrDefault();
			Assert.True(EngineLoop.RunUntil(() => row() != null && content.IsControl(), 10f), PlayerScene.Show());
			row().SendMessage("OnClick");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("label=\"行動力を全回復しますか？\""), 10f), PlayerScene.Show());
			EngineLoop.Run(2f);
			server.Plant(GameManager.SessionId, "{\"free_crystal\":0,\"paid_crystal\":0}");
			log.Writer.GetStringBuilder().Clear();
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("コード：105"), 10f), PlayerScene.Show());
			Assert.Equal(0, GameManager.UserData.ReferenceValue.ActionPoint);
			Assert.DoesNotContain("TEXT_CHANGE", log.Text);
		}
	}

	/// <summary>
	/// Quests: the open space (the home's map button, the map's open space icon) and its side menu's quest list
	/// open the quest board (QuestJournalContent), whose quest list (QuestListAdditionalContent) shows the board's quest;
	/// its record opens its detail, whose back button returns to the list; its detail's accept button: the server keeps
	/// the quest accepted, the list drops it and the title counts it.
	/// </summary>
	[Fact]
	public void QuestBoardAcceptsAQuest()
	{
		using (var server = new GameServerProcess())
		{
			OpenQuestBoard(server);
			// the board's quest listed; its record opens its detail, whose back returns to the list
			Func<GameObject> record = () => PlayerScene.FindActive("questListItemPrefab(Clone) 000");
			Func<GameObject> detail = () => PlayerScene.FindActive("tweenDetailDialog/detailDialogPrefab");
			Assert.True(EngineLoop.RunUntil(() => record() != null && PlayerScene.Show().Contains("labelTitle label=\"スライム退治\""), 10f));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("questListItemPrefab(Clone) 000", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => detail() != null, 10f));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("tweenDetailDialog/detailDialogPrefab/buttonSetterCancelButton", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => detail() == null, 10f));
			EngineLoop.Run(2f);
			// its detail's accept button: the server keeps it accepted, the list drops it, the title counts it
			Assert.True(PlayerScene.Tap("questListItemPrefab(Clone) 000", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => detail() != null, 10f));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("tweenDetailDialog/detailDialogPrefab/buttonSetterReportButton", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => record() == null, 10f));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelValueAmount1 label=\"1/10\""), 10f));
			JsonObject quest = (JsonObject)Post(server, "user/get_user_full", GameManager.SessionId, "{}")["user_quests"][0];
			Assert.Equal(1, (int)quest["quest_id"]);
			Assert.Equal((int)QuestAcceptStatus.Accepted, (int)quest["accept_status"]);
		}
	}

	/// <summary>
	/// Quests: スライム退治 cleared (its three slimes felled, as スライム討伐 leaves it) awaits its report: the quest board
	/// lists it first, and its report button reports it: the server gives its reward, a potion, which the user owns (his
	/// next start's user data holds it), and keeps the quest cleared in his history; then the board lists none to accept.
	/// </summary>
	[Fact]
	public void QuestBoardReportsAClearedQuest()
	{
		using (var server = new GameServerProcess())
		{
			OpenQuestBoard(server, "{\"user_quests\":[{\"quest_id\":1,\"accept_status\":2,\"cleared_count\":0,\"order_npc_id\":0,\"requirement_count_1\":3,\"requirement_count_2\":0,\"requirement_count_3\":0}]}");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("prefabQuestListItem(Clone) 000") != null && PlayerScene.Show().Contains("labelRewardItemName label=\"ポーション×1\""), 10f));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("prefabQuestListItem(Clone) 000", "OnClickButton"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelRecordNone label=\"受けられるクエストがありません\""), 20f), PlayerScene.Show());
			Assert.Equal(1, GameManager.ConsumableItems.ReferenceValue.Single(i => i.item_id == 301).Count);
			JsonObject full = Post(server, "user/get_user_full", GameManager.SessionId, "{}");
			JsonNode potion = full["user_consumable_item_stacks"].AsArray().Single();
			Assert.Equal(301, (int)potion["item_id"]);
			Assert.Equal(1, (int)potion["item_count"]);
			Assert.Equal(1, (int)full["user_quest_histories"].AsArray().Single()["quest_id"]);
			Assert.Equal(1, (int)full["user_quests"][0]["cleared_count"]);
		}
	}

	/// <summary>The quest board as a user opens it: the home's map button, the map's open space icon, its side menu's quest list.</summary>
	private static void OpenQuestBoard(GameServerProcess server, string kept = null)
	{
		StartAndOpen(server, typeof(HomeContent), () => SeenTutorials(TutorialType.Evlatro), kept: kept, homeMenu: "OnMap");
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("objectOpenspace") != null, 10f));
		EngineLoop.Run(1f);
		Assert.True(PlayerScene.Tap("objectOpenspace", "OnClick"));
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContent is OpenSpaceContent open && open.isFullInitialised, 20f), ContentManager.NowContentId);
		EngineLoop.Run(3f);
		Assert.True(PlayerScene.Tap("Button (EvlatroQuestList)", "OnRightMenuButtonEvlatroQuestList"));
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "QuestJournalContent", 20f), ContentManager.NowContentId);
	}

	/// <summary>
	/// The deck editor (the home menu's ability button) opens in its edit mode; the right menu's deck select leaves it, the deck's name is changed
	/// in its name dialog; the server keeps the deck with its new name and the deck's record shows it; the edit mode
	/// again is titled with it, a tap on a chain opens the chain with its ability, its edit end closes it.
	/// </summary>
	[Fact]
	public void DeckMakeRenameIsSaved()
	{
		using (var server = new GameServerProcess())
		{
			// a user past the deck editor's tutorial, with an ability (the server keeps it) in the first chain of the deck
			StartAndOpen(server, typeof(DeckMakeContent), () =>
			{
				bool done = false;
				GameManager.SaveTutorialState(TutorialType.StyleEdit_StyleEditContent, -1, () => done = true);
				Assert.True(EngineLoop.RunUntil(() => done, 10f));
				server.Plant(GameManager.SessionId, "{\"decks\":[{\"deck_id\":1,\"name\":\"Style 1\",\"strength\":0,\"slots\":[{\"kind\":0,\"user_ability_ids\":[]},{\"kind\":0,\"user_ability_ids\":[960]},{\"kind\":0,\"user_ability_ids\":[]},{\"kind\":0,\"user_ability_ids\":[]},{\"kind\":0,\"user_ability_ids\":[]}]}]}");
			}, kept: "{\"user_abilities\":[{\"id\":960,\"item_id\":51001,\"removed_at\":null,\"level\":1,\"exp\":0,\"limit_over\":0}]}", homeMenu: "OnAbility");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("subEdit") != null, 10f));
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("Button (DeckSelect)", "OnRightMenuButtonDeckSelect"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("DeckMakeRecordStyle 01") != null, 10f));
			Assert.Null(PlayerScene.FindActive("subEdit"));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("DeckMakeRecordStyle 01", "OnClickDeckNameChangeButton"));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Type("textBox", "Knights"));
			Assert.True(PlayerScene.Tap("subSelect", "OnClickDeckNameChangeOkButton"));
			EngineLoop.Run(2f);
			JsonObject deck = (JsonObject)Post(server, "deck/get_user_decks", GameManager.SessionId, "{}")["decks"][0];
			Assert.Equal("Knights", (string)deck["name"]);
			Assert.Equal(960, (int)deck["slots"][1]["user_ability_ids"][0]);
			Assert.Contains("labelDeckName label=\"Knights\"", PlayerScene.Show());
			// the edit mode again (the right menu's deck), titled with the new name; a tap on its first chain opens it
			Assert.True(PlayerScene.Tap("Button (Deck)", "OnRightMenuButtonDeck"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("subEdit") != null, 10f));
			EngineLoop.Run(2f);
			Assert.Contains("labelTitle label=\"Knights\"", PlayerScene.Show());
			Assert.NotNull(PlayerScene.FindActive("tweenPleaseSelect"));
			Assert.True(PlayerScene.Tap("chainOutside0", "OnClick"));
			EngineLoop.Run(2f);
			Assert.Null(PlayerScene.FindActive("tweenPleaseSelect"));
			Assert.NotNull(PlayerScene.FindActive("chainInside").GetComponentInChildren<DeckMakeAbilityIcon>());
			Assert.True(PlayerScene.Tap("objEditEndButton", "OnClickSlotEditEnd"));
			EngineLoop.Run(2f);
			Assert.NotNull(PlayerScene.FindActive("tweenPleaseSelect"));
		}
	}

	/// <summary>
	/// Deck: in the deck editor's edit mode (opened by the home menu's ability button) the open chain takes an unused
	/// ability dragged onto its second place (the pointer down on the ability, held, up on the place); leaving the edit
	/// mode saves the deck, and the server keeps the chain with both abilities, which the next log-in reads; one costing
	/// more than the user's limit is refused with the editor's dialog; the last chain, the auto abilities', takes the poison attack.
	/// </summary>
	[Fact]
	public void DeckEditTakesADraggedAbility()
	{
		using (var server = new GameServerProcess())
		{
			StartAndOpen(server, typeof(DeckMakeContent), () =>
			{
				bool done = false;
				GameManager.SaveTutorialState(TutorialType.StyleEdit_StyleEditContent, -1, () => done = true);
				Assert.True(EngineLoop.RunUntil(() => done, 10f));
				server.Plant(GameManager.SessionId, "{\"decks\":[{\"deck_id\":1,\"name\":\"Style 1\",\"strength\":0,\"slots\":[{\"kind\":0,\"user_ability_ids\":[]},{\"kind\":0,\"user_ability_ids\":[960]},{\"kind\":0,\"user_ability_ids\":[]},{\"kind\":0,\"user_ability_ids\":[]},{\"kind\":0,\"user_ability_ids\":[]}]}]}");
			}, kept: "{\"user_abilities\":[{\"id\":960,\"item_id\":51001,\"removed_at\":null,\"level\":1,\"exp\":0,\"limit_over\":0},"
				+ "{\"id\":961,\"item_id\":51101,\"removed_at\":null,\"level\":1,\"exp\":0,\"limit_over\":0},"
				+ "{\"id\":962,\"item_id\":1088,\"removed_at\":null,\"level\":1,\"exp\":0,\"limit_over\":0},"
				+ "{\"id\":963,\"item_id\":56601,\"removed_at\":null,\"level\":1,\"exp\":0,\"limit_over\":0}]}", homeMenu: "OnAbility");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("subEdit") != null, 10f));
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("chainOutside0", "OnClick"));
			EngineLoop.Run(2f);
			DeckMakeAbilityIcon unused = UnityEngine.Object.FindObjectsOfType<DeckMakeAbilityIcon>().Distinct().Single(i => i.OwnId == 961 && i.gameObject.activeInHierarchy);
			Assert.True(PlayerScene.Pointer(true, "draggablePanel/" + unused.name));
			EngineLoop.Run(0.5f);
			Assert.True(PlayerScene.Pointer(false, "spriteEmptys1"));
			EngineLoop.Run(2f);
			Assert.Equal("iconParent", unused.transform.parent.name);
			// the title bar counts the chain's costs (Ultima 5, Fire 2) against the user's limit
			Assert.Contains("labelValueAmount1 label=\"[FFFFFF]7/10\"", PlayerScene.Show());
			// an ability costing more than the user's cost limit: refused as the edit mode refuses it (its dialog), back in the list
			DeckMakeAbilityIcon heavy = UnityEngine.Object.FindObjectsOfType<DeckMakeAbilityIcon>().Distinct().Single(i => i.OwnId == 962 && i.gameObject.activeInHierarchy);
			Assert.True(PlayerScene.Pointer(true, "draggablePanel/" + heavy.name));
			EngineLoop.Run(0.5f);
			Assert.True(PlayerScene.Pointer(false, "spriteEmptys2"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("label=\"コストが上限を超えるためセットできません\""), 5f));
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			EngineLoop.Run(2f);
			Assert.Equal("draggablePanel", heavy.transform.parent.name);
			Assert.True(PlayerScene.Tap("objEditEndButton", "OnClickSlotEditEnd"));
			EngineLoop.Run(2f);
			// the last chain, the auto abilities', lists the poison attack, which its first place takes
			Assert.True(PlayerScene.Tap("chainOutside4", "OnClick"));
			EngineLoop.Run(2f);
			DeckMakeAbilityIcon auto = UnityEngine.Object.FindObjectsOfType<DeckMakeAbilityIcon>().Distinct().Single(i => i.OwnId == 963 && i.gameObject.activeInHierarchy);
			Assert.True(PlayerScene.Pointer(true, "draggablePanel/" + auto.name));
			EngineLoop.Run(0.5f);
			Assert.True(PlayerScene.Pointer(false, "spriteEmptys0"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("objEditEndButton", "OnClickSlotEditEnd"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("Button (DeckSelect)", "OnRightMenuButtonDeckSelect"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("DeckMakeRecordStyle 01") != null, 10f));
			JsonObject deck = (JsonObject)Post(server, "deck/get_user_decks", GameManager.SessionId, "{}")["decks"][0];
			Assert.Equal("960,961", string.Join(",", deck["slots"][1]["user_ability_ids"].AsArray().Select(id => (int)id)));
			Assert.Equal(963, (int)deck["slots"][0]["user_ability_ids"][0]);

			// the player again: the log-in's user data (get_user_full) hold the saved deck and the home opens
			EngineLoop.Reset();
			PlayerScene.Load();
			Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "HomeContent", 30f), ContentManager.NowContentId);
			Assert.Equal("960,961", string.Join(",", GameManager.Decks.ReferenceValue[0].slots[1].user_ability_ids));
		}
	}

	/// <summary>
	/// Deck: a user new to the deck editor (opened by the home menu's ability button) walks its tutorial, each navigation
	/// closed by a tap: the tutorial's five abilities (51101…52001) in its chains, its own drag puts Slash (52001) into
	/// the first chain's second place, and at its end the server keeps the tutorial done.
	/// </summary>
	[Fact]
	public void DeckTutorialRunsToItsEnd()
	{
		using (var server = new GameServerProcess())
		{
			StartAndOpen(server, typeof(DeckMakeContent), homeMenu: "OnAbility");
			foreach (string text in new[] { "ここではスタイルを編集します。", "スタイルはアビリティをつないだチェインでできています。", "チェインにアビリティをセットしてみましょう。",
				"チェインを押してください。", "アビリティは左から順に発動します。", "アビリティをドラッグしてセットします。", "アビリティがセットされました。",
				"セットできるアビリティはコストの上限までです。", "外すときはリストへドラッグします。", "編集が終わったら終了を押してください。",
				"スタイルの一覧で保存されます。", "スタイルを整えてミッションに出かけましょう。" })
			{
				Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("label=\"" + text + "\""), 20f), text);
				if (text == "アビリティがセットされました。")
				{
					// the first chain open: Fire, then the dragged Slash
					Assert.Equal("51101,52001", string.Join(",", PlayerScene.FindActive("iconParent").GetComponentsInChildren<DeckMakeAbilityIcon>().Select(i => i.ItemId)));
				}
				EngineLoop.Run(1f);
				Assert.True(PlayerScene.Tap("clickCollider", "OnClick"));
			}
			Assert.True(EngineLoop.RunUntil(() => GameManager.GetTutorialState(TutorialType.StyleEdit_StyleEditContent) == -1, 10f));
			// twelve navigations: none follows the last
			Assert.Null(PlayerScene.FindActive("mNavigationMenu"));
			Assert.Equal(-1, (int)Post(server, "user/get_tutorial_states", GameManager.SessionId, "{}")["tutorial_states"][((int)TutorialType.StyleEdit_StyleEditContent).ToString()]);
		}
	}

	/// <summary>
	/// Tutorial: a user who left the tutorial at the tutorial mission's result (step 7000, kept by the server) starts the game
	/// again: the title's log-in goes to mission select (GameManager.GotoTutorial), whose back button opens the home; its
	/// present box (step 9000), then its map open the classroom (step 10000), which ends the tutorial: the server keeps
	/// -1, and the next start opens the home.
	/// </summary>
	[Fact]
	public void TutorialEndsInTheClassroomAfterThePresentBox()
	{
		using (var server = new GameServerProcess())
		{
			Game.Start();
			PlayerScene.SetServerHost(server.Host);
			Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
			FieldTests.MakeCharacter("Rena", "Type_01");
			Assert.True(EngineLoop.RunUntil(() => GameManager.IsSession && GameManager.GetTutorialState(TutorialType.Basic) == (int)TutorialBasicStep.OpeningBattle, 60f));
			EngineLoop.Run(3f);
			bool saved = false;
			GameManager.SaveTutorialState(TutorialType.Basic, (int)TutorialBasicStep.Mission_ToHome, () => saved = true);
			Assert.True(EngineLoop.RunUntil(() => saved, 30f));
			string folder = Application.persistentDataPath;
			EngineLoop.Reset();
			PlayerScene.Load();
			Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f));
			EngineLoop.Run(3f);
			// the title's device warning closed, then its news (the user made his character), then its start button
			Assert.True(PlayerScene.Tap("buttonOk", "OnClick"));
			MenuAHomeTests.CloseNews();
			Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "MissionSelectContent" && ((MenuContentBase)ContentManager.NowContent).IsControl(), 60f), ContentManager.NowContentId);
			Assert.True(PlayerScene.Tap("RightMenu", "OnClickBack"));
			Home();
			Assert.True(PlayerScene.Tap("mHomeMenu", "OnGift"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "ReceiptBoxContent" && ((MenuContentBase)ContentManager.NowContent).IsControl(), 20f));
			Assert.Equal((int)TutorialBasicStep.Home_ToClassroom, GameManager.GetTutorialState(TutorialType.Basic));
			Assert.True(PlayerScene.Tap("RightMenu", "OnClickBack"));
			Home();
			Assert.True(PlayerScene.Tap("mHomeMenu", "OnMap"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "ClassroomContent" && PlayerScene.FindActive("mTutorialImage02/TutorialImage/Texture (Enemy)") != null, 30f), ContentManager.NowContentId);
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("mPanelTutorial01", "ClickOK"));
			Assert.True(PlayerScene.Tap("mPanelTutorial02", "ClickOK"));
			Assert.True(EngineLoop.RunUntil(() => !GameManager.InTutorial, 20f));
			Assert.Equal(-1, (int)Post(server, "user/get_tutorial_states", GameManager.SessionId, "{}")["tutorial_states"][((int)TutorialType.Basic).ToString()]);
			MenuATests.LogInAgain(folder);
		}
	}

	/// <summary>The home opened, its menu in and the day's login bonus closed.</summary>
	private static void Home()
	{
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "HomeContent", 20f), ContentManager.NowContentId);
		var opened = typeof(HomeContent).GetField("_isOpend", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContent is HomeContent home && (bool)opened.GetValue(home), 20f));
		if (EngineLoop.RunUntil(() => PlayerScene.FindActive("RollBook") != null, 3f))
		{
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("RollBook", "OnClickShareCloseButton"));
		}
		EngineLoop.Run(3f);
	}

	/// <summary>
	/// The all-results screen opens, by the content change the home makes (HomeContent.cs:615) when the day's bonus
	/// brings class awards with a cour's results; the server stand-in hands none (no phase has ended), so opened directly.
	/// </summary>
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
	/// The class point ranking lists the players by class point as the server ranks them: another player
	/// with 500 points first (the gold panel), the user (no points yet) second, with the user's level; its condition page
	/// the twelve classes.
	/// </summary>
	[Fact]
	public void RankingListsPlayersByClassPoint()
	{
		using (var server = new GameServerProcess())
		{
			// another player who has 500 class points
			string other = (string)Post(server, "user/sign_up", null, "{}")["session_id"];
			server.Plant(other, "{\"class_point\":500}");

			StartAndOpen(server, typeof(RankingContent), homeMenu: "OnRanking");
			Func<RankingList[]> records = () => ((Component)ContentManager.NowContent).GetComponentsInChildren<RankingList>().Where(r => r.name == "rankingList(Clone)").ToArray();
			Assert.True(EngineLoop.RunUntil(() => records().Length == 2, 10f));
			string first = Describe(records()[0]);
			string second = Describe(records()[1]);
			Assert.Contains("spriteBg=uiPanelBase1", first);
			Assert.Contains("uiCp5", first);
			Assert.Contains("spriteBg=uiPanelBase2", second);
			Assert.Contains("spriteLevel0=uiLv1", second);
			// the condition page lists the twelve classes' conditions; its back button leaves for the home
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("Button (RankCondition)", "OnRightMenuButtonRankCondition"));
			Assert.True(EngineLoop.RunUntil(() => ((Component)ContentManager.NowContent).GetComponentsInChildren<ConditionList>(true).Count(c => c.name == "conditionList(Clone)") == 12, 10f));
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("RightMenu", "OnClickBack"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "HomeContent", 10f));
		}
	}

	/// <summary>
	/// The decision notice shows the open decision's two choices (the decision master and its options), after
	/// the server answers the decision's status.
	/// </summary>
	[Fact]
	public void DecisionNoticeShowsTheChoices()
	{
		using (var server = new GameServerProcess())
		{
			StartAndOpen(server, typeof(DecisionContent));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("subNotice"), 10f));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelChoice label=\"[A0A0A0]東へ\""), 10f));
			Assert.Contains("labelChoice label=\"[A0A0A0]西へ\"", PlayerScene.Show());
		}
	}

	/// <summary>
	/// Item synthesis: the user who received the broadsword recipe and 3 iron ores (a campaign's serial code; and has 1,000 gill) crafts a broadsword: the recipe
	/// is listed with its materials, the user picks it and confirms; the server takes 2 ores and 100 gill and puts
	/// a broadsword in the bag, and the game holds what the server answered.
	/// </summary>
	[Fact]
	public void ItemSynthCraftsFromARecipe()
	{
		using (var server = new GameServerProcess())
		{
			// the synthesis campaign's serial code: its recipes and three iron ores, received from the present box
			StartAndOpen(server, typeof(ItemSynthContent), homeMenu: "OnComposition", received: session =>
			{
				JsonArray delivered = Post(server, "campaign/activate_serial", session, "{\"serial_id\":\"20261200\",\"campaign_id\":1200}")["user_delivery_items"].AsArray();
				Post(server, "delivery/receive_user_delivery_items", session, "{\"ids\":[" + string.Join(",", delivered.Select(d => (int)d["id"])) + "]}");
			});
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("Button (SynthGenerate)", "OnRightMenuButtonSynthGenerate"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelRecipeName label=\"ブロードソードの作り方\""), 10f));
			Assert.Contains("labelsMaterial10 label=\"鉄鉱石\"", PlayerScene.Show());
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("draggablePanel/recordRecipeSource", "OnClick"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("subGenerate", "OnClickButtonSynth"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			Assert.True(EngineLoop.RunUntil(() => GameManager.EquippableItems.ReferenceValue.Any(i => i.item_id == 101), 10f));
			// made at its first level
			Assert.Equal(1, GameManager.EquippableItems.ReferenceValue.Single(i => i.item_id == 101).level);
			Assert.Equal(1, GameManager.MaterialItems.ReferenceValue.Single(m => m.item_id == 70001).Count);
			Assert.Equal(900, GameManager.UserData.ReferenceValue.gill);
			// the synthesis demo plays, then the result shows the broadsword
			var synth = (ItemSynthContent)ContentManager.NowContent;
			Assert.True(EngineLoop.RunUntil(() => synth.subScene == ItemSynthContent.SubScene.Result, 20f));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelName label=\"ブロードソード\""), 10f));
		}
	}

	/// <summary>
	/// Item synthesis and item box refusals as the screens' code refuses them: with more equipment than the item box holds (box 1, two
	/// swords), the craft is refused with synthesis' box-over dialog and nothing reaches the server (recipe, ores and
	/// gill kept); in the item box the box ticket at the box's limit is refused likewise (ItemBoxUsesAndSells).
	/// </summary>
	[Fact]
	public void CraftWithAnOverfullItemBoxIsRefused()
	{
		using (var server = new GameServerProcess())
		{
			StartAndOpen(server, typeof(ItemSynthContent), kept: "{\"gill\":1000,\"item_box_num\":1,"
				+ "\"user_equippable_items\":[{\"id\":5,\"item_id\":910,\"level\":1,\"exp\":0,\"limit_over\":0,\"removed_at\":null},{\"id\":6,\"item_id\":910,\"level\":1,\"exp\":0,\"limit_over\":0,\"removed_at\":null}],"
				+ "\"user_item_synth_recipes\":[{\"id\":1,\"item_id\":80001,\"failed_count\":0,\"removed_at\":null}],"
				+ "\"user_material_item_stacks\":[{\"id\":2,\"item_id\":70001,\"item_count\":3}]}", homeMenu: "OnComposition");
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("Button (SynthGenerate)", "OnRightMenuButtonSynthGenerate"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelRecipeName label=\"ブロードソードの作り方\""), 10f));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("draggablePanel/recordRecipeSource", "OnClick"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("subGenerate", "OnClickButtonSynth"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("label=\"アイテムボックスがいっぱいのため合成できません\""), 10f));
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			EngineLoop.Run(3f);
			JsonObject user = Post(server, "user/get_user_full", GameManager.SessionId, "{}");
			Assert.Equal(3, (int)user["user_material_item_stacks"][0]["item_count"]);
			Assert.Single(user["user_item_synth_recipes"].AsArray());
			Assert.Equal(1000, (int)Post(server, "user/get_user", GameManager.SessionId, "{}")["user"]["gill"]);
			Assert.Equal(ItemSynthContent.SubScene.Generate, ((ItemSynthContent)ContentManager.NowContent).subScene);
		}
	}

	/// <summary>
	/// Item synthesis's rate-up: a recipe that never succeeds by itself (0%); the recipe's rate-up button opens the rate-up dialog, the
	/// rate-up item picked there and synthesis chosen, the confirmation with the item answered: the server takes the item,
	/// adds its 100% and the long sword is made.
	/// </summary>
	[Fact]
	public void ItemSynthRateUpItemMakesTheCraftSucceed()
	{
		using (var server = new GameServerProcess())
		{
			StartAndOpen(server, typeof(ItemSynthContent), kept: "{\"gill\":1000,"
				+ "\"user_item_synth_recipes\":[{\"id\":1,\"item_id\":912,\"failed_count\":0,\"removed_at\":null}],"
				+ "\"user_material_item_stacks\":[{\"id\":2,\"item_id\":70001,\"item_count\":1}],"
				+ "\"user_consumable_item_stacks\":[{\"id\":3,\"item_id\":913,\"item_count\":1,\"use_limit_at\":null}]}", homeMenu: "OnComposition");
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("Button (SynthGenerate)", "OnRightMenuButtonSynthGenerate"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelRecipeName label=\"ロングソードの作り方\""), 10f));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("draggablePanel/recordRecipeSource", "OnClick"));
			EngineLoop.Run(2f);
			var synth = (ItemSynthContent)ContentManager.NowContent;
			Assert.True(PlayerScene.Tap("subGenerate", "OnClickButtonRateUp"));
			EngineLoop.Run(2f);
			ItemSynthContentRecordRateUpItem rateUp = UnityEngine.Object.FindObjectsOfType<ItemSynthContentRecordRateUpItem>().First(r => r.Data != null);
			Assert.Equal("合成の秘薬", rateUp.Data.name);
			Assert.True(PlayerScene.Tap("draggablePanel/" + rateUp.name, "OnClick"));
			EngineLoop.Run(1f);
			Assert.Equal(100f, synth.dialogRateupSelect.SuccessRateCorrect);
			Assert.True(PlayerScene.Tap("dialogRateupSelect", "OnClickButtonSynth"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelRateUpItemName label=\"合成の秘薬\""), 10f));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("dialogUseRateUpItemConfirm", "OnClickButtonSynth"));
			Assert.True(EngineLoop.RunUntil(() => GameManager.EquippableItems.ReferenceValue.Any(i => i.item_id == 910), 10f));
			Assert.Equal(0, GameManager.GetItemCount(913));
			Assert.True(EngineLoop.RunUntil(() => synth.subScene == ItemSynthContent.SubScene.Result, 20f));
		}
	}

	/// <summary>
	/// A failed synthesis's materials: the long sword's recipe alone never succeeds (0%); its failure dialog offers them back (its two lines as texts.csv words them), its use button sends
	/// the failure's log, the server gives the iron ore back and takes a crystal, and the dialog closes to the recipe list;
	/// the same log is not recovered twice.
	/// </summary>
	[Fact]
	public void FailedSynthesisRecoversItsMaterialsForACrystal()
	{
		using (var server = new GameServerProcess())
		{
			StartAndOpen(server, typeof(ItemSynthContent), kept: "{\"gill\":1000,"
				+ "\"user_item_synth_recipes\":[{\"id\":1,\"item_id\":912,\"failed_count\":0,\"removed_at\":null}],"
				+ "\"user_material_item_stacks\":[{\"id\":2,\"item_id\":70001,\"item_count\":1}]}", homeMenu: "OnComposition");
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("Button (SynthGenerate)", "OnRightMenuButtonSynthGenerate"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelRecipeName label=\"ロングソードの作り方\""), 10f));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("draggablePanel/recordRecipeSource", "OnClick"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("subGenerate", "OnClickButtonSynth"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			var synth = (ItemSynthContent)ContentManager.NowContent;
			Assert.True(EngineLoop.RunUntil(() => synth.subScene == ItemSynthContent.SubScene.Result, 20f));
			EngineLoop.Run(2f);
			Assert.Contains("labelRecoveryUse label=\"失った素材を取り戻しますか？\"", PlayerScene.Show());
			Assert.Contains("labelCaution label=\"[FF4545]取り戻さないと素材はなくなります\"", PlayerScene.Show());
			Assert.Equal(0, GameManager.GetItemCount(70001));
			int crystals = GameManager.UserData.ReferenceValue.TotalCrystal;
			Assert.True(PlayerScene.Tap("buttonUse", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => GameManager.GetItemCount(70001) == 1, 10f));
			Assert.Equal(crystals - 1, GameManager.UserData.ReferenceValue.TotalCrystal);
			Assert.True(EngineLoop.RunUntil(() => synth.subScene == ItemSynthContent.SubScene.Generate, 10f));
			JsonObject again = Post(server, "synthesis/recover_material_items", GameManager.SessionId, "{\"synthesis_log_id\":" + synth.subGenerate.messageRecieve.synthesis_log_id + ",\"method_id\":1}");
			Assert.Equal((int)MessageResultCode.INVALID_SYNTHESIS_LOG_STATUS, (int)again["result_code"]);
		}
	}

	/// <summary>
	/// Item synthesis: the user reinforces his school uniform (item 201) with one of two long swords: the base picked from the
	/// reinforce list, the material from the material list, the confirmation answered; the server takes the material and
	/// the fee (reinforcement cost 50 per material) and adds the sword's exp, the synthesis demo plays, the result dialog
	/// shows and, closed, the title bar shows the gill left and the reinforce list is made again without the sword.
	/// </summary>
	[Fact]
	public void ItemSynthReinforcesWithAMaterial()
	{
		using (var server = new GameServerProcess())
		{
			StartAndOpen(server, typeof(ItemSynthContent), () => SeenTutorials(TutorialType.Synth_ReinforceExp_MaterialSelect1, TutorialType.Synth_ReinforceExp_MaterialSelect2, TutorialType.Synth_ReinforceExp_Confirm),
				kept: "{\"gill\":1000,\"user_equippable_items\":["
				+ "{\"id\":1,\"item_id\":201,\"level\":1,\"exp\":0,\"limit_over\":0,\"removed_at\":null},"
				+ "{\"id\":2,\"item_id\":910,\"level\":1,\"exp\":0,\"limit_over\":0,\"removed_at\":null},"
				+ "{\"id\":3,\"item_id\":910,\"level\":1,\"exp\":0,\"limit_over\":0,\"removed_at\":null}]}", homeMenu: "OnComposition");
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("Button (SynthReinforce)", "OnRightMenuButtonSynthReinforce"));
			Func<ItemSynthContentRecordReinforceItem.RecordType, ItemSynthContentRecordReinforceItem> record = type => UnityEngine.Object.FindObjectsOfType<ItemSynthContentRecordReinforceItem>()
				.FirstOrDefault(r => r.recordType == type && r.ownedData != null && r.gameObject.activeInHierarchy);
			Assert.True(EngineLoop.RunUntil(() => record(ItemSynthContentRecordReinforceItem.RecordType.Base) != null, 10f));
			EngineLoop.Run(2f);
			UnityEngine.Object.FindObjectsOfType<ItemSynthContentRecordReinforceItem>().First(r => r.recordType == ItemSynthContentRecordReinforceItem.RecordType.Base && r.ownedData != null
				&& r.ownedData.item_id == 201 && r.gameObject.activeInHierarchy).gameObject.SendMessage("OnClick");
			Assert.True(EngineLoop.RunUntil(() => record(ItemSynthContentRecordReinforceItem.RecordType.Material) != null, 10f));
			EngineLoop.Run(2f);
			record(ItemSynthContentRecordReinforceItem.RecordType.Material).gameObject.SendMessage("OnClick");
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("subReinforce", "OnClickButtonReinforce"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("dialogConfirm", "OnClickButtonReinforce"));
			Assert.True(EngineLoop.RunUntil(() => GameManager.UserData.ReferenceValue.gill == 950, 10f));
			Assert.Equal(2, GameManager.EquippableItems.ReferenceValue.Count);
			var result = UnityEngine.Object.FindObjectOfType<ItemSynthContentSubReinforce>();
			Assert.True(EngineLoop.RunUntil(() => result.messageRecieve != null, 10f));
			Assert.Equal(ReinforceSuccessType.Rank1, result.messageRecieve.succeeded_level);
			// the sword's reinforce_exp (10) lifts the uniform to level 2
			Assert.Equal(10, result.messageRecieve.exps[0]);
			Assert.Equal(2, GameManager.EquippableItems.ReferenceValue.Single(i => i.id == 1).level);
			Func<string> bases = () => string.Join(",", UnityEngine.Object.FindObjectsOfType<ItemSynthContentRecordReinforceItem>()
				.Where(r => r.recordType == ItemSynthContentRecordReinforceItem.RecordType.Base && r.ownedData != null && r.gameObject.activeInHierarchy).Select(r => r.ownedData.id).Distinct().OrderBy(id => id));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Tap("subReinforce/dialogResult", "OnClickButtonOk") && bases() == "1,3", 30f));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelValueMoney1 label=\"950\""), 10f));
			Assert.Equal(ItemSynthContent.SubScene.Reinforce, ((ItemSynthContent)ContentManager.NowContent).subScene);
		}
	}

	/// <summary>The item box (the home menu's item box button, then its items) lists the user's potions; one used (the 10% its dialog shows), one sold, the last used up; the box extended with a ticket; after the refusal's notice its recipe page names a recipe's category and its back button leaves it.</summary>
	[Fact]
	public void ItemBoxUsesAndSells()
	{
		using (var server = new GameServerProcess())
		{
			StartAndOpen(server, typeof(ItemBoxContent), kept: "{\"gill\":0,\"action_point\":30,\"action_point_recovers_at\":4102444800,\"item_box_num\":290,\"user_consumable_item_stacks\":[{\"id\":1,\"item_id\":301,\"item_count\":3,\"use_limit_at\":null},"
				+ "{\"id\":2,\"item_id\":911,\"item_count\":2,\"use_limit_at\":null}],\"user_item_synth_recipes\":[{\"id\":1,\"item_id\":80001,\"failed_count\":0,\"removed_at\":null}]}", homeMenu: "OnItemBox");
			// the home opens the box on the equipment; the right menu's items
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("Button (Item)", "OnRightMenuButtonItem"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelName label=\"ポーション\""), 10f));
			Assert.Contains("labelAmountNum label=\"3\"", PlayerScene.Show());
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("MenuRecordItem (Cache A)", "OnClick"));
			EngineLoop.Run(2f);
			// the dialog shows the potion's 10% of the 50 (none comes back with time until 2100), which the server gives
			Assert.Contains("labelInfoUseValue label=\"ACT：[FFFFFF]30[FFFFFF] → [FFFFFF]35\"", PlayerScene.Show());
			Assert.True(PlayerScene.Tap("MenuDialogItemSubChooseToDo", "OnClickButtonUse"));
			Assert.True(EngineLoop.RunUntil(() => GameManager.GetItemCount(301) == 2, 10f));
			Assert.Equal(35, (int)Post(server, "user/get_user", GameManager.SessionId, "{}")["user"]["action_point"]);
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("MenuDialogItemSubEndBuyUseable", "OnClickButtonOk"));
			EngineLoop.Run(3f);

			// sell one: the record, sell, the amount (1), the confirmation
			foreach (string[] tap in new[] { new[] { "MenuRecordItem (Cache A)", "OnClick" }, new[] { "MenuDialogItemSubChooseToDo", "OnClickButtonBuySell" },
				new[] { "MenuDialogItemSubInputAmount", "OnClickButton1" }, new[] { "MenuDialogItemSubConfirmBuySellS", "OnClickButtonBuySell" } })
			{
				Assert.True(PlayerScene.Tap(tap[0], tap[1]), tap[0]);
				EngineLoop.Run(2f);
			}
			Assert.True(EngineLoop.RunUntil(() => GameManager.UserData.ReferenceValue.gill == 5, 10f));
			Assert.Equal(1, GameManager.GetItemCount(301));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelAmountNum label=\"1\""), 10f));
			// the last potion used: the server drops the used-up stack as the client does
			foreach (string[] tap in new[] { new[] { "MenuRecordItem (Cache A)", "OnClick" }, new[] { "MenuDialogItemSubChooseToDo", "OnClickButtonUse" }, new[] { "MenuDialogItemSubEndBuyUseable", "OnClickButtonOk" } })
			{
				Assert.True(PlayerScene.Tap(tap[0], tap[1]), tap[0]);
				EngineLoop.Run(3f);
			}
			Assert.Equal(0, GameManager.GetItemCount(301));
			Assert.Single(Post(server, "user/get_user_full", GameManager.SessionId, "{}")["user_consumable_item_stacks"].AsArray());

			// extend the box with a box ticket (the server adds ITEM_BOX_EXTENSION_BY_CRYSTAL 10 up to MAX_ITEM_BOX_NUM
			// 300); at the limit the second ticket is refused as the box refuses it, the ticket kept
			EngineLoop.Run(2f);
			foreach (int use in new[] { 1, 2 })
			{
				UnityEngine.Object.FindObjectsOfType<MenuRecordItem>().First(r => r.itemData != null && r.itemData.id == 911 && r.gameObject.activeInHierarchy).gameObject.SendMessage("OnClick");
				EngineLoop.Run(2f);
				Assert.True(PlayerScene.Tap("MenuDialogItemSubChooseToDo", "OnClickButtonUse"));
				EngineLoop.Run(3f);
				Assert.Equal(1, GameManager.GetItemCount(911));
				Assert.Equal(300, GameManager.UserData.ReferenceValue.item_box_num);
				PlayerScene.Tap("MenuDialogItemSubEndBuyUseable", "OnClickButtonOk");
				EngineLoop.Run(3f);
			}
			Assert.Equal(300, (int)Post(server, "user/get_user", GameManager.SessionId, "{}")["user"]["item_box_num"]);
			// the refusal's notice closed, the recipe page names the recipe's category, the back button leaves the box
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			Assert.True(EngineLoop.RunUntil(() => ((MenuContentBase)ContentManager.NowContent).IsControl(), 10f));
			Assert.True(PlayerScene.Tap("Button (Recipe)", "OnRightMenuButtonRecipe"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelCategory label=\"レシピ\""), 10f), PlayerScene.Show());
			Assert.True(EngineLoop.RunUntil(() => ((MenuContentBase)ContentManager.NowContent).IsControl(), 10f));
			Assert.True(PlayerScene.Tap("RightMenu", "OnClickBack"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "HomeContent", 10f), ContentManager.NowContentId);
		}
	}

	/// <summary>
	/// Stacks bought, used up and sold in any order keep their own ids: in the shop a box ticket and a potion bought, the
	/// ticket used up in the item box, an elixir bought; the elixir sold whole in the item box, and a broadsword on its
	/// equipment page, which leaves the page at once; the next start logs in with the potion alone.
	/// </summary>
	[Fact]
	public void StacksUsedUpSoldAndBoughtAreHeldAtTheNextStart()
	{
		using (var server = new GameServerProcess())
		using (var log = new MenuATests.LogCapture())
		{
			var shop = new ShopContentDelivery(ShopContent.SubScene.ShopConsume, PurchasePathType.Shop, true, RightMenu.BackType.Home, null, null);
			// the shop's item tab's N-th row (the potion, the box ticket, the elixir) bought, its end closed
			Action<string> buy = row => MenuATests.Steps("MenuRecordItem (Cache A)#" + row, "OnClick", "MenuDialogItemSubChooseToDo", "OnClickButtonBuySell",
				"MenuDialogItemSubInputAmount", "OnClickButton1", "MenuDialogItemSubConfirmBuySellS", "OnClickButtonBuySell", "MenuDialogItemSubEndBuyUseable", "OnClickButtonBack");
			// the item box's page (Item, Equip): the item's record, then its dialog's steps
			Action<string, int, string[]> inBox = (page, itemId, steps) =>
			{
				MenuATests.Open(typeof(ItemBoxContent), log.Writer);
				Assert.True(PlayerScene.Tap("Button (" + page + ")", "OnRightMenuButton" + page));
				Func<MenuRecordItem> record = () => UnityEngine.Object.FindObjectsOfType<MenuRecordItem>().FirstOrDefault(r => r.itemData != null && r.itemData.id == itemId && r.gameObject.activeInHierarchy);
				Assert.True(EngineLoop.RunUntil(() => record() != null, 10f));
				EngineLoop.Run(3f);
				record().gameObject.SendMessage("OnClick");
				EngineLoop.Run(2f);
				MenuATests.Steps(steps);
			};
			string folder = MenuATests.SignUp(server);
			server.Plant(GameManager.SessionId, "{\"user_equippable_items\":[{\"id\":1,\"item_id\":910,\"level\":1,\"exp\":0,\"limit_over\":0,\"removed_at\":null}]}");
			MenuATests.LogInAgain(folder, true);
			MenuATests.Open(typeof(ShopContent), log.Writer, shop);
			EngineLoop.Run(3f);
			buy("2");
			buy("1");
			inBox("Item", 911, new[] { "MenuDialogItemSubChooseToDo", "OnClickButtonUse", "MenuDialogItemSubEndBuyUseable", "OnClickButtonOk" });
			MenuATests.Open(typeof(ShopContent), log.Writer, shop);
			EngineLoop.Run(3f);
			buy("3");
			Assert.Equal(0, GameManager.GetItemCount(911));
			Assert.Equal(1, GameManager.GetItemCount(301));
			Assert.Equal(1, GameManager.GetItemCount(913));
			inBox("Item", 913, new[] { "MenuDialogItemSubChooseToDo", "OnClickButtonBuySell", "MenuDialogItemSubInputAmount", "OnClickButton1", "MenuDialogItemSubConfirmBuySellS", "OnClickButtonBuySell" });
			Assert.True(EngineLoop.RunUntil(() => GameManager.GetItemCount(913) == 0, 10f));
			inBox("Equip", 910, new[] { "MenuDialogItemSubChooseToDoEquip", "OnClickButtonSell", "MenuDialogItemSubConfirmBuySellL", "OnClickButtonBuySell" });
			Assert.True(EngineLoop.RunUntil(() => GameManager.GetItemCount(910) == 0, 10f));
			MenuATests.LogInAgain(Application.persistentDataPath);
			Assert.Equal(1, GameManager.ConsumableItems.ListItemCount);
			Assert.Equal(1, GameManager.GetItemCount(301));
		}
	}

	/// <summary>
	/// The raid's operations room (the raid in its period) shows the user's team as the server answers it from the
	/// user's record (its platoon detail dialog: the team's class points, the user's job ability count) and the team board with a teammate's message; the user posts
	/// a comment in the meeting dialog and the board shows it; the member list shows the user and the teammate.
	/// </summary>
	[Fact]
	public void RaidRoomsShowTheTeam()
	{
		using (var server = new GameServerProcess())
		{
			// another player of the user's team (number 7) wrote on the team board
			string other = (string)Post(server, "user/sign_up", null, "{}")["session_id"];
			server.Plant(other, "{\"team_number\":7,\"char_name\":\"Rolf\"}");
			Post(server, "team_board/post_message", other, "{\"message\":\"Hello team\"}");
			StartAndOpen(server, typeof(RaidContent), () => SeenTutorials(TutorialType.Raid_OperationsRoom_Common, TutorialType.Raid_OperationsRoom_In),
				kept: "{\"team_number\":7,\"team_class_point\":120,\"job_ability_count\":2}", homeMenu: "OnRaid");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelComment label=\"Hello team\""), 10f));
			EngineLoop.Run(2f);
			// the platoon's detail
			Assert.True(PlayerScene.Tap("spritePlatoonDetailButton", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelHaveJobIcon label=\"アルテマ×2\""), 10f));
			Assert.Contains("labelClassPoint label=\"120\"", PlayerScene.Show());
			Assert.True(PlayerScene.Tap("dialogPlatoonDetail", "OnClickButtonBack"));
			EngineLoop.Run(2f);

			// the meeting comment
			Assert.True(PlayerScene.Tap("RaidContent(Clone)", "OnTitleButtonComment"));
			EngineLoop.Run(2f);
			// empty, its button takes no touch (RaidContentDialogMeetingComment.RenewInputCharaNum): nothing is posted
			Assert.True(PlayerScene.Tap("dialogMeetingComment/spriteButton1", "OnClickButton1"));
			EngineLoop.Run(2f);
			Assert.Single(Post(server, "team_board/get_messages", GameManager.SessionId, "{}")["messages"].AsArray());
			Assert.True(PlayerScene.Type("dialogMeetingComment", "Ready"));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("dialogMeetingComment/spriteButton1", "OnClickButton1"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelComment label=\"Ready\""), 10f));

			// the members
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("Button (Member)", "OnRightMenuButtonMember"));
			// the user's own record and the teammate's
			var content = (RaidContent)ContentManager.NowContent;
			Func<string> members = () => string.Join(",", content.GetComponentsInChildren<RaidContentSubPlatoonMemberList>().SelectMany(l => l.GetComponentsInChildren<MenuRecordPlatoonMember>())
				.Where(r => r.data != null).Select(r => r.data.user_id == GameManager.UserId ? "me" : r.data.char_name).Distinct().OrderBy(n => n));
			Assert.True(EngineLoop.RunUntil(() => content.SubSceneId == RaidContent.SubScene.PlatoonMemberList && members() == "me,Rolf", 10f), members());
		}
	}

	/// <summary>The device warning (this machine is no known device), closed with its OK button as a user does.</summary>
	private static void CloseDeviceWarning()
	{
		var dialog = PlayerScene.FindActive("NastyAlertDialog(Clone)").GetComponent<NastyAlertDialog>();
		MenuButtonSetterSimple setter = dialog.GetComponentsInChildren<MenuButtonSetterSimple>(true).First();
		setter.ClickTarget = dialog.gameObject;
		setter.ClickFunc = "OnButtonClick";
		(setter.GetComponent<DialogResultHolder>() ?? setter.gameObject.AddComponent<DialogResultHolder>()).result = DialogButtonId.Ok.ToString();
		setter.gameObject.SendMessage("OnClick");
		EngineLoop.Run(1f);
	}

	/// <summary>
	/// The user has seen these tutorials (saved as done, -1, as the game saves them): the tutorial navigation's
	/// window waits on its prefab's fade tweens, which the placeholder lacks.
	/// </summary>
	private static void SeenTutorials(params TutorialType[] types)
	{
		foreach (TutorialType type in types)
		{
			bool saved = false;
			GameManager.SaveTutorialState(type, -1, () => saved = true);
			Assert.True(EngineLoop.RunUntil(() => saved, 10f));
		}
	}

	/// <summary>The sprites of a record as "name=sprite" pairs.</summary>
	private static string Describe(Component record)
	{
		return string.Join(" ", record.GetComponentsInChildren<UISprite>(true).Select(s => s.name + "=" + s.spriteName));
	}

	private static IEnumerator Then(IEnumerator routine, Action done)
	{
		yield return routine;
		done();
	}

	/// <summary>A message straight to the server stand-in, as another client (or this one) sends it.</summary>
	private static JsonObject Post(GameServerProcess server, string route, string session, string body)
	{
		using (var http = new HttpClient())
		{
			var request = new HttpRequestMessage(HttpMethod.Post, server.Url + "android/" + route) { Content = new StringContent(body, Encoding.UTF8, "application/json") };
			if (session != null)
			{
				request.Headers.Add("X-FL-SessionId", session);
			}
			return (JsonObject)JsonNode.Parse(http.Send(request).Content.ReadAsStringAsync().Result);
		}
	}

	/// <summary>
	/// The log-in's master data step (master/get_masters then DatabaseManager.SetupAll) with every master the
	/// server stand-in serves, until the log-in from the title gets there by itself.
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
