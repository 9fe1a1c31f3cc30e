/*
 * Configures a shotgun effect by loading muzzle, projectile and hit prefabs and naming the shot
 * and hit sound cues; the projectile prefab goes into shotgunEffectPrefab rather than a projectile
 * field.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// エアロJA:ショットガン
internal class AbilityEffect_1417:AbilityEffect_ProcessMagicSHG
{
	/// <summary>
	/// Each prefab load is awaited in turn, so every field is written by its callback before the
	/// sound cue names are set.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_SHOTGUN_MUZZLE_LL", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_SHOTGUN_PROJECTILE_LL", res => { shotgunEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_SHOTGUN_HIT_LL", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_AEROJA_SHG_SHOT_01";
        hitSE = "COMBAT_AEROJA_SHG_HIT_01";

        yield return true;
    }
}
