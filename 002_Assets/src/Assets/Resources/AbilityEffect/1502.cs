/*
 * Configures a dark ray effect by loading muzzle, projectile and hit prefabs, naming its sound
 * cues, and setting a bomb wait time and a bomb effect time.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ダークレイ
internal class AbilityEffect_1502:AbilityEffect_ProcessMagicHolyDarkRay
{
	/// <summary>
	/// The prefab loads are awaited one at a time, and all fields, including both timings, are
	/// written before the final yield.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_MAZZLE", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_PROJECTILE", res => { projectileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_HIT_L", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_DARK_SHOT";
        hitSE = "COMBAT_DARK_HIT";
        // These two timing values are the same as those set in the gravity effect.
        bombWaitTime = 0.9f;
        bombEffectTime = 1.3f;

        yield return true;
    }
}
