/*
 * Runs a charging attack across start, loop and end animations. ProcessStart plays the start
 * animation and shows a sight marker on the user, which is hidden after 1 of ProcessElapsedTime or
 * in ProcessEnd, whichever comes first. While the loop animation is current, Attack keeps a
 * shock-wave effect on the hips and checks the target distance every update. The charge ends on a
 * hit, once ProcessStateElapsedTime reaches 5, or when the user is under Bind; it then removes the
 * shock wave and requests the end animation. WaitEnd ends the process once none of the three
 * animations is current.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_2300330 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Attack,
		WaitEnd
	}

	private GameObject shockWaveEffectPrefab;

	private GameObject shockWaveEffectObject;

	/// <summary>
	/// Set once the sight marker has been hidden, so ProcessUpdate and ProcessEnd hide it only once
	/// per run.
	/// </summary>
	private bool isDestroyBreakingSight;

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
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("TACKLE_SHOCK_WAVE", delegate(GameObject res)
		{
			shockWaveEffectPrefab = res;
		}));
		yield return true;
	}

	protected override void ReleaseResources()
	{
		if (shockWaveEffectObject != null)
		{
			Object.Destroy(shockWaveEffectObject);
		}
	}

	protected override void ProcessStart()
	{
		EnemyCommonData enemyCommonData = User as EnemyCommonData;
		enemyCommonData.RequestPlayAnimation(AnimationStartId);
		ProcessState = 0;
		isDestroyBreakingSight = false;
		BreakingSightManager.Instance.ShowAddHocEffectSight(enemyCommonData);
		SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_E_OLDARMOR_TACKLE_RESERVE");
	}

	protected override void ProcessEnd()
	{
		if (!isDestroyBreakingSight)
		{
			EnemyCommonData character = User as EnemyCommonData;
			BreakingSightManager.Instance.HideBreakingSight(character);
		}
	}

	protected override void ProcessUpdate()
	{
		bool isCurrent = true;
		EnemyCommonData enemyCommonData = User as EnemyCommonData;
		bool flag = enemyCommonData.IsCurrentAnimation(AnimationStartId) == isCurrent;
		bool flag2 = enemyCommonData.IsCurrentAnimation(AnimationLoopId) == isCurrent;
		bool flag3 = enemyCommonData.IsCurrentAnimation(AnimationEndId) == isCurrent;
		// The user turns toward the target through the start and loop animations, but not during
		// the end animation.
		if (flag || flag2)
		{
			base.IsTargetLook = true;
		}
		else
		{
			base.IsTargetLook = false;
		}
		if (!isDestroyBreakingSight && ProcessElapsedTime >= 1f)
		{
			BreakingSightManager.Instance.HideBreakingSight(enemyCommonData);
			isDestroyBreakingSight = true;
		}
		switch ((State)ProcessState)
		{
		case State.Attack:
			// Nothing happens during the start animation; Attack acts only while the loop
			// animation is current.
			if (flag2)
			{
				bool flag4 = false;
				// Spawned at most once, because an existing shock-wave object blocks another
				// instantiate.
				if (shockWaveEffectPrefab != null && shockWaveEffectObject == null)
				{
					shockWaveEffectObject = Utility.Instantiate(enemyCommonData.transformHips.gameObject, shockWaveEffectPrefab);
				}
				float targetDistanceExRadius = enemyCommonData.GetTargetDistanceExRadius();
				// A single hit within 0.5 (excluding radius) ends the charge, so damage is dealt
				// at most once.
				if (targetDistanceExRadius <= 0.5f)
				{
					EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.Target));
					flag4 = true;
					SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_E_OLDARMOR_HIT");
				}
				if (ProcessStateElapsedTime >= 5f)
				{
					flag4 = true;
				}
				// Being bound stops the charge early without dealing damage.
				if (enemyCommonData.IsEnableDebuff(BattleDebuffType.Bind))
				{
					flag4 = true;
				}
				if (flag4)
				{
					if (shockWaveEffectObject != null)
					{
						Object.Destroy(shockWaveEffectObject);
					}
					enemyCommonData.RequestPlayAnimation(AnimationEndId);
					ProcessState = 1;
				}
			}
			// If the loop never started or was replaced, the run falls through to WaitEnd without
			// requesting the end animation.
			if (!flag && !flag2)
			{
				ProcessState = 1;
			}
			break;
		case State.WaitEnd:
			// All three animations must be finished, so the end animation plays out before the
			// process ends.
			if (!flag && !flag2 && !flag3)
			{
				SetProcessEnd();
			}
			break;
		}
	}
}
