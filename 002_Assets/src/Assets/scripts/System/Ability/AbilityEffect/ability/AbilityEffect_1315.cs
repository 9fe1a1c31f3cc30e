/*
 * Loads only the bomb root prefab for the BOM base class and then sets a shot sound key, leaving
 * the hit sound unassigned.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1315 : AbilityEffect_ProcessMagicBOM {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_BOMB_ROOT_L", res => bombEffectPrefab = res));

        shotSE = "COMBAT_THUNDAGA_BOM_SHOT_01";
        yield return true;
	}
}
