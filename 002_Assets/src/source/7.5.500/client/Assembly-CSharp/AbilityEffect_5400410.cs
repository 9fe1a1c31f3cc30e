/*
 * Performs an area melee attack on the Ability3 animation without turning toward the target. At
 * frame 53 it applies physical damage to enemies in range around the user and plays a hit sound.
 * Losing the animation at any point forces WaitEnd, which ends the process in that same update.
 */
using System.Collections;
using UnityEngine;
using BattleTable;
using EnemyTable;

internal class AbilityEffect_5400410 : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Attack,
		WaitEnd,
	}

	private readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability3;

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
		// Facing stays off for the whole attack; nothing here turns it back on.
		IsTargetLook = false;
		SoundUtility.PlaySE(enemyCommonData.gameObject, "RAIDBOSS_BEHEMOTH_TAILSPIN");
	}

	protected override void ProcessEnd()
	{
	}

	protected override void ProcessUpdate()
	{
		const bool state = true;
		var enemyCommonData = User as EnemyCommonData;
		var isCurrentAnimation = enemyCommonData.IsCurrentAnimation(AnimationId) == state;

		if(!isCurrentAnimation)
		{
			ProcessState = (int)State.WaitEnd;
			IsTargetLook = false;
		}

		switch((State)ProcessState)
		{
			case State.Attack:
				if(enemyCommonData.IsPassedCurrentAnimationFrame(53))
				{
					var param = new EffectParam(EffectType.PhysicalDamage, EffectTargetType.EnemyRange);
					// effectPos centres the EnemyRange area on where the user stands at the moment
					// of the hit.
					param.effectPos = enemyCommonData.Position;

					EffectOnTarget(param);

					SoundUtility.PlaySE(enemyCommonData.gameObject, "RAIDBOSS_BEHEMOTH_TAILSPIN_HIT");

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
