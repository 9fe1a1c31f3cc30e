/*
 * Loads the RF base class's muzzle, projectile and hit prefabs in order, with each load finishing
 * before the next begins, and then assigns the shot and hit sound keys and yields once more.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1316 : AbilityEffect_ProcessMagicRF {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_RIFLE_MUZZLE_LL", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_RIFLE_PROJECTILE_LL", res => projectileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_RIFLE_HIT_LL", res => hitEffectPrefab = res));

        shotSE = "COMBAT_THUNDAJA_RF_SHOT_01";
        hitSE = "COMBAT_THUNDAJA_RF_HIT_01";

        yield return true;
	}

}
