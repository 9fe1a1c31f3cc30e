/*
 * Runs a homing cannon shot whose prefabs and muzzle transform are taken from the user object
 * itself rather than loaded. At frame 18 of NormalAttack, Shot spawns a muzzle effect under the
 * muzzle transform and a projectile at its position. FlyTowardTarget homes the projectile at
 * ProjectileSpeed until it is within ProjectileRadius, then plays the hit effect, deals EnemyRange
 * physical damage at the impact point and destroys it. WaitEnd removes the muzzle effect and ends
 * the process once the animation stops. ReleaseResources destroys whichever spawned objects
 * remain.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_2300310 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Shot,
		FlyTowardTarget,
		WaitEnd
	}

	private GameObject shotEffectPrefab;

	private GameObject projectileEffectPrefab;

	private GameObject hitEffectPrefab;

	private Transform shotTransform;

	private GameObject shotEffectObject;

	private GameObject projectileEffectObject;

	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.NormalAttack;

	private readonly float ProjectileRadius = 0.5f;

	internal override void OnDestroy()
	{
		shotEffectPrefab = null;
		projectileEffectPrefab = null;
		hitEffectPrefab = null;
		base.OnDestroy();
	}

	protected override IEnumerator LoadResources()
	{
		// Reads the user's own prefab fields, so this ability needs a user of this type.
		m_old_armor1 m_old_armor = User as m_old_armor1;
		shotEffectPrefab = m_old_armor.muzzleFirePrefab;
		projectileEffectPrefab = m_old_armor.bulletPrefab;
		hitEffectPrefab = m_old_armor.explosionPrefab;
		// The user's abilityHitEffectRoot is used as the firing point for both the muzzle effect
		// and the projectile.
		shotTransform = m_old_armor.abilityHitEffectRoot;
		yield return true;
	}

	protected override void ReleaseResources()
	{
		if (shotEffectObject != null)
		{
			Object.Destroy(shotEffectObject);
		}
		if (projectileEffectObject != null)
		{
			Object.Destroy(projectileEffectObject);
		}
	}

	protected override void ProcessStart()
	{
		EnemyCommonData enemyCommonData = User as EnemyCommonData;
		enemyCommonData.RequestPlayAnimation(AnimationId);
		ProcessState = 0;
		SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_E_OLDARMOR_TACKLE_RESERVE");
	}

	protected override void ProcessEnd()
	{
	}

	protected override void ProcessUpdate()
	{
		bool isCurrent = true;
		MissionController instance = MissionController.Instance;
		EnemyCommonData enemyCommonData = User as EnemyCommonData;
		bool flag = enemyCommonData.IsCurrentAnimation(AnimationId) == isCurrent;
		if (flag)
		{
			if (!enemyCommonData.IsPassedCurrentAnimationFrame(18))
			{
				base.IsTargetLook = true;
			}
			else
			{
				base.IsTargetLook = false;
			}
		}
		switch ((State)ProcessState)
		{
		case State.Shot:
			// Losing the animation before frame 18 skips firing and goes to WaitEnd.
			if (!flag)
			{
				ProcessState = 2;
				base.IsTargetLook = false;
			}
			else if (enemyCommonData.IsPassedCurrentAnimationFrame(18))
			{
				SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_E_ARMAOR_CANON_SHOT");
				shotEffectObject = Utility.Instantiate(shotTransform.gameObject, shotEffectPrefab);
				// The projectile is spawned with identity rotation, unlike launchers that copy the
				// muzzle's rotation.
				projectileEffectObject = Utility.Instantiate(instance.transform.parent.gameObject, projectileEffectPrefab, shotTransform.position, Quaternion.identity);
				base.IsCheckContinueFlag = false;
				ProcessState = 1;
			}
			break;
		case State.FlyTowardTarget:
		{
			// The target's position is re-read every update so the projectile follows it.
			Vector3 position = base.Target.Position;
			float num2 = AbilityEffect.FlyMoveTowardTarget(projectileEffectObject, position, ProjectileSpeed, false);
			// For example, a distance of 0.45 is under the 0.5 radius and triggers the hit.
			if (num2 < ProjectileRadius)
			{
				if (projectileEffectObject != null)
				{
					Vector3 position2 = projectileEffectObject.transform.position;
					string hitSE2 = "COMBAT_E_ARMAOR_CANON_HIT";
					AbilityEffect.FlyHit(position2, hitEffectPrefab, hitSE2);
					AbilityEffect.EffectParam effectParam2 = new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.EnemyRange);
					effectParam2.effectPos = position2;
					EffectOnTarget(effectParam2);
					Object.Destroy(projectileEffectObject);
				}
				ProcessState = 2;
			}
			break;
		}
		case State.WaitEnd:
			// The muzzle effect is cleared here, after the projectile has landed.
			if (shotEffectObject != null)
			{
				Object.Destroy(shotEffectObject);
			}
			if (!flag)
			{
				SetProcessEnd();
			}
			break;
		}
	}
}
