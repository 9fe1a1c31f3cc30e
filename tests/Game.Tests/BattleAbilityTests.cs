using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>Abilities, buffs, enemy abilities, summons and auto-abilities on characters made as the mission makes them.</summary>
public class BattleAbilityTests
{
	// The game up to its title, the master data as the log-in sets it up, a mission controller (made once: the game starts once per run,
	// so a game another test left at its title is used)
	// and a fresh player character as the mission's prefab holds it.
	internal static PlayerCharacterOnMission StartBattle()
	{
		if (MissionController.Instance == null)
		{
			if (!(ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent"))
			{
				Game.Start();
			}
			Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 10f));
			SetupMasterData("game_constants", "texts", "ses");
			GameObject missionObject = new GameObject("MissionController");
			missionObject.SetActive(false);
			MissionController created = missionObject.AddComponent<MissionController>();
			missionObject.SetActive(true);
			created.enabled = false;
			created.mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
			created.inBattle = true;
		}
		MissionController mission = MissionController.Instance;
		// (a mission another test left running is held in its battle, as the one made here is)
		mission.enabled = false;
		mission.inBattle = true;
		if (mission.thePlayer != null)
		{
			UnityEngine.Object.Destroy(mission.thePlayer.gameObject);
		}
		PlayerCharacterOnMission player = MakePlayer("Player");
		mission.thePlayer = player;
		return player;
	}

	// The master data as the log-in sets it up from the server's CSV (the same files the server stand-in sends).
	internal static void SetupMasterData(params string[] names)
	{
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Game.csproj")))
		{
			root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
		}
		List<string> needs = new List<string>();
		Dictionary<string, string> datas = new Dictionary<string, string>();
		foreach (string name in names)
		{
			needs.Add(name);
			datas[name] = File.ReadAllText(Path.Combine(root, "002_Assets/Resources/Game/MasterDatas", name + ".csv"));
		}
		DatabaseManager.SetupAll(needs, new Dictionary<string, int>(), datas);
		Assert.True(EngineLoop.RunUntil(() => !DatabaseManager.IsSettingUp, 5f));
	}

	internal static PlayerCharacterOnMission MakePlayer(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<CharacterController>();
		go.AddComponent<RAIN.Core.RAINAgent>();
		go.AddComponent<RAIN.Motion.AICharacterController>();
		PlayerCharacterOnMission player = go.AddComponent<PlayerCharacterOnMission>();
		player.attribute = go.AddComponent<CombatAttributes>();
		player.ability = go.AddComponent<AbilityController>();
		player.ability.thisPlayer = player;
		// (a weapon's script on a figure with no avatar launches its magic from the character itself, Male_Sword.cs:21)
		player.attackMagicLauncher = go.transform;
		player.SetCharacterType(CombatCharacterData.CharacterType.Player);
		player.attribute.HP_MAX = 100;
		player.attribute.HP = 100;
		player.InitializeCharacter();
		return player;
	}

	// (a haste's and a slow's attach, act and expire: BattleAbilityFlowTests.BuffAndDebuffSlotsAttachActAndExpire) A poison takes HP while on, then expires.
	[Fact]
	public void PoisonTakesHpAndExpires()
	{
		PlayerCharacterOnMission player = StartBattle();
		EngineLoop.Run(0.2f);
		player.AttachDebuff(BattleDebuffType.Poison, 3, 3.5f);
		float hp = player.attribute.HP;
		EngineLoop.Run(4f);
		Assert.False(player.IsEnableDebuff(BattleDebuffType.Poison));
		Assert.True(player.attribute.HP < hp, "poison took " + hp + " to " + player.attribute.HP);
	}

