/*
 * Loads the _S rifle muzzle, projectile and hit prefabs into the rifle-style base, one awaited
 * load at a time, then sets the rifle shot and hit sound keys before the final yield.
 */
using UnityEngine;
using System.Collections;

// FIRA(RF強化)
internal class AbilityEffect_1101 : AbilityEffect_ProcessMagicRF
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_RIFLE_MUZZLE_S" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_RIFLE_PROJECTILE_S" , (res)=>{
		projectileEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_RIFLE_HIT_S" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRE_RF_SHOT_01";
		hitSE = "COMBAT_FIRE_RF_HIT_01";

		yield return true;
	}

}
