using System;
using System.IO;
using System.Reflection;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The home menu's contents open from the title the way the home menu buttons open them
/// (ContentManager.ReqChangeContentFromClass), with the server stand-in running, and their first screen shows.
/// </summary>
public class MenuATests
{
	/// <summary>
	/// The game from its start to the title with the server stand-in, the start button tapped (the user signs up),
	/// the masters in; then the content opened as the home menu opens it.
	/// </summary>
	internal static void StartAndOpen(GameServerProcess server, Type content, StringWriter log, object delivery = null)
	{
		LogInAgain(SignUp(server), true);
		Open(content, log, delivery);
	}

	/// <summary>
	/// A first start: the start button signs a new user up and opens the opening tutorial; the tutorial's end is
	/// saved as the tutorial saves it. Answers the data folder (the user's save data).
	/// </summary>
	internal static string SignUp(GameServerProcess server)
	{
		Game.Start();
		PlayerScene.SetServerHost(server.Host);
		LogIn();
		bool saved = false;
		GameManager.SaveTutorialState(TutorialType.Basic, (int)TutorialBasicStep.End, () => saved = true);
		Assert.True(EngineLoop.RunUntil(() => saved, 20f));
		return Application.persistentDataPath;
	}

	/// <summary>The next start from the data folder of a user who finished the tutorial: logs in to the home.</summary>
	internal static void LogInAgain(string folder, bool closeBonus = false)
	{
		EngineLoop.Reset();
		Application.persistentDataPath = folder;
		PlayerScene.Load();
		LogIn();
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "HomeContent", 20f), ContentManager.NowContentId);
		// the home shown as a user sees it before a tap: its room, avatar and menu in, the day's login bonus closed
		FieldInfo opened = typeof(HomeContent).GetField("_isOpend", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContent is HomeContent home && (bool)opened.GetValue(home), 20f));
		if (closeBonus && EngineLoop.RunUntil(() => PlayerScene.FindActive("RollBook") != null, 3f))
		{
			EngineLoop.Run(1f);
			PlayerScene.FindActive("RollBook").SendMessage("OnClickShareCloseButton");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("HomeAdditionalContentLoginBonus(Clone)") == null, 10f));
			EngineLoop.Run(2f);
		}
	}

	/// <summary>What the device keyboard does: the text goes into the input field it was opened for, and it closes.</summary>
	internal static void Type(string text)
	{
		UIInput input = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
			.SelectMany(t => t.GetComponentsInChildren<UIInput>(false)).Single(i => i.selected);
		input.value = text;
		input.selected = false;
	}

	internal static void LogIn()
	{
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f));
		EngineLoop.Run(2f);
		Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
		Assert.True(EngineLoop.RunUntil(() => GameManager.IsSession && ContentManager.NowContentId != "TitleContent", 60f));
	}

	/// <summary>
	/// Gacha: a crystal gacha drawn from its record; the server stand-in takes the price from the master's price row,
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
			// the title bar shows the crystals left; closed, the record the draws they still pay for
			Assert.Contains("labelValueMoney1 label=\"" + (crystal - 5) + "\"", PlayerScene.Show());
			Steps("dialogGetItem", "OnClickCancelButton");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelPossibleCount label=\"あと" + (crystal - 5) / 5 + "回引けます\""), 10f), PlayerScene.Show());
			Assert.DoesNotContain("Exception", log.Text);
		}
	}

	/// <summary>
	/// Gacha history: a draw kept by the server from a gacha that has since ended (no longer in the master) is listed
	/// under the ended gacha's name.
	/// </summary>
	[Fact]
	public void GachaHistoryListsADrawFromAnEndedGacha()
	{
		using (var server = new GameServerProcess())
		using (var log = Capture())
		{
			LogInAgain(SignUp(server), true);
			server.Plant(GameManager.SessionId, "{\"gacha_histories\":[{\"gacha_id\":9001,\"item_set_id\":1,\"consumed_item_id\":1,\"price\":5,"
				+ "\"multi_play_num\":0,\"created_at\":" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "}]}");
			Open(typeof(GachaContent), log.Writer);
			Assert.True(PlayerScene.Tap("ContentManager", "OnRightMenuButtonHistory"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelGachaName label=\"終了したガチャ\""), 10f), PlayerScene.Show() + log.Text);
			Assert.DoesNotContain("FATAL ERROR", log.Text);
		}
	}

	/// <summary>
	/// Shop: an item of the shop master bought with in-game money as the home menu opens the shop; the server
	/// stand-in takes the shop row's price from the user's money and adds the item to the user's stack; the sale's
	/// row at its sale price in crystals, and the by-exp tab's row paid with the purchase exp those crystals gave. The crystal
	/// tab lists the premium item master's crystals; buying goes through the game's store code to the store stand-in,
	/// which answers unpaid: the failure shows, no receipt is sent, no crystals are granted. A test-set paid purchase's
	/// receipt, refused by the server, stays in the save data and is sent again at the next log-in; the sale's list then
	/// counts the day's buy of the sale row.
	/// </summary>
	[Fact]
	public void ShopSellsAnItemForMoneyAndNoCrystals()
	{
		using (var server = new GameServerProcess())
		using (var log = Capture())
		{
			var delivery = new ShopContentDelivery(ShopContent.SubScene.ShopConsume, PurchasePathType.Shop, true, RightMenu.BackType.Home, null, null);
			StartAndOpen(server, typeof(ShopContent), log.Writer, delivery);
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelName label=\"ポーション\""), 10f));
			Assert.Contains("labelPriceNum label=\"100\"", PlayerScene.Show());
			// the goods with no purchase limit show no purchases left (the sale record alone counts its day's)
			Assert.DoesNotContain("labelPossiblePurchaseNumValue label=\"[FF4545]", PlayerScene.Show());
			int gill = GameManager.UserData.ReferenceValue.gill;
			Assert.Equal(0, GameManager.GetItemCount(301));
			EngineLoop.Run(3f);

			// the record, buy (the amount's dialog: no purchases left either), the amount (1), the confirmation
			Steps(
				"MenuRecordItem (Cache A)", "OnClick",
				"MenuDialogItemSubChooseToDo", "OnClickButtonBuySell");
			Assert.DoesNotContain("labelPossiblePurchaseNumValue label=\"[FF4545]", PlayerScene.Show());
			Steps(
				"MenuDialogItemSubInputAmount", "OnClickButton1",
				"MenuDialogItemSubConfirmBuySellS", "OnClickButtonBuySell");
			Assert.True(EngineLoop.RunUntil(() => GameManager.UserData.ReferenceValue.gill == gill - 100, 10f));
			Assert.Equal(1, GameManager.GetItemCount(301));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelAmountNum label=\"1\""), 10f));

			// the sale's potion for 5 crystals (not its 10); the crystals spent are purchase exp, which pays the by-exp tab's potion
			int total = GameManager.UserData.ReferenceValue.TotalCrystal;
			Steps(
				"MenuDialogItemSubEndBuyUseable", "OnClickButtonOk",
				"MenuRecordSaleItemS", "OnClick",
				"MenuDialogItemSubChooseToDo", "OnClickButtonBuySell",
				"MenuDialogItemSubInputAmount", "OnClickButton1",
				"MenuDialogItemSubConfirmBuySellS", "OnClickButtonBuySell");
			Assert.True(EngineLoop.RunUntil(() => GameManager.UserData.ReferenceValue.TotalCrystal == total - 5, 10f), PlayerScene.Show());
			Assert.Equal(5, GameManager.UserData.ReferenceValue.purchase_exp);
			Steps("MenuDialogItemSubEndBuyUseable", "OnClickButtonOk", "ContentManager", "OnRightMenuButtonByExp");
			Steps(
				"MenuRecordItem (Cache A)", "OnClick",
				"MenuDialogItemSubChooseToDo", "OnClickButtonBuySell",
				"MenuDialogItemSubInputAmount", "OnClickButton1",
				"MenuDialogItemSubConfirmBuySellS", "OnClickButtonBuySell");
			Assert.True(EngineLoop.RunUntil(() => GameManager.UserData.ReferenceValue.purchase_exp == 0, 10f), PlayerScene.Show());
			Assert.Equal(3, GameManager.GetItemCount(301));

			// crystals: the crystal tab lists the premium item; buying asks the store stand-in, which answers unpaid:
			// the game shows the store's failure, sends no receipt, and the crystals stay as they were
			int crystal = GameManager.UserData.ReferenceValue.TotalCrystal;
			Steps("ContentManager", "OnRightMenuButtonCrystal");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelName label=\"クリスタル120個\""), 10f), PlayerScene.Show());
			log.Writer.GetStringBuilder().Clear();
			Steps("MenuRecordItem (Cache A)", "OnClick");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("MenuSimpleDialog") != null, 10f));
			Assert.Contains("unpaid", PlayerScene.Show());
			Steps("MenuSimpleDialog", "OnClickButton1");
			Assert.DoesNotContain("premium_shop", log.Text);
			Assert.Equal(crystal, GameManager.UserData.ReferenceValue.TotalCrystal);
			Assert.Empty(StoreBinding.PendingTransactions);

			// a test's made-up paid answer: its receipt goes to the server stand-in, which refuses it; no crystals
			StoreBinding.SetPaidForTest(true);
			try
			{
				Steps("MenuRecordItem (Cache A)", "OnClick");
				Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("SystemDialog(Clone)") != null, 10f), log.Text);
				Assert.Contains("/premium_shop/purchase_at_app_store", log.Text);
				Assert.Contains("resultCode=INVALID_APP_STORE_RECEIPT", log.Text);
				Assert.Contains("コード：" + (int)MessageResultCode.INVALID_APP_STORE_RECEIPT, PlayerScene.Show());
				Assert.Equal(crystal, GameManager.UserData.ReferenceValue.TotalCrystal);
			}
			finally
			{
				StoreBinding.SetPaidForTest(false);
			}
			Assert.DoesNotContain("Exception", log.Text);

			// the refused receipt stays in the save data; the next log-in sends it again, refused again it stays
			string receipt = SaveDataManager.Data.purchaseReceipt;
			Assert.False(string.IsNullOrEmpty(receipt));
			log.Writer.GetStringBuilder().Clear();
			LogInAgain(Application.persistentDataPath);
			Assert.Contains("/premium_shop/purchase_at_google_play", log.Text);
			Assert.Equal(receipt, SaveDataManager.Data.purchaseReceipt);

			// the sale's list read again: the server counts the day's buy of the sale row (2 a day): one more today
			Open(typeof(ShopContent), log.Writer, delivery);
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelPossiblePurchaseNumValue label=\"本日あと1個\""), 10f), PlayerScene.Show());
		}
	}

	/// <summary>
	/// A shop buy with a full box opens the box-full dialog, whose extension opens the extension dialog: a crystal for
	/// ten more places. The item box (1, two swords) at the by-exp tab's potion: an extend that finds the crystals spent
	/// meanwhile is refused (SHORTAGE_CRYSTAL), nothing taken; with them, 1 → 11 for one. The ability box (1, two
	/// abilities) at the silver symbol tab's potion likewise, with no fatal error. The next start logs in with both.
	/// </summary>
	[Fact]
	public void FullBoxIsExtendedForACrystal()
	{
		using (var server = new GameServerProcess())
		using (var log = Capture())
		{
			string folder = SignUp(server);
			string owned = "\"level\":1,\"exp\":0,\"limit_over\":0,\"removed_at\":null}";
			server.Plant(GameManager.SessionId, "{\"item_box_num\":1,\"ability_box_num\":1,"
				+ "\"user_equippable_items\":[{\"id\":1,\"item_id\":910," + owned + ",{\"id\":2,\"item_id\":910," + owned + "],"
				+ "\"user_abilities\":[{\"id\":3,\"item_id\":51001," + owned + ",{\"id\":4,\"item_id\":51001," + owned + "]}");
			LogInAgain(folder, true);
			Open(typeof(ShopContent), log.Writer, new ShopContentDelivery(ShopContent.SubScene.ShopConsume, PurchasePathType.Shop, true, RightMenu.BackType.Home, null, null));
			EngineLoop.Run(3f);
			foreach (var (tab, box, refused) in new[] { ("OnRightMenuButtonByExp", "アイテムボックスの容量", true), ("OnRightMenuButtonSymbolSilver", "アビリティボックスの容量", false) })
			{
				int crystals = GameManager.UserData.ReferenceValue.TotalCrystal;
				// the tab's potion, buy: the box-full dialog, its extension: the extension dialog
				Steps("ContentManager", tab, "MenuRecordItem (Cache A)", "OnClick", "MenuDialogItemSubChooseToDo", "OnClickButtonBuySell", "MenuDialogItemError", "OnClickButtonExtension");
				string shown = PlayerScene.Show();
				Assert.Contains("labelInfoTitleU label=\"" + box + "\"", shown);
				Assert.Contains("labelInfoValueBeforeU label=\"1\"", shown);
				Assert.Contains("labelInfoValueAfterU label=\"11\"", shown);
				Assert.Contains("labelInfoValueAfterD label=\"" + (crystals - 1) + "\"", shown);
				if (refused)
				{
					server.Plant(GameManager.SessionId, "{\"free_crystal\":0}");
					Steps("MenuDialogItemErrorExtension", "OnClickButtonExtension");
					Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("コード：" + (int)MessageResultCode.SHORTAGE_CRYSTAL), 10f), PlayerScene.Show());
					Steps("SystemDialog(Clone)/buttons1", "OnClick");
					Assert.Equal(1, GameManager.UserData.ReferenceValue.item_box_num);
					server.Plant(GameManager.SessionId, "{\"free_crystal\":" + crystals + "}");
				}
				Steps("MenuDialogItemErrorExtension", "OnClickButtonExtension");
				Assert.True(EngineLoop.RunUntil(() => GameManager.UserData.ReferenceValue.TotalCrystal == crystals - 1, 10f), PlayerScene.Show());
				Steps("MenuDialogItemErrorExtension", "OnClickButtonOk");
			}
			Assert.DoesNotContain("FATAL ERROR", log.Text);
			LogInAgain(folder);
			Assert.Equal(11, GameManager.UserData.ReferenceValue.item_box_num);
			Assert.Equal(11, GameManager.UserData.ReferenceValue.ability_box_num);
			Assert.Equal(48, GameManager.UserData.ReferenceValue.TotalCrystal);
		}
	}

	/// <summary>
	/// Profile: the player's own profile; the name and the comment changed through their input windows (the keyboard
	/// types), saved on the server stand-in; the profile summary, read back from the server, shows both and the user's
	/// class point rank (the only user: 1st).
	/// </summary>
	[Fact]
	public void ProfileNameAndCommentChange()
	{
		using (var server = new GameServerProcess())
		using (var log = Capture())
		{
			StartAndOpen(server, typeof(MyProfileContent), log.Writer);
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("Button (NameEdit)") != null, 10f));
			Steps(
				"Button (NameEdit)", "OnRightMenuButtonNameEdit",
				"nameEditWindow", "OnClickButton1",
				"inputWindow", "OnClickBox",
				"type", "Taro",
				"inputWindow", "OnClickButton1",
				"MenuSimpleDialog", "OnClickButton1",
				"profileSummary", "OnClickButtonCommentEdit",
				"commentEditWindow", "OnClickBox",
				"type", "Hello",
				"commentEditWindow", "OnClickButton1");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelComment label=\"Hello\""), 10f));
			Assert.Equal("Taro", GameManager.UserData.ReferenceValue.char_name);
			Assert.Equal("Hello", GameManager.UserData.ReferenceValue.introduction_text);
			string summary = PlayerScene.Show();
			summary = summary.Substring(summary.IndexOf("profileSummary", StringComparison.Ordinal));
			Assert.Contains("labelName label=\"Taro\"", summary);
			Assert.Contains("labelCategoryParam label=\"1位\"", summary);
		}
	}

	/// <summary>
	/// Friends: two users on the server stand-in. A finds B by B's student id and proposes; B, logged in later (the home's
	/// badge counting the request), accepts; the server makes them friends and B's friend list shows A. B likes A and C (a third user, his friend on the server): each
	/// gets the like's friend points, which pay B's friend gacha; A's profile shows his friend count and their bond; B ends
	/// the friendship from it, and A's next start finds no friend.
	/// </summary>
	[Fact]
	public void FriendsProposedAcceptedLikedAndEnded()
	{
		using (var server = new GameServerProcess())
		using (var log = Capture())
		{
			Friends friends = BecomeFriends(server, log);
			// a second friend, C (who asks B on the server, B accepting): each like keeps its own history entry
			string c = (string)MenuBGuildTests.Post(server, "user/sign_up", null, "{}")["session_id"];
			int idC = (int)MenuBGuildTests.Post(server, "user/get_user", c, "{}")["user"]["id"];
			MenuBGuildTests.Post(server, "friend/propose", c, "{\"target_user_id\":" + GameManager.UserData.ReferenceValue.id + "}");
			MenuBGuildTests.Post(server, "friend/accept", GameManager.SessionId, "{\"target_user_ids\":[" + idC + "]}");
			var content = (FriendListContent)ContentManager.NowContent;
			content.StartCoroutine(content.RunFriendDataRenew());
			Assert.True(EngineLoop.RunUntil(() => content.listFriendUserId.Contains(idC), 10f), log.Text);
			Steps("ContentManager", "OnRightMenuButtonFriendList", "MenuRecordFriend 01", "OnClickButtonLike", "MenuRecordFriend 02", "OnClickButtonLike");
			Assert.True(EngineLoop.RunUntil(() => GameManager.UserData.ReferenceValue.friend_point == 20, 10f), log.Text);
			Assert.Equal(new[] { friends.IdA, idC }, GameManager.LikeGrantHistories.ReferenceValue.Select(h => h.target_user_id).OrderBy(id => id));
			Open(typeof(GachaContent), log.Writer);
			Steps("ContentManager", "OnRightMenuButtonFriend", "prefabRecord(Clone)", "OnClickPlayGachaButton", "MenuSimpleDialog", "OnClickButton1");
			Assert.True(EngineLoop.RunUntil(() => GameManager.UserData.ReferenceValue.friend_point == 10, 10f), PlayerScene.Show());
			Open(typeof(FriendListContent), log.Writer);
			Steps("ContentManager", "OnRightMenuButtonFriendList", "MenuRecordFriend 01", "OnClick");
			// A's profile: his friend count (B) and the bond of the two (the like's), counted by the server
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelCategoryParam label=\"1人\""), 10f), PlayerScene.Show());
			Assert.Matches("labelCategory label=\"絆\"\\s+mFont\\s+labelCategoryParam label=\"1\"", PlayerScene.Show());
			Steps("Button (UnFriend)", "OnRightMenuButtonUnFriend", "MenuSimpleDialog", "OnClickButton1");
			Assert.Contains("/friend/cancel", log.Text);

			LogInAgain(friends.FolderA, true);
			Assert.Equal(10, GameManager.UserData.ReferenceValue.friend_point);
			Open(typeof(FriendListContent), log.Writer);
			Assert.True(EngineLoop.RunUntil(() => log.Text.Contains("MessageRecieveData{friends=()"), 10f), log.Text);
		}
	}

	/// <summary>
	/// The invitation input of the SNS page: A's own student id is refused; B's, confirmed, makes B A's inviter: the
	/// server puts the invited one's gift (invites, invite_items) in A's present box, A's id stays his own, and a
	/// second entry is refused.
	/// </summary>
	[Fact]
	public void InvitationIdGivesTheGiftOnce()
	{
		using (var server = new GameServerProcess())
		using (var log = Capture())
		{
			SignUp(server);
			string keyB = GameManager.UserData.ReferenceValue.identification_key;
			StartAndOpen(server, typeof(SocialNetworkingContent), log.Writer);
			string keyA = GameManager.UserData.ReferenceValue.identification_key;
			Steps("ContentManager", "OnRightMenuButtonInputInviteID", "subInvitationIdInput", "OnClickEnterButton");
			Assert.True(PlayerScene.Type("MenuInputDialog", keyA));
			Steps("MenuInputDialog", "OnClickButton1");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("label=\"存在しないIDです\""), 10f), PlayerScene.Show());
			Steps("MenuSimpleDialog", "OnClickButton1");
			Assert.True(PlayerScene.Type("MenuInputDialog", keyB));
			Steps("MenuInputDialog", "OnClickButton1", "MenuSimpleDialog", "OnClickButton1");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelTitle label=\"招待のおくりものを受け取りました\""), 10f), PlayerScene.Show());
			Assert.Contains(GameManager.DeliveryItems.Value, d => d.source_id == DeliveryItemSource.InvitationAward && d.user_equippable_item.item_id == 101);
			Assert.Equal(keyA, GameManager.UserData.ReferenceValue.identification_key);
			Assert.Equal((int)MessageResultCode.ALREADY_INVITE_ID, (int)MenuBGuildTests.Post(server, "invitation/check_invitation", GameManager.SessionId, "{\"identification_key\":\"" + keyB + "\"}")["result_code"]);
		}
	}

	/// <summary>The number the home's badge under the parent shows (its first digit's sprite).</summary>
	private static string Badge(string parent)
	{
		string show = PlayerScene.Show();
		show = show.Substring(show.IndexOf(parent, StringComparison.Ordinal));
		return show.Substring(show.IndexOf("sprite=BadgeDigit", StringComparison.Ordinal) + "sprite=BadgeDigit".Length, 1);
	}

	/// <summary>
	/// Two users on the server stand-in: A finds B by B's student id and proposes; B, logged in later, accepts A's
	/// request; B's friend list, read again from the server, holds A. B stays logged in (friend list open).
	/// </summary>
	private static Friends BecomeFriends(GameServerProcess server, LogCapture log)
	{
		string folderB = SignUp(server);
		string keyB = GameManager.UserData.ReferenceValue.identification_key;
		string folderA = SignUp(server);
		int idA = GameManager.UserData.ReferenceValue.id;

		// A: search by student id, propose
		LogInAgain(folderA, true);
		Open(typeof(FriendListContent), log.Writer);
		Steps(
			"ContentManager", "OnRightMenuButtonFriendSearchId",
			"MenuSearchDialog", "OnClickBox",
			"type", keyB,
			"MenuSearchDialog", "OnClickButton1");
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("MenuRecordFriend 01") != null, 10f));
		Steps(
			"MenuRecordFriend 01", "OnClickButtonRequest",
			"MenuSimpleDialog", "OnClickButton1");
		EngineLoop.Run(2f);
		if (PlayerScene.FindActive("MenuSimpleDialog") != null)
		{
			Steps("MenuSimpleDialog", "OnClickButton1");
		}

		// B: the request A sent, counted by the home's badge, accepted
		LogInAgain(folderB, true);
		Assert.True(EngineLoop.RunUntil(() => Badge("friendInvitePopupNumParent") == "1", 10f), PlayerScene.Show());
		Open(typeof(FriendListContent), log.Writer, new FriendListContentDelivery(FriendListContent.SubScene.Receive));
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("MenuRecordFriend 01") != null, 10f), PlayerScene.Show());
		var content = (FriendListContent)ContentManager.NowContent;
		Assert.Equal(new[] { idA }, content.listInvitedUserId);
		Steps(
			"MenuRecordFriend 01", "OnClickButtonConfirm",
			"MenuSimpleDialog", "OnClickButton1");
		EngineLoop.Run(2f);
		if (PlayerScene.FindActive("MenuSimpleDialog") != null)
		{
			Steps("MenuSimpleDialog", "OnClickButton1");
		}
		// the friend list, read again from the server, holds A
		content.StartCoroutine(content.RunFriendDataRenew());
		Assert.True(EngineLoop.RunUntil(() => content.listFriendUserId.Contains(idA), 10f), log.Text);
		Assert.Empty(content.listInvitedUserId);
		return new Friends { FolderA = folderA, IdA = idA, FolderB = folderB };
	}

	private sealed class Friends
	{
		internal string FolderA;
		internal int IdA;
		internal string FolderB;
	}

	/// <summary>
	/// Mail: B writes to friend A from the mail screen; A reads it in the received mails; B deletes it from the sent
	/// mails; the server stand-in keeps and deletes it.
	/// </summary>
	[Fact]
	public void MailSentReadAndDeleted()
	{
		using (var server = new GameServerProcess())
		using (var log = Capture())
		{
			Friends friends = BecomeFriends(server, log);
			Open(typeof(MailContent), log.Writer);
			Steps("ContentManager", "OnRightMenuButtonMailNew");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("MenuRecordFriend 01") != null, 10f), PlayerScene.Show());
			Steps(
				"MenuRecordFriend 01", "OnClickButtonMailCreate",
				"MailDialog (Create)", "OnClickBox",
				"type", "Hi",
				"MailDialog (Create)", "OnClickButtonAction");
			EngineLoop.Run(2f);
			if (PlayerScene.FindActive("MenuSimpleDialog") != null)
			{
				Steps("MenuSimpleDialog", "OnClickButton1");
			}

			// A: the home's badge counts it, the received mails show it; the record opens it
			LogInAgain(friends.FolderA, true);
			Assert.True(EngineLoop.RunUntil(() => Badge("mailPopupNumParent") == "1", 10f), PlayerScene.Show());
			Open(typeof(MailContent), log.Writer);
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("label=\"Hi\""), 10f), log.Text);
			Assert.True(PlayerScene.FindActive("MenuRecordMail 01") != null, PlayerScene.Show());
			Steps("MenuRecordMail 01", "OnClick");
			string detail = PlayerScene.Show();
			detail = detail.Substring(detail.IndexOf("MailDialog (Detail)", StringComparison.Ordinal));
			Assert.Contains("label=\"Hi\"", detail.Substring(0, detail.IndexOf("MailDialog (Create)", StringComparison.Ordinal)));

			// B: the sent mail deleted from the sent mails
			LogInAgain(friends.FolderB, true);
			Open(typeof(MailContent), log.Writer);
			Steps("ContentManager", "OnRightMenuButtonMailLogSend");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("MenuRecordMail 01") != null, 10f), PlayerScene.Show());
			Steps(
				"MenuRecordMail 01", "OnClickButtonDelete",
				"MenuSimpleDialog", "OnClickButton1");
			EngineLoop.Run(2f);
			if (PlayerScene.FindActive("MenuSimpleDialog") != null)
			{
				Steps("MenuSimpleDialog", "OnClickButton1");
			}
			Assert.Contains("/mail/delete_sent", log.Text);
			// the sent mails read again from the server: none
			log.Writer.GetStringBuilder().Clear();
			Steps("ContentManager", "OnRightMenuButtonMailLogReceive", "ContentManager", "OnRightMenuButtonMailLogSend");
			Assert.True(EngineLoop.RunUntil(() => log.Text.Contains("MessageRecieveData{mails=()}"), 10f), log.Text);
			Assert.Null(PlayerScene.FindActive("MenuRecordMail 01"));
		}
	}

	/// <summary>Taps (object, handler) one after another as a user does, a moment apart; ("type", text) types.</summary>
	internal static void Steps(params string[] steps)
	{
		for (int i = 0; i < steps.Length; i += 2)
		{
			if (steps[i] == "type")
			{
				Type(steps[i + 1]);
			}
			else
			{
				Assert.True(PlayerScene.Tap(steps[i], steps[i + 1]), steps[i] + " " + steps[i + 1]);
			}
			EngineLoop.Run(1.5f);
		}
	}

	/// <summary>The game's console output, kept for the asserts, until disposed.</summary>
	private static LogCapture Capture()
	{
		return new LogCapture();
	}

	internal sealed class LogCapture : IDisposable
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
	internal static void Open(Type content, StringWriter log, object delivery = null)
	{
		log.GetStringBuilder().Clear();
		ContentManager.ReqChangeContentFromClass(content, delivery);
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == content.Name, 10f), content.Name + " did not open: " + log);
		EngineLoop.Run(2f);
		string text = log.ToString();
		Assert.False(text.Contains("FATAL ERROR"), content.Name + ": " + text);
		Assert.False(text.Contains("at MenuContentBase.OnInitialize"), content.Name + ": " + text);
	}
}
