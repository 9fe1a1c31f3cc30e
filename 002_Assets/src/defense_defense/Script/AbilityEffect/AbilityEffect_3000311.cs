/*
 * Runs a timed six-projectile volley from an enemy and the impact that follows it. MakeEffect
 * loads up to three effect prefabs and finds four anchor objects in the scene. It then spawns root
 * effects and projectiles in slot order 3, 2, 0, 1, 5, 4, 0.04 s apart, waits 5 s and tears
 * everything down. FlyTowardsTarget steers each live projectile toward a fixed point, and slot 5
 * reaching its point counts as the impact: hit effects appear on living friends, the camera
 * shakes, and MakeAbilityEffectOnTarget starts the bomb. The hit flag, read by FlyTowardsTarget
 * and checkHit, keeps that impact to one per use, and End destroys every spawned object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class AbilityEffect_3000311 : AbilityEffectEx
{
	/// <summary>
	/// Enemy that owns the ability, cached from enemyController at the start of MakeEffect.
	/// </summary>
	private EnemyCommonData thisEnemy;
    /// <summary>
    /// Projectiles indexed by launch slot 0-5; FlyTowardsTarget sends slot i to target[i]. A slot
    /// stays null when no projectile prefab was loaded.
    /// </summary>
    private GameObject[] projectileSub;
	/// <summary>
	/// Root effects, one per launch slot, spawned only when a root effect prefab was loaded.
	/// </summary>
	private GameObject[] rootEffectSub;
	/// <summary>
	/// Impact effects for friendA (index 0) and friendB (index 1).
	/// </summary>
	private GameObject[] hitEffectSub;
	/// <summary>
	/// Scene anchors in the order BoxLeft, BoxRight, GunLeft1_eff, GunRight1_eff; slots 2 and 4
	/// share GunLeft1_eff and slots 3 and 5 share GunRight1_eff, with different vertical offsets.
	/// </summary>
	private Transform[] rootTransformSub;
	/// <summary>
	/// Distance from projectile slot 5 to its target, recomputed on each FlyTowardsTarget call; a
	/// value below 1 triggers the impact.
	/// </summary>
	private float dis;

	/// <summary>
	/// Drops the references to the three loaded prefabs before the base cleanup; the prefab assets
	/// themselves are not destroyed here.
	/// </summary>
	internal override void OnDestroy()
	{
		this.rootEffectPrefab = null;
		this.targetEffectPrefab = null;
		this.projectilePrefab = null;
		base.OnDestroy();
	}

	internal override IEnumerator MakeEffect()
	{
		this.thisEnemy = this.enemyController.thisEnemy;
        this.hitEffectSound = "COMBAT_M_JAM_ARMOR_A_01_ACTION_02_HIT";
		// Resetting hit lets the impact branch in FlyTowardsTarget fire again for this use.
		this.launched = true;
		this.hit = false;
		this.rootTransformSub = new Transform[4];
		this.rootEffectSub = new GameObject[6];
		this.projectileSub = new GameObject[6];
        this.hitEffectSub = new GameObject[2];
		// The prefabs are cleared before loading, so a null key leaves its prefab null and every
		// branch that needs that prefab is skipped.
		this.rootEffectPrefab = null;
		this.targetEffectPrefab = null;
		this.projectilePrefab = null;
		this.hitEffectSub[0] = null;
		this.hitEffectSub[1] = null;
		for (int i = 0; i < 4; i++)
		{
			this.rootTransformSub[i] = null;
		}
		for (int i = 0; i < 6; i++)
		{
			this.rootEffectSub[i] = null;
			this.projectileSub[i] = null;
		}
		SoundUtility.PlaySE(this.thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_02_MOVE_02");
		// Each load finishes before the next starts; key 2 fills the root effect, key 3 the target
		// effect and key 1 the projectile.
		if (this.thisEnemy.GetCommonPrefabKey2() != null)
		{
			yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(this.thisEnemy.GetCommonPrefabKey2(), delegate(GameObject res)
			{
				base.rootEffectPrefab = res;
			}));
		}
		if (this.thisEnemy.GetCommonPrefabKey3() != null)
		{
			yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(this.thisEnemy.GetCommonPrefabKey3(), delegate(GameObject res)
			{
				base.targetEffectPrefab = res;
			}));
		}
		if (this.thisEnemy.GetCommonPrefabKey1() != null)
		{
			yield return base.StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(this.thisEnemy.GetCommonPrefabKey1(), delegate(GameObject res)
			{
				base.projectilePrefab = res;
			}));
		}
        // GameObject.Find must return each of these four objects, because their transforms are
        // read at once with no null check.
        this.rootTransformSub[0] = GameObject.Find("BoxLeft").transform;
        this.rootTransformSub[1] = GameObject.Find("BoxRight").transform;
        this.rootTransformSub[2] = GameObject.Find("GunLeft1_eff").transform;
		this.rootTransformSub[3] = GameObject.Find("GunRight1_eff").transform;
		SoundUtility.PlayNpcVoice("QUNMI_ATTACK_BIG");
		// Half a second passes between the voice line and the first shot.
		yield return base.StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));

		SoundUtility.PlaySE(this.thisEnemy.gameObject, "COMBAT_M_JAM_ARMOR_A_01_ACTION_02_SHOT");
		if (this.rootEffectPrefab != null)
		{
			// Every slot follows this pattern: the root effect goes to its anchor plus a
			// world-space offset and takes the enemy's rotation, then the projectile spawns at the
			// root effect's position and moves 0.2 back along world z. Without a root effect
			// prefab the projectile spawns at anchor plus the same offset, so both paths leave it
			// at the same point, e.g. anchor (0, 1, 0) gives (-0.6, 1.6, 0.3) and then (-0.6, 1.6,
			// 0.1).
			this.rootEffectSub[3] = Utility.Instantiate(mission.transform.parent.gameObject, this.rootEffectPrefab, this.rootTransformSub[3].position, Quaternion.identity);
			this.rootEffectSub[3].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
            this.rootEffectSub[3].transform.position += Vector3.left * 0.6f + Vector3.up * 0.6f + Vector3.forward * 0.3f;
			if (this.projectilePrefab != null)
			{
				this.projectileSub[3] = Utility.Instantiate(mission.transform.parent.gameObject, this.projectilePrefab, this.rootEffectSub[3].transform.position, Quaternion.identity);
                this.projectileSub[3].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
                this.projectileSub[3].transform.position += Vector3.back * 0.2f;
				// Only slot 3 is also stored in the base projectile field, so the base part of End
				// covers it as well.
				projectile = this.projectileSub[3];
			}
		}
		else if (this.projectilePrefab != null)
		{
			this.projectileSub[3] = Utility.Instantiate(
					mission.transform.parent.gameObject, 
					this.projectilePrefab, 
					this.rootTransformSub[3].position + Vector3.left * 0.6f + Vector3.up * 0.6f + Vector3.forward * 0.3f, 
					Quaternion.identity);
			this.projectileSub[3].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
			this.projectileSub[3].transform.position += Vector3.back * 0.2f;
			projectile = this.projectileSub[3];
		}

		// With 0.04 s between slots, all six are out about 0.2 s after the first.
		yield return base.StartCoroutine(WaitForSecondsAndBoundByPause(0.04f));
		if (this.rootEffectPrefab != null)
		{
            this.rootEffectSub[2] = Utility.Instantiate(mission.transform.parent.gameObject, this.rootEffectPrefab, this.rootTransformSub[2].position, Quaternion.identity);
			this.rootEffectSub[2].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
            this.rootEffectSub[2].transform.position += Vector3.right * 0.6f + Vector3.up * 0.6f + Vector3.forward * 0.3f;
			if (this.projectilePrefab != null)
			{
				this.projectileSub[2] = Utility.Instantiate(mission.transform.parent.gameObject, this.projectilePrefab, this.rootEffectSub[2].transform.position, Quaternion.identity);
				this.projectileSub[2].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
                this.projectileSub[2].transform.position += Vector3.back * 0.2f;
			}
		}
		else if (this.projectilePrefab != null)
		{
			this.projectileSub[2] = Utility.Instantiate(
				mission.transform.parent.gameObject, 
				this.projectilePrefab, 
				this.rootTransformSub[2].position + Vector3.right * 0.6f + Vector3.up * 0.6f + Vector3.forward * 0.3f, 
				Quaternion.identity);
			this.projectileSub[2].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
            this.projectileSub[2].transform.position += Vector3.back * 0.2f;
		}
		yield return base.StartCoroutine(WaitForSecondsAndBoundByPause(0.04f));
		if (this.rootEffectPrefab != null)
		{
			// Slots 0 and 1 sit on the box anchors, offset 0.4 sideways, 0.5 down and 0.6 back,
			// unlike the gun slots.
			this.rootEffectSub[0] = Utility.Instantiate(mission.transform.parent.gameObject, this.rootEffectPrefab, this.rootTransformSub[0].position, Quaternion.identity);
			this.rootEffectSub[0].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
            this.rootEffectSub[0].transform.position += Vector3.left * 0.4f + Vector3.down * 0.5f + Vector3.back * 0.6f;
			if (this.projectilePrefab != null)
			{
				this.projectileSub[0] = Utility.Instantiate(mission.transform.parent.gameObject, this.projectilePrefab, this.rootEffectSub[0].transform.position, Quaternion.identity);
				this.projectileSub[0].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
                this.projectileSub[0].transform.position += Vector3.back * 0.2f;
			}
		}
		else if (this.projectilePrefab != null)
		{
			this.projectileSub[0] = Utility.Instantiate(
				mission.transform.parent.gameObject, 
				this.projectilePrefab, 
				this.rootTransformSub[0].position + Vector3.left * 0.4f + Vector3.down * 0.5f + Vector3.back * 0.6f, 
				Quaternion.identity);
			this.projectileSub[0].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
            this.projectileSub[0].transform.position += Vector3.back * 0.2f;
		}
		yield return base.StartCoroutine(WaitForSecondsAndBoundByPause(0.04f));
		if (this.rootEffectPrefab != null)
		{
            this.rootEffectSub[1] = Utility.Instantiate(mission.transform.parent.gameObject, this.rootEffectPrefab, this.rootTransformSub[1].position, Quaternion.identity);
			this.rootEffectSub[1].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
            this.rootEffectSub[1].transform.position += Vector3.right * 0.4f + Vector3.down * 0.5f + Vector3.back * 0.6f;
			if (this.projectilePrefab != null)
			{
				this.projectileSub[1] = Utility.Instantiate(mission.transform.parent.gameObject, this.projectilePrefab, this.rootEffectSub[1].transform.position, Quaternion.identity);
				this.projectileSub[1].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
                this.projectileSub[1].transform.position += Vector3.back * 0.2f;
			}
		}
		else if (this.projectilePrefab != null)
		{
			this.projectileSub[1] = Utility.Instantiate(
				mission.transform.parent.gameObject, 
				this.projectilePrefab, 
				this.rootTransformSub[1].position + Vector3.right * 0.4f + Vector3.down * 0.5f + Vector3.back * 0.6f, 
				Quaternion.identity);
			this.projectileSub[1].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
            this.projectileSub[1].transform.position += Vector3.back * 0.2f;
		}
		yield return base.StartCoroutine(WaitForSecondsAndBoundByPause(0.04f));
		if (this.rootEffectPrefab != null)
		{
			// Slot 5 reuses GunRight1_eff with the vertical offset pointing down instead of up. It
			// is the slot FlyTowardsTarget measures for the impact.
			this.rootEffectSub[5] = Utility.Instantiate(mission.transform.parent.gameObject, this.rootEffectPrefab, this.rootTransformSub[3].position, Quaternion.identity);
			this.rootEffectSub[5].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
            this.rootEffectSub[5].transform.position += Vector3.left * 0.6f + Vector3.down * 0.6f + Vector3.forward * 0.3f;
			if (this.projectilePrefab != null)
			{
				this.projectileSub[5] = Utility.Instantiate(mission.transform.parent.gameObject, this.projectilePrefab, this.rootEffectSub[5].transform.position, Quaternion.identity);
				this.projectileSub[5].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
                this.projectileSub[5].transform.position += Vector3.back * 0.2f;
			}
		}
		else if (this.projectilePrefab != null)
		{
			this.projectileSub[5] = Utility.Instantiate(
				mission.transform.parent.gameObject, 
				this.projectilePrefab, 
				this.rootTransformSub[3].position + Vector3.left * 0.6f + Vector3.down * 0.6f + Vector3.forward * 0.3f, 
				Quaternion.identity);
			this.projectileSub[5].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
            this.projectileSub[5].transform.position += Vector3.back * 0.2f;
		}
		yield return base.StartCoroutine(WaitForSecondsAndBoundByPause(0.04f));
		if (this.rootEffectPrefab != null)
		{
			// Slot 4 mirrors slot 5 on GunLeft1_eff.
			this.rootEffectSub[4] = Utility.Instantiate(mission.transform.parent.gameObject, this.rootEffectPrefab, this.rootTransformSub[2].position, Quaternion.identity);
			this.rootEffectSub[4].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
            this.rootEffectSub[4].transform.position += Vector3.right * 0.6f + Vector3.down * 0.6f + Vector3.forward * 0.3f;
			if (this.projectilePrefab != null)
			{
				this.projectileSub[4] = Utility.Instantiate(mission.transform.parent.gameObject, this.projectilePrefab, this.rootEffectSub[4].transform.position, Quaternion.identity);
				this.projectileSub[4].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
                this.projectileSub[4].transform.position += Vector3.back * 0.2f;
			}
		}
		else if (this.projectilePrefab != null)
		{
			this.projectileSub[4] = Utility.Instantiate(
					mission.transform.parent.gameObject, 
					this.projectilePrefab, 
					this.rootTransformSub[2].position + Vector3.right * 0.6f + Vector3.down * 0.6f + Vector3.forward * 0.3f, 
					Quaternion.identity);
			this.projectileSub[4].transform.eulerAngles = enemyController.thisEnemy.transform.eulerAngles;
			this.projectileSub[4].transform.position += Vector3.back * 0.2f;
		}

		// The volley gets a fixed 5 s whatever happens in flight, and checkHit then adds at most
		// one frame.
		yield return base.StartCoroutine(WaitForSecondsAndBoundByPause(5f));
		yield return base.StartCoroutine(this.checkHit());
		// After an impact these slots were already destroyed in FlyTowardsTarget, so they compare
		// equal to null and the checks below skip them.
		this.enemyController.status = AbilityController.AbilityStatus.Resulted;
		if (this.projectileSub[0] != null)
		{
			UnityEngine.Object.Destroy(this.projectileSub[0]);
		}
		if (this.projectileSub[1] != null)
		{
			UnityEngine.Object.Destroy(this.projectileSub[1]);
		}
		if (this.projectileSub[2] != null)
		{
			UnityEngine.Object.Destroy(this.projectileSub[2]);
		}
		if (this.projectileSub[3] != null)
		{
			UnityEngine.Object.Destroy(this.projectileSub[3]);
		}
		if (this.projectileSub[4] != null)
		{
			UnityEngine.Object.Destroy(this.projectileSub[4]);
		}
		if (this.projectileSub[5] != null)
		{
			UnityEngine.Object.Destroy(this.projectileSub[5]);
		}
		
		this.End();
		
		yield return true;
	}

	/// <summary>
	/// Ends at once if the impact has already happened; otherwise it yields a single frame and
	/// ends. The loop body runs at most once.
	/// </summary>
	private IEnumerator checkHit()
	{
		while (this.hit)
		{
			yield break;
		}
		yield return false;
		yield break;
	}

	/// <summary>
	/// Each call turns every live projectile to face its own fixed point at y 0, z 9.1 and moves it
	/// part of the way there. It then tests slot 5 alone for the impact.
	/// </summary>
	internal override void FlyTowardsTarget()
	{
		Vector3[] target = new Vector3[6];
		target[0] = new Vector3(1.1f, 0f, 9.1f);
		target[1] = new Vector3(0.3f, 0f, 9.1f);
		target[2] = new Vector3(1.7f, 0f, 9.1f);
		target[3] = new Vector3(-0.45f, 0f, 9.1f);
		target[4] = new Vector3(2.3f, 0f, 9.1f);
		target[5] = new Vector3(-1.2f, 0f, 9.1f);
		for (int i = 0; i < 6; i++)
		{
			if (this.projectileSub[i] != null)
			{
				this.projectileSub[i].transform.LookAt(target[i]);
				// The step is Vector3.Lerp with t = deltaTime * projectileSpeed / 2. With
				// deltaTime 0.02 and projectileSpeed 10 each call covers 10% of the remaining gap,
				// so the approach slows near the point and lands on it exactly only when t reaches
				// 1.
				this.projectileSub[i].transform.position = Vector3.Lerp(this.projectileSub[i].transform.position, target[i], Time.deltaTime * this.projectileSpeed / 2f);
			}
		}
		// If slot 5 is null, for example because no projectile prefab loaded, no impact ever
		// happens.
		if (this.projectileSub[5] != null)
		{
			this.dis = Vector3.Distance(this.projectileSub[5].transform.position, target[5]);
			// The hit flag limits the impact to one per use, since slot 5 can still be in range on
			// later calls until its destruction takes effect.
			if (this.dis < 1f && !this.hit)
			{
                // A hit effect is placed on each friend that exists and has HP above 0, and only
                // when a target effect prefab was loaded.
                if (mission.friendA != null && mission.friendA.attribute.HP > 0 && this.targetEffectPrefab != null)
                {
                    this.hitEffectSub[0] = Utility.Instantiate(mission.transform.parent.gameObject, this.targetEffectPrefab, mission.friendA.transform.position, Quaternion.identity);
                }
                
                if (mission.friendB != null && mission.friendB.attribute.HP > 0 && this.targetEffectPrefab != null)
                {
                    this.hitEffectSub[1] = Utility.Instantiate(mission.transform.parent.gameObject, this.targetEffectPrefab, mission.friendB.transform.position, Quaternion.identity);
                }
                
                
                // All six slots are destroyed together, so the rest of the volley disappears at
                // the moment of impact wherever it is.
                UnityEngine.Object.Destroy(this.projectileSub[0]);
				UnityEngine.Object.Destroy(this.projectileSub[1]);
				UnityEngine.Object.Destroy(this.projectileSub[2]);
				UnityEngine.Object.Destroy(this.projectileSub[3]);
				UnityEngine.Object.Destroy(this.projectileSub[4]);
				UnityEngine.Object.Destroy(this.projectileSub[5]);
				
				this.hit = true;
				// Shakes the mission camera by up to 0.3 on x and y and 0.05 on z for 1 s.
				iTween.ShakePosition(MissionCamera.Instance.gameObject, iTween.Hash(new object[]
				{
					"amount",
					new Vector3(0.3f, 0.3f, 0.05f),
					"isloacl",
					true,
					"time",
					1f
				}));
				// The bomb is aimed at the player's position at the moment of impact, not at a
				// projectile's target point.
				base.StartCoroutine(this.MakeAbilityEffectOnTarget(mission.thePlayer.transform.position));
			}
		}
	}

	internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
	{
		// The remaining time is truncated to whole seconds. With 0.7 s left, time is 0 and no bomb
		// is made, so the bomb runs only while at least a full second remains.
		int time = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;
		if (time > 0)
		{
			yield return base.StartCoroutine(this.Bomb(pos, true));
		}
		yield return true;
		yield break;
	}

	/// <summary>
	/// Destroys the base objects first, then every entry of the three sub arrays, then hands over
	/// to the base. The arrays are allocated in MakeEffect, so this expects MakeEffect to have
	/// started.
	/// </summary>
	internal override void End()
	{
		if (this.rootEffect != null)
		{
			UnityEngine.Object.Destroy(this.rootEffect);
		}
		if (this.projectile != null)
		{
			UnityEngine.Object.Destroy(this.projectile);
		}
		if (this.hitEffect != null)
		{
			UnityEngine.Object.Destroy(this.hitEffect);
		}
		for (int i = 0; i < this.rootEffectSub.Length; i++)
		{
			if (this.rootEffectSub[i] != null)
			{
				UnityEngine.Object.Destroy(this.rootEffectSub[i]);
			}
		}
		for (int i = 0; i < this.projectileSub.Length; i++)
		{
			if (this.projectileSub[i] != null)
			{
				UnityEngine.Object.Destroy(this.projectileSub[i]);
			}
		}
		for (int i = 0; i < this.hitEffectSub.Length; i++)
		{
			if (this.hitEffectSub[i] != null)
			{
				UnityEngine.Object.Destroy(this.hitEffectSub[i]);
			}
		}
		base.End();
	}
}
