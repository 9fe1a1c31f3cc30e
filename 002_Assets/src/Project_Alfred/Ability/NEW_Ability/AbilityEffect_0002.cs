/*
 * Limit-break effect that loads a root effect prefab in advance. When it fires, it spawns that
 * prefab at the user, plays a sound, heals the whole company and attaches the benediction buff.
 * Releasing resources destroys the spawned object.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_0002 : AbilityEffect_ProcessLimitBreak
{
	private GameObject rootEffectPrefab = null;
	private GameObject rootEffectObject = null;

	internal override void OnDestroy()
	{
		rootEffectPrefab = null;
		base.OnDestroy();
	}

	protected override IEnumerator LoadResources()
	{
		// EffectOn instantiates whatever prefab this callback stored.
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BENEDICTION_R", delegate(GameObject res)
		{
			rootEffectPrefab = res;
		}));
		yield return true;
	}

	protected override void ReleaseResources()
	{
		if(rootEffectObject != null){
			Destroy(rootEffectObject);
		}
	}

	protected override void EffectOn()
	{
		MissionController missionController = MissionController.Instance;
		Transform userTransform = User.transform;
		// Parented under the mission controller's parent object, at the user's position, with no
		// rotation.
		rootEffectObject = Utility.Instantiate(missionController.transform.parent.gameObject, rootEffectPrefab, userTransform.position, Quaternion.identity);
		SoundUtility.PlaySE(User.gameObject, "COMBAT_MEGAMINOSYUKUFUKU");
		AbilityEffect.EffectParam effectparam = new AbilityEffect.EffectParam(AbilityEffect.EffectType.HealingAll, AbilityEffect.SubEffectType.BuffAttach, AbilityEffect.EffectTargetType.CompanyAll, BattleBuffType.LimitBreakBenediction);
		EffectOnTarget(effectparam);
	}
}
