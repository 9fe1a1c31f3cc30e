/*
 * Loads the _LL bomb root prefab into the bomb-style base and sets only a shot sound key, no hit
 * sound.
 */
using UnityEngine;
using System.Collections;

// FIRAJA
internal class AbilityEffect_1122 : AbilityEffect_ProcessMagicBOM
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_BOMB_ROOT_LL" , (res)=>{
		bombEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRAJA_BOM_SHOT_01";

		yield return true;
	}
}
