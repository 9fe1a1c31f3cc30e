/*
 * Drives raid-mission characters with small state machines. A ready chain walks the player and
 * friends to slots around the current objective's entrance. A battle machine's target and attack
 * states pick a random living enemy and run a nested attack machine, and a step routine runs in,
 * strikes and backsteps to a default spot; a separate controller runs other NPC combatants. States
 * report progress only by setting TransitionValue, which each machine's TransitionCheck maps to
 * the next state. Coordination goes through the MissionController and RaidMissionController
 * singletons, and whether a character is thePlayer, friendA or friendB decides its positions and
 * flags.
 */
using UnityEngine;
using System;

/// <summary>
/// Runs one approach, attack and retreat cycle for a player-side character as a Step sequence
/// advanced by Update; when the cycle finishes or the target disappears it keeps reporting
/// AttackEnd.
/// </summary>
internal class AIFsmState_RaidPlayer_BattleAttack_AutoAttack : AIFsmState
{
    /// <summary>
    /// Steps follow declared order from CompulsionIdlingCheck to End, except that
    /// MoveReady/BackStepReady and Move/BackStep share code and branch on which step is current;
    /// None is only the value before Start and no case handles it.
    /// </summary>
    private enum Step
    {
        None = 0,
        CompulsionIdlingCheck,      // 強制ダミー前待機の確認.
        SetAttackPoint,             // 攻撃地点をあらかじめ確保.
        MoveWaitTime,               // 移動する前の静止時間.
        MoveReady,                  // 移動準備.
        Move,                       // 移動開始.
        AttackStartWait,            // 攻撃開始の自然な時間が空く.
        AttackStart,                // 攻撃開始.
        AttackTimingWait,           // 攻撃のタイミング.
        Attack,                     // 攻撃.
        AttackEndWait,              // 攻撃の終わりを空ける.
        SetBackPoint,               // 攻撃後の待機位置をあらかじめ確保.
        BackStepStartWait,          // バックステップ開始までの自然な時間.
        BackStepReady,              // バックステップの準備.
        BackStep,                   // バックステップ.
        BackStepEndWait,            // バックステップの終わりを待つ.
        BackStepEnd,                // バックステップの終了.
        EndWait,                    // 終了までの自然な時間が空く.
        End
    }
    private PlayerCharacterOnMission character;
    private Step step = Step.None;
    /// <summary>
    /// Destination of the current leg, set in SetAttackPoint and again in SetBackPoint; the
    /// character is snapped onto it when movement ends.
    /// </summary>
    private Vector3 targetPos = Vector3.zero;

    /// <summary>
    /// limitTime accumulates seconds spent in Move or BackStep and limitMax caps it (0.4 for melee,
    /// 0.5 for ranged); both are set in the Ready steps.
    /// </summary>
    private float limitTime = 0;
    private float limitMax = 0;
    /// <summary>
    /// Each wait timer accumulates deltaTime for one step only and is zeroed only by Init, so each
    /// wait happens once per cycle.
    /// </summary>
    private float moveWaitTimer = 0;
    private float attackStartWaitTimer = 0;
    private float attackTimingWaitTimer = 0;
    private float attackEndWaitTimer = 0;
    private float backStepStartWaitTimer = 0;
    private float backStepEndWaitTimer = 0;
    private float endWaitTimer = 0;

    internal AIFsmState_RaidPlayer_BattleAttack_AutoAttack(PlayerCharacterOnMission character)
        : base("AutoAttack")
    {
        this.character = character;
    }

    internal override void Init()
    {
        base.Init();

        // Every field goes back to its starting value so a later run begins with zeroed timers;
        // Start then moves the step off None.
        step = Step.None;
        targetPos = Vector3.zero;
        limitTime = 0;
        limitMax = 0;
        moveWaitTimer = 0;
        attackStartWaitTimer = 0;
        attackTimingWaitTimer = 0;
        attackEndWaitTimer = 0;
        backStepStartWaitTimer = 0;
        backStepEndWaitTimer = 0;
        endWaitTimer = 0;
    }

