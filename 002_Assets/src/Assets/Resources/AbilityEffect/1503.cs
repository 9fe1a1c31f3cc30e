/*
 * Configures a holy orb effect by loading muzzle, projectile and a small hit prefab into inherited
 * fields and naming the shot and hit sound cues.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ホーリーオーブ
internal class AbilityEffect_1503:AbilityEffect_ProcessMagicHolyDark
{
	/// <summary>
	/// Each prefab load runs as an awaited nested coroutine, so the fields are assigned one after
	/// another before the routine ends.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("HOLY_MAZZLE", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("HOLY_PROJECTILE", res => { projectileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("HOLY_HIT_S", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_HOLY_SHOT";
        hitSE = "COMBAT_HOLY_HIT";

        yield return true;
    }
}
