/*
 * Summons a reinforcement NPC for the ability's owner, shows its arrival dialogue and waits until
 * the NPC leaves before ending the ability. MakeEffect resolves the NPC's data and loads the
 * appearance prefab. It picks a spawn point from the camera and then hands off to
 * MakeAbilityEffectOnTarget. That method spawns the model, sets up its behaviour tree and owner,
 * and polls the queen field each frame. The ability ends only once queen reads as null, which
 * happens when the spawned object has been destroyed.
 */
using UnityEngine;
using System.Collections;
using RAIN.Core;
using RAIN.Minds;

internal class AbilityEffect_8011 : AbilityEffectEx
{
	private GameObject queen;
	private SummonedNpcData summonedNpcData;
	private NpcData npcData;

	internal override IEnumerator MakeEffect()
	{
		// The summoned NPC id packs the reinforcement id and the level together; for example,
		// reinforcement_id 3 at LEVEL 2 gives 3002.
		int npcID = 1000 * ability.reinforcement_id + ability.LEVEL;
		summonedNpcData = Database<SummonedNpcDatabase, SummonedNpcData>.Get(npcID);
		npcData = Database<NpcDatabase, NpcData>.Get(summonedNpcData.npc_id);
		PlayerCharacterOnMission player = controller.thisPlayer;
		if (player.IsPlayer())
		{
			MissionController.Instance.UseSummonedNpcId(npcID);
		}
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("NPC_BOMB_IN_APPEARANCE", delegate(GameObject res)
		{
			rootEffectPrefab = res;
		}));
		player.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
		bool raidMission = MissionController.Instance.raidMission;
		SummonedNpcDialogueData dialogueData = GetDialogueData(summonedNpcData, raidMission, true);
		if (dialogueData != null)
		{
			StartCoroutine(ShowDialogueRequestingBackUp(npcData.id, dialogueData.text));
		}
		// Flattens the camera position to the user's height, then pushes it 2.5 units further from
		// the user. For example, a user at (0,0,0) and a camera at (0,5,-10) give (0,0,-10) and
		// then (0,0,-12.5).
		Vector3 position = MissionCamera.Instance.transform.position;
		position = new Vector3(position.x, user.transform.position.y, position.z);
		position += (position - user.transform.position).normalized * 2.5f;
		yield return StartCoroutine(MakeAbilityEffectOnTarget(position));
		yield return true;
	}

	internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
	{
		// The callback fills queen and picks the raid or non-raid behaviour tree before
		// initialising the mind with the agent. It also marks the object as a summoned NPC owned
		// by this player.
		NpcDatabase.InstantiateModel(npcData, StandardContentType.Mission, MissionController.Instance.GetCurrentObjective().gameObject, delegate(GameObject obj)
		{
			queen = obj;
			RAINAgent componentInChildren = queen.GetComponentInChildren<RAINAgent>();
			if (!MissionController.Instance.raidMission)
			{
				queen.gameObject.GetComponentInChildren<BehaviorTreeMind>().behaviorTreeFilename = "Summoned_NPC";
			}
			else
			{
				queen.gameObject.GetComponentInChildren<BehaviorTreeMind>().behaviorTreeFilename = "Summoned_NPC_In_RaidBattle";
			}
			queen.gameObject.GetComponentInChildren<BehaviorTreeMind>().Init(componentInChildren.Agent);
			PlayerCharacterOnMission component = queen.GetComponent<PlayerCharacterOnMission>();
			component.SetCharacterType(CombatCharacterData.CharacterType.SummonedNpc);
			component.SummonedOwner = controller.thisPlayer;
		});
		// Polls each frame until the InstantiateModel callback has assigned queen.
		while (queen == null)
		{
			yield return null;
		}
		queen.transform.localPosition = pos;
		yield return StartCoroutine(InitializeSummonedNpc(queen, summonedNpcData));
		PlayerCharacterOnMission queenController = queen.GetComponent<PlayerCharacterOnMission>();
		// The loop stops when the NPC enters DisappearRun or its object is destroyed, because a
		// destroyed Unity object compares equal to null.
		while (queen != null && queenController.state != PlayerCharacterOnMission.PlayerState.DisappearRun)
		{
			yield return null;
		}
		// The leaving line is shown only while the NPC still exists and no other NPC dialogue is
		// playing.
		if (queen != null && MissionController.Instance.currentPlayNpcDialogueData == null)
		{
			bool raidMission = MissionController.Instance.raidMission;
			SummonedNpcDialogueData dialogueData = GetDialogueData(summonedNpcData, raidMission, false);
			if (dialogueData != null)
			{
				StartCoroutine(DispDialog(NavigationID.Battle_Npc_R, npcData.id, dialogueData.text, 0.6f));
			}
		}
		// End is deferred until the spawned object is gone, so the ability stays active for the
		// NPC's whole lifetime.
		yield return StartCoroutine(WaitUntilQueenHasDisappeared());
		End();
		yield return true;
	}

	private IEnumerator WaitUntilQueenHasDisappeared()
	{
		while (queen != null)
		{
			yield return null;
		}
		yield return true;
	}
}
