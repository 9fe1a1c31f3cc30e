/*
 * Loads the _L bomb root prefab into the bomb-style base and sets only a shot sound key, no hit
 * sound.
 */
using UnityEngine;
using System.Collections;

// FIRAGA
internal class AbilityEffect_1115 : AbilityEffect_ProcessMagicBOM
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_BOMB_ROOT_L" , (res)=>{
		bombEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRAGA_BOM_SHOT_01";

		yield return true;
	}
}
