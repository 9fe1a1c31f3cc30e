/*
 * Loads a muzzle, projectile and hit prefab for the HolyDarkLite base class one after another,
 * storing each by its callback, and then sets the shot and hit sound keys.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1323 : AbilityEffect_ProcessMagicHolyDarkLite {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("HOLY_MAZZLE", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_LITE_PROJECTILE", res => projectileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_LITE", res => hitEffectPrefab = res));

		shotSE = "COMBAT_HOLY_SHOT_L";
		hitSE = "COMBAT_HOLY_HIT_L";

		yield return true;
    }
}