	// The rules the buffs rest on: a re-attach keeps the stronger and starts the time again, a paused mission stops the clock,
	// a buff with no duration stays until a forced end, which takes it off at the next frame even while paused.
	[Fact]
	public void BuffReattachPauseAndForcedEnd()
	{
		PlayerCharacterOnMission player = StartBattle();
		MissionController mission = MissionController.Instance;
		EngineLoop.Run(0.2f);
		player.AttachBuff(BattleBuffType.Haste, 30, 2f);
		EngineLoop.Run(1.5f);
		player.AttachBuff(BattleBuffType.Haste, 10, 2f);
		Assert.Equal(1.3f, player.attribute.GetHasteSpeed(), 3);
		EngineLoop.Run(1f);
		Assert.True(player.IsEnableBuff(BattleBuffType.Haste), "the re-attach did not start the time again");
		mission.isPause = true;
		EngineLoop.Run(2f);
		Assert.True(player.IsEnableBuff(BattleBuffType.Haste), "the time ran while paused");
		Buff guard = player.AttachBuff(BattleBuffType.Protect, 20, 0f);
		EngineLoop.Run(0.1f);
		guard.ForceEndRequest();
		EngineLoop.Run(0.1f);
		Assert.False(player.IsEnableBuff(BattleBuffType.Protect));
		mission.isPause = false;
		EngineLoop.Run(1.2f);
		Assert.False(player.IsEnableBuff(BattleBuffType.Haste));
		Buff lasting = player.AttachBuff(BattleBuffType.Protect, 20, 0f);
		EngineLoop.Run(3f);
		Assert.True(lasting.IsEnable && player.IsEnableBuff(BattleBuffType.Protect));
	}

	// The debuff rules the AI and attack code read: slow keeps the stronger and never slows below a tenth; a paralysis draws its
	// Intensity% at each action, and after it has struck the character acts for its duration before it can strike again.
	[Fact]
	public void SlowFloorAndParalyzeDraw()
	{
		PlayerCharacterOnMission player = StartBattle();
		EngineLoop.Run(0.2f);
		player.AttachDebuff(BattleDebuffType.Slow, 50, 10f);
		Assert.Equal(0.5f, player.attribute.GetSlowSpeed(), 3);
		player.AttachDebuff(BattleDebuffType.Slow, 95, 10f);
		player.AttachDebuff(BattleDebuffType.Slow, 20, 10f);
		Assert.Equal(0.1f, player.attribute.GetSlowSpeed(), 3);
		Paralyze sure = (Paralyze)player.AttachDebuff(BattleDebuffType.Paralyze, 100, 10f);
		Assert.True(sure.IsTemporarilyParalyze(true));
		sure.TemporarilyParalyze();
		Assert.False(sure.IsTemporarilyParalyze(true), "struck again while paralysed");
		EngineLoop.Run(1.2f);
		Assert.True(sure.IsTemporarilyParalyze(true));
		player.DetachDebuff(BattleDebuffType.Paralyze);
		Paralyze never = (Paralyze)player.AttachDebuff(BattleDebuffType.Paralyze, 0, 10f);
		for (int i = 0; i < 20; i++)
		{
			Assert.False(never.IsTemporarilyParalyze(true));
		}
	}

	// An ability as the controller holds it (the button's Ability component, data set by id).
	private static Ability MakeAbility(PlayerCharacterOnMission owner, int abilityId, int categoryId, int intensity, float duration)
	{
		Ability ability = new GameObject("Ability " + abilityId).AddComponent<Ability>();
		ability.abilityID = abilityId;
		ability.categoryID = categoryId;
		ability.INTENSITY = intensity;
		ability.DURATION = duration;
		ability.abilityOwner = owner;
		return ability;
	}

	[Fact]
	public void PlayerAbilityByIdHeals()
	{
		PlayerCharacterOnMission player = StartBattle();
		EngineLoop.Run(0.2f);
		player.attribute.HP = 40;
		player.ability.abilityTarget = player.attribute;
		player.ability.MakeEffect(MakeAbility(player, 4001, 4, 30, 0f));
		Assert.Equal("AbilityEffect_4001", player.ability.CurrentAbilityEffect.GetType().Name);
		Assert.True(EngineLoop.RunUntil(() => player.attribute.HP > 40, 5f), "Cure healed: HP " + player.attribute.HP);
	}

	[Fact]
	public void AutoAbilityProtectsAtLowHp()
	{
		PlayerCharacterOnMission player = StartBattle();
		AutoAbility auto = player.ability.gameObject.AddComponent("AutoAbility_6401") as AutoAbility;
		auto.InitAutoAbility(MakeAbility(player, 6401, 6, 25, 0f));
		EngineLoop.Run(0.5f);
		Assert.False(player.IsEnableBuff(BattleBuffType.Protect));
		player.attribute.HP = 30;
		EngineLoop.Run(0.2f);
		Assert.Equal(25, ((Protect)player.GetEnableBuff(BattleBuffType.Protect)).Intensity);
		player.attribute.HP = 90;
		EngineLoop.Run(0.2f);
		Assert.False(player.IsEnableBuff(BattleBuffType.Protect));
	}

