/*
 * Loads the _L rifle muzzle, projectile and hit prefabs for the rifle-style base, each load
 * finishing before the next begins, then sets the FIRAGA rifle shot and hit sound keys.
 */
using UnityEngine;
using System.Collections;

// FIRAGA
internal class AbilityEffect_1111 : AbilityEffect_ProcessMagicRF
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_RIFLE_MUZZLE_L" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_RIFLE_PROJECTILE_L" , (res)=>{
		projectileEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_RIFLE_HIT_L" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRAGA_RF_SHOT_01";
		hitSE = "COMBAT_FIRAGA_RF_HIT_01";

		yield return true;
	}
}
