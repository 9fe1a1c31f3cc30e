/*
 * Configures a small dark rifle effect by loading muzzle, projectile and hit prefabs into
 * inherited fields and naming the shot and hit sound cues.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ダークJA:ライフル
internal class AbilityEffect_1601:AbilityEffect_ProcessMagicRF
{
	/// <summary>
	/// Each prefab load is awaited before the next begins, so the hand, projectile and hit fields
	/// fill in that order.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_RIFLE_MUZZLE_S", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_RIFLE_PROJECTILE_S", res => { projectileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_RIFLE_HIT_S", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_DARK_RF_SHOT_01";
        hitSE = "COMBAT_DARK_RF_HIT_01";

        yield return true;
    }
}
