using System.Collections;
using System.Collections.Generic;
using RAIN.BehaviorTrees;
using CParamDef = RAIN.BehaviorTrees.BTCustomParameterDefinition;
using CParamType = RAIN.BehaviorTrees.BTCustomParameterDefinition.CustomParameterType;
using UnityEngine;

// ダークJA:長距離ミサイル
internal class AbilityEffect_1604:AbilityEffect_ProcessMagicMIS
{
	/// <summary>
	/// Each nested load completes before the next starts, so every prefab field is set before the
	/// cue names are assigned.
	/// </summary>
	protected override IEnumerator LoadResources()
    {
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_MISSILE_MUZZLE_S", res => { handEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_MISSILE_PROJECTILE_S", res => { missileEffectPrefab = res; }));
        yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("DARK_MISSILE_HIT_S", res => { hitEffectPrefab = res; }));
        shotSE = "COMBAT_DARK_MIS_SHOT_01";
        hitSE = "COMBAT_DARK_MIS_HIT_01";

        yield return true;
    }
}
