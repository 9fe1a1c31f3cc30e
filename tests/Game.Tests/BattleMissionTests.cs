using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>J31–J33: auto-attacks, enemy targeting and the raid time-up, on characters made as the mission makes them (the mission scene's prefabs are placeholders).</summary>
public class BattleMissionTests
{
	// As BattleAbilityTests: the game at its title, the master data set up, one mission controller turned off, a fresh player.
	private static PlayerCharacterOnMission StartBattle()
	{
		if (MissionController.Instance == null)
		{
			if (!(ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent"))
			{
				Game.Start();
			}
			Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 10f));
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
		GameObject go = new GameObject("Player");
		go.AddComponent<CharacterController>();
		go.AddComponent<RAIN.Core.RAINAgent>();
		go.AddComponent<RAIN.Motion.AICharacterController>();
		PlayerCharacterOnMission player = go.AddComponent<PlayerCharacterOnMission>();
		player.attribute = go.AddComponent<CombatAttributes>();
		player.attribute.limitBreak = go.AddComponent<LimitBreak>();
		player.ability = go.AddComponent<AbilityController>();
		player.ability.thisPlayer = player;
		player.SetCharacterType(CombatCharacterData.CharacterType.Player);
		player.attribute.HP_MAX = 100;
		player.attribute.HP = 100;
		player.attribute.ATTACK_POWER = 60;
		player.attribute.CUT = 100;
		player.attribute.STR = 10;
		player.attribute.ATTACK_ACCURACY = 100;
		player.InitializeCharacter();
		mission.thePlayer = player;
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
}
