/// <summary>
/// Battle-phase state machine for a mission enemy, looping ActionStart, GetTarget,
/// AttackSequenceWait, AttackSequence and back to ActionStart. Before the normal mapping,
/// TransitionCheck applies overrides on every check: in Die it does nothing, so Die is final; a
/// dead enemy goes to Die; otherwise it manages the breaking sight, showing it when the manager
/// allows and hiding it once timeAfterSightShown reaches breakingSightDuration unless the tutorial
/// keeps it on. Then a pending damageStatus preempts any state to Damage, and an active temporary
/// paralysis to Paralyze; both return to ActionStart.
/// </summary>
internal class MissionEnemyAIModelFsm_Battle_RainTrace : AIModelFsm
{

    internal enum State
    {
        ActionStart = 0,
        GetTarget,
        AttackSequenceWait,
        AttackSequence,
        Damage,
        Die,
        Paralyze,

        Max
    }

    internal enum Transition
    {
        ActionStartEnd = 0,
        GetTargetEnd,
        AttackSequenceWaitEnd,
        AttackSequenceEnd,
        DamageEnd,
        ParalyzeEnd,
    }

    protected EnemyCommonData enemy;

    //----------------------------------------------------
    internal MissionEnemyAIModelFsm_Battle_RainTrace(EnemyCommonData enemy) :
        base((int)State.ActionStart)
    {
        this.enemy = enemy;
    }

    //----------------------------------------------------
    protected override void CreateStateArray()
    {
        stateArray = new AIFsmState[(int)State.Max];
        stateArray[(int)State.ActionStart] = new AIFsmState_MissionEnemy_Battle_ActionStart();
        stateArray[(int)State.GetTarget] = new AIFsmState_MissionEnemy_Battle_GetTarget(enemy);
        stateArray[(int)State.AttackSequenceWait] = new AIFsmState_MissionEnemy_Battle_AttackSequenceWait(enemy);
        stateArray[(int)State.AttackSequence] = new AIFsmState_MissionEnemy_Battle_AttackSequence(enemy);
        stateArray[(int)State.Damage] = new AIFsmState_MissionEnemy_Battle_Damage(enemy);
        stateArray[(int)State.Die] = new AIFsmState_MissionEnemy_Battle_Die(enemy);
        stateArray[(int)State.Paralyze] = new AIFsmState_MissionEnemy_Battle_Paralyze(enemy);
    }

    //----------------------------------------------------
    protected override void TransitionCheck(int currentState, int transitionValue)
    {
        if (currentState == (int)State.Die)
        {
            return;
        }

        if (enemy.IsDead() == false)
        {
            BreakingSightManager breakingSightManager = BreakingSightManager.Instance;

            // BreakingSight
            if (enemy.IsEnableBreakingSight())
            {
                bool IsBreakingSightOnTime = false;
                if (enemy.sight != null)

                {
                    BreakingSight breakingSight = enemy.sight.GetComponent<BreakingSight>();
                    if ((breakingSight.mode == BreakingSight.SightMode.Normal) || (breakingSight.mode == BreakingSight.SightMode.Kill))
                    {
                        IsBreakingSightOnTime = true;
                    }
                    else
                    {
                        IsBreakingSightOnTime = false;
                    }
                }
                else if (breakingSightManager.IsAddEnableBreakingSight(enemy) == false)
                {
                    IsBreakingSightOnTime = false;
                }
                else
                {
                    breakingSightManager.ShowBreakingSight(enemy);
                    IsBreakingSightOnTime = true;
                }
                if ((IsBreakingSightOnTime == true) && (MissionTutorialManager.instance.IsBreakingSightStayOn() == false) && (enemy.timeAfterSightShown >= enemy.breakingSightDuration))
                {
                    breakingSightManager.HideBreakingSight(enemy, true);
                }
            }

            // ダメージ
            if (enemy.damageStatus != CombatCharacterData.DAMAGE_STATUS.DAMAGE_STATUS_NONE)
            {
                TransitionState((int)State.Damage);
                return;
            }

            // 麻痺（一時的に行動不能）
            if (enemy.IsEnableDebuff(BattleDebuffType.Paralyze))
            {
                Paralyze paralyze = enemy.GetEnableDebuff(BattleDebuffType.Paralyze) as Paralyze;
                if ((paralyze.IsTemporarilyParalyze() == true) && (enemy.IsEnableTemporarilyParalyze() == true))
                {
                    TransitionState((int)State.Paralyze);
                    return;
                }
            }
        }
        else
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
                    TransitionState((int)State.GetTarget);
                }
                break;
            case State.GetTarget:
                if (transitionValue == (int)Transition.GetTargetEnd)
                {
                    TransitionState((int)State.AttackSequenceWait);
                }
                break;
            case State.AttackSequenceWait:
                if (transitionValue == (int)Transition.AttackSequenceWaitEnd)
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
            case State.Damage:
                if (transitionValue == (int)Transition.DamageEnd)
                {
                    TransitionState((int)State.ActionStart);
                }
                break;
            case State.Paralyze:
                if (transitionValue == (int)Transition.ParalyzeEnd)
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
        text = "--MissionEnemyAIModelFsm_Battle_RainTrace--\n" + text;
        return text;
    }
    #endregion テキスト表示
};
