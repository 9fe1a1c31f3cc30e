/*
 * Waits between attacks for a raid character that is auto-attacking and free to move. In the
 * Concentration stance it holds the concentration animation, buff and effect and faces the target.
 * If the character is the mission's player in a raid, it also raises raid_battle_start. Otherwise
 * it runs the attack-delay counter and shows idle animations, and once the delay has elapsed and
 * no breaking attack is playing, it clears the attacked flags and sets TransitionValue to 0.
 */
using UnityEngine;

internal class AIFsmState_RaidPlayer_BattleAttack_Idle : AIFsmState
{
	PlayerCharacterOnMission character;

	internal AIFsmState_RaidPlayer_BattleAttack_Idle(PlayerCharacterOnMission character)
		: base("Idle")
	{
		this.character = character;
	}

	internal override void Update (float deltaTime)
	{
		base.Update (deltaTime);

		if ( character.state == PlayerCharacterOnMission.PlayerState.AutoAttacking && character.cannotMove == false ) {
			if (character.combatStance == PlayerCharacterOnMission.CombatStance.Concentration) {
				if( MissionController.Instance.raidMission ){
					// Only the mission's own player raises raid_battle_start, and only while it is
					// still false.
					if (MissionController.Instance.thePlayer == character &&  RaidMissionController.Instance.raid_battle_start == false){
						RaidMissionController.Instance.raid_battle_start = true;
					}
				}

				if (character.isPlayingConcentrationAnimation() == false) {
					character.RequestPlayAnimation (PlayerCharacterOnMission.Animation.Concentration_Start);
					// The buff is attached only when not already enabled, so repeated
					// Concentration_Start requests do not stack it.
					if (character.IsEnableBuff (BattleBuffType.Concentration) == false) {
						character.AttachBuff (BattleBuffType.Concentration, 0, 0f);
					}

					character.StartConcentrationEffect ();
				}

				character.SetLookAt (character.targetEnemy.Position);
			} else {
				// 何もしてない間に攻撃フラグが立ってしまったらすぐに攻撃するため、
				// ここで攻撃間隔分カウントさせておく
				if ( character.timeAfterLastAttack < character.attribute.GetAttackDelay() ) {
					character.timeAfterLastAttack += deltaTime;
				} else {
					character.timeAfterLastAttack = character.attribute.GetAttackDelay();
				}

				if (character.isPlayingConcentrationAnimation ()) {
					character.RequestPlayAnimation (PlayerCharacterOnMission.Animation.Concentration_End);
					character.DestroyMagicEffects ();
				}

				if (
					character.isPlayingIdleAnimation () == false &&
					character.isPlayingConcentrationAnimation () == false &&
					character.isPlayingConcentrationStartEndAnimation () == false) {
					character.RequestPlayAnimation (PlayerCharacterOnMission.Animation.Idle);
				}

				// 攻撃して遷移
				if ( character.state == PlayerCharacterOnMission.PlayerState.AutoAttacking &&
				    character.timeAfterLastAttack >= character.attribute.GetAttackDelay() &&
				    	character.isPlayingBreakingAttackAnimation() == false ) {
					character.attackedStatus = false;
					character.attackedAnimationStatus = false;
					TransitionValue = 0;
				}
			}
		}
	}
}
