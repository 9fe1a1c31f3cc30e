/*
 * Configures a medium dark rocket effect by loading muzzle, projectile and hit prefabs, naming its
 * sound cues, and setting a shot wait time and a vertical target offset.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ダークラ:ロケットランチャー
internal class AbilityEffect_1608:AbilityEffect_ProcessMagicROK
{
	/// <summary>
	/// The prefab loads run sequentially, and the two numeric settings are written after all three
	/// prefab fields are filled.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_ROCKET_MUZZLE_M", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_ROCKET_PROJECTILE_M", res => { projectileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_ROCKET_HIT_M", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_DARKRA_ROK_SHOT_01";
        hitSE = "COMBAT_DARKRA_ROK_HIT_01";
        // These values match those in the small and large dark rocket effects.
        shotWaitTime = 0.1f;
        targetPosOffsetY = 0.4f;

        yield return true;
    }
}
