/*
 * Configures a medium dark shotgun effect by loading muzzle, projectile and hit prefabs, with the
 * projectile stored in shotgunEffectPrefab, and naming the shot and hit sound cues.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ダークラ:ショットガン
internal class AbilityEffect_1607:AbilityEffect_ProcessMagicSHG
{
	/// <summary>
	/// Each prefab load is a nested coroutine awaited to completion, so the fields are written one
	/// at a time in the order shown.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_SHOTGUN_MUZZLE_M", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_SHOTGUN_PROJECTILE_M", res => { shotgunEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_SHOTGUN_HIT_M", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_DARKRA_SHG_SHOT_01";
        hitSE = "COMBAT_DARKRA_SHG_HIT_01";

        yield return true;
    }
}
