using UnityEngine;
using System.Collections;

/// <summary>
/// Fills the SHG base class's hand, shotgun and hit prefab fields through three sequential load
/// coroutines, and then sets the shot and hit sound keys before the final yield.
/// </summary>
internal class AbilityEffect_1407 : AbilityEffect_ProcessMagicSHG {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_SHOTGUN_MUZZLE_M", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_SHOTGUN_PROJECTILE_M", res => shotgunEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_SHOTGUN_HIT_M", res => hitEffectPrefab = res));

        shotSE = "COMBAT_AERORA_SHG_SHOT_01";
		hitSE = "COMBAT_AERORA_SHG_HIT_01";

		yield return true;
	}
}
