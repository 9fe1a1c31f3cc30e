/*
 * Fills the SHG base class's hand, shotgun and hit prefab fields by running three load coroutines
 * one after another, and then sets the shot and hit sound keys before its final yield.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1317 : AbilityEffect_ProcessMagicSHG {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_SHOTGUN_MUZZLE_LL", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_SHOTGUN_PROJECTILE_LL", res => shotgunEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_SHOTGUN_HIT_LL", res => hitEffectPrefab = res));

        shotSE = "COMBAT_THUNDAJA_SHG_SHOT_01";
		hitSE = "COMBAT_THUNDAJA_SHG_HIT_01";

		yield return true;
	}
}