    internal override void Start()
    {
        base.Start();

        // Without Start, Update matches no case and does nothing unless the target is missing.
        step = Step.CompulsionIdlingCheck;
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // ターゲットがいなくなる = Enemyはもういない、もしくはダミー待機中.
        if (character.targetEnemy == null)
        {
            step = Step.End;
        }

        switch (step)
        {
        case Step.CompulsionIdlingCheck:
            // The routine holds here while MissionController.compulsionIdling is true.
            if (MissionController.Instance.compulsionIdling == false)
            {
                step = Step.SetAttackPoint;
            }
            break;

        case Step.SetAttackPoint:
        {
                MissionController missionController = MissionController.Instance;

                // Default for a character that is none of thePlayer, friendA or friendB: it stays
                // in place and no move flag is set.
                targetPos = character.Position;

                character.touchedTheWall = false;

                if (missionController.thePlayer == character)
                {
                    // The attack point is the character's default position plus the first
                    // dummyTargetPosition offset, for example default (0,0,0) plus offset (0,0,3)
                    // gives (0,0,3); the matching move flag stays true until BackStepEnd.
                    targetPos = RaidMissionController.Instance.player_def_pos;
                    targetPos += RaidMissionController.Instance.dummyTargetPosition[0];
                    RaidMissionController.Instance.player_move_flag = true;
                }
                else if (missionController.friendA == character)
                {
                    targetPos = RaidMissionController.Instance.friend_a_def_pos;
                    targetPos += RaidMissionController.Instance.dummyTargetPosition[0];
                    RaidMissionController.Instance.friend_a_move_flag = true;
                }
                else if (missionController.friendB == character)
                {
                    targetPos = RaidMissionController.Instance.friend_b_def_pos;
                    targetPos += RaidMissionController.Instance.dummyTargetPosition[0];
                    RaidMissionController.Instance.friend_b_move_flag = true;
                }

                // Run is requested only if it is not already playing, so a running animation is
                // not restarted.
                if ((character.isPlayingRunAnimation() == false))
                {
                    character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Run);
                }
                step = Step.MoveWaitTime;
                break;
            }

        case Step.MoveWaitTime:
            moveWaitTimer += deltaTime;
            // A 0.2 s pause, with the run animation already requested, before the position starts
            // to change.
            if (moveWaitTimer >= 0.2f)
            {
                step = Step.MoveReady;
            }
            break;

        case Step.MoveReady:
        case Step.BackStepReady:
            // Shared by both legs; ranged characters get 0.1 s more travel time, and limitTime is
            // zeroed so each leg starts with a fresh budget.
            if (character.hasRangedWeapon == false)
            {
                limitMax = 0.4f;
            }
            else
            {
                limitMax = 0.5f;
            }
            limitTime = 0;
            if(step==Step.MoveReady)
                step = Step.Move;
            else
                step = Step.BackStep;
            break;

        case Step.Move:
        case Step.BackStep:

            // Enabled only while moving and disabled again on arrival.
            character.charaController.enabled = true;

            limitTime += deltaTime;
            float moveSpeed = character.attribute.GetMoveSpeed();
            // Melee characters move from the first frame; ranged ones only once the run animation
            // plays or 0.2 s have passed. Speed is half the attribute move speed: at 4 units/s
            // with 0.02 s frames that is 0.04 per frame, about 0.8 units over a 0.4 s budget.
            if (character.isPlayingRunAnimation() || ((limitTime > 0.2f) && character.hasRangedWeapon) || (character.hasRangedWeapon == false))
            {
                character.Position += (targetPos - character.Position).normalized * moveSpeed * deltaTime * 0.5f;
            }

            bool moveEnd = false;
            // Movement ends on whichever comes first, the time budget or getting within 0.5 units;
            // either way the character is set onto targetPos, so any distance left when the budget
            // runs out is covered in one jump.
            if (limitTime > limitMax)
            {
                moveEnd = true;
            }
            if (Vector3.Distance(targetPos, character.Position) < 0.5f)
            {
                moveEnd = true;
            }

            if (moveEnd == true)
            {
                character.Position = targetPos;
                limitTime = 0;
                character.charaController.enabled = false;
                character.RequestPlayIdleAnimation();

                // The same exit leads to the attack wait after Move and to BackStepEndWait after
                // BackStep.
                if (step == Step.Move)
                    step = Step.AttackStartWait;
                else
                    step = Step.BackStepEndWait;
            }
            break;

        case Step.AttackStartWait:
            attackStartWaitTimer += deltaTime;
            // After 0.2 s the step requests Idle on each Update until Idle is current, then faces
            // the enemy and moves on, so it lasts at least 0.2 s and also waits for the animation
            // switch.
            if (attackStartWaitTimer >= 0.2f)
            {
                if (character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.Idle) == false)
                {
                    character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
                }
                else
                {
                    // 待機モーションになった段階で、攻撃の向きをあわせておく.
                    character.SetLookAt(character.targetEnemy.Position);
                    step = Step.AttackStart;
                }
            }
            break;

