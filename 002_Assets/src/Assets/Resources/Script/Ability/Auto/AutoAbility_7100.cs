/*
 * Attaches an AttackCombo buff of the ability's INTENSITY once at start.
 */
using UnityEngine;

class AutoAbility_7101 : AutoAbility {
	protected override void StartAutoAbility( ){
		AttachAutoAbilityBuff(BattleBuffType.AttackCombo, theAbility.INTENSITY );
		base.StartAutoAbility( );
	}
}
