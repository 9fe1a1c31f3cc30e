/*
 * Runs an enemy projectile ability that blinds on impact. At frame 20 of Ability2, Shot spawns a
 * projectile at the launcher's pose. FlyTowardTarget homes it on the target's current position at
 * ProjectileSpeed until it is within ProjectileRadius. It then plays a hit effect, applies
 * physical damage plus the Blind debuff to EnemyRange targets around the impact point, and
 * destroys the projectile. WaitEnd ends the process once Ability2 is no longer current. Flight
 * does not check the animation, so an airborne projectile always resolves.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_2200820 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Shot,
		FlyTowardTarget,
		WaitEnd
	}

	private GameObject projectileEffectPrefab;

	private GameObject hitEffectPrefab;

	private GameObject projectileEffectObject;

	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability2;

	/// <summary>
	/// Hit distance threshold for the homing projectile.
	/// </summary>
	private readonly float ProjectileRadius = 0.5f;

	internal override void OnDestroy()
	{
		projectileEffectPrefab = null;
		hitEffectPrefab = null;
		base.OnDestroy();
	}

	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BHEI_LINE_SMOKE", delegate(GameObject res)
		{
			projectileEffectPrefab = res;
		}));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BHEI_SMOKE_BOM", delegate(GameObject res)
		{
			hitEffectPrefab = res;
		}));
		yield return true;
	}

	protected override void ReleaseResources()
	{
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
			if (!enemyCommonData.IsPassedCurrentAnimationFrame(20))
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
			// Interruption before frame 20 skips the shot and goes straight to WaitEnd.
			if (!flag)
			{
				ProcessState = 2;
				base.IsTargetLook = false;
			}
			else if (enemyCommonData.IsPassedCurrentAnimationFrame(20))
			{
				Transform attackMagicLauncher = enemyCommonData.attackMagicLauncher;
				projectileEffectObject = Utility.Instantiate(instance.transform.parent.gameObject, projectileEffectPrefab, attackMagicLauncher.position, attackMagicLauncher.rotation);
				SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_E_BHEI_GUN1_SHOT");
				base.IsCheckContinueFlag = false;
				ProcessState = 1;
			}
			break;
		case State.FlyTowardTarget:
		{
			// Re-read every update, so the projectile tracks a moving target.
			Vector3 position = base.Target.Position;
			float num2 = AbilityEffect.FlyMoveTowardTarget(projectileEffectObject, position, ProjectileSpeed, false);
			// The returned value is compared with 0.5; for example, 0.3 counts as a hit and 0.7
			// does not.
			if (num2 < ProjectileRadius)
			{
				if (projectileEffectObject != null)
				{
					Vector3 position2 = projectileEffectObject.transform.position;
					string hitSE2 = "COMBAT_E_BHEI_GUN1_HIT";
					AbilityEffect.FlyHit(position2, hitEffectPrefab, hitSE2);
					// One effect carries both the damage and the Blind debuff attachment for every
					// EnemyRange target.
					AbilityEffect.EffectParam effectParam2 = new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.SubEffectType.BuffAttach, AbilityEffect.EffectTargetType.EnemyRange, BattleDebuffType.Blind);
					effectParam2.effectPos = position2;
					EffectOnTarget(effectParam2);
					Object.Destroy(projectileEffectObject);
				}
				// Advances even when the projectile object is missing, so the process still
				// reaches WaitEnd.
				ProcessState = 2;
			}
			break;
		}
		case State.WaitEnd:
			if (!flag)
			{
				SetProcessEnd();
			}
			break;
		}
	}
}
