/// <summary>
/// Battle-phase state machine for a raid boss that loops ActionStart, AttackDelayWait, GetTarget,
/// AttackSequence and back to ActionStart. It begins at GetTarget, so the first cycle skips
/// ActionStart and AttackDelayWait. Before the normal mapping, TransitionCheck returns at once
/// while in Die, making Die final, and sends a dead enemy straight to Die from any other state;
/// unlike the mission-enemy battle machine it has no damage, paralysis or breaking-sight handling.
/// A state moves on only when it signals its own Transition value.
/// </summary>
internal class RaidBossAIModelFsm_Battle_RainTrace : AIModelFsm
{

    internal enum State
    {
        ActionStart = 0,
        AttackDelayWait,
        GetTarget,
        AttackSequence,
        Die,

        Max
    }

    internal enum Transition
    {
        ActionStartEnd = 0,
        AttackDelayWaitEnd,
        GetTargetEnd,
        AttackSequenceEnd,
    }

    protected EnemyCommonData enemy;

    //----------------------------------------------------
    internal RaidBossAIModelFsm_Battle_RainTrace(EnemyCommonData enemy) :
        base((int)State.GetTarget)
    {
        this.enemy = enemy;
    }

    //----------------------------------------------------
    protected override void CreateStateArray()
    {
        stateArray = new AIFsmState[(int)State.Max];
        stateArray[(int)State.ActionStart] = new AIFsmState_RaidBoss_Battle_ActionStart();
        stateArray[(int)State.AttackDelayWait] = new AIFsmState_RaidBoss_Battle_AttackDelayWait(enemy);
        stateArray[(int)State.GetTarget] = new AIFsmState_RaidBoss_Battle_GetTarget(enemy);
        stateArray[(int)State.AttackSequence] = new AIFsmState_RaidBoss_Battle_AttackSequence(enemy);
        stateArray[(int)State.Die] = new AIFsmState_RaidBoss_Battle_Die(enemy);
    }

    //----------------------------------------------------
    protected override void TransitionCheck(int currentState, int transitionValue)
    {
        if (currentState == (int)State.Die)
        {
            return;
        }

        if (enemy.IsDead() == true)
        {
            TransitionState((int)State.Die);
            return;
        }

        // 通常遷移
        switch ((State)currentState)
        {
            case State.ActionStart:
                if (transitionValue == (int)Transition.ActionStartEnd)
                {
                    TransitionState((int)State.AttackDelayWait);
                }
                break;
            case State.AttackDelayWait:
                if (transitionValue == (int)Transition.AttackDelayWaitEnd)
                {
                    TransitionState((int)State.GetTarget);
                }
                break;
            case State.GetTarget:
                if (transitionValue == (int)Transition.GetTargetEnd)
                {
                    TransitionState((int)State.AttackSequence);
                }
                break;
            case State.AttackSequence:
                if (transitionValue == (int)Transition.AttackSequenceEnd)
                {
                    TransitionState((int)State.ActionStart);
                }
                break;
        }
    }

    #region テキスト表示

    //----------------------------------------------------
    internal override string DebugLogText()
    {
        string text = base.DebugLogText();
        text = "--RaidBossAIModelFsm_Battle_RainTrace--\n" + text;
        return text;
    }

    #endregion テキスト表示
};
