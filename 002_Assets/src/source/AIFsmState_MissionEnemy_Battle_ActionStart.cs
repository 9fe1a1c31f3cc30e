/// <summary>
/// Pass-through first state of the mission-enemy battle loop: each Update signals ActionStartEnd,
/// which the battle FSM's TransitionCheck maps straight on to GetTarget.
/// </summary>
internal class AIFsmState_MissionEnemy_Battle_ActionStart : AIFsmState
{
    //----------------------------------------------------
    internal AIFsmState_MissionEnemy_Battle_ActionStart() :
        base("ActionStart")
    {
    }

    //----------------------------------------------------
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        TransitionValue = (int)MissionEnemyAIModelFsm_Battle_RainTrace.Transition.ActionStartEnd;
    }
};
