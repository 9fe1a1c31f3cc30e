/*
 * Prepares the opening battle from openingBattleRecieveData. Every wave's objective is created up
 * front, its enemy prefabs loaded and its enemies spawned, and the objective is then hidden until
 * the wave loaders activate it. The player is a fixed Ace prefab with debug abilities and no
 * friends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MissionController : MonoBehaviour {
	/// <summary>
	/// Unlike LoadObjective, it sets no drop items, gives every objective the same name, and spawns
	/// each wave's enemies straight away.
	/// </summary>
	private IEnumerator LoadObjectiveOpeningBattle() {
		int levelLength										= openingBattleRecieveData.battleWaveDataList.Count;
		missionLevels										= levelLength;
		objectives											= new MissionObjective[levelLength];
		enemyNumbers										= new int[levelLength];
		
		for (int i = 0; i < levelLength; i++) {
			BattleMissionWaveData missionWaveData							= openingBattleRecieveData.battleWaveDataList[i];
			
			GameObject obj									= Object.Instantiate(UnityEngine.Resources.Load("Mission/System/GameLevel/MissionObjective") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
			obj.transform.parent							= missionObjectiveParent.transform;
			obj.name										= "Objective";
			
			objectives[i]									= obj.GetComponent<MissionObjective>();
			objectives[i].mapId								= missionWaveData.g_model;
			objectives[i].bgm								= missionWaveData.bgm;
			
			// Enemy 0 becomes the leader, so every wave needs at least one enemy for the
			// other-enemy array size.
			int otherEnemyCount								= missionWaveData.enemies.Count - 1;
			objectives[i].otherEnemyDatas					= new BattleEnemyData[otherEnemyCount];
			
			for (int cnt = 0; cnt < missionWaveData.enemies.Count; cnt++) {
				BattleEnemyData enemyData								= missionWaveData.enemies[cnt];
				if (cnt == 0) {
					objectives[i].enemyLeaderData						= enemyData;
				}
				else {
					objectives[i].otherEnemyDatas[cnt - 1]				= enemyData;
				}
			}

			objectives[i].reinforcementsOn					= (missionWaveData.repop_num > 0);
			objectives[i].reinforcements					= missionWaveData.reinforcement_num;
			objectives[i].repopNum = missionWaveData.repop_num;
			objectives[i].reinforcementsCondition = missionWaveData.remain_num;
			enemyNumbers[i]									= objectives[i].otherEnemyDatas.Length + 1;
			
			// The enemy prefabs are loaded and spawned before the objective is deactivated, so
			// later waves only need activating.
			yield return StartCoroutine(objectives[i].LoadEnemiesPrefab());
			objectives[i].SpawnEnemies();
			
			objectives[i].gameObject.SetActive(false);
		}
		
		yield return true;
	}
	
	/// <summary>
	/// Loads the player directly from a prefab with no AvatarController, applies the debug
	/// abilities and level from the opening data, wires the limit and dodge buttons and hides the
	/// ability button.
	/// </summary>
	private IEnumerator LoadPlayerCharactersOpeningBattle() {
		yield return new WaitForSeconds(0.1f);
		PlayerCharacterOnMission data						= Resources.Load("Opening/System/Avatar/Ace/Ace", typeof(PlayerCharacterOnMission)) as PlayerCharacterOnMission;
		thePlayer											= Instantiate(data, Vector3.zero, Quaternion.identity) as PlayerCharacterOnMission;
		thePlayer.transform.parent							= transform.parent;
		thePlayer.name										= "エース";
		thePlayer.InitializeCharacter();
		thePlayer.ability.InitializeDebugAbilities( openingBattleRecieveData.playerData, false );
		thePlayer.attribute.LEVEL = openingBattleRecieveData.playerData.level;
		thePlayer.sexID = Sex.Man;
		thePlayer.voiceType = 1;
		data = null;
		isExistFriendA										= false;
		isExistFriendB										= false;
		
		abilityManager.limitButton.Setup( thePlayer );
		abilityManager.dodgeButton.Setup(thePlayer);
		abilityManager.abilityButton.Dispoff();
		
		
		// Polls every 0.1 seconds until playerManager is set, then initialises it before the
		// character type is set.
		while( playerManager == null ){
			Debug.Log( "playerManager is null!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!" );
			yield return new WaitForSeconds(0.1f);
		}
		playerManager.InitializeIt();
		thePlayer.SetCharacterType(CombatCharacterData.CharacterType.Player);
		yield return true;
	}
}
