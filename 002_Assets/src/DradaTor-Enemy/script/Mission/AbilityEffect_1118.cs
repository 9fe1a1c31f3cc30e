/*
 * Loads the _LL rifle muzzle, projectile and hit prefabs for the rifle-style base, each load
 * awaited before the next, then sets the FIRAJA rifle shot and hit sound keys.
 */
using UnityEngine;
using System.Collections;

// FIRAJA
internal class AbilityEffect_1118 : AbilityEffect_ProcessMagicRF
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_RIFLE_MUZZLE_LL" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_RIFLE_PROJECTILE_LL" , (res)=>{
		projectileEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_RIFLE_HIT_LL" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRAJA_RF_SHOT_01";
		hitSE = "COMBAT_FIRAJA_RF_HIT_01";

		yield return true;
	}
}
