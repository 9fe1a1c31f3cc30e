/// <summary>
/// Runs a nested raid-boss attack machine as one battle state. Start always builds and starts a
/// fresh machine, with no target or special-attack checks. Update ticks it and reports transition
/// value 3 once it ends.
/// </summary>
internal class AIFsmState_RaidBoss_Battle_AttackSequence : AIFsmState
{
	private EnemyCommonData enemy;

	private RaidBossAIModelFsm_BattleAttack_RainTrace attackAI;

	internal AIFsmState_RaidBoss_Battle_AttackSequence(EnemyCommonData enemy)
		: base("AttackSequence")
	{
		this.enemy = enemy;
	}

	internal override void Init()
	{
		base.Init();
		// Null until Start, so Update skips the nested machine before then.
		attackAI = null;
	}

	internal override void Start()
	{
		base.Start();
		attackAI = new RaidBossAIModelFsm_BattleAttack_RainTrace(enemy);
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
