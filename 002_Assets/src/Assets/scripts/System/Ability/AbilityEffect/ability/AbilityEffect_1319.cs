/*
 * Loads the muzzle, missile projectile and hit prefabs for the MIS base class, waiting for each
 * load to finish before starting the next, and then sets the shot and hit sound keys.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1319 : AbilityEffect_ProcessMagicMIS {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_MISSILE_MUZZLE_LL", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_MISSILE_PROJECTILE_LL", res => missileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_MISSILE_HIT_LL", res => hitEffectPrefab = res));

		shotSE = "COMBAT_THUNDAJA_MIS_SHOT_01";
        hitSE = "COMBAT_THUNDAJA_MIS_HIT_01";

		yield return true;
	}
}
