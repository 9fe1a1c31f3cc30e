/*
 * Configures a missile effect: three effect prefabs (muzzle, projectile, hit) are loaded into
 * inherited fields and the shot and hit sound cue names are set, all inside the one LoadResources
 * override.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// エアロMIS
internal class AbilityEffect_1414:AbilityEffect_ProcessMagicMIS
{
	/// <summary>
	/// Each StartCoroutine is awaited before the next begins, so the prefabs load one after
	/// another, and each lambda stores its result in the matching inherited field.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_MISSILE_MUZZLE_L", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_MISSILE_PROJECTILE_L", res => { missileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_MISSILE_HIT_L", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_AEROGA_MIS_SHOT_01";
        hitSE = "COMBAT_AEROGA_MIS_HIT_01";

        yield return true;
    }
}
