/*
 * Loads the muzzle, missile and hit prefabs for the MIS base class in order, waiting on each
 * nested coroutine, and then assigns the shot and hit sound keys before yielding once more.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1404 : AbilityEffect_ProcessMagicMIS {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_MISSILE_MUZZLE_S", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_MISSILE_PROJECTILE_S", res => missileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_MISSILE_HIT_S", res => hitEffectPrefab = res));

		shotSE = "COMBAT_AERO_MIS_SHOT_01";
	    hitSE = "COMBAT_AERO_MIS_HIT_01";

		yield return true;
	}
}
