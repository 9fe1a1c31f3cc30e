/*
 * Loads the muzzle, projectile and hit prefabs for the RF base class in sequence, each one
 * assigned by its callback once loaded, and then sets the shot and hit sound keys before the final
 * yield.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1311 : AbilityEffect_ProcessMagicRF {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_RIFLE_MUZZLE_L", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_RIFLE_PROJECTILE_L", res => projectileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_RIFLE_HIT_L", res => hitEffectPrefab = res));

        shotSE = "COMBAT_THUNDAGA_SHG_SHOT_01";
        hitSE = "COMBAT_THUNDAGA_RF_HIT_01";

        yield return true;
	}
}
