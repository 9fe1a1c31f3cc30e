using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the ROK base class's muzzle, projectile and hit prefabs one at a time, and then sets the
/// sound keys and two shot tuning values.
/// </summary>
internal class AbilityEffect_1413 : AbilityEffect_ProcessMagicROK {
    protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_ROCKET_MUZZLE_L", res => handEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_ROCKET_PROJECTILE_L", res => projectileEffectPrefab = res));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_ROCKET_HIT_L", res => hitEffectPrefab = res));

        shotSE = "COMBAT_AEROGA_ROK_SHOT_01";
		hitSE = "COMBAT_AEROGA_ROK_HIT_01";
		// The shot wait is 0.25 and the vertical target offset is 0.3, both stored in inherited
		// fields.
		shotWaitTime = 0.25f;
		targetPosOffsetY = 0.3f;

		yield return true;
	}
}
