/*
 * Loads the muzzle prefab, the missile prefab into missileEffectPrefab and the hit prefab, each
 * awaited before the next, then sets the shot and hit sound keys the missile-style base uses.
 */
using UnityEngine;
using System.Collections;

// FIRA
internal class AbilityEffect_1109 : AbilityEffect_ProcessMagicMIS
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_MISSILE_MUZZLE_M" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_MISSILE_PROJECTILE_M" , (res)=>{
		missileEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_MISSILE_HIT_M" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRA_MIS_SHOT_01";
		hitSE = "COMBAT_FIRA_MIS_HIT_01";

		yield return true;
	}
}
