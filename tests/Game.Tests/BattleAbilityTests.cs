using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>J35–J39: abilities, buffs, enemy abilities, summons and auto-abilities on characters made as the mission makes them.</summary>
public class BattleAbilityTests
{
	// The game up to its title, the master data as the log-in sets it up, a mission controller (made once: the game starts once per run,
	// so a game another test left at its title is used)
	// and a fresh player character as the mission's prefab holds it.
	private static PlayerCharacterOnMission StartBattle()
	{
		if (MissionController.Instance == null)
		{
			if (!(ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent"))
			{
				Game.Start();
			}
			Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 10f));
			SetupMasterData();
			GameObject missionObject = new GameObject("MissionController");
			missionObject.SetActive(false);
			MissionController created = missionObject.AddComponent<MissionController>();
			missionObject.SetActive(true);
			created.enabled = false;
			created.mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
			created.inBattle = true;
		}
		MissionController mission = MissionController.Instance;
		if (mission.thePlayer != null)
		{
			UnityEngine.Object.Destroy(mission.thePlayer.gameObject);
		}
		PlayerCharacterOnMission player = MakePlayer("Player");
		mission.thePlayer = player;
		return player;
	}

	// The master data as the log-in sets it up from the server's CSV (the same files the server stand-in sends).
	private static void SetupMasterData()
	{
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "Game.csproj")))
		{
			root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
		}
		List<string> needs = new List<string>();
		Dictionary<string, string> datas = new Dictionary<string, string>();
		foreach (string name in new string[] { "game_constants", "texts", "ses" })
		{
			needs.Add(name);
			datas[name] = File.ReadAllText(Path.Combine(root, "002_Assets/Resources/Game/MasterDatas", name + ".csv"));
		}
		DatabaseManager.SetupAll(needs, new Dictionary<string, int>(), datas);
		Assert.True(EngineLoop.RunUntil(() => !DatabaseManager.IsSettingUp, 5f));
	}

	private static PlayerCharacterOnMission MakePlayer(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<CharacterController>();
		go.AddComponent<RAIN.Core.RAINAgent>();
		go.AddComponent<RAIN.Motion.AICharacterController>();
		PlayerCharacterOnMission player = go.AddComponent<PlayerCharacterOnMission>();
		player.attribute = go.AddComponent<CombatAttributes>();
		player.ability = go.AddComponent<AbilityController>();
		player.ability.thisPlayer = player;
		player.SetCharacterType(CombatCharacterData.CharacterType.Player);
		player.attribute.HP_MAX = 100;
		player.attribute.HP = 100;
		player.InitializeCharacter();
		return player;
	}

	[Fact]
	public void BuffAndDebuffAttachActAndExpire()
	{
		PlayerCharacterOnMission player = StartBattle();
		EngineLoop.Run(0.2f);
		Buff haste = player.AttachBuff(BattleBuffType.Haste, 30, 2f);
		Assert.True(haste is Haste && player.IsEnableBuff(BattleBuffType.Haste));
		Assert.Equal(1.3f, player.attribute.GetHasteSpeed(), 3);
		Debuff poison = player.AttachDebuff(BattleDebuffType.Poison, 3, 3.5f);
		float hp = player.attribute.HP;
		EngineLoop.Run(1f);
		Assert.True(player.IsEnableBuff(BattleBuffType.Haste));
		EngineLoop.Run(3f);
		Assert.False(player.IsEnableBuff(BattleBuffType.Haste));
		Assert.False(player.IsEnableDebuff(BattleDebuffType.Poison));
		Assert.True(player.attribute.HP < hp, "poison took " + hp + " to " + player.attribute.HP);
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
	public void PlayerAbilityByIdHealsAndHastes()
	{
		PlayerCharacterOnMission player = StartBattle();
		EngineLoop.Run(0.2f);
		player.attribute.HP = 40;
		player.ability.abilityTarget = player.attribute;
		player.ability.MakeEffect(MakeAbility(player, 4001, 4, 30, 0f));
		Assert.Equal("AbilityEffect_4001", player.ability.CurrentAbilityEffect.GetType().Name);
		Assert.True(EngineLoop.RunUntil(() => player.attribute.HP > 40, 5f), "Cure healed: HP " + player.attribute.HP);

		player.ability.MakeEffect(MakeAbility(player, 5001, 5, 50, 3f));
		Assert.True(EngineLoop.RunUntil(() => player.IsEnableBuff(BattleBuffType.Haste), 5f));
		Assert.Equal(1.5f, player.attribute.GetHasteSpeed(), 3);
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
		UnityEngine.Object.Destroy(go);
	}
}