	[Fact]
	public void EnemyAbilityBySevenDigitIdBuffsTheEnemies()
	{
		PlayerCharacterOnMission player = StartBattle();
		if (MissionEnemyManager.Instance == null)
		{
			new GameObject("MissionEnemyManager").AddComponent<MissionEnemyManager>();
		}
		GameObject go = new GameObject("Enemy");
		go.AddComponent<CharacterController>();
		GameObject model = new GameObject("Avatar");
		model.AddComponent<Animator>();
		model.transform.parent = go.transform;
		EnemyCommonData enemy = go.AddComponent<EnemyCommonData>();
		enemy.attribute = go.AddComponent<CombatAttributes>();
		enemy.attribute.HP_MAX = 500;
		enemy.attribute.HP = 500;
		enemy.abilityController = go.AddComponent<EnemyAbilityController>();
		enemy.abilityController.thisEnemy = enemy;
		enemy.abilityController.abilityTarget = player.attribute;
		EngineLoop.Run(0.2f);
		Ability ability = new GameObject("Ability 3001241").AddComponent<Ability>();
		ability.abilityID = 3001241;
		ability.INTENSITY = 40;
		ability.DURATION = 2f;
		enemy.abilityController.MakeEffect(ability);
		Assert.Equal("AbilityEffect_3001241", enemy.abilityController.CurrentAbilityEffect.GetType().Name);
		Assert.True(EngineLoop.RunUntil(() => enemy.IsEnableBuff(BattleBuffType.RaidBoss_NinbusBarrier), 3f));
		Assert.True(EngineLoop.RunUntil(() => !enemy.IsEnableBuff(BattleBuffType.RaidBoss_NinbusBarrier), 5f));
		// The spear avatar's melee (2500210) on the player: it aims until frame 25 of its attack, and strikes there.
		Ability spear = new GameObject("Ability 2500210").AddComponent<Ability>();
		spear.abilityID = 2500210;
		spear.standAlone = true;
		spear.ATTACK_POWER = 30;
		spear.CUT = 100;
		spear.ACCURACY = 500;
		enemy.abilityController.MakeEffect(spear);
		int frame = -1;
		Assert.True(EngineLoop.RunUntil(() =>
		{
			frame = enemy.IsCurrentAnimation(EnemyCommonData.Animation.NormalAttack) ? enemy.GetCurrentAnimationFrame() : -1;
			return player.attribute.HP < 100;
		}, 3f), "the spear did not strike");
		Assert.True(frame >= 25, "struck at frame " + frame);
		UnityEngine.Object.Destroy(go);
	}

