/*
 * Ready-phase state machine for a mission enemy that runs strictly in order: Init builds the
 * enemy's UI, InBattleWait waits for the battle to begin, StartCameraWait waits for the start
 * camera, BattleStartAfterWaitTime pauses 0.2 s, MoveBattleFieldInWait walks the enemy inside the
 * walls, and End is final. Each state hands over only when it signals its own Transition value;
 * any other value leaves the current state running.
 */
using UnityEngine;


internal class MissionEnemyAIModelFsm_Ready_RainTrace : AIModelFsm
{

    internal enum State
    {
        Init = 0,
        InBattleWait,
        StartCameraWait,
        BattleStartAfterWaitTime,
        MoveBattleFieldInWait,
        End,

        /// <summary>
        /// Max is the state count and sizes stateArray, so new states must go before it.
        /// </summary>
        Max
    }

    /// <summary>
    /// Transition values are a separate numbering from State values and are compared only against
    /// transitionValue, so InitEnd and Init both being 0 does not clash.
    /// </summary>
    internal enum Transition
    {
        InitEnd = 0,
        InBattleWaitEnd,
        StartCameraWaitEnd,
        BattleStartAfterWaitTimeEnd,
        MoveBattleFieldInWaitEnd,
    }

    protected EnemyCommonData enemy;

    //----------------------------------------------------
    internal MissionEnemyAIModelFsm_Ready_RainTrace(EnemyCommonData enemy) :
        base((int)State.Init)
    {
        this.enemy = enemy;
    }

    //----------------------------------------------------
    protected override void CreateStateArray()
    {
        stateArray = new AIFsmState[(int)State.Max];
        stateArray[(int)State.Init] = new AIFsmState_MissionEnemy_Ready_Init(enemy);
        stateArray[(int)State.InBattleWait] = new AIFsmState_MissionEnemy_Ready_InBattleWait();
        stateArray[(int)State.StartCameraWait] = new AIFsmState_MissionEnemy_Ready_StartCameraWait();
        // The generic wait state is handed both the delay and the Transition value this FSM
        // expects from it.
        stateArray[(int)State.BattleStartAfterWaitTime] = new AIFsmState_Utility_WaitTime(0.2f,
            (int)MissionEnemyAIModelFsm_Ready_RainTrace.Transition.BattleStartAfterWaitTimeEnd);
        stateArray[(int)State.MoveBattleFieldInWait] = new AIFsmState_MissionEnemy_Ready_MoveBattleFieldInWait(enemy);
        stateArray[(int)State.End] = new AIFsmState_Utility_End();
    }

    //----------------------------------------------------
    protected override void TransitionCheck(int currentState, int transitionValue)
    {
        switch ((State)currentState)
        {
            case State.Init:
                if (transitionValue == (int)Transition.InitEnd)
                {
                    TransitionState((int)State.InBattleWait);
                }
                break;
            case State.InBattleWait:
                if (transitionValue == (int)Transition.InBattleWaitEnd)
                {
                    TransitionState((int)State.StartCameraWait);
                }
                break;
            case State.StartCameraWait:
                if (transitionValue == (int)Transition.StartCameraWaitEnd)
                {
                    TransitionState((int)State.BattleStartAfterWaitTime);
                }
                break;
            case State.BattleStartAfterWaitTime:
                if (transitionValue == (int)Transition.BattleStartAfterWaitTimeEnd)
                {
                    TransitionState((int)State.MoveBattleFieldInWait);
                }
                break;
            case State.MoveBattleFieldInWait:
                if (transitionValue == (int)Transition.MoveBattleFieldInWaitEnd)
                {
                    // No case handles End, so once there the machine stays put.
                    TransitionState((int)State.End);
                }
                break;
        }
    }

    //----------------------------------------------------
    internal bool IsEnd()
    {
        // True only after MoveBattleFieldInWait has signalled its end, since End is reachable only
        // from there.
        return (CurrentState == (int)State.End);
    }

    #region テキスト表示

    //----------------------------------------------------
    internal override string DebugLogText()
    {
        string text = base.DebugLogText();
        text = "--MissionEnemyAIModelFsm_Ready_RainTrace--\n" + text;
        return text;
    }

    #endregion テキスト表示
}
