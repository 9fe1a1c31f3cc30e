/*
 * Runs a slam attack on the Ability2 animation with hand effects and a breaking-sight marker.
 * ProcessStart plays the animation and shows the marker through BreakingSightManager. When an
 * m_behemoth1_n component is present, it also attaches a hidden copy of the hand effect to each
 * hand transform. ProcessUpdate turns the hand effects on and hides the marker once frame 30
 * passes. At frame 48 it spawns the body effect at the user's position, applies physical damage to
 * the target and plays a hit sound. isDestroyBreakingSight makes sure HideBreakingSight runs once,
 * whether at frame 30 or in ProcessEnd.
 */
using System;
using System.Collections;
using UnityEngine;
using BattleTable;
using EnemyTable;

internal class AbilityEffect_5400430 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Attack,
		WaitEnd,
	}

	/// <summary>
	/// Set once the marker is hidden, so ProcessUpdate and ProcessEnd never both hide it.
	/// </summary>
	private bool isDestroyBreakingSight;

	private UnityEngine.GameObject bodyEffectPrefab;
	private UnityEngine.GameObject handEffectPrefab;
	private UnityEngine.GameObject rightHandEffectObject;
	private UnityEngine.GameObject leftHandEffectObject;

	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability2;

	internal override void OnDestroy()
	{
		handEffectPrefab = null;

		base.OnDestroy();
	}

	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("SNOWGIANT_BLOWFIST_HIT", res => bodyEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("ELECTRIC_SHOCK_HAND", res => handEffectPrefab = res));

		yield return true;
	}

	protected override void ReleaseResources()
	{
		if(rightHandEffectObject != null)
		{
			UnityEngine.Object.Destroy(rightHandEffectObject);
		}
		if(leftHandEffectObject != null)
		{
			UnityEngine.Object.Destroy(leftHandEffectObject);
		}
	}

	protected override void ProcessStart()
	{
		var enemyCommonData = User as EnemyCommonData;
		enemyCommonData.RequestPlayAnimation(AnimationId);

		var behemoth = enemyCommonData.GetComponent<m_behemoth1_n>();
		if(behemoth != null)
		{
			// Both hands use the same prefab. Without the component no hand effects exist, and the
			// null checks in ProcessUpdate and ReleaseResources skip them.
			rightHandEffectObject = Utility.Instantiate(behemoth.transformEffRightHand.gameObject, handEffectPrefab);
			leftHandEffectObject = Utility.Instantiate(behemoth.transformEffLeftHand.gameObject, handEffectPrefab);
			// The hand effects are created hidden here and shown on the first ProcessUpdate.
			rightHandEffectObject.SetActive(false);
			leftHandEffectObject.SetActive(false);
		}

		ProcessState = (int)State.Attack;
		isDestroyBreakingSight = false;
		BreakingSightManager.Instance.ShowAddHocEffectSight(enemyCommonData);

		SoundUtility.PlaySE(enemyCommonData.gameObject, "RAIDBOSS_BEHEMOTH_PRESS");
	}

	protected override void ProcessEnd()
	{
		var enemyCommonData = User as EnemyCommonData;
		// Covers an ending before frame 30, when the marker would otherwise stay visible.
		if(!isDestroyBreakingSight)
		{
			BreakingSightManager.Instance.HideBreakingSight(enemyCommonData);
			isDestroyBreakingSight = true;
		}
	}

	protected override void ProcessUpdate()
	{
		const bool state = true;
		var missionController = MissionController.Instance;
		var enemyCommonData = User as EnemyCommonData;
		var isCurrentAnimation = enemyCommonData.IsCurrentAnimation(AnimationId) == state;

		// Activated on every update; after the first one this changes nothing.
		if(rightHandEffectObject != null)
		{
			rightHandEffectObject.SetActive(true);
		}
		if(leftHandEffectObject != null)
		{
			leftHandEffectObject.SetActive(true);
		}

		if(isCurrentAnimation)
		{
			if(!enemyCommonData.IsPassedCurrentAnimationFrame(48))
			{
				IsTargetLook = true;
			}
			else
			{
				IsTargetLook = false;
			}
		}
		if(!isCurrentAnimation)
		{
			ProcessState = (int)State.WaitEnd;
			IsTargetLook = false;
		}

		if(!isDestroyBreakingSight)
		{
			// The marker is hidden at frame 30, well before the hit at frame 48.
			if(enemyCommonData.IsPassedCurrentAnimationFrame(30))
			{
				BreakingSightManager.Instance.HideBreakingSight(enemyCommonData);
				isDestroyBreakingSight = true;
			}
		}

		switch((State)ProcessState)
		{
			case State.Attack:
				if(enemyCommonData.IsPassedCurrentAnimationFrame(48))
				{
					// The body effect is placed in world space under the mission controller's
					// parent. It is not kept in a field, so ReleaseResources does not destroy it.
					var pivot = missionController.transform.parent.gameObject;
					var effect = Utility.Instantiate(pivot, bodyEffectPrefab);
					effect.transform.position = enemyCommonData.Position;

					EffectOnTarget(new EffectParam(EffectType.PhysicalDamage, EffectTargetType.Target));

					SoundUtility.PlaySE(enemyCommonData.gameObject, "RAIDBOSS_BEHEMOTH_PRESS_HIT");

					ProcessState = (int)State.WaitEnd;
				}
				break;
			case State.WaitEnd:
				if(!isCurrentAnimation)
				{
					SetProcessEnd();
				}
				break;
		}
	}
}
