/*
 * Three auto abilities that check HP every frame once started, keeping a Protect, Shell or Regen
 * buff attached while HP is above zero and HP over HP_MAX is at most 0.4, and detaching it
 * otherwise.
 */
using UnityEngine;

class AutoAbility_6401 : AutoAbility {
	internal override void Update(){
		if( IsStarted ){
			// IsEnableAutoAbilityBuff guards both branches, so the buff is attached once on
			// entering the threshold and detached once on leaving it; for example 30 of 100 HP
			// attaches, while full HP or zero HP detaches.
			if( attribute.HP > 0 && attribute.HP / attribute.HP_MAX <= 0.4f  ){
				if( !IsEnableAutoAbilityBuff() ){
					AttachAutoAbilityBuff(BattleBuffType.Protect, theAbility.INTENSITY);
				}
			}else{
				if( IsEnableAutoAbilityBuff() ){
					DetachAutoAbilityBuff();
				}											
			}		
		}
	}
}

class AutoAbility_6402 : AutoAbility {
	internal override void Update(){
		if( IsStarted ){
			if( attribute.HP > 0 && attribute.HP / attribute.HP_MAX <= 0.4f  ){
				if( !IsEnableAutoAbilityBuff() ){
					AttachAutoAbilityBuff(BattleBuffType.Shell, theAbility.INTENSITY);
				}
			}else{
				if( IsEnableAutoAbilityBuff() ){
					DetachAutoAbilityBuff();
				}											
			}		
		}

	}
}

class AutoAbility_6403 : AutoAbility {
	internal override void Update(){
		if( IsStarted ){
			if( attribute.HP > 0 && attribute.HP / attribute.HP_MAX <= 0.4f  ){
				if( !IsEnableAutoAbilityBuff() ){
					AttachAutoAbilityBuff(BattleBuffType.Regen, theAbility.INTENSITY);
				}
			}else{
				if( IsEnableAutoAbilityBuff() ){
					DetachAutoAbilityBuff();
				}											
			}		
		}	
	}
}
