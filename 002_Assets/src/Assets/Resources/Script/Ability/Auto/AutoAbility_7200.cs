/*
 * Two auto abilities that attach a ChargeAttack or ChargeAbility buff at start, sized by the
 * ability's INTENSITY, before running the base start.
 */
using UnityEngine;

class AutoAbility_7201 : AutoAbility {
	protected override void StartAutoAbility( ){
		AttachAutoAbilityBuff(BattleBuffType.ChargeAttack, theAbility.INTENSITY );
		base.StartAutoAbility( );
	}
}

class AutoAbility_7202 : AutoAbility {
	protected override void StartAutoAbility( ){
		AttachAutoAbilityBuff(BattleBuffType.ChargeAbility, theAbility.INTENSITY );
		base.StartAutoAbility( );
	}
}
