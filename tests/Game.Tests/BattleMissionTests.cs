using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>Auto-attacks, enemy targeting and the raid time-up, on characters made as the mission makes them (the mission scene's prefabs are placeholders).</summary>
public class BattleMissionTests
{
	// As BattleAbilityTests: the game at its title, the master data set up, one mission controller turned off, a fresh player.
	private static PlayerCharacterOnMission StartBattle()
	{
		PlayerCharacterOnMission player = BattleAbilityTests.StartBattle();
		player.attribute.limitBreak = player.gameObject.AddComponent<LimitBreak>();
		player.attribute.ATTACK_POWER = 60;
		player.attribute.CUT = 100;
		player.attribute.STR = 10;
		player.attribute.ATTACK_ACCURACY = 100;
		return player;
	}

	// An enemy as its prefab holds it (model with an animator under it).
	private static EnemyCommonData MakeEnemy(int hp)
	{
		if (MissionEnemyManager.Instance == null)
		{
			new GameObject("MissionEnemyManager").AddComponent<MissionEnemyManager>();
		}
		GameObject go = new GameObject("Enemy");
		go.AddComponent<CharacterController>();
		go.AddComponent<RAIN.Core.RAINAgent>();
		go.AddComponent<RAIN.Motion.AICharacterController>();
		GameObject model = new GameObject("Avatar");
		model.AddComponent<Animator>();
		model.AddComponent<BoxCollider>();
		model.transform.parent = go.transform;
		EnemyCommonData enemy = go.AddComponent<EnemyCommonData>();
		enemy.attribute = go.AddComponent<CombatAttributes>();
		enemy.attribute.limitBreak = go.AddComponent<LimitBreak>();
		enemy.attribute.HP_MAX = hp;
		enemy.attribute.HP = hp;
		enemy.attribute.enemyFlag = true;
		enemy.attribute.ATTACK_POWER = 40;
		enemy.attribute.CUT = 100;
		enemy.attribute.ATTACK_ACCURACY = 100;
		enemy.abilityController = go.AddComponent<EnemyAbilityController>();
		enemy.abilityController.thisEnemy = enemy;
		enemy.hpBar = new GameObject("Enemy HP (its prefab is a placeholder)");
		go.transform.position = new Vector3(0f, 0f, 3f);
		return enemy;
	}

	[Fact]
	public void PlayerAutoAttackDamagesTheEnemy()
	{
		PlayerCharacterOnMission player = StartBattle();
		EnemyCommonData enemy = MakeEnemy(500);
		EngineLoop.Run(0.2f);
		player.targetEnemy = enemy;
		for (int i = 0; i < 10 && enemy.attribute.HP == 500; i++)
		{
			player.AutoAttacking();
			EngineLoop.Run(0.5f);
		}
		Assert.True(enemy.attribute.HP < 500, "enemy HP " + enemy.attribute.HP);
		UnityEngine.Object.Destroy(enemy.gameObject);
	}

	// The move toward the attack target runs while the player is out of range and not drawing away, and ends once he draws away.
	[Fact]
	public void MoveTowardsAttackTargetEndsWhenThePlayerDrawsAway()
	{
		PlayerCharacterOnMission player = StartBattle();
		EnemyCommonData enemy = MakeEnemy(500);
		enemy.transform.position = new Vector3(0f, 0f, 10f);
		MissionController.Instance.objectives = new MissionObjective[] { new GameObject("Objective").AddComponent<MissionObjective>() };
		MissionController.Instance.missionProgress = 1;
		EngineLoop.Run(0.2f);
		player.targetEnemy = enemy;
		var action = new MoveTowardsAttackTarget { actionContext = new RAIN.Action.ActionContext() };
		action.actionContext.SetContextItem("This Player", player);
		action.Start(null, 0.1f);
		Assert.Equal(RAIN.Action.Action.ActionResult.RUNNING, action.Execute(null, 0.1f));
		player.Position += new Vector3(0f, 0f, -1f);
		Assert.Equal(RAIN.Action.Action.ActionResult.FAILURE, action.Execute(null, 0.1f));
		UnityEngine.Object.Destroy(enemy.gameObject);
	}

	[Fact]
	public void EnemyAIPicksThePlayerAndAttacks()
	{
		PlayerCharacterOnMission player = StartBattle();
		if (PlayerAndFriends.Instance == null)
		{
			new GameObject("PlayerAndFriends").AddComponent<PlayerAndFriends>();
		}
		EngineLoop.Run(0.1f);
		// a companion in the second seat only (the start message's companyData2 with no companyData1): the party is the player and him
		MissionController.Instance.friendB = BattleAbilityTests.MakePlayer("Companion");
		PlayerAndFriends.Instance.InitializeIt();
		Assert.Equal(new[] { player, MissionController.Instance.friendB }, PlayerAndFriends.Instance.allFriends);
		UnityEngine.Object.Destroy(MissionController.Instance.friendB.gameObject);
		MissionController.Instance.friendB = null;
		PlayerAndFriends.Instance.InitializeIt();
		// The battle field as the mission's map holds it: one objective walled at ±20, the start camera skipped.
		MissionController mission = MissionController.Instance;
		MissionObjective objective = new GameObject("Objective").AddComponent<MissionObjective>();
		objective.northEnd = new GameObject("North", typeof(BoxCollider)).transform;
		objective.northEnd.position = new Vector3(0f, 0f, 20f);
		objective.southEnd = new GameObject("South", typeof(BoxCollider)).transform;
		objective.southEnd.position = new Vector3(0f, 0f, -20f);
		objective.eastEnd = new GameObject("East", typeof(BoxCollider)).transform;
		objective.eastEnd.position = new Vector3(20f, 0f, 0f);
		objective.westEnd = new GameObject("West", typeof(BoxCollider)).transform;
		objective.westEnd.position = new Vector3(-20f, 0f, 0f);
		mission.objectives = new MissionObjective[] { objective };
		mission.missionProgress = 1;
		mission.guiCamera = new GameObject("GUI Camera").AddComponent<Camera>();
		mission.openingBattle = true;
		EnemyCommonData enemy = MakeEnemy(5000);
		// A slime as the wave makes it: its data row (HP, attack, the scratch ability 5101030) from the master data.
		BattleAbilityTests.SetupMasterData("game_constants", "enemies", "enemy_abilities");
		enemy.InitializeData(Database<EnemyDatabase, EnemyData>.Get(1));
		Assert.True(EngineLoop.RunUntil(() => enemy.targetPC == player, 5f), "enemy target " + enemy.targetPC + " ai " + (enemy.aiController == null ? "none" : enemy.aiController.DebugLogText()));
		// It readies its master-data ability (the slime's scratch) at the player.
		Assert.True(EngineLoop.RunUntil(() => enemy.abilityController.abilityTarget == player.attribute, 10f), "ai " + enemy.aiController.DebugLogText());
		Assert.Equal(5101030, enemy.abilityController.preparedAbility.abilityID);
		UnityEngine.Object.Destroy(enemy.gameObject);
		mission.openingBattle = false;
	}

	/// <summary>
	/// The battle UI's buttons in a running mission (the mission's own, set up for the player as it loads him): a
	/// tap on the limit-break button with the gauge not full leaves it; a press on the dodge button with its gauge full
	/// readies the dodge; the job ability button is a raid's: hidden in a mission.
	/// </summary>
	[Fact]
	public void BattleButtonsActWhenPressed()
	{
		using (var server = new GameServerProcess())
		try
		{
			MissionController mission = StartMission(server, 1);
			PlayerCharacterOnMission player = mission.thePlayer;
			AbilityManager abilities = mission.abilityManager;
			Assert.False(abilities.abilityButton.gameObject.activeInHierarchy);
			LimitBreak limitBreak = player.attribute.limitBreak;
			Assert.False(limitBreak.canBreakLimit());
			float gauge = limitBreak.gauge;
			Assert.True(PlayerScene.Tap("limitButton", "OnClick"));
			Assert.Equal(gauge, limitBreak.gauge);

			// the dodge gauge full (its interval, which the dodge buff sets, gone by)
			var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			typeof(AbilityController).GetField("dodgeIntervalTime", flags).SetValue(player.ability, 1f);
			typeof(AbilityController).GetField("dodgeIntervalElapsedTime", flags).SetValue(player.ability, 1f);
			EngineLoop.Run(0.5f);
			abilities.dodgeButton.gameObject.SendMessage("OnPress", true);
			Assert.Equal(PlayerCharacterOnMission.PlayerState.ReadyDodge, player.state);
		}
		finally
		{
			// the next test starts its own player (the battle's objects would stay otherwise)
			EngineLoop.Reset();
		}
	}

	[Fact]
	public void RaidTimeUpCheckEndsTheBattleWhenTheTimeRunsOut()
	{
		StartBattle();
		MissionController mission = MissionController.Instance;
		// The raid's controller with its raid row (battle time 3 s) and the time label, as the raid scene holds them.
		GameObject raidObject = new GameObject("RaidMissionController");
		RaidMissionController raid = raidObject.AddComponent<RaidMissionController>();
		raid.raid_data = (RaidData)Activator.CreateInstance(typeof(RaidData), true);
		raid.raid_data.battle_time = 3;
		LeftTimeNumber label = new GameObject("LeftTimeNumber").AddComponent<LeftTimeNumber>();
		label.NumberLabel = label.gameObject.AddComponent<UILabel>();
		RaidMissionTimeoutMonitor monitor = mission.gameObject.AddComponent<RaidMissionTimeoutMonitor>();
		monitor.CountStart();
		RaidMissionControllerBattleProcess_TimeUpCheck check = new RaidMissionControllerBattleProcess_TimeUpCheck();
		check.Init();
		check.Start();
		EngineLoop.Run(1f);
		check.Update(0.1f);
		Assert.Contains("Step = Check", check.DebugLogText());
		Assert.True(EngineLoop.RunUntil(() => monitor.TimeLeft < 0f, 10f), "time left " + monitor.TimeLeft);
		Assert.Equal("0:00", label.NumberLabel.text);
		check.Update(0.1f);
		Assert.Contains("Step = GameOverStart", check.DebugLogText());
		UnityEngine.Object.Destroy(monitor);
		UnityEngine.Object.Destroy(raidObject);
		UnityEngine.Object.Destroy(label.gameObject);
	}

	// A message sent as the menus send it (MenuMessage.Run on a running coroutine), until it is answered.
	internal static void Send(MenuMessageBase message)
	{
		bool done = false;
		GameManager.Instance.StartCoroutine(Answered(MenuMessage.Run(message, MenuMessage.ErrorAction.Cont), () => done = true));
		Assert.True(EngineLoop.RunUntil(() => done, 10f));
		Assert.True(message.IsSuccess);
	}

	private static System.Collections.IEnumerator Answered(System.Collections.IEnumerator run, Action done)
	{
		yield return GameManager.Instance.StartCoroutine(run);
		done();
	}

	/// <summary>
	/// The first wave's battle start shows its NPC line (mission_dialogues row 1: battle_npc_dialogues 10001, NPC 1's) in
	/// the battle's NPC navigation.
	/// </summary>
	[Fact]
	public void WaveBattleStartShowsItsNpcLine()
	{
		using (var server = new GameServerProcess())
		try
		{
			StartMission(server, 1);
			GameObject navigation = null;
			Assert.True(EngineLoop.RunUntil(() => (navigation = PlayerScene.FindActive("NavigationAdditionalContent_Battle_Npc_L")) != null, 10f));
			Assert.Contains(navigation.GetComponentsInChildren<UILabel>(), label => label.text == "スライムが来るよ！気をつけて！");
		}
		finally
		{
			EngineLoop.Reset();
		}
	}

	/// <summary>
	/// A mission started as the party select starts it (the server's start message, then SampleMissionContent with its
	/// answer) by a user who wears a sword, from a settled home, run until the player enters the first wave's combat zone.
	/// </summary>
	private static MissionController StartMission(GameServerProcess server, int missionId)
	{
		var missionData = new MissionController.MissionStartRecieveData();
		MenuBTests.StartAndOpen(server, typeof(SampleMissionContent), () =>
		{
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("RollBook") != null, 20f));
			EngineLoop.Run(2f);
			PlayerScene.FindActive("RollBook").SendMessage("OnClickShareCloseButton");
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("NastyAlertDialog(Clone)") != null, 10f));
			MenuAHomeTests.CloseDeviceWarning();
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContent.ManagementControl, 10f));
			var start = new MessageMissionGetCompaniesProfileBeginTransaction(missionId, 0, 0, null);
			Send(start);
			var receive = (MessageMissionGetCompaniesProfileBeginTransaction.MessageRecieveData)start.recieveData;
			missionData.missionId = missionId;
			missionData.playerData = GameManager.UserData.Value;
			missionData.transactionId = receive.transaction_id;
			missionData.missionWaveDataList = new List<BattleMissionWaveData>(receive.mission_waves);
		}, new MissionContentDelivery(missionData), "{\"equipment\":{\"weapon_item_id\":1,\"clothes_item_id\":0,\"hat_item_id\":0,\"glasses_item_id\":0,\"mask_item_id\":0,\"accessory1_item_id\":0,\"accessory2_item_id\":0},"
			+ "\"user_equippable_items\":[{\"id\":1,\"item_id\":101,\"level\":1,\"exp\":0,\"limit_over\":0,\"removed_at\":null}]}");
		MissionController mission = MissionController.Instance;
		Assert.True(EngineLoop.RunUntil(() => mission.inBattle, 60f), "mission " + (mission.aiController == null ? "none" : mission.aiController.DebugLogText()));
		return mission;
	}

	/// <summary>
	/// Auto-attacks: in the mission the hero (his sword's cut 100, attack 10 + 12) picks a slime of the first wave, auto-attacks it
	/// and Damage takes the hit off its HP, whose amount the damage digits (DamageNumber) show; he goes on until the
	/// wave's two slimes (120 HP) are dead.
	/// </summary>
	[Fact]
	public void HeroAutoAttacksTheWaveAndTheDamageShows()
	{
		using (var server = new GameServerProcess())
		try
		{
			MissionController mission = StartMission(server, 1);
			EnemyCommonData[] slimes = Array.ConvertAll(Array.FindAll(mission.objectives[0].enemyInstances, e => e != null), e => e.GetComponent<EnemyCommonData>());
			EnemyCommonData hit = null;
			DamageNumber[] digits = null;
			Assert.True(EngineLoop.RunUntil(() =>
			{
				hit = Array.Find(slimes, e => e.attribute.HP < 120);
				digits = Array.FindAll(UnityEngine.Object.FindObjectsOfType<DamageNumber>(), d => hit != null && d.transform.parent.GetComponent<DamageNumberParent>().GetCombatCharacterData() == hit);
				return digits.Length > 0;
			}, 20f), "player " + mission.thePlayer.aiController.DebugLogText());
			Assert.Same(hit, mission.thePlayer.targetEnemy);
			Array.Sort(digits, (a, b) => a.transform.localPosition.x.CompareTo(b.transform.localPosition.x));
			Assert.Equal((120 - hit.attribute.HP).ToString(), string.Concat(Array.ConvertAll(digits, d => d.GetComponentInChildren<UISprite>().spriteName.Replace("damage_number_", string.Empty))));
			Assert.True(EngineLoop.RunUntil(() => Array.TrueForAll(slimes, e => !e.alive), 30f), "slimes " + slimes[0].attribute.HP + " " + slimes[1].attribute.HP);
		}
		finally
		{
			// the next test starts its own player (the battle's objects would stay otherwise)
			EngineLoop.Reset();
		}
	}

	/// <summary>
	/// The battle camera of a running mission: its start camera ends behind the player (MissionCamera's target
	/// state) at its distance (6.8, the player scene's) from its focus above him, looking at him; where he goes, it follows.
	/// </summary>
	[Fact]
	public void BattleCameraFollowsThePlayer()
	{
		using (var server = new GameServerProcess())
		try
		{
			MissionController mission = StartMission(server, 1);
			MissionCamera camera = mission.mainCamera.GetComponent<MissionCamera>();
			Assert.True(EngineLoop.RunUntil(() => camera.currentState == MissionCamera.CameraState.Target, 10f), camera.currentState.ToString());
			Func<Vector3> focus = () => new Vector3(mission.thePlayer.transform.position.x, camera.cameraTargetHeight, mission.thePlayer.transform.position.z);
			for (int i = 0; i < 2; i++)
			{
				EngineLoop.Run(2f);
				Assert.Equal(6.8f, Vector3.Distance(camera.transform.position, focus()), 1);
				Assert.True(Vector3.Angle(camera.transform.forward, focus() - camera.transform.position) < 2f, camera.transform.forward + " " + (focus() - camera.transform.position));
				// the player somewhere else on the field
				mission.thePlayer.transform.position += new Vector3(4f, 0f, 6f);
			}
		}
		finally
		{
			// the next test starts its own player (the battle's objects would stay otherwise)
			EngineLoop.Reset();
		}
	}

	/// <summary>
	/// Enemy AI: mission 1120's dualhorn (an m_dualhorn1 with its master row's scratch 5101030) waits for the battle, takes
	/// the player as its target and scratches him: his HP goes down.
	/// </summary>
	[Fact]
	public void WaveEnemyTargetsThePlayerAndHitsHim()
	{
		using (var server = new GameServerProcess())
		try
		{
			MissionController mission = StartMission(server, 1120);
			PlayerCharacterOnMission player = mission.thePlayer;
			m_dualhorn1 dualhorn = mission.objectives[0].enemyInstances[0].GetComponent<m_dualhorn1>();
			Assert.Null(dualhorn.targetPC);
			Assert.True(EngineLoop.RunUntil(() => dualhorn.targetPC == player, 10f), "dualhorn " + dualhorn.aiController.DebugLogText());
			Assert.True(EngineLoop.RunUntil(() => player.attribute.HP < player.attribute.HP_MAX, 20f), "dualhorn " + dualhorn.aiController.DebugLogText());
			Assert.Equal(5101030, dualhorn.abilityController.preparedAbility.abilityID);
		}
		finally
		{
			// the next test starts its own player (the battle's objects would stay otherwise)
			EngineLoop.Reset();
		}
	}
}

