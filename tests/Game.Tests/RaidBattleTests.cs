using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// Raid battle (the opening tutorial's raid): a new user's start opens the opening Behemoth raid; it runs through
/// RaidMissionControllerAIController to its time-up, which saves the tutorial's next step on the server and opens the
/// tutorial home. The team raid starts from the raid rooms.
/// </summary>
public class RaidBattleTests
{
	[Fact]
	public void OpeningRaidRunsToItsTimeUpThenTheTutorialHomeOpens()
	{
		using (var server = new GameServerProcess())
		{
			Game.Start();
			PlayerScene.SetServerHost(server.Host);
			Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 20f));
			EngineLoop.Run(3f);
			// the title's device warning closed with its OK, then the start button
			Assert.True(PlayerScene.Tap("buttonOk", "OnClick"));
			Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
			FieldTests.MakeCharacter("Rena", "Type_01");

			Assert.True(EngineLoop.RunUntil(() => MissionController.Instance != null && MissionController.Instance.inBattle, 60f));
			Assert.Equal("OpeningRaidMissionContent", ContentManager.NowContentId);
			Assert.Equal(500, GameManager.GetTutorialState(TutorialType.Basic));
			// the raid's platoon, which RaidMissionAbility reads each battle frame
			Assert.NotNull(RaidMissionAbility.Instance.combatantPlatoon);
			float start = Time.time;
			// the companion (NPC 1, friend_npcs row 1) stands with its HP and attacks the boss
			PlayerCharacterOnMission friend = MissionController.Instance.friendA;
			Assert.True(EngineLoop.RunUntil(() => friend.state == PlayerCharacterOnMission.PlayerState.AutoAttacking, 20f));
			EnemyCommonData boss = MissionController.Instance.objectives[0].enemyInstances[0].GetComponent<EnemyCommonData>();
			// each of its four slots (Ultima, Fire, Blizzard, Thunder), pressed as soon as it is ready, prepares its magic at the
			// player's hands and runs its ability's effect; Fire's, Blizzard's and Thunder's missile flies to the boss and hits him
			foreach (var (slot, effect) in AbilityManager.Instance.abilitySlotButtons.Zip(new[] { "AbilityEffect_1001", "AbilityEffect_1101", "AbilityEffect_1201", "AbilityEffect_1301" }))
			{
				Assert.True(EngineLoop.RunUntil(() =>
				{
					slot.OnPress(true);
					return GameObject.Find(effect) != null;
				}, 15f), effect);
				if (effect != "AbilityEffect_1001")
				{
					Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectsOfType<Missile>().Length > 0, 10f), effect);
					float hp = boss.attribute.HP;
					Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectsOfType<Missile>().Length == 0, 5f), effect + ": its missile never hit");
					Assert.True(boss.attribute.HP < hp, effect);
				}
			}
			// the companion, alive, invokes its Ultima, whose end runs the raid's time out (1 s left) before its 60 s
			// (raids.csv battle_time); the opening raid is never cleared
			Assert.True(EngineLoop.RunUntil(() => friend.state == PlayerCharacterOnMission.PlayerState.UseAbility, 60f));
			Assert.True(friend.attribute.HP > 0);
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "TutorialHomeContent", 120f));
			Assert.True(Time.time - start < 60f);
			Assert.True(RaidMissionTimeoutMonitor.Instance.TimeLeft < 0f);
			Assert.Equal(1000, GameManager.GetTutorialState(TutorialType.Basic));

			// the server keeps the step (user/get_tutorial_states)
			using (var http = new HttpClient())
			{
				var request = new HttpRequestMessage(HttpMethod.Post, server.Url + "android/user/get_tutorial_states") { Content = new StringContent("{}", Encoding.UTF8, "application/json") };
				request.Headers.Add("X-FL-SessionId", GameManager.SessionId);
				var reply = (JsonObject)JsonNode.Parse(http.Send(request).Content.ReadAsStringAsync().Result);
				Assert.Equal(1000, (int)reply["tutorial_states"]["1"]);
			}
		}
	}

	/// <summary>
	/// Raid battle (the team raid): raid 1080 is in its period (raids.csv). A user's first visit to the raid rooms (the home's
	/// raid button) puts him in a platoon at the raid's start levels (the server) and walks the rooms' tutorial; the
	/// go-to-raid button opens the difficulty select (its tutorial); the low difficulty goes to the friend page, two guests
	/// picked and GO: the server opens the raid's transaction (the raid in its period, the difficulty's level, the two
	/// companions) and SampleRaidMissionContent opens with it; the party walks to the boss's entrance and the battle
	/// runs to its time-up. Its game over extends the time for a crystal, then, at the next time-up, gives up: the raid's
	/// result (its tutorial line, the result and battle friend pages) leads back to the raid rooms; the server keeps the
	/// crystal taken, the member's battle and his damage to the boss.
	/// </summary>
	[Fact]
	public void TeamRaidStartsFromTheRaidRooms()
	{
		using (var server = new GameServerProcess())
		{
			// two other users with a sword (the friend page's guests)
			foreach (string name in new[] { "Rolf", "Mia" })
			{
				server.Plant((string)MenuBGuildTests.Post(server, "user/sign_up", null, "{}")["session_id"], "{\"char_name\":\"" + name + "\",\"equipment\":{\"weapon_item_id\":1,\"clothes_item_id\":0,\"hat_item_id\":0,\"glasses_item_id\":0,\"mask_item_id\":0,\"accessory1_item_id\":0,\"accessory2_item_id\":0},"
					+ "\"user_equippable_items\":[{\"id\":1,\"item_id\":101,\"level\":1,\"exp\":0,\"limit_over\":0,\"removed_at\":null}]}");
			}
			// (the summon, 58001, in his deck's first chain)
			MenuBTests.StartAndOpen(server, typeof(RaidContent), kept: "{\"user_abilities\":[{\"id\":4,\"item_id\":58001,\"level\":1,\"exp\":0,\"limit_over\":0,\"removed_at\":null}],"
				+ "\"decks\":[{\"deck_id\":1,\"name\":\"Style 1\",\"strength\":0,\"slots\":[{\"kind\":0,\"user_ability_ids\":[]},{\"kind\":0,\"user_ability_ids\":[4]}]}]}", homeMenu: "OnRaid");
			// the tutorial: its navigations (a tap each), the job and job ability explanations (OK), the platoon detail dialog (back)
			string nav = "mNavigationMenu OnClick";
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("mNavigationMenu") != null, 20f));
			Tap(Enumerable.Repeat(nav, 7).Append("dialogDescriptionJob OnClickButtonOk").Concat(Enumerable.Repeat(nav, 5)).Append("dialogDescriptionJob OnClickButtonOk")
				.Concat(Enumerable.Repeat(nav, 5)).Append("dialogPlatoonDetail OnClickButtonBack").Concat(Enumerable.Repeat(nav, 5)));
			var content = (RaidContent)ContentManager.NowContent;
			Assert.True(EngineLoop.RunUntil(() => content.SubSceneId == RaidContent.SubScene.OperationsRoomIn && content.IsControl(), 10f));
			Assert.Equal(-1, GameManager.GetTutorialState(TutorialType.Raid_OperationsRoom_In));
			Assert.True(PlayerScene.Tap("spriteButtonGoToRaid", "OnClick"));
			Tap(Enumerable.Repeat(nav, 4));
			Func<MenuRecordRaidDifficulty> low = () => UnityEngine.Object.FindObjectsOfType<MenuRecordRaidDifficulty>().FirstOrDefault(r => r.gameObject.activeInHierarchy && r.Difficulty == RaidContent.Difficulty.LEVEL_LOW);
			Assert.True(EngineLoop.RunUntil(() => low() != null && content.IsControl(), 10f));
			Assert.True(PlayerScene.Tap(low().name, "OnClick"));
			Func<string, MenuRecordMemberCandidate> guest = name => Array.Find(UnityEngine.Object.FindObjectsOfType<MenuRecordMemberCandidate>(), r => r.infoFriend != null && r.infoFriend.user.char_name == name && r.gameObject.activeInHierarchy);
			Assert.True(EngineLoop.RunUntil(() => content.SubSceneId == RaidContent.SubScene.Friend && guest("Rolf") != null && guest("Mia") != null, 10f));
			// (the friend page asks for two)
			Tap(new[] { "MenuSimpleDialog OnClickButton1" });
			foreach (string name in new[] { "Rolf", "Mia" })
			{
				Assert.True(PlayerScene.Tap(guest(name).name, "OnClick"));
				EngineLoop.Run(2f);
			}
			Assert.True(PlayerScene.Tap("RightMenu", "OnClickGo"));

			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "SampleRaidMissionContent" && MissionController.Instance != null && MissionController.Instance.missionStartRecieveData != null, 60f));
			MissionController.MissionStartRecieveData started = MissionController.Instance.missionStartRecieveData;
			Assert.Equal(1080, started.raidExtraData.raid_id);
			Assert.Equal(1, started.raidExtraData.raid_level);
			Assert.Equal(1, started.raidExtraData.team_number);
			Assert.Equal("Rolf", started.companyData1.userProfileData.char_name);
			Assert.Equal("Mia", started.companyData2.userProfileData.char_name);
			// the party walks to the boss's entrance and the battle runs to its time-up (raids.csv battle_time 60): the game over opens, titled time up
			MissionController mission = MissionController.Instance;
			Assert.True(EngineLoop.RunUntil(() => mission.inBattle, 60f), "player at " + mission.thePlayer.Position);
			EnemyCommonData boss = mission.objectives[0].enemyInstances[0].GetComponent<EnemyCommonData>();
			int hp = (int)boss.attribute.HP;
			float start = Time.time;
			// the limit break's gauge full (the hits' charge), its button tapped: the player's AI invokes the limit-break
			// ability (AbilityEffect_0001), which deals the boss its damage (attack power × 5.5)
			PlayerCharacterOnMission player = mission.thePlayer;
			LimitBreak limitBreak = player.attribute.limitBreak;
			while (!limitBreak.canBreakLimit())
			{
				limitBreak.ChargeByHit();
			}
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Tap("limitButton", "OnClick") && !limitBreak.canBreakLimit(), 10f), "state " + player.state);
			float before = boss.attribute.HP;
			Assert.True(EngineLoop.RunUntil(() => player.ability.CurrentAbilityEffect is AbilityEffect_0001, 5f), "state " + player.state);
			Assert.True(EngineLoop.RunUntil(() => boss.attribute.HP <= before - (int)(player.attribute.ATTACK_POWER * 5.5f), 5f), "boss HP " + boss.attribute.HP + " of " + before);
			// its hit's blood bursts on the boss and over the camera
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("cam_blood") != null, 5f), "no limit break blood");
			Assert.True(EngineLoop.RunUntil(() => !AbilityManager.Instance.isInLimitBreakSequence, 10f), "state " + player.state);
			// the summon pressed: its invoke reads the raid's id as no mission, and the NPC comes
			Assert.True(EngineLoop.RunUntil(() =>
			{
				AbilityManager.Instance.abilitySlotButtons[0].OnPress(true);
				return mission.summonedNpcList.Count > 0;
			}, 10f), "no NPC summoned");
			// the boss invokes its abilities (raid_enemies 801: the nail, the tail spin)
			Assert.True(EngineLoop.RunUntil(() => boss.abilityController.CurrentAbilityEffect != null, 30f), "the boss invoked no ability");
			Assert.True(EngineLoop.RunUntil(() => mission.gameOverContent != null && mission.gameOverContent.isStart, 120f), "time left " + RaidMissionTimeoutMonitor.Instance.TimeLeft);
			Assert.True(Time.time - start >= 60f);
			Assert.True(mission.gameOverContent.timeUpTitle.gameObject.activeSelf);

			// extend for a crystal (the server takes it: raid/continue_play), the battle goes on to its next time-up
			Tap(new[] { "buttonYes OnClickButton1", "MenuSimpleDialog OnClickButton1" });
			Assert.True(EngineLoop.RunUntil(() => mission.gameOverContent == null && RaidMissionTimeoutMonitor.Instance.TimeLeft > 50f, 10f));
			Assert.Equal(49, (int)MenuBGuildTests.Post(server, "user/get_user", GameManager.SessionId, "{}")["user"]["free_crystal"]);
			Assert.True(EngineLoop.RunUntil(() => mission.gameOverContent != null && mission.gameOverContent.isStart, 120f));
			int lost = hp - (int)boss.attribute.HP;
			Assert.True(lost > 0, "the boss lost no HP");
			// give up (twice asked): the result saves the raid (raid/save_transaction_get_rank), its pages lead back to the raid rooms
			Tap(new[] { "buttonNo OnClickButton2" });
			EngineLoop.Run(3f);
			Tap(new[] { "buttonNo OnClickButton2" });
			// (the next button once it has come in: its collider is on before)
			Func<bool> next = () => PlayerScene.FindActive("colliderCommonButton")?.GetComponent<BoxCollider>().enabled == true
				&& ((TweenPosSprite)typeof(MissionResultContent).GetField("tweenPosCommonButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(ContentManager.NowContent)).dispIn;
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContent is MissionResultContent && next(), 30f), ContentManager.NowContentId);
			// it sends the HP the boss lost
			int damage = ((MissionResultContent)ContentManager.NowContent).contentDelivery.raid_enemy_damage;
			Assert.Equal(lost, damage);
			// the result page, then the battle friend page
			Tap(new[] { "colliderCommonButton OnClickCommonButton" });
			Assert.True(EngineLoop.RunUntil(next, 10f));
			Tap(new[] { "colliderCommonButton OnClickCommonButton" });
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "RaidContent", 30f));
			// the server keeps the member's battle and his damage to the platoon's boss
			JsonObject status = MenuBGuildTests.Post(server, "raid/get_status", GameManager.SessionId, "{}");
			Assert.NotNull(((JsonArray)status["team_members"]).Single(m => (int)m["user_id"] == GameManager.UserData.Value.id)["battled_at"]);
			Assert.Equal(100000 - lost, (long)status["raid_enemy_hp"]);
		}
	}

	/// <summary>Taps "object handler" one after another, as a user (two seconds apart).</summary>
	private static void Tap(IEnumerable<string> taps)
	{
		int i = 0;
		foreach (string tap in taps)
		{
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap(tap.Substring(0, tap.LastIndexOf(' ')), tap.Substring(tap.LastIndexOf(' ') + 1)), tap + " (tap " + (i++) + ")");
		}
	}
}
