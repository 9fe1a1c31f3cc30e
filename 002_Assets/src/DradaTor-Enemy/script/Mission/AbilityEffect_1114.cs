/*
 * Loads the _L missile muzzle prefab, the missile prefab into missileEffectPrefab and the hit
 * prefab, each awaited in turn, then sets the missile shot and hit sound keys.
 */
using UnityEngine;
using System.Collections;

// FIRAGA
internal class AbilityEffect_1114 : AbilityEffect_ProcessMagicMIS
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_MISSILE_MUZZLE_L" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_MISSILE_PROJECTILE_L" , (res)=>{
		missileEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_MISSILE_HIT_L" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRAGA_MIS_SHOT_01";
		hitSE = "COMBAT_FIRAGA_MIS_HIT_01";

		yield return true;
	}
}
