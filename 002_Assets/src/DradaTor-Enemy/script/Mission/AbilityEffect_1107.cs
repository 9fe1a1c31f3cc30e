/*
 * Fills the shotgun-style base with its muzzle prefab, its spread prefab (stored in
 * shotgunEffectPrefab rather than a projectile field) and its hit prefab, each load awaited in
 * turn, then sets both sound keys.
 */
using UnityEngine;
using System.Collections;

// FIRA
internal class AbilityEffect_1107 : AbilityEffect_ProcessMagicSHG
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_SHOTGUN_MUZZLE_M" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_SHOTGUN_PROJECTILE_M" , (res)=>{
		shotgunEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_SHOTGUN_HIT_M" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRA_ROK_SHOT_01";
		hitSE = "COMBAT_FIRA_SHG_HIT_01";

		yield return true;
	}
}
