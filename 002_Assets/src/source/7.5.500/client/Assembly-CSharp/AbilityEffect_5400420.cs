/*
 * Runs a charging attack across three animations: Start, Loop and End. During Loop a shock-wave
 * effect is attached in front of the user. Once ProcessStateElapsedTime reaches one second, the
 * target is hit if GetTargetDistanceExRadius returns 2.5 or less. A hit, five seconds of elapsed
 * time or a Bind debuff all end the charge: the effect is destroyed and the End animation is
 * requested. The process finishes only when none of the three animations is current.
 */
using System;
using System.Collections;
using UnityEngine;
using BattleTable;
using EnemyTable;

internal class AbilityEffect_5400420 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Attack,
		WaitEnd,
	}

	private UnityEngine.GameObject shockWaveEffectPrefab;
	private UnityEngine.GameObject shockWaveEffectObject;

	private readonly EnemyCommonData.Animation AnimationStartId = EnemyCommonData.Animation.Ability1_Start;
	private readonly EnemyCommonData.Animation AnimationLoopId = EnemyCommonData.Animation.Ability1_Loop;
	private readonly EnemyCommonData.Animation AnimationEndId = EnemyCommonData.Animation.Ability1_End;

	internal override void OnDestroy()
	{
		shockWaveEffectPrefab = null;

		base.OnDestroy();
	}

	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("TACKLE_SHOCK_WAVE", res => shockWaveEffectPrefab = res));

		yield return true;
	}

	protected override void ReleaseResources()
	{
		if(shockWaveEffectObject != null)
		{
			UnityEngine.Object.Destroy(shockWaveEffectObject);
		}
	}

	protected override void ProcessStart()
	{
		var enemyCommonData = User as EnemyCommonData;
		enemyCommonData.RequestPlayAnimation(AnimationStartId);

		ProcessState = (int)State.Attack;

		SoundUtility.PlaySE(enemyCommonData.gameObject, "RAIDBOSS_BEHEMOTH_RUSH");
	}

	protected override void ProcessEnd()
	{
	}

	protected override void ProcessUpdate()
	{
		const bool state = true;
		var enemyCommonData = User as EnemyCommonData;
		var isCurrentAnimationStart = enemyCommonData.IsCurrentAnimation(AnimationStartId) == state;
		var isCurrentAnimationLoop = enemyCommonData.IsCurrentAnimation(AnimationLoopId) == state;
		var isCurrentAnimationEnd = enemyCommonData.IsCurrentAnimation(AnimationEndId) == state;


		// The user faces the target during Start and Loop but not during End.
		if(isCurrentAnimationStart || isCurrentAnimationLoop)
		{
			IsTargetLook = true;
		}
		else
		{
			IsTargetLook = false;
		}

		switch((State)ProcessState)
		{
			case State.Attack:
				if(isCurrentAnimationLoop)
				{
					var isEffectEnd = false;

					// Checking the object for null keeps the effect from being spawned again on
					// every Loop update. Checking the prefab skips the spawn when no prefab was
					// loaded.
					if(shockWaveEffectPrefab != null && shockWaveEffectObject == null)
					{
						shockWaveEffectObject = Utility.Instantiate(enemyCommonData.animationPivot.gameObject, shockWaveEffectPrefab);
						// The offset is local to animationPivot: 1.5 up and 4 forward.
						shockWaveEffectObject.transform.localPosition = new Vector3(0.0f, 1.5f, 4.0f);
					}

					if(ProcessStateElapsedTime >= 1.0f)
					{
						var distance = enemyCommonData.GetTargetDistanceExRadius();
						// The hit test repeats every update from one second on, so the charge can
						// connect at any point until another exit fires.
						if(distance <= 2.5f)
						{
							EffectOnTarget(new EffectParam(EffectType.PhysicalDamage, EffectTargetType.Target));

							SoundUtility.PlaySE(enemyCommonData.gameObject, "RAIDBOSS_BEHEMOTH_RUSH_HIT");
							isEffectEnd = true;
						}
					}

					// A five-second cap ends the charge even when contact never happens.
					if(ProcessStateElapsedTime >= 5.0f)
					{
						isEffectEnd = true;
					}
					// A Bind debuff stops the charge at once.
					if(enemyCommonData.IsEnableDebuff(BattleDebuffType.Bind))
					{
						isEffectEnd = true;
					}

					// All three exits share this cleanup. Requesting End here makes the WaitEnd
					// branch wait for that animation too.
					if(isEffectEnd)
					{
						if(shockWaveEffectObject != null)
						{
							UnityEngine.Object.Destroy(shockWaveEffectObject);
						}

						enemyCommonData.RequestPlayAnimation(AnimationEndId);
						ProcessState = (int)State.WaitEnd;
					}
				}
				// If Start or Loop is replaced by some other animation, the charge is abandoned.
				// The flags were read before this update's End request, so a normal exit does not
				// reach this branch.
				if(!isCurrentAnimationStart && !isCurrentAnimationLoop)
				{
					ProcessState = (int)State.WaitEnd;
				}
				break;
			case State.WaitEnd:
				if(!isCurrentAnimationStart && !isCurrentAnimationLoop && !isCurrentAnimationEnd)
				{
					SetProcessEnd();
				}
				break;
		}
	}
}
