/*
 * Loads only the bomb root prefab and a shot sound key for the bomb-style base; no hit prefab or
 * hit sound.
 */
using UnityEngine;
using System.Collections;

// FIRA
internal class AbilityEffect_1110 : AbilityEffect_ProcessMagicBOM
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_BOMB_ROOT_M" , (res)=>{
		bombEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRA_BOM_SHOT_01";

		yield return true;
	}
}
