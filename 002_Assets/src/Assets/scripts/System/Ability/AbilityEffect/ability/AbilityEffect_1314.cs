/*
 * Loads the muzzle, missile and hit prefabs into the MIS base class's fields in sequence through
 * callbacks, waiting on each nested coroutine, and then assigns the shot and hit sound keys.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1314 : AbilityEffect_ProcessMagicMIS {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_MISSILE_MUZZLE_L", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_MISSILE_PROJECTILE_L", res => missileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_MISSILE_HIT_L", res => hitEffectPrefab = res));

        shotSE = "COMBAT_THUNDAGA_MIS_SHOT_01";
		hitSE = "COMBAT_THUNDAGA_MIS_HIT_01";

		yield return true;
	}
}
