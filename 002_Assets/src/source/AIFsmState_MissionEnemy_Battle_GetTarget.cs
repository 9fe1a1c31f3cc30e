/*
 * Chooses the mission enemy's target for the next attack and signals GetTargetEnd in the same
 * Update. The first call can use SelectFirstTargetPC when the game constant
 * MISSION_START_ENEMY_FIRST_TARGET_VARIANCE_ENABLE equals 1; later calls use SelectTargetPC.
 */
using UnityEngine;

internal class AIFsmState_MissionEnemy_Battle_GetTarget : AIFsmState
{
    //----------------------------------------------------
    private EnemyCommonData enemy;
    /// <summary>
    /// Cleared at the end of the first Update and never set again here, so only that call can take
    /// the first-target path.
    /// </summary>
    private bool isFirstGetTarget = true;

    //----------------------------------------------------
    internal AIFsmState_MissionEnemy_Battle_GetTarget(EnemyCommonData enemy) :
        base("GetTarget")
    {
        this.enemy = enemy;
    }

    //----------------------------------------------------
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (isFirstGetTarget && Database<GameConstantDatabase, GameConstantData>.Get("MISSION_START_ENEMY_FIRST_TARGET_VARIANCE_ENABLE").IntValue == 1)
        {
            enemy.targetPC = enemy.SelectFirstTargetPC();
        }
        else
        {
            enemy.targetPC = enemy.SelectTargetPC();
        }

        if (enemy.targetPC != null)
        {
            //ターゲットの戦闘不能の場合戦闘状態を解除
            if (enemy.targetPC.attribute.HP < 1.0f)
            {
                if (!enemy.isPlayingIdleAnimation())
                {
                    enemy.RequestPlayAnimation(EnemyCommonData.Animation.Idle);
                }
            }
        }

        isFirstGetTarget = false;
        TransitionValue = (int)MissionEnemyAIModelFsm_Battle_RainTrace.Transition.GetTargetEnd;
    }
}
