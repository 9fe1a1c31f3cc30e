/*
 * Summons a helper NPC chosen by the ability's reinforcement id and level, and keeps the effect
 * running until that NPC is gone. MakeEffect looks up the data, loads an appearance prefab, shows
 * an optional request line and picks a spawn point. MakeAbilityEffectOnTarget then spawns and
 * configures the NPC and shows an optional parting line when it starts leaving. It waits for the
 * NPC's destruction and then calls End.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_8001 : AbilityEffectEx
{
	private GameObject	ace;
	private SummonedNpcData	summonedNpcData;
	private NpcData			npcData;

	internal override IEnumerator MakeEffect()
	{
	
		// Key example: reinforcement_id 3 at LEVEL 2 gives 3002. Keys stay distinct only while
		// LEVEL is below 1000.
		int npcID = 1000 * ability.reinforcement_id + ability.LEVEL;
		summonedNpcData = Database<SummonedNpcDatabase, SummonedNpcData>.Get(npcID);
		npcData = Database<NpcDatabase, NpcData>.Get(summonedNpcData.npc_id);
		
		PlayerCharacterOnMission	targetUser = controller.thisPlayer;
		if(targetUser.IsPlayer())
		{
			MissionController.Instance.UseSummonedNpcId(npcID);
		}
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("NPC_BOMB_IN_APPEARANCE", delegate(GameObject res)
		{
			rootEffectPrefab = res;
		}));
		targetUser.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
		
		bool		isRaidMission = MissionController.Instance.raidMission;
		SummonedNpcDialogueData	dialogueData = GetDialogueData(summonedNpcData, isRaidMission, true);
		if(dialogueData != null)
		{
			StartCoroutine(ShowDialogueRequestingBackUp(npcData.id, dialogueData.text));
		}
		
		Vector3 pos = MissionCamera.Instance.transform.position;
		// Spawn point is the camera position dropped to the user's height, then pushed 2.5 units
		// further along the user-to-camera direction. For example, a user at (0,0,0) and a camera
		// at (0,5,-4) give (0,0,-6.5).
		pos = new Vector3(pos.x, user.transform.position.y, pos.z);
		pos += (pos - user.transform.position).normalized * 2.5f;

		yield return StartCoroutine(MakeAbilityEffectOnTarget(pos));
		yield return true;
	}

	internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
	{
		NpcDatabase.InstantiateModel(npcData, StandardContentType.Mission, MissionController.Instance.GetCurrentObjective().gameObject, delegate(GameObject obj)
		{
			ace = obj;
			RAIN.Core.RAINAgent	rainAgent = ace.GetComponentInChildren<RAIN.Core.RAINAgent>();
			if(MissionController.Instance.raidMission == false)
	        {
	            ace.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().behaviorTreeFilename = "Summoned_NPC";
			}else{
	            ace.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().behaviorTreeFilename = "Summoned_NPC_In_RaidBattle";
			}
			ace.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().Init(rainAgent.Agent);

			PlayerCharacterOnMission	npcScript = ace.GetComponent<PlayerCharacterOnMission>();
			npcScript.SetCharacterType(CombatCharacterData.CharacterType.SummonedNpc);
			npcScript.SummonedOwner = controller.thisPlayer;
		});
		// The model is handed back through the callback, so this polls each frame until ace is
		// set.
		while(ace == null)
		{
			yield return null;
		}
		ace.transform.localPosition = pos;

		yield return StartCoroutine(InitializeSummonedNpc(ace, summonedNpcData));

		PlayerCharacterOnMission	npc = ace.GetComponent<PlayerCharacterOnMission>();
		// Waits until the NPC begins its disappear run or is destroyed early. The parting line is
		// skipped if the NPC is already gone or another NPC dialogue is playing.
		while(ace != null && npc.state != PlayerCharacterOnMission.PlayerState.DisappearRun)
		{
			yield return null;
		}
		if(ace != null && MissionController.Instance.currentPlayNpcDialogueData == null)
		{
			bool	isRaidMission = MissionController.Instance.raidMission;
			SummonedNpcDialogueData	dialogueData = GetDialogueData(summonedNpcData, isRaidMission, false);
			if(dialogueData != null)
			{
				StartCoroutine(DispDialog(NavigationID.Battle_Npc_R, npcData.id, dialogueData.text, 0.6f));
			}
		}
		yield return StartCoroutine(WaitUntilAceHasDisappeared());

		End();


		yield return true;
	}

	private IEnumerator WaitUntilAceHasDisappeared()
	{
		while(ace != null)
		{
			yield return null;
		}
		yield return true;
	}
}
