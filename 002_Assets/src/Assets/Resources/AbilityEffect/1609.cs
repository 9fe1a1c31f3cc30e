/*
 * Configures a medium dark long-range missile effect by loading muzzle, projectile and hit
 * prefabs, with the projectile going into missileEffectPrefab, and naming the shot and hit sound
 * cues.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ダークラ:長距離ミサイル
internal class AbilityEffect_1609:AbilityEffect_ProcessMagicMIS
{
	/// <summary>
	/// Each load is awaited before the next begins, so every prefab field has been assigned before
	/// the cue names are set.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_MISSILE_MUZZLE_M", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_MISSILE_PROJECTILE_M", res => { missileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_MISSILE_HIT_M", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_DARKRA_MIS_SHOT_01";
        hitSE = "COMBAT_DARKRA_MIS_HIT_01";

        yield return true;
    }
}
