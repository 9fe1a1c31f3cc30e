/*
 * Loads the RF base class's muzzle, projectile and hit prefabs in sequence, each one stored by its
 * callback after its load coroutine finishes, and then sets the shot and hit sound keys.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1401 : AbilityEffect_ProcessMagicRF {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_RIFLE_MUZZLE_S", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_RIFLE_PROJECTILE_S", res => projectileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_RIFLE_HIT_S", res => hitEffectPrefab = res));

        shotSE = "COMBAT_AERO_RF_SHOT_01";
		hitSE = "COMBAT_AERO_RF_HIT_01";

		yield return true;
	}
}
