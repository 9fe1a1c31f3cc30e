/*
 * Configures a bomb effect with a single bomb prefab and a shot sound cue; no hit prefab or hit
 * cue is set in this override.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// エアロJA:メガ爆弾
internal class AbilityEffect_1420:AbilityEffect_ProcessMagicBOM
{
	/// <summary>
	/// The one prefab load finishes before the sound cue is assigned and the routine ends.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_BOMB_ROOT_LL", res => { bombEffectPrefab = res; }));
        shotSE = "COMBAT_AEROJA_BOM_SHOT_01";
        yield return true;
    }
}