        case Step.AttackStart:
            // The attack animation and raid_battle_start are triggered once per cycle because the
            // step advances on the same Update.
            character.AttackAnimation();

            RaidMissionController.Instance.raid_battle_start = true;
            step = Step.AttackTimingWait;
            break;

        case Step.AttackTimingWait:
            // Frame gate: while a normal attack animation plays, Sword, Spear and MagicalGun hold
            // until animation frame 6 has passed, and other categories are not held. If neither
            // the normal attack nor Gun_Shoot is playing, NormalAttack is requested while waitOk
            // stays true.
            bool waitOk = true;
            if (character.isPlayingNormalAttackAnimation())
            {
                if (character.attribute.weaponCategory == WeaponCategory.Sword)
                {
                    if (character.IsPassedCurrentAnimationFrame(6) == false)
                    {
                        waitOk = false;
                    }
                }

                if (character.attribute.weaponCategory == WeaponCategory.Spear)
                {
                    if (character.IsPassedCurrentAnimationFrame(6) == false)
                    {
                        waitOk = false;
                    }
                }

                if (character.attribute.weaponCategory == WeaponCategory.MagicalGun)
                {
                    if (character.IsPassedCurrentAnimationFrame(6) == false)
                    {
                        waitOk = false;
                    }
                }

                // AutoAttack中も弓の場合はここに入る
            }
            else if (character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.Gun_Shoot) == false)
            {
                character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.NormalAttack);
            }

            // The 0.1 s timer only advances on Updates that passed the gate, so Attack comes at
            // least 0.1 s of allowed time later.
            if (waitOk == true)
            {
                attackTimingWaitTimer += deltaTime;
                if (attackTimingWaitTimer >= 0.1f)
                {
                    step = Step.Attack;
                }
            }
            break;

        case Step.Attack:
            // AutoAttacking and the attack voice fire once per cycle, since the step moves on
            // immediately.
            character.AutoAttacking();

            character.PlayVoice(PlayerCharacterOnMission.VoiceID.Attack);

            step = Step.AttackEndWait;
            break;

        case Step.AttackEndWait:
            // Waits until both attack animations have stopped, then 0.05 s more counted only on
            // such Updates; the attack flags are cleared just before the retreat starts.
            if ((character.isPlayingNormalAttackAnimation() == false) && (character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.Gun_Shoot) == false))
            {
                attackEndWaitTimer += deltaTime;
                if (attackEndWaitTimer >= 0.05f)
                {
                    character.attackAnimationPlayed = false;
                    character.timeAfterLastAttack = 0;
                    step = Step.SetBackPoint;
                }
            }
            break;
        case Step.SetBackPoint:
            {
                MissionController missionController = MissionController.Instance;

                // The back point is the plain default position without the dummy offset, so the
                // backstep undoes the approach: in the example above, from (0,0,3) back to
                // (0,0,0).
                targetPos = character.Position;

                if (missionController.thePlayer == character)
                {
                    targetPos = RaidMissionController.Instance.player_def_pos;
                }
                else if (missionController.friendA == character)
                {
                    targetPos = RaidMissionController.Instance.friend_a_def_pos;
                }
                else if (missionController.friendB == character)
                {
                    targetPos = RaidMissionController.Instance.friend_b_def_pos;
                }

                // The BackStep animation starts here, 0.1 s ahead of movement; BackStepReady then
                // reuses the MoveReady code for the time budget.
                character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.BackStep);
                step = Step.BackStepStartWait;
                break;
            }

        case Step.BackStepStartWait:
            backStepStartWaitTimer += deltaTime;
            if (backStepStartWaitTimer >= 0.1f)
            {
                step = Step.BackStepReady;
            }
            break;
        case Step.BackStepEndWait:
            // A fixed 0.5 s pause after arriving back, before finishing.
            backStepEndWaitTimer += deltaTime;
            if (backStepEndWaitTimer >= 0.5f)
            {
                step = Step.BackStepEnd;
            }
            break;
        case Step.BackStepEnd:
            // Faces the enemy again after retreating and clears the move flag set in
            // SetAttackPoint, matching the character's role the same way.
            character.SetLookAt(character.targetEnemy.Position);

            MissionController missionController2 = MissionController.Instance;

            if (missionController2.thePlayer == character)
            {
                RaidMissionController.Instance.player_move_flag = false;
            }
            else if (missionController2.friendA == character)
            {
                RaidMissionController.Instance.friend_a_move_flag = false;
            }
            else if (missionController2.friendB == character)
            {
                RaidMissionController.Instance.friend_b_move_flag = false;
            }

            step = Step.EndWait;
            break;

        case Step.EndWait:
            endWaitTimer += deltaTime;
            if (endWaitTimer >= 0.2f)
            {
                step = Step.End;
            }
            break;

        case Step.End:
            // End sets AttackEnd on every Update while it stays current; the value comes from
            // MissionPlayerAIModelFsm_BattleAttack_RainTrace's Transition enum.
            TransitionValue = (int)MissionPlayerAIModelFsm_BattleAttack_RainTrace.Transition.AttackEnd;
            break;
        }
    }

    internal override string DebugLogText()
    {
        string text = base.DebugLogText();

        text += "Step = " + step + "\n";

        return text;
    }
}


