using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The field: the story adventure, avatars and character make, the 3D areas.</summary>
public class FieldTests
{
	/// <summary>
	/// The game from its start to the title with the server stand-in, the start button tapped (the user signs up
	/// and logs in), the masters in.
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
	}

	/// <summary>
	/// A user opens the open space from the home (as the home menu's area button does) once the home's pop-ups are
	/// closed; the area prefab's inspector values are the player scene's. On this first visit the area's tutorial view
	/// shows its two pictures (blank placeholders, loaded as external resources), a tap closing each; the area then
	/// keeps the tutorial seen.
	/// </summary>
	internal static OpenSpaceContent OpenArea(GameServerProcess server)
	{
		string folder = MenuATests.SignUp(server);
		MenuATests.LogInAgain(folder);
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("RollBook") != null, 20f), PlayerScene.Show());
		EngineLoop.Run(2f);
		MenuAHomeTests.CloseLoginBonus();
		MenuAHomeTests.CloseDeviceWarning();

		// the home menu's map button opens the area map, whose open space icon opens the open space
		Assert.True(PlayerScene.Tap("mHomeMenu", "OnMap"));
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("objectOpenspace") != null, 10f), PlayerScene.Show());
		EngineLoop.Run(1f);
		Assert.True(PlayerScene.Tap("objectOpenspace", "OnClick"));
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("mTutorialImage02/TutorialImage/Texture (Enemy)") != null, 20f), PlayerScene.Show());
		EngineLoop.Run(1f);
		Assert.NotNull(PlayerScene.FindActive("mTutorialImage01/TutorialImage/Texture (Enemy)").GetComponent<UITexture>().mainTexture);
		Assert.True(PlayerScene.Tap("mPanelTutorial01", "ClickOK"));
		Assert.Null(PlayerScene.FindActive("mPanelTutorial01"));
		Assert.True(PlayerScene.Tap("mPanelTutorial02", "ClickOK"));
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContent is OpenSpaceContent open && open.isFullInitialised, 20f), ContentManager.NowContentId);
		Assert.Null(PlayerScene.FindActive("EvlatroTutorialView"));
		Assert.Equal(-1, GameManager.GetTutorialState(TutorialType.Evlatro));
		return (OpenSpaceContent)ContentManager.NowContent;
	}

	private static GameObject Child(Transform parent, string name, Vector3 position)
	{
		var child = new GameObject(name);
		child.transform.parent = parent;
		child.transform.position = position;
		return child;
	}

	private static object Field(object target, string name, object value = null)
	{
		var f = target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
		if (value != null)
		{
			f.SetValue(target, value);
		}
		return f.GetValue(target);
	}

	/// <summary>
	/// 3D areas: the open space opens from the home: its map (the field map of the area's key), the player's avatar at the
	/// area's start point, the area's menu; a tap on the ground (the ray from the area camera through the touch hits
	/// the map's ground) sends the player there: the player's AI takes the way to the tapped point and turns to it.
	/// (The steps themselves come from the run animation's root motion, which the engine stand-in's animator lacks.)
	/// The area menu's map then opens another area (the salon, on its map).
	/// </summary>
	[Fact]
	public void AreaOpensAndThePlayerGoesWhereTapped()
	{
		using (var server = new GameServerProcess())
		{
			OpenSpaceContent area = OpenArea(server);
			Assert.Equal("ope01_01", MapManager.instance.key);
			Assert.NotNull(area.player.controller);
			Assert.NotNull(area.menuContent);
			// the player has walked to the start point and waits for taps
			Assert.True(EngineLoop.RunUntil(() => area.player.joystic.isCameraControll && area.player.aiController.DebugLogText().Contains("State = TapWait"), 10f));
			Vector3 start = area.player.transform.position;

			// a tap on the ground right of the player: the player's AI takes the way to the tapped point and turns to it
			UICamera.currentTouch.pos = new Vector2(Screen.width * 0.8f, Screen.height / 2f);
			Assert.True(PlayerScene.Tap("mCameraController", "OnClick"));
			Assert.True(area.player.isMove);
			Vector3 tapped = area.player.waypoint.transform.position;
			Assert.True(tapped.x > 1f && tapped.z > start.z, tapped.ToString());
			EngineLoop.Run(0.3f);
			var path = (List<Vector3>)Field(area.player.pathManager, "movePath");
			Assert.Equal(tapped, path[path.Count - 1]);
			Vector3 toTapped = tapped - area.player.transform.position;
			toTapped.y = 0f;
			Assert.True(Vector3.Angle(area.player.transform.forward, toTapped) < 5f, area.player.transform.forward + " " + toTapped);

			// the area menu's map: the salon's icon opens the salon, on its own map
			Assert.True(PlayerScene.Tap("mMenu", "OnMap"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("objectSalon", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContent is SalonContent salon && salon.isFullInitialised, 20f), ContentManager.NowContentId);
			Assert.Equal("sal01_01", MapManager.instance.key);
		}
	}

	/// <summary>
	/// 3D areas and the story adventure: an NPC of the area is talked to and its story plays to its end. The NPC popping up at the area's
	/// point 1 (the quest manager's popup table puts it there from requirement row 1940 of requirement_normal_events:
	/// NPC 1, event 1000001, the sample adventure) stands there with its icon; a tap on it sends the player to the NPC's
	/// stop point, the player talks to the NPC (its adventure starter starts the event: the camera moves in, the event
	/// plays through the quest manager's AdventureManager). The story's lines are read by tapping the window, the
	/// choice "一緒に行く" leads to its line (not the other one's), a picture is shown and closed; at its end the event is
	/// sent as seen (with the choice's result), the server keeps it, the NPC's talk goes on to its next event for the
	/// time of day, and the player waits for taps again; on the next start's visit the NPC stands there with that event.
	/// </summary>
	[Fact]
	public void NpcTalkPlaysItsStoryToTheEnd()
	{
		using (var server = new GameServerProcess())
		{
			OpenSpaceContent area = OpenArea(server);
			Assert.True(EngineLoop.RunUntil(() => area.player.joystic.isCameraControll && area.player.aiController.DebugLogText().Contains("State = TapWait"), 10f));
			Assert.NotNull(area.adventurePoints.transform.Find("Point_1/npc001_evlatro"));

			// a tap on the NPC: the player goes to its stop point and talks to it
			Assert.True(PlayerScene.Tap("Point_1 Character Touch Collider", "OnClick"));
			Assert.True(area.player.isMove);
			Assert.Equal("stop", area.player.waypoint.name);
			// (no root motion in the stand-in: the player's AI ends the walk when it stops getting closer, and talks)
			Assert.True(EngineLoop.RunUntil(() => AdventureManager.IsPlaying, 15f));
			Assert.True(area.player.isEvent);
			Assert.True(QuestManager.IsInProgress);
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("ようこそ。"), 10f), PlayerScene.Show());

			bool sawPicture = false;
			bool sawChosenLine = false;
			for (int i = 0; i < 30 && AdventureManager.IsPlaying; i++)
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
			Assert.False(AdventureManager.IsPlaying);
			Assert.True(EngineLoop.RunUntil(() => !QuestManager.IsInProgress, 10f));
			EventStatusData seen = GameManager.EventStatuses.GetListItemAtType(1000001L);
			Assert.True(seen.IsCleared);
			Assert.Equal(GlobalDefinition.EVENT_SELECT_RESULT_START_ID, seen.LastResult);
			// row 1940 does not repeat; the NPC's talk event row 1060 (requirement_talk_events) goes on with the next event of
			// its chain for the time of day (morning 1060001, evening 1060002, night 1060003), which needs 1000001 seen
			long next = 1060000 + TimeSlotDatabase.GetTimeSlot(GameManager.GameTime).id;
			Assert.Equal(next, QuestManager.NpcPopupTable.Single(p => p.npcId == 1).requirementData.event_id);
			Assert.True(EngineLoop.RunUntil(() => area.player.aiController.DebugLogText().Contains("State = TapWait") && !area.player.isEvent, 10f), area.player.aiController.DebugLogText());

			// the next start (a new player has no NPC placed yet): the log-in places them again, the open space shows NPC 1
			// with that event, whose story plays to its end and is saved seen
			((System.Collections.IDictionary)typeof(QuestManager).GetField("npcPopupTables", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).Clear();
			MenuATests.LogInAgain(Application.persistentDataPath, closeBonus: true);
			MenuAHomeTests.CloseDeviceWarning();
			Assert.True(PlayerScene.Tap("mHomeMenu", "OnMap"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("objectOpenspace") != null, 10f), PlayerScene.Show());
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("objectOpenspace", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContent is OpenSpaceContent again && again.isFullInitialised && again.adventurePoints.transform.Find("Point_1/npc001_evlatro") != null, 20f), PlayerScene.Show());
			EngineLoop.Run(5f);
			Assert.True(PlayerScene.Tap("Point_1 Character Touch Collider", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => AdventureManager.IsPlaying, 15f));
			for (int i = 0; i < 10 && AdventureManager.IsPlaying; i++)
			{
				PlayerScene.Tap("mMessageWindow", "OnClick");
				EngineLoop.Run(1f);
			}
			Assert.True(EngineLoop.RunUntil(() => !QuestManager.IsInProgress && GameManager.EventStatuses.GetListItemAtType(next).IsCleared, 10f));
		}
	}

	/// <summary>
	/// The story's honey sight: a tap's bond points come from a group drawn by the event's group weights. With all the
	/// weight on group 1 (the other groups weigh 0 and give 0 points), every tap gets group 1's points.
	/// </summary>
	[Fact]
	public void HoneySightTapGetsTheWeightedGroupsPoints()
	{
		Game.Start();
		Assert.True(EngineLoop.RunUntil(() => AdventureManager.instance != null, 10f));
		AdventureManager.instance.eventCommon = new EventData { bond_hit_group1_weight = 1, bond_hit_group1_min = 5, bond_hit_group1_max = 5, bond_hit_group4_weight = 1 };
		var sight = new GameObject("sight").AddComponent<AdventurePanelTokimeKillsight>();
		Field(sight, "kizunaGauge", new GameObject("gauge").AddComponent<AdventurePanelKizunaGauge>());
		sight.SetEventData();
		var getPoint = typeof(AdventurePanelTokimeKillsight).GetMethod("GetKizunaPoint", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		for (int i = 0; i < 10; i++)
		{
			Assert.Equal(5, getPoint.Invoke(sight, null));
		}
	}

	/// <summary>
	/// Character make from the player: a new user's start opens character make (the tutorial's step before the opening raid). The
	/// user taps the steps' buttons as the player does: the male shape, the third voice, the spear (the avatar is rebuilt
	/// with the male hair and the spear of the initial items), types a name, goes on: the make step sends the character,
	/// the server keeps it and gives the user the chosen items; the first gacha's free draw and its OK start the game
	/// again (the log-in, then the tutorial's step): the opening raid opens, the user owning and wearing the spear.
	/// </summary>
	[Fact]
	public void NewUserMakesTheCharacterAndOwnsTheChosenWeapon()
	{
		using (var server = new GameServerProcess())
		{
			Game.Start();
			PlayerScene.SetServerHost(server.Host);
			Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f));
			EngineLoop.Run(3f);
			Assert.True(PlayerScene.Tap("buttonOk", "OnClick"));
			Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
			CharMakeData made = MakeCharacter("Rena", "Type_02");
			Assert.Equal(920, made.weapon_item_id);
			Assert.Equal(924, made.hair_item_id);
			Assert.Equal(3, made.voice);
			// the user the server stored and answered with
			Assert.Equal("Rena", GameManager.UserData.Value.char_name);
			Assert.Equal(Sex.Man, GameManager.UserData.Value.sex);
			Assert.Equal(3, GameManager.UserData.Value.voice);
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "OpeningRaidMissionContent", 60f), ContentManager.NowContentId);
			OwnedEquippableItemData weapon = GameManager.EquippableItems.ReferenceValue.Single(i => i.id == GameManager.UserData.ReferenceValue.equipment.weapon_item_id);
			Assert.Equal(920, weapon.item_id);
			Assert.Equal(WeaponCategory.Spear, GameManager.UserData.ReferenceValue.avatarInformation.weaponCategory);
		}
	}

	/// <summary>
	/// Looks change (character make opened as the profile opens it, paid with a crystal): past the shape, the voice and
	/// the name steps, its dialog's change button sends the change and the dialog turns to its result. Again with the
	/// server gone: the request fails (the connection error shown) and the dialog shows no result.
	/// </summary>
	[Fact]
	public void LooksChangeShowsItsResultOnlyWhenTheServerTakesIt()
	{
		using (var server = new GameServerProcess())
		{
			var delivery = new CharacterMakeContentDelivery(false, 0, CharacterMakeDeliveryType.MyProfile, null, null);
			MenuBTests.StartAndOpen(server, typeof(CharacterMakeContent), delivery: delivery);
			Action change = () =>
			{
				var c = (CharacterMakeContent)ContentManager.NowContent;
				Assert.True(EngineLoop.RunUntil(() => c._currentStep == MakeStep.SELECT_SHAPE && !c.isControlMask, 60f), c._currentStep.ToString());
				EngineLoop.Run(3f);
				foreach (MakeStep next in new[] { MakeStep.SELECT_VOICE, MakeStep.INPUT_NAME, MakeStep.CONFIRMING })
				{
					Assert.True(c._currentStep != MakeStep.INPUT_NAME || PlayerScene.Type("_inputNameStep", "Rena"));
					Assert.True(PlayerScene.Tap("mNextButton", "OnNext"));
					Assert.True(EngineLoop.RunUntil(() => c._currentStep == next && !c.isControlMask, 10f), c._currentStep.ToString());
					EngineLoop.Run(2f);
				}
				// the last next opens the dialog
				Assert.True(PlayerScene.Tap("mNextButton", "OnNext"));
				Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("groupButtonExtension") != null, 10f));
				EngineLoop.Run(2f);
				Assert.True(PlayerScene.Tap("groupButtonExtension", "OnClickButtonChange"));
				EngineLoop.Run(5f);
			};
			change();
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("groupButtonOk") != null, 10f));
			Assert.Contains(MenuUtility.GetText("C_MENU_LOOKSCHANGE_DIALOG_TITLE_AFTER"), PlayerScene.Show());
			Assert.True(PlayerScene.Tap("groupButtonOk", "OnClickButtonOk"));
			EngineLoop.Run(3f);

			// again, the server gone: the connection error's dialog closed, the dialog keeps its change button
			var first = ContentManager.NowContent;
			ContentManager.ReqChangeContentFromClass(typeof(CharacterMakeContent), delivery, null);
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContent is CharacterMakeContent && ContentManager.NowContent != first, 20f));
			server.Dispose();
			change();
			Assert.True(PlayerScene.Tap("SystemDialog(Clone)/buttons1", "OnClick"));
			EngineLoop.Run(5f);
			Assert.NotNull(PlayerScene.FindActive("groupButtonExtension"));
			Assert.Null(PlayerScene.FindActive("groupButtonOk"));
			Assert.DoesNotContain(MenuUtility.GetText("C_MENU_LOOKSCHANGE_DIALOG_TITLE_AFTER"), PlayerScene.Show());
		}
	}

	/// <summary>
	/// Character make as the player taps it (the screen opened by a new user's start): the male shape, the third voice,
	/// the weapon (its button: Type_01 sword, Type_02 spear, Type_03 gun), the name (first none: its dialog, closed by a tap); its send; then the first gacha's free
	/// draw and its OK. Returns the character sent.
	/// </summary>
	internal static CharMakeData MakeCharacter(string name, string weapon)
	{
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContent is CharacterMakeContent open && open._currentStep == MakeStep.PRE_SELECT, 60f), ContentManager.NowContentId);
		var c = (CharacterMakeContent)ContentManager.NowContent;
		// the menu's buttons move in
		EngineLoop.Run(3f);
		Action<string, string> tap = (button, handler) =>
		{
			Assert.True(PlayerScene.Tap(button, handler), button);
			Assert.True(EngineLoop.RunUntil(() => !c.isUpdatingAvater && !c.isControlMask && !c._menu.isMoving, 10f), c._currentStep.ToString());
			EngineLoop.Run(1f);
		};
		tap("mNextButton", "OnNext");
		tap("_malePoint", "OnClick");
		tap("mNextButton", "OnNext");
		tap("Type_03", "OnClick");
		tap("mNextButton", "OnNext");
		tap(weapon, "OnClick");
		CharMakeData made = c.currentAvatar.charMakeData;
		Assert.NotNull(c.currentAvatar.avaterController);
		tap("mNextButton", "OnNext");
		// the next with no name: its dialog shows, the step stays; a tap on the dialog closes it
		var dialog = ((Component)typeof(CharacterMakeContent).GetField("_dialog", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(c)).gameObject;
		tap("mNextButton", "OnNext");
		Assert.Equal(MakeStep.INPUT_NAME, c._currentStep);
		Assert.True(dialog.activeInHierarchy);
		tap("_dialog", "OnClick");
		Assert.False(dialog.activeInHierarchy);
		Assert.True(PlayerScene.Type("_inputNameStep", name));
		tap("mNextButton", "OnNext");
		Assert.Equal(MakeStep.CONFIRMING, c._currentStep);
		Assert.True(PlayerScene.Tap("mNextButton", "OnNext"));
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "GachaContent" && PlayerScene.FindActive("prefabRecordFirst(Clone)") != null, 20f), ContentManager.NowContentId);
		EngineLoop.Run(2f);
		Assert.True(PlayerScene.Tap("prefabRecordFirst(Clone)", "OnClickPlayGachaButton"));
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("MenuSimpleDialog") != null, 10f));
		EngineLoop.Run(1f);
		Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
		Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("groupDownAreaFirst") != null, 10f));
		EngineLoop.Run(2f);
		Assert.True(PlayerScene.Tap("groupDownAreaFirst", "OnClickFirstGachaOkButton"));
		return made;
	}
}

