using System;
using UnityEngine;
using Xunit;

/// <summary>J40–J42 (field): the story adventure, avatars and character make, the 3D areas.</summary>
public class FieldTests
{
	/// <summary>
	/// The game from its start to the title with the server stand-in, the start button tapped (the user signs up
	/// and logs in), the masters in; the resident adventure manager added as the game's scene holds it.
	/// </summary>
	private static void StartAndLogIn(GameServerProcess server)
	{
		Game.Start();
		PlayerScene.SetServerHost(server.Host);
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f));
		EngineLoop.Run(2f);
		Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
		Assert.True(EngineLoop.RunUntil(() => GameManager.IsSession && !string.IsNullOrEmpty(ContentManager.NowContentId) && ContentManager.NowContentId != "TitleContent", 60f));
		// the log-in has loaded the masters and the user, and opened the opening's first content
		EngineLoop.Run(2f);
		// the raid job the user took (the scenario's <job> tag names it)
		GameManager.RaidStatusData.ReferenceValue.user_raid.job_id = Job.Knight;
		if (AdventureManager.instance == null)
		{
			ResidentRoot.Add(new GameObject("AdventureManager", typeof(AdventureManager)));
		}
		EngineLoop.Step();
	}

	/// <summary>
	/// J40: the resident AdventureManager plays the sample pack (Resources/MP/Event/Data/sample_adventure.txt,
	/// event 1000001 of events.csv) to its end: lines read by tapping the window, a choice, a picture.
	/// </summary>
	[Fact]
	public void StoryScriptPlaysToItsEnd()
	{
		using (var server = new GameServerProcess())
		{
			StartAndLogIn(server);
			bool finished = false;
			AdventureManager.PlayEvent(1000001L, () => finished = true);
			Assert.True(EngineLoop.RunUntil(() => AdventureManager.instance.adventurePanel != null && AdventureManager.instance.adventurePanel.isStart, 10f));
			// the adventure prefab's inspector values (the prefab is not in the project): the panel's fade and the
			// character's fade call back the panel and the character sprite when they end
			AdventurePanel panel = AdventureManager.instance.adventurePanel;
			panel.fadeTween.AddCallback(iTweenSettingBase_Callback.CALLBACK_TYPE.ON_COMPLETE, panel.gameObject, "OnCompleteFade");
			panel.characterSprite.fadeTween.AddCallback(iTweenSettingBase_Callback.CALLBACK_TYPE.ON_COMPLETE, panel.characterSprite.gameObject, "OnCompleteCharacterFade");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("ようこそ。"), 10f), PlayerScene.Show());

			// lines are read by tapping the message window; the choice "一緒に行く" leads to t03, not t04
			bool sawPicture = false;
			bool sawChosenLine = false;
			for (int i = 0; i < 30 && !finished; i++)
			{
				if (PlayerScene.Show().Contains("一緒に行く"))
				{
					Assert.True(PlayerScene.Tap("mPartsParent/mPartsPrefab", "OnSelect"));
				}
				else if (PlayerScene.FindActive("mAdventurePanel/GameObject") != null)
				{
					// the picture is up: a tap anywhere hides it
					sawPicture = true;
					Assert.True(PlayerScene.Tap("mAdventurePanel/GameObject", "OnClick"));
				}
				else
				{
					PlayerScene.Tap("mMessageWindow", "OnClick");
				}
				EngineLoop.Run(1f);
				sawChosenLine |= PlayerScene.Show().Contains("じゃあ一緒に行こう。");
				Assert.DoesNotContain("あとで会おうね。", PlayerScene.Show());
			}
			Assert.True(sawChosenLine);
			Assert.True(sawPicture);
			Assert.True(finished);
			Assert.False(AdventureManager.IsPlaying);
		}
	}

	/// <summary>
	/// J42: a made character — the new user's make data with the default looks of the chosen sex and a name (as
	/// CharacterMakeContentAvatar builds it) gives its avatar (AvatarController.Create from its AvatarInformation:
	/// the body model), and the make step's message (CharacterMakeContent.GotoNextScene: user/make_char) has the
	/// server store it: the user it answers with carries the name, sex and voice.
	/// </summary>
	[Fact]
	public void MadeCharacterGetsItsAvatarAndIsStored()
	{
		using (var server = new GameServerProcess())
		{
			StartAndLogIn(server);
			CharMakeData make = CharMakeData.Create(GameManager.UserData.Value, null, null);
			make.SetupDefault(Sex.Woman);
			make.char_name = "Rena";
			make.voice = 3;

			AvatarController avatar = null;
			AvatarController.Create(make.avatarInformation, created => avatar = created);
			Assert.True(EngineLoop.RunUntil(() => avatar != null && !avatar.Loading, 10f));
			Assert.NotNull(avatar.transform.Find("Body"));

			MessageResultCodeUtility.AfterExpectAction? after = null;
			var message = new MessageUserMakeChar(make, null);
			message.appeal = true;
			var menu = new GameObject("menu");
			Utility.GetStaticMonoBehaviour().StartCoroutine(MenuMessage.Run(message, MenuMessage.ErrorAction.Cont, menu, null, null, "error", action => after = action));
			Assert.True(EngineLoop.RunUntil(() => after != null, 20f));
			Assert.Equal(MessageResultCodeUtility.AfterExpectAction.Success, after);
			Assert.Equal("Rena", GameManager.UserData.Value.char_name);
			Assert.Equal(Sex.Woman, GameManager.UserData.Value.sex);
			Assert.Equal(3, GameManager.UserData.Value.voice);
		}
	}
}
