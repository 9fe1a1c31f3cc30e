/// <summary>
/// Runs one raid boss ability through a stepped sequence. Start goes to Ready if the ability
/// controller is preparing (clearing the flag, setting UseAbility), waits in None if the enemy is
/// already in PrepareAbility or UseAbility, otherwise jumps to End. None moves to Ready once
/// preparing appears; Ready advances when the state is UseAbility or preparing has a negative
/// prepareTime; Invoke aims via RaidMissionAbility, sets status Start and invokes; InvokeEndWait
/// waits for Resulted, then resets status and state to Idle; EndWait holds 0.5 s; End signals
/// AbilityAttackEnd. A null target becomes the player each Update.
/// </summary>
internal class AIFsmState_RaidBoss_BattleAttack_AbilityAttack : AIFsmState
{


    //----------------------------------------------------
    private EnemyCommonData enemy;

    //----------------------------------------------------
    private enum Step
    {
        None = 0,
        Ready,
        Invoke,
        InvokeEndWait,
        EndWait,
        End,
    }
    private Step step;

    //----------------------------------------------------
    private float endWaitTimer;
    private readonly float END_WAIT_TIME = 0.5f;

    //----------------------------------------------------
    internal AIFsmState_RaidBoss_BattleAttack_AbilityAttack(EnemyCommonData enemy) :
        base("AbilityAttack")
    {
        this.enemy = enemy;
    }

    //----------------------------------------------------
    internal override void Init()
    {
        base.Init();
        step = Step.None;
        endWaitTimer = 0.0f;
    }

    //----------------------------------------------------
    internal override void Start()
    {
        base.Start();

        EnemyAbilityController abilityController = enemy.abilityController;

        if (abilityController.preparing)
        {
            abilityController.preparing = false;
            enemy.CurrentState = EnemyCommonData.State.UseAbility;
            step = Step.Ready;
        }
        else if (enemy.CurrentState == EnemyCommonData.State.PrepareAbility ||
                 enemy.CurrentState == EnemyCommonData.State.UseAbility)
        {
            // ステート上アビリティを使っているという判定なので、ここで待つ
            step = Step.None;
        }
        else
        {
            step = Step.End;
        }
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

        EnemyAbilityController abilityController = enemy.abilityController;

        switch (step)
        {
            case Step.None:
                if (abilityController.preparing)
                {
                    abilityController.preparing = false;
                    enemy.CurrentState = EnemyCommonData.State.UseAbility;
                    step = Step.Ready;
                    endWaitTimer = 0.0f;
                }
                break;
            case Step.Ready:
                if (enemy.CurrentState == EnemyCommonData.State.UseAbility)
                {
                    step = Step.Invoke;
                }
                else if (abilityController.preparing && abilityController.prepareTime < 0.0f)
                {
                    abilityController.preparing = false;
                    enemy.CurrentState = EnemyCommonData.State.UseAbility;
                    step = Step.Invoke;
                }
                break;
            case Step.Invoke:
                RaidMissionAbility.Instance.SetTargetAngle(enemy, 0.5f, 0.0f);
                abilityController.status = AbilityController.AbilityStatus.Start;
                abilityController.Invoke();
                step = Step.InvokeEndWait;
                break;
            case Step.InvokeEndWait:
                if (abilityController.status == AbilityController.AbilityStatus.Resulted)
                {
                    abilityController.status = AbilityController.AbilityStatus.Idle;
                    enemy.CurrentState = EnemyCommonData.State.Idle;
                    step = Step.EndWait;
                }
                break;
            case Step.EndWait:
                endWaitTimer += deltaTime;
                if (endWaitTimer >= END_WAIT_TIME)
                {
                    step = Step.End;
                }
                break;
            case Step.End:
                TransitionValue = (int)RaidBossAIModelFsm_BattleAttack_RainTrace.Transition.AbilityAttackEnd;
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
