/*
 * Terminal state of the mission-enemy battle loop. Start runs once on entry: it decrements the
 * enemy count for the current mission progress stage, calls enemy.Die() and hides the breaking
 * sight. Update then waits one second before removing colliders, after which it sits in End and
 * sets no transition; the battle FSM's TransitionCheck returns at once while in Die, so nothing
 * leaves this state.
 */
using UnityEngine;

internal class AIFsmState_MissionEnemy_Battle_Die : AIFsmState
{
    //----------------------------------------------------
    private EnemyCommonData enemy;

    //----------------------------------------------------
    protected enum Step
    {
        None = 0,
        Wait,
        RemoveColliders,
        End,
    }
    protected Step step;

    //----------------------------------------------------
    private float waitTimer = 0.0f;
    const float WAIT_TIME_SECOND = 1.0f;

    //----------------------------------------------------
    internal AIFsmState_MissionEnemy_Battle_Die(EnemyCommonData enemy) :
        base("Die")
    {
        this.enemy = enemy;
    }

    //----------------------------------------------------
    internal override void Init()
    {
        base.Init();
        step = Step.None;
        waitTimer = 0.0f;
    }

    //----------------------------------------------------
    internal override void Start()
    {
        base.Start();

        MissionController controller = MissionController.Instance;
        // enemyNumbers is indexed by missionProgress - 1, so a progress of 1 decrements element 0.
        --controller.enemyNumbers[controller.missionProgress - 1];
        enemy.Die();
        BreakingSightManager.Instance.HideBreakingSight(enemy, true);

        step = Step.Wait;
    }

    //----------------------------------------------------
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        switch (step)
        {
            case Step.Wait:
                waitTimer += deltaTime;
                // At about 0.0167 s per frame the delay passes after roughly 60 updates;
                // RemoveColliders then runs on the following update, not the same one.
                if (waitTimer >= WAIT_TIME_SECOND)
                {
                    step = Step.RemoveColliders;
                }
                break;
            case Step.RemoveColliders:
                enemy.RemoveColliders();
                step = Step.End;
                break;
        }
    }

    //----------------------------------------------------
    internal override string DebugLogText()
    {
        string text = base.DebugLogText();
        text += "Step = " + step + "\n";
        return text;
    }
}
