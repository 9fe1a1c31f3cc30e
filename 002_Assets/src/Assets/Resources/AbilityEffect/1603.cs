/*
 * Configures a small dark rocket effect by loading muzzle, projectile and hit prefabs, naming its
 * sound cues, and setting a shot wait time and a vertical target offset.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ダークJA:ロケットランチャー
internal class AbilityEffect_1603:AbilityEffect_ProcessMagicROK
{
	/// <summary>
	/// The loads are awaited in order, and the timing and offset values are assigned after every
	/// prefab field has been written.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_ROCKET_MUZZLE_S", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_ROCKET_PROJECTILE_S", res => { projectileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_ROCKET_HIT_S", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_DARK_ROK_HIT_01";
        hitSE = "COMBAT_DARK_ROK_HIT_01";
        shotWaitTime = 0.1f;
        targetPosOffsetY = 0.4f;

        yield return true;
    }
}
