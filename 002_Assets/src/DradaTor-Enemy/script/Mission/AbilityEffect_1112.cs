/*
 * Loads the _L shotgun muzzle prefab, the spread prefab into shotgunEffectPrefab and the hit
 * prefab, one awaited call at a time, then sets the shotgun shot and hit sound keys.
 */
using UnityEngine;
using System.Collections;

// FIRAGA
internal class AbilityEffect_1112 : AbilityEffect_ProcessMagicSHG
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_SHOTGUN_MUZZLE_L" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_SHOTGUN_PROJECTILE_L" , (res)=>{
		shotgunEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_SHOTGUN_HIT_L" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRAGA_SHG_SHOT_01";
		hitSE = "COMBAT_FIRAGA_SHG_HIT_01";

		yield return true;
	}
}
