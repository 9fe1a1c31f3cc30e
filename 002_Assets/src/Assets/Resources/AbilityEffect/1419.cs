/*
 * Configures a missile effect by loading muzzle, projectile and hit prefabs, with the projectile
 * stored in missileEffectPrefab, and naming the shot and hit sound cues.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// エアロJA:ミサイル
internal class AbilityEffect_1419:AbilityEffect_ProcessMagicMIS
{
	/// <summary>
	/// The prefabs load sequentially through nested coroutines, each lambda assigning one inherited
	/// field before the next load begins.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_MISSILE_MUZZLE_LL", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_MISSILE_PROJECTILE_LL", res => { missileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_MISSILE_HIT_LL", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_AEROJA_MIS_SHOT_01";
        hitSE = "COMBAT_AEROJA_MIS_HIT_01";

        yield return true;
    }
}
