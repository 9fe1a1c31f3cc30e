/*
 * Loads the single ULTIMA prefab and three wait times; when the base calls the two overrides it
 * spawns the effect at the user with a sound, then deals element damage to enemies in range.
 */
using UnityEngine;
using System.Collections;

// ULTIMA
internal class AbilityEffect_1001 : AbilityEffect_ProcessMagicSimple
{

	//=====
	// リソースの読み込み
	//=====
	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine( AbilityEffectDefinition.GetEffectPrefabCoroutine( "ULTIMA" , (res)=>{
		magicEffectPrefab = res; } ) );

		magicEffectStartWaitTime = 0.0f;
		effectOnTargetWaitTime = 0.2f;
		endWaitTime = 0.7f;

		yield return true;
	}


	//=====
	// 術エフェクトの生成
	//=====
	protected override void ProcessMagicEffect()
	{
		MissionController missionController = MissionController.Instance;
		// Spawned under the parent of the mission controller's transform, at the user's position
		// with no rotation.
		Utility.Instantiate( missionController.transform.parent.gameObject , magicEffectPrefab , User.Position , Quaternion.identity );
		SoundUtility.PlaySE( User.gameObject , "COMBAT_ULTIMA" );
	}


	//=====
	// 対象への効果処理
	//=====
	protected override void ProcessEffectOnTarget()
	{
		EffectOnTarget( new AbilityEffect.EffectParam(
			                AbilityEffect.EffectType.ElementDamage , AbilityEffect.EffectTargetType.EnemyRange
		                ) );
	}
}
