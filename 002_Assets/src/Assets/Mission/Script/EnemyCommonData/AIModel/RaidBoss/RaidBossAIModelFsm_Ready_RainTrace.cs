/// <summary>
/// The enemy ready machine cut down to three states: Init, InBattleWait and an End placed at index
/// 5, with indices 2 to 4 left null. Init reporting 0 moves to InBattleWait. InBattleWait reporting
/// 1 moves to End.
/// </summary>
internal class RaidBossAIModelFsm_Ready_RainTrace : MissionEnemyAIModelFsm_Ready_RainTrace
{
	internal RaidBossAIModelFsm_Ready_RainTrace(EnemyCommonData enemy)
		: base(enemy)
	{
	}

	protected override void CreateStateArray()
	{
		// The array stays six long so index 5 exists for End. The unused slots are never
		// transitioned to.
		stateArray = new AIFsmState[6];
		stateArray[0] = new AIFsmState_MissionEnemy_Ready_Init(enemy);
		stateArray[1] = new AIFsmState_MissionEnemy_Ready_InBattleWait();
		stateArray[5] = new AIFsmState_Utility_End();
	}

	protected override void TransitionCheck(int currentState, int transitionValue)
	{
		switch ((MissionEnemyAIModelFsm_Ready_RainTrace.State)currentState)
		{
		case MissionEnemyAIModelFsm_Ready_RainTrace.State.Init:
			if (transitionValue == 0)
			{
				TransitionState(1);
			}
			break;
		case MissionEnemyAIModelFsm_Ready_RainTrace.State.InBattleWait:
			if (transitionValue == 1)
			{
				TransitionState(5);
			}
			break;
		}
	}

	internal override string DebugLogText()
	{
		string text = base.DebugLogText();
		return "--RaidBossAIModelFsm_Ready_RainTrace--\n" + text;
	}
}
