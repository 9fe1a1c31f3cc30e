/// <summary>
/// Pass-through state of the raid boss battle loop: each Update signals ActionStartEnd, which the
/// raid battle FSM maps on to AttackDelayWait.
/// </summary>
internal class AIFsmState_RaidBoss_Battle_ActionStart : AIFsmState
{
    //----------------------------------------------------
    internal AIFsmState_RaidBoss_Battle_ActionStart() :
        base("ActionStart")
    {
    }

    //----------------------------------------------------
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);
        TransitionValue = (int)RaidBossAIModelFsm_Battle_RainTrace.Transition.ActionStartEnd;
    }
};
