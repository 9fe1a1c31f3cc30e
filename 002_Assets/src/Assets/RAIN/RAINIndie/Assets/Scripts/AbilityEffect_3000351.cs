/*
 * Runs an eight-missile attack for an enemy. MakeEffect is a timed coroutine that loads effect
 * prefabs and fires missiles in turn from four gun mounts. It then steps a shared mode field from
 * 0 to 5 on timers. FlyTowardsTarget reads that mode to move every live missile: first rising and
 * drifting toward the mounts' horizontal centre, then climbing to fixed waypoints, then homing on
 * the player. The first missile to drop below height 1 triggers the hit, and
 * MakeAbilityEffectOnTarget clears the missiles and may run Bomb at the player. End destroys
 * everything spawned and restores the camera, and MakeEffect calls it after its last timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class AbilityEffect_3000351 : AbilityEffectEx
{
	/// <summary>
	/// Average x and z of the four gun mounts. Its y is overwritten with each missile's own height
	/// before directions are taken, so the inward drift stays horizontal.
	/// </summary>
	private Vector3 centerPos = Vector3.zero;

	private EnemyCommonData thisEnemy;

	/// <summary>
	/// Missiles indexed by shot order. FlyTowardsTarget skips null entries, so a missile that was
	/// never spawned is simply not moved.
	/// </summary>
	private GameObject[] projectileSub;

	private GameObject[] rootEffectSub;

	private GameObject hitEffectPrefab;

	/// <summary>
	/// Gun mount transforms found by scene name. Shots use them in the order 3, 2, 0, 1, twice
	/// over.
	/// </summary>
	private Transform[] rootTransformSub;

	/// <summary>
	/// Movement phase read by FlyTowardsTarget. 0 rises, 1 and 2 rise while drifting inward, 3 and
	/// 4 ease toward fixed waypoints, and 5 homes on the player.
	/// </summary>
	private int mode;

	/// <summary>
	/// Per-missile horizontal unit direction toward centerPos, computed once after all eight shots.
	/// </summary>
	private Vector3[] tmpAngle;

	private BreakingSight[] missileBreaking;

	/// <summary>
	/// Drops the loaded prefab references before the base cleanup runs.
	/// </summary>
	internal override void OnDestroy()
	{
		rootEffectPrefab = null;
		targetEffectPrefab = null;
		projectilePrefab = null;
		hitEffectPrefab = null;
		base.OnDestroy();
	}

	internal override IEnumerator MakeEffect()
	{
		// Every array, prefab reference and the mode are reset first, so nothing from an earlier
		// run carries over.
		thisEnemy = enemyController.thisEnemy;
		hitEffectSound = "COMBAT_M_JAM_ARMOR_A_01_ACTION_02_HIT";
		projectile = null;
		launched = true;
		hit = false;
		rootTransformSub = new Transform[4];
		tmpAngle = new Vector3[8];
		rootEffectSub = new GameObject[8];
		projectileSub = new GameObject[8];
		missileBreaking = new BreakingSight[8];
		rootEffectPrefab = null;
		targetEffectPrefab = null;
		projectilePrefab = null;
		hitEffectPrefab = null;
		for (int j = 0; j < 4; j++)
		{
			rootTransformSub[j] = null;
		}
		for (int k = 0; k < 8; k++)
		{
			rootEffectSub[k] = null;
			projectileSub[k] = null;
			missileBreaking[k] = null;
		}
		mode = 0;
		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_02_MOVE_02");
		// Prefabs load one after another, and each yield finishes before the next key is tried. A
		// null key leaves its prefab null, and every spawn below checks for that.
		if (thisEnemy.GetCommonPrefabKey2() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetCommonPrefabKey2(), delegate(GameObject res)
			{
				rootEffectPrefab = res;
			}));
		}
		if (thisEnemy.GetCommonPrefabKey3() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetCommonPrefabKey3(), delegate(GameObject res)
			{
				targetEffectPrefab = res;
			}));
		}
		if (thisEnemy.GetCommonPrefabKey1() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetCommonPrefabKey1(), delegate(GameObject res)
			{
				projectilePrefab = res;
			}));
		}
		if (thisEnemy.GetAbilityPrefabKey4a() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetAbilityPrefabKey4a(), delegate(GameObject res)
			{
				hitEffectPrefab = res;
			}));
		}
		// The four mount objects must exist in the scene, because the transform of each Find
		// result is read directly.
		rootTransformSub[0] = GameObject.Find("GunLeft1_eff").transform;
		rootTransformSub[1] = GameObject.Find("GunRight1_eff").transform;
		rootTransformSub[2] = GameObject.Find("GunLeft2_eff").transform;
		rootTransformSub[3] = GameObject.Find("GunRight2_eff").transform;
		SoundUtility.PlayNpcVoice("QUNMI_ATTACK_BIG");
		// For example, mounts at x = -1, 1, -1, 1 give a centre x of 0. The y of centerPos is left
		// for the per-missile step below.
		centerPos.x = (rootTransformSub[0].position.x + rootTransformSub[1].position.x + rootTransformSub[2].position.x + rootTransformSub[3].position.x) / 4.0f;
		centerPos.z = (rootTransformSub[0].position.z + rootTransformSub[1].position.z + rootTransformSub[2].position.z + rootTransformSub[3].position.z) / 4.0f;
		// Starts the attack animation, zeroes the target angle and moves the extra camera close to
		// the gun side for the launch.
		thisEnemy.RequestPlayAnimation(EnemyCommonData.Animation.JamArmorAttack5);
		RaidMissionAbility.Instance.SetTargetAngle(thisEnemy, 0f, 0f);
		MissionCamera mCamera = MissionCamera.Instance;
		mCamera.raidExtraCameraPosOffset.x = 1.1f;
		mCamera.raidExtraCameraPosOffset.y = 0f;
		mCamera.raidExtraCameraPosOffset.z = 3f;
		mCamera.raidExtraCameraRotOffset.x = -20f;
		mCamera.raidExtraCameraRotOffset.y = -4f;
		mCamera.raidExtraCameraSpeed = 3f;
		mCamera.raidExtraCameraType = 1;
		mCamera.raidExtraCamera = true;
		// A 1.5 s wind-up runs before the first shot.
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(1.5f));
		mCamera.raidExtraCamera = true;
		// Pointing projectile at this effect's own object means End destroys it along with the
		// missiles.
		projectile = base.gameObject;
		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_02_SHOT");
		// With a root flash prefab, the missile spawns at the flash. Without one, it spawns at a
		// fixed offset from the gun.
		if (rootEffectPrefab != null)
		{
			rootEffectSub[0] = Utility.Instantiate(mission.transform.parent.gameObject, rootEffectPrefab, rootTransformSub[3].position, Quaternion.identity);
			rootEffectSub[0].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
			if (projectilePrefab != null)
			{
				projectileSub[0] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootEffectSub[0].transform.position, Quaternion.identity);
				// Euler x of -90 turns the prefab's forward axis to world up, matching the
				// straight climb in mode 0.
				projectileSub[0].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
			}
		}
		else if (projectilePrefab != null)
		{
			projectileSub[0] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootTransformSub[3].position + Vector3.left * 0.6f + Vector3.up * 0.6f + Vector3.forward * 0.3f, Quaternion.identity);
			projectileSub[0].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
		}
		// A short camera shake follows each shot.
		iTween.ShakePosition(MissionCamera.Instance.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.05f), "isloacl", true, "time", 0.1f));
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
		// The remaining seven shots repeat this pattern at 0.2 s spacing. Only the gun index, the
		// array slot and the fallback offset change.
		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_02_SHOT");
		if (rootEffectPrefab != null)
		{
			rootEffectSub[1] = Utility.Instantiate(mission.transform.parent.gameObject, rootEffectPrefab, rootTransformSub[2].position, Quaternion.identity);
			rootEffectSub[1].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
			if (projectilePrefab != null)
			{
				projectileSub[1] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootEffectSub[1].transform.position, Quaternion.identity);
				projectileSub[1].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
			}
		}
		else if (projectilePrefab != null)
		{
			projectileSub[1] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootTransformSub[2].position + Vector3.right * 0.6f + Vector3.up * 0.6f + Vector3.forward * 0.3f, Quaternion.identity);
			projectileSub[1].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
		}
		iTween.ShakePosition(MissionCamera.Instance.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.05f), "isloacl", true, "time", 0.1f));
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_02_SHOT");
		if (rootEffectPrefab != null)
		{
			rootEffectSub[2] = Utility.Instantiate(mission.transform.parent.gameObject, rootEffectPrefab, rootTransformSub[0].position, Quaternion.identity);
			rootEffectSub[2].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
			if (projectilePrefab != null)
			{
				projectileSub[2] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootEffectSub[2].transform.position, Quaternion.identity);
				projectileSub[2].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
			}
		}
		else if (projectilePrefab != null)
		{
			projectileSub[2] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootTransformSub[0].position + Vector3.left * 0.4f + Vector3.down * 0.5f + Vector3.back * 0.6f, Quaternion.identity);
			projectileSub[2].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
		}
		iTween.ShakePosition(MissionCamera.Instance.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.05f), "isloacl", true, "time", 0.1f));
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_02_SHOT");
		if (rootEffectPrefab != null)
		{
			rootEffectSub[3] = Utility.Instantiate(mission.transform.parent.gameObject, rootEffectPrefab, rootTransformSub[1].position, Quaternion.identity);
			rootEffectSub[3].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
			if (projectilePrefab != null)
			{
				projectileSub[3] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootEffectSub[3].transform.position, Quaternion.identity);
				projectileSub[3].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
			}
		}
		else if (projectilePrefab != null)
		{
			projectileSub[3] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootTransformSub[1].position + Vector3.right * 0.4f + Vector3.down * 0.5f + Vector3.back * 0.6f, Quaternion.identity);
			projectileSub[3].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
		}
		iTween.ShakePosition(MissionCamera.Instance.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.05f), "isloacl", true, "time", 0.1f));
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_02_SHOT");
		if (rootEffectPrefab != null)
		{
			rootEffectSub[4] = Utility.Instantiate(mission.transform.parent.gameObject, rootEffectPrefab, rootTransformSub[3].position, Quaternion.identity);
			rootEffectSub[4].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
			if (projectilePrefab != null)
			{
				projectileSub[4] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootEffectSub[4].transform.position, Quaternion.identity);
				projectileSub[4].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
			}
		}
		else if (projectilePrefab != null)
		{
			projectileSub[4] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootTransformSub[3].position + Vector3.left * 0.6f + Vector3.down * 0.6f + Vector3.forward * 0.3f, Quaternion.identity);
			projectileSub[4].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
		}
		iTween.ShakePosition(MissionCamera.Instance.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.05f), "isloacl", true, "time", 0.1f));
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_02_SHOT");
		if (rootEffectPrefab != null)
		{
			rootEffectSub[5] = Utility.Instantiate(mission.transform.parent.gameObject, rootEffectPrefab, rootTransformSub[2].position, Quaternion.identity);
			rootEffectSub[5].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
			if (projectilePrefab != null)
			{
				projectileSub[5] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootEffectSub[5].transform.position, Quaternion.identity);
				projectileSub[5].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
			}
		}
		else if (projectilePrefab != null)
		{
			projectileSub[5] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootTransformSub[2].position + Vector3.right * 0.6f + Vector3.down * 0.6f + Vector3.forward * 0.3f, Quaternion.identity);
			projectileSub[5].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
		}
		iTween.ShakePosition(MissionCamera.Instance.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.05f), "isloacl", true, "time", 0.1f));
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_02_SHOT");
		if (rootEffectPrefab != null)
		{
			rootEffectSub[6] = Utility.Instantiate(mission.transform.parent.gameObject, rootEffectPrefab, rootTransformSub[0].position, Quaternion.identity);
			rootEffectSub[6].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
			if (projectilePrefab != null)
			{
				projectileSub[6] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootEffectSub[6].transform.position, Quaternion.identity);
				projectileSub[6].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
			}
		}
		else if (projectilePrefab != null)
		{
			projectileSub[6] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootTransformSub[0].position + Vector3.left * 0.4f + Vector3.down * 0.5f + Vector3.back * 0.6f, Quaternion.identity);
			projectileSub[6].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
		}
		iTween.ShakePosition(MissionCamera.Instance.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.05f), "isloacl", true, "time", 0.1f));
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.2f));
		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_02_SHOT");
		if (rootEffectPrefab != null)
		{
			rootEffectSub[7] = Utility.Instantiate(mission.transform.parent.gameObject, rootEffectPrefab, rootTransformSub[1].position, Quaternion.identity);
			rootEffectSub[7].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
			if (projectilePrefab != null)
			{
				projectileSub[7] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootEffectSub[7].transform.position, Quaternion.identity);
				projectileSub[7].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
			}
		}
		else if (projectilePrefab != null)
		{
			projectileSub[7] = Utility.Instantiate(mission.transform.parent.gameObject, projectilePrefab, rootTransformSub[1].position + Vector3.right * 0.4f + Vector3.down * 0.5f + Vector3.back * 0.6f, Quaternion.identity);
			projectileSub[7].transform.eulerAngles = new Vector3(-90f, 0f, 0f);
		}
		iTween.ShakePosition(MissionCamera.Instance.gameObject, iTween.Hash("amount", new Vector3(0.3f, 0.3f, 0.05f), "isloacl", true, "time", 0.1f));
		// Overhead view while the missiles converge and climb.
		mCamera.raidExtraCameraPosOffset.x = 0f;
		mCamera.raidExtraCameraPosOffset.y = 5f;
		mCamera.raidExtraCameraPosOffset.z = 3f;
		mCamera.raidExtraCameraRotOffset.x = -66f;
		mCamera.raidExtraCameraRotOffset.y = 0f;
		mCamera.raidExtraCameraSpeed = 3f;
		mCamera.raidExtraCameraType = 1;
		mCamera.raidExtraCamera = true;
		// After a 0.5 s wait, the direction from each missile toward the centre is frozen into
		// tmpAngle.
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));
		for (int i = 0; i < 8; i++)
		{
			// For example, a missile at (2, 5, 0) with centre x and z of 0 gives (0, 5, 0) minus
			// (2, 5, 0), which normalizes to (-1, 0, 0).
			centerPos.y = projectileSub[i].transform.position.y;
			tmpAngle[i] = (centerPos - projectileSub[i].transform.position).normalized;
		}
		// Timeline: 1 s of slow drift in mode 1, 0.5 s of faster drift in mode 2, 1.2 s toward the
		// high waypoints in mode 3, then 0.5 s toward the waypoints themselves in mode 4.
		mode = 1;
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(1f));
		mode = 2;
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));
		mode = 3;
		// Break sights are attached to the missiles as they head for the waypoints.
		// MakeAbilityEffectOnTarget and End both clear them.
		for (int i = 0; i < 8; i++)
		{
			missileBreaking[i] = BreakingSightManager.Instance.ShowMissileBreakSight(projectileSub[i]);
		}
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(1.2f));
		mode = 4;
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));
		// Homing starts, and the camera moves behind and above the enemy at a slower speed.
		mode = 5;
		mCamera.raidExtraCameraPosOffset.x = 1.2f;
		mCamera.raidExtraCameraPosOffset.y = 1.5f;
		mCamera.raidExtraCameraPosOffset.z = -5f;
		mCamera.raidExtraCameraRotOffset.x = -5f;
		mCamera.raidExtraCameraRotOffset.y = -4f;
		mCamera.raidExtraCameraSpeed = 2f;
		mCamera.raidExtraCameraType = 0;
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(2f));
		// The extra camera is released 2 s into homing. End runs 1 s later whether or not a
		// missile has landed.
		mCamera.raidExtraCamera = false;
		mCamera.raidExtraCameraType = 0;
		mCamera.raidExtraCameraSpeed = 2f;
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(1f));
		End();
		yield return true;
	}

	internal override void FlyTowardsTarget()
	{
		// World-space waypoints, one per missile by shot index, all at height 30. Mode 3 aims 10
		// above them, at y 40, and mode 4 settles onto them.
		Vector3[] array = new Vector3[8]
		{
			new Vector3(3f, 30f, 9f),
			new Vector3(-3f, 30f, 9f),
			new Vector3(-8f, 30f, 15f),
			new Vector3(8f, 30f, 15f),
			new Vector3(10f, 30f, 11f),
			new Vector3(-10f, 30f, 11f),
			new Vector3(-4f, 30f, 18f),
			new Vector3(4f, 30f, 18f)
		};
		// Sideways offsets added to the player's position in mode 5, spreading the missiles along
		// x instead of onto one point. For example, missile 4 aims 5.6 units toward +x.
		Vector3[] array2 = new Vector3[8]
		{
			new Vector3(0.8f, 0f, 0f),
			new Vector3(-0.8f, 0f, 0f),
			new Vector3(-4f, 0f, 0f),
			new Vector3(4f, 0f, 0f),
			new Vector3(5.6f, 0f, 0f),
			new Vector3(-5.6f, 0f, 0f),
			new Vector3(-2.4f, 0f, 0f),
			new Vector3(2.4f, 0f, 0f)
		};
		for (int i = 0; i < 8; i++)
		{
			if (!(projectileSub[i] != null))
			{
				continue;
			}
			// Each step is scaled by Time.deltaTime, so the distance moved per second does not
			// depend on frame rate.
			switch (mode)
			{
			case 0:
				projectileSub[i].transform.position += Vector3.up * Time.deltaTime * projectileSpeed * 2f;
				break;
			case 1:
				// With projectileSpeed 10 and deltaTime 0.02, mode 1 moves a missile 0.4 up and
				// 0.1 inward per call. Mode 2 doubles only the inward part, to 0.2.
				projectileSub[i].transform.position += Vector3.up * Time.deltaTime * projectileSpeed * 2f;
				projectileSub[i].transform.position += tmpAngle[i] * Time.deltaTime * projectileSpeed / 2f;
				break;
			case 2:
				projectileSub[i].transform.position += Vector3.up * Time.deltaTime * projectileSpeed * 2f;
				projectileSub[i].transform.position += tmpAngle[i] * Time.deltaTime * projectileSpeed * 1f;
				break;
			case 3:
				// Lerp covers a fraction of the remaining distance each call. With speed 10 and
				// deltaTime 0.02 that is 5 percent here and 10 percent in mode 4, so the missiles
				// slow as they near the point.
				projectileSub[i].transform.LookAt(array[i] + Vector3.up * 10f);
				projectileSub[i].transform.position = Vector3.Lerp(projectileSub[i].transform.position, array[i] + Vector3.up * 10f, Time.deltaTime * projectileSpeed / 4f);
				break;
			case 4:
				projectileSub[i].transform.LookAt(array[i]);
				projectileSub[i].transform.position = Vector3.Lerp(projectileSub[i].transform.position, array[i], Time.deltaTime * projectileSpeed / 2f);
				break;
			case 5:
			{
				// The direction is recomputed on every call, so the missiles follow a moving
				// player. Each step is six times projectileSpeed scaled by deltaTime.
				Vector3 vector = (mission.thePlayer.transform.position + array2[i] - projectileSub[i].transform.position).normalized;
				projectileSub[i].transform.position += vector * Time.deltaTime * projectileSpeed * 6f;
				break;
			}
			}
			// Only the first missile to fall below height 1 triggers the hit. Setting hit stops
			// later missiles, in this loop and later calls, from triggering it again.
			if (!(projectileSub[i].transform.position.y < 1.0) || hit)
			{
				continue;
			}
			// Impact effects appear on each friend that exists and still has HP above zero.
			if (mission.friendA != null && mission.friendA.attribute.HP > 0f && targetEffectPrefab != null)
			{
				Utility.Instantiate(mission.transform.parent.gameObject, targetEffectPrefab, mission.friendA.transform.position, Quaternion.identity);
			}
			if (mission.friendB != null && mission.friendB.attribute.HP > 0f && targetEffectPrefab != null)
			{
				Utility.Instantiate(mission.transform.parent.gameObject, targetEffectPrefab, mission.friendB.transform.position, Quaternion.identity);
			}
			// A hit effect is placed at ground level under each missile still present. Adding down
			// times its own y gives a y of 0, and num counts these effects.
			int num = 0;
			for (int j = 0; j < 8; j++)
			{
				if (projectileSub[j] != null && hitEffectPrefab != null)
				{
					Utility.Instantiate(mission.transform.parent.gameObject, hitEffectPrefab, projectileSub[j].transform.position + Vector3.down * projectileSub[j].transform.position.y, Quaternion.identity);
					num++;
				}
			}
			hit = true;
			iTween.ShakePosition(MissionCamera.Instance.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.05f), "isloacl", true, "time", 1f));
			// Dividing by 1 leaves num unchanged. Eight live missiles with a loaded hit prefab add
			// 8 to both powers, and a missing hit prefab adds nothing.
			ability.ATTACK_POWER += num / 1;
			ability.MAGIC_POWER += num / 1;
			// StartCoroutine runs the coroutine up to its first yield right away, so the missile
			// destroys are issued during this call.
			StartCoroutine(MakeAbilityEffectOnTarget(mission.thePlayer.transform.position));
		}
	}

	internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
	{
		// Removes every remaining missile and all break sights before the optional bomb.
		for (int i = 0; i < projectileSub.Length; i++)
		{
			if (projectileSub[i] != null)
			{
				UnityEngine.Object.Destroy(projectileSub[i]);
			}
		}
		BreakingSightManager.Instance.DestroyAllBreakingSight();
		// The remaining time is truncated, so a timeLeft of 0.7 becomes 0 and skips Bomb. Only a
		// whole second or more left lets it run.
		int time = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;
		if (time > 0)
		{
			yield return StartCoroutine(Bomb(pos, true));
		}
		yield return true;
	}

	/// <summary>
	/// Destroys the base effect objects, including this effect's own object once MakeEffect has
	/// assigned it to projectile. It then destroys both spawn arrays and the break sights and
	/// resets the raid camera.
	/// </summary>
	internal override void End()
	{
		if (rootEffect != null)
		{
			UnityEngine.Object.Destroy(rootEffect);
		}
		if (projectile != null)
		{
			UnityEngine.Object.Destroy(projectile);
		}
		if (hitEffect != null)
		{
			UnityEngine.Object.Destroy(hitEffect);
		}
		for (int i = 0; i < rootEffectSub.Length; i++)
		{
			if (rootEffectSub[i] != null)
			{
				UnityEngine.Object.Destroy(rootEffectSub[i]);
			}
		}
		for (int j = 0; j < projectileSub.Length; j++)
		{
			if (projectileSub[j] != null)
			{
				UnityEngine.Object.Destroy(projectileSub[j]);
			}
		}
		BreakingSightManager.Instance.DestroyAllBreakingSight();
		MissionCamera mCamera = MissionCamera.Instance;
		mCamera.raidExtraCameraSpeed = 2f;
		mCamera.raidExtraCameraType = 0;
		mCamera.raidExtraCamera = false;
		// Marks the controller's ability as resulted and clears projectile before the base cleanup
		// runs.
		enemyController.status = AbilityController.AbilityStatus.Resulted;
		projectile = null;
		base.End();
	}
}
