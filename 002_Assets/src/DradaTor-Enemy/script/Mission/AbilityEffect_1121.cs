/*
 * Loads the _LL missile muzzle prefab, the missile prefab into missileEffectPrefab and the hit
 * prefab, each awaited before the next starts, then sets the FIRAJA missile shot and hit sound
 * keys.
 */
using UnityEngine;
using System.Collections;

// FIRAJA
internal class AbilityEffect_1121 : AbilityEffect_ProcessMagicMIS
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_MISSILE_MUZZLE_LL" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_MISSILE_PROJECTILE_LL" , (res)=>{
		missileEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_MISSILE_HIT_LL" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRAJA_MIS_SHOT_01";
		hitSE = "COMBAT_FIRAJA_MIS_HIT_01";

		yield return true;
	}
}
