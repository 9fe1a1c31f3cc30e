/*
 * Loads the SHG base class's muzzle, shotgun projectile and hit prefabs one after another through
 * callbacks, and then sets the shot and hit sound keys before the last yield.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1402 : AbilityEffect_ProcessMagicSHG {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_SHOTGUN_MUZZLE_S", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_SHOTGUN_PROJECTILE_S", res => shotgunEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_SHOTGUN_HIT_S", res => hitEffectPrefab = res));

        shotSE = "COMBAT_AERO_SHG_SHOT_01";
        hitSE = "COMBAT_AERO_SHG_HIT_01";

		yield return true;
	}
}
