/*
 * Fills the AbilityEffect_ProcessMagicHolyDark base with the flare muzzle, projectile and hit
 * prefabs, sets its sounds, a 0.5 second bomb wait and a 0.5 target Y offset, and clears
 * isHitEffectGround.
 */
using UnityEngine;
using System.Collections;

// FLARE
internal class AbilityEffect_1116 : AbilityEffect_ProcessMagicHolyDark
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FLARE_MAZZLE" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FLARE_PROJECTILE" , (res)=>{
		projectileEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FLARE_HIT" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FLARE_SHOT";
		hitSE = "COMBAT_FLARE_HIT";

		bombWaitTime = 0.5f;
		targetPosOffsetY = 0.5f;
		isHitEffectGround = false;

		yield return true;
	}
}
