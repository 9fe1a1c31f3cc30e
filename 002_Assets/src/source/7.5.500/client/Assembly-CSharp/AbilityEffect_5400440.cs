/*
 * Runs a single melee strike on the NormalAttack animation. The user faces the target until frame
 * 47, when physical damage is applied to the target with a hit sound. The process ends once the
 * animation is no longer current. Losing the animation before frame 47 forces WaitEnd and skips
 * the hit.
 */
using System.Collections;
using UnityEngine;
using BattleTable;
using EnemyTable;

internal class AbilityEffect_5400440 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Attack,
		WaitEnd,
	}

	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.NormalAttack;

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}

	protected override void ReleaseResources()
	{
	}

	protected override void ProcessStart()
	{
		var enemyCommonData = User as EnemyCommonData;
		enemyCommonData.RequestPlayAnimation(AnimationId);

		ProcessState = (int)State.Attack;

		SoundUtility.PlaySE(enemyCommonData.gameObject, "RAIDBOSS_BEHEMOTH_NAIL");
	}

	protected override void ProcessEnd()
	{
	}

	protected override void ProcessUpdate()
	{
		const bool state = true;
		var enemyCommonData = User as EnemyCommonData;
		var isCurrentAnimation = enemyCommonData.IsCurrentAnimation(AnimationId) == state;

		if(isCurrentAnimation)
		{
			if(!enemyCommonData.IsPassedCurrentAnimationFrame(47))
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

		switch((State)ProcessState)
		{
			case State.Attack:
				// The hit frame matches the facing cutoff, so the strike lands in the direction
				// the user last turned.
				if(enemyCommonData.IsPassedCurrentAnimationFrame(47))
				{
					EffectOnTarget(new EffectParam(EffectType.PhysicalDamage, EffectTargetType.Target));

					SoundUtility.PlaySE(enemyCommonData.gameObject, "RAIDBOSS_BEHEMOTH_NAIL_HIT");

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