/// <summary>3D areas: the area NPCs of the function and quest requirement rows (a class of its own: the classroom
/// visit leaves the next new user's open space without its first-visit pictures in the same process).</summary>
public class FieldNpcTests
{
	/// <summary>
	/// 3D areas: the function and quest NPCs placed from their requirement rows. The open space's point 2 holds NPC 2, the
	/// gachapon NPC (requirement_function_npcs row 9001): a tap on it sends the player to it and its adventure starter
	/// opens the gacha. A user with quest 1 accepted finds NPC 1 in the classroom's point 1 (requirement_quest_events row
	/// 2001): a tap on it plays its event's story.
	/// </summary>
	[Fact]
	public void FunctionAndQuestNpcsOpenWhatTheyDo()
	{
		using (var server = new GameServerProcess())
		{
			OpenSpaceContent area = FieldTests.OpenArea(server);
			Assert.True(EngineLoop.RunUntil(() => area.player.joystic.isCameraControll && area.player.aiController.DebugLogText().Contains("State = TapWait"), 10f));
			Assert.True(PlayerScene.Tap("Point_2 Character Touch Collider", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "GachaContent", 20f), ContentManager.NowContentId);
			EngineLoop.Run(3f);

			// quest 1 accepted: the next start's classroom shows NPC 1 with the quest's event
			server.Plant(GameManager.SessionId, "{\"user_quests\":[{\"quest_id\":1,\"accept_status\":2,\"cleared_count\":0,\"order_npc_id\":0,\"requirement_count_1\":0,\"requirement_count_2\":0,\"requirement_count_3\":0}]}");
			((System.Collections.IDictionary)typeof(QuestManager).GetField("npcPopupTables", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).Clear();
			MenuATests.LogInAgain(Application.persistentDataPath, closeBonus: true);
			MenuAHomeTests.CloseDeviceWarning();
			Assert.True(PlayerScene.Tap("mHomeMenu", "OnMap"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("objectClassroom") != null, 10f), PlayerScene.Show());
			EngineLoop.Run(1f);
			Assert.True(PlayerScene.Tap("objectClassroom", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContent is ClassroomContent room && room.isFullInitialised && room.adventurePoints.transform.Find("Point_1/npc001_evlatro") != null, 20f), PlayerScene.Show());
			EngineLoop.Run(5f);
			Assert.True(PlayerScene.Tap("Point_1 Character Touch Collider", "OnClick"));
			Assert.True(EngineLoop.RunUntil(() => AdventureManager.IsPlaying && PlayerScene.Show().Contains("ようこそ。"), 15f), PlayerScene.Show());
		}
	}
}
