/*
 * Swaps this ability for an AdditionalMagicEffect component on the same object, copying intensity,
 * duration and ratio and setting a Freeze debuff, then runs the base start and removes itself.
 */
using UnityEngine;
using System;

class AutoAbility_6202 : AutoAbility {
	protected override void StartAutoAbility()
	{
	AdditionalMagicEffect component = gameObject.AddComponent<AdditionalMagicEffect>();
	component.elementID = 2;
	component.intensity = theAbility.INTENSITY;
	component.duration  = theAbility.DURATION;
	component.ratio     = theAbility.INCIDENCE_RATIO;
	component.debuffType  = BattleDebuffType.Freeze;
	base.StartAutoAbility();
	UnityEngine.Object.Destroy(this);
	}
}
