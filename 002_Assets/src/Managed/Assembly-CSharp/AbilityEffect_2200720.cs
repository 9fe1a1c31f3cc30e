/*
 * Drives an enemy ability that attaches the Protect buff to every CompanyAll target at frame 40 of
 * the Ability2 animation. LoadResources fetches the buff visual, and ProcessStart starts the
 * animation and a voice line. ProcessUpdate goes from Command to WaitEnd and ends the process once
 * the animation stops.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_2200720 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Command,
		WaitEnd
	}

	protected GameObject buffEffectPrefab;

	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability2;

	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("PROTECT_START_M", delegate(GameObject res)
		{
			buffEffectPrefab = res;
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
		SoundUtility.PlayNpcVoice("MILITES_SOLDER_C_ABILITY_START");
	}

	protected override void ProcessEnd()
	{
	}

	protected override void ProcessUpdate()
	{
		bool isCurrent = true;
		EnemyCommonData enemyCommonData = User as EnemyCommonData;
		bool flag = enemyCommonData.IsCurrentAnimation(AnimationId) == isCurrent;
		if (flag)
		{
			// Facing the target stops at frame 20, well before the buff lands at frame 40.
			if (!enemyCommonData.IsPassedCurrentAnimationFrame(20))
			{
				base.IsTargetLook = true;
			}
			else
			{
				base.IsTargetLook = false;
			}
		}
		// An animation that stops before frame 40 skips the buff entirely.
		if (!flag)
		{
			ProcessState = 1;
			base.IsTargetLook = false;
		}
		switch ((State)ProcessState)
		{
		case State.Command:
			if (enemyCommonData.IsPassedCurrentAnimationFrame(40))
			{
				AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.None, AbilityEffect.SubEffectType.BuffAttach, AbilityEffect.EffectTargetType.CompanyAll, BattleBuffType.Protect);
				// Each affected target gets the buff visual attached at its hip.
				effectParam.SetupTargetEffect(buffEffectPrefab, AbilityEffect.VisualEffectTarget.Hip, null);
				EffectOnTarget(effectParam);
				ProcessState = 1;
			}
			break;
		case State.WaitEnd:
			if (!flag)
			{
				SetProcessEnd();
			}
			break;
		}
	}
}
