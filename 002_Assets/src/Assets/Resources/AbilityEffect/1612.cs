/*
 * Configures a large dark shotgun effect by loading muzzle, projectile and hit prefabs, storing
 * the projectile in shotgunEffectPrefab, and naming the shot and hit sound cues.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ダークギガ:ショットガン
internal class AbilityEffect_1612:AbilityEffect_ProcessMagicSHG
{
	/// <summary>
	/// Each prefab request finishes before the next starts, and each callback writes exactly one
	/// inherited field.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_SHOTGUN_MUZZLE_L", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_SHOTGUN_PROJECTILE_L", res => { shotgunEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_SHOTGUN_HIT_L", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_DARKGA_SHG_SHOT_01";
        hitSE = "COMBAT_DARKGA_SHG_HIT_01";

        yield return true;
    }
}
