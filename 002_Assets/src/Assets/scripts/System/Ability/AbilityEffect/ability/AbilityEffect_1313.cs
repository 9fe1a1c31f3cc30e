/*
 * Loads the ROK base class's muzzle, projectile and hit prefabs one at a time, and then writes the
 * sound keys, a shot wait of 0.1 and a vertical target offset of 0.4 into inherited fields.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1313 : AbilityEffect_ProcessMagicROK {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_ROCKET_MUZZLE_L", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_ROCKET_PROJECTILE_L", res => projectileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_ROCKET_HIT_L", res => hitEffectPrefab = res));

		shotSE = "COMBAT_THUNDAGA_ROK_SHOT_01";
		hitSE = "COMBAT_THUNDAGA_ROK_HIT_01";
		shotWaitTime = 0.1f;
		targetPosOffsetY = 0.4f;

		yield return true;
	}
}
