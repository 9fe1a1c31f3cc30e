/*
 * Runs a long scripted enemy ability in two coroutine stages. MakeEffect hides the surrender
 * button, sets compulsionIdling and loads up to three effect prefabs from the enemy's keys. It
 * then waits for the enemy to reach Idle and for the ability duration, and waits for the allies
 * and the player to settle. After that it switches the mission to finalAbility, turns off party
 * AI, moves the enemy and spawns the effect and camera objects. MakeAbilityEffectOnTarget plays
 * timed sounds, then undoes that setup and ends with a bomb. The saved position in tmpPos and the
 * spawned objects are the state the two stages share.
 */
using System;
using System.Collections;
using UnityEngine;

internal class AbilityEffect_3000471 : AbilityEffectEx
{
	private const float MINIMUM_WAIT_TIME = 2.5f;
	/// <summary>
	/// Surrender button found by name; if it was found, it is hidden during the ability and shown
	/// again at the end.
	/// </summary>
	private GameObject interruptWindow;

	private GameObject cameraPrefab;

	private GameObject cameraData;

	private GameObject chantEffect;

	private EnemyCommonData thisEnemy;

	/// <summary>
	/// Enemy position saved before the finale moves it to a fixed point, and restored in
	/// MakeAbilityEffectOnTarget.
	/// </summary>
	private Vector3 tmpPos;

	internal override void OnDestroy()
	{
		cameraPrefab = null;
		rootEffectPrefab = null;
		targetEffectPrefab = null;
		base.OnDestroy();
	}

