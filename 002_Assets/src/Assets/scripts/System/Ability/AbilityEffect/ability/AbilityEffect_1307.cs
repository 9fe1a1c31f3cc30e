/*
 * Loads the muzzle, shotgun projectile and hit effect prefabs for the SHG base class one after
 * another, storing each through its callback, and then sets the shot and hit sound keys before the
 * last yield.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1307 : AbilityEffect_ProcessMagicSHG {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_SHOTGUN_MUZZLE_M", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_SHOTGUN_PROJECTILE_M", res => shotgunEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_SHOTGUN_HIT_M", res => hitEffectPrefab = res));

		shotSE = "COMBAT_THUNDARA_SHG_SHOT_01";
	    hitSE = "COMBAT_THUNDARA_SHG_HIT_01";

		yield return true;
    }
}