/// <summary>
/// Raid battle machine: keeps the base class's State enum and transitions but fills GetTarget and
/// AttackSequence with the raid versions below and the other slots with the mission player states.
/// </summary>
internal class RaidPlayerAIModelFsm_Battle_RainTrace : MissionPlayerAIModelFsm_Battle_RainTrace
{
    internal RaidPlayerAIModelFsm_Battle_RainTrace(PlayerCharacterOnMission character)
        : base(character)
    {
    }

    protected override void CreateStateArray()
    {
        stateArray = new AIFsmState[(int)State.Max];

        stateArray[(int)State.ActionStart] = new AIFsmState_MissionPlayer_Battle_ActionStart();
        stateArray[(int)State.GetTarget] = new AIFsmState_RaidPlayer_Battle_GetTarget(character);
        stateArray[(int)State.AttackSequenceWait] = new AIFsmState_MissionPlayer_Battle_AttackSequenceWait(character);
        stateArray[(int)State.AttackSequence] = new AIFsmState_RaidPlayer_Battle_AttackSequence(character);
        stateArray[(int)State.Damage] = new AIFsmState_MissionPlayer_Battle_Damage(character);
        stateArray[(int)State.Die] = new AIFsmState_MissionPlayer_Battle_Die(character);
        stateArray[(int)State.Dodge] = new AIFsmState_MissionPlayer_Battle_Dodge(character);
        stateArray[(int)State.Paralyze] = new AIFsmState_MissionPlayer_Battle_Paralyze(character);
        stateArray[(int)State.Win] = new AIFsmState_MissionPlayer_Battle_Win(character);
    }

    internal override string DebugLogText()
    {
        string text = base.DebugLogText();

        // The header is put in front so nested logs show which machine they came from.
        text = "--RaidPlayerAIModelFsm_Battle_RainTrace--\n" + text;

        return text;
    }

}

/// <summary>
/// Picks a random living enemy as the character's target.
/// </summary>
internal class AIFsmState_RaidPlayer_Battle_GetTarget : AIFsmState
{
    private PlayerCharacterOnMission character;

    internal AIFsmState_RaidPlayer_Battle_GetTarget(PlayerCharacterOnMission character)
        : base("GetTarget")
    {
        this.character = character;
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // ダミー対象取得.
        var enemyAll = MissionEnemyManager.Instance.GetAllEnemiesAlive();
        // With no living enemies no transition value is set, so the state tries again on the next
        // Update. Random.Range with ints excludes the upper bound, so idx lies in 0..Length-1:
        // with 3 enemies it is 0, 1 or 2.
        if (0 < enemyAll.Length)
        {
            int idx = UnityEngine.Random.Range(0, enemyAll.Length);
            this.character.ChangeTarget(enemyAll[idx]);

            TransitionValue = (int)MissionPlayerAIModelFsm_Battle_RainTrace.Transition.TargetSet;
        }
    }
}


/// <summary>
/// Runs a nested attack machine for one attack sequence and reports AttackSequenceEnd when it ends.
/// </summary>
internal class AIFsmState_RaidPlayer_Battle_AttackSequence : AIFsmState
{
    private PlayerCharacterOnMission character;

    private RaidPlayerAIModelFsm_BattleAttack_RainTrace attackAI = null;

