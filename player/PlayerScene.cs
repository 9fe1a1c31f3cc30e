using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// What the Unity player does with the game's first scene: the scene holds one object, "Initializer",
/// whose inspector sets initialContent = "TitleContent" and the resident prefabs; loading the scene activates it.
/// Scenes are not written, so this builds that object; the engine stand-in's frame loop then runs the game.
/// </summary>
internal static class PlayerScene
{
	/// <summary>Points the game's server host at the given host (the stand-in on this machine by default).</summary>
	internal static void SetServerHost(string host)
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_HOST", host);
	}

	/// <summary>Loads the first scene: the Initializer object with its inspector values, then activates it.</summary>
	internal static GameObject Load(string initialContent = "TitleContent")
	{
		var go = new GameObject("Initializer");
		go.SetActive(false);
		Initializer initializer = go.AddComponent<Initializer>();
		typeof(Initializer).GetField("initialContent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(initializer, initialContent);
		// 常駐させるプレハブ: the resident managers with no Initialize of their own (their Awake keeps the first one;
		// test contents started as the initial content wait for their instance), instantiated under ResidentRoot
		typeof(Initializer).GetField("residentPrefab", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(initializer, new GameObject[]
		{
			(GameObject)Resources.Load("MapManager", typeof(GameObject)),
			(GameObject)Resources.Load("AdventureManager", typeof(GameObject)),
			(GameObject)Resources.Load("AsyncTextureLoadManager", typeof(GameObject)),
		});
		DrumPrefab();
		MissionPrefab();
		MissionMapPrefab();
		MissionGameOverPrefab();
		MissionTutorialPrefab();
		MissionResultPrefab();
		ResultNumbersPrefab();
		MenuNumbersPrefab();
		HomeMenuPrefab();
		StatusGaugePrefab();
		MenuTitlePrefab();
		MenuContentMaps();
		DrumPickerPrefab();
		DeviceWarningPrefab();
		DeckMakeFilterPrefab();
		AdventurePrefab();
		AreaPrefabs();
		MapMenuPrefab();
		CharacterMakePrefab();
		NavigationPrefab();
		DialogButtons();
		DamageNumberPrefab();
		BuffStatusIconPrefab();
		BattleAnimatorController();
		MenuAPrefabs();
		MemberCandidatePrefab();
		MissionSelectPrefab();
		RaidPrefab();
		HomeResultPrefabs();
		SummonedNpcPrefab();
		// the heroes' mission prefabs (MissionController.LoadAvatarPrefab): their weapon's class (Male_Sword…Female_MagicGun) and
		// run speed; a hero with no weapon looks for "Male/Male" or "Female/Female", which Unity lacks (its fallback is Male Sword)
		foreach (string avatar in new[] { "Male/Male", "Female/Female", "Male/Male Sword", "Male/Male Spear", "Male/Male Magic Gun", "Female/Female Sword", "Female/Female Spear", "Female/Female Magic Gun" })
		{
			Type weapon = typeof(PlayerCharacterOnMission).Assembly.GetType(avatar.Substring(avatar.IndexOf('/') + 1).Replace("Magic Gun", "MagicGun").Replace(' ', '_')) ?? typeof(Male_Sword);
			((PlayerCharacterOnMission)Resources.Load<GameObject>("Mission/System/Avatar/" + avatar).GetComponent(weapon)).attribute.MOVE_SPEED = 3;
		}
		// the figures' body models (AvatarInformation's root prefab): the skeleton's root Bip001 and the joints that the
		// characters look up on it (hips, spine, head, hands; the weapon's effect points in the hands)
		foreach (AvatarModelType figure in new[] { AvatarModelType.Boy, AvatarModelType.Girl })
		{
			GameObject body = Resources.Load<GameObject>(AvatarDefinition.ALIAS_NAME_MODELS_EXTERNAL + "/" + string.Format(figure.GetAvatarResourceName(), (int)figure));
			Transform spine = Child(Child(Child(body.transform, AvatarDefinition.JOINT_ROOT_NAME, Vector3.zero).transform, "Hips", new Vector3(0f, 1f, 0f)).transform, "Spine1", new Vector3(0f, 1.2f, 0f)).transform;
			Child(spine, "Head", new Vector3(0f, 1.6f, 0f));
			Child(Child(spine, "LeftHand", new Vector3(-0.3f, 1.1f, 0.2f)).transform, "weapon_effect2", new Vector3(-0.3f, 1.1f, 0.5f));
			Child(Child(spine, "RightHand", new Vector3(0.3f, 1.1f, 0.2f)).transform, "weapon_effect1", new Vector3(0.3f, 1.1f, 0.5f));
		}
		GuildPrefab();
		RankingPrefab();
		ItemSynthPrefab();
		QuestListPrefab(QuestListAdditionalContent.PREFAB_NAME, typeof(QuestListAdditionalContent));
		QuestListPrefab(QuestClearListAdditionalContent.PREFAB_NAME, typeof(QuestClearListAdditionalContent));
		QuestDetailPrefab();
		AllResultPrefab();
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// The battle contents' prefabs hold the mission's objects that the code reaches by their static instance: the
	/// MissionController (with the RAIN agent it turns off; its missionContent the content), the managers beside it
	/// (AbilityManager, PlayerAndFriends, MissionEnemyManager, BreakingSightManager, MissionTutorialManager; a raid's RaidMissionController
	/// and RaidMissionAbility, its RaidMissionCombatantPlatoon (the ability's combatantPlatoon), its RaidMissionTimeoutMonitor and the opening raid's flag) the MissionCamera on its main camera and the fog setting. The prefabs are missing: their placeholders
	/// get these objects (the rest of them is grown as placeholders are).
	/// </summary>
	private static void MissionPrefab()
	{
		foreach (string path in new[] { SampleMissionContent.PREFAB_NAME, SampleRaidMissionContent.PREFAB_NAME, OpeningRaidMissionContent.PREFAB_NAME })
		{
			GameObject prefab = Resources.Load<GameObject>(path);
			Transform controller = prefab.transform.Find("MissionController");
			controller.GetComponent<RAIN.Core.RAINAgent>();
			MissionController mission = controller.GetComponent<MissionController>();
			mission.missionContent = prefab;
			// the battle camera's distance behind its focus on the player (the start camera's own distance)
			mission.mainCamera.GetComponent<MissionCamera>().cameraDistance = 6.8f;
			// the battle's fog setting (the battle's fade-in finds it)
			prefab.transform.Find("ContentFogSetter").GetComponent<ContentFogSetter>();
			var managers = new List<Type> { typeof(AbilityManager), typeof(PlayerAndFriends), typeof(MissionEnemyManager), typeof(BreakingSightManager), typeof(MissionTutorialManager) };
			if (path != SampleMissionContent.PREFAB_NAME)
			{
				managers.Add(typeof(RaidMissionController));
				managers.Add(typeof(RaidMissionAbility));
				managers.Add(typeof(RaidMissionCombatantPlatoon));
				// the raid's time limit on the controller (TimeUpCheck gets it there); the opening raid's flag
				controller.GetComponent<RaidMissionTimeoutMonitor>();
				// the raid screen's time left and surrender button (found by their names)
				prefab.transform.Find("LeftTimeNumber").GetComponent<LeftTimeNumber>();
				mission.surrenderButton = prefab.transform.Find("Surrender Button").GetComponent<Surrender>();
				mission.openingRaidBattle = path == OpeningRaidMissionContent.PREFAB_NAME;
				// the team raid's team number at its start and end: a message of a base and six digit sprites
				foreach (GameObject message in new[] { mission.raidTeamNumberStartMessagePrefab, mission.raidTeamNumberEndMessagePrefab })
				{
					while (message.GetComponentsInChildren<UISprite>(true).Length < 7)
					{
						Child(message.transform, "spriteNumber", Vector3.zero).AddComponent<UISprite>();
					}
				}
				if (mission.openingRaidBattle)
				{
					// the opening raid's player data (its prefab's DebugMissionData, found by FindObjectOfType): four ability
					// slots, Ultima (the button the opening raid finds by its name) and the fire, ice and thunder magics (the
					// attacks it preloads, 50101-50106, are the breaking sight's, AbilityController.SetAbilitiesForBreakingSight)
					DebugMissionData data = prefab.transform.Find("DebugMissionData").GetComponent<DebugMissionData>();
					data.thePlayer.debugAbilitySlots = new[] { 51001, 51101, 51201, 51301 }
						.Select(id => new AbilityController.debugAbilitySlot { slot = new[] { id }, level = new[] { 1 } }).ToArray();
				}
			}
			foreach (Type manager in managers)
			{
				prefab.transform.Find(manager.Name).GetComponent(manager);
			}
			// the ability panel's banner of an invoked chain is a prefab of its own (each invoke shows a copy that plays and
			// removes itself), not a part of the panel
			AbilityManager abilities = prefab.transform.Find("AbilityManager").GetComponent<AbilityManager>();
			UnityEngine.Object.DestroyImmediate(abilities.abilityInvokedCharacterSource.gameObject);
			abilities.abilityInvokedCharacterSource = Resources.Load<AbilityInvokedCharacter>("AbilityInvokedCharacter");
		}
		// a won raid's result (ResultRaidMissionContent): the raid's MissionController (its camera a MissionCamera) and
		// RaidMissionController, its time limit and breaking sights, which its boss reads as it falls on its map, and its UI
		// root (RaidUI), where it shows the success
		GameObject result = Resources.Load<GameObject>(ResultRaidMissionContent.PREFAB_NAME);
		Transform resultController = result.transform.Find("MissionController");
		MissionController resultMission = resultController.GetComponent<MissionController>();
		resultMission.missionContent = result;
		resultMission.raidMission = true;
		resultMission.mainCamera.GetComponent<MissionCamera>();
		resultController.GetComponent<RaidMissionTimeoutMonitor>();
		result.transform.Find("RaidMissionController").GetComponent<RaidMissionController>();
		result.transform.Find("BreakingSightManager").GetComponent<BreakingSightManager>();
		Child(result.transform, "RaidUI", Vector3.zero);
	}

	/// <summary>
	/// The NPC's mission model (npc001, the NPC the summon calls and the opening raid's companion; art missing): its model (an
	/// animator), character controller, RAIN agent with its character controller and behaviour tree mind, and the character,
	/// its attributes (with their limit break gauge, which its hits charge, Damage.cs:1878) and its ability
	/// controller, an NPCAbilityController (the summon sets the NPC's chain there, AbilityEffectEx.InitializeSummonedNpc, and its AI
	/// prepares and invokes it). Made by hand, it grows nothing else (no blank enemy parts that a look-up would add to it).
	/// </summary>
	private static void SummonedNpcPrefab()
	{
		GameObject prefab = Resources.Load<GameObject>(NpcDatabase.RESOURCE_MODEL_ROOT + "/npc001_mission");
		GameObject model = new GameObject("Avatar");
		model.AddComponent<Animator>();
		model.transform.parent = prefab.transform;
		prefab.AddComponent<CharacterController>();
		prefab.AddComponent<RAIN.Core.RAINAgent>().avatar = prefab;
		prefab.AddComponent<RAIN.Motion.AICharacterController>();
		prefab.AddComponent<RAIN.Minds.BehaviorTreeMind>();
		PlayerCharacterOnMission npc = prefab.AddComponent<PlayerCharacterOnMission>();
		npc.attribute = prefab.AddComponent<CombatAttributes>();
		npc.attribute.limitBreak = prefab.AddComponent<LimitBreak>();
		npc.attackMagicLauncher = Child(prefab.transform, "attackMagicLauncher", Vector3.up).transform;
		npc.magicEffectBody = Child(prefab.transform, "magicEffectBody", Vector3.up).transform;
		npc.ability = prefab.AddComponent<NPCAbilityController>();
		npc.ability.thisPlayer = npc;
	}

	/// <summary>
	/// The mission map prefab (field_20001, the meadow of the missions' waves) holds a wave's battle area (LevelData):
	/// four walls 20 m from its middle, where the party starts; its combat zone's entrance, shown at the go sign, is a
	/// trigger box around the party's start point whose script starts the wave's battle as the player steps in.
	/// </summary>
	private static void MissionMapPrefab()
	{
		GameObject map = Resources.Load<GameObject>(FieldMapDatabase.RESOURCE_MODEL_ROOT + "/field_20001");
		LevelData level = map.transform.Find("LevelData").GetComponent<LevelData>();
		Transform[] walls = { level.northWall, level.southWall, level.eastWall, level.westWall };
		Vector3[] places = { Vector3.forward, Vector3.back, Vector3.right, Vector3.left };
		for (int i = 0; i < walls.Length; i++)
		{
			walls[i].localPosition = places[i] * 20f;
			walls[i].GetComponent<BoxCollider>();
		}
		GameObject entrance = level.combatZoneEntrance.gameObject;
		entrance.SetActive(false);
		BoxCollider box = entrance.GetComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(6f, 4f, 6f);
		entrance.GetComponent<CombatZoneEntrance>();
	}

	/// <summary>
	/// The mission's game over prefab (MissionGameOverAdditionalContent) counts the items the user would lose in five
	/// groups, one per rarity, each with its number; its dialog has a yes and a no button for each of its three kinds
	/// (use, reconfirm with items lost, reconfirm), which the content shows as it needs them, each reporting a click to
	/// the content (OnClickButton1, OnClickButton2).
	/// </summary>
	private static void MissionGameOverPrefab()
	{
		GameObject prefab = Resources.Load<GameObject>("Menu/AdditionalContent/MissionGameOverAdditionalContent/MissionGameOverAdditionalContent");
		MissionGameOverAdditionalContent content = prefab.GetComponent<MissionGameOverAdditionalContent>();
		var groups = (List<GameObject>)typeof(MissionGameOverAdditionalContent).GetField("itemCountGroups", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(content);
		var counts = (List<MenuNumberSprite>)typeof(MissionGameOverAdditionalContent).GetField("itemCounts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(content);
		for (int i = 0; i < 5; i++)
		{
			Transform group = prefab.transform.Find("itemCountGroup" + i);
			groups.Add(group.gameObject);
			counts.Add(group.Find("itemCount").GetComponent<MenuNumberSprite>());
		}
		Transform dialog = prefab.transform.Find("dialog");
		foreach (string answer in new[] { "Yes", "No" })
		{
			var buttons = (List<UISprite>)Field(content, "dialogButtons" + answer);
			for (int i = 0; i < 3; i++)
			{
				// (hidden until the content shows the ones it uses)
				GameObject button = Child(dialog, "button" + answer, dialog.position);
				button.SetActive(false);
				buttons.Add(button.AddComponent<UISprite>());
			}
		}
	}

	/// <summary>
	/// The mission prefab's tutorial manager (MissionTutorialManager): the first mission's first wave has its battle
	/// navigation (the navigator's left window with the text C_MISSION_TUTORIAL_NAVI_BATTLE_BASE; the battle waits while it
	/// shows) and two pictures (the ability menu, setting an ability), which its picture prefab shows: a group a picture,
	/// with its sprite and an OK button reporting its tap to the picture (OnClickTutorialPictureButton).
	/// </summary>
	private static void MissionTutorialPrefab()
	{
		GameObject prefab = Resources.Load<GameObject>(SampleMissionContent.PREFAB_NAME);
		MissionTutorialManager tutorial = prefab.transform.Find("MissionTutorialManager").GetComponent<MissionTutorialManager>();
		var navi = new MissionTutorialManager.NaviData { naviType = MissionTutorialManager.NaviType.BattleBase, missionType = MissionTutorialManager.MissionType.Mission1, waveType = MissionTutorialManager.WaveType.Wave1 };
		navi.detailDataArray = new[] { new MissionTutorialManager.NaviDetailData { textKey = "C_MISSION_TUTORIAL_NAVI_BATTLE_BASE" } };
		tutorial.naviDataArray = new[] { navi };
		var pictures = new MissionTutorialManager.TutorialPictureData { waveType = MissionTutorialManager.WaveType.Wave1 };
		pictures.pictureTypeArray = new[] { MissionTutorialPicture.PictureType.Wave1_1, MissionTutorialPicture.PictureType.Wave1_2 };
		tutorial.tutorialPictureDataArray = new[] { pictures };
		GameObject picturePrefab = Resources.Load<GameObject>("MissionTutorialPicture");
		MissionTutorialPicture picture = picturePrefab.GetComponent<MissionTutorialPicture>();
		var groups = new MissionTutorialPicture.PictureData[(int)MissionTutorialPicture.PictureType.Max];
		for (int i = 0; i < groups.Length; i++)
		{
			GameObject group = Child(picturePrefab.transform, "picture" + (MissionTutorialPicture.PictureType)i, Vector3.zero);
			group.SetActive(false);
			UISprite sprite = Child(group.transform, "sprite", Vector3.zero).AddComponent<UISprite>();
			sprite.atlas = Child(sprite.transform, "atlas", Vector3.zero).AddComponent<UIAtlas>();
			Child(group.transform, "tutorialPictureButton", Vector3.zero).AddComponent<BoxCollider>();
			groups[i] = new MissionTutorialPicture.PictureData { groupObject = group, sprite = sprite };
		}
		Set(picture, "pictureArray", groups);
		tutorial.tutorialPicturePrefab = picturePrefab;
	}

	/// <summary>The mission result prefab: its score part's in-tween group (UIPlayTween) plays the group's own object.</summary>
	private static void MissionResultPrefab()
	{
		GameObject prefab = Resources.Load<GameObject>(MissionResultContent.PREFAB_NAME);
		object score = typeof(MissionResultContent).GetField("scriptSubScore", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(prefab.GetComponent<MissionResultContent>());
		var tween = (UIPlayTween)typeof(MissionResultContentSubScore).GetField("tweenGroupIn", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(score);
		tween.tweenTarget = tween.gameObject;
		// its result part's in-tween of the gained group reports its end to the result part, which then starts its count
		var result = (MissionResultContentSubResult)typeof(MissionResultContent).GetField("scriptSubResult", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(prefab.GetComponent<MissionResultContent>());
		((TweenPosSprite)typeof(MissionResultContentSubResult).GetField("tweenGroupGet", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(result)).SetEnd(result.gameObject, "OnTweenDispGroupGet");
		// its atlas (art missing) holds the rank's digit sprites, which the result part lays out by their widths
		prefab.GetComponent<MissionResultContent>().atlas.spriteList.AddRange(new[] { "RankUp", "RankDown" }.SelectMany(rank => "0123456789".Select(d => rank + d).Append(rank + "Rank")).Select(name => new UISpriteData { name = name }));
	}

	/// <summary>
	/// The mission result's and the game over's number sprites' digit counts, the largest each shows: the result part's
	/// gains, bonuses and exp to the next level 7, its levels 2 (MAX_PC_LEVEL 99), kill counts 3, ranks 6; the score
	/// part's old score 7; the game over's item counts 2 (MAX_STACK_COUNT 99).
	/// </summary>
	private static void ResultNumbersPrefab()
	{
		var content = Resources.Load<GameObject>(MissionResultContent.PREFAB_NAME).GetComponent<MissionResultContent>();
		object result = Field(content, "scriptSubResult");
		foreach (FieldInfo f in typeof(MissionResultContentSubResult).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(MenuNumberSprite)))
		{
			int digits = f.Name.EndsWith("Level") ? 2 : f.Name.EndsWith("KillCount") ? 3 : f.Name.EndsWith("Rank") ? 6 : 7;
			Set(f.GetValue(result), "maxDispDigitNum", digits);
		}
		Set(Field(Field(content, "scriptSubScore"), "menuNumberOldScore"), "maxDispDigitNum", 7);
		var gameOver = Resources.Load<GameObject>("Menu/AdditionalContent/MissionGameOverAdditionalContent/MissionGameOverAdditionalContent").GetComponent<MissionGameOverAdditionalContent>();
		foreach (MenuNumberSprite count in (List<MenuNumberSprite>)Field(gameOver, "itemCounts"))
		{
			Set(count, "maxDispDigitNum", 2);
		}
	}

	/// <summary>
	/// The menus' number sprites' digit counts: the like result's points and bonuses 4, the term ranking's records' ranks
	/// 8, class points 9 (as the class point ranking's records, RankingList) and levels 2 (MAX_PC_LEVEL 99), as the friend's
	/// and the guild member's records' levels.
	/// </summary>
	private static void MenuNumbersPrefab()
	{
		var like = Resources.Load<GameObject>(MenuDialogLikeResult.PREFAB_NAME).GetComponent<MenuDialogLikeResult>();
		foreach (FieldInfo f in typeof(MenuDialogLikeResult).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(MenuNumberSprite)))
		{
			Set(f.GetValue(like), "maxDispDigitNum", 4);
		}
		var ranking = Resources.Load<GameObject>(SpecRankingContent.PREFAB_NAME).GetComponent<SpecRankingContent>();
		foreach (object sub in new[] { Field(ranking, "subRanking"), Field(ranking, "subPRanking") })
		{
			foreach (object record in new[] { Field(sub, "prefabRecordRankUser"), Field(sub, "prefabRecordRankTeam") })
			{
				Set(Field(record, "numRank"), "maxDispDigitNum", 8);
				Set(Field(record, "numClassPoint"), "maxDispDigitNum", 9);
				if (record is SpecRankingContentRecordRankingRankUser)
				{
					Set(Field(record, "numLevel"), "maxDispDigitNum", 2);
				}
			}
		}
		Set(Field(Resources.Load<GameObject>(MenuRecordFriend.PREFAB_NAME).GetComponent<MenuRecordFriend>(), "numberLv"), "maxDispDigitNum", 2);
		Set(Field(Resources.Load<GameObject>(MenuRecordGuildMember.PREFAB_NAME).GetComponent<MenuRecordGuildMember>(), "numberLv"), "maxDispDigitNum", 2);
	}

	/// <summary>
	/// The home menu prefab (HomeAdditionalContent): its skip button hidden, its fade player reports the fade's end to the menu (fadeEnd), the
	/// home menu's menu button group (a made part, with no other tween grown on it) its move's end to the home menu (EndMove); the other menu's button base, which the other menu copies and shows once a listed feature, is a hidden icon sprite with a collider,
	/// a button message to the other menu and two scale tweens of itself, "ScaleIn" (to full size) and "ScaleOut" (to
	/// nothing), each reporting its end to the other menu's EndMove with the button.
	/// </summary>
	private static void HomeMenuPrefab()
	{
		GameObject prefab = Resources.Load<GameObject>("Menu/AdditionalContent/HomeAdditionalContent/HomeAdditionalContent");
		HomeAdditionalContent menu = prefab.GetComponent<HomeAdditionalContent>();
		menu.mFadePlayer.eventReceiver = prefab;
		menu.mFadePlayer.callWhenFinished = "fadeEnd";
		// the skip button shows only while the tutorial home waits
		menu.mSkipButton.SetActive(false);
		GameObject homeMenu = prefab.transform.Find("mHomeMenu").gameObject;
		GameObject menuButtonGroup = homeMenu.transform.Find("menuButtonGroup").gameObject;
		menuButtonGroup.GetComponent<TweenPosSprite>().SetEndTarget(homeMenu);
		Set(menuButtonGroup, "isPlaceholder", false);

		GameObject otherMenu = prefab.transform.Find("mOtherMenu").gameObject;
		GameObject button = otherMenu.transform.Find("bottunBase").gameObject;
		button.SetActive(false);
		button.transform.Find("icon").GetComponent<UISprite>();
		button.GetComponent<BoxCollider>();
		button.GetComponent<UIButtonMessage>().target = otherMenu;
		button.GetComponent<iTweenSettingScale>();
		if (button.GetComponents<iTweenSettingScale>().Length == 1)
		{
			button.AddComponent<iTweenSettingScale>();
		}
		iTweenSettingScale[] tweens = button.GetComponents<iTweenSettingScale>();
		foreach (iTweenSettingScale tween in tweens)
		{
			tween.key = tween == tweens[0] ? "ScaleIn" : "ScaleOut";
			tween.scale = tween == tweens[0] ? Vector3.one : Vector3.zero;
			tween.time = 0.2f;
			tween.tweenTarget = button;
			tween.AddCallback(iTweenSettingBase_Callback.CALLBACK_TYPE.ON_COMPLETE, otherMenu, "EndMove");
			tween.completeTargetParam = button;
		}
	}

	/// <summary>
	/// The user's status gauge (MenuStatusUserDataGauge, the home's and the menus' status window): its numbers' digit counts,
	/// the largest each shows: the gill up to MAX_GILL (999,999,999), the crystals, the action points, the levels (MAX_PC_LEVEL
	/// 99), the recovery and raid times and the date.
	/// </summary>
	private static void StatusGaugePrefab()
	{
		var gauge = Resources.Load<GameObject>(MenuStatusUserDataGauge.PREFAB_NAME).GetComponent<MenuStatusUserDataGauge>();
		var digits = new Dictionary<string, int>
		{
			{ "gillNum", 9 }, { "totalCrystalNum", 6 }, { "nowActionNum", 3 }, { "maxActionNum", 3 }, { "levelNum", 2 }, { "jobLevelNum", 2 },
			{ "actHourNum", 2 }, { "actMinuteNum", 2 }, { "infoy01Num", 2 }, { "infoy02Num", 2 },
			{ "yearNum", 4 }, { "monthNum", 2 }, { "dayNum", 2 }, { "hourNum", 2 }, { "minuteNum", 2 },
		};
		foreach (string number in digits.Keys)
		{
			Set(Field(gauge, number), "maxDispDigitNum", digits[number]);
		}
		// the home menu's status window is a HomeContentStatusWindow (with its time of day's two sprites): it puts a copy of the gauge in itself
		GameObject homeMenu = Resources.Load<GameObject>("Menu/AdditionalContent/HomeAdditionalContent/HomeAdditionalContent").transform.Find("mHomeMenu").gameObject;
		Transform window = ((Component)Field(homeMenu.GetComponent<HomeContentHomeMenu>(), "statusWindow")).transform;
		HomeContentStatusWindow status = window.gameObject.AddComponent<HomeContentStatusWindow>();
		foreach (string sprite in new[] { "spriteCurrentStatusTime", "spriteNextStatusTime" })
		{
			Set(status, sprite, Child(window, sprite, Vector3.zero).AddComponent<UISprite>());
		}
	}

	/// <summary>
	/// The title bar (MenuTitleAmount): its widgets under its tween (MenuTitleBase.menuTween), which shows and hides them:
	/// out while a content plays its demo (MenuContentBase.RunChangeContentDispOut), in again renewed with the user's values;
	/// its page group named "Group (Page)", as the looks change's steps find it (CharacterMakeContent.ChangeStep).
	/// </summary>
	private static void MenuTitlePrefab()
	{
		GameObject prefab = Resources.Load<GameObject>(MenuTitleAmount.PREFAB_NAME);
		Transform tween = ((MenuTween)Field(prefab.GetComponent<MenuTitleAmount>(), "menuTween")).transform;
		foreach (Transform widget in prefab.transform.Cast<Transform>().Where(t => t != tween).ToList())
		{
			widget.SetParent(tween, false);
		}
		((GameObject)Field(prefab.GetComponent<MenuTitleAmount>(), "groupPage")).name = "Group (Page)";
	}

	/// <summary>
	/// The party select's candidate record (MenuRecordMemberCandidate): its row of deck slot icons, one per slot after
	/// the first (DECK_SLOT_CAPACITY 5).
	/// </summary>
	private static void MemberCandidatePrefab()
	{
		var record = Resources.Load<GameObject>(MenuRecordMemberCandidate.PREFAB_NAME).GetComponent<MenuRecordMemberCandidate>();
		FieldInfo icons = typeof(MenuRecordMemberCandidate).GetField("spriteDeckSlotTypeArray", BindingFlags.Instance | BindingFlags.NonPublic);
		icons.SetValue(record, ((UISprite[])icons.GetValue(record)).Take(4).ToArray());
	}

	/// <summary>
	/// The home menu's down menu buttons (raid, mission, present box, mail...) and top menu buttons (the banners' left, right
	/// and the banner itself), hidden until the home info or the banners list them, each
	/// with its glow (UIButtonColorEx), the move to its place in the rows and the two scale tweens "ScaleIn" and "ScaleOut"
	/// of the other menu's buttons, reporting their end to the home menu;
	/// the input windows of the profile (name, comment) and the serial code's dialog: their tween reports the end of its
	/// move-in to the window, or to the serial code's page, the web view's to the web view (which holds its UI root); the
	/// record list's "no records" group, holding its label; the shop record's, the equipment dialog's and the buy dialogs' amount
	/// inputs' purchases-left group, holding its label.
	/// </summary>
	private static void MenuAPrefabs()
	{
		GameObject homeMenu = Resources.Load<GameObject>("Menu/AdditionalContent/HomeAdditionalContent/HomeAdditionalContent").transform.Find("mHomeMenu").gameObject;
		object downMenu = Field(homeMenu.GetComponent<HomeContentHomeMenu>(), "downMenu");
		object topMenu = Field(homeMenu.GetComponent<HomeContentHomeMenu>(), "topMenu");
		foreach (GameObject button in ((GameObject[])Field(downMenu, "buttonList")).Concat((GameObject[])Field(topMenu, "buttonList")))
		{
			button.SetActive(false);
			button.GetComponent<BoxCollider>();
			button.GetComponent<UIButtonColorEx>();
			button.GetComponent<iTweenSettingMove>().tweenTarget = button;
			button.GetComponent<iTweenSettingScale>();
			if (button.GetComponents<iTweenSettingScale>().Length == 1)
			{
				button.AddComponent<iTweenSettingScale>();
			}
			iTweenSettingScale[] tweens = button.GetComponents<iTweenSettingScale>();
			foreach (iTweenSettingScale tween in tweens)
			{
				tween.key = tween == tweens[0] ? "ScaleIn" : "ScaleOut";
				tween.scale = tween == tweens[0] ? Vector3.one : Vector3.zero;
				tween.time = 0.2f;
				tween.tweenTarget = button;
				tween.AddCallback(iTweenSettingBase_Callback.CALLBACK_TYPE.ON_COMPLETE, homeMenu, "EndMove");
				tween.completeTargetParam = button;
			}
		}
		var profile = Resources.Load<GameObject>(ProfileAdditionalContent.PREFAB_NAME).GetComponent<ProfileAdditionalContent>();
		foreach (var window in new[] { (ProfileAdditionalContentInputWindow)Field(Field(profile, "nameEditWindow"), "inputWindow"), profile.commentEditWindow })
		{
			((MenuTween)Field(window, "menuTweenInputDialog")).SetCallTarget(window.gameObject, "OnMenuTweenEndIn");
		}
		var serial = (Component)Field(Resources.Load<GameObject>(SerialIdInputContent.PREFAB_NAME).GetComponent<SerialIdInputContent>(), "subSelect");
		((MenuTween)Field(serial, "tweenDialog")).SetCallTarget(serial.gameObject, "OnMenuTweenEndIn");
		// the web view's tween reports the end of its moves in and out to the web view
		var web = Resources.Load<GameObject>("Menu/Common/WebView/WebView").GetComponent<WebView>();
		web.menuTweenWebView.SetCallTarget(web.gameObject, "OnMenuTweenEndIn");
		// and its UI root (UIRootEx), which it looks up by name for the page's margin
		if (web.transform.Find("UIRoot") == null)
		{
			Child(web.transform, "UIRoot", Vector3.zero).AddComponent<UIRootEx>();
		}
		// the record list's "no records" group holds its label and the label's base, which the list hides with the group
		var list = Resources.Load<GameObject>(RecordList.PREFAB_NAME).GetComponent<RecordList>();
		foreach (string part in new[] { "labelRecordNone", "spriteRecordNoneBase" })
		{
			((Component)Field(list, part)).transform.parent = ((GameObject)Field(list, "groupRecordNone")).transform;
		}
		// the shop record's purchases-left group holds its label, which the record hides with the group for goods with no limit;
		// so does the equipment dialog's, shown only to buy a limited good
		var record = Resources.Load<GameObject>(MenuRecordItem.PREFAB_NAME).GetComponent<MenuRecordItem>();
		((Component)Field(record, "labelPossiblePurchaseNumValue")).transform.parent = ((GameObject)Field(record, "groupPossiblePurchaseNum")).transform;
		var equip = Resources.Load<GameObject>(MenuDialogItemSubChooseToDoEquip.PREFAB_NAME).GetComponent<MenuDialogItemSubChooseToDoEquip>();
		((Component)Field(equip, "labelPossiblePurchaseNumValue")).transform.parent = ((GameObject)Field(equip, "groupPossiblePurchaseNum")).transform;
		// and the buy dialogs' amount inputs' (the shop's and the sale's), whose group shows only for a limited good
		foreach (var input in new Component[] { Resources.Load<GameObject>(MenuDialogItemSubInputAmount.PREFAB_NAME).GetComponent<MenuDialogItemSubInputAmount>(), Resources.Load<GameObject>(MenuDialogItemSubSaleShopInputAmount.PREFAB_NAME).GetComponent<MenuDialogItemSubSaleShopInputAmount>() })
		{
			((Component)Field(input, "labelPossiblePurchaseNumValue")).transform.parent = ((GameObject)Field(input, "groupPossiblePurchaseNum")).transform;
		}
	}

	/// <summary>
	/// Mission select's stage list (its subAreaStage, MissionSelectContentSubAreaStage): one stage's row, hidden, copied
	/// per stage: a label with the stage's name and a button whose message (OnClick) reaches the list's OnClickStage.
	/// </summary>
	private static void MissionSelectPrefab()
	{
		var content = Resources.Load<GameObject>(MissionSelectContent.PREFAB_NAME).GetComponent<MissionSelectContent>();
		if (Field(content, "subAreaStage") is MissionSelectContentSubAreaStage)
		{
			return;
		}
		var list = Child(content.transform, "stageList", Vector3.zero).AddComponent<MissionSelectContentSubAreaStage>();
		list.gameObject.SetActive(false);
		Set(content, "subAreaStage", list);
		GameObject record = Child(list.transform, "recordStage", Vector3.zero);
		record.SetActive(false);
		Child(record.transform, "labelName", Vector3.zero).AddComponent<UILabel>();
		UIButtonMessage button = record.AddComponent<UIButtonMessage>();
		button.target = list.gameObject;
		button.functionName = "OnClickStage";
		list.recordStage = record;
	}

	/// <summary>
	/// The raid rooms (RaidContent): the operations room's go-to-raid button reports its click to the content, which
	/// opens the difficulty select, and its platoon detail button, which opens the platoon's detail dialog; the friend page picks two members (its memberSelect), it has no bond member select.
	/// </summary>
	private static void RaidPrefab()
	{
		var content = Resources.Load<GameObject>(RaidContent.PREFAB_NAME).GetComponent<RaidContent>();
		var room = (RaidContentSubOperationsRoomIn)Field(content, "subOperationsRoomIn");
		SimpleOnClickCall button = room.spriteButtonGoToRaid.GetComponent<SimpleOnClickCall>();
		button.ClickTarget = content.gameObject;
		button.ClickFunc = "OnClickButtonGoToSelectDifficulty";
		SimpleOnClickCall detail = room.spritePlatoonDetailButton.GetComponent<SimpleOnClickCall>();
		detail.ClickTarget = content.gameObject;
		detail.ClickFunc = "OnClickButtonShowPlatoonDetail";
		if (content.subFriend.bondMemberSelect != null)
		{
			// (a made part: the stand-in grows no blank bond member select in it again)
			UnityEngine.Object.DestroyImmediate(content.subFriend.bondMemberSelect.gameObject);
			content.subFriend.bondMemberSelect = null;
			Set(content.subFriend.gameObject, "isPlaceholder", false);
		}
	}

	/// <summary>
	/// The results that the home shows in its events: the raid's (RaidResultMenu), whose award list's scroll buttons each
	/// show an arrow sprite; the class select (ClassSelect), whose drum picker reports its button to it (its parent is the
	/// select) and whose check window's tween reports the end of its moves to it. The raid's, the level reset's (LvResetResult),
	/// the class (ClassResult) and the term ranking (TermRankingResult) results: their window's tween reports its move in
	/// to the result (OnTweenEnd) and its move out (the level reset's OnTweenEnd, the others' OnClosed); the window holds
	/// the next button, a button message to the result (OnEventNextScene). The class select's check window holds its yes
	/// and no buttons (OnEventNextScene, OnEventBackScene); the class judgement's logo (ClassResultLogo) a button over the
	/// whole screen, its mask, that moves it on (OnButton).
	/// </summary>
	private static void HomeResultPrefabs()
	{
		const string path = "Menu/AdditionalContent/HomeAdditionalContent/";
		var raidResult = (RaidResultMenu)Field(Resources.Load<GameObject>(path + "HomeAdditionalContentRaidResult").GetComponent<HomeAdditionalContentRaidResult>(), "raidResultPrefab");
		foreach (string scroll in new[] { "buttonUp", "buttonDown" })
		{
			Child(((GameObject)Field(raidResult, scroll)).transform, "spriteArrow", Vector3.zero).AddComponent<UISprite>();
		}
		ClassSelect select = Resources.Load<GameObject>(path + "HomeAdditionalContentClassSelect").GetComponent<HomeAdditionalContentClassSelect>().classSelectPrefab;
		Set(select, "dramPickerParent", select.gameObject);
		var check = (MenuTween)Field(select, "checkWindowTween");
		check.SetCallTarget(select.gameObject, "OnTweenEnd", "OnTweenEnd");
		ClassResultLogo logo = Resources.Load<GameObject>(path + "HomeAdditionalContentClassResultLogo").GetComponent<HomeAdditionalContentClassResultLogo>().classResultLogoPrefab;
		var buttons = new List<(Transform, string, Component, string)> { (check.transform, "buttonYes", select, "OnEventNextScene"), (check.transform, "buttonNo", select, "OnEventBackScene"),
			(((Component)Field(logo, "spriteMask")).transform, "buttonScreen", logo, "OnButton") };
		foreach (Component result in new Component[] { raidResult, Resources.Load<GameObject>(path + "HomeAdditionalContentLvResetResult").GetComponent<HomeAdditionalContentLvResetResult>().lvResetResultPrefab,
			Resources.Load<GameObject>(path + "HomeAdditionalContentClassResult").GetComponent<HomeAdditionalContentClassResult>().classResultPrefab,
			(Component)Field(Resources.Load<GameObject>(path + "HomeAdditionalContentTermRankingResult").GetComponent<HomeAdditionalContentTermRankingResult>(), "rankingResultPrefab") })
		{
			var window = (MenuTween)Field(result, "windowTween");
			window.SetCallTarget(result.gameObject, "OnTweenEnd", result is LvResetResult ? "OnTweenEnd" : "OnClosed");
			buttons.Add((window.transform, "buttonNext", result, "OnEventNextScene"));
		}
		foreach (var (parent, name, target, handler) in buttons.Where(b => b.Item1.Find(b.Item2) == null))
		{
			GameObject button = Child(parent, name, Vector3.zero);
			button.AddComponent<BoxCollider>();
			UIButtonMessage message = button.AddComponent<UIButtonMessage>();
			message.target = target.gameObject;
			message.functionName = handler;
		}
	}

	/// <summary>
	/// The guild screen's own guild page (GuildContentSubMyGuild): the free user's window (tweenFree) holds its labels and
	/// the button that opens the guild creation, the member's window (tweenJoin) its labels and the one that opens the guild settings; each a
	/// button message to the guild content. The create page's create button reports to the page; the category/policy
	/// select dialog's rows are buttons to the dialog.
	/// </summary>
	private static void GuildPrefab()
	{
		var content = Resources.Load<GameObject>(GuildContent.PREFAB_NAME).GetComponent<GuildContent>();
		var myGuild = (Component)Field(content, "subMyGuild");
		if (myGuild.GetComponentsInChildren<UIButtonMessage>(true).Any(m => m.functionName == "OnClickButtonCreateGuild"))
		{
			return;
		}
		foreach (var (window, name, handler) in new[] { ("tweenFree", "buttonCreateGuild", "OnClickButtonCreateGuild"), ("tweenJoin", "buttonSetting", "OnClickButtonSetting") })
		{
			// (a part of the prefab, not an object of the scene)
			GameObject button = Resources.Load<GameObject>(GuildContent.PREFAB_NAME + "/" + name);
			button.transform.parent = ((Component)Field(myGuild, window)).transform;
			button.AddComponent<BoxCollider>();
			UIButtonMessage message = button.AddComponent<UIButtonMessage>();
			message.target = content.gameObject;
			message.functionName = handler;
			// the window's labels, numbers and groups (labelFree*, labelJoin*, numberJoinLv...) in it, shown and hidden with it
			foreach (FieldInfo part in myGuild.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.Name != window && f.Name.Contains(window.Substring(5)) && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)))
			{
				object value = part.GetValue(myGuild);
				(value as GameObject ?? ((Component)value).gameObject).transform.parent = ((Component)Field(myGuild, window)).transform;
			}
		}
		// the create page's create button (touchable once the guild has a name, a category and a policy)
		var create = (Component)Field(content, "subCreateGuild");
		MenuButtonSetterSimple createButton = ((Component)Field(create, "spriteButtonCreate")).GetComponent<MenuButtonSetterSimple>();
		createButton.ClickTarget = create.gameObject;
		createButton.ClickFunc = "OnClickButtonCreate";
		// the category/policy select dialog's row, hidden, copied per row: its name and a button to the dialog
		GuildContentDialogSelectCategoryPolicy dialog = content.dialogSelectCategoryPolicy;
		GameObject row = Child(dialog.transform, "recordRow", Vector3.zero);
		row.SetActive(false);
		Child(row.transform, "labelName", Vector3.zero).AddComponent<UILabel>();
		UIButtonMessage select = row.AddComponent<UIButtonMessage>();
		select.target = dialog.gameObject;
		select.functionName = "OnClickRecord";
		dialog.recordRow = row;
	}

	/// <summary>
	/// The ranking's condition record (ConditionList): its class name sprite's atlas (art missing) holds the twelve
	/// classes' sprites, blank, which the record sizes itself by.
	/// </summary>
	private static void RankingPrefab()
	{
		var condition = (Component)Field(Field(Resources.Load<GameObject>(RankingContent.PREFAB_NAME).GetComponent<RankingContent>(), "subCondition"), "conditionList");
		((UISprite)Field(condition, "spriteClassName")).atlas.spriteList.AddRange(Enumerable.Range(1, 12).Select(i => new UISpriteData { name = "Class" + i }));
	}

	/// <summary>
	/// The item synthesis's failure dialog (ItemSynthContentDialogResultFailure): its use, buy-crystal and give-up buttons
	/// report their click to the content.
	/// </summary>
	private static void ItemSynthPrefab()
	{
		var content = Resources.Load<GameObject>(ItemSynthContent.PREFAB_NAME).GetComponent<ItemSynthContent>();
		object failure = Field(Field(content, "subResult"), "dialogFailure");
		foreach (string button in new[] { "Use", "BuyCrystal", "GiveUp" })
		{
			var setter = (MenuButtonSetterSimple)Field(failure, "button" + button);
			setter.ClickTarget = content.gameObject;
			setter.ClickFunc = "OnClickResultFailureButton" + button;
		}
	}

	/// <summary>
	/// The quest list (QuestListAdditionalContent) or the list of quests to report (QuestClearListAdditionalContent): its
	/// play-tween object's three UIPlayTweens (start fade-out, group 10, and start fade-in, each reporting its end to the
	/// list; menu in); its return button, a button message to the list.
	/// </summary>
	private static void QuestListPrefab(string path, Type list)
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		var tweens = (GameObject)Field(prefab.GetComponent(list), "playTweenObject");
		if (tweens.GetComponents<UIPlayTween>().Length == 3)
		{
			return;
		}
		// (a part of the prefab, not an object of the scene)
		GameObject button = Resources.Load<GameObject>(path + "/buttonReturn");
		button.transform.parent = prefab.transform;
		button.AddComponent<BoxCollider>();
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = prefab;
		message.functionName = "OnClickReturnButton";
		foreach (string end in new[] { "OnStartFadeOutEnd", "OnStartFadeInEnd", null })
		{
			UIPlayTween tween = tweens.AddComponent<UIPlayTween>();
			tween.tweenGroup = end == "OnStartFadeOutEnd" ? 10 : 0;
			tween.eventReceiver = end == null ? null : prefab;
			tween.callWhenFinished = end;
		}
	}

	/// <summary>
	/// The quest detail dialog (QuestDetailDialog) of the quest board's list and of the serial page's collaboration quest
	/// tabs: its back and report buttons report their click to the list or tab that shows it; the collaboration's serial
	/// label is shown in its serial group, which only a cleared collaboration shows.
	/// </summary>
	private static void QuestDetailPrefab()
	{
		var serial = Resources.Load<GameObject>(SerialIdInputContent.PREFAB_NAME).GetComponent<SerialIdInputContent>();
		foreach (object sub in new[] { Field(Resources.Load<GameObject>(QuestListAdditionalContent.PREFAB_NAME).GetComponent<QuestListAdditionalContent>(), "subList"), Field(serial, "subQuestOpen"), Field(serial, "subQuestReport") })
		{
			object dialog = Field(sub, "detailDialogPrefab");
			((MenuButtonSetterSimple)Field(dialog, "buttonSetterCancelButton")).ClickFunc = "OnClickQuestDetailBackButton";
			((MenuButtonSetterSimple)Field(dialog, "buttonSetterReportButton")).ClickFunc = "OnClickQuestDetailReceiveButton";
			((Component)Field(dialog, "labelCollaborationSerial")).transform.parent = ((GameObject)Field(dialog, "objectCollaborationSerial")).transform;
		}
	}

	/// <summary>
	/// The all-result (AllResultContent): its map, the classroom (sch04_06); its camera's tween reports its end to the
	/// content (OnCameraComplete); its result menu's (AllResultAdditionalContent) fade reports each fade's end to the menu (OnFadeComplete).
	/// </summary>
	private static void AllResultPrefab()
	{
		GameObject prefab = Resources.Load<GameObject>(AllResultContent.PREFAB_NAME);
		Set(prefab.GetComponent<AllResultContent>(), "mapKey", "sch04_06");
		UITweener camera = (UITweener)Field(prefab.GetComponent<AllResultContent>(), "cameraTween");
		camera.eventReceiver = prefab;
		camera.callWhenFinished = "OnCameraComplete";
		GameObject menu = Resources.Load<GameObject>("Menu/AdditionalContent/AllResultAdditionalContent/AllResultAdditionalContent");
		menu.GetComponent<AllResultAdditionalContent>().fadeTween.eventReceiver = menu;
		menu.GetComponent<AllResultAdditionalContent>().fadeTween.callWhenFinished = "OnFadeComplete";
	}

	/// <summary>A script's serialized field (public or not, of its class or a base).</summary>
	private static object Field(object script, string field)
	{
		for (Type t = script.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				return f.GetValue(script);
			}
		}
		return null;
	}

	/// <summary>
	/// The background map (the inspector's mapKey) of the menu contents' prefabs that load one: the shop's (the friend
	/// list and the profile show the same room), the item box's, the raid rooms', the tutorial home's (the user's room), the mission result's (a classroom); the profile's part shows the summary first.
	/// </summary>
	private static void MenuContentMaps()
	{
		var maps = new Dictionary<Type, string>
		{
			{ typeof(ShopContent), "sho01_01" }, { typeof(FriendListContent), "sho01_01" }, { typeof(MyProfileContent), "sho01_01" },
			{ typeof(ItemBoxContent), "box01_01" }, { typeof(RaidContent), "rai01_01" }, { typeof(TutorialHomeContent), "hom01_01" },
			{ typeof(MissionResultContent), "sch02_01" },
		};
		foreach (Type content in maps.Keys)
		{
			string path = (string)content.GetField("PREFAB_NAME", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
			Component script = Resources.Load<GameObject>(path).GetComponent(content);
			for (Type t = content; t != null; t = t.BaseType)
			{
				FieldInfo mapKey = t.GetField("mapKey", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (mapKey != null && mapKey.FieldType == typeof(string))
				{
					mapKey.SetValue(script, maps[content]);
					break;
				}
			}
		}
		// the profile part shows the summary first
		Component sub = Resources.Load<GameObject>(ProfileAdditionalContent.PREFAB_NAME).transform.Find("subProfile").GetComponent<ProfileAdditionalContentSubProfile>();
		FieldInfo summary = sub.GetType().GetField("profileSummary", BindingFlags.Instance | BindingFlags.NonPublic);
		sub.GetType().GetField("profileCurrent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sub, summary.GetValue(sub));
		sub.GetType().GetField("profileCurrentType", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sub, ProfileAdditionalContentSubProfile.Type.Summary);
	}

	/// <summary>
	/// A drum's own prefab (DrumPickerBase, made before any prefab that holds a drum): its base and lens sprites and NGUI's
	/// draggable panel, under which the centring child holds the cells (NGUI's UICenterOnChild sits under its panel).
	/// </summary>
	private static void DrumPrefab()
	{
		GameObject drumPrefab = Resources.Load<GameObject>("Menu/Common/DrumPicker/DrumPicker");
		if (!drumPrefab.transform.Cast<Transform>().Any(t => t.name == "Panel (SelectObjs)"))
		{
			// (parts of the prefab, not objects of the scene)
			Func<Transform, string, GameObject> part = (parent, name) =>
			{
				GameObject p = Resources.Load<GameObject>("Menu/Common/DrumPicker/DrumPicker/" + name);
				p.transform.parent = parent;
				return p;
			};
			part(drumPrefab.transform, "SlicedSprite (DrumBase)").AddComponent<UISlicedSprite>();
			part(drumPrefab.transform, "SlicedSprite (SelectLens)").AddComponent<UISlicedSprite>();
			GameObject panel = part(drumPrefab.transform, "Panel (SelectObjs)");
			panel.AddComponent<UIPanel>();
			panel.AddComponent<UIDraggablePanel>();
			part(panel.transform, "Center").AddComponent<UICenterOnChild>();
		}
	}

	/// <summary>
	/// The drum picker dialog prefab (amounts, class and level searches, contributions): each drum lists the digits 0-9,
	/// the class drums the classes 1-12.
	/// </summary>
	private static void DrumPickerPrefab()
	{
		GameObject prefab = Resources.Load<GameObject>(DrumPickerDialog.PREFAB_NAME);
		foreach (FieldInfo f in typeof(DrumPickerDialog).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(DrumPickerLabelNumber)))
		{
			var drum = (DrumPickerLabelNumber)f.GetValue(prefab.GetComponent<DrumPickerDialog>());
			drum.values = Enumerable.Range(f.Name.Contains("Class") ? 1 : 0, f.Name.Contains("Class") ? 12 : 10).Select(n => (float)n).ToArray();
		}
	}

	/// <summary>
	/// The title's device warning (NastyAlertDialog; this machine is no known device) has one button in its prefab,
	/// OK, that reports its result to the dialog. The prefab is missing: its placeholder gets that button
	/// ("tap buttonOk OnClick" closes the warning).
	/// </summary>
	private static void DeviceWarningPrefab()
	{
		GameObject prefab = Resources.Load<GameObject>(NastyAlertDialog.PREFAB_PATH);
		GameObject ok = prefab.transform.Find("buttonOk").gameObject;
		MenuButtonSetterSimple setter = ok.GetComponent<MenuButtonSetterSimple>();
		setter.ClickTarget = prefab;
		setter.ClickFunc = "OnButtonClick";
		ok.GetComponent<DialogResultHolder>().result = DialogButtonId.Ok.ToString();
	}

	/// <summary>
	/// The battle models' animator controller (their prefabs are missing): a trigger leads to the state the game's own
	/// animation tables (PlayerCharacterOnMission's, EnemyCommonData's) pair with it first; a start state goes on to its
	/// loop, dying to the dead pose; idle, run, the loops and the dead pose loop; the rest end back in idle.
	/// </summary>
	private static void BattleAnimatorController()
	{
		foreach (Type type in new[] { typeof(PlayerCharacterOnMission), typeof(EnemyCommonData) })
		{
			foreach (object data in (Array)type.GetField("AnimationDataArray", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))
			{
				string state = (string)data.GetType().GetField("stateInfoName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(data);
				string trigger = (string)data.GetType().GetField("triggerName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(data);
				if (trigger.Length > 0 && !Animator.TriggerStates.ContainsKey(trigger))
				{
					Animator.TriggerStates[trigger] = state;
				}
				if (state.EndsWith(" Loop"))
				{
					Animator.LoopStates.Add(state);
					Animator.ExitStates[state.Replace(" Loop", " Start")] = state;
				}
			}
		}
		Animator.LoopStates.UnionWith(new[] { "Base Layer.Idle", "Base Layer.Run", "Base Layer.Dead" });
		Animator.ExitStates["Base Layer.Die"] = "Base Layer.Dead";
		Animator.EntryState = "Base Layer.Idle";
	}

	/// <summary>
	/// The battle UI prefab's damage digits (CommonUIAdditionalContent.damageNumberSource, one prefab a digit 0-9, which
	/// Damage.ShowNumber copies): each a DamageNumber with its digit's sprite.
	/// </summary>
	private static void DamageNumberPrefab()
	{
		Resources.Load<GameObject>(CommonUIAdditionalContent.PREFAB_NAME).GetComponent<CommonUIAdditionalContent>().damageNumberSource = Enumerable.Range(0, 10).Select(i =>
		{
			GameObject digit = Resources.Load<GameObject>("Mission/DamageNumber" + i + "/DamageNumber");
			digit.transform.Find("sprite").GetComponent<UISprite>().spriteName = "damage_number_" + i;
			return digit;
		}).ToArray();
	}

	/// <summary>
	/// The battle UI prefab's player status (a CombatUISetter, index 0: the player's own; the go sign hands its CombatUIs
	/// the player): its buff icons (BuffStatusIconManager), its row of ten sprites, whose atlas (art missing) holds the
	/// icons the manager names, blank.
	/// </summary>
	private static void BuffStatusIconPrefab()
	{
		Transform setter = Resources.Load<GameObject>(CommonUIAdditionalContent.PREFAB_NAME).transform.Find("CombatUISetter");
		setter.GetComponent<CombatUISetter>();
		BuffStatusIconManager icons = setter.Find("BuffStatusIconManager").GetComponent<BuffStatusIconManager>();
		var sprites = (UISprite[])Field(icons, "spriteArray");
		UIAtlas atlas = sprites[0].atlas;
		atlas.spriteList.AddRange(((string[,])Field(icons, "buffNameAndTextureName")).Cast<string>().Where((name, i) => i % 3 == 1 && name != null)
			.Distinct().Select(name => new UISpriteData { name = name }));
		foreach (UISprite sprite in sprites)
		{
			sprite.atlas = atlas;
			sprite.GetComponent<UISpriteSetter>();
		}
	}

	/// <summary>
	/// The deck editor's filter dialog (DeckMakeDialogFilter) has one check box per filter (its Checkbox values up to
	/// Max), each a child of the dialog; its edit mode five ability chains that a tap opens.
	/// </summary>
	private static void DeckMakeFilterPrefab()
	{
		GameObject prefab = Resources.Load<GameObject>(DeckMakeAdditionalContent.PREFAB_PATH);
		DeckMakeDialogFilter filter = prefab.GetComponent<DeckMakeAdditionalContent>().filter;
		string[] names = Enum.GetNames(typeof(DeckMakeDialogFilter).GetNestedType("Checkbox", BindingFlags.NonPublic));
		var boxes = new UICheckbox[names.Length - 1];
		for (int i = 0; i < boxes.Length; i++)
		{
			boxes[i] = filter.transform.Find("checkBox" + names[i]).GetComponent<UICheckbox>();
		}
		typeof(DeckMakeDialogFilter).GetField("checkBoxArray", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(filter, boxes);
		// its edit mode shows one chain per deck slot (DECK_SLOT_CAPACITY, the last the auto abilities')
		object subEdit = typeof(DeckMakeAdditionalContent).GetField("subEdit", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(prefab.GetComponent<DeckMakeAdditionalContent>());
		FieldInfo chains = typeof(DeckMakeAdditionalContentSubEdit).GetField("chainOutside", BindingFlags.Instance | BindingFlags.NonPublic);
		chains.SetValue(subEdit, ((DeckMakeAbilityChainOutside[])chains.GetValue(subEdit)).Take(5).ToArray());
		// (a tap on a chain goes to the edit mode; the last chain is the auto abilities', isAutoAbility)
		foreach (DeckMakeAbilityChainOutside chain in (DeckMakeAbilityChainOutside[])chains.GetValue(subEdit))
		{
			typeof(DeckMakeAbilityChainOutside).GetField("clickEventTarget", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(chain, ((Component)subEdit).gameObject);
			typeof(DeckMakeAbilityChainOutside).GetField("isAutoAbility", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(chain, chain.name == "chainOutside4");
		}
		// the camera the edit mode reads the pointer with is NGUI's: orthographic, the 640 pixels high screen two units
		// high; the open chain has one place per ability of a slot (DeckData's 5), in a row
		var camera = (Camera)typeof(DeckMakeAdditionalContentSubEdit).GetField("baseCamera", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(subEdit);
		camera.orthographic = true;
		camera.orthographicSize = 1f;
		object inside = typeof(DeckMakeAdditionalContentSubEdit).GetField("chainInside", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(subEdit);
		FieldInfo places = typeof(DeckMakeAbilityChainInside).GetField("spriteEmptys", BindingFlags.Instance | BindingFlags.NonPublic);
		UISprite[] row = ((UISprite[])places.GetValue(inside)).Take(5).ToArray();
		for (int i = 0; i < row.Length; i++)
		{
			row[i].transform.localPosition = new Vector3(-240f + 120f * i, 0f, 0f);
		}
		places.SetValue(inside, row);
	}

	/// <summary>
	/// The pointer (a finger, the mouse's button) goes down (held) or up on an object: at the point where the UI's
	/// camera (NGUI's, orthographic), else the main camera, shows it.
	/// </summary>
	internal static bool Pointer(bool held, string objectName)
	{
		GameObject target = FindActive(objectName);
		if (target == null)
		{
			return false;
		}
		Camera camera = UnityEngine.Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.orthographic && c.enabled && c.gameObject.activeInHierarchy) ?? Camera.main;
		Input.SetPointer(held, camera == null ? Vector3.zero : camera.WorldToScreenPoint(target.transform.position));
		return true;
	}

	/// <summary>
	/// A finger drags an object by (x, y) screen pixels, as NGUI's camera tells it: OnPress(true) on the object, a frame,
	/// the pointer moved and OnDrag(move) to the pressed object, a frame, then up (OnPress(false)).
	/// </summary>
	internal static bool Drag(string objectName, Vector2 move)
	{
		GameObject target = FindActive(objectName);
		if (target == null || !Pointer(true, objectName))
		{
			return false;
		}
		Camera camera = UnityEngine.Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.orthographic && c.enabled && c.gameObject.activeInHierarchy) ?? Camera.main;
		UICamera.currentCamera = camera;
		UICamera.currentTouch.pos = Input.mousePosition;
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		EngineLoop.Step();
		UICamera.currentTouch.delta = move;
		UICamera.currentTouch.pos += move;
		Input.SetPointer(true, UICamera.currentTouch.pos);
		target.SendMessage("OnDrag", move, SendMessageOptions.DontRequireReceiver);
		EngineLoop.Step();
		Input.SetPointer(false, UICamera.currentTouch.pos);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		EngineLoop.Step();
		return true;
	}

	/// <summary>
	/// The adventure content prefab (AdventureAdditionalContent): the panel's fade (a tween of the panel) and the character's fade report
	/// their ends to the panel and to the character sprite (the prefab and its copy for a networked device, "_mp").
	/// </summary>
	private static void AdventurePrefab()
	{
		foreach (string path in new[] { AdventureManager.AdventureAdditionalContentPath, AdventureManager.AdventureAdditionalContentPath + "_mp" })
		{
			GameObject prefab = Resources.Load<GameObject>(path);
			var panel = Part<AdventurePanel>(prefab.GetComponent<AdventureAdditionalContent>(), "mAdventurePanel");
			var fade = Part<iTweenSettingValueFloat>(panel, "mFadeTween");
			fade.tweenTarget = panel.gameObject;
			fade.AddCallback(iTweenSettingBase_Callback.CALLBACK_TYPE.ON_COMPLETE, panel.gameObject, "OnCompleteFade");
			var character = Part<AdventurePanelCharacterSprite>(panel, "mCharacterSprite");
			Part<iTweenSettingValueFloat>(character, "mFadeTween").AddCallback(iTweenSettingBase_Callback.CALLBACK_TYPE.ON_COMPLETE, character.gameObject, "OnCompleteCharacterFade");
		}
	}

	/// <summary>
	/// The area map menu (EvlatroMapMenu, opened by the home menu's map button): each area's icon is a button that reports
	/// its click to the menu ("tap objectOpenspace OnClick", "tap objectSalon OnClick"...) and changes the scene to its area.
	/// </summary>
	private static void MapMenuPrefab()
	{
		EvlatroMapMenu menu = Resources.Load<GameObject>("Menu/Common/EvlatroMapMenu/EvlatroMapMenu").GetComponent<EvlatroMapMenu>();
		foreach (var (iconName, area, _) in Areas)
		{
			var icon = (GameObject)Field(menu, iconName);
			icon.GetComponent<SceneChangeEvent>().sceneID = area.Name;
			SimpleOnClickCall button = icon.GetComponent<SimpleOnClickCall>();
			button.ClickTarget = menu.gameObject;
			button.ClickFunc = "OnButtonClick";
		}
	}

	/// <summary>
	/// The character make screen (CharacterMakeContent) and its map chr01_01: the map key; each avatar's move points
	/// (DispOut, Start, NoSelect, Style, Bustup, Weapon, Check); the UI camera; the steps' window tweens report their
	/// move-in and move-out ends to their step; the steps' buttons: the shape step's male and female icons (left and right of
	/// the middle), the voice step's three voice types and the weapon step's three weapons (SelectorAnchor/Type_01..03), each
	/// reporting a click (SimpleOnClickCall) to its step's handler; the message dialog's tap, tween and receiver.
	/// </summary>
	private static void CharacterMakePrefab()
	{
		Transform prefab = Resources.Load<GameObject>(CharacterMakeContent.PREFAB_NAME).transform;
		var make = prefab.GetComponent<CharacterMakeContent>();
		if ((string)typeof(CharacterMakeContent).GetField("mapKey", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(make) == "chr01_01")
		{
			return;
		}
		Set(make, "mapKey", "chr01_01");
		GameObject map = Resources.Load<GameObject>("System/Map/chr01_01");
		Set(map.AddComponent<LightmapSetter>(), "lightmapPaths", new LightmapSetter.LightmapDataPath[0]);
		map.AddComponent<MapObjectSetter>().Prefabs = new GameObject[0];
		foreach (string points in new[] { "_maleAvaterMovePoints", "_femaleAvaterMovePoints" })
		{
			GameObject holder = Child(prefab, points, Vector3.zero);
			foreach (string key in new[] { "DispOut", "Start", "NoSelect", "Style", "Bustup", "Weapon", "Check" })
			{
				Child(holder.transform, key, Vector3.zero);
			}
			Set(make, points, holder);
		}
		Child(prefab, "Camera(UI)", Vector3.zero).AddComponent<Camera>();
		var shape = (Component)Field(make, "_selectShapeStep");
		foreach (string sex in new[] { "_malePoint", "_femalePoint" })
		{
			var icon = ((GameObject)Field(shape, sex)).GetComponent<SimpleOnClickCall>();
			icon.transform.localPosition = new Vector3(sex == "_malePoint" ? -100f : 100f, 0f, 0f);
			icon.ClickTarget = shape.gameObject;
			icon.ClickFunc = "OnTapManWoman";
		}
		foreach (string stepName in new[] { "_selectVoiceStep", "_selectWeaponStep" })
		{
			var step = (Component)Field(make, stepName);
			for (int i = 1; i <= 3; i++)
			{
				var type = step.transform.Find("SelectorAnchor/Type_0" + i).GetComponent<SimpleOnClickCall>();
				type.ClickTarget = step.gameObject;
				type.ClickFunc = stepName == "_selectVoiceStep" ? "OnTapVoiceType" : "OnTapWeaponType";
				if (stepName == "_selectWeaponStep")
				{
					Set(type.GetComponent<CharacterMakeContentWeaponType>(), "_weaponType", new[] { WeaponCategory.Sword, WeaponCategory.Spear, WeaponCategory.MagicalGun }[i - 1]);
				}
			}
		}
		foreach (string stepName in new[] { "_selectVoiceStep", "_selectWeaponStep", "_confirmStep", "_endStep" })
		{
			var step = (Component)typeof(CharacterMakeContent).GetField(stepName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(make);
			bool complete = step.GetType().GetMethod("OnCompleteMoveIn", BindingFlags.Instance | BindingFlags.NonPublic) != null;
			foreach (FieldInfo f in step.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(MenuTween)))
			{
				((MenuTween)f.GetValue(step))?.SetCallTarget(step.gameObject, complete ? "OnCompleteMoveIn" : "OnMenuTweenEndIn", complete ? "OnCompleteMoveOut" : "OnMenuTweenEndOut");
			}
		}
		// the message dialog (an empty name's): a tap on it reports to the dialog (OnTapReturn); its tween reports its move-in
		// and move-out to the dialog, which reports its close to the content
		var dialog = (CharacterMakeContentDialog)Field(make, "_dialog");
		dialog.gameObject.AddComponent<BoxCollider>();
		SimpleOnClickCall close = dialog.gameObject.AddComponent<SimpleOnClickCall>();
		close.ClickTarget = dialog.gameObject;
		close.ClickFunc = "OnTapReturn";
		((MenuTween)Field(dialog, "_menuTween")).SetCallTarget(dialog.gameObject, "OnCompleteDispIn", "OnCompleteDispOut");
		Set(dialog, "_receiver", make.gameObject);
		Set(dialog, "_onCloseDialog", "OnCloseDialog");
	}

	/// <summary>A script's part held in its field, the prefab's child of that name where the blank prefab lacks it.</summary>
	private static T Part<T>(Component owner, string field) where T : Component
	{
		FieldInfo f = owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		if (f.GetValue(owner) == null)
		{
			f.SetValue(owner, owner.transform.Find(field).GetComponent<T>());
		}
		return (T)f.GetValue(owner);
	}

	/// <summary>The area map's icons (EvlatroMapMenu's fields), the areas they open and the areas' maps (field_maps keys).</summary>
	private static readonly (string icon, Type area, string mapKey)[] Areas =
	{
		("objectCemetary", typeof(CemeteryContent), "cem01_01"), ("objectMissionroom", typeof(MissionRoomContent), "mis01_01"),
		("objectKazusaLaboratory", typeof(KazusaLabContent), "kaz01_01"), ("objectBackyard", typeof(BackyardContent), "bac01_01"),
		("objectClassroom", typeof(ClassroomContent), "sch04_06"), ("objectEntrance", typeof(EntranceContent), "ent01_01"),
		("objectCrystal", typeof(CrystalContent), "cry01_01"), ("objectPasture", typeof(PastureContent), "pas01_01"),
		("objectOpenspace", typeof(OpenSpaceContent), "ope01_01"), ("objectAirport", typeof(AirportContent), "air01_01"),
		("objectSalon", typeof(SalonContent), "sal01_01"), ("objectRefreshroom", typeof(RefreshRoomContent), "ref01_01"),
		("objectTerrace", typeof(TerraceContent), "ter01_01"), ("objectMagicoffice", typeof(MagicOfficeContent), "mag01_01"),
		("objectAltoCrystal", typeof(AltoCrystalContent), "alt01_01"), ("objectLabo", typeof(LaboratoryContent), "lab01_01"),
	};

	/// <summary>
	/// The areas' prefabs (the open space's OpenSpaceContent, the salon's SalonContent...: the map's icons' areas) and their
	/// maps (ope01_01, sal01_01...): the map's ground and collision roots; the moogle's place; the area's start point and
	/// start camera under its camera point manager (the player's camera, behind and above the player looking down, hands
	/// control to the player's joystick); the player's walkways (two waypoints joined); the adventure and scene point
	/// holders. The open space's adventure points 1 and 2 and the classroom's point 1 are NPCs' stand points (each its
	/// adventure starter with its camera moves in and out, its icon point above it with the NPC icon, the player's stop
	/// point in front of it).
	/// </summary>
	private static void AreaPrefabs()
	{
		foreach (var (_, type, mapKey) in Areas)
		{
			AreaPrefab(type, mapKey);
		}
	}

	private static void AreaPrefab(Type type, string mapKey)
	{
		Transform prefab = Resources.Load<GameObject>((string)type.GetField("PREFAB_NAME", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null)).transform;
		var area = (EvlatroContent)prefab.GetComponent(type);
		if (area.mapKey == mapKey)
		{
			return;
		}
		Set(area, "mMapKey", mapKey);
		GameObject map = Resources.Load<GameObject>("System/Map/" + mapKey);
		Set(map.AddComponent<LightmapSetter>(), "lightmapPaths", new LightmapSetter.LightmapDataPath[0]);
		map.AddComponent<MapObjectSetter>().Prefabs = new GameObject[0];
		Child(map.transform, "Ground_Collision", Vector3.zero).AddComponent<BoxCollider>().size = new Vector3(40f, 0.1f, 40f);
		Child(map.transform, "Map_Collision", Vector3.zero);

		area.moogle.posTransform = Child(prefab, "mogPos", Vector3.zero).transform;
		area.player.joystic = area.player.GetComponent<EvlatroPlayerJoystickMove>();
		CameraPointSetting playerCamera = area.player.joystic.setting;
		playerCamera.transform.position = new Vector3(0f, 3f, -4f);
		playerCamera.completeTaeget = area.player.transform;
		playerCamera.completeFunc = "OnStartCameraControll";
		playerCamera.manager = area.cameraPointManager;
		area.mainCamera.transform.eulerAngles = new Vector3(30f, 0f, 0f);
		area.cameraPointManager.nowContentStartSettng = new CameraPointManager.StartSetting { startCameraSetting = playerCamera, startPosObj = Child(prefab, "startPos", Vector3.zero).AddComponent<RAIN.Path.Waypoint>() };
		area.cameraPointManager.settings.Add(new CameraPointManager.Contenar { keySetting = playerCamera });
		GameObject walkways = Child(prefab, "wayPointCollection", Vector3.zero);
		var a = Child(walkways.transform, "wp0", Vector3.zero).AddComponent<RAIN.Path.Waypoint>();
		var b = Child(walkways.transform, "wp1", new Vector3(0f, 0f, 10f)).AddComponent<RAIN.Path.Waypoint>();
		a.neighbors = new List<GameObject> { b.gameObject };
		b.neighbors = new List<GameObject> { a.gameObject };
		Set(area.player.GetComponent<PathManager>(), "wayPointCollection", walkways);

		GameObject points = Child(prefab, "mAdventurePoints", Vector3.zero);
		Set(area, "mAdventurePoints", points);
		Set(area, "mScenePoints", Child(prefab, "mScenePoints", Vector3.zero));
		int pointCount = type == typeof(OpenSpaceContent) ? 2 : type == typeof(ClassroomContent) ? 1 : 0;
		for (int no = 1; no <= pointCount; no++)
		{
			AdventurePoint(points.transform, no, no == 1 ? 3f : -3f);
		}
	}

	private static void AdventurePoint(Transform points, int no, float x)
	{
		GameObject point = Child(points, "Point_" + no, new Vector3(x, 0f, 5f));
		point.AddComponent<CapsuleCollider>();
		var starter = point.AddComponent<EvlatroAdventureStarter>();
		Set(starter, "startSetting", Child(point.transform, "start", point.transform.position).AddComponent<CameraPointSetting_EventStart>());
		var end = Child(point.transform, "end", point.transform.position).AddComponent<CameraPointSetting_EventEnd>();
		end.endSetting = Child(end.transform, "endSetting", point.transform.position).AddComponent<CameraPointSetting>();
		Set(starter, "endSetting", end);
		var iconPoint = Child(point.transform, "IconPoint", point.transform.position + Vector3.up * 2f).AddComponent<EvlatroEventIconPoint>();
		Set(iconPoint, "mIconPrefab", Resources.Load<GameObject>("Evlatro/Icon/EvlatroEventIcon3D_Npc").GetComponent<EvlatroEventIcon3D_Npc>());
		Set(iconPoint, "mPlayerStopPoint", Child(point.transform, "stop", new Vector3(x, 0f, 4f)).AddComponent<RAIN.Path.Waypoint>());
		Set(iconPoint, "mBasePoint", point);
	}

	private static GameObject Child(Transform parent, string name, Vector3 position)
	{
		var child = new GameObject(name);
		child.transform.parent = parent;
		child.transform.position = position;
		return child;
	}

	/// <summary>An inspector value of a script (its serialized field, public or not, of the script's class or a base).</summary>
	private static void Set(object script, string field, object value)
	{
		for (Type t = script.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				f.SetValue(script, value);
				return;
			}
		}
	}

	/// <summary>
	/// The navigation windows' prefabs (NavigationAdditionalContent_Sample, the battle's left navigator, which the
	/// mission tutorial and the battle's lines use: _Battle_Npc_L, and the tutorial result's _ResultComplete): a fade-in ("NavigationWindowFadeIn") and a fade-out
	/// value tween below the window, each updating the window's alpha and reporting its end to the window, which reports
	/// the end of its fade to the navigation menu (OnComplete).
	/// </summary>
	private static void NavigationPrefab()
	{
		foreach (string path in new[] { NavigationMenuAdditionalContent.PREFAB_NAME, NavigationManager.PREFAB_PATH + NavigationID.Battle_Npc_L, NavigationManager.PREFAB_PATH + NavigationID.ResultComplete })
		{
			GameObject prefab = Resources.Load<GameObject>(path);
			NavigationMenu menu = prefab.GetComponent<NavigationMenuAdditionalContent>().menu;
			var window = (NavigationWindow)typeof(NavigationMenu).GetField("window", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu);
			typeof(NavigationWindow).GetField("completeTarget", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(window, menu.gameObject);
			typeof(NavigationWindow).GetField("completeFunc", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(window, "OnComplete");
			GameObject fade = window.transform.Find("fade").gameObject;
			foreach (string key in new[] { "NavigationWindowFadeIn", "NavigationWindowFadeOut" })
			{
				iTweenSettingValueFloat tween = fade.AddComponent<iTweenSettingValueFloat>();
				tween.key = key;
				tween._from = key.EndsWith("In") ? 0f : 1f;
				tween._to = key.EndsWith("In") ? 1f : 0f;
				tween.time = 0.2f;
				// (a battle's navigation shows while the battle is paused: time scale 0)
				tween.ignoreTimeScale = true;
				tween.tweenTarget = window.gameObject;
				tween.AddCallback(iTweenSettingBase_Callback.CALLBACK_TYPE.ON_UPDATE, window.gameObject, "OnUpdateWindow");
				tween.AddCallback(iTweenSettingBase_Callback.CALLBACK_TYPE.ON_COMPLETE, window.gameObject, "OnComplete");
			}
		}
	}

	/// <summary>
	/// The system dialog's and the take-over dialogs' buttons (their prefabs are missing), hidden until the dialog shows
	/// them: each button reports a click to its dialog's handler and holds its result. The system dialog's buttons are Cancel, Ok, Yes, No in the order of its
	/// button masks; the take-over input's second button quits (No, as its callers read a cancel) and its third decides (Yes); the take-over
	/// confirmation's first is its OK.
	/// </summary>
	private static void DialogButtons()
	{
		var results = new Dictionary<Type, DialogButtonId[]>
		{
			{ typeof(SystemDialog), new[] { DialogButtonId.Cancel, DialogButtonId.Ok, DialogButtonId.Yes, DialogButtonId.No } },
			{ typeof(TakeOverInputDialog), new[] { DialogButtonId.Cancel, DialogButtonId.No, DialogButtonId.Yes } },
			{ typeof(TakeOverConfirmDialog), new[] { DialogButtonId.Ok } },
		};
		foreach (Type dialog in results.Keys)
		{
			string path = (string)dialog.GetField("PREFAB_PATH", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			GameObject prefab = Resources.Load<GameObject>(path);
			FieldInfo field = dialog.GetField("buttons", BindingFlags.Instance | BindingFlags.NonPublic);
			var row = (Array)field.GetValue(prefab.GetComponent(dialog));
			Array buttons = Array.CreateInstance(field.FieldType.GetElementType(), results[dialog].Length);
			for (int i = 0; i < row.Length; i++)
			{
				// (hidden until the dialog shows the ones it uses)
				var button = (MenuButtonSetterSimple)row.GetValue(i);
				button.gameObject.SetActive(false);
				if (i < buttons.Length)
				{
					button.ClickTarget = prefab;
					button.ClickFunc = dialog == typeof(TakeOverInputDialog) ? "OnClickButton" : "OnButtonClick";
					button.GetComponent<DialogResultHolder>().result = results[dialog][i].ToString();
					buttons.SetValue(button, i);
				}
			}
			field.SetValue(prefab.GetComponent(dialog), buttons);
		}
	}

	/// <summary>
	/// A tap on a button: NGUI's button message sends the handler to the object that listens, with the button
	/// as argument. The message goes up from the button to the first object with a handler of that name,
	/// else to the open content.
	/// </summary>
	internal static bool Tap(string objectName, string handler)
	{
		GameObject button = FindActive(objectName);
		if (button == null)
		{
			return false;
		}
		if (Disabled(button))
		{
			// (NGUI sends no click to a disabled button)
			return true;
		}
		for (Transform t = button.transform; t != null; t = t.parent)
		{
			if (HasHandler(t.gameObject, handler))
			{
				t.gameObject.SendMessage(handler, button, SendMessageOptions.DontRequireReceiver);
				return true;
			}
		}
		if (ContentManager.NowContent is Component content && HasHandler(content.gameObject, handler))
		{
			content.gameObject.SendMessage(handler, button, SendMessageOptions.DontRequireReceiver);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Text typed into an input: the keyboard fills the input (UIInput) of the object or of one below it, as the
	/// device keyboard does once the input's box opened it.
	/// </summary>
	internal static bool Type(string objectName, string text)
	{
		GameObject box = FindActive(objectName);
		UIInput input = box == null ? null : box.GetComponentsInChildren<UIInput>(false).OrderByDescending(i => i.selected).FirstOrDefault() ?? box.GetComponentInChildren<UIInput>(true);
		if (input == null)
		{
			return false;
		}
		input.value = text;
		return true;
	}

	/// <summary>
	/// A button that takes no touch, as NGUI's camera leaves it: its collider off, its UIButton disabled, or its
	/// button setter's touch off (MenuUtility.ButtonEnable).
	/// </summary>
	internal static bool Disabled(GameObject button)
	{
		return button.GetComponents<Collider>().Any(c => !c.enabled) || button.GetComponents<UIButton>().Any(b => !b.isEnabled)
			|| button.GetComponents<MenuButtonSetterSimple>().Any(b => !b.IsTouch);
	}

	private static bool HasHandler(GameObject go, string handler)
	{
		return go.GetComponents<MonoBehaviour>().Any(m => m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(h => h.Name == handler));
	}

	/// <summary>An active object by name or path; "name#N" is the N-th active object of that name as show lists them.</summary>
	internal static GameObject FindActive(string name)
	{
		int hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int nth) && nth > 0)
		{
			return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
				.SelectMany(t => t.GetComponentsInChildren<Transform>(false)).Select(t => t.gameObject)
				.Where(g => g.name == name.Substring(0, hash)).Skip(nth - 1).FirstOrDefault();
		}
		GameObject found = GameObject.Find(name);
		if (found != null)
		{
			return found;
		}
		// an active one first, also one made at run time (a record cloned into a list) under the scene's roots
		GameObject active = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
			.SelectMany(t => t.GetComponentsInChildren<Transform>(false)).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
		if (active != null)
		{
			return active;
		}
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
	}

	/// <summary>The screen as text: the open content, then each active object with its label text or sprite name and its colour where not white.</summary>
	internal static string Show()
	{
		var text = new StringBuilder();
		text.AppendLine("content: " + (ContentManager.IsExistInstance ? ContentManager.NowContentId : null));
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
		{
			Append(text, root, 0);
		}
		return text.ToString();
	}

	private static void Append(StringBuilder text, Transform t, int depth)
	{
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		text.Append(new string(' ', depth * 2)).Append(t.name);
		UILabel label = t.GetComponents<UILabel>().FirstOrDefault();
		if (label != null)
		{
			text.Append(" label=\"").Append(label.text).Append('"');
		}
		UISprite sprite = t.GetComponents<UISprite>().FirstOrDefault();
		if (sprite != null && sprite.enabled)
		{
			text.Append(" sprite=").Append(sprite.spriteName);
		}
		UIWidget widget = t.GetComponents<UIWidget>().FirstOrDefault();
		Color32 color = widget != null ? widget.color : Color.white;
		if (color.r != 255 || color.g != 255 || color.b != 255)
		{
			text.Append(string.Format(" color={0:X2}{1:X2}{2:X2}{3:X2}", color.r, color.g, color.b, color.a));
		}
		text.AppendLine();
		foreach (Transform child in t)
		{
			Append(text, child, depth + 1);
		}
	}
}
