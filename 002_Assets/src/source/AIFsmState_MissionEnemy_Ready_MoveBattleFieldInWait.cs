/*
 * Brings a mission enemy inside the walled battle area before the battle phase. Start stores a
 * point inside the walls as targetPos and sets StartMoveWallInside; Update keeps the run animation
 * playing and faces targetPos while the enemy is outside, and once inside sets Idle, requests idle
 * animation and signals MoveBattleFieldInWaitEnd.
 */
using UnityEngine;


internal class AIFsmState_MissionEnemy_Ready_MoveBattleFieldInWait : AIFsmState
{
    //----------------------------------------------------
    private EnemyCommonData enemy;

    //----------------------------------------------------
    internal AIFsmState_MissionEnemy_Ready_MoveBattleFieldInWait(EnemyCommonData enemy) :
        base("MoveBattleFieldInWait")
    {
        this.enemy = enemy;
    }

    //----------------------------------------------------
    internal override void Start()
    {
        base.Start();
        // targetPos is fixed on entry and not refreshed in Update, so the enemy keeps facing the
        // same point until it is inside.
        enemy.targetPos = MissionController.Instance.GetPosInsideTheWalls(enemy.Position);
        enemy.CurrentState = EnemyCommonData.State.StartMoveWallInside;
    }

    //----------------------------------------------------
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // フィールド内にいなければフィールド内に移動する
        if (MissionController.Instance.IsPosInsideTheWalls(enemy.Position) == false)
        {
            if (enemy.IsCurrentAnimation(EnemyCommonData.Animation.Run) == false)
            {
                enemy.RequestPlayAnimation(EnemyCommonData.Animation.Run);
            }

            enemy.SetLookAt(enemy.targetPos);
        }
        else
        {
            enemy.CurrentState = EnemyCommonData.State.Idle;

            if (!enemy.isPlayingIdleAnimation())
            {
                enemy.RequestPlayAnimation(EnemyCommonData.Animation.Idle);
            }
            
            TransitionValue = (int)MissionEnemyAIModelFsm_Ready_RainTrace.Transition.MoveBattleFieldInWaitEnd;
        }
    }
}
