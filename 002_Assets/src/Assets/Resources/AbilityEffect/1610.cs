/*
 * Configures a medium dark bomb effect using a single bomb prefab and a shot sound cue; no hit
 * prefab or hit cue is assigned in this override.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ダークラ:メガ爆弾
internal class AbilityEffect_1610:AbilityEffect_ProcessMagicBOM
{
	/// <summary>
	/// The one prefab load completes before the shot cue is set and the routine ends.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_BOMB_ROOT_M", res => { bombEffectPrefab = res; }));
        shotSE = "COMBAT_DARKRA_BOM_SHOT_01";
        yield return true;
    }
}
