/*
 * Creates the NPC ally that serves as friendA in opening raid battles and NPC-supported missions.
 * The NPC model is instantiated asynchronously under the current objective and switched to the
 * friendly behaviour tree for raid or normal battles. It is given either one fixed opening ability
 * or the chain from NpcAbilityChainDatabase, and, when mission start data exists, its stats are
 * overwritten by the entry for its id and bond level. The coroutine ends once the model callback
 * has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MissionController : MonoBehaviour
{
	internal IEnumerator LoadFriendAceCharacterData(int npc_type) {
		GameObject				ace							= null;

		// An npc_type of 0 or above 12 falls back to 1. Only the parameter changes; the field
		// npc_type keeps its value.
		if( npc_type == 0 || npc_type > 12 ) {
			npc_type = 1;
		}

		var npcData = NpcDatabase.Get(npc_type);

		NpcDatabase.InstantiateModel(
			npcData,
			StandardContentType.Mission,
			Instance.GetCurrentObjective().gameObject,
			(GameObject obj) =>
			{
				ace = obj;

				PlayerCharacterOnMission control			= ace.GetComponent<PlayerCharacterOnMission>();

				// The root RAIN agent is disabled while the child mind is re-pointed at the
				// friendly tree for this battle type and re-initialised, then re-enabled.
				control.gameObject.GetComponent<RAIN.Core.RAINAgent>().enabled = false;
				RAIN.Core.RAINAgent rainAgent				= control.gameObject.GetComponentInChildren<RAIN.Core.RAINAgent>();
				if (raidMission == false) {
					control.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().behaviorTreeFilename = "Friendly_NPC_In_Battle";
				}
				else {
					control.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().behaviorTreeFilename = "Friendly_NPC_In_RaidBattle";
				}
				control.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().Init(rainAgent.Agent);
				control.resetBehavior						= true;
				control.gameObject.GetComponent<RAIN.Core.RAINAgent>().enabled = true;

				/* ai */
				DebugMissionData.debugPlayerData player	= new DebugMissionData.debugPlayerData();
				
				// The opening raid gives the NPC a single chain holding one fixed ability at level
				// 1 and no auto abilities.
				if(openingRaidBattle == true){
					player.debugAbilitySlots			= new AbilityController.debugAbilitySlot[1];
					player.debugAbilitySlots[0]			= new AbilityController.debugAbilitySlot();
					player.debugAutoAbilityLevels		= new int[0];
					player.debugAutoAbilitySlot			= new int[0];
					player.debugAbilitySlots[0].level = new int[1];
					player.debugAbilitySlots[0].level[0] = 1;
					player.debugAbilitySlots[0].slot = new int[1];
					player.debugAbilitySlots[0].slot[0] = 51001;
				}else{
					var add_ability_chain = NpcAbilityChainDatabase.Get(npc_type);
					if (add_ability_chain != null) {


						// Counts the chain entries that have a non-zero id and a positive level.
						// The fill below packs them in order: if entries 1, 2 and 4 are valid,
						// slots 0, 1 and 2 receive abilities 1, 2 and 4.
						int club_amount = 0;
						if(add_ability_chain.ability_1_id != 0 && add_ability_chain.ability_1_level > 0)
						{
							club_amount ++;
						}
						if(add_ability_chain.ability_2_id != 0 && add_ability_chain.ability_2_level > 0)
						{
							club_amount ++;
						}
						if(add_ability_chain.ability_3_id != 0 && add_ability_chain.ability_3_level > 0)
						{
							club_amount ++;
						}
						if(add_ability_chain.ability_4_id != 0 && add_ability_chain.ability_4_level > 0)
						{
							club_amount ++;
						}
						if(add_ability_chain.ability_5_id != 0 && add_ability_chain.ability_5_level > 0)
						{
							club_amount ++;
						}

						player.debugAbilitySlots		= new AbilityController.debugAbilitySlot[club_amount];
						for(int i = 0; i < club_amount; i ++ ){
							player.debugAbilitySlots[i] = new AbilityController.debugAbilitySlot();
							player.debugAutoAbilityLevels	= new int[0];
							player.debugAutoAbilitySlot		= new int[0];
							player.debugAbilitySlots[i].level = new int[1];
							player.debugAbilitySlots[i].slot = new int[1];
						}

						int num = 0;
						if(add_ability_chain.ability_1_id != 0 && add_ability_chain.ability_1_level > 0)
						{
							player.debugAbilitySlots[num].slot[0]			= add_ability_chain.ability_1_id;
							player.debugAbilitySlots[num].level[0]			= add_ability_chain.ability_1_level;
							num ++;
						}
						if(add_ability_chain.ability_2_id != 0 && add_ability_chain.ability_2_level > 0)
						{
							player.debugAbilitySlots[num].slot[0]			= add_ability_chain.ability_2_id;
							player.debugAbilitySlots[num].level[0]			= add_ability_chain.ability_2_level;
							num ++;
						}
						if(add_ability_chain.ability_3_id != 0 && add_ability_chain.ability_3_level > 0)
						{
							player.debugAbilitySlots[num].slot[0]			= add_ability_chain.ability_3_id;
							player.debugAbilitySlots[num].level[0]			= add_ability_chain.ability_3_level;
							num ++;
						}
						if(add_ability_chain.ability_4_id != 0 && add_ability_chain.ability_4_level > 0)
						{
							player.debugAbilitySlots[num].slot[0]			= add_ability_chain.ability_4_id;
							player.debugAbilitySlots[num].level[0]			= add_ability_chain.ability_4_level;
							num ++;
						}
						if(add_ability_chain.ability_5_id != 0 && add_ability_chain.ability_5_level > 0)
						{
							player.debugAbilitySlots[num].slot[0]			= add_ability_chain.ability_5_id;
							player.debugAbilitySlots[num].level[0]			= add_ability_chain.ability_5_level;
							num ++;
						}
					}else{
						player.debugAbilitySlots		= new AbilityController.debugAbilitySlot[0];
					}
				}
				control.ability.InitializeDebugAbilities( player, false );

				// Job and job level are fixed for every NPC ally.
				control.attribute.JOB_ID					= Job.Knight;
				control.attribute.JOB_LEVEL					= 50;
				control.sexID = npcData.sex;
				
				control.transform.position					= new Vector3(-3, 0, 0);

				control.meleeHitEffectPrefab				= UnityEngine.Resources.Load("Mission/System/AbilityEffect/" + control.meleeHitEffectName) as GameObject;

				control.name								= npcData.name;
				// modelType takes the numeric npc id unchanged.
				control.modelType = (PlayerCharacterOnMission.ModelType)npc_type;

				control.InitializeCharacter();
				control.SetCharacterType(CombatCharacterData.CharacterType.Friend);
				
				control.transform.parent					= Instance.transform.parent;

				Animator animator							= control.GetComponentInChildren<Animator>();
				// An AnimationEventReceiver is added to the animator's GameObject and stored as
				// the character's event receiver.
				control.eventReceiver						= animator.gameObject.AddComponent<AnimationEventReceiver>();

				// With start data, the stats for this NPC id and the run's npc_bond replace the
				// current attributes one by one, and HP starts at its maximum. Without a matching
				// entry, the NPC keeps its current attributes.
				if (missionStartRecieveData != null) {
					var npc_data = FriendNpcDatabase.GetFromIdBond( npc_type, missionStartRecieveData.npc_bond );
					if (npc_data != null) {
						control.attribute.ATTACK_POWER				= npc_data.attack;
						control.attribute.DEFENSE_POWER				= npc_data.defense;
						control.attribute.LEVEL						= npc_data.level;
						control.attribute.HP						= npc_data.hp;
						control.attribute.HP_MAX					= npc_data.hp;
						control.attribute.SHOCK						= npc_data.shock;
						control.attribute.PENETRATION				= npc_data.penetration;
						control.attribute.CUT						= npc_data.cut;
						control.attribute.ATTACK_ACCURACY			= npc_data.accuracy;
						control.attribute.ATTACK_DELAY				= npc_data.attack_delay;
						control.attribute.CRITICAL_RATE				= npc_data.critical_rate;
						control.attribute.CRITICAL_BONUS			= npc_data.crit_bonus_rate;
						control.attribute.MAGIC_ATTACK_POWER		= npc_data.magic_attack;
						control.attribute.FIRE						= npc_data.fire;
						control.attribute.ICE						= npc_data.ice;
						control.attribute.THUNDER					= npc_data.thunder;
						control.attribute.WIND						= npc_data.wind;
						control.attribute.LIGHT						= npc_data.light;
						control.attribute.DARK						= npc_data.dark;
						control.attribute.ATTACK_AVOIDANCE			= npc_data.dodge;
						control.attribute.SHOCK_RESISTANCE			= npc_data.shock_resistance;
						control.attribute.PENETRATION_RESISTANCE	= npc_data.penetration_resistance;
						control.attribute.CUT_RESISTANCE			= npc_data.cut_resistance;
						control.attribute.MAGIC_DEFENSE				= npc_data.magic_defense;
						control.attribute.FIRE_RESISTANCE			= npc_data.fire_resistance;
						control.attribute.ICE_RESISTANCE			= npc_data.ice_resistance;
						control.attribute.THUNDER_RESISTANCE		= npc_data.thunder_resistance;
						control.attribute.WIND_RESISTANCE			= npc_data.wind_resistance;
						control.attribute.LIGHT_RESISTANCE			= npc_data.light_resistance;
						control.attribute.DARK_RESISTANCE			= npc_data.dark_resistance;
						control.attribute.STR						= npc_data.strength;
						control.attribute.DEX						= npc_data.dexterity;
						control.attribute.AGI						= npc_data.agility;
						control.attribute.VIT						= npc_data.vitality;
						control.attribute.INT						= npc_data.intelligence;
						control.attribute.MND						= npc_data.mind;
					}
				}

				// friendA is assigned at the end of the same callback that set ace, so it is ready
				// once the wait below ends.
				friendA										= control;
			}
		);

		// Yields until the model callback has run.
		while (ace == null) {
			yield return null;
		}
		yield return true;
	}
}
