/*
 * Runs one enemy's long charged ability as a coroutine. It hides a scene object named "Surrender
 * Button" and swaps the enemy's ATTACK_DELAY for 999 until the end, saving the old value in
 * ATTACK_DELAY_BAK. It then loads up to three prefabs, waits out a charge time, and waits in
 * playerAbilityEndWait until the party has settled. With party AI off, it plays a timed sound
 * sequence, damages each living party member, and restores the saved delay, flags, AI and UI
 * before calling End.
 */
using UnityEngine;
using System.Collections;

class AbilityEffect_3000171 : AbilityEffectEx
{
	/// <summary>
	/// Lower bound on the charge wait; it is also subtracted from the restored delay when the
	/// enemy's attack timer is reset at the end.
	/// </summary>
	private const float MINIMUM_WAIT_TIME = 2.5f;

	private GameObject interruptWindow;
	private GameObject cameraPrefab;
	private GameObject cameraData;

	private GameObject chantEffect;

	private EnemyCommonData thisEnemy;
	private Vector3 effect_position;

	/// <summary>
	/// Must be captured before ATTACK_DELAY is overwritten, because the 999 value would otherwise
	/// be all that is left to restore at the end.
	/// </summary>
	private float ATTACK_DELAY_BAK;

	internal override void OnDestroy()
	{
		cameraPrefab = null;
		rootEffectPrefab = null;
		targetEffectPrefab = null;
		base.OnDestroy();
	}

	internal override IEnumerator MakeEffect()
	{
		// The object is looked up by name in the scene; it is re-shown at the end only if it was
		// found here.
		interruptWindow = GameObject.Find("Surrender Button");
		if (interruptWindow != null) { interruptWindow.SetActive(false); }

		this.targetEffectPrefab = null;

		thisEnemy = enemyController.thisEnemy;
		// The saved value is written back near the end of MakeEffect, after the damage and
		// cleanup.
		ATTACK_DELAY_BAK = thisEnemy.attribute.ATTACK_DELAY;
		thisEnemy.attribute.ATTACK_DELAY = 999.0f;

		MissionController.Instance.compulsionIdling = true;

		effect_position = new Vector3(0f, 25f, 25f);

		this.rootEffectPrefab = null;
		this.targetEffectPrefab = null;
		cameraPrefab = null;
		cameraData = null;
		chantEffect = null;

		// Load Effect
		if (thisEnemy.GetChantPrefabKey() != null)
		{
			// The callback stores the loaded prefab in rootEffectPrefab, which the next statement
			// instantiates under rootTransform.
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetChantPrefabKey(),
				(res) => { rootEffectPrefab = res; }));

