/*
 * Ready-phase gate that holds the enemy until MissionController reports inBattle, then signals
 * InBattleWaitEnd so the ready FSM moves on to StartCameraWait; while not in battle no transition
 * is set and the state repeats each frame.
 */
using UnityEngine;


internal class AIFsmState_MissionEnemy_Ready_InBattleWait : AIFsmState
{
    //----------------------------------------------------
    internal AIFsmState_MissionEnemy_Ready_InBattleWait() :
        base("InBattleWait")
    {
    }

    //----------------------------------------------------
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        bool endStart = false;
        MissionController controller = MissionController.Instance;

        if (controller.inBattle)
        {
            endStart = true;
        }

        if (endStart)
        {
            TransitionValue = (int)MissionEnemyAIModelFsm_Ready_RainTrace.Transition.InBattleWaitEnd;
        }
    }
}
