/*
 * Loads the _L rocket muzzle, projectile and hit prefabs in sequence and sets the rocket sound
 * keys, then gives the rocket-style base a 0.25 second shot wait and a 0.3 target Y offset.
 */
using UnityEngine;
using System.Collections;

// FIRAGA
internal class AbilityEffect_1113 : AbilityEffect_ProcessMagicROK
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_ROCKET_MUZZLE_L" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_ROCKET_PROJECTILE_L" , (res)=>{
		projectileEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_ROCKET_HIT_L" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRAGA_ROK_SHOT_01";
		hitSE = "COMBAT_FIRAGA_ROK_HIT_01";

		shotWaitTime = 0.25f;
		targetPosOffsetY = 0.3f;

		yield return true;
	}
}
