/*
 * Performs a close-range physical attack during the NormalAttack animation, with no effect
 * prefabs. From frame 20, each update checks the target distance and applies damage once it is
 * within 0.5. The process ends when the animation stops.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_2203610 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Attack,
		WaitEnd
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
		if (!flag)
		{
			ProcessState = 1;
			base.IsTargetLook = false;
		}
		switch ((State)ProcessState)
		{
		case State.Attack:
			// Out of range at frame 20 does not cancel the attack. The check repeats every update
			// while the animation plays, so a target that closes in later still takes the hit.
			if (enemyCommonData.IsPassedCurrentAnimationFrame(20))
			{
				float targetDistanceExRadius = enemyCommonData.GetTargetDistanceExRadius();
				// The distance excludes radius. For example, 0.4 hits and 0.6 waits for the next
				// update.
				if (targetDistanceExRadius <= 0.5f)
				{
					EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.Target));
					SoundUtility.PlaySE(enemyCommonData.gameObject, "COMBAT_E_QUEAL_BITE_HIT");
					// Moving to WaitEnd after the hit keeps it to a single hit.
					ProcessState = 1;
				}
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
