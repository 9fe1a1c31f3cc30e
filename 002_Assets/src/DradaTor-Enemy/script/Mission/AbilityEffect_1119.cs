/*
 * Loads the _LL shotgun muzzle prefab, the spread prefab into shotgunEffectPrefab and the hit
 * prefab, one awaited load at a time, then sets the FIRAJA shotgun shot and hit sound keys.
 */
using UnityEngine;
using System.Collections;

// FIRAJA
internal class AbilityEffect_1119 : AbilityEffect_ProcessMagicSHG
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_SHOTGUN_MUZZLE_LL" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_SHOTGUN_PROJECTILE_LL" , (res)=>{
		shotgunEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_SHOTGUN_HIT_LL" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRAJA_SHG_SHOT_01";
		hitSE = "COMBAT_FIRAJA_SHG_HIT_01";

		yield return true;
	}
}
