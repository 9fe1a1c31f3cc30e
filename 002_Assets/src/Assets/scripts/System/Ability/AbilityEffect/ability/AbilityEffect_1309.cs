/*
 * Loads the muzzle, missile projectile and hit prefabs for the MIS base class, waiting for each
 * load coroutine to finish before it starts the next, and then sets the shot and hit sound keys.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1309 : AbilityEffect_ProcessMagicMIS {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_MISSILE_MUZZLE_M", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_MISSILE_PROJECTILE_M", res => missileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_MISSILE_HIT_M", res => hitEffectPrefab = res));

        shotSE = "COMBAT_THUNDARA_MIS_SHOT_01";
		hitSE = "COMBAT_THUNDARA_MIS_HIT_01";

		yield return true;
    }
}