	[Fact]
	public void SummonAbilityBringsTheNpcWhoseAIAttacksTheEnemy()
	{
		PlayerCharacterOnMission player = StartBattle();
		SetupMasterData("npcs", "summoned_npc_dialogues", "abilities", "reinforce_abilities", "npc_ability_chains", "summoned_npcs", "ability_effect_prefabs", "items", "pc_random_voices");
		// The battle field as the mission's map holds it (one objective walled at ±20), its camera, and an enemy ahead of the player.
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
		if (mission.transform.parent == null)
		{
			mission.transform.parent = new GameObject("Mission").transform;
		}
		if (MissionCamera.Instance == null)
		{
			GameObject cameraObject = new GameObject("MissionCamera");
			cameraObject.AddComponent<MissionCamera>();
			cameraObject.transform.position = new Vector3(0f, 3f, -6f);
		}
		if (MissionEnemyManager.Instance == null)
		{
			new GameObject("MissionEnemyManager").AddComponent<MissionEnemyManager>();
		}
		if (AbilityManager.Instance == null)
		{
			// the battle UI's ability panel (its prefab a placeholder), where invoked abilities show their names
			UnityEngine.Object.Instantiate(Resources.Load("AbilityManager"));
		}
		GameObject enemyObject = new GameObject("Enemy");
		enemyObject.AddComponent<CharacterController>();
		GameObject enemyModel = new GameObject("Avatar");
		enemyModel.AddComponent<Animator>();
		enemyModel.transform.parent = enemyObject.transform;
		EnemyCommonData enemy = enemyObject.AddComponent<EnemyCommonData>();
		enemy.attribute = enemyObject.AddComponent<CombatAttributes>();
		enemy.attribute.HP_MAX = 5000;
		enemy.attribute.HP = 5000;
		enemy.attribute.enemyFlag = true;
		enemy.abilityController = enemyObject.AddComponent<EnemyAbilityController>();
		enemy.abilityController.thisEnemy = enemy;
		enemyObject.transform.position = new Vector3(0f, 0f, 6f);
		player.targetEnemy = enemy;
		// (the NPC's model prefab, art missing, is made by the player scene)
		// The summon ability as the deck's slot holds it: its master row at level 1 (NPC 1, level 1).
		Ability summon = new GameObject("Ability 8001").AddComponent<Ability>();
		summon.SetAbilityData(Database<AbilityDatabase, AbilityData>.Get(58001), 1);
		summon.abilityOwner = player;
		player.ability.abilityTarget = enemy.attribute;
		player.ability.MakeEffect(summon);
		Assert.Equal("AbilityEffect_8001", player.ability.CurrentAbilityEffect.GetType().Name);
		Assert.True(EngineLoop.RunUntil(() => mission.summonedNpcList.Count > 0, 5f), "no NPC summoned");
		PlayerCharacterOnMission npc = mission.summonedNpcList[0];
		Assert.True(npc.IsSummonedNpc());
		// It runs in to its summoner by the root motion of its run animation (art missing, the stand-in's animator moves nothing): put it where that run ends.
		Assert.True(EngineLoop.RunUntil(() => npc.aiController != null, 2f), "the NPC's AI did not start");
		Vector3 runEnd = player.Position + player.transform.forward * 1f;
		runEnd.y = 0f;
		npc.Position = runEnd;
		// Then its AI readies its chain's first ability (Ultima) at the enemy, 5 m off, out of the reach of its arrival bomb, and invokes it. The prepare animation's start-to-loop step is the
		// animator controller's transition (art missing): do it when the start plays.
		Assert.True(EngineLoop.RunUntil(() =>
		{
			if (npc.IsCurrentAnimation(PlayerCharacterOnMission.Animation.PrepareAbility_Start))
			{
				npc.PlayAnimationForce(PlayerCharacterOnMission.Animation.PrepareAbility_Loop);
			}
			return enemy.attribute.HP < 5000;
		}, 10f), "enemy HP " + enemy.attribute.HP + " ai " + (npc.aiController == null ? "none" : npc.aiController.DebugLogText()));
		// (its run out is root motion too: it is taken off here)
		UnityEngine.Object.Destroy(npc.gameObject);
		UnityEngine.Object.Destroy(enemyObject);
	}
}

/// <summary>The player's load in a mission started as the game starts it (a class of its own: the running mission is the game's one MissionController).</summary>
public class BattleAbilityFlowTests
{
	/// <summary>
	/// A user logged in to the home starts mission 1 as the party select does (MenuContentMemberSelectBase.GotoNextScene:
	/// the mission start message, then SampleMissionContent with its answer): the mission loads the player, whose
	/// ability controller sets its deck's slots and its breaking-sight abilities from their master rows (50101, 50102, 50105
	/// for a sword).
	/// </summary>
	[Fact]
	public void MissionLoadsThePlayersAbilities()
	{
		using (var server = new GameServerProcess())
		{
			MenuATests.LogInAgain(MenuATests.SignUp(server));
			var start = new MessageMissionGetCompaniesProfileBeginTransaction(1, 0, 0, null);
			BattleMissionTests.Send(start);
			var receive = (MessageMissionGetCompaniesProfileBeginTransaction.MessageRecieveData)start.recieveData;
			var missionData = new MissionController.MissionStartRecieveData();
			missionData.missionId = 1;
			missionData.playerData = GameManager.UserData.Value;
			missionData.transactionId = receive.transaction_id;
			missionData.missionWaveDataList = new List<BattleMissionWaveData>(receive.mission_waves);
			ContentManager.ReqChangeContentFromClass(typeof(SampleMissionContent), new MissionContentDelivery(missionData), null);
			Assert.True(EngineLoop.RunUntil(() => MissionController.Instance != null && MissionController.Instance.thePlayer != null
				&& MissionController.Instance.thePlayer.ability.adHocEffectAbility != null && MissionController.Instance.thePlayer.ability.adHocEffectAbility.abilityID != 0, 20f));
			AbilityController ability = MissionController.Instance.thePlayer.ability;
			Assert.Equal(new[] { 101, 102, 105 }, new[] { ability.breakingAbility.abilityID, ability.killingAbility.abilityID, ability.adHocEffectAbility.abilityID });
			Assert.Equal(4, ability.abilitySlots.Length);
		}
	}

