/*
 * Limit-break effect that turns camera motion blur on after the base start and off before the base
 * end. When it fires, it applies limit-break damage to enemies in range around the user's
 * position.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_0001 : AbilityEffect_ProcessLimitBreak
{
	internal override void OnDestroy()
	{
		base.OnDestroy();
	}

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}

	protected override void ProcessStart()
	{
		base.ProcessStart();
		MissionCamera.Instance.MotionBlurOnOff(true);
	}
	
	protected override void ProcessEnd()
	{
		MissionCamera.Instance.MotionBlurOnOff(false);
		base.ProcessEnd();
	}

	protected override void EffectOn()
	{
		AbilityEffect.EffectParam effectparam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.LimitBreakDamage, AbilityEffect.EffectTargetType.EnemyRange);
		effectparam.effectPos = User.Position;
		EffectOnTarget(effectparam);
	}

}
