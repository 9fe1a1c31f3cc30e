/*
 * Configures a medium dark rifle effect by loading muzzle, projectile and hit prefabs into
 * inherited fields and naming the shot and hit sound cues.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ダークラ:ライフル
internal class AbilityEffect_1606:AbilityEffect_ProcessMagicRF
{
	/// <summary>
	/// Loads are awaited in sequence, each lambda filling the hand, projectile or hit field before
	/// the next request.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_RIFLE_MUZZLE_M", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_RIFLE_PROJECTILE_M", res => { projectileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_RIFLE_HIT_M", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_DARKRA_RF_SHOT_01";
        hitSE = "COMBAT_DARKRA_RF_HIT_01";

        yield return true;
    }
}