    internal AIFsmState_RaidPlayer_Battle_AttackSequence(PlayerCharacterOnMission character)
        : base("AttackSequence")
    {
        this.character = character;
    }

    internal override void Init()
    {
        base.Init();

        // Dropping the nested machine means Update does nothing until Start builds a new one.
        attackAI = null;
    }

    internal override void Start()
    {
        base.Start();

        // ターゲットがいるなら、必殺技を使う.
        if ((character.targetEnemy != null) && (character.targetEnemy.alive == true))
        {
            // 必殺技使用を確認.
            if(character.isUseSpecialAttack(false,true)==true)
            {
                character.SetState(PlayerCharacterOnMission.PlayerState.AutoAttacking);
                character.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_NORMAL);
            }
        }

        // A fresh nested machine is built on every Start, so each sequence begins from its initial
        // state.
        attackAI = new RaidPlayerAIModelFsm_BattleAttack_RainTrace(character);
        attackAI.Initialize();
        attackAI.Start();
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        if (attackAI != null)
        {
            attackAI.Update(deltaTime);
            // Checked after the nested Update so the end is reported on the same Update the nested
            // machine reaches it.
            if (attackAI.IsEnd() == true)
            {
                TransitionValue = (int)MissionPlayerAIModelFsm_Battle_RainTrace.Transition.AttackSequenceEnd;
            }
        }
    }

    internal override string DebugLogText()
    {
        string text = base.DebugLogText() + "\n";
        if (attackAI != null)
        {
            text += attackAI.DebugLogText();
        }

        return text;
    }
}


/// <summary>
/// Raid ready machine: fills the entrance wait and move slots with the raid versions and runs the
/// chain Init, GoSignWait, WarCry, MoveToEntranceWait, MoveToEntrance, BattleStartWaitTime, End.
/// </summary>
internal class RaidPlayerAIModelFsm_Ready_RainTrace : MissionPlayerAIModelFsm_Ready_RainTrace
{
    internal RaidPlayerAIModelFsm_Ready_RainTrace(PlayerCharacterOnMission character)
        : base(character)
    {
    }

    protected override void CreateStateArray()
    {
        stateArray = new AIFsmState[(int)State.Max];

        stateArray[(int)State.Init] = new AIFsmState_MissionPlayer_Ready_Init(character);
        stateArray[(int)State.GoSignWait] = new AIFsmState_MissionPlayer_Ready_GoSignWait(character);
        stateArray[(int)State.WarCry] = new AIFsmState_MissionPlayer_Ready_WarCry(character);
        stateArray[(int)State.MoveToEntranceWait] = new AIFsmState_RaidPlayer_Ready_MoveToEntranceWait(character);
        stateArray[(int)State.MoveToEntrance] = new AIFsmState_RaidPlayer_Ready_MoveToEntrance(character);
        // Built with 0.8 and BattleStartWaitTimeEnd, the value TransitionCheck expects to leave
        // this state.
        stateArray[(int)State.BattleStartWaitTime] = new AIFsmState_Utility_WaitTime(0.8f, (int)Transition.BattleStartWaitTimeEnd);
        stateArray[(int)State.End] = new AIFsmState_Utility_End();
    }

    protected override void TransitionCheck(int currentState, int transitionValue)
    {
        // Each state advances only on its own expected transition value; any other value is
        // ignored and the state stays current.
        switch (currentState)
        {
        case (int)State.Init:
            if (transitionValue == (int)Transition.InitEnd)
            {
                TransitionState((int)State.GoSignWait);
            }
            break;
        case (int)State.GoSignWait:
            if (transitionValue == (int)Transition.GoSignEnd)
            {
                TransitionState((int)State.WarCry);
            }
            break;
        case (int)State.WarCry:
            if (transitionValue == (int)Transition.WarCryEnd)
            {
                TransitionState((int)State.MoveToEntranceWait);
            }
            break;
        case (int)State.MoveToEntranceWait:
            if (transitionValue == (int)Transition.MoveToEntranceAfterWaitTimeEnd)
            {
                TransitionState((int)State.MoveToEntrance);
            }
            break;
        case (int)State.MoveToEntrance:
            if (transitionValue == (int)Transition.MoveToEntranceEnd)
            {
            	TransitionState((int)State.BattleStartWaitTime);
            }
            break;
        case (int)State.BattleStartWaitTime:
            if (transitionValue == (int)Transition.BattleStartWaitTimeEnd)
            {
                TransitionState((int)State.End);
            }
            break;
        }
    }

