/*
 * Configures a gravity effect by loading muzzle, projectile and hit prefabs, using the dark shot
 * and hit sound cues, and setting a bomb wait time and a bomb effect time.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

internal class AbilityEffect_1506:AbilityEffect_ProcessMagicGravity
{
    private Vector3 targetPos;

	/// <summary>
	/// The loads run sequentially, each lambda storing its prefab, and both timing values are in
	/// place before the final yield.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("GRAVITY_MAZZLE", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("GRAVITY_PROJECTILE", res => { projectileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("GRAVITY_HIT", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_DARK_SHOT";
        hitSE = "COMBAT_DARK_HIT";
        // These are the same two timing values that the dark ray effect assigns.
        bombWaitTime = 0.9f;
        bombEffectTime = 1.3f;

        yield return true;
    }
}
