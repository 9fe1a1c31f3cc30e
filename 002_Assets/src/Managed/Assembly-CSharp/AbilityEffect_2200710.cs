/*
 * Runs one enemy ability that fires a single hit-scan shot as a two-state machine. LoadResources
 * fetches three effect prefabs one after another, and ProcessStart requests the Ability1 animation
 * and resets the state to Shot. On each call, ProcessUpdate checks that animation. Once it passes
 * frame 24, the shot resolves in a single update: a muzzle effect, a bullet trail, a hit effect
 * near the target, and physical damage to the target. WaitEnd then removes the muzzle effect and
 * ends the process once the animation is no longer current.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_2200710 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Shot,
		WaitEnd
	}

	private GameObject shotEffectPrefab;

	private GameObject bulletEffectPrefab;

	private GameObject hitEffectPrefab;

	private GameObject shotEffectObject;

	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;

	/// <summary>
	/// Clears only the prefab references; a spawned muzzle effect is removed by ReleaseResources or
	/// WaitEnd instead.
	/// </summary>
	internal override void OnDestroy()
	{
		shotEffectPrefab = null;
		bulletEffectPrefab = null;
		hitEffectPrefab = null;
		base.OnDestroy();
	}

	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BHEI_GUN_BULLET", delegate(GameObject res)
		{
			bulletEffectPrefab = res;
		}));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BHEI_MACHINGUN_HIT_S", delegate(GameObject res)
		{
			hitEffectPrefab = res;
		}));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BHEI_GUN_SHOT_L", delegate(GameObject res)
		{
			shotEffectPrefab = res;
		}));
		yield return true;
	}

	protected override void ReleaseResources()
	{
		if (shotEffectObject != null)
		{
			Object.Destroy(shotEffectObject);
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
		// True only while Ability1 is the animation being played; everything below keys off this.
		bool flag = enemyCommonData.IsCurrentAnimation(AnimationId) == isCurrent;
		if (flag)
		{
			// The user keeps turning toward the target until frame 24, so the aim freezes at the
			// moment of firing.
			if (!enemyCommonData.IsPassedCurrentAnimationFrame(24))
			{
				base.IsTargetLook = true;
			}
			else
			{
				base.IsTargetLook = false;
			}
		}
		// If the animation ended or was replaced before frame 24, this jumps straight to WaitEnd
		// and the shot is never fired.
		if (!flag)
		{
			ProcessState = 1;
			base.IsTargetLook = false;
		}
		switch ((State)ProcessState)
		{
		case State.Shot:
			if (enemyCommonData.IsPassedCurrentAnimationFrame(24))
			{
				Transform attackMagicLauncher = enemyCommonData.attackMagicLauncher;
				SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_E_BHEI_BAYONET_SHOT_SHOOT_02");
				// Each prefab is checked separately, so a failed load drops only that visual while
				// damage is still applied.
				if (shotEffectPrefab != null)
				{
					shotEffectObject = Utility.Instantiate(attackMagicLauncher.gameObject, shotEffectPrefab);
					shotEffectObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 270f, 0f));
				}
				if (bulletEffectPrefab != null)
				{
					GameObject gameObject = Utility.Instantiate(instance.transform.parent.gameObject, bulletEffectPrefab, attackMagicLauncher.position, Quaternion.identity);
					BulletTrail component = gameObject.GetComponent<BulletTrail>();
					// The trail's end point is 25 units along the launcher's forward axis,
					// converted to world space.
					component.pos = attackMagicLauncher.TransformPoint(Vector3.forward * 25f);
					component.launched = true;
				}
				if (hitEffectPrefab != null)
				{
					GameObject hitEffectObject = Utility.Instantiate(instance.transform.parent.gameObject, hitEffectPrefab, AbilityEffect.GetRandomPos(base.Target.abilityHitEffectRoot, 0.3f), Quaternion.identity);
					SoundUtility.PlaySE(hitEffectObject, "COMBAT_E_BHEI_BAYONET_SHOT_HIT");
				}
				// Damage goes to the single target at once; it does not wait for the trail or hit
				// effect.
				EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.Target));
				SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_E_BHEI_BAYONET_SHOT_HIT");
				// Leaving Shot in the same update guarantees exactly one shot per run.
				ProcessState = 1;
			}
			break;
		case State.WaitEnd:
			// Runs on the call after firing, so the muzzle effect lives for roughly one update.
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
