/*
 * Loads the ROK base class's muzzle, projectile and hit prefabs in sequence, and then stores the
 * shot and hit sound keys, a shot wait of 0.1 and a vertical target offset of 0.4 in inherited
 * fields.
 */
using UnityEngine;
using System.Collections;

internal class AbilityEffect_1318 : AbilityEffect_ProcessMagicROK {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_ROCKET_MUZZLE_LL", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_ROCKET_PROJECTILE_LL", res => projectileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("THUNDER_ROCKET_HIT_LL", res => hitEffectPrefab = res));

        shotSE = "COMBAT_THUNDAJA_ROK_SHOT_01";
		hitSE = "COMBAT_THUNDAJA_ROK_HIT_01";
		shotWaitTime = 0.1f;
		targetPosOffsetY = 0.4f;

		yield return true;
	}
}
