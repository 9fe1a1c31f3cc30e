/*
 * Loads the ROK base class's muzzle, projectile and hit prefabs one at a time, with each result
 * stored by its callback, and then sets the sound keys and two shot tuning values.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1308 : AbilityEffect_ProcessMagicROK {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_ROCKET_MUZZLE_M", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_ROCKET_PROJECTILE_M", res => projectileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_ROCKET_HIT_M", res => hitEffectPrefab = res));

        shotSE = "COMBAT_THUNDARA_ROK_SHOT_01";
        hitSE = "COMBAT_THUNDARA_ROK_HIT_01";
        // A shot wait of 0.1 and a vertical target offset of 0.3 go into inherited fields.
        shotWaitTime = 0.1f;
        targetPosOffsetY = 0.3f;

        yield return true;
    }
}