	/// <summary>
	/// Player abilities in a mission's battle: a user whose deck holds Ultima in its first chain starts mission 1 as the party select
	/// does; once the first wave's battle runs and the player targets a slime, a press on the first slot button
	/// (AbilitySlotButton.OnPress → AbilityController.SetAbilityToUse, the player's prepare and use → Invoke →
	/// AbilityEffect_1001) deals Ultima's damage to the slime.
	/// </summary>
	[Fact]
	public void SlotButtonInvokesItsAbilityOnTheTarget()
	{
		using (var server = new GameServerProcess())
		{
			EnemyCommonData slime = StartBattleWithDeck(server);
			PlayerCharacterOnMission player = MissionController.Instance.thePlayer;
			float hp = slime.attribute.HP;
			AbilitySlotButton button = AbilityManager.Instance.abilitySlotButtons[0];
			Assert.Equal(1001, button.thisSlot.slot[0].abilityID);
			// its effect was loaded with the mission (the effect keys of the deck's master rows)
			Assert.NotNull(MissionController.Instance.abilityEffectPrefabManager.GetEffectPrefab("ULTIMA"));
			button.OnPress(true);
			Assert.True(EngineLoop.RunUntil(() => slime.attribute.HP < hp, 5f), "slime HP " + slime.attribute.HP);
			Assert.Equal("AbilityEffect_1001", player.ability.CurrentAbilityEffect.GetType().Name);
		}
	}

	/// <summary>
	/// Summoned NPCs in the same battle: the summon (58001) in the deck's friendship slot, pressed (AbilitySlotButton.OnPress → Invoke →
	/// AbilityEffect_8001): the NPC appears, its AI attacks the slime, and it leaves.
	/// </summary>
	[Fact]
	public void FriendshipSlotSummonsAnNpcWhoAttacksAndLeaves()
	{
		using (var server = new GameServerProcess())
		{
			EnemyCommonData slime = StartBattleWithDeck(server);
			MissionController mission = MissionController.Instance;
			float hp = slime.attribute.HP;
			AbilitySlotButton button = AbilityManager.Instance.abilitySlotButtons[1];
			Assert.Equal(AbilitySlotType.Friendship, button.abilitySlotType);
			Assert.NotNull(mission.abilityEffectPrefabManager.GetEffectPrefab("NPC_BOMB_IN_APPEARANCE"));
			button.OnPress(true);
			Assert.True(EngineLoop.RunUntil(() => mission.summonedNpcList.Count > 0, 10f), "no NPC summoned");
			PlayerCharacterOnMission npc = mission.summonedNpcList[0];
			PlayerCharacterOnMission player = mission.thePlayer;
			// its runs in and out are its run animations' root motion (art missing, the stand-in's animator moves nothing): put it where each run ends
			Assert.True(EngineLoop.RunUntil(() => npc.aiController != null, 2f), "the NPC's AI did not start");
			// then its AI invokes its chain's Ultima at the slime, and runs out
			Assert.True(EngineLoop.RunUntil(() =>
			{
				if (npc.aiController.DebugLogText().Contains("State = RunToPc"))
				{
					npc.Position = Vector3.Scale(player.Position + player.transform.forward, new Vector3(1f, 0f, 1f));
				}
				return slime.attribute.HP < hp && npc.ability.CurrentAbilityEffect != null;
			}, 20f), "slime HP " + slime.attribute.HP + " ai " + npc.aiController.DebugLogText());
			Assert.Equal("AbilityEffect_1001", npc.ability.CurrentAbilityEffect.GetType().Name);
			Assert.True(EngineLoop.RunUntil(() => npc.state == PlayerCharacterOnMission.PlayerState.DisappearRun, 60f), "ai " + npc.aiController.DebugLogText());
			Assert.True(EngineLoop.RunUntil(() =>
			{
				if (npc != null)
				{
					npc.Position = Vector3.Scale(mission.GetNearestSummonsPoint(player.Position), new Vector3(1f, 0f, 1f));
				}
				return !mission.IsExistSummonedNPC();
			}, 10f), "the NPC did not leave");
			// its Ultima cleared the wave: the mission goes on to its next wave's battle
			Assert.True(EngineLoop.RunUntil(() => mission.inBattle, 60f), "the next wave did not start");
		}
	}

