/*
 * Loads only the bomb root prefab for the BOM base class and then sets a shot sound key, leaving
 * the hit sound unassigned.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1405 : AbilityEffect_ProcessMagicBOM {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_BOMB_ROOT_S", res => bombEffectPrefab = res));

        shotSE = "COMBAT_AERO_BOM_SHOT_01";
        yield return true;
	}
}
