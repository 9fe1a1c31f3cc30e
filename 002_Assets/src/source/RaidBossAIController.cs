/*
 * Raid boss AI that runs a ready-phase FSM first and then switches, one way, to the battle FSM.
 * Initialize must run before updates: it builds and initializes both machines but starts only the
 * ready one; AIUpdate starts the battle FSM once the ready FSM reports IsEnd and from then on
 * updates only the battle FSM.
 */
using UnityEngine;

/// <summary>
/// 　レイドミッション用のボスAIコントローラー
/// </summary>
internal class RaidBossAIController : AIController
{
    //--------------------------------
    private EnemyCommonData enemy;

    //--------------------------------
    private RaidBossAIModelFsm_Ready_RainTrace readyAI;
    private RaidBossAIModelFsm_Battle_RainTrace battleAI;

    //--------------------------------
    private AIModelFsm currentAI;

    //--------------------------------
    internal RaidBossAIController(EnemyCommonData enemy)
    {
        this.enemy = enemy;
    }

    internal EnemyCommonData Enemy
    {
        get { return enemy; }
    }

    internal override void Initialize()
    {
        readyAI = new RaidBossAIModelFsm_Ready_RainTrace(enemy);
        readyAI.Initialize();

        battleAI = new RaidBossAIModelFsm_Battle_RainTrace(enemy);
        battleAI.Initialize();

        readyAI.Start();
        currentAI = readyAI;
    }

    protected override void AIUpdate(float deltaTime)
    {
        // Before Initialize both fields are null, so updates do nothing.
        if ((readyAI == null) || (battleAI == null))
        {
            return;
        }

        // ステート遷移
        if ((currentAI == readyAI) && (readyAI.IsEnd() == true))
        {
            // Start is called only here, on the single frame currentAI switches, and the battle
            // FSM is updated that same frame.
            battleAI.Start();
            currentAI = battleAI;
        }

        if (currentAI != null)
        {
            currentAI.Update(deltaTime);
        }
    }

    internal override string DebugLogText()
    {
        if (currentAI != null)
        {
            return currentAI.DebugLogText();
        }
        return string.Empty;
    }

}
