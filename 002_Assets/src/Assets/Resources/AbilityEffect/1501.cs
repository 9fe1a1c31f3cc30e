/*
 * Configures a holy laser effect by loading muzzle, projectile and a large hit prefab into
 * inherited fields and naming the shot and hit sound cues.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ホーリーレーザー
internal class AbilityEffect_1501:AbilityEffect_ProcessMagicHolyDarkLite
{
	/// <summary>
	/// Each nested load completes before the next starts, so the prefab fields fill in order: hand,
	/// projectile, hit.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("HOLY_MAZZLE", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("HOLY_PROJECTILE", res => { projectileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("HOLY_HIT_L", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_HOLY_SHOT_L";
        hitSE = "COMBAT_HOLY_HIT_L";

        yield return true;
    }
}
