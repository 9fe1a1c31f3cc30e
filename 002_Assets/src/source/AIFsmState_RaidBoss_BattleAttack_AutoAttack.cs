/*
 * Drives one raid boss auto-attack and, on the same frames, a roll for an ability. Start targets
 * via RaidMissionAbility and falls back to the player when the target is missing or has no HP.
 * Update steps through Attack, AttackWait until the normal attack animation starts, AttackEnd
 * until it stops, and End, which signals AutoAttackEnd so the attack FSM moves to AbilityAttack.
 * If an ability is selected, preparing is set for the AbilityAttack state to pick up and the
 * sequence skips to End.
 */
using UnityEngine;

internal class AIFsmState_RaidBoss_BattleAttack_AutoAttack : AIFsmState
{
    //----------------------------------------------------
    private EnemyCommonData enemy;

    //----------------------------------------------------
    private enum Step
    {
        None = 0,
        Attack,
        AttackWait,
        AttackEnd,
        End,
    }
    private Step step;

    //----------------------------------------------------
    internal AIFsmState_RaidBoss_BattleAttack_AutoAttack(EnemyCommonData enemy) :
        base("AutoAttack")
    {
        this.enemy = enemy;
    }

    //----------------------------------------------------
    internal override void Init()
    {
        base.Init();
        step = Step.None;
    }

    //----------------------------------------------------
    internal override void Start()
    {
        base.Start();

        // ターゲット取得
        RaidMissionAbility.Instance.SetTargetPC(enemy);

        // ターゲットがいない場合は、主人公が選択されている対象
        if (enemy.targetPC != null && enemy.targetPC.attribute.HP > 0.0f)
        {
        }
        else
        {
            enemy.targetPC = MissionController.Instance.thePlayer;
            enemy.gameObject.transform.localRotation = new Quaternion(0.0f, 180.0f, 0.0f, 1.0f);
        }

        step = Step.Attack;
    }

    //----------------------------------------------------
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        PlayerCharacterOnMission playerCharcter = enemy.targetPC;

        // ターゲットがいない場合は、主人公が選択されている対象
        if (playerCharcter == null)
        {
            enemy.targetPC = MissionController.Instance.thePlayer;
        }

        switch (step)
        {
            case Step.Attack:

                // A target at HP 0 leaves CurrentState as it was, yet the attack below still runs
                // while the boss is alive and the target is not null.
                if (enemy.targetPC.attribute.HP > 0.0f)
                {
                    enemy.CurrentState = EnemyCommonData.State.AutoAttacking;
                }

                // 生きていてターゲットを見失っていなければ攻撃
                if (enemy.alive && enemy.targetPC != null)
                {
                    enemy.AutoAttacking();
                    step = Step.AttackWait;
                }
                else
                {
                    enemy.CurrentState = EnemyCommonData.State.Idle;
                    step = Step.End;
                }
                break;
            case Step.AttackWait:
                // altasがお亡くなりになったり、通常攻撃ボタンが運命に干渉したりしたり
                // 諸事情で攻撃モーションを流さない場合も考慮する
                if (enemy.isPlayingNormalAttackAnimation())
                {
                    step = Step.AttackEnd;
                }
                break;
            case Step.AttackEnd:
                // 攻撃モーション終了待ち
                if (!enemy.isPlayingNormalAttackAnimation())
                {
                    step = Step.End;
                }
                break;
            case Step.End:
                TransitionValue = (int)RaidBossAIModelFsm_BattleAttack_RainTrace.Transition.AutoAttackEnd;
                break;
        }

        //===== アビリティ =====

        // 使えるアビリティが無ければ
        if (enemy.abilityController.ABILITY_DEPENDENCY != 100 ||
            enemy.abilityController.ABILITY_ID_SETS[0] == 0)
        {
            // ここで抜けておけば次以降の抽選は行われない
            step = Step.End;
        }

        // This block runs on every Update, in any step, including frames after End has already
        // signalled.
        EnemyAbilityController abilityController = enemy.abilityController;
        // UseAbilityOrNot decides whether to roll at all; SelectAbility can still return null, in
        // which case nothing changes.
        if (abilityController.UseAbilityOrNot() == true)
        {
            Ability selectedAbility = abilityController.SelectAbility();
            if (selectedAbility != null)
            {
                // preparing and abilityTarget hand the chosen ability to the AbilityAttack state,
                // whose Start clears preparing when it takes over.
                abilityController.preparing = true;
                abilityController.abilityTarget = enemy.targetPC.attribute;
                enemy.CurrentState = EnemyCommonData.State.PrepareAbility;
                // Forcing End makes the next Update signal AutoAttackEnd, even in the middle of
                // the attack animation.
                step = Step.End;
            }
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
