/*
 * Loads the _S shotgun muzzle prefab, the spread prefab into shotgunEffectPrefab and the hit
 * prefab, each awaited before the next, then sets the shotgun shot and hit sound keys.
 */
using UnityEngine;
using System.Collections;

// FIRA(SHG強化)
internal class AbilityEffect_1102 : AbilityEffect_ProcessMagicSHG
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_SHOTGUN_MUZZLE_S" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_SHOTGUN_PROJECTILE_S" , (res)=>{
		shotgunEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_SHOTGUN_HIT_S" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRE_SHG_SHOT_01";
		hitSE = "COMBAT_FIRE_SHG_HIT_01";

		yield return true;
	}
}
