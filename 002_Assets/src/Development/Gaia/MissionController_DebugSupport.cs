/*
 * Loads the debug party for standalone runs: the player and, unless the debug data is in SE debug
 * mode, two friends. Each is built from DebugMissionData weapon and clothes ids through
 * LoadDebugPlayerCharacterData. Every character's items are checked first, and a missing item or a
 * wrong category throws an exception. After loading, behaviour trees are set (raid ones in raids),
 * AI is switched on, the ability buttons are wired and an NPC ally replaces friend A when
 * required. Finally it waits for playerManager, initialises it and preloads the ability effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MissionController : MonoBehaviour {
	internal IEnumerator DebugCharaLoad(DebugMissionData debugData) {
		yield return new WaitForSeconds(0.1f);

		// One AvatarInformation is reused for all three characters; each later branch overwrites
		// the model, weapon and mesh or texture entries it uses.
		AvatarInformation info								= new AvatarInformation();
		info.objectMeshId[2]								= 1;
		
		// Player
		
		EquippableItemData weapData							= EquippableItemDatabase.Get(debugData.thePlayer.weaponId);
		EquippableItemData clothData						= EquippableItemDatabase.Get(debugData.thePlayer.clothesId);
		// The weapon id must name an existing Weapon item and the clothes id an existing Clothes
		// item; anything else stops the load with an exception.
		if (weapData == null) {
			throw new System.Exception( "DebugCharaLoad Error player.weaponData=null  weaponId=" + debugData.thePlayer.weaponId );
		}
		if (weapData.category_id != EquippableItemCategory.Weapon) {
			throw new System.Exception( "DebugCharaLoad Error player.weaponId's data is not weapon data.  weaponId=" + debugData.thePlayer.weaponId );
		}
		if (clothData == null) {
			throw new System.Exception( "DebugCharaLoad Error player.clothesData=null clothesId=" + debugData.thePlayer.clothesId );
		}
		if (clothData.category_id != EquippableItemCategory.Clothes) {
			throw new System.Exception( "DebugCharaLoad Error player.clothesId's data is not cloth data. clothesId=" + debugData.thePlayer.clothesId );
		}
		
		info.modelType = debugData.thePlayer.avatarModelType;
		info.weaponCategory									= weapData.weapon_category;
		info.objectMeshId[2]								= weapData.model_id;
		info.objectTextureId[2]								= weapData.tex_id;
		info.bodyMeshId[1]									= clothData.model_id;
		info.bodyTextureId[2]								= clothData.tex_id;
		
		thePlayer											= null;
		LoadDebugPlayerCharacterData(
			info,
			CombatCharacterData.CharacterType.Player,
			(obj) => thePlayer = obj
			);
		
		// The loader assigns thePlayer from its callback, so this loop waits for the asynchronous
		// avatar setup to finish.
		while (thePlayer == null) {
			yield return 0;
		}
		// AI stays off while attributes and parameters are applied. It is switched on for every
		// character only after minds and resetBehavior have been set below.
		thePlayer.SetAIEnabled(false);
		thePlayer.transform.parent							= transform.parent;
		
		// Level and job are written onto the attributes before the battle parameter, built from
		// the same values, is applied.
		thePlayer.attribute.LEVEL							= debugData.thePlayer.level;
		thePlayer.attribute.JOB_ID							= debugData.thePlayer.job;
		thePlayer.attribute.JOB_LEVEL						= debugData.thePlayer.jobLevel;
		
		BattleParameterCharacter parameter					= BattleParameterCharacter.Create(
			debugData.thePlayer.level,
			debugData.thePlayer.job,
			debugData.thePlayer.jobLevel,
			weapData,
			debugData.thePlayer.weaponLevel,
			clothData,
			debugData.thePlayer.clothesLevel
			);
		thePlayer.ReflectBattleParameter(parameter);
		
		thePlayer.ability.InitializeDebugAbilities(debugData.thePlayer, true);
		
		thePlayer.transform.position						= new Vector3(0, 0, 0);
		
		// Friend 
		
		if (!debugData.SE_DebugMode)
		{
			isExistFriendA									= true;
			isExistFriendB									= true;
		}
		
		// In an opening raid battle or when npc_type is set, both guest friends are dropped; near
		// the end, friendA is filled by LoadFriendAceCharacterData.
		if (raidMission && openingRaidBattle || npc_type != 0) {
			isExistFriendA									= false;
			isExistFriendB									= false;
		}
		if (isExistFriendA)
		{
			EquippableItemData weapDataA					= EquippableItemDatabase.Get(debugData.friendA.weaponId);
			EquippableItemData clothDataA					= EquippableItemDatabase.Get(debugData.friendA.clothesId);
			if (weapDataA == null) {
				throw new System.Exception( "DebugCharaLoad Error friendA.weaponData=null  weaponId=" + debugData.friendA.weaponId );
			}
			if (weapDataA.category_id != EquippableItemCategory.Weapon) {
				throw new System.Exception( "DebugCharaLoad Error friendA.weaponId's data is not weapon data.  weaponId=" + debugData.friendA.weaponId );
			}
			if (clothDataA == null) {
				throw new System.Exception( "DebugCharaLoad Error friendA.clothesData=null clothesId=" + debugData.friendA.clothesId );
			}
			if (clothDataA.category_id != EquippableItemCategory.Clothes) {
				throw new System.Exception( "DebugCharaLoad Error friendA.clothesId's data is not cloth data. clothesId=" + debugData.friendA.clothesId );
			}
			info.modelType									= debugData.friendA.avatarModelType;
			info.weaponCategory								= weapDataA.weapon_category;
			info.objectMeshId[2]							= weapDataA.model_id;
			info.objectTextureId[2]							= weapDataA.tex_id;
			info.bodyMeshId[1]								= clothDataA.model_id;
			info.bodyTextureId[2]							= clothDataA.tex_id;
			
			friendA											= null;
			
			LoadDebugPlayerCharacterData(
				info,
				CombatCharacterData.CharacterType.Friend,
				(obj) => friendA = obj
				);
			
			while (friendA == null) {
				yield return 0;
			}
			friendA.SetAIEnabled(false);
			friendA.transform.parent						= transform.parent;
			
			friendA.attribute.LEVEL							= debugData.friendA.level;
			friendA.attribute.JOB_ID						= debugData.friendA.job;
			friendA.attribute.JOB_LEVEL						= debugData.friendA.jobLevel;
			
			BattleParameterCharacter parameterA				= BattleParameterCharacter.Create(
				debugData.friendA.level,
				debugData.friendA.job,
				debugData.friendA.jobLevel,
				weapDataA,
				debugData.friendA.weaponLevel,
				clothDataA,
				debugData.friendA.clothesLevel
				);
			friendA.ReflectBattleParameter(parameterA);
			
			friendA.ability.InitializeDebugAbilities(debugData.friendA, false);
			
			friendA.transform.position						= new Vector3(-3, 0, 0);
			
			// Friends get the normal friendly tree here; in raids, the block further down replaces
			// it with the raid tree.
			SetMindFile(friendA, "Friendly_NPC_In_Battle");
		}
		
		if (isExistFriendB)
		{
			EquippableItemData weapDataB					= EquippableItemDatabase.Get(debugData.friendB.weaponId);
			EquippableItemData clothDataB					= EquippableItemDatabase.Get(debugData.friendB.clothesId);
			if (weapDataB == null) {
				throw new System.Exception( "DebugCharaLoad Error friendB.weaponData=null  weaponId=" + debugData.friendB.weaponId );
			}
			if (weapDataB.category_id != EquippableItemCategory.Weapon) {
				throw new System.Exception( "DebugCharaLoad Error friendB.weaponId's data is not weapon data.  weaponId=" + debugData.friendB.weaponId );
			}
			if (clothDataB == null) {
				throw new System.Exception( "DebugCharaLoad Error friendB.clothesData=null clothesId=" + debugData.friendB.clothesId );
			}
			if (clothDataB.category_id != EquippableItemCategory.Clothes) {
				throw new System.Exception( "DebugCharaLoad Error friendB.clothesId's data is not cloth data. clothesId=" + debugData.friendB.clothesId );
			}
			info.modelType									= debugData.friendB.avatarModelType;
			info.weaponCategory								= weapDataB.weapon_category;
			info.objectMeshId[2]							= weapDataB.model_id;
			info.objectTextureId[2]							= weapDataB.tex_id;
			info.bodyMeshId[1]								= clothDataB.model_id;
			info.bodyTextureId[2]							= clothDataB.tex_id;
			
			friendB											= null;
			
			LoadDebugPlayerCharacterData(
				info,
				CombatCharacterData.CharacterType.Friend,
				(obj) => friendB = obj
				);
			
			while (friendB == null) {
				yield return 0;
			}
			friendB.SetAIEnabled(false);
			friendB.transform.parent						= transform.parent;
			
			friendB.attribute.LEVEL							= debugData.friendB.level;
			friendB.attribute.JOB_ID						= debugData.friendB.job;
			friendB.attribute.JOB_LEVEL						= debugData.friendB.jobLevel;
			
			BattleParameterCharacter parameterB				= BattleParameterCharacter.Create(
				debugData.friendB.level,
				debugData.friendB.job,
				debugData.friendB.jobLevel,
				weapDataB,
				debugData.friendB.weaponLevel,
				clothDataB,
				debugData.friendB.clothesLevel
				);
			friendB.ReflectBattleParameter(parameterB);
			
			friendB.ability.InitializeDebugAbilities(debugData.friendB, false);
			
			friendB.transform.position						= new Vector3(3, 0, 0);
			
			SetMindFile(friendB, "Friendly_NPC_In_Battle");
		}
		
		// In raids the player also gets the raid behaviour tree, which
		// LoadDebugPlayerCharacterData never sets.
		if (raidMission == true) {
			SetMindFile(thePlayer, "Player_Character_In_RaidBattle");
			if (isExistFriendA) {
				SetMindFile(friendA, "Friendly_NPC_In_RaidBattle");
			}
			if (isExistFriendB) {
				SetMindFile(friendB, "Friendly_NPC_In_RaidBattle");
			}
		}
		
		// Base Set
		
		thePlayer.resetBehavior								= true;
		if( isExistFriendA ){ friendA.resetBehavior							= true; }
		if( isExistFriendB ){ friendB.resetBehavior							= true; }
		
		thePlayer.SetAIEnabled(true);
		if( isExistFriendA ){ friendA.SetAIEnabled(true); }
		if( isExistFriendB ){ friendB.SetAIEnabled(true); }
		abilityManager.limitButton.Setup(thePlayer);
		abilityManager.dodgeButton.Setup(thePlayer);
		if (raidMission) {
			abilityManager.abilityButton.Setup(thePlayer);
		} else {
			abilityManager.abilityButton.Dispoff();
		}
		thePlayer.SetCharacterType(CombatCharacterData.CharacterType.Player);
		
		// The debug characters get fixed display names.
		thePlayer.name										= "デバッグA";
		if ( isExistFriendA ) {
			friendA.SetCharacterType(CombatCharacterData.CharacterType.Friend);
			friendA.name									= "デバッグB";
		}
		if ( isExistFriendB ) {
			friendB.SetCharacterType(CombatCharacterData.CharacterType.Friend);
			friendB.name									= "デバッグC";
		}
		
		if ((raidMission && openingRaidBattle) || npc_type != 0) {
			isExistFriendA = true;
			
			friendA = null;
			yield return StartCoroutine( LoadFriendAceCharacterData( npc_type ) );
			friendA.transform.position						= new Vector3(-3, 0, 0);
		}

		// Polls every 0.1 seconds until playerManager is set, logging each time. Start assigns it
		// before any character loader runs.
		while( playerManager == null ){
			Debug.Log( "playerManager is null!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!" );
			yield return new WaitForSeconds(0.1f);
		}
		playerManager.InitializeIt();
		yield return new WaitForSeconds(0.1f);
		
		yield return StartCoroutine( LoadPlayerAbilityEffectPrefab() );
		yield return true;
	}
}
