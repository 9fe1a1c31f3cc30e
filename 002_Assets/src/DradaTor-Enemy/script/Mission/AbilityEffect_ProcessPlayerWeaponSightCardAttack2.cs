/*
 * Marks the card for break-sight damage plus a particular-part break on arrival.
 */
using UnityEngine;

internal class AbilityEffect_0203 : AbilityEffect_ProcessPlayerWeaponSightCardAttack
{

	//=====
	// カードの設定
	//=====
	internal override void CardSetting( ref AceCardProjectile card )
	{

		card.adHocEffect = true;

	}
}
