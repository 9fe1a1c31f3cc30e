using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// J33 (the opening tutorial's raid): a new user's start opens the opening Behemoth raid; it runs through
/// RaidMissionControllerAIController to its time-up, which saves the tutorial's next step on the server and opens the
/// tutorial home.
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
			// the raid's time (raids.csv battle_time 60) runs out; the opening raid is never cleared
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "TutorialHomeContent", 120f));
			Assert.True(Time.time - start >= 60f);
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
}
