/*
 * Configures a rifle effect by loading its muzzle, projectile and hit prefabs into the hand,
 * projectile and hit fields, then naming the shot and hit sound cues.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// エアロJA:ライフル
internal class AbilityEffect_1416:AbilityEffect_ProcessMagicRF
{
	/// <summary>
	/// The three loads run as nested coroutines, one at a time, each callback writing its field
	/// before the next load starts.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_RIFLE_MUZZLE_LL", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_RIFLE_PROJECTILE_LL", res => { projectileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_RIFLE_HIT_LL", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_AEROJA_RF_SHOT_01";
        hitSE = "COMBAT_AEROJA_RF_HIT_01";

        yield return true;
    }
}