    internal override string DebugLogText()
    {
        string text = base.DebugLogText();

        text = "--RaidPlayerAIModelFsm_Ready_RainTrace--\n" + text;

        return text;
    }
}


/// <summary>
/// Turns the character toward its entrance slot and pauses briefly before MoveToEntrance runs.
/// </summary>
internal class AIFsmState_RaidPlayer_Ready_MoveToEntranceWait : AIFsmState
{
    private PlayerCharacterOnMission character;
    private Vector3 entrancePos = Vector3.zero;
    private float moveWaitTimer;

    internal AIFsmState_RaidPlayer_Ready_MoveToEntranceWait(PlayerCharacterOnMission character)
        : base("MoveToEntranceWait")
    {
        this.character = character;
    }

    internal override void Init()
    {
        base.Init();

        entrancePos = Vector3.zero;
        moveWaitTimer = 0;
    }

    internal override void Start()
    {
        base.Start();

        // In the opening raid battle the pause is skipped: the transition is set at once and no
        // entrance position or facing is computed.
        if (MissionController.Instance.openingRaidBattle)
        {
            TransitionValue = (int)MissionPlayerAIModelFsm_Ready_RainTrace.Transition.MoveToEntranceAfterWaitTimeEnd;
            return;
        }

        int progress = MissionController.Instance.missionProgress;
        if (MissionController.Instance.openingRaidBattle)
        {
            progress = 0;
        }

        // If missionProgress is past the objectives array or the objective has no entrance,
        // entrancePos stays at zero and the character faces that point.
        if (progress < MissionController.Instance.objectives.Length)
        {
            MissionObjective objective = MissionController.Instance.objectives[progress];
            if (objective.entrance != null)
            {
                // Slots: friendA 1.4 units toward -x, friendB 1.4 toward +x, everyone 2 units
                // toward -z. With the entrance at (10,0,5), thePlayer gets (10,0,3), friendA
                // (8.6,0,3) and friendB (11.4,0,3).
                entrancePos = objective.entrance.position;
                if (MissionController.Instance.friendA == character)
                {
                    entrancePos += new Vector3(-1.4f, 0.0f, 0.0f);
                }
                else if (MissionController.Instance.friendB == character)
                {
                    entrancePos += new Vector3(1.4f, 0.0f, 0.0f);
                }
                entrancePos += new Vector3(0.0f, 0.0f, -2.0f);

                // The shared value holds the unshifted entrance position, not this character's
                // slot.
                RaidMissionController.Instance.EntrancePOS = objective.entrance.position;
            }
        }

        character.SetLookAt(entrancePos, 0);
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        moveWaitTimer += deltaTime;
        // After 0.11 s the transition is reported, and again on each later Update until the
        // machine leaves this state.
        if (moveWaitTimer >= 0.11f)
        {
            TransitionValue = (int)MissionPlayerAIModelFsm_Ready_RainTrace.Transition.MoveToEntranceAfterWaitTimeEnd;
        }
    }
}


/// <summary>
/// Moves the character to its entrance slot, marks the mission as in battle, and for friends waits
/// until they have reached their slot.
/// </summary>
internal class AIFsmState_RaidPlayer_Ready_MoveToEntrance : AIFsmState
{
    private static readonly float RUNNING_FINISH_RADIUS = 1.0f;                 // Entranceにたどり着いたと判定する距離.
    /// <summary>
    /// Squared radius for the first-frame distance test, compared against sqrMagnitude so no square
    /// root is needed.
    /// </summary>
    private static readonly float RUNNING_FINISH_RADIUS_SQR = RUNNING_FINISH_RADIUS * RUNNING_FINISH_RADIUS;
    private static readonly float RUNNING_ALLOW_TIME = 2.0f;				    // Entranceへの移動時間確認中の最大移動時間.

    private PlayerCharacterOnMission character;
    private Vector3 entrancePos = Vector3.zero;

    private Vector3 lastCharacterPos = Vector3.zero;			                // 移動中フレームでの旧キャラクタ位置.
    private float runningTime;						                            // Entranceへの移動時間確認中の累積移動時間.

    internal AIFsmState_RaidPlayer_Ready_MoveToEntrance(PlayerCharacterOnMission character)
        : base("MoveToEntrance")
    {
        this.character = character;
    }

    internal override void Init()
    {
        base.Init();

        entrancePos = Vector3.zero;
        lastCharacterPos = Vector3.zero;
        runningTime = 0;
    }

