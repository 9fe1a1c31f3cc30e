/*
 * Abilities 6505 and 6506 attach a Finisher or LifeStealer buff once, at start, before the base
 * start runs; 6508 instead checks HP each frame and keeps a DarkAvenger buff attached only while
 * HP is above zero and at or below 0.4 of HP_MAX.
 */
using UnityEngine;

class AutoAbility_6505 : AutoAbility {
	protected override void StartAutoAbility()
	{
		AttachAutoAbilityBuff(BattleBuffType.Finisher, theAbility.INTENSITY);
		base.StartAutoAbility( );
	}
}

class AutoAbility_6506 : AutoAbility {
	protected override void StartAutoAbility()
	{
		AttachAutoAbilityBuff(BattleBuffType.LifeStealer, theAbility.INTENSITY);
		base.StartAutoAbility( );
	}
}

class AutoAbility_6508 : AutoAbility {
	internal override void Update(){
		if( IsStarted ){
			if( attribute.HP > 0 && attribute.HP / attribute.HP_MAX <= 0.4f  ){
				if( !IsEnableAutoAbilityBuff() ){
					AttachAutoAbilityBuff(BattleBuffType.DarkAvenger, theAbility.INTENSITY);
				}
			}else{
				if( IsEnableAutoAbilityBuff() ){
					DetachAutoAbilityBuff();
				}											
			}		
		}	
	}
}
