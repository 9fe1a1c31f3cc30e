/*
 * One pass of a raid boss attack: AutoAttack, then AbilityAttack, then the final End state, each
 * hand-over gated on the matching Transition value. Nothing leads out of End, so IsEnd stays true
 * from then on within this machine.
 */
using UnityEngine;

internal class RaidBossAIModelFsm_BattleAttack_RainTrace : AIModelFsm
{

    internal enum State
    {
        AutoAttack = 0,
        AbilityAttack,
        End,

        Max
    }

    internal enum Transition
    {
        AutoAttackEnd = 0,
        AbilityAttackEnd,
    }

    protected EnemyCommonData enemy;

    //----------------------------------------------------
    internal RaidBossAIModelFsm_BattleAttack_RainTrace(EnemyCommonData enemy) :
        base((int)State.AutoAttack)
    {
        this.enemy = enemy;
    }

    //----------------------------------------------------
    protected override void CreateStateArray()
    {
        stateArray = new AIFsmState[(int)State.Max];
        stateArray[(int)State.AutoAttack] = new AIFsmState_RaidBoss_BattleAttack_AutoAttack(enemy);
        stateArray[(int)State.AbilityAttack] = new AIFsmState_RaidBoss_BattleAttack_AbilityAttack(enemy);
        stateArray[(int)State.End] = new AIFsmState_Utility_End();
    }

    //----------------------------------------------------
    protected override void TransitionCheck(int currentState, int transitionValue)
    {
        switch ((State)currentState)
        {
            case State.AutoAttack:
                if (transitionValue == (int)Transition.AutoAttackEnd)
                {
                    // AbilityAttack runs even when no ability was chosen; its Start then jumps
                    // straight to End unless the enemy is preparing or already in an ability
                    // state.
                    TransitionState((int)State.AbilityAttack);
                }
                break;
            case State.AbilityAttack:
                if (transitionValue == (int)Transition.AbilityAttackEnd)
                {
                    TransitionState((int)State.End);
                }
                break;
        }
    }

    //----------------------------------------------------
    internal bool IsEnd()
    {
        // True once AbilityAttack has signalled its end.
        return (CurrentState == (int)State.End);
    }

    #region テキスト表示

    //----------------------------------------------------
    internal override string DebugLogText()
    {
        string text = base.DebugLogText();
        text = "--RaidBossAIModelFsm_BattleAttack_RainTrace--\n" + text;
        return text;
    }

    #endregion テキスト表示
};
