/*
 * Five auto abilities that each attach one on-hit status buff at start: poison, blind, paralyze,
 * silence or slow attack. Each buff takes its strength from the ability's INTENSITY, and in every
 * class here the buff is attached before base.StartAutoAbility runs.
 */
using UnityEngine;

class AutoAbility_6601 : AutoAbility {
	protected override void StartAutoAbility()
	{
		AttachAutoAbilityBuff(BattleBuffType.PoisonAttack, theAbility.INTENSITY );
		base.StartAutoAbility( );
	}
}

class AutoAbility_6602 : AutoAbility {
	protected override void StartAutoAbility()
	{
		AttachAutoAbilityBuff(BattleBuffType.BlindAttack, theAbility.INTENSITY );
		base.StartAutoAbility( );
	}
}

class AutoAbility_6603 : AutoAbility {
	protected override void StartAutoAbility()
	{
		AttachAutoAbilityBuff(BattleBuffType.ParalyzeAttack, theAbility.INTENSITY );
		base.StartAutoAbility( );
	}
}

class AutoAbility_6604 : AutoAbility {
	protected override void StartAutoAbility()
	{
		AttachAutoAbilityBuff(BattleBuffType.SilenceAttack, theAbility.INTENSITY );
		base.StartAutoAbility( );
	}
}

class AutoAbility_6605 : AutoAbility {
	protected override void StartAutoAbility()
	{
		AttachAutoAbilityBuff(BattleBuffType.SlowAttack, theAbility.INTENSITY );
		base.StartAutoAbility( );
	}
}
