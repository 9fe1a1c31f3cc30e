/*
 * Summons a helper NPC chosen by the ability's reinforcement id and level, and keeps the effect
 * alive until that NPC is gone. MakeEffect looks up the data, loads an appearance prefab, shows an
 * optional request line and picks a spawn point. MakeAbilityEffectOnTarget then spawns and
 * configures the NPC and shows an optional parting line once it starts leaving. It waits for the
 * NPC's destruction and then calls End.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_8002 : AbilityEffectEx
{
	private GameObject	deuce;
	private SummonedNpcData	summonedNpcData;
	private NpcData			npcData;


	internal override IEnumerator MakeEffect()
	{
		// Key example: reinforcement_id 5 at LEVEL 1 gives 5001. Keys stay distinct only while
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
		// Spawn point is the camera position lowered to the user's height, then moved 2.5 units
		// further away from the user. For example, a user at (0,0,0) and a camera at (0,5,-4) give
		// (0,0,-6.5).
		pos = new Vector3(pos.x, user.transform.position.y, pos.z);
		pos += (pos - user.transform.position).normalized * 2.5f;
		
		yield return StartCoroutine(MakeAbilityEffectOnTarget(pos));
		yield return true;
	}

	internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
	{
		NpcDatabase.InstantiateModel(npcData, StandardContentType.Mission, MissionController.Instance.GetCurrentObjective().gameObject, delegate(GameObject obj)
		{
			deuce = obj;
			RAIN.Core.RAINAgent	rainAgent = deuce.GetComponentInChildren<RAIN.Core.RAINAgent>();
			if(MissionController.Instance.raidMission == false)
	        {
	            deuce.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().behaviorTreeFilename = "Summoned_NPC";
			}else{
	            deuce.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().behaviorTreeFilename = "Summoned_NPC_In_RaidBattle";
			}
			deuce.gameObject.GetComponentInChildren<RAIN.Minds.BehaviorTreeMind>().Init(rainAgent.Agent);

			PlayerCharacterOnMission	npcScript = deuce.GetComponent<PlayerCharacterOnMission>();
			npcScript.SetCharacterType(CombatCharacterData.CharacterType.SummonedNpc);
			npcScript.SummonedOwner = controller.thisPlayer;
		});
		// The model arrives through the callback, so this polls each frame until deuce has been
		// assigned.
		while(deuce == null)
		{
			yield return null;
		}
		deuce.transform.localPosition = pos;

		yield return StartCoroutine(InitializeSummonedNpc(deuce, summonedNpcData));

		PlayerCharacterOnMission	npc = deuce.GetComponent<PlayerCharacterOnMission>();
		// Waits until the NPC begins its disappear run or is destroyed early. The parting line is
		// skipped if the NPC is already gone or another NPC dialogue is playing.
		while(deuce != null && npc.state != PlayerCharacterOnMission.PlayerState.DisappearRun)
		{
			yield return null;
		}
		if(deuce != null && MissionController.Instance.currentPlayNpcDialogueData == null)
		{
			bool	isRaidMission = MissionController.Instance.raidMission;
			SummonedNpcDialogueData	dialogueData = GetDialogueData(summonedNpcData, isRaidMission, false);
			if(dialogueData != null)
			{
				StartCoroutine(DispDialog(NavigationID.Battle_Npc_R, npcData.id, dialogueData.text, 0.6f));
			}
		}
		yield return StartCoroutine(WaitUntilDeuceHasDisappeared());

		End();

		yield return true;
	}

	private IEnumerator WaitUntilDeuceHasDisappeared()
	{
		while(deuce != null)
		{
			yield return null;
		}
		yield return true;
	}
}