			//Instantiate Chant Effect
			chantEffect = Utility.Instantiate(rootTransform.gameObject, rootEffectPrefab, effect_position, Quaternion.identity);
			chantEffect.transform.localScale = new Vector3(2f, 2f, 2f);
		}

		if (thisEnemy.GetFinalPrefabKey1() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetFinalPrefabKey1(),
					(res) => { targetEffectPrefab = res; }));
		}

		if (thisEnemy.GetFinalPrefabKey2() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetFinalPrefabKey2(),
					(res) => { cameraPrefab = res; }));
		}


		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_BOSS_CHARGE");

		// ATTACK_DELAY Reset
		thisEnemy.timeAfterLastAttack = 0.0f;

		// 溜めタイム
		if (ability.DURATION > MINIMUM_WAIT_TIME)
		{
			// The charge wait is the larger of ability.DURATION and MINIMUM_WAIT_TIME: DURATION
			// 1.0 waits 2.5 seconds, DURATION 4.0 waits 4.0 seconds.
			yield return StartCoroutine(WaitForSecondsAndBoundByPause(ability.DURATION));
		}
		else
		{
			yield return StartCoroutine(WaitForSecondsAndBoundByPause(MINIMUM_WAIT_TIME));
		}

		// Blocks until the summoned friends and the player reach idle-like states, so the sequence
		// below does not start in the middle of their actions.
		yield return StartCoroutine(playerAbilityEndWait());


		//---------------------------------
		// Ability Source.

		mission.nowState = MissionController.playState.finalAbility;

		// The player and any present friends have their AI turned off for the whole sequence and
		// back on after the damage step.
		mission.thePlayer.SetAIEnabled(false);
		if (mission.friendA != null)
		{
			mission.friendA.SetAIEnabled(false);
		}
		if (mission.friendB != null)
		{
			mission.friendB.SetAIEnabled(false);
		}

		// Chant Effect - Delete
		if (chantEffect != null)
		{
			chantEffect.SetActive(false);
		}

		//ATTACK_DELAY Reset
		thisEnemy.timeAfterLastAttack = 0.0f;

		thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.PanzerBeam);

		// Body Rotation.
		enemyController.thisEnemy.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);

		// Final Camera Effect.
		if (cameraPrefab != null)
		{
			// The camera object is parented under the mission's parent and destroyed right after
			// the damage step.
			cameraData = Utility.Instantiate(mission.transform.parent.gameObject, cameraPrefab, Vector3.zero, Quaternion.identity);
		}

		SoundUtility.PlaySE("COMBAT_M_PANZER_01_EYEBEAM_01");

		effect_position = new Vector3(2f, 2.5f, 14f);
		if (targetEffectPrefab != null)
		{
			// hitEffect is an inherited field, so End can also destroy it.
			hitEffect = Utility.Instantiate(mission.transform.parent.gameObject, targetEffectPrefab, effect_position, Quaternion.identity);
		}
		else
		{
			hitEffect = null;
		}

		// The three move flags are cleared here and not set again in this coroutine.
		RaidMissionController.Instance.player_move_flag = false;
		RaidMissionController.Instance.friend_a_move_flag = false;
		RaidMissionController.Instance.friend_b_move_flag = false;

		// The waits from here add up to 8.5 seconds (2.5 + 0.5 + 0.5 + 2.5 + 2.5) between the
		// first beam sound and the damage.
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(2.5f));

		SoundUtility.PlaySE("COMBAT_M_PANZER_01_EYEBEAM_02");
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));

		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));
		SoundUtility.PlaySE("COMBAT_M_PANZER_01_EYEBEAM_03");
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(2.5f));

		SoundUtility.PlaySE("COMBAT_M_PANZER_01_EYEBEAM_04");
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(2.5f));

		// Damage goes only to members that exist and still have HP above zero, in the order
		// friendA, friendB, player.
		if (mission.friendA != null && mission.friendA.attribute.HP > 0.0f)
		{
			Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability, thisEnemy.attribute, mission.friendA.attribute);
		}
		if (mission.friendB != null && mission.friendB.attribute.HP > 0.0f)
		{
			Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability, thisEnemy.attribute, mission.friendB.attribute);
		}
		if (mission.thePlayer != null && mission.thePlayer.attribute.HP > 0.0f)
		{
			Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability, thisEnemy.attribute, mission.thePlayer.attribute);
		}

		thisEnemy.SetAnimationBool("electricReset", true);
		thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.Idle);
		thisEnemy.abilityController.status = AbilityController.AbilityStatus.Resulted;

		thisEnemy.timeAfterLastAttack = 0.0f;

		//---------------------------------
		// Delete Camera GameObject.
		if (cameraData != null) { GameObject.Destroy(cameraData); }

		// Delete Hit Effect GameObject.
		if (hitEffect != null) { GameObject.Destroy(hitEffect); }

		// Delete Chant Effect GameObject
		if (chantEffect != null) { GameObject.Destroy(chantEffect); }

		// Resets only if the state is still finalAbility, so a state that other code set during
		// the sequence is kept.
		if (mission.nowState == MissionController.playState.finalAbility)
		{
			mission.nowState = MissionController.playState.normal;
		}

		// Clears the first entry of both ability arrays.
		this.thisEnemy.abilityController.ABILITY_ID_SETS[0] = 0;
		this.thisEnemy.abilityController.ABILITY_PREFERENCES[0] = 0;

		MissionController.Instance.compulsionIdling = false;
		MissionController.Instance.finalAbilityNow = false;

		if (interruptWindow != null) { interruptWindow.SetActive(true); }

		mission.thePlayer.SetAIEnabled(true);
		mission.thePlayer.SetState(PlayerCharacterOnMission.PlayerState.AutoAttacking);

		if (mission.friendA != null)
		{
			mission.friendA.SetAIEnabled(true);
		}
		if (mission.friendB != null)
		{
			mission.friendB.SetAIEnabled(true);
		}

		thisEnemy.attribute.ATTACK_DELAY = ATTACK_DELAY_BAK;
		// The timer is restored to MINIMUM_WAIT_TIME short of the delay: with ATTACK_DELAY_BAK 5.0
		// it becomes 2.5, and a delay of 2.0 gives 0.
		if (ATTACK_DELAY_BAK > MINIMUM_WAIT_TIME)
		{
			thisEnemy.timeAfterLastAttack = ATTACK_DELAY_BAK - MINIMUM_WAIT_TIME;
		}
		else
		{
			thisEnemy.timeAfterLastAttack = 0.0f;
		}

		yield return StartCoroutine(WaitForSecondsAndBoundByPause(1.0f));
		End();

		yield return true;
	}

	/// <summary>
	/// Each loop polls once per frame. A living friend is waited on until it dies, or until it
	/// plays the idle or concentration animation while in AutoAttacking or Idling. finalAbilityNow
	/// is raised before the player check. The last loop waits for kizunaSummonAttackFlag to clear.
	/// </summary>
	private IEnumerator playerAbilityEndWait()
	{
		// キズナ召喚戦闘員確認
		// idle状態に移行するまで待機

		if (mission.friendA != null && mission.friendA.attribute.HP > 0.0f)
		{
			while (mission.friendA.attribute.HP > 0.0f && ((!mission.friendA.isPlayingIdleAnimation()
					&& !mission.friendA.isPlayingConcentrationAnimation())
					|| (mission.friendA.state != PlayerCharacterOnMission.PlayerState.AutoAttacking
						&& mission.friendA.state != PlayerCharacterOnMission.PlayerState.Idling)))
			{
				yield return false;
			}
		}
		if (mission.friendB != null && mission.friendB.attribute.HP > 0.0f)
		{
			while (mission.friendB.attribute.HP > 0.0f && ((!mission.friendB.isPlayingIdleAnimation()
					&& !mission.friendB.isPlayingConcentrationAnimation())
					|| (mission.friendB.state != PlayerCharacterOnMission.PlayerState.AutoAttacking
						&& mission.friendB.state != PlayerCharacterOnMission.PlayerState.Idling)))
			{
				yield return false;
			}
		}


		// プレイヤー確認
		// プレイヤーのfinalAbility状態確認
		MissionController.Instance.finalAbilityNow = true;
		// Unlike the friend loops, this player loop has no HP check. It also accepts two more
		// states, ChangingTarget and PrepareAbility, and keeps waiting while the mission state is
		// ability.
		while (MissionController.Instance.nowState == MissionController.playState.ability
			|| ((!mission.thePlayer.isPlayingIdleAnimation()
				&& !mission.thePlayer.isPlayingConcentrationAnimation())
				|| (mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.AutoAttacking
					&& mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.Idling
					&& mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.ChangingTarget
					&& mission.thePlayer.state != PlayerCharacterOnMission.PlayerState.PrepareAbility))
		)
		{
			yield return false;
		}

		//殴り戦闘員を出さない
		while (RaidMissionController.Instance.kizunaSummonAttackFlag)
		{
			yield return false;
		}
	}

	/// <summary>
	/// Destroys the inherited effect objects that are set, then defers to the base End.
	/// </summary>
	internal override void End()
	{
		if (rootEffect != null) { GameObject.Destroy(rootEffect); }
		if (projectile != null)	{ GameObject.Destroy(projectile); }
		if (hitEffect != null) { GameObject.Destroy(hitEffect); }

		base.End();
	}

}
