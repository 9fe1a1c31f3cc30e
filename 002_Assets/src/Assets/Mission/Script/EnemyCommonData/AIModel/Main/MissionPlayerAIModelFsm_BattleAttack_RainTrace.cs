/*
 * Runs one attack round as a seven-state machine. Idle and AutoAttack choose the next state from
 * the character's current state. Each special attack returns to CheckTarget, and CheckTarget leads
 * to End, which IsEnd reports. Each state reports its own index as the transition value, so every
 * check pairs state N with value N.
 */
using System;

internal class MissionPlayerAIModelFsm_BattleAttack_RainTrace : AIModelFsm
{
	/// <summary>
	/// These values index stateArray, and Max and Num both equal 7, its length.
	/// </summary>
	internal enum State
	{
		Idle,
		LimitBreakAttack,
		AbilityAttack,
		SightAttack,
		AutoAttack,
		CheckTarget,
		End,
		Max,
		Num = Max,
	}

	internal enum Transition
	{
		IdleEnd,
		LimitBreakAttackEnd,
		AbilityAttackEnd,
		SightAttackEnd,
		AutoAttackEnd,
		CheckTargetEnd,
		/// <summary>
		/// AttackEnd shares the value 4 with AutoAttackEnd.
		/// </summary>
		AttackEnd = AutoAttackEnd,
	}

	protected PlayerCharacterOnMission character;

	internal MissionPlayerAIModelFsm_BattleAttack_RainTrace(PlayerCharacterOnMission character)
		: base(0)
	{
		this.character = character;
	}

	protected override void CreateStateArray()
	{
		stateArray = new AIFsmState[7];
		stateArray[0] = new AIFsmState_MissionPlayer_BattleAttack_Idle(character);
		stateArray[1] = new AIFsmState_MissionPlayer_BattleAttack_LimitBreakAttack(character);
		stateArray[2] = new AIFsmState_MissionPlayer_BattleAttack_AbilityAttack(character);
		stateArray[3] = new AIFsmState_MissionPlayer_BattleAttack_SightAttack(character);
		stateArray[4] = new AIFsmState_MissionPlayer_BattleAttack_AutoAttack(character);
		stateArray[5] = new AIFsmState_MissionPlayer_BattleAttack_CheckTarget(character);
		stateArray[6] = new AIFsmState_Utility_End();
	}

	protected override void TransitionCheck(int currentState, int transitionValue)
	{
		switch ((State)currentState)
		{
		case State.Idle:
		case State.AutoAttack:
			// A target change with a target set idles the character and goes straight to
			// CheckTarget, skipping the dead-target check.
			if (character.state == PlayerCharacterOnMission.PlayerState.ChangingTarget && character.targetEnemy != null)
			{
				character.SetState(PlayerCharacterOnMission.PlayerState.Idle);
				TransitionState(5);
			}
			else
			{
				bool targetValid = true;
				EnemyCommonData target = character.targetEnemy;
				// A null target is not treated as invalid here. Only a dead target with no attack
				// animation playing is.
				if ((UnityEngine.Object)target != (UnityEngine.Object)null && !target.alive && !character.isPlayingAttackAnimation())
				{
					targetValid = false;
				}
				if (!targetValid)
				{
					TransitionState(5);
				}
				else if (character.state == PlayerCharacterOnMission.PlayerState.LimitBreak)
				{
					// LimitBreak, PrepareAbility and BreakingAttack map to states 1, 2 and 3,
					// checked in that order.
					TransitionState(1);
				}
				else if (character.state == PlayerCharacterOnMission.PlayerState.PrepareAbility)
				{
					TransitionState(2);
				}
				else if (character.state == PlayerCharacterOnMission.PlayerState.BreakingAttack)
				{
					TransitionState(3);
				}
				else
				{
					// With no special state, idle ending (0) leads to auto attack and auto attack
					// ending (4) leads to CheckTarget.
					if (currentState == 0 && transitionValue == 0)
					{
						TransitionState(4);
					}
					if (currentState == 4 && transitionValue == 4)
					{
						TransitionState(5);
					}
				}
			}
			break;
		case State.LimitBreakAttack:
			if (transitionValue == 1)
			{
				TransitionState(5);
			}
			break;
		case State.AbilityAttack:
			if (transitionValue == 2)
			{
				TransitionState(5);
			}
			break;
		case State.SightAttack:
			if (transitionValue == 3)
			{
				TransitionState(5);
			}
			break;
		case State.CheckTarget:
			if (transitionValue == 5)
			{
				TransitionState(6);
			}
			break;
		}
	}

	internal bool IsEnd()
	{
		// State 6 is End, reached only after CheckTarget reports 5.
		return CurrentState == 6;
	}

	internal override string DebugLogText()
	{
		string text = base.DebugLogText();
		return "--MissionPlayerAIModelFsm_BattleAttack_RainTrace--\n" + text;
	}
}