/// <summary>A whole mission with the server stand-in (a class of its own: the running mission is the game's one MissionController).</summary>
public class BattleMissionFlowTests
{
	/// <summary>
	/// A mission: the party select's start (MenuContentMemberSelectBase.GotoNextScene: the mission start message, then
	/// SampleMissionContent with its answer): the server's waves are the mission's master rows and the mission's
	/// end pays the waves' gill; the mission's controller makes one objective a wave with its leader and spawns the
	/// first wave.
	/// </summary>
	[Fact]
	public void MissionRunsOnTheServersWavesAndItsEndPaysTheUser()
	{
		using (var server = new GameServerProcess())
		{
			Game.Start();
			PlayerScene.SetServerHost(server.Host);
			Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
			Assert.True(EngineLoop.RunUntil(() => GameManager.IsSession && ContentManager.NowContentId != "TitleContent" && !DatabaseManager.IsBusy, 60f));
			EngineLoop.Run(2f);

			var start = new MessageMissionGetCompaniesProfileBeginTransaction(1, 0, 0, null);
			BattleMissionTests.Send(start);
			var receive = (MessageMissionGetCompaniesProfileBeginTransaction.MessageRecieveData)start.recieveData;
			// mission_waves 1 → 2 with their popups: two slimes, then the goblin leading a slime
			Assert.Equal(new[] { 1, 2 }, receive.mission_waves.ConvertAll(w => w.wave_id));
			Assert.Equal(new[] { "スライム", "スライム" }, receive.mission_waves[0].enemies.ConvertAll(e => e.enemyData.name));
			Assert.Equal(new[] { "ゴブリン", "スライム" }, receive.mission_waves[1].enemies.ConvertAll(e => e.enemyData.name));

			// its end (the result's save) pays the waves' gill once
			int gill = GameManager.UserData.Value.gill;
			var end = new MessageMissionSaveTransaction.MessageSendData();
			end.transaction_id = receive.transaction_id;
			end.mission_id = 1;
			BattleMissionTests.Send(new MessageMissionSaveTransaction(end, null));
			Assert.Equal(gill + 10 + 15, GameManager.UserData.Value.gill);
			Assert.Equal(1, GameManager.MissionStatuses.GetListItemAtType(1).succeeded_count);

			var missionData = new MissionController.MissionStartRecieveData();
			missionData.missionId = 1;
			missionData.playerData = GameManager.UserData.Value;
			missionData.transactionId = receive.transaction_id;
			missionData.missionWaveDataList = new List<BattleMissionWaveData>(receive.mission_waves);
			ContentManager.ReqChangeContentFromClass(typeof(SampleMissionContent), new MissionContentDelivery(missionData), null);
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "SampleMissionContent" && MissionController.Instance != null && MissionController.Instance.objectives != null, 20f));
			MissionController mission = MissionController.Instance;
			Assert.Same(missionData, mission.missionStartRecieveData);
			Assert.Equal(new[] { 1, 2 }, Array.ConvertAll(mission.objectives, o => o.enemyLeaderData.id));
			// the first wave's two slimes spawned from their prefabs with their rows' HP
			MissionObjective first = mission.objectives[0];
			Assert.True(EngineLoop.RunUntil(() => first.enemyInstancesNumber == 2, 10f), "enemies " + first.enemyInstancesNumber);
			Assert.All(new[] { first.enemyInstances[0], first.enemyInstances[1] }, e => Assert.Equal(120, e.GetComponent<EnemyCommonData>().attribute.HP_MAX));
		}
	}

	private const string Sword = "\"equipment\":{\"weapon_item_id\":1,\"clothes_item_id\":0,\"hat_item_id\":0,\"glasses_item_id\":0,\"mask_item_id\":0,\"accessory1_item_id\":0,\"accessory2_item_id\":0},"
		+ "\"user_equippable_items\":[{\"id\":1,\"item_id\":101,\"level\":1,\"exp\":0,\"limit_over\":0,\"removed_at\":null}]}";

	/// <summary>
	/// A mission started as a user starts it: two other users on the server (each with a sword: the party select's
	/// guests; a third without a character, whom the server does not offer), the home settled, its mission button, the stage (by its name) tapped in the stage list, the two guests
	/// picked in the party select and GO (the right menu's); then the frames run until the given end. The user owns
	/// what kept holds.
	/// </summary>
	private static MissionController RunMission(GameServerProcess server, int missionId, Func<bool> until, float seconds, string kept = null)
	{
		foreach (string name in new[] { "Rolf", "Mia" })
		{
			server.Plant((string)MenuBGuildTests.Post(server, "user/sign_up", null, "{}")["session_id"], "{\"char_name\":\"" + name + "\"," + Sword);
		}
		// and one who quit before making his character
		MenuBGuildTests.Post(server, "user/sign_up", null, "{}");
		MenuBTests.StartAndOpen(server, typeof(MissionSelectContent), kept: kept, homeMenu: "OnMissionSelect");
		string stage = Database<MissionDatabase, MissionData>.Get(missionId).name;
		Func<GameObject> row = () => Array.Find(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == stage && l.gameObject.activeInHierarchy)?.transform.parent.gameObject;
		Assert.True(EngineLoop.RunUntil(() => row() != null && ((MenuContentBase)ContentManager.NowContent).IsControl(), 10f), PlayerScene.Show());
		row().SendMessage("OnClick");
		Func<string, MenuRecordMemberCandidate> guest = name => Array.Find(UnityEngine.Object.FindObjectsOfType<MenuRecordMemberCandidate>(), r => r.infoFriend != null && r.infoFriend.user.char_name == name && r.gameObject.activeInHierarchy);
		Assert.True(EngineLoop.RunUntil(() => guest("Rolf") != null && guest("Mia") != null, 10f));
		EngineLoop.Run(3f);
		foreach (string name in new[] { "Rolf", "Mia" })
		{
			Assert.True(PlayerScene.Tap(guest(name).name, "OnClick"));
			EngineLoop.Run(2f);
		}
		Assert.True(PlayerScene.Tap("RightMenu", "OnClickGo"));
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "SampleMissionContent" && MissionController.Instance != null && MissionController.Instance.missionStartRecieveData != null, 20f));
		Assert.Equal(missionId, MissionController.Instance.missionStartRecieveData.missionId);
		Assert.True(EngineLoop.RunUntil(until, seconds), MissionController.Instance == null || MissionController.Instance.aiController == null ? "no mission" : MissionController.Instance.aiController.DebugLogText());
		return MissionController.Instance;
	}

	/// <summary>
	/// A mission: a user with a sword picks mission 1000 in mission select (from the home's mission button), takes two guests
	/// in the party select (the server gives them their swords) and GO: at each wave's go sign the wave's entrance (the map's combat zone) opens
	/// where the party stands and the player stepping in starts the battle; the hero beats the first wave's two weak
	/// slimes, the next wave spawns and is beaten, the mission clears and the result content opens; its save reaches the
	/// server, which pays the waves' gill and counts the mission's success; the result counts in the exp and gill the server gave, shows the term ranks it computed
	/// and its next button turns to its score page. The user, 60 exp into level 1 (pc_level_exps: 100), gets the waves' 50: the result shows one
	/// level-up (1 to 2, HP 100 to 110), which the server keeps with the 10 exp past it.
	/// </summary>
	[Fact]
	public void MissionClearsItsWavesAndTheResultSavesIt()
	{
		using (var server = new GameServerProcess())
		{
			int gill = -1;
			MissionController mission = RunMission(server, 1000, () =>
			{
				if (gill < 0 && GameManager.UserData != null && ContentManager.NowContentId == "SampleMissionContent")
				{
					gill = GameManager.UserData.Value.gill;
				}
				return ContentManager.NowContentId == "MissionResultContent" && GameManager.UserData.Value.gill > gill;
			}, 180f, "{\"exp\":60,\"level_exp\":60," + Sword);
			Assert.Equal(2, mission.missionProgress);
			Assert.Equal(new[] { 0, 0 }, mission.enemyNumbers);
			Assert.Equal(gill + 10 + 15, GameManager.UserData.Value.gill);
			Assert.Equal(1, GameManager.MissionStatuses.GetListItemAtType(1000).succeeded_count);
			Assert.Equal(WeaponCategory.Sword, mission.missionStartRecieveData.companyData1.userProfileData.avatarInformation.weaponCategory);
			Assert.Equal(101, mission.missionStartRecieveData.companyData1.userProfileData.weapon_id);
			Assert.IsType<Male_Sword>(mission.thePlayer);
			// the result counts the gains in and shows its next button, which turns to the score page
			var next = (TweenPosSprite)typeof(MissionResultContent).GetField("tweenPosCommonButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(UnityEngine.Object.FindObjectOfType<MissionResultContent>());
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("labelAfter label=\"110\""), 60f), PlayerScene.Show());
			Assert.Contains("labelAfter label=\"2\"", PlayerScene.Show());
			Assert.True(PlayerScene.Tap("groupLevelUpCompareParam", "OnClickButtonCompareParamOk"));
			Assert.True(EngineLoop.RunUntil(() => next.dispIn && UnityEngine.Object.FindObjectOfType<LevelupDialogAdditionalContent>() == null, 60f));
			JsonNode kept = MenuBGuildTests.Post(server, "user/get_user", GameManager.SessionId, "{}")["user"];
			Assert.Equal((2, 10), ((int)kept["level"], (int)kept["level_exp"]));
			Func<string, string> shown = number => string.Concat(PlayerScene.FindActive(number).GetComponentsInChildren<UISprite>(false).Reverse().Select(digit => digit.spriteName));
			Assert.True(EngineLoop.RunUntil(() => shown("spriteNumberGetGill") == "25", 30f), shown("spriteNumberGetGill"));
			Assert.Equal("50", shown("spriteNumberGetExpPoint"));
			Assert.Equal("2", shown("spriteNumberCurrentLevel"));
			// the spring term's ranks the server computed: the user 4th of the four users (by id among equal points) before the mission's 10 class points, 1st after
			Assert.Equal("春のランキング", PlayerScene.FindActive("labelInTermRankingTitle").GetComponent<UILabel>().text);
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("spriteNumberPersonalOldRank") != null && shown("spriteNumberPersonalOldRank") == "4", 30f), PlayerScene.Show());
			Assert.Contains("RankUp1", PlayerScene.FindActive("objectPersonalNewRankRoot").GetComponentsInChildren<UISprite>(false).Select(digit => digit.spriteName));
			Assert.True(PlayerScene.Tap("ContentManager", "OnClickCommonButton"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("scriptSubScore") != null, 10f));
		}
	}

	/// <summary>
	/// A mission: a weak party (a new user, no weapon, and two guests picked in the party select) against mission 820's strong
	/// goblin, picked in mission select: the goblin picks its targets by hate (the guests out of its reach, the player
	/// where it stands) and the player falls: the game over screen opens, titled game over (not time up), asking whether
	/// to revive for a crystal. Its yes (mission/continue_play: the server takes the crystal) and the end dialog's OK
	/// revive the player in the battle; he falls again, and no, then no again gives the mission up: mission select opens.
	/// </summary>
	[Fact]
	public void WeakPartyEndsInGameOverWhereTheUserRevivesOrGivesUp()
	{
		using var log = new MenuATests.LogCapture();
		using (var server = new GameServerProcess())
		{
			Func<MissionGameOverAdditionalContent> over = () => MissionController.Instance == null ? null : MissionController.Instance.gameOverContent;
			MissionController mission = RunMission(server, 820, () => over() != null && over().isStart, 60f);
			Assert.True(mission.thePlayer.IsDead());
			Assert.Equal(1, mission.missionProgress);
			Assert.True(over().gameOverTitle.gameObject.activeSelf);
			Assert.False(over().timeUpTitle.gameObject.activeSelf);
			int crystals = GameManager.UserData.Value.TotalCrystal;
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("復活しますか？"), 10f), PlayerScene.Show());
			Assert.True(PlayerScene.Tap("buttonYes", "OnClickButton1"));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("復活しました！"), 10f), PlayerScene.Show());
			Assert.Equal(crystals - 1, GameManager.UserData.Value.TotalCrystal);
			Assert.True(PlayerScene.Tap("MenuSimpleDialog", "OnClickButton1"));
			Assert.True(EngineLoop.RunUntil(() => over() == null && !mission.thePlayer.IsDead(), 10f));
			Assert.True(EngineLoop.RunUntil(() => over() != null && over().isStart, 60f));
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.FindActive("buttonNo") != null, 10f));
			Assert.True(PlayerScene.Tap("buttonNo", "OnClickButton2"));
			EngineLoop.Run(2f);
			Assert.True(PlayerScene.Tap("buttonNo", "OnClickButton2"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "MissionSelectContent", 20f), ContentManager.NowContentId);
		}
		// the goblin's hits on the hero (his hit effect and damage numbers at his damageEffectRoot) throw nothing
		Assert.DoesNotContain("NullReferenceException", log.Text);
	}

	/// <summary>
	/// Auto-attacks with the spear that character make's spear button gives (920, penetration its only element): the hero's
	/// auto-attack takes HP off a slime of mission 1000's first wave (an element-less weapon hit for NaN, nothing).
	/// </summary>
	[Fact]
	public void SpearUserHitsTheWave()
	{
		using (var server = new GameServerProcess())
		{
			MissionController mission = RunMission(server, 1000, () => Array.Exists(UnityEngine.Object.FindObjectsOfType<EnemyCommonData>(), e => e.attribute.HP < e.attribute.HP_MAX), 30f, "{" + Sword.Replace("\"item_id\":101", "\"item_id\":920"));
			Assert.IsType<Male_Spear>(mission.thePlayer);
		}
	}
}
