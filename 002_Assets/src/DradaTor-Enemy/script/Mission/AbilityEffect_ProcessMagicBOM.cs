/*
 * Loads the _S bomb root prefab for the bomb-style base and sets its shot sound key; no hit sound
 * is set.
 */
using UnityEngine;
using System.Collections;

// FIRA(BOM強化)
internal class AbilityEffect_1105 : AbilityEffect_ProcessMagicBOM
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "FIRE_BOMB_ROOT_S" , (res)=>{
		bombEffectPrefab = res; } ) );

		shotSE = "COMBAT_FIRE_BOM_SHOT_01";

		yield return true;
	}
}
