/*
 * Loads the rocket-style base's muzzle, projectile and hit prefabs one after another, sets its
 * shot and hit sound keys, then its shot wait time and target Y offset.
 */
using UnityEngine;
using System.Collections;

// FIRA
internal class AbilityEffect_1108: AbilityEffect_ProcessMagicROK
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_ROCKET_MUZZLE_M" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_ROCKET_PROJECTILE_M" , (res)=>{
		projectileEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_ROCKET_HIT_M" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRA_ROK_SHOT_01";
		hitSE = "COMBAT_FIRA_ROK_HIT_01";

		// 0.1 seconds here, while the _L and _LL rocket variants set 0.25.
		shotWaitTime = 0.1f;

		targetPosOffsetY = 0.3f;

		yield return true;
	}
}
