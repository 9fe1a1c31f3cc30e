/*
 * Runs a two-hit melee attack on the NormalAttack animation. ProcessStart plays the animation and
 * a voice sound. ProcessUpdate applies physical damage to the target at frame 23 and again at
 * frame 37, each with a hit sound, and keeps the user facing the target until frame 37. Losing the
 * animation at any point forces WaitEnd, which skips the remaining hits.
 */
using System.Collections;
using UnityEngine;
using BattleTable;
using EnemyTable;

internal class AbilityEffect_5400230 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Attack,
		Attack2,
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
		SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_M_ADAMANTOISE_01_VO_ATTACK1");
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
			if(!enemyCommonData.IsPassedCurrentAnimationFrame(37))
			{
				IsTargetLook = true;
			}
			else
			{
				IsTargetLook = false;
			}
		}
		// This check runs before the switch, so an interrupted animation reaches the WaitEnd
		// branch and ends the process in the same update.
		if(!isCurrentAnimation)
		{
			ProcessState = (int)State.WaitEnd;
			IsTargetLook = false;
		}

		switch((State)ProcessState)
		{
			case State.Attack:
				if(enemyCommonData.IsPassedCurrentAnimationFrame(23))
				{
					EffectOnTarget(new EffectParam(EffectType.PhysicalDamage, EffectTargetType.Target));

					SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_M_ADAMANTOISE_01_NORMAL_ATTACK_1_HIT");

					ProcessState = (int)State.Attack2;
				}
				break;
			// Reached only after the first hit. If one update jumps past both frames, the two hits
			// land on consecutive updates rather than together.
			case State.Attack2:
				if(enemyCommonData.IsPassedCurrentAnimationFrame(37))
				{
					EffectOnTarget(new EffectParam(EffectType.PhysicalDamage, EffectTargetType.Target));

					SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_M_ADAMANTOISE_01_NORMAL_ATTACK_1_HIT");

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
