/*
 * Configures a large dark bomb effect using a single bomb prefab and a shot sound cue; no hit
 * prefab or hit cue is set here.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ダークギガ:メガ爆弾
internal class AbilityEffect_1615:AbilityEffect_ProcessMagicBOM
{
	/// <summary>
	/// The bomb prefab load is awaited in full before the shot cue is assigned and the routine
	/// yields its final value.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_BOMB_ROOT_L", res => { bombEffectPrefab = res; }));
        shotSE = "COMBAT_DARKGA_BOM_SHOT_01";
        yield return true;
    }
}
