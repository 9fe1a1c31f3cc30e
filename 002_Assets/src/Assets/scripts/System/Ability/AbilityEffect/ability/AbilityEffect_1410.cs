using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the single bomb root prefab for the BOM base class and sets only a shot sound key, with no
/// hit sound assigned.
/// </summary>
internal class AbilityEffect_1410 : AbilityEffect_ProcessMagicBOM {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_BOMB_ROOT_M", res => bombEffectPrefab = res));

        shotSE = "COMBAT_AERORA_BOM_SHOT_01";
        yield return true;
	}
}