	internal override IEnumerator MakeEffect()
	{
		SoundUtility.PlayNpcVoice("QATOR_LIMIT_02");
		interruptWindow = GameObject.Find("Surrender Button");
		if (interruptWindow != null)
		{
			interruptWindow.SetActive(false);
		}
		MissionController.Instance.compulsionIdling = true;
		// These references are cleared so that a missing key leaves them null, and the null checks
		// below then skip that object.
		rootEffectPrefab = null;
		targetEffectPrefab = null;
		thisEnemy = enemyController.thisEnemy;
		thisEnemy.targetPC = mission.thePlayer;
		rootEffectPrefab = null;
		targetEffectPrefab = null;
		cameraPrefab = null;
		cameraData = null;
		// Each key is optional; the loading coroutine's callback stores the loaded prefab.
		if (thisEnemy.GetChantPrefabKey() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetChantPrefabKey(), delegate(GameObject res)
			{
				rootEffectPrefab = res;
			}));
		}
		if (thisEnemy.GetFinalPrefabKey1() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetFinalPrefabKey1(), delegate(GameObject res)
			{
				targetEffectPrefab = res;
			}));
		}
		if (thisEnemy.GetFinalPrefabKey2() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetFinalPrefabKey2(), delegate(GameObject res)
			{
				cameraPrefab = res;
			}));
		}
		mission = MissionController.Instance;
		// If the enemy is mid-animation, Idle is requested and part breaks are reset;
		// checkAttackEnd then waits until Idle is actually current.
		if (!thisEnemy.IsCurrentAnimation(EnemyCommonData.Animation.Idle))
		{
			thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.Idle);
			RaidMissionController.Instance.partsBreakReset();
		}
		yield return StartCoroutine(checkAttackEnd());
		if (rootEffectPrefab != null)
		{
			chantEffect = Utility.Instantiate(base.rootTransform.gameObject, rootEffectPrefab, Vector3.zero, Quaternion.identity);
		}
		else
		{
			chantEffect = null;
		}
		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_BOSS_CHARGE");
		// Only the duration beyond 2.5 seconds is waited here. For example, a DURATION of 6 gives
		// 3.5 s here plus 2.5 s after saving the position, 6 s in all. A DURATION of 2.5 or less
		// skips this wait.
		if (ability.DURATION > 2.5f)
		{
			yield return StartCoroutine(WaitForSecondsAndBoundByPause(ability.DURATION - 2.5f));
		}
		tmpPos = thisEnemy.transform.position;
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(2.5f));
		yield return StartCoroutine(playerAbilityEndWait());
		// Only after the party has settled is the mission switched to finalAbility and each party
		// member's AI turned off.
		mission.nowState = MissionController.playState.finalAbility;
		mission.thePlayer.SetAIEnabled(false);
		if (mission.friendA != null)
		{
			mission.friendA.SetAIEnabled(false);
		}
		if (mission.friendB != null)
		{
			mission.friendB.SetAIEnabled(false);
		}
		thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.Ability1);
		// Fixed position and rotation for the finale; the original position stays in tmpPos.
		thisEnemy.transform.position = new Vector3(2.7f, 2f, 97f);
		thisEnemy.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		// The chant effect is hidden here and destroyed during cleanup.
		if (chantEffect != null)
		{
			chantEffect.SetActive(false);
		}
		if (targetEffectPrefab != null)
		{
			hitEffect = Utility.Instantiate(mission.transform.parent.gameObject, targetEffectPrefab, Vector3.zero, Quaternion.identity);
		}
		else
		{
			hitEffect = null;
		}
		if (cameraPrefab != null)
		{
			cameraData = Utility.Instantiate(mission.transform.parent.gameObject, cameraPrefab, Vector3.zero, Quaternion.identity);
		}
		SoundUtility.PlaySE("COMBAT_M_ARMOR_ZERO_01_ALL_FIRE_01");
		// Faces the enemy toward targetPC, which was set to the player at the start.
		thisEnemy.transform.LookAt(thisEnemy.targetPC.transform);
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.1f));
		// Runs the finale and its cleanup; End is called only after it finishes.
		yield return StartCoroutine(MakeAbilityEffectOnTarget(mission.thePlayer.transform.position));
		End();
		yield return true;
	}

	/// <summary>
	/// Polls once per frame until the enemy's Idle animation is current.
	/// </summary>
	private IEnumerator checkAttackEnd()
	{
		while (!thisEnemy.IsCurrentAnimation(EnemyCommonData.Animation.Idle))
		{
			yield return false;
		}
	}

	/// <summary>
	/// Waits for each living ally in turn, then for the player, to be in an idle or concentration
	/// animation and in an allowed state. An ally's wait also ends if its HP drops to 0.
	/// finalAbilityNow is set between the ally waits and the player wait.
	/// </summary>
	private IEnumerator playerAbilityEndWait()
	{
		if (mission.friendA != null && mission.friendA.attribute.HP > 0f)
		{
			while (mission.friendA.attribute.HP > 0f && ((!mission.friendA.isPlayingIdleAnimation() && !mission.friendA.isPlayingConcentrationAnimation()) || (mission.friendA.state != PlayerCharacterOnMission.PlayerState.AutoAttacking && mission.friendA.state != PlayerCharacterOnMission.PlayerState.Idle)))
			{
				yield return false;
			}
		}
		if (mission.friendB != null && mission.friendB.attribute.HP > 0f)
		{
			while (mission.friendB.attribute.HP > 0f && ((!mission.friendB.isPlayingIdleAnimation() && !mission.friendB.isPlayingConcentrationAnimation()) || (mission.friendB.state != PlayerCharacterOnMission.PlayerState.AutoAttacking && mission.friendB.state != PlayerCharacterOnMission.PlayerState.Idle)))
			{
				yield return false;
			}
		}
		MissionController.Instance.finalAbilityNow = true;
		// The player must also be out of the ability play state. ChangingTarget and PrepareAbility
		// count as settled for the player but not for the allies.
		while (MissionController.Instance.nowState == MissionController.playState.ability || (!mission.thePlayer.isPlayingIdleAnimation() && !mission.thePlayer.isPlayingConcentrationAnimation()) || (mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.AutoAttacking && mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.Idle && mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.ChangingTarget && mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.PrepareAbility))
		{
			yield return false;
		}
		// The last wait lasts until the summon attack flag is cleared.
		while (RaidMissionController.Instance.kizunaSummonAttackFlag)
		{
			yield return false;
		}
	}

	/// <summary>
	/// Timed sound sequence of 2.5, 3.5, 3 and 1.5 seconds, 10.5 seconds in all, before
	/// MakeEffect's changes are reverted.
	/// </summary>
	internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
	{
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(2.5f));
		SoundUtility.PlaySE("COMBAT_M_ARMOR_ZERO_01_ALL_FIRE_02");
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(3.5f));
		SoundUtility.PlaySE("COMBAT_M_ARMOR_ZERO_01_ALL_FIRE_03");
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(3f));
		SoundUtility.PlaySE("COMBAT_M_ARMOR_ZERO_01_ALL_FIRE_04");
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(1.5f));
		thisEnemy.transform.position = tmpPos;
		thisEnemy.timeAfterLastAttack = 0f;
		MissionController.Instance.compulsionIdling = false;
		MissionController.Instance.finalAbilityNow = false;
		// The mission state returns to normal only if it is still finalAbility.
		if (mission.nowState == MissionController.playState.finalAbility)
		{
			mission.nowState = MissionController.playState.normal;
		}
		if (cameraData != null)
		{
			UnityEngine.Object.Destroy(cameraData);
		}
		if (hitEffect != null)
		{
			UnityEngine.Object.Destroy(hitEffect);
		}
		if (chantEffect != null)
		{
			UnityEngine.Object.Destroy(chantEffect);
		}
		if (interruptWindow != null)
		{
			interruptWindow.SetActive(true);
		}
		// Marks the ability resulted, returns the enemy to Idle and resets its abilities with
		// dependency 0.
		thisEnemy.abilityController.status = AbilityController.AbilityStatus.Resulted;
		thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.Idle);
		thisEnemy.abilityController.ABILITY_DEPENDENCY = 0;
		thisEnemy.abilityController.SetAbilities(false);
		mission.thePlayer.SetAIEnabled(true);
		// The player is also put straight into AutoAttacking.
		mission.thePlayer.SetState(PlayerCharacterOnMission.PlayerState.AutoAttacking);
		if (mission.friendA != null)
		{
			mission.friendA.SetAIEnabled(true);
		}
		if (mission.friendB != null)
		{
			mission.friendB.SetAIEnabled(true);
		}
		// Bomb at the player's current position, followed by a one-second wait before finishing.
		yield return StartCoroutine(Bomb(mission.thePlayer.transform.position, true));
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(1f));
		yield return true;
	}
}
