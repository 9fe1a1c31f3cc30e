/*
 * Loads the _S rocket muzzle, projectile and hit prefabs in sequence, sets the rocket sound keys,
 * then a 0.1 second shot wait and a 0.3 target Y offset for the rocket-style base.
 */
using UnityEngine;
using System.Collections;

// FIRA(ROK強化)
internal class AbilityEffect_1103 : AbilityEffect_ProcessMagicROK
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_ROCKET_MUZZLE_S" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_ROCKET_PROJECTILE_S" , (res)=>{
		projectileEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_ROCKET_HIT_S" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRE_ROK_SHOT_01";
		hitSE = "COMBAT_FIRE_ROK_HIT_01";

		shotWaitTime = 0.1f;

		targetPosOffsetY = 0.3f;

		yield return true;
	}
}
