/*
 * Configures the largest-tier dark rifle effect by loading muzzle, projectile and hit prefabs into
 * inherited fields and naming the shot and hit sound cues.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ダークJA１０:ライフル
internal class AbilityEffect_1616:AbilityEffect_ProcessMagicRF
{
	/// <summary>
	/// Each prefab load is awaited before the next begins, so the hand, projectile and hit fields
	/// are written in that order before the cues.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_RIFLE_MUZZLE_LL", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_RIFLE_PROJECTILE_LL", res => { projectileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_RIFLE_HIT_LL", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_DARKJA_RF_SHOT_01";
        hitSE = "COMBAT_DARKJA_RF_HIT_01";

        yield return true;
    }
}
