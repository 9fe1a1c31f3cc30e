/*
 * Four auto abilities that each attach one cool-time-cut buff at start: attack, kill sight,
 * ability kill or overkill. Each buff takes its strength from the ability's INTENSITY, and the
 * buff is attached before the base start runs.
 */
using UnityEngine;

class AutoAbility_7001 : AutoAbility {
	protected override void StartAutoAbility( ){
		AttachAutoAbilityBuff(BattleBuffType.AttackCoolTimeCut, theAbility.INTENSITY );
		base.StartAutoAbility( );
	}
}
class AutoAbility_7002 : AutoAbility {
	protected override void StartAutoAbility( ){
		AttachAutoAbilityBuff(BattleBuffType.KillSightCoolTimeCut, theAbility.INTENSITY );
		base.StartAutoAbility( );
	}
}
class AutoAbility_7003 : AutoAbility {
	protected override void StartAutoAbility( ){
		AttachAutoAbilityBuff(BattleBuffType.AbilityKillCoolTimeCut, theAbility.INTENSITY );
		base.StartAutoAbility( );
	}
}
class AutoAbility_7004 : AutoAbility {
	protected override void StartAutoAbility( ){
		AttachAutoAbilityBuff(BattleBuffType.OverKillCoolTimeCut, theAbility.INTENSITY );
		base.StartAutoAbility( );
	}
}
