/*
 * Readies a raid NPC for its job ability in one Update. It sets the auto-attacking state and
 * normal guard, and retargets to the EnemyCommonData on the current target's game object. It then
 * sets TransitionValue 0, on which the model FSM moves to the Ability state.
 */
using UnityEngine;

internal class AIFsmState_RaidOtherNpcJobAbility_Ability_Init : AIFsmState
{
	internal AIFsmState_RaidOtherNpcJobAbility_Ability_Init(PlayerCharacterOnMission character) : base("Init")
	{
		this.character = character;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		this.character.SetState(PlayerCharacterOnMission.PlayerState.AutoAttacking);
		this.character.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_NORMAL);
		if (this.character.GetTarget() != null)
		{
			GameObject gameObject = this.character.GetTarget().gameObject;
			if (gameObject != null)
			{
				this.character.ChangeTarget(gameObject.GetComponent<EnemyCommonData>(), false);
			}
		}
		this.TransitionValue = 0;
	}

	private PlayerCharacterOnMission character;
}
