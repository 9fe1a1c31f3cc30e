/*
 * Loads the muzzle, projectile and hit prefabs into the rifle-style base's fields, one awaited
 * load at a time, then sets the shot and hit sound keys before the final yield.
 */
using UnityEngine;
using System.Collections;

// FIRA
internal class AbilityEffect_1106 : AbilityEffect_ProcessMagicRF
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_RIFLE_MUZZLE_M" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_RIFLE_PROJECTILE_M" , (res)=>{
		projectileEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_RIFLE_HIT_M" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRA_RF_SHOT_01";
		hitSE = "COMBAT_FIRA_RF_HIT_01";

		yield return true;
	}
}
