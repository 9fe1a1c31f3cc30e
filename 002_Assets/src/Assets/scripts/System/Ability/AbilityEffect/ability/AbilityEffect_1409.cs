using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the muzzle, missile projectile and hit prefabs for the MIS base class, waiting for each
/// load coroutine to finish, and then sets the shot and hit sound keys.
/// </summary>
internal class AbilityEffect_1409 : AbilityEffect_ProcessMagicMIS {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_MISSILE_MUZZLE_M", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_MISSILE_PROJECTILE_M", res => missileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_MISSILE_HIT_M", res => hitEffectPrefab = res));

        shotSE = "COMBAT_AERORA_MIS_SHOT_01";
		hitSE = "COMBAT_AERORA_MIS_HIT_01";

		yield return true;
	}
}
