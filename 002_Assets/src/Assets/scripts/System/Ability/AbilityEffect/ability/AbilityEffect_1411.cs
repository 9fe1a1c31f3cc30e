using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the RF base class's muzzle, projectile and hit prefabs in sequence, storing each through
/// its callback, and then assigns the shot and hit sound keys and yields once more.
/// </summary>
internal class AbilityEffect_1411 : AbilityEffect_ProcessMagicRF {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_RIFLE_MUZZLE_L", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_RIFLE_PROJECTILE_L", res => projectileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_RIFLE_HIT_L", res => hitEffectPrefab = res));

        shotSE = "COMBAT_AEROGA_RF_SHOT_01";
		hitSE = "COMBAT_AEROGA_RF_HIT_01";

		yield return true;
	}

}
