/*
 * Performs one cannon shot for an enemy. It loads up to three effect prefabs from the enemy's
 * keys, waits, then spawns a muzzle effect and a projectile at the object named RightGun.
 * FlyTowardsTarget moves the projectile and, once it is within 1 unit of the target, starts
 * MakeAbilityEffectOnTarget to deal damage and spawn the hit effect. The shared hit flag stops the
 * hit from firing twice, and End destroys the effect objects that remain.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_3000411 : AbilityEffectEx
{
	private float dis;

	private EnemyCommonData thisEnemy;

	internal override IEnumerator MakeEffect()
	{
		SoundUtility.PlayRandomNpcVoice("QATOR_ACTION");
		hitEffectSound = "COMBAT_M_ARMOR_ZERO_01_CANON_HIT";
		thisEnemy = enemyController.thisEnemy;
		projectilePrefab = null;
		rootEffectPrefab = null;
		targetEffectPrefab = null;
		// Each load is yielded, so the prefabs load one after another; a null key leaves that
		// prefab null, and later steps then skip the matching object.
		if (thisEnemy.GetCommonPrefabKey2() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetCommonPrefabKey2(), delegate(GameObject res)
			{
				projectilePrefab = res;
			}));
		}
		if (thisEnemy.GetCommonPrefabKey3() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetCommonPrefabKey3(), delegate(GameObject res)
			{
				rootEffectPrefab = res;
			}));
		}
		if (thisEnemy.GetCommonPrefabKey4() != null)
		{
			yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(thisEnemy.GetCommonPrefabKey4(), delegate(GameObject res)
			{
				targetEffectPrefab = res;
			}));
		}
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.5f));
		// GameObject.Find returns null when no active object is named RightGun, so reading
		// transform would throw and the attack would stop here.
		rootTransform = GameObject.Find("RightGun").transform;
		if (projectilePrefab != null)
		{
			launched = true;
			hit = false;
		}
		if (rootEffectPrefab != null)
		{
			rootEffect = Utility.Instantiate(base.mission.transform.parent.gameObject, rootEffectPrefab, rootTransform.position, Quaternion.identity);
		}
		else
		{
			rootEffect = null;
		}
		if (projectilePrefab != null)
		{
			projectile = Utility.Instantiate(base.mission.transform.parent.gameObject, projectilePrefab, rootTransform.position, Quaternion.identity);
			projectile.transform.position += Vector3.back * 1.3f;
		}
		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_ARMOR_ZERO_01_CANON_SHOT");
		// This 0.6 s wait is the projectile's whole flight window, because End then destroys it
		// whether or not it has hit.
		yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.6f));
		SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_ARMOR_ZERO_01_ACTION_6_MOVE");
		enemyController.status = AbilityController.AbilityStatus.Resulted;
		End();
		yield return true;
	}

	private IEnumerator checkHit()
	{
		if (!hit)
		{
			yield return false;
		}
	}

	internal override void FlyTowardsTarget()
	{
		Vector3 position = target.thisCharacter.abilityHitEffectRoot.position;
		if (projectile != null)
		{
			projectile.transform.LookAt(position);
			// Each call moves the projectile a fraction of the remaining gap, so it eases in and
			// never lands exactly. With deltaTime 0.02 and projectileSpeed 40 the fraction is
			// 0.02*40/8 = 0.1, so a 10-unit gap shrinks to 9, then 8.1, which is why arrival is
			// tested against a threshold.
			projectile.transform.position = Vector3.Lerp(projectile.transform.position, position, Time.deltaTime * projectileSpeed / 8f);
			dis = Vector3.Distance(projectile.transform.position, position);
			if (dis < 1f && !hit)
			{
				// The coroutine runs up to its first yield before StartCoroutine returns, so
				// damage is applied within this call; setting hit afterwards blocks repeats.
				StartCoroutine(MakeAbilityEffectOnTarget(target.thisCharacter.abilityHitEffectRoot.position));
				hit = true;
			}
		}
		else
		{
			hit = true;
		}
	}

	internal override IEnumerator MakeAbilityEffectOnTarget(Vector3 pos)
	{
		// The cast truncates, so 0.7 s left becomes 0 and no damage is dealt in the final second.
		int time = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;
		if (time > 0)
		{
			Damage.MeleeAbilityDamage(Damage.AttackType.Element, ability, thisEnemy.attribute, target);
		}
		if (targetEffectPrefab != null)
		{
			hitEffect = Utility.Instantiate(base.mission.transform.parent.gameObject, targetEffectPrefab, pos, Quaternion.identity);
		}
		else
		{
			hitEffect = null;
		}
		if (hitEffectSound != null)
		{
			SoundUtility.PlaySE(thisEnemy.gameObject, hitEffectSound);
		}
		yield return true;
	}

	internal override void End()
	{
		if (rootEffect != null)
		{
			Object.Destroy(rootEffect);
		}
		if (projectile != null)
		{
			Object.Destroy(projectile);
		}
		if (hitEffect != null)
		{
			Object.Destroy(hitEffect);
		}
		base.End();
	}
}
