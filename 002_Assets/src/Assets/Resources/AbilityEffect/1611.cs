/*
 * Configures a large dark rifle effect by loading muzzle, projectile and hit prefabs into
 * inherited fields and naming the shot and hit sound cues.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ダークギガ:ライフル
internal class AbilityEffect_1611:AbilityEffect_ProcessMagicRF
{
	/// <summary>
	/// The three loads run as awaited nested coroutines, so the hand, projectile and hit fields
	/// fill in order before the cues are set.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_RIFLE_MUZZLE_L", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_RIFLE_PROJECTILE_L", res => { projectileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_RIFLE_HIT_L", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_DARKGA_RF_SHOT_01";
        hitSE = "COMBAT_DARKGA_RF_HIT_01";

        yield return true;
    }
}
