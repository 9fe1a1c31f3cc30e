/*
 * Marks the card passed in for break-sight damage on arrival.
 */
using UnityEngine;

internal class AbilityEffect_0201 : AbilityEffect_ProcessPlayerWeaponSightCardAttack
{

	//=====
	// カードの設定
	//=====
	internal override void CardSetting( ref AceCardProjectile card )
	{

		card.breakingSight = true;

	}
}
