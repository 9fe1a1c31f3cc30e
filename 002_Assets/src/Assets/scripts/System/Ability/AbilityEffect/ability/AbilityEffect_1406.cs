using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the RF base class's muzzle, projectile and hit prefabs in order, with each load completing
/// before the next starts, and then assigns the shot and hit sound keys.
/// </summary>
internal class AbilityEffect_1406 : AbilityEffect_ProcessMagicRF {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_RIFLE_MUZZLE_M", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_RIFLE_PROJECTILE_M", res => projectileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_RIFLE_HIT_M", res => hitEffectPrefab = res));

        shotSE = "COMBAT_AERORA_RF_SHOT_01";
		hitSE = "COMBAT_AERORA_RF_HIT_01";

		yield return true;
	}
}
