/*
 * Configures the shared magic-buff process to give all targets the CommandSaturation buff at the
 * hip, after 0.15 seconds and with a 1.8-second closing wait, and loads a hand prefab as the root
 * effect.
 */
using System.Collections;
using MagicSupport;
using UnityEngine;

internal class AbilityEffect_5205 : AbilityEffect_ProcessMagicBuff
{
	public AbilityEffect_5205()
	{
	}

	protected override void Setup()
	{
		base.targetType = AbilityEffect_ProcessMagicBuff.TargetType.All;
		base.buffEffectTarget = AbilityEffect.VisualEffectTarget.Hip;
		base.buffType = BattleBuffType.CommandSaturation;
		base.shotSE = "COMBAT_SENTOUSHIKI";
		base.buffStartWaitTime = 0.15f;
		base.buffAfterEndWaitTime = 1.8f;
	}

	protected override void ProcessStart()
	{
		// The base ProcessStart runs first, so setting IsTargetLook to false afterwards replaces
		// any value the base has set.
		base.ProcessStart();
		base.IsTargetLook = false;
	}

	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("SATURATION_HAND", delegate(GameObject res)
		{
			base.rootEffectPrefab = res;
		}));
		yield return true;
	}
}
