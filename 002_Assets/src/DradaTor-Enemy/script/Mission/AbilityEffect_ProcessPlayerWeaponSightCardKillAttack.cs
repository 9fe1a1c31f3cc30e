/*
 * Marks the card passed in for kill-sight damage on arrival.
 */
using UnityEngine;

internal class AbilityEffect_0202 : AbilityEffect_ProcessPlayerWeaponSightCardAttack
{

	//=====
	// カードの設定
	//=====
	internal override void CardSetting( ref AceCardProjectile card )
	{

		card.killSight = true;

	}
}
