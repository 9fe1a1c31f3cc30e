/*
 * Loads the _LL rocket muzzle, projectile and hit prefabs in sequence, sets the FIRAJA rocket
 * sound keys, then gives the rocket-style base a 0.25 second shot wait and a 0.3 target Y offset.
 */
using UnityEngine;
using System.Collections;

// FIRAJA
internal class AbilityEffect_1120 : AbilityEffect_ProcessMagicROK
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_ROCKET_MUZZLE_LL" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_ROCKET_PROJECTILE_LL" , (res)=>{
		projectileEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_ROCKET_HIT_LL" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRAJA_ROK_SHOT_01";
		hitSE = "COMBAT_FIRAJA_ROK_HIT_01";

		shotWaitTime = 0.25f;
		targetPosOffsetY = 0.3f;

		yield return true;
	}
}
