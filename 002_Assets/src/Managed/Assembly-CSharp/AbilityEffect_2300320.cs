/*
 * Runs an area attack centred on the user with no facing or projectile. At frame 52 of Ability2,
 * AttackReady spawns a range effect at the user's position. Attack waits until
 * ProcessStateElapsedTime reaches 0.1 and then deals EnemyRange physical damage around the user
 * once. WaitEnd ends the process only when the animation has stopped and ProcessStateElapsedTime
 * is at least 1.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_2300320 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		AttackReady,
		Attack,
		WaitEnd
	}

	private GameObject rangeEffectPrefab;

	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability2;

	internal override void OnDestroy()
	{
		rangeEffectPrefab = null;
		base.OnDestroy();
	}

	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("STRIKER_SMOKE", delegate(GameObject res)
		{
			rangeEffectPrefab = res;
		}));
		yield return true;
	}

	protected override void ReleaseResources()
	{
	}

	protected override void ProcessStart()
	{
		EnemyCommonData enemyCommonData = User as EnemyCommonData;
		enemyCommonData.RequestPlayAnimation(AnimationId);
		ProcessState = 0;
		// The user does not turn toward the target during this ability, since this is never set
		// true.
		base.IsTargetLook = false;
		SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_E_OLDARMOR_ALLRANGE_AN");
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
		switch ((State)ProcessState)
		{
		case State.AttackReady:
			// An animation that stops before frame 52 goes straight to WaitEnd, so neither the
			// effect nor the damage happens.
			if (!flag)
			{
				ProcessState = 2;
				break;
			}
			if (enemyCommonData.IsPassedCurrentAnimationFrame(52))
			{
				GameObject gameObject = Utility.Instantiate(instance.transform.parent.gameObject, rangeEffectPrefab);
				// The range effect is placed at the user's position at frame 52 and does not
				// follow later movement.
				gameObject.transform.position = enemyCommonData.Position;
				ProcessState = 1;
				base.IsCheckContinueFlag = false;
				SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_E_OLDARMOR_ALLRANGE");
			}
			break;
		case State.Attack:
			// The short gap lets the range effect appear before damage is dealt.
			if (ProcessStateElapsedTime >= 0.1f)
			{
				AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.EnemyRange);
				effectParam.effectPos = enemyCommonData.Position;
				EffectOnTarget(effectParam);
				SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_E_OLDARMOR_ALLRANGE_HIT");
				ProcessState = 2;
			}
			break;
		case State.WaitEnd:
			// Both conditions must hold, so the process lasts at least 1 by
			// ProcessStateElapsedTime after the hit, even if the animation is already over.
			if (!flag && ProcessStateElapsedTime >= 1f)
			{
				SetProcessEnd();
			}
			break;
		}
	}
}
