/// <summary>
/// Runs a nested raid-friend attack machine as one battle state. Start may put a living target's
/// attacker into auto-attacking with normal guard, then builds and starts a new attack machine.
/// Each Update ticks that machine and reports transition value 3 when it reaches its end.
/// </summary>
internal class AIFsmState_RaidFriend_Battle_AttackSequence : AIFsmState
{
	private PlayerCharacterOnMission character;

	private RaidFriendAIModelFsm_BattleAttack_RainTrace attackAI;

	internal AIFsmState_RaidFriend_Battle_AttackSequence(PlayerCharacterOnMission character)
		: base("AttackSequence")
	{
		this.character = character;
	}

	internal override void Init()
	{
		base.Init();
		// Null until Start, so an Update before Start skips the nested machine.
		attackAI = null;
	}

	internal override void Start()
	{
		base.Start();
		// Unity's overloaded equality treats a destroyed target as null here.
		if ((UnityEngine.Object)character.targetEnemy != (UnityEngine.Object)null && character.targetEnemy.alive && character.isUseSpecialAttack(false, true))
		{
			character.SetState(PlayerCharacterOnMission.PlayerState.AutoAttacking);
			character.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_NORMAL);
		}
		attackAI = new RaidFriendAIModelFsm_BattleAttack_RainTrace(character);
		attackAI.Initialize();
		attackAI.Start();
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		if (attackAI != null)
		{
			attackAI.Update(deltaTime);
			if (attackAI.IsEnd())
			{
				TransitionValue = 3;
			}
		}
	}

	internal override string DebugLogText()
	{
		string text = base.DebugLogText() + "\n";
		if (attackAI != null)
		{
			text += attackAI.DebugLogText();
		}
		return text;
	}
}
