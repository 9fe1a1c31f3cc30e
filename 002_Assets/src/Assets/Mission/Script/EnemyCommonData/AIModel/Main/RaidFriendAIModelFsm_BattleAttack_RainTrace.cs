/// <summary>
/// Runs one attack round for a raid friend, using only raid idle, friend ability attack, raid auto
/// attack, check target and end. Unlike the parent, a dead target is checked before the switch, so
/// it redirects from every state. The ability decision is made once per round, and Start clears its
/// flag before base Start.
/// </summary>
internal class RaidFriendAIModelFsm_BattleAttack_RainTrace : MissionPlayerAIModelFsm_BattleAttack_RainTrace
{
	private bool isCheckedAbilityUse;

	internal RaidFriendAIModelFsm_BattleAttack_RainTrace(PlayerCharacterOnMission character)
		: base(character)
	{
	}

	internal override void Start()
	{
		isCheckedAbilityUse = false;
		base.Start();
	}

	protected override void CreateStateArray()
	{
		// Slots 1 and 3 remain null because no transition here leads to them.
		stateArray = new AIFsmState[7];
		stateArray[0] = new AIFsmState_RaidPlayer_BattleAttack_Idle(character);
		stateArray[2] = new AIFsmState_RaidFriend_BattleAttack_AbilityAttack(character);
		stateArray[4] = new AIFsmState_RaidPlayer_BattleAttack_AutoAttack(character);
		stateArray[5] = new AIFsmState_MissionPlayer_BattleAttack_CheckTarget(character);
		stateArray[6] = new AIFsmState_Utility_End();
	}

	protected override void TransitionCheck(int currentState, int transitionValue)
	{
		bool targetValid = true;
		EnemyCommonData target = character.targetEnemy;
		// A target that exists, is dead and shows no attack animation sends the machine to
		// CheckTarget, whatever the current state. A null target passes.
		if ((UnityEngine.Object)target != (UnityEngine.Object)null && !target.alive && !character.isPlayingAttackAnimation())
		{
			targetValid = false;
		}
		if (!targetValid)
		{
			TransitionState(5);
			return;
		}
		switch ((MissionPlayerAIModelFsm_BattleAttack_RainTrace.State)currentState)
		{
		case MissionPlayerAIModelFsm_BattleAttack_RainTrace.State.Idle:
		case MissionPlayerAIModelFsm_BattleAttack_RainTrace.State.AutoAttack:
		{
			bool useAbility = false;
			// Only the first check after Start decides. Later checks fall through to the idle and
			// auto-attack transitions.
			if (!isCheckedAbilityUse)
			{
				if (MissionController.Instance.openingRaidBattle && !RaidMissionController.Instance.openingRaidBattleUltemaFlag)
				{
					useAbility = false;
				}
				else if (character.ability.abilitySlots.Length > 0)
				{
					// For Enemy-model characters or an opening raid battle, an ability is used
					// whenever one is available within a fifth of ATTACK_DELAY since the last
					// attack. For example, a delay of 1.5 allows 0.3.
					if (character.modelType == CharacterModelType.Enemy || MissionController.Instance.openingRaidBattle)
					{
						if (character.timeAfterLastAttack < character.attribute.ATTACK_DELAY * 0.2f && character.ability.IsAnyAvailable())
						{
							useAbility = true;
						}
					}
					else if (character.timeAfterLastAttack < character.attribute.ATTACK_DELAY * 0.2f && character.ability.IsAnyAvailable() && UnityEngine.Random.Range(0, 100) < 40)
					{
						// Other models also need a draw of 0 to 39 from Random.Range(0, 100),
						// which is 40 percent.
						useAbility = true;
					}
				}
				isCheckedAbilityUse = true;
			}
			if (useAbility)
			{
				character.SetState(PlayerCharacterOnMission.PlayerState.PrepareAbility);
				TransitionState(2);
				break;
			}
			if (currentState == 0 && transitionValue == 0)
			{
				TransitionState(4);
			}
			if (currentState == 4 && transitionValue == 4)
			{
				TransitionState(5);
			}
			break;
		}
		case MissionPlayerAIModelFsm_BattleAttack_RainTrace.State.AbilityAttack:
			if (transitionValue == 2)
			{
				TransitionState(5);
			}
			break;
		case MissionPlayerAIModelFsm_BattleAttack_RainTrace.State.CheckTarget:
			if (transitionValue == 5)
			{
				TransitionState(6);
			}
			break;
		}
	}

	internal override string DebugLogText()
	{
		string text = base.DebugLogText();
		return "--RaidFriendAIModelFsm_BattleAttack_RainTrace--\n" + text;
	}
}
