/*
 * Holds the mission-enemy battle loop between target selection and the attack sequence: Update
 * signals AttackSequenceWaitEnd only once no damage animation is playing and the enemy is neither
 * preparing nor using an ability, so it can stay here for many frames.
 */
using UnityEngine;


internal class AIFsmState_MissionEnemy_Battle_AttackSequenceWait : AIFsmState
{

    private EnemyCommonData enemy;

    //----------------------------------------------------
    internal AIFsmState_MissionEnemy_Battle_AttackSequenceWait(EnemyCommonData enemy) :
        base("AttackSequenceWait")
    {
        this.enemy = enemy;
    }

    //----------------------------------------------------
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        //ダメージモーション再生中には次ステートへ遷移しない
        if (enemy.isPlayingDamageAnimation())
        {
            return;
        }

        //アビリティを準備・使用中には次ステートへ遷移しない
        if (enemy.CurrentState == EnemyCommonData.State.PrepareAbility ||
            enemy.CurrentState == EnemyCommonData.State.UseAbility)
        {
            return;
        }

        TransitionValue = (int)MissionEnemyAIModelFsm_Battle_RainTrace.Transition.AttackSequenceWaitEnd;
    }
}
