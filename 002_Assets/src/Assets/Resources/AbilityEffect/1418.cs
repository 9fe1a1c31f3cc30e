/*
 * Configures a rocket effect by loading muzzle, projectile and hit prefabs and naming its sound
 * cues, then assigning a shot wait time and a vertical target offset.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// エアロJA:ロケット
internal class AbilityEffect_1418:AbilityEffect_ProcessMagicROK
{
	/// <summary>
	/// The loads are awaited one after another, and every field, timing values included, is set
	/// before the routine's last yield.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_ROCKET_MUZZLE_LL", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_ROCKET_PROJECTILE_LL", res => { projectileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_ROCKET_HIT_LL", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_AEROJA_ROK_SHOT_01";
        hitSE = "COMBAT_AEROJA_ROK_HIT_01";

        // Both numbers are fixed here, with no check or computation.
        shotWaitTime = 0.25f;
        targetPosOffsetY = 0.3f;

        yield return true;
    }
}