    internal override void Start()
    {
        base.Start();

        // Same slot calculation as MoveToEntranceWait; in the opening raid battle progress is
        // forced to 0, and the result is then replaced below.
        int progress = MissionController.Instance.missionProgress;
        if (MissionController.Instance.openingRaidBattle)
        {
            progress = 0;
        }

        if (progress < MissionController.Instance.objectives.Length)
        {
            MissionObjective objective = MissionController.Instance.objectives[progress];
            if (objective.entrance != null)
            {
                entrancePos = objective.entrance.position;
                if (MissionController.Instance.friendA == character)
                {
                    entrancePos += new Vector3(-1.4f, 0.0f, 0.0f);
                }
                else if (MissionController.Instance.friendB == character)
                {
                    entrancePos += new Vector3(1.4f, 0.0f, 0.0f);
                }
                entrancePos += new Vector3(0.0f, 0.0f, -2.0f);

            }
        }

        if (MissionController.Instance.openingRaidBattle)
        {
            // In the opening raid battle the character's target is where it already stands, and no
            // Run animation is requested.
            entrancePos = character.Position;
        }

        character.charaController.enabled = true;

        // Height is matched to the character so the movement direction is horizontal.
        entrancePos.y = character.Position.y;


        if (MissionController.Instance.openingRaidBattle==false)
        {
            character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Run);
        }
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        MissionController missionController = MissionController.Instance;
        float moveSpeed = character.attribute.GetMoveSpeed();
        // Moves through the CharacterController at full move speed, then subtracts the height,
        // which sets y to 0 on every Update.
        character.charaController.Move((entrancePos - character.Position).normalized * moveSpeed * deltaTime);
        character.Position -= Vector3.up * character.Position.y;

        // Arrival within 0.5 units, or either opening flag, snaps the character to its slot and
        // sets inBattle and missionProgress (the Battle objective type as an int). These live on
        // the MissionController singleton, so whichever character arrives first sets them for
        // everyone.
        if ((Vector3.Distance(entrancePos, character.Position) < 0.5f) || (missionController.openingBattle) || missionController.openingRaidBattle)
        {
            character.Position = entrancePos;
            missionController.inBattle = true;
            missionController.missionProgress = (int)(MissionObjective.TYPE.Battle);
        }

        if (missionController.inBattle == true)
        {
            // ※ここでボスMAPへの遷移があるので、前線で待機しているプレイヤー集団が集合を待つ.
            // 味方のみ、ボス前の対決地点[entrancePos]に到達するまで移動.
            if (character.IsFriend() == true)
            {
                Vector3 entrancePos = this.entrancePos;
                Vector3 lastCharacterPos = this.lastCharacterPos;
                Vector3 characterPos = character.Position;

                // A lastCharacterPos of zero means no previous position has been recorded; from
                // then on it holds the previous Update's position.
                this.lastCharacterPos = character.Position;
                if (lastCharacterPos.sqrMagnitude > 0.0f)
                {
                    // runningTime only counts Updates after the first recorded one. Within 2 s the
                    // state returns until Utility.CheckSphereLine, given the slot, the 1.0 radius
                    // and the last and current positions, returns true; past 2 s it logs and
                    // finishes regardless.
                    this.runningTime += deltaTime;
                    if (this.runningTime <= RUNNING_ALLOW_TIME)
                    {
                        if (Utility.CheckSphereLine(entrancePos, RUNNING_FINISH_RADIUS, lastCharacterPos, characterPos) == false)
                        {
                            return;
                        }
                    }
                    else
                    {
                        Debug.Log("Running Over");		// 移動しきれないときの逃げ道.
                                                        // 時間が経てば経過中の可能性を解消し、次の動作に移る.
                    }
                }
                else
                {
                    // First recorded Update: finishes only if already within 1.0 unit of the slot.
                    Vector3 directionOfEntrance = (entrancePos - characterPos);
                    if (directionOfEntrance.sqrMagnitude >= RUNNING_FINISH_RADIUS_SQR)
                    {
                        return;
                    }
                }
            }
            // ここに到達したら移動完了扱いにする.
            character.charaController.enabled = false;
            character.RequestPlayIdleAnimation();
            TransitionValue = (int)MissionPlayerAIModelFsm_Ready_RainTrace.Transition.MoveToEntranceEnd;
        }
    }
}


