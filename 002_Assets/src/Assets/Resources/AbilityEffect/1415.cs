/*
 * Configures a bomb effect with only one prefab, loaded into bombEffectPrefab, and a shot sound
 * cue; no hit prefab or hit cue is assigned here.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// エアロBOM
internal class AbilityEffect_1415:AbilityEffect_ProcessMagicBOM
{
	/// <summary>
	/// The bomb prefab load is awaited in full before the sound cue is set and the routine yields
	/// its final value.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("AERO_BOMB_ROOT_L", res => { bombEffectPrefab = res; }));
        shotSE = "COMBAT_AEROGA_BOM_SHOT_01";
        yield return true;
    }
}
