/*
 * Plugs into the simple magic process to remove every debuff from the whole company. LoadResources
 * fetches the hand and spell prefabs one after another and sets the timings. ProcessMagicEffect
 * shows the spell at each member's root and plays a sound, and ProcessEffectOnTarget applies the
 * detach.
 */
using System.Collections;
using UnityEngine;

internal class AbilityEffect_4202 : AbilityEffect_ProcessMagicSimple
{
	public AbilityEffect_4202()
	{
	}

	protected override IEnumerator LoadResources()
	{
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("ESUNA_HAND", delegate(GameObject res)
		{
			this.handEffectPrefab = res;
		}));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("ESUNA", delegate(GameObject res)
		{
			this.magicEffectPrefab = res;
		}));
		// The timings are assigned only after both prefab loads have finished.
		this.magicEffectStartWaitTime = 0.2f;
		this.effectOnTargetWaitTime = 1f;
		this.endWaitTime = 1.2f;
		yield return true;
	}

	protected override void ProcessMagicEffect()
	{
		AbilityEffect.EffectParam param = new AbilityEffect.EffectParam(AbilityEffect.EffectType.None, AbilityEffect.EffectTargetType.CompanyAll);
		param.SetupTargetEffect(this.magicEffectPrefab, AbilityEffect.VisualEffectTarget.Root, null);
		this.EffectOnTarget(param);
		SoundUtility.PlaySE(base.User.gameObject, "COMBAT_ESNA_LV2");
	}

	protected override void ProcessEffectOnTarget()
	{
		// The effect type is None, so this parameter only carries the BuffDetach sub-effect,
		// applied with DebuffAll to every company member.
		AbilityEffect.EffectParam param = new AbilityEffect.EffectParam(AbilityEffect.EffectType.None, AbilityEffect.SubEffectType.BuffDetach, AbilityEffect.EffectTargetType.CompanyAll, BattleMultiDebuffType.DebuffAll);
		this.EffectOnTarget(param);
	}
}
