/*
 * Drives one enemy's ranged ability as a per-frame state machine. ProcessStart plays the Ability1
 * animation and enters Shot. Once the animation passes frame 33, ProcessUpdate spawns a launch
 * effect at the user's attackMagicLauncher and a projectile at the same point, then moves the
 * projectile toward the target each update. On contact it plays the hit effect and sound, applies
 * element damage and destroys the projectile. It then waits for the animation to stop before
 * calling SetProcessEnd. LoadResources must fill the three prefab fields before the shot, and
 * ReleaseResources destroys whichever spawned objects still exist.
 */
using System;
using System.Collections;
using UnityEngine;
using BattleTable;
using EnemyTable;

internal class AbilityEffect_5400220 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Shot,
		FlyTowardTarget,
		WaitEnd
	}

	private UnityEngine.GameObject shotEffectPrefab;
	private UnityEngine.GameObject projectileEffectPrefab;
	private UnityEngine.GameObject hitEffectPrefab;
	private UnityEngine.GameObject shotEffectObject;
	private UnityEngine.GameObject projectileEffectObject;

	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability1;
	/// <summary>
	/// Added to the target's model radius to give the contact distance; a model radius of 1.5 gives
	/// a hit once the projectile is under 2.0 units away.
	/// </summary>
	private readonly float ProjectileRadius = 0.5f;

	internal override void OnDestroy()
	{
		// Only the prefab references are dropped here; spawned instances are destroyed in
		// ReleaseResources.
		shotEffectPrefab = null;
		projectileEffectPrefab = null;
		hitEffectPrefab = null;

		base.OnDestroy();
	}

	protected override IEnumerator LoadResources()
	{
		// The loads run one after another, and each callback stores its loaded prefab in the
		// matching field.
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BOMB_ICE_BALL_INVOKE", res => shotEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BOMB_ICE_BALL_PROJECTILE", res => projectileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BOMB_ICE_BALL_HIT", res => hitEffectPrefab = res));

		yield return true;
	}

	protected override void ReleaseResources()
	{
		if(shotEffectObject != null)
		{
			UnityEngine.Object.Destroy(shotEffectObject);
		}

		if(projectileEffectObject != null)
		{
			UnityEngine.Object.Destroy(projectileEffectObject);
		}
	}

	protected override void ProcessStart()
	{
		var enemyCommonData = User as EnemyCommonData;
		enemyCommonData.RequestPlayAnimation(AnimationId);

		ProcessState = (int)State.Shot;
	}

	protected override void ProcessEnd()
	{
	}

	protected override void ProcessUpdate()
	{
		const bool state = true;
		var missionController = MissionController.Instance;
		var enemyCommonData = User as EnemyCommonData;
		var isCurrentAnimation = enemyCommonData.IsCurrentAnimation(AnimationId) == state;

		if(isCurrentAnimation)
		{
			// The user keeps turning toward the target only until frame 33, the frame the shot
			// fires, so the aim is fixed at launch.
			if(!enemyCommonData.IsPassedCurrentAnimationFrame(33))
			{
				IsTargetLook = true;
			}
			else
			{
				IsTargetLook = false;
			}
		}

		switch((State)ProcessState)
		{
			case State.Shot:
				// If the animation is interrupted before frame 33, no projectile is ever spawned
				// and the ability goes straight to waiting for the end.
				if(!isCurrentAnimation)
				{
					ProcessState = (int)State.WaitEnd;
					IsTargetLook = false;
					break;
				}
				if(enemyCommonData.IsPassedCurrentAnimationFrame(33))
				{
					SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_M_ADAMANTOISE_01_ACTION_2_SHOT");

					var probeBonePivot = User.attackMagicLauncher;
					shotEffectObject = Utility.Instantiate(probeBonePivot.gameObject, shotEffectPrefab);
					// The projectile is parented under the mission controller's parent, not the
					// user, so the user's own movement does not carry it along.
					projectileEffectObject = Utility.Instantiate(missionController.transform.parent.gameObject, projectileEffectPrefab, probeBonePivot.position, Quaternion.identity);

					IsCheckContinueFlag = false;
					ProcessState = (int)State.FlyTowardTarget;
				}
				break;
			case State.FlyTowardTarget:
				var targetPosition = Target.abilityHitEffectRoot.position;
				// The target position is read again every update, so the projectile follows a
				// moving target.
				var distance = FlyMoveTowardTarget(projectileEffectObject, targetPosition, ProjectileSpeed, false);
				if(distance < ProjectileRadius + Target.GetModelRadius())
				{
					// If the projectile is already gone, the hit effect and damage are skipped,
					// but the state still advances.
					if(projectileEffectObject != null)
					{
						var hitPosition = projectileEffectObject.transform.position;
						var seName = "COMBAT_M_ADAMANTOISE_01_ACTION_2_HIT";
						FlyHit(hitPosition, hitEffectPrefab, seName);

						EffectOnTarget(new EffectParam(EffectType.ElementDamage, EffectTargetType.Target));

						UnityEngine.Object.Destroy(projectileEffectObject);
					}

					ProcessState = (int)State.WaitEnd;
				}
				break;
			case State.WaitEnd:
				// Ends only once Ability1 is no longer the current animation.
				if(!isCurrentAnimation)
				{
					SetProcessEnd();
				}
				break;
		}
	}
}
