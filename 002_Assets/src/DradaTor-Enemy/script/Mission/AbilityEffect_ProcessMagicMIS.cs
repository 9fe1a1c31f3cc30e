/*
 * Loads the _S missile muzzle prefab, the missile prefab into missileEffectPrefab and the hit
 * prefab, each awaited in turn, then sets the missile shot and hit sound keys for the
 * missile-style base.
 */
using UnityEngine;
using System.Collections;

// FIRA(MIS強化)
internal class AbilityEffect_1104 : AbilityEffect_ProcessMagicMIS
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_MISSILE_MUZZLE_S" , (res)=>{
		handEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_MISSILE_PROJECTILE_S" , (res)=>{
		missileEffectPrefab = res; } ) );
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_MISSILE_HIT_S" , (res)=>{
		hitEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRE_MIS_SHOT_01";
		hitSE = "COMBAT_FIRE_MIS_HIT_01";

		yield return true;
	}
}