	/// <summary>
	/// Buffs and debuffs in スライム討伐's battle (mission 1, a sword, README's walk's deck: the poison attack, Haste,
	/// Slow, the summon): the first chain's Haste (55001), pressed, hastes the player by its intensity for its time; the
	/// second chain's Slow (53001), pressed (refused while the haste's chain runs: pressed again), slows the slime the
	/// player targets for its time (a chain whose target the party fells before it starts turns to the next one: game_constants
	/// ENABLE_MISSION_ON_ABILITY_CHAIN_TARGET_CHANGE); the haste's icon shows in the player's status while it lasts.
	/// </summary>
	[Fact]
	public void BuffAndDebuffSlotsAttachActAndExpire()
	{
		using (var server = new GameServerProcess())
		{
			StartBattleWithDeck(server, "[5],[2],[3],[4],[]", 1, true);
			PlayerCharacterOnMission player = MissionController.Instance.thePlayer;
			AbilityManager.Instance.abilitySlotButtons[0].OnPress(true);
			Assert.True(EngineLoop.RunUntil(() => player.IsEnableBuff(BattleBuffType.Haste), 5f), "no haste");
			Assert.Equal(1.3f, player.attribute.GetHasteSpeed(), 3);
			// the player's status shows the haste's icon while it lasts (the go sign handed the status UI its player)
			Assert.Contains("spriteArray0 sprite=uiAbilityHaste", PlayerScene.Show());
			AbilitySlotButton slow = AbilityManager.Instance.abilitySlotButtons[1];
			Assert.True(EngineLoop.RunUntil(() =>
			{
				slow.OnPress(true);
				return player.state == PlayerCharacterOnMission.PlayerState.PrepareAbility;
			}, 5f), "the slow not pressed");
			Assert.True(EngineLoop.RunUntil(() => player.targetEnemy.IsEnableDebuff(BattleDebuffType.Slow), 5f), "no slow");
			EnemyCommonData slime = player.targetEnemy;
			Assert.Equal(0.5f, slime.attribute.GetSlowSpeed(), 3);
			Assert.True(EngineLoop.RunUntil(() => !player.IsEnableBuff(BattleBuffType.Haste), 5f), "the haste stayed");
			Assert.Equal(1f, player.attribute.GetHasteSpeed(), 3);
			Assert.DoesNotContain("sprite=uiAbilityHaste", PlayerScene.Show());
			Assert.True(EngineLoop.RunUntil(() => !slime.IsEnableDebuff(BattleDebuffType.Slow), 5f), "the slow stayed");
			Assert.Equal(1f, slime.attribute.GetSlowSpeed(), 3);
		}
	}

	/// <summary>
	/// Auto-abilities in a mission's battle: the poison attack (56601) in the deck's auto slot is attached by the mission's load
	/// (AbilityController.SetAutoAbilities → AutoAbility_6601), and once the player's auto-attack (a sword's) hits, the slime is poisoned:
	/// each second its poison damage (3) shows over it in purple.
	/// </summary>
	[Fact]
	public void AutoSlotPoisonsTheEnemyThePlayerHits()
	{
		using (var server = new GameServerProcess())
		{
			EnemyCommonData slime = StartBattleWithDeck(server, "[5],[2],[],[],[]", 1, true);
			PlayerCharacterOnMission player = MissionController.Instance.thePlayer;
			Assert.NotNull(player.ability.GetComponent("AutoAbility_6601"));
			Assert.True(player.IsEnableBuff(BattleBuffType.PoisonAttack));
			Assert.True(EngineLoop.RunUntil(() => slime.IsEnableDebuff(BattleDebuffType.Poison), 10f), "slime HP " + slime.attribute.HP);
			Assert.Equal(3, slime.GetEnableDebuff(BattleDebuffType.Poison).Intensity);
			Assert.True(EngineLoop.RunUntil(() => PlayerScene.Show().Contains("sprite=damage_number_3 color=8C46DCFF"), 3f), PlayerScene.Show());
		}
	}

