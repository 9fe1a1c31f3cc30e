using System;
using System.Collections;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The guild, the term rankings and the raid awards: the screens open as the home menu opens them
/// (MenuBTests.StartAndOpen) and their buttons (the player scene's prefab values) as a user taps them, and show what
/// the server stand-in keeps.
/// </summary>
public class MenuBGuildTests
{
	/// <summary>What a guild's creation asks of its user (GuildContent.GuildCreateNeedLv, GuildCreateNeedGil).</summary>
	private const string CreateNeeds = "{\"level\":10,\"gill\":10000}";

	/// <summary>
	/// Guild: a user with no guild opens the guild from the home menu (the own guild page's free window) and creates one
	/// from its create button: the name typed in the input dialog, a category and a policy picked from the dialog's
	/// rows, the confirmation answered; the server keeps it, the user's guild page shows the guild, and the member list
	/// shows the user as its leader.
	/// </summary>
	[Fact]
	public void GuildCreateThenMemberList()
	{
		using (var server = new GameServerProcess())
		{
			MenuBTests.StartAndOpen(server, typeof(GuildContent), kept: CreateNeeds, homeMenu: "OnGuild");
			var guild = (GuildContent)ContentManager.NowContent;
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelFreeStatus label=\"まだ部に入っていません\""), 10f));
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("buttonCreateGuild", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => guild.subScene == GuildContent.SubScene.CreateGuild && guild.IsControl(), 10f));
			CreateOnThePage();
			Assert.Contains("labelCategoryButtonName label=\"まったり\"", PlayerScene.Show());
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			Assert.True(EngineLoop.RunUntil(() => guild.GuildData != null && guild.GuildData.name == "Knights", 10f));
			Assert.True(guild.IsDispTypeJoinPresident);
			Assert.Equal("Knights", (string)Post(server, "guild/get_state", GameManager.SessionId, "{}")["guild"]["name"]);

			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("Button (GuildMemberList)", "OnRightMenuButtonGuildMemberList"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("MenuRecordGuildMember"), 10f));
			Assert.Contains("labelGuildTitle label=\"団長\"", PlayerScene.Show());
			Assert.Single(guild.ListMemberJoin);
			Assert.Equal(GameManager.UserId, guild.ListMemberJoin[0].memberData.user_id);

			// the user's own guild page
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("Button (GuildMyGuild)", "OnRightMenuButtonGuildMyGuild"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelJoinName label=\"Knights"), 10f));
			Assert.Contains("labelJoinPolicyValue label=\"のんびり\"", PlayerScene.Show());
		}
	}

	/// <summary>
	/// Guild: the guild creation asks level 10 and 10,000 gill: a level-1 user is refused with the reason; at level 10
	/// the server takes the gill, which the user's data then holds.
	/// </summary>
	[Fact]
	public void GuildCreateAsksLevelAndTakesGill()
	{
		using (var server = new GameServerProcess())
		{
			MenuBTests.StartAndOpen(server, typeof(GuildContent), kept: "{\"gill\":12000}", homeMenu: "OnGuild");
			var guild = (GuildContent)ContentManager.NowContent;
			Assert.True(EngineLoop.RunUntil(() => guild.subScene == GuildContent.SubScene.MyGuild && guild.IsControl(), 10f));
			Assert.True(PlayerScene.Tap("buttonCreateGuild", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => guild.subScene == GuildContent.SubScene.CreateGuild && guild.IsControl(), 10f));
			CreateOnThePage();
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("部を作るにはレベルが足りません"), 10f));
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			Assert.Null(Post(server, "guild/get_state", GameManager.SessionId, "{}")["guild"]);

			server.Plant(GameManager.SessionId, "{\"level\":10}");
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("spriteButtonCreate", "OnClick"));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			Assert.True(EngineLoop.RunUntil(() => GameManager.UserData.Value.gill == 2000, 10f));
			Assert.Equal("Knights", (string)Post(server, "guild/get_state", GameManager.SessionId, "{}")["guild"]["name"]);
		}
	}

	/// <summary>
	/// Guild: the leader answers join requests on the join-accept screen (the right menu's button): the first requester,
	/// accepted, is in the guild, the second, declined, in none; the screen then lists no request.
	/// </summary>
	[Fact]
	public void GuildJoinRequestsAcceptedAndDeclined()
	{
		using (var server = new GameServerProcess())
		{
			var askers = new string[2];
			MenuBTests.StartAndOpen(server, typeof(GuildContent), () =>
			{
				int id = (int)Post(server, "guild/create_guild", GameManager.SessionId, "{\"name\":\"Knights\",\"category_id\":1,\"policy_id\":1}")["guild"]["id"];
				for (int i = 0; i < 2; i++)
				{
					askers[i] = (string)Post(server, "user/sign_up", null, "{}")["session_id"];
					Post(server, "guild/propose", askers[i], "{\"guild_id\":" + id + "}");
				}
			}, kept: CreateNeeds, homeMenu: "OnGuild");
			var guild = (GuildContent)ContentManager.NowContent;
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelJoinName label=\"Knights") && guild.IsControl(), 10f));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("Button (GuildJoinAccept)", "OnRightMenuButtonGuildJoinAccept"));
			Assert.True(EngineLoop.RunUntil(() => guild.ListMemberRequest.Count == 2 && guild.IsControl(), 10f));
			foreach (string answer in new[] { "OnClickButtonAccept", "OnClickButtonReject" })
			{
				int left = guild.ListMemberRequest.Count - 1;
				Assert.True(PlayerScene.Tap("MenuRecordGuildMember", answer));
				EngineLoop.Run(1f);
				Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
				EngineLoop.Run(2f);
				Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
				Assert.True(EngineLoop.RunUntil(() => guild.ListMemberRequest.Count == left && guild.IsControl(), 10f));
			}
			Assert.Equal(2, guild.ListMemberJoin.Count);
			JsonObject accepted = Post(server, "guild/get_state", askers[0], "{}");
			Assert.Equal("Knights", (string)accepted["guild"]["name"]);
			Assert.Equal((int)GuildState.JoinIn, (int)accepted["user_guild"]["state"]);
			Assert.Null(Post(server, "guild/get_state", askers[1], "{}")["user_guild"]);
		}
	}

	/// <summary>The create page filled as a user fills it (the name Knights, the first category and policy), then its create button and the confirmation.</summary>
	private static void CreateOnThePage()
	{
		Assert.True(PlayerScene.Tap("subCreateGuild", "OnClickButtonNameEdit"));
		EngineLoop.Run(1f);
		Assert.True(PlayerScene.Type("MenuInputDialog", "Knights"));
		Assert.True(PlayerScene.Tap("MenuInputDialog", "OnClickButton1"));
		EngineLoop.Run(1f);
		foreach (string select in new[] { "OnClickButtonSelectCategory", "OnClickButtonSelectPolicy" })
		{
			Assert.True(PlayerScene.Tap("subCreateGuild", select));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("recordRow(Clone)", "OnClick"));
			EngineLoop.Run(1f);
		}
		Assert.True(PlayerScene.Tap("spriteButtonCreate", "OnClick"));
		EngineLoop.Run(1f);
		Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
		EngineLoop.Run(2f);
	}

	/// <summary>
	/// Guild: the guild creation refuses what its page checks: the create button does nothing (no confirmation, no guild
	/// on the server) until the guild has a name, a category and a policy; a name longer than a guild name's limit (12)
	/// is cut to it; with all three the button asks for the confirmation.
	/// </summary>
	[Fact]
	public void GuildCreateRefusesAnUnfinishedGuild()
	{
		using (var server = new GameServerProcess())
		{
			MenuBTests.StartAndOpen(server, typeof(GuildContent), homeMenu: "OnGuild");
			var guild = (GuildContent)ContentManager.NowContent;
			Assert.True(EngineLoop.RunUntil(() => guild.subScene == GuildContent.SubScene.MyGuild && guild.IsControl(), 10f));
			Assert.True(PlayerScene.Tap("buttonCreateGuild", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => guild.subScene == GuildContent.SubScene.CreateGuild && guild.IsControl(), 10f));
			Func<bool> asked = () => PlayerScene.FindActive("MenuSimpleDialog") != null;

			// nothing given
			Assert.True(PlayerScene.Tap("spriteButtonCreate", "OnClick"));
			EngineLoop.Run(2f);
			Assert.False(asked());
			// a name of 15 letters (cut to 12) and a category, no policy
			Assert.True(PlayerScene.Tap("subCreateGuild", "OnClickButtonNameEdit"));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Type("MenuInputDialog", "ABCDEFGHIJKLMNO"));
			Assert.True(PlayerScene.Tap("MenuInputDialog", "OnClickButton1"));
			EngineLoop.Run(1f);
			Assert.Contains("labelName label=\"ABCDEFGHIJKL部\"", PlayerScene.Show());
			Assert.True(PlayerScene.Tap("subCreateGuild", "OnClickButtonSelectCategory"));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("recordRow(Clone)", "OnClick"));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("spriteButtonCreate", "OnClick"));
			EngineLoop.Run(2f);
			Assert.False(asked());
			Assert.Null(Post(server, "guild/get_state", GameManager.SessionId, "{}")["user_guild"]);

			// and the policy: the confirmation
			Assert.True(PlayerScene.Tap("subCreateGuild", "OnClickButtonSelectPolicy"));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("recordRow(Clone)", "OnClick"));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("spriteButtonCreate", "OnClick"));
			Assert.True(EngineLoop.RunUntil(asked, 5f));
		}
	}

	/// <summary>
	/// Guild: another player's guild shows on the invite board; the user asks to join it, the server keeps the request
	/// (the user's guild state: that guild, not joined yet); the own guild page opens again and says the request waits.
	/// </summary>
	[Fact]
	public void GuildJoinRequestFromInviteBoard()
	{
		using (var server = new GameServerProcess())
		{
			// another player makes a guild
			string other = (string)Post(server, "user/sign_up", null, "{}")["session_id"];
			server.Plant(other, CreateNeeds);
			JsonObject made = Post(server, "guild/create_guild", other, "{\"name\":\"Lions\",\"category_id\":1,\"policy_id\":1,\"introduction_comment\":\"welcome\",\"principal_comment\":\"\"}");
			int lions = (int)made["guild"]["id"];

			MenuBTests.StartAndOpen(server, typeof(GuildContent), homeMenu: "OnGuild");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("subMyGuild") != null, 10f));
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("Button (GuildInviteBoard)", "OnRightMenuButtonGuildInviteBoard"));
			Func<GuildContentRecordInviteBoard> listed = () => UnityEngine.Object.FindObjectsOfType<GuildContentRecordInviteBoard>().FirstOrDefault(r => r.data != null);
			Assert.True(EngineLoop.RunUntil(() => listed() != null, 10f));
			GuildContentRecordInviteBoard record = listed();
			Assert.Equal("Lions", record.data.name);
			Assert.Equal("welcome", record.data.message);
			Assert.True(PlayerScene.Tap("draggablePanel/" + record.name, "OnClickRecord"));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("dialogInviteBoardDetail", "OnClickButtonPropose"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelFreeStatus label=\"「Lions"), 10f));

			JsonObject state = Post(server, "guild/get_state", GameManager.SessionId, "{}");
			Assert.Equal(lions, (int)state["user_guild"]["guild_id"]);
			Assert.Equal((int)GuildState.FreeRequest, (int)state["user_guild"]["state"]);
		}
	}

	/// <summary>
	/// Guild: the leader of a guild renames it in the guild settings (the own guild page's settings button; the name
	/// typed in the input dialog, the save button, the confirmation); the server keeps the new name and the screen
	/// shows the server's answer.
	/// </summary>
	[Fact]
	public void GuildSettingRenamesTheGuild()
	{
		using (var server = new GameServerProcess())
		{
			MenuBTests.StartAndOpen(server, typeof(GuildContent), () => Post(server, "guild/create_guild", GameManager.SessionId,
				"{\"name\":\"Knights\",\"category_id\":1,\"policy_id\":1,\"introduction_comment\":\"\",\"principal_comment\":\"\"}"), kept: CreateNeeds, homeMenu: "OnGuild");
			var guild = (GuildContent)ContentManager.NowContent;
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelJoinName label=\"Knights") && guild.IsControl(), 10f));
			EngineLoop.Run(1f);

			Assert.True(PlayerScene.Tap("buttonSetting", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => guild.subScene == GuildContent.SubScene.Setting && guild.IsControl(), 10f));
			Assert.Contains("labelLeaderGuildName label=\"Knights", PlayerScene.Show());
			Assert.True(PlayerScene.Tap("subSetting", "OnClickButtonEditGuildName"));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Type("MenuInputDialog", "Lancers"));
			Assert.True(PlayerScene.Tap("MenuInputDialog", "OnClickButton1"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("subSetting", "OnClickButtonSet"));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelMessage label=\"部の情報を変更しました"), 10f));
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			Assert.True(EngineLoop.RunUntil(() => guild.GuildData.name == "Lancers", 10f));
			Assert.Equal("Lancers", (string)Post(server, "guild/get_state", GameManager.SessionId, "{}")["guild"]["name"]);
		}
	}

	/// <summary>
	/// Guild: the guild's log lists what happened in the guild as the server logged it, newest first (the guild made,
	/// then renamed by its leader, Ben's join accepted, the guild's level 2 reached by the leader's 1,000 gill, Ben removed
	/// by the leader from his profile in the member list, after which Ben is in no guild).
	/// </summary>
	[Fact]
	public void GuildLogListsTheGuildsEvents()
	{
		using (var server = new GameServerProcess())
		{
			string ben = null;
			MenuBTests.StartAndOpen(server, typeof(GuildContent), () =>
			{
				int id = (int)Post(server, "guild/create_guild", GameManager.SessionId, "{\"name\":\"Knights\",\"category_id\":1,\"policy_id\":1}")["guild"]["id"];
				Post(server, "guild/update_guild_info", GameManager.SessionId, "{\"name\":\"Lancers\",\"category_id\":1,\"policy_id\":1,\"title\":\"1\"}");
				ben = (string)Post(server, "user/sign_up", null, "{}")["session_id"];
				server.Plant(ben, "{\"char_name\":\"Ben\"}");
				Post(server, "guild/propose", ben, "{\"guild_id\":" + id + "}");
				Post(server, "guild/accept", GameManager.SessionId, "{\"user_id\":" + (int)Post(server, "user/get_user", ben, "{}")["user"]["id"] + "}");
				Post(server, "guild/supply_to_guild", GameManager.SessionId, "{\"item_id\":2,\"count\":1000}");
			}, kept: "{\"level\":10,\"gill\":11000}", homeMenu: "OnGuild");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelJoinName label=\"Lancers"), 10f));
			EngineLoop.Run(2f);
			// the leader removes Ben (the second of the member list, after the leader's gift) from his profile's right menu
			Assert.True(PlayerScene.Tap("Button (GuildMemberList)", "OnRightMenuButtonGuildMemberList"));
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("MenuRecordGuildMember#2", "OnClick"));
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("Button (GuildLeave)", "OnRightMenuButtonGuildLeave"));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("Button (GuildLog)", "OnRightMenuButtonGuildLog"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelMessage label=\"「Knights」部ができました\""), 10f));
			string shown = PlayerScene.Show();
			int renamed = shown.IndexOf("labelMessage label=\"部の情報が「Lancers」に変わりました\"");
			Assert.InRange(renamed, 0, shown.IndexOf("labelMessage label=\"「Knights」部ができました\""));
			Assert.Matches("(?s)labelMessage label=\"「Ben」が退部しました\".*labelMessage label=\"部がレベル2になりました\".*labelMessage label=\"「Ben」が入部しました\".*部の情報が「Lancers」", shown);
			Assert.Null(Post(server, "guild/get_state", ben, "{}")["user_guild"]);
		}
	}

	/// <summary>
	/// Guild: a member leaves Ann's guild from its settings (leave, yes, OK): his page then says he is in no guild, her
	/// guild has one member less and its log says so; then the leader of a guild of his own with Ben closes it from its
	/// settings (close, yes, OK): he and Ben are in no guild, and the guild is no longer listed.
	/// </summary>
	[Fact]
	public void GuildLeftByAMemberThenClosedByItsLeader()
	{
		using (var server = new GameServerProcess())
		{
			string ann = null;
			MenuBTests.StartAndOpen(server, typeof(GuildContent), () =>
			{
				ann = (string)Post(server, "user/sign_up", null, "{}")["session_id"];
				server.Plant(ann, CreateNeeds);
				int id = (int)Post(server, "guild/create_guild", ann, "{\"name\":\"Lumen\",\"category_id\":1,\"policy_id\":1}")["guild"]["id"];
				Post(server, "guild/propose", GameManager.SessionId, "{\"guild_id\":" + id + "}");
				Post(server, "guild/accept", ann, "{\"user_id\":" + GameManager.UserId + "}");
			}, kept: "{\"level\":10,\"gill\":10000,\"char_name\":\"Bo\"}", homeMenu: "OnGuild");
			var guild = (GuildContent)ContentManager.NowContent;
			foreach (string action in new[] { "OnClickButtonRetreat", "OnClickButtonAbolish" })
			{
				Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelJoinMemberNumValue label=\"2人\"") && guild.IsControl(), 10f));
				EngineLoop.Run(1f);
				Assert.True(PlayerScene.Tap("buttonSetting", "OnClick"));
				Assert.True(EngineLoop.RunUntil(() => guild.subScene == GuildContent.SubScene.Setting && guild.IsControl(), 10f));
				Assert.True(PlayerScene.Tap("subSetting", action));
				EngineLoop.Run(1f);
				Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
				EngineLoop.Run(2f);
				Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
				Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelFreeStatus label=\"まだ部に入っていません\"") && guild.IsControl(), 10f));
				Assert.DoesNotContain("labelJoinMemberNumValue", PlayerScene.Show());
				if (action == "OnClickButtonRetreat")
				{
					Assert.Equal(1, (int)Post(server, "guild/get_state", ann, "{}")["guild"]["member_count"]);
					Assert.Equal("「Bo」が退部しました", (string)Post(server, "guild/get_log_histories", ann, "{}")["histories"][0]["message"]);
					// his own guild, Ben in it
					Assert.True(PlayerScene.Tap("buttonCreateGuild", "OnClick"));
					Assert.True(EngineLoop.RunUntil(() => guild.subScene == GuildContent.SubScene.CreateGuild && guild.IsControl(), 10f));
					CreateOnThePage();
					Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
					Assert.True(EngineLoop.RunUntil(() => guild.GuildData != null && guild.GuildData.name == "Knights" && guild.IsControl(), 10f));
					EngineLoop.Run(2f);
					string ben = (string)Post(server, "user/sign_up", null, "{}")["session_id"];
					Post(server, "guild/propose", ben, "{\"guild_id\":" + guild.GuildData.id + "}");
					Post(server, "guild/accept", GameManager.SessionId, "{\"user_id\":" + (int)Post(server, "user/get_user", ben, "{}")["user"]["id"] + "}");
					ann = ben;
					Assert.True(PlayerScene.Tap("Button (GuildMyGuild)", "OnRightMenuButtonGuildMyGuild"));
				}
			}
			Assert.Null(Post(server, "guild/get_state", GameManager.SessionId, "{}")["user_guild"]);
			Assert.Null(Post(server, "guild/get_state", ann, "{}")["user_guild"]);
			Assert.Equal(new[] { "Lumen" }, ((JsonArray)Post(server, "guild/get_recruiting_messages", ann, "{}")["guilds"]).Select(g => (string)g["name"]));
		}
	}

	/// <summary>
	/// Guild: the leader gives Ben a title from Ben's profile in the member list (its title button, the title typed, yes,
	/// OK): the server keeps it as Ben's, and the member list, opened again, shows it on Ben's record.
	/// </summary>
	[Fact]
	public void GuildLeaderSetsAMembersTitle()
	{
		using (var server = new GameServerProcess())
		{
			string ben = null;
			MenuBTests.StartAndOpen(server, typeof(GuildContent), () =>
			{
				int id = (int)Post(server, "guild/create_guild", GameManager.SessionId, "{\"name\":\"Knights\",\"category_id\":1,\"policy_id\":1}")["guild"]["id"];
				ben = (string)Post(server, "user/sign_up", null, "{}")["session_id"];
				Post(server, "guild/propose", ben, "{\"guild_id\":" + id + "}");
				Post(server, "guild/accept", GameManager.SessionId, "{\"user_id\":" + (int)Post(server, "user/get_user", ben, "{}")["user"]["id"] + "}");
			}, kept: CreateNeeds, homeMenu: "OnGuild");
			var guild = (GuildContent)ContentManager.NowContent;
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelJoinName label=\"Knights") && guild.IsControl(), 10f));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("Button (GuildMemberList)", "OnRightMenuButtonGuildMemberList"));
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("MenuRecordGuildMember#2", "OnClick"));
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("Button (GuildEditGuildTitle)", "OnRightMenuButtonGuildEditGuildTitle"));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Type("MenuInputDialog", "Captain"));
			Assert.True(PlayerScene.Tap("MenuInputDialog", "OnClickButton1"));
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			EngineLoop.Run(2f);
			Assert.Equal("Captain", (string)Post(server, "guild/get_state", ben, "{}")["user_guild"]["title_id"]);
			Assert.True(PlayerScene.Tap("ProfileAdditionalContent/panelRoot/RightMenu", "OnClickBack"));
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("Button (GuildMemberList)", "OnRightMenuButtonGuildMemberList"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelGuildTitle label=\"Captain\""), 10f));
		}
	}

	/// <summary>
	/// The term ranking (the other menu's ranking) opens on the user's own ranking: the current term's name, the
	/// user's rank in the title bar and the players around the user as the server ranks them by the class points earned
	/// in the term (the user, with no points yet, on the red panel; the same totals ranked otherwise); the team ranking then
	/// ranks the teams by their members' points, and the ranking in the user's team its members.
	/// </summary>
	[Fact]
	public void TermRankingShowsTheUsersRank()
	{
		using (var server = new GameServerProcess())
		{
			// Rolf of team 3 and Mia of the user's team 7 have 500 class points each: Rolf earned 80 of them in the raid term (from 2020/02/02), Mia 300
			foreach (string user in new[] { "{\"class_point\":500,\"char_name\":\"Rolf\",\"team_number\":3,\"class_point_history\":[{\"at\":1578614400,\"point\":420},{\"at\":1600000000,\"point\":80}]}",
				"{\"class_point\":500,\"char_name\":\"Mia\",\"team_number\":7,\"class_point_history\":[{\"at\":1578614400,\"point\":200},{\"at\":1600000000,\"point\":300}]}" })
			{
				server.Plant((string)Post(server, "user/sign_up", null, "{}")["session_id"], user);
			}
			MenuBTests.StartAndOpen(server, typeof(SpecRankingContent), kept: "{\"team_number\":7}", homeMenu: "OnMenu/IconRank");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelValueMoney1 label=\"3位\""), 10f));
			Assert.Contains("labelName label=\"レイドランキング\"", PlayerScene.Show());
			Assert.Equal(new[] { "Mia uiPanelBase1", "Rolf uiPanelBase2", GameManager.UserData.ReferenceValue.char_name + " RankingPanelRed" }, Records<SpecRankingContentRecordRankingRankUser>());

			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("Button (Ranking)", "OnRightMenuButtonRanking"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("Button (RankingTeam)", "OnRightMenuButtonRankingTeam"));
			Assert.True(EngineLoop.RunUntil(() => Records<SpecRankingContentRecordRankingRankTeam>().Length == 2, 10f));
			Assert.Equal(new[] { "第7小隊 uiPanelBase1", "第3小隊 uiPanelBase2" }, Records<SpecRankingContentRecordRankingRankTeam>());
			Assert.Contains("labelValueMoney1 label=\"1位\"", PlayerScene.Show());

			// and the ranking in the user's team: Mia, then the user
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("Button (Ranking)", "OnRightMenuButtonRanking"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("Button (RankingInTeam)", "OnRightMenuButtonRankingInTeam"));
			Assert.True(EngineLoop.RunUntil(() => Records<SpecRankingContentRecordRankingRankUser>().Length == 2, 10f));
			Assert.Equal(new[] { "Mia uiPanelBase1", GameManager.UserData.ReferenceValue.char_name + " RankingPanelRed" }, Records<SpecRankingContentRecordRankingRankUser>());
		}
	}

	/// <summary>
	/// Rankings: a user in no team asks for the ranking in the team: the server refuses (TEAM_NOT_JOINED), the screen shows
	/// the reason and then says the list has no team.
	/// </summary>
	[Fact]
	public void TermRankingInTeamWithoutATeam()
	{
		using (var server = new GameServerProcess())
		{
			MenuBTests.StartAndOpen(server, typeof(SpecRankingContent), homeMenu: "OnMenu/IconRank");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelName label=\"レイドランキング\""), 10f));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("Button (Ranking)", "OnRightMenuButtonRanking"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("Button (RankingInTeam)", "OnRightMenuButtonRankingInTeam"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelMessage label=\"小隊に入っていません\""), 10f));
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelRecordNone label=\"小隊に入っていないため表示できません\""), 10f));
			Assert.Empty(Records<SpecRankingContentRecordRankingRankUser>());
		}
	}

	/// <summary>The ranking's records: "name background".</summary>
	private static string[] Records<T>() where T : Component
	{
		return ((Component)ContentManager.NowContent).GetComponentsInChildren<T>().Where(r => r.name.EndsWith("(Clone)") && r.gameObject.activeInHierarchy)
			.Select(r => r.GetComponentsInChildren<UILabel>().First(l => l.name == "labelName").text + " " + r.GetComponentsInChildren<UISprite>().First(s => s.name == "spriteBg").spriteName).ToArray();
	}

	/// <summary>
	/// Rankings: after a term ranking ended, the home shows the user's result of it (the server's term ranking award: the
	/// term's name, the user's rank and the class points earned in the term) and the user closes it.
	/// </summary>
	[Fact]
	public void TermRankingResultShowsAtHome()
	{
		using (var server = new GameServerProcess())
		{
			string other = (string)Post(server, "user/sign_up", null, "{}")["session_id"];
			server.Plant(other, "{\"class_point\":500,\"class_point_history\":[{\"at\":1578614400,\"point\":200}]}");
			// 120 class points earned in the winter term (2020/01/02-01/31), 30 after it
			MenuBTests.StartAndOpen(server, typeof(HomeContent), kept: "{\"class_point\":150,\"team_number\":7,\"class_point_history\":[{\"at\":1578614400,\"point\":120},{\"at\":1600000000,\"point\":30}]}");
			// the home plays the result's event: the ended winter term: the user ranked 2nd with the term's 120 class points
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelTopTitle label=\"冬のランキング\""), 10f));
			string shown = PlayerScene.Show();
			Assert.Contains("spriteSingleRank.num0 sprite=Silver2", shown);
			Assert.Contains("spriteClassPoints.num1 sprite=Silver2", shown);
			Assert.Contains("spriteClassPoints.num2 sprite=Silver1", shown);
			// its next button closes it once the window is in
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("buttonNext", "OnEventNextScene"));
			// the home's event ends with it
			Assert.True(EngineLoop.RunUntil(() => !AdventureManager.IsPlaying, 10f));
			Assert.Null(UnityEngine.Object.FindObjectOfType<TermRankingResult>());
		}
	}

	/// <summary>
	/// Raid rooms: the home menu's raid button opens the raid rooms; the server answers the team raid in its period (raid 1080,
	/// begun), whose boss the operations room shows; the awards screen (the right menu's reward, then award) lists the raid master's awards by
	/// category: taking part, the three early downs, the finisher's.
	/// </summary>
	[Fact]
	public void RaidAwardsListTheRaidsAwards()
	{
		using (var server = new GameServerProcess())
		{
			MenuBTests.StartAndOpen(server, typeof(RaidContent), homeMenu: "OnRaid");
			var content = (RaidContent)ContentManager.NowContent;
			Assert.True(EngineLoop.RunUntil(() => content.raidData != null && content.SubSceneId == RaidContent.SubScene.OperationsRoomIn, 20f));
			Assert.Equal(1080, content.raidData.id);
			// the operations room names the boss
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelEnemyName label=\"ベヒーモス\""), 10f));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("Button (Reward)", "OnRightMenuButtonReward"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("Button (Award)", "OnRightMenuButtonAward"));
			Assert.True(EngineLoop.RunUntil(() => content.SubSceneId == RaidContent.SubScene.Award, 10f));
			Func<string> awards = () => string.Join(",", content.GetComponentsInChildren<RaidContentRecordAwardItem>().Where(r => r.name.EndsWith("(Clone)"))
				.Select(r => r.GetComponentsInChildren<UILabel>().First(l => l.name == "labelName").text + " " + r.GetComponentsInChildren<UILabel>().First(l => l.name == "labelItemNum").text));
			Assert.True(EngineLoop.RunUntil(() => awards() != string.Empty, 10f), PlayerScene.Show());
			Assert.Equal("ポーション ×1,ポーション ×3,ポーション ×2,ポーション ×1,ブロードソード ×1", awards());
		}
	}

	/// <summary>
	/// Guild: the own guild page, on its first open, shows the member count, the leader's name, the user's title (the
	/// leader's) and his rank by what the members gave (the sole member's: 1); a guild member gives gill to the guild from it: the amount turned on the drum picker's
	/// digit drums by dragging them (30: the tens drum three cells up), then given; the server takes the gill and adds
	/// the guild_points row's points and money, and the dialog shows the guild's points before and after.
	/// </summary>
	[Fact]
	public void GuildContributeGillTurnedOnTheDrum()
	{
		using (var server = new GameServerProcess())
		{
			MenuBTests.StartAndOpen(server, typeof(GuildContent), () => Post(server, "guild/create_guild", GameManager.SessionId,
				"{\"name\":\"Knights\",\"category_id\":1,\"policy_id\":1,\"introduction_comment\":\"\",\"principal_comment\":\"\"}"), kept: "{\"level\":10,\"gill\":10500,\"char_name\":\"Ann\"}", homeMenu: "OnGuild");
			var guild = (GuildContent)ContentManager.NowContent;
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelJoinName label=\"Knights") && guild.IsControl(), 10f));
			string page = PlayerScene.Show();
			Assert.Contains("labelJoinMemberNumValue label=\"1人\"", page);
			Assert.Contains("labelJoinLeaderValue label=\"Ann\"", page);
			Assert.Contains("labelJoinGuildTitleValue label=\"団長\"", page);
			Assert.Contains("labelJoinRankValue label=\"1\"", page);
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("subMyGuild", "OnClickButtonContributeGil"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("dialogContribute", "OnClickButtonSelectNum"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Drag("drumPickerMoney2/DrumPicker/Panel (SelectObjs)/Center/Object 00", new Vector2(0f, 300f)));
			EngineLoop.Run(1f);
			Assert.Contains("labelNowValue label=\"30\"", PlayerScene.Show());
			Assert.True(PlayerScene.Tap("DrumPickerDialog", "OnClickButton1"));
			EngineLoop.Run(2f);
			Assert.Contains("labelContributeNumValue label=\"30\"", PlayerScene.Show());
			Assert.True(PlayerScene.Tap("dialogContribute", "OnClickButtonContribute"));
			Assert.True(EngineLoop.RunUntil(() => guild.GuildData.guild_point == 30, 10f));
			Assert.Contains("labelResultGuildPointValueAdd label=\"(+30)\"", PlayerScene.Show());
			Assert.Equal(470, GameManager.UserData.Value.gill);
			JsonObject kept = Post(server, "guild/get_state", GameManager.SessionId, "{}");
			Assert.Equal(30, (long)kept["guild"]["guild_point"]);
			Assert.Equal(30, (long)kept["guild"]["guild_money"]);
		}
	}

	/// <summary>A message straight to the server stand-in, as another client (or this one) sends it.</summary>
	internal static JsonObject Post(GameServerProcess server, string route, string session, string body)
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
}
