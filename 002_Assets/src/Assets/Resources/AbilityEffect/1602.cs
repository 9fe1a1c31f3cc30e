/*
 * Configures a small dark shotgun effect by loading muzzle, projectile and hit prefabs, with the
 * projectile stored in shotgunEffectPrefab, and naming the shot and hit sound cues.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ダークJA:ショットガン
internal class AbilityEffect_1602:AbilityEffect_ProcessMagicSHG
{
	/// <summary>
	/// The three nested loads run one after another, each callback writing its field before the
	/// sound cue names are set.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_SHOTGUN_MUZZLE_S", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_SHOTGUN_PROJECTILE_S", res => { shotgunEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_SHOTGUN_HIT_S", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_DARK_SHG_SHOT_01";
        hitSE = "COMBAT_DARK_SHG_HIT_01";

        yield return true;
    }
}
