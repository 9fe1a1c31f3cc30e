/*
 * Configures a large dark rocket effect by loading muzzle, projectile and hit prefabs, naming its
 * sound cues, and setting a shot wait time and a vertical target offset.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ダークギガ:ロケットランチャー
internal class AbilityEffect_1613:AbilityEffect_ProcessMagicROK
{
	/// <summary>
	/// The loads are awaited one after another, and the shot wait and offset are assigned once all
	/// the prefab fields are set.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_ROCKET_MUZZLE_L", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_ROCKET_PROJECTILE_L", res => { projectileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_ROCKET_HIT_L", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_DARKGA_ROK_SHOT_01";
        hitSE = "COMBAT_DARKGA_ROK_HIT_01";
        // These are the same values as in the small and medium dark rocket effects.
        shotWaitTime = 0.1f;
        targetPosOffsetY = 0.4f;

        yield return true;
    }
}
