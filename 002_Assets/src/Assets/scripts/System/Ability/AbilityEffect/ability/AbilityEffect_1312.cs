/*
 * Fills the SHG base class's hand, shotgun and hit effect prefab fields by running three load
 * coroutines one after another, and then sets the shot and hit sound keys and yields one last
 * time.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1312 : AbilityEffect_ProcessMagicSHG {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_SHOTGUN_MUZZLE_L", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_SHOTGUN_PROJECTILE_L", res => shotgunEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_SHOTGUN_HIT_L", res => hitEffectPrefab = res));

        shotSE = "COMBAT_THUNDAGA_SHG_SHOT_01";
        hitSE = "COMBAT_THUNDAGA_SHG_HIT_01";

        yield return true;
	}
}
