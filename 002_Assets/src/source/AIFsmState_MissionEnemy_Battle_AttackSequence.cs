/*
 * Runs one attack sequence for a mission enemy by owning a nested attack FSM. Start picks a
 * target, falling back to the player, marks the enemy as auto-attacking when that target still has
 * HP, then builds and starts a fresh MissionEnemyAIModelFsm_BattleAttack_RainTrace. Update drives
 * it each frame and signals AttackSequenceEnd once it reports the end, which the battle FSM turns
 * back into ActionStart.
 */
using UnityEngine;

internal class AIFsmState_MissionEnemy_Battle_AttackSequence : AIFsmState
{
    //----------------------------------------------------
    private EnemyCommonData enemy;

    //----------------------------------------------------
    private MissionEnemyAIModelFsm_BattleAttack_RainTrace attackAI;

    //----------------------------------------------------
    internal AIFsmState_MissionEnemy_Battle_AttackSequence(EnemyCommonData enemy) :
        base("AttackSequence")
    {
        this.enemy = enemy;
    }

    //----------------------------------------------------
    internal override void Init()
    {
        base.Init();
        // Dropping the previous nested FSM keeps Update from ticking an old sequence before Start
        // builds a new one.
        attackAI = null;
    }

    //----------------------------------------------------
    internal override void Start()
    {
        base.Start();


        enemy.targetPC = enemy.SelectTargetPC();

        //ターゲットの戦闘不能の場合戦闘状態を解除
        if (enemy.targetPC != null)
        {
            // A target below 1 HP only makes the enemy request idle animation; the target is kept,
            // and a value such as 0.5 still passes the HP > 0 check below.
            if (enemy.targetPC.attribute.HP < 1.0f)
            {
                if (!enemy.isPlayingIdleAnimation())
                {
                    enemy.RequestPlayAnimation(EnemyCommonData.Animation.Idle);
                }
            }
        }

        // ターゲットがいない場合は、主人公が選択されている対象
        if (enemy.targetPC == null)
        {
            MissionController controller = MissionController.Instance;
            enemy.targetPC = controller.thePlayer;
        }

        if (enemy.targetPC.attribute.HP > 0.0f)
        {
            enemy.CurrentState = EnemyCommonData.State.AutoAttacking;
        }

        // A new nested FSM per sequence, so each attack sequence starts from its own initial
        // state.
        attackAI = new MissionEnemyAIModelFsm_BattleAttack_RainTrace(enemy);
        attackAI.Initialize();
        attackAI.Start();
    }



    //----------------------------------------------------
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (attackAI != null)
        {
            attackAI.Update(deltaTime);

            if (attackAI.IsEnd() == true)
            {
                TransitionValue = (int)MissionEnemyAIModelFsm_Battle_RainTrace.Transition.AttackSequenceEnd;
            }

        }
    }

    //----------------------------------------------------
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