	/// <summary>
	/// Enemy abilities in a mission's battle: mission 1180's horn (enemy 1180, its ability set the ultrasound 5100920) takes the player
	/// as its target, and its AI invokes AbilityEffect_5100920 on him: he is hurt and silenced.
	/// </summary>
	[Fact]
	public void EnemyAIInvokesItsSevenDigitAbilityOnThePlayer()
	{
		using (var server = new GameServerProcess())
		{
			EnemyCommonData horn = StartBattleWithDeck(server, "[],[2],[],[],[]", 1180);
			PlayerCharacterOnMission player = MissionController.Instance.thePlayer;
			Assert.Equal(5100920, horn.abilityController.ABILITY_ID_SETS[0]);
			Assert.True(EngineLoop.RunUntil(() => player.IsEnableDebuff(BattleDebuffType.Silence), 30f), "horn " + horn.aiController.DebugLogText());
			Assert.Equal("AbilityEffect_5100920", horn.abilityController.CurrentAbilityEffect.GetType().Name);
			Assert.True(player.attribute.HP < player.attribute.HP_MAX);
		}
	}

	// A mission's first wave running (mission 1: two slimes), the deck's slots (auto, then the chains) from the user's abilities that the
	// ability gacha's set gave him (1 Ultima, 2 Haste, 3 Slow, 4 the summon, 5 the poison attack), a sword if asked, the player targeting an enemy.
	private static EnemyCommonData StartBattleWithDeck(GameServerProcess server, string slots = "[],[1],[4],[],[]", int missionId = 1, bool sword = false)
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
			// the ability gacha (2) drawn for its price in crystals: the server puts its set's abilities into the user's
			BattleMissionTests.Send(new MessageGachaPlayGacha(2, GachaContent.CRYSTAL_ITEM_ID, 0, 1, false, null));
			Assert.Equal("51001,55001,53001,58001,56601", string.Join(",", GameManager.Abilities.Value.Select(a => a.item_id)));
			// the deck as the deck editor saved it (Ultima in the first chain, the summon in the second), fetched again as the game fetches it
			server.Plant(GameManager.SessionId, "{\"decks\":[{\"deck_id\":1,\"name\":\"Style 1\",\"strength\":0,\"slots\":["
				+ string.Join(",", slots.Split("],").Select(ids => "{\"kind\":0,\"user_ability_ids\":" + ids.TrimEnd(']') + "]}")) + "]}]}");
			BattleMissionTests.Send(new MessageDeckGetUserDecks(null));
			var start = new MessageMissionGetCompaniesProfileBeginTransaction(missionId, 0, 0, null);
			BattleMissionTests.Send(start);
			var receive = (MessageMissionGetCompaniesProfileBeginTransaction.MessageRecieveData)start.recieveData;
			missionData.missionId = missionId;
			missionData.playerData = GameManager.UserData.Value;
			missionData.transactionId = receive.transaction_id;
			missionData.missionWaveDataList = new List<BattleMissionWaveData>(receive.mission_waves);
		}, new MissionContentDelivery(missionData), kept: sword ? "{\"equipment\":{\"weapon_item_id\":1,\"clothes_item_id\":0,\"hat_item_id\":0,\"glasses_item_id\":0,\"mask_item_id\":0,\"accessory1_item_id\":0,\"accessory2_item_id\":0},"
			+ "\"user_equippable_items\":[{\"id\":1,\"item_id\":101,\"level\":1,\"exp\":0,\"limit_over\":0,\"removed_at\":null}]}" : null);
		Assert.True(EngineLoop.RunUntil(() => MissionController.Instance != null && MissionController.Instance.inBattle, 60f));
		PlayerCharacterOnMission player = MissionController.Instance.thePlayer;
		Assert.True(EngineLoop.RunUntil(() => player.targetEnemy != null && player.targetEnemy.attribute.HP > 0, 10f));
		return player.targetEnemy;
	}

	private static string Post(GameServerProcess server, string route, string session, string body)
	{
		using (var http = new HttpClient())
		{
			var request = new HttpRequestMessage(HttpMethod.Post, server.Url + "android/" + route) { Content = new StringContent(body, Encoding.UTF8, "application/json") };
			request.Headers.Add("X-FL-SessionId", session);
			return http.Send(request).Content.ReadAsStringAsync().Result;
		}
	}
}
