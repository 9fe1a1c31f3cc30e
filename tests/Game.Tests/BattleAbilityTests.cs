using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>J35–J39: abilities, buffs, enemy abilities, summons and auto-abilities on characters made as the mission makes them.</summary>
public class BattleAbilityTests
{
	// The game up to its title (databases loaded), a mission controller and one player character as the mission's prefab holds it.
	private static PlayerCharacterOnMission StartBattle()
	{
		Game.Start();
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 10f));
		SetupMasterData();
		GameObject missionObject = new GameObject("MissionController");
		missionObject.SetActive(false);
		MissionController mission = missionObject.AddComponent<MissionController>();
		missionObject.SetActive(true);
		mission.enabled = false;
		mission.mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
		mission.inBattle = true;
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
		foreach (string name in new string[] { "game_constants", "texts", "abilities", "enemy_abilities", "enemies", "equippable_items" })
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
		Debuff poison = player.AttachDebuff(BattleDebuffType.Poison, 3, 3.5f);
		float hp = player.attribute.HP;
		EngineLoop.Run(1f);
		Assert.True(player.IsEnableBuff(BattleBuffType.Haste));
		EngineLoop.Run(3f);
		Assert.False(player.IsEnableBuff(BattleBuffType.Haste));
		Assert.False(player.IsEnableDebuff(BattleDebuffType.Poison));
		Assert.True(player.attribute.HP < hp, "poison took " + hp + " to " + player.attribute.HP);
	}
}