/// <summary>
/// Controller for other NPC combatants: Initialize prepares the character for the mission and
/// builds and starts the attack machine, and each AIUpdate forwards to it.
/// </summary>
internal class RaidOtherNpcCombatAIController : AIController
{
    private PlayerCharacterOnMission character;
    private RaidOtherNpcCombatAIModelFsm_Attack_RainTrace attackAI = null;

    internal RaidOtherNpcCombatAIController(PlayerCharacterOnMission character)
    {
        this.character = character;
    }

    internal PlayerCharacterOnMission Character
    {
        get
        {
            return character;
        }
    }

    internal override void Initialize()
    {
        character.InitializeMission();

        attackAI = new RaidOtherNpcCombatAIModelFsm_Attack_RainTrace(character);
        attackAI.Initialize();
        attackAI.Start();
    }

    protected override void AIUpdate(float deltaTime)
    {
        if (attackAI != null)
        {
            attackAI.Update(deltaTime);
        }
    }

    internal override string DebugLogText()
    {
        // Returns an empty string before Initialize has built the machine.
        if (attackAI != null)
        {
            return attackAI.DebugLogText();
        }
        return string.Empty;
    }
}


/// <summary>
/// Three-state attack machine for other NPCs: Init, Attack, End.
/// </summary>
internal class RaidOtherNpcCombatAIModelFsm_Attack_RainTrace : AIModelFsm
{
    internal enum State
    {
        Init = 0,
        Attack,
        End,
        Max
    }

    internal enum Transition
    {
        InitEnd = 0,
        AttackEnd,
    }

    protected PlayerCharacterOnMission character;

    internal RaidOtherNpcCombatAIModelFsm_Attack_RainTrace(PlayerCharacterOnMission character)
        : base((int)State.Init)
    {
        this.character = character;
    }

    protected override void CreateStateArray()
    {
        stateArray = new AIFsmState[(int)State.Max];

        stateArray[(int)State.Init] = new AIFsmState_RaidOtherNpcCombat_Attack_Init(character);
        stateArray[(int)State.Attack] = new AIFsmState_RaidOtherNpcCombat_Attack_Attack(character);
        stateArray[(int)State.End] = new AIFsmState_Utility_End();
    }

    protected override void TransitionCheck(int currentState, int transitionValue)
    {
        // Checked before any per-state case: once the battle is no longer running and has been
        // cleared, the machine goes to End from whatever state it is in.
        if (MissionController.Instance.inBattle == false && MissionController.Instance.clearBattle == true)
        {
            TransitionState((int)State.End);
            return;
        }

        switch (currentState)
        {
        case (int)State.Init:
            if (transitionValue == (int)Transition.InitEnd)
            {
                TransitionState((int)State.Attack);
            }
            break;
        case (int)State.Attack:
            if (transitionValue == (int)Transition.AttackEnd)

            {
                TransitionState((int)State.End);
            }
            break;
        }
    }

    /// <summary>
    /// End has no case in TransitionCheck, so once reached it is not left.
    /// </summary>
    internal bool IsEnd()
    {
        return (CurrentState == (int)State.End);
    }

    internal override string DebugLogText()
    {
        string text = base.DebugLogText();

        text = "--RaidOtherNpcCombatAIModelFsm_Attack_RainTrace--\n" + text;

        return text;
    }
}


// Raidの戦闘用の初期処理.
internal class AIFsmState_RaidOtherNpcCombat_Attack_Init : AIFsmState
{
    private PlayerCharacterOnMission character;

    internal AIFsmState_RaidOtherNpcCombat_Attack_Init(PlayerCharacterOnMission character)
        : base("Init")
    {
        this.character = character;
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // 攻撃するために、ゲーム系の戦闘シーケンスを通す設定をキャラクターに送る.
        character.SetState(PlayerCharacterOnMission.PlayerState.AutoAttacking);
        character.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_NORMAL);

        // Re-targets through the current target's GameObject, passing its EnemyCommonData
        // component to ChangeTarget; with no current target this is skipped.
        if (character.GetTarget () != null)
        {
        	GameObject gm = character.GetTarget ().gameObject;
        	if (gm != null)
        	{
        		character.ChangeTarget (gm.GetComponent <EnemyCommonData>());
        	}
        }

        // InitEnd is reported on the first Update, so this state lasts a single Update.
        TransitionValue = (int)RaidOtherNpcCombatAIModelFsm_Attack_RainTrace.Transition.InitEnd;
    }
}
