/*
 * One-frame reaction to a hit: plays the damage animation, resets damageStatus and signals
 * DamageEnd, returning the battle loop to ActionStart.
 */
using UnityEngine;

internal class AIFsmState_MissionEnemy_Battle_Damage : AIFsmState
{
    //----------------------------------------------------
    private EnemyCommonData enemy;


    //----------------------------------------------------
    internal AIFsmState_MissionEnemy_Battle_Damage(EnemyCommonData enemy) :
        base("Damage")
    {
        this.enemy = enemy;
    }

    //----------------------------------------------------
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        enemy.PlayDamageAnimation();
        // Without this reset the battle FSM's damage check would send the enemy back into this
        // state every frame.
        enemy.damageStatus = CombatCharacterData.DAMAGE_STATUS.DAMAGE_STATUS_NONE;
        TransitionValue = (int)MissionEnemyAIModelFsm_Battle_RainTrace.Transition.DamageEnd;
    }
}
