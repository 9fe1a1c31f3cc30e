/*
 * Loads the single bomb root prefab for the BOM base class and sets only a shot sound key, so no
 * hit sound is assigned.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1320 : AbilityEffect_ProcessMagicBOM {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_BOMB_ROOT_LL", res => bombEffectPrefab = res));

        shotSE = "COMBAT_THUNDAJA_BOM_SHOT_01";
        yield return true;
    }
}
