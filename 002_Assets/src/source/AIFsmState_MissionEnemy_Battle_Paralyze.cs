/*
 * One-frame paralysis step: if a Paralyze debuff is active it triggers the temporary paralysis,
 * then signals ParalyzeEnd so the battle loop restarts at ActionStart.
 */
using UnityEngine;

internal class AIFsmState_MissionEnemy_Battle_Paralyze : AIFsmState
{
    private EnemyCommonData enemy;

    //----------------------------------------------------
    internal AIFsmState_MissionEnemy_Battle_Paralyze(EnemyCommonData enemy) :
        base("Paralyze")
    {
        this.enemy = enemy;
    }

    //----------------------------------------------------
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // Null when the result is absent or not a Paralyze; the transition below fires either way.
        Paralyze temporarilyParalyzeAbility = enemy.GetEnableDebuff(BattleDebuffType.Paralyze) as Paralyze;
        if (temporarilyParalyzeAbility != null)
        {
            temporarilyParalyzeAbility.TemporarilyParalyze();
        }
        TransitionValue = (int)MissionEnemyAIModelFsm_Battle_RainTrace.Transition.ParalyzeEnd;
    }
}
