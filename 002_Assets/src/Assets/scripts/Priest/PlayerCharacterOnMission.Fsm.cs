/*
 * Drives a mission player character through battle as a set of state-machine states. The states
 * cover waiting between attacks, limit-break attacks, multi-step ability attacks with chaining,
 * sight (breaking) attacks, ordinary auto attacks, and a target check. Each state holds a
 * reference to the same PlayerCharacterOnMission and works by reading and writing that object's
 * fields: state, guard status, target, timers, ability controller and animations. The owning state
 * machine decides what runs next from TransitionValue, which each state sets to its own number
 * from 0 to 5 when it is done. Init clears a state's per-run fields and Start sets the first step,
 * so Update expects Start to have run first.
 */
using System;
using UnityEngine;

/// <summary>
/// 待機
/// </summary>
class AIFsmState_MissionPlayer_BattleAttack_Idle : AIFsmState
{
    /// <summary>
    /// Character this state reads and drives; every state in this document keeps such a reference,
    /// so they all act on the same object.
    /// </summary>
    private PlayerCharacterOnMission character;

    internal AIFsmState_MissionPlayer_BattleAttack_Idle(PlayerCharacterOnMission character) :
        base("Idle")
    {
        this.character = character;
    }

    /// <summary>
    /// 状態が継続しているかの処理
    /// </summary>
    /// <param name="deltaTime">経過時間</param>
    internal override void Update(float deltaTime)
    {
        // Nothing below runs unless character.state is AutoAttacking. The concentration stance
        // branch keeps the character channelling. The other branch advances the attack timer and
        // leaves Idle once the attack delay has passed.
        base.Update(deltaTime);

        // 攻撃可能
        if (character.state == PlayerCharacterOnMission.PlayerState.AutoAttacking)
        {
            // 集中開始
            if (character.combatStance == PlayerCharacterOnMission.CombatStance.Concentration)
            {
                // マッチ開始
                if (MissionController.Instance.raidMission)
                {
                    // Only the mission's own player starts a raid battle. The flag is set once,
                    // and later frames find it already true and skip the write.
                    if (MissionController.Instance.thePlayer == character)
                    {
                        if (!RaidMissionController.Instance.raid_battle_start)
                        {
                            RaidMissionController.Instance.raid_battle_start = true;
                        }
                    }
                }

                // 集中ステータスに変更
                if(!character.isPlayingConcentrationAnimation())
                {
                    // This block runs on every frame in which no concentration animation is
                    // playing. The buff check keeps it from attaching a second Concentration buff
                    // when the animation has to be requested again.
                    character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Concentration_Start);
                    if (!character.IsEnableBuff(BattleBuffType.Concentration))
                    {
                        character.AttachBuff(BattleBuffType.Concentration, 0, 0f);
                    }
                    // 集中開始のエフェクト
                    character.StartConcentrationEffect();
                }

                // 追跡対象にキャラクターの向きを合わせる
                {
                    // The character turns to face the target only when one exists, so a null
                    // target leaves the facing as it was.
                    if (character.targetEnemy != null)
                    {
                        character.SetLookAt(character.targetEnemy.Position);
                    }
                }

            }
            // 攻撃
            else
            {
                {
                    // The timer grows by deltaTime until it reaches the attack delay and is then
                    // pinned to it. Example: with delay 1.5, timer 1.4 and deltaTime 0.3, the
                    // timer reads 1.7 for one frame and is clamped to 1.5 on the next frame. The
                    // check further down uses >=, so it sees either value as ready.
                    if (character.timeAfterLastAttack < character.attribute.GetAttackDelay())
                    {
                        character.timeAfterLastAttack += deltaTime;
                    }
                    else
                    {
                        character.timeAfterLastAttack = character.attribute.GetAttackDelay();
                    }
                }

                // 追跡対象にキャラクターの向きを合わせる
                if (character.targetEnemy != null)
                {
                    // The facing is kept on the target while the attack timer runs, so the next
                    // swing starts aimed at it.
                    character.SetLookAt(character.targetEnemy.Position);
                }

                // 集中アニメーション中であれば、
                // 集中を解除するアニメーションを入れる
                if (character.isPlayingConcentrationAnimation())
                {
                    // Leaving the concentration stance plays the end animation and removes the
                    // magic effects the stance created.
                    character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Concentration_End);
                    character.DestroyMagicEffects();
                }

                // 近接武器の場合
                if (!character.hasRangedWeapon)
                {
                    // Idle is requested only when no idle or concentration animation is playing,
                    // so the concentration end animation requested just above is not cut short.
                    if (!character.isPlayingIdleAnimation()
                        && !character.isPlayingConcentrationAnimation()
                        && !character.isPlayingConcentrationStartEndAnimation()
                        )
                    {
                        character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
                    }
                }
                // 遠距離武器の場合
                else
                {
                    // A ranged weapon stays in its aiming pose between shots instead of going to
                    // idle.
                    if (!character.isPlayingAimingAnimation())
                    {
                        character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Gun_Aim_Start);
                    }
                }

                if (character.state == PlayerCharacterOnMission.PlayerState.AutoAttacking)
                {
                    // TransitionValue 0 is set only after the full attack delay has passed and no
                    // breaking attack animation is playing. Clearing the attacked flags here lets
                    // the next attack state start from a fresh attack.
                    if (character.timeAfterLastAttack >= character.attribute.GetAttackDelay())
                    {
                        if (!character.isPlayingBreakingAttackAnimation())
                        {
                            character.attackedStatus = false;
                            character.attackedAnimationStatus = false;
                            TransitionValue = 0;
                        }
                    }
                }
            }
        }
    }
}

/// <summary>
/// Attack
/// </summary>
class AIFsmState_MissionPlayer_BattleAttack_LimitBreakAttack : AIFsmState
{
    /// <summary>
    /// Character whose limit break this state runs; its state field is the only exit signal Update
    /// watches.
    /// </summary>
    private PlayerCharacterOnMission character;

    internal AIFsmState_MissionPlayer_BattleAttack_LimitBreakAttack(PlayerCharacterOnMission character)
        : base("LimitBreakAttack")
    {
        this.character = character;
    }

    /// <summary>
    /// 状態が開始した際の処理
    /// </summary>
    internal override void Start()
    {
        base.Start();

        // The super-hard guard is applied before the ability fires, and state is set to LimitBreak
        // before Invoke, so Update does not see a non-LimitBreak state on its first frame.
        character.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_SUPER_HARD);
        character.SetState(PlayerCharacterOnMission.PlayerState.LimitBreak);
        character.ability.Invoke();
    }

    /// <summary>
    /// 状態が継続しているかの処理
    /// </summary>
    /// <param name="deltaTime">経過時間</param>
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // The state waits here until something else moves character.state off LimitBreak. When
        // that happens it restores the normal guard, ends the limit break sequence, lets the
        // character move again, and sets TransitionValue 1.
        if (character.state != PlayerCharacterOnMission.PlayerState.LimitBreak)
        {
            // ステータスを通常に戻す
            character.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_NORMAL);

            // 状態遷移
            AbilityManager.Instance.isInLimitBreakSequence = false;
            character.cannotMove = false;
            TransitionValue = 1;
        }
    }
}

/// <summary>
/// Attack
/// </summary>
class AIFsmState_MissionPlayer_BattleAttack_AbilityAttack : AIFsmState
{
    /// <summary>
    /// Stepの列挙子
    /// </summary>
    protected enum Step
    {
        /// <summary>
        /// Steps mostly run in declared order. MoveReady and Move are used only for moving
        /// abilities, category 2 abilities jump from InvokeInit straight to Invoke, a blocked hit
        /// goes through Reset, and CheckChainEnd can loop back to AbilityStart.
        /// </summary>
        None,               // 指定なし
        Ready,              // 攻撃準備
        AbilityStart,       // 技開始
        MoveReady,          // 移動準備
        Move,               // 移動中
        InvokeInit,         // 技開始初期化
        InvokeReady,        // 技開始準備
        InvokeWait,         // 技発動を待つ
        Invoke,             // 技発動
        InvokeEndWait,      // 技発動終了待ち
        CheckChainEnd,      // 連鎖の終了を確認
        Reset,              // リセット
        End,                // 修了
    }

    /// <summary>
    /// Protected so derived states can drive the same character and step machine.
    /// </summary>
    protected PlayerCharacterOnMission character;

    /// <summary>
    /// Stays None until Start sets Ready. No switch case handles None, so Update does nothing
    /// before Start has run.
    /// </summary>
    protected Step step = Step.None;

    /// <summary>
    /// Attack range bounds in world units, widened by both characters' controller radii in
    /// MoveReady. The squared copies let Move compare them with sqrMagnitude without taking a
    /// square root.
    /// </summary>
    private float attackMinDistance = 0f;
    private float attackMaxDistance = 0f;
    private float attackMinDistanceSqr = 0f;
    private float attackMaxDistanceSqr = 0f;

    /// <summary>
    /// True when MoveReady sends the character toward a target that is too far away, false when it
    /// backs away from one that is too close. Move uses it to decide which change in distance
    /// counts as going the wrong way.
    /// </summary>
    private bool isApproach = false;
    /// <summary>
    /// Squared distance to the target recorded by Move; a later frame is compared against it.
    /// </summary>
    private float lastDistanceSqr = 0f;


    internal AIFsmState_MissionPlayer_BattleAttack_AbilityAttack(PlayerCharacterOnMission character) :
        base("AbilityAttack")
    {
        this.character = character;
    }

    /// <summary>
    /// Every per-run field goes back to zero or None, so a reused state object does not carry range
    /// or movement data over from an earlier ability.
    /// </summary>
    internal override void Init()
    {
        base.Init();
        step = Step.None;

        attackMinDistance = 0f;
        attackMaxDistance = 0f;
        attackMinDistanceSqr = 0f;
        attackMaxDistanceSqr = 0f;

        isApproach = false;
        lastDistanceSqr = 0f;
    }

    internal override void Start()
    {
        base.Start();

        // Only a player character gets its movement locked and the PrepareAbility coroutine
        // started on it; other characters go straight to the animation and guard setup.
        if (character.IsPlayer())
        {
            character.cannotMove = true;
            character.StartCoroutine(character.PrepareAbility());
        }

        // アニメーションがスキル発動準備、ループでない場合は、
        // 準備開始アニメーションを再生開始する
        if (!character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.PrepareAbility_Start) && !character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.PrepareAbility_Loop))
        {
            // The prepare animation is forced only if neither the start nor the loop is already
            // current, so entering this state during preparation does not restart it.
            character.PlayAnimationForce(PlayerCharacterOnMission.Animation.PrepareAbility_Start);
        }
        
        // The super-hard guard lasts for the whole ability sequence, including every chained
        // ability, and End sets it back to normal.
        character.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_SUPER_HARD);

        // Ready waits for the ability controller to report preparing with prepareTime below zero
        // before it moves on to the ability itself.
        step = Step.Ready;
    }

    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // タイムアウトしている場合
        if (MissionController.Instance.raidMission)
        {
            // The raid timeout and the null-target check run before the switch. Either one sends
            // the same frame straight into the End case, which sets TransitionValue 2.
            if(RaidMissionTimeoutMonitor.Instance.timeLeft <= 0)
            {
                step = Step.End;
            }
        }
        if (character.targetEnemy == null)
        {
            step = Step.End;
        }

        // Ready ends preparation, switches the character to UseAbility, clears the pre-attack
        // effects and goes to AbilityStart. Each later case moves the step forward by at most one,
        // so a normal ability takes several frames from Ready to End.
        switch (step)
        {
            // 攻撃準備
            case Step.Ready:
                // 準備中で、準備時間の場合
                if (character.ability.preparing && character.ability.prepareTime < 0f)
                {
                    // 攻撃準備状態を終了させる
                    character.ability.preparing = false;

                    // キャラクターを技発動状態に変更
                    character.SetState(PlayerCharacterOnMission.PlayerState.UseAbility);

                    // 攻撃前のエフェクト等を終了
                    character.DestroyMagicEffects2();

                    // 技開始状態に変更
                    step = Step.AbilityStart;
                }
                break;

            // 技開始
            case Step.AbilityStart:
                // レイドミッションでない場合
                if (!MissionController.Instance.raidMission)
                {
                    // Switching targets inside a sequence happens only outside raid missions, and
                    // only when the game constant ENABLE_MISSION_ON_ABILITY_CHAIN_TARGET_CHANGE
                    // has IntValue 1. AbilityStart is also entered again for each chained ability,
                    // so the check repeats for every link of the chain.
                    GameConstantData game_constant = Database<GameConstantDatabase, GameConstantData>.Get("ENABLE_MISSION_ON_ABILITY_CHAIN_TARGET_CHANGE");

                    if (game_constant.IntValue == 1)
                    {
                        // ターゲットが倒れている場合
                        if (character.targetEnemy.IsDead())
                        {
                            // 生きている敵を全部取ってくる
                            EnemyCommonData[] EnemyCommonData_array = MissionEnemyManager.Instance.GetAllEnemiesAlive();

                            // A new target is looked for only if at least one enemy is alive. The
                            // character's target and the ability's abilityTarget are both updated,
                            // so movement and the ability's hit refer to the same enemy.
                            if (EnemyCommonData_array.Length > 0)
                            {
                                // ターゲットを取得する
                                EnemyCommonData target = MissionEnemyManager.Instance.GetTargetEnemy(character);

                                // ターゲットが見つかった場合
                                if (target != null)
                                {
                                    // ターゲットを変更
                                    character.ChangeTarget(target, false);
                                    character.ability.abilityTarget = target.attribute;
                                }
                            }
                        }
                    }
                }

                // 移動技の場合
                if (character.ability.GetPreparedAbility().isMoving)
                {
                    // Only abilities marked isMoving go through range checking and movement; every
                    // other ability is invoked from where the character stands.
                    step = Step.MoveReady;
                }
                // 移動技でない場合
                else
                {
                    step = Step.InvokeInit;
                }
                break;

            // 移動準備
            case Step.MoveReady:
                AbilityController ac = character.ability;
                Ability ability = ac.GetPreparedAbility();

                // お互いのcharacterControllerのradiusの合計分、攻撃を早くする
                float radius = character.charaController.radius;
                // When the enemy has a CharacterController, its radius is added to the character's
                // own. Example: own radius 0.5, enemy radius 0.5 and attackMaxDistance 3 give 4,
                // so attackMaxDistanceSqr is 16.
                CharacterController cc = character.targetEnemy.charaController;
                if (cc != null)
                {
                    radius += cc.radius;
                }

                attackMaxDistance = ability.attackMaxDistance + radius;
                attackMaxDistanceSqr = attackMaxDistance * attackMaxDistance;
                attackMinDistance = ability.attackMinDistance;
                // A zero minimum distance is not widened, so it stays 0 and sets no lower limit. A
                // minimum of 1 with radius 1 becomes 2, which squares to 4.
                if (attackMinDistance > 0f)
                {
                    attackMinDistance += radius;
                }
                attackMinDistanceSqr = attackMinDistance * attackMinDistance;

                Vector3 vectorToEnemy = character.targetEnemy.Position - character.Position;
                // The squared distance is taken before y is cleared, so the range test includes
                // any height difference. The direction used for placing targetPos is flat.
                float sqrMagnitude = vectorToEnemy.sqrMagnitude;

                vectorToEnemy.y = 0f;
                vectorToEnemy = vectorToEnemy.normalized;

                // 最遠射程より距離が遠い場合
                if (sqrMagnitude > attackMaxDistanceSqr)
                {
                    // Too far: targetPos is placed attackMaxDistance short of the enemy along the
                    // flat line from the character. Example: character at the origin, enemy at
                    // (10,0,0) and max 4 give targetPos (6,0,0).
                    isApproach = true;
                    character.targetPos = character.targetEnemy.Position - vectorToEnemy * attackMaxDistance;
                }
                // 最近射程より近い場合
                else if (sqrMagnitude < attackMinDistanceSqr)
                {
                    isApproach = false;
                    // Too close: the first candidate lies attackMinDistance from the enemy on the
                    // character's side, which moves the character back out to the minimum range.
                    Vector3 newTargetPos = character.targetEnemy.Position - vectorToEnemy * attackMinDistance;
                    MissionController mc = MissionController.Instance;

                    // 移動先が壁の外になる場合
                    if (!mc.IsPosInsideTheWalls(newTargetPos))
                    {
                        float randomValue = 1f;
                        // A 50/50 roll picks which way the rotation search turns first.
                        if (UnityEngine.Random.Range(0, 100) < 50)
                        {
                            randomValue = -1f;
                        }

                        character.targetPos = character.targetEnemy.Position;
                        // Candidates lie attackMinDistance from the enemy along the enemy
                        // direction turned by angle and then by -angle, for angles 30 to 180 in
                        // steps of 30, which gives at most 12 tries. The first candidate inside
                        // the walls ends the search; if none is inside, the last one tried is
                        // kept.
                        for (float angle = 30f; angle <= 180f; angle += 30f)
                        {
                            Quaternion rotY = Quaternion.Euler(0f, angle * randomValue, 0f);
                            newTargetPos = rotY * vectorToEnemy * attackMinDistance + character.targetEnemy.Position;
                            if (!mc.IsPosInsideTheWalls(newTargetPos))
                            {
                                rotY = Quaternion.Euler(0f, -angle * randomValue, 0f);
                                newTargetPos = rotY * vectorToEnemy * attackMinDistance + character.targetEnemy.Position;
                                if (mc.IsPosInsideTheWalls(newTargetPos))
                                {
                                    break;
                                }
                            }
                            // 無事だったら終了
                            else { break; }
                        }
                    }
                    // Whichever candidate the search ended on becomes the move destination.
                    character.targetPos = newTargetPos;
                }
                // 攻撃圏内なので即攻撃
                else
                {
                    // Already in range: the character faces the enemy and goes straight to
                    // InvokeInit. The break skips the run animation below.
                    character.targetPos = character.targetEnemy.Position;
                    character.SetLookAt(character.targetPos);
                    step = Step.InvokeInit;
                    break;
                }
                // Both the approach case and the back-off case face targetPos and start running
                // before Move takes over.
                character.SetLookAt(character.targetPos);
                character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Run);
                step = Step.Move;
                break;

            // 移動中
            case Step.Move:
                // 移動アニメーションになっていない場合は、
                // 移動アニメーションを再生する
                if (!character.isPlayingRunAnimation())
                {
                    // The run animation is requested again if something replaced it while moving.
                    character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Run);
                }

                // ターゲットとの座標の差のベクトルを求める
                float distanceSqr
                    = (character.targetEnemy.Position - character.Position).sqrMagnitude;

                // ターゲットとの距離が、攻撃可能距離内の場合
                if (attackMinDistanceSqr <= distanceSqr && distanceSqr <= attackMaxDistanceSqr)
                {
                    // The range test measures to the enemy's current position, not to targetPos.
                    // Example: with bounds 4 and 16, a squared distance of 9 starts the ability.
                    step = Step.InvokeInit;
                }
                else if ((isApproach && distanceSqr > lastDistanceSqr) ||
                    (!isApproach && distanceSqr < lastDistanceSqr))
                {
                    // 移動準備に戻る
                    step = Step.MoveReady;
                }
                else
                {
                    // If the distance changed the wrong way for the current direction compared
                    // with lastDistanceSqr, MoveReady works out a new destination. Otherwise the
                    // facing is kept on targetPos and the distance is recorded.
                    character.SetLookAt(character.targetPos);
                    lastDistanceSqr = distanceSqr;
                }
                break;

            // 技開始
            case Step.InvokeInit:
                // ターゲット方向を向く
                character.SetLookAt(character.targetEnemy.Position);

                // 技のステータスを初期化する
                character.ability.status = AbilityController.AbilityStatus.Idle;

                // 技のカテゴリが 2 以外の場合は発動準備へ、
                // それ以外は即発動する
                if (character.ability.GetPreparedAbility().categoryID != 2)
                {
                    // The ability status goes back to Idle first, so InvokeEndWait later waits for
                    // a Resulted status that comes from this invocation.
                    step = Step.InvokeReady;
                }
                else
                {
                    // Category 2 skips the prepare and InvokeAbility animation steps, so Invoke
                    // fires on the next frame.
                    step = Step.Invoke;
                }
                break;

            // 技開始準備
            case Step.InvokeReady:
                // For the Mea model type the prepare animation checks are skipped and the ability
                // is invoked without waiting for them.
                if (character.modelType != PlayerCharacterOnMission.ModelType.Mea)
                {
                    // アニメーションがスキル発動準備、ループでなければ、
                    // 準備開始アニメーションを再生開始して終了する
                    if (!character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.PrepareAbility_Start) && !character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.PrepareAbility_Loop))
                    {
                        // The prepare start animation is forced and the step ends for this frame.
                        // Other models therefore need at least one more frame, and must reach the
                        // loop animation, before they can invoke.
                        character.PlayAnimationForce(PlayerCharacterOnMission.Animation.PrepareAbility_Start);

                        break;
                    }

                    // アニメーションがスキル発動準備ループでなければ、
                    // 何もしない
                    if (!character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.PrepareAbility_Loop))
                    {
                        // The step is held until the prepare loop animation is current.
                        break;
                    }
                }
                

                // 攻撃待機アニメーションを再生する
                character.PlayAnimationForce(PlayerCharacterOnMission.Animation.Idle);

                // 技を発動する時間カウンタをリセット
                character.ResetAbilityFlag(0);

                // 技発動アニメーションを再生
                character.PlayAnimationForce(PlayerCharacterOnMission.Animation.InvokeAbility);

                // 技の使用準備ステータスに変更
                character.ability.magic = true;

                // In raid missions, non-summoned characters mark the slot at slotIndex as
                // unavailable and reset its timeAfterInvoked to 0. This starts the slot's cooldown
                // at the moment of invocation.
                if (MissionController.Instance.raidMission)
                {
                    // 召喚モンスター以外の場合
                    if(!character.IsSummonedNpc())
                    {
                        // スキルクールタイムを発生させるために、
                        // スキル発動時間になっても、スキルを使用不可にする
                        character.ability.abilitySlots[character.ability.slotIndex].timeAfterInvoked = 0f;
                        character.ability.abilitySlots[character.ability.slotIndex].available = false;
                    }
                }

                // Idle is forced before InvokeAbility, so the invoke animation starts fresh.
                // InvokeWait then times the hit against that animation.
                step = Step.InvokeWait;
                break;

            // 技発動を待つ
            case Step.InvokeWait:
                // アニメーション遷移中でなく、
                // 技発動フレームを過ぎた場合
                if (!character.IsInTransition()
                    && character.IsPassedCurrentAnimationFrame(character.invokeAbilityFrame))
                {
                    // The step waits until the animator is not blending and the current animation
                    // has passed invokeAbilityFrame, so the effect lines up with the swing.
                    step = Step.Invoke;
                }
                break;

            // 技発動
            case Step.Invoke:
                // 技のエフェクト等を破棄する
                character.DestroyMagicEffects();

                // 技のステータスを処理中に設定し、技を発動させる
                character.ability.Invoke();

                // Magic effects are cleared before Invoke, so the preparation visuals do not
                // overlap the ability's own.
                step = Step.InvokeEndWait;
                break;

            // 技発動終了待ち
            case Step.InvokeEndWait:
                // 技発動アニメーションでない場合、
                // 技発動終了の場合
                if (!character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.InvokeAbility, true)
                    && character.ability.status == AbilityController.AbilityStatus.Resulted)
                {
                    // ガードされた場合
                    if (character.ability.blocked)
                    {
                        // The step waits until the InvokeAbility animation has stopped and the
                        // ability status is Resulted. A blocked ability ends the sequence through
                        // Reset without checking for chained abilities.
                        step = Step.Reset;
                    }
                    else
                    {
                        step = Step.CheckChainEnd;
                    }
                }
                break;

            // 連鎖の終了を確認
            case Step.CheckChainEnd:
                {
                    // 連鎖技がもうない場合
                    if (character.ability.chainCount < 2)
                    {
                        // The sequence loops while chainCount is 2 or more. Each loop switches the
                        // character back to UseAbility, sets the status to Idle, calls GoNext on
                        // the ability controller and returns to AbilityStart.
                        step = Step.End;
                    }
                    else
                    {
                        character.SetState(PlayerCharacterOnMission.PlayerState.UseAbility);
                        character.ability.status = AbilityController.AbilityStatus.Idle;
                        character.ability.GoNext();
                        step = Step.AbilityStart;
                    }
                }
                break;

            // リセット
            case Step.Reset:
                // Reset only passes on to End, adding one frame before the transition.
                step = Step.End;
                break;

            // 修了
            case Step.End:
                // TransitionValue 2 is set on every frame while the step stays at End.
                TransitionValue = 2;
                break;
        }
    }

    /// <summary>
    /// 状態が終了した際の処理
    /// </summary>
    internal override void End()
    {
        // 攻撃準備状態を終了させる
        character.SetState(PlayerCharacterOnMission.PlayerState.Idle);
        // Cleanup runs before base.End. The character goes back to the Idle state with a normal
        // guard and free movement, and the ability controller is reset, whichever step the
        // sequence ended on.
        character.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_NORMAL);
        character.cannotMove = false;
        // 待機アニメーションを再生する
        character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
        // 技の情報をリセット
        character.ability.Reset();

        base.End();
    }

    /// <summary>
    /// デバッグ用のログテキストを作る
    /// </summary>
    /// <returns>デバッグ用のログテキスト</returns>
    internal override string DebugLogText()
    {
        // The current step is added to the base log text, so logs show where an ability sequence
        // is.
        string log = base.DebugLogText();
        log += "Step = " + step + "\n";
        return log;
    }
}

/// <summary>
/// Attack
/// </summary>
class AIFsmState_MissionPlayer_BattleAttack_SightAttack : AIFsmState
{
    /// <summary>
    /// Character performing the breaking attack; its state field signals when the attack is over.
    /// </summary>
    private PlayerCharacterOnMission character;

    /// <summary>
    /// Push destination worked out in Start and cleared by Init.
    /// </summary>
    private Vector3 targetPos = Vector3.zero;

    internal AIFsmState_MissionPlayer_BattleAttack_SightAttack(PlayerCharacterOnMission character) :
        base("SightAttack")
    {
        this.character = character;
    }

    internal override void Init()
    {
        base.Init();

        targetPos = Vector3.zero;
    }

    /// <summary>
    /// 状態が開始した際の処理
    /// </summary>
    internal override void Start()
    {
        base.Start();

        // Start reads targetEnemy.Position, so a target must be set when this state begins. The
        // super-hard guard, the BreakingAttack state and Invoke all take effect on the first
        // frame.
        character.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_SUPER_HARD);

        character.breakingAttackPushStatus = false;

        // 自キャラの向きに押す
        targetPos = (character.Position - character.targetEnemy.Position).normalized * character.attribute.ATTACK_RANGE;
        // The destination is ATTACK_RANGE from the enemy toward the character. Example: enemy at
        // the origin, character at (4,0,0) and range 2 give (2,0,0).
        targetPos = character.targetEnemy.Position + targetPos;

        character.SetState(PlayerCharacterOnMission.PlayerState.BreakingAttack);
        character.ability.Invoke();
    }

    /// <summary>
    /// 状態が継続しているかの処理
    /// </summary>
    /// <param name="deltaTime">経過時間</param>
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // A lost target ends the state at once: the ability is reset and TransitionValue 3 is set
        // without waiting for the state change checked below.
        if (character.targetEnemy == null)
        {
            // 初期化
            character.ability.Reset();

            // 狙われている敵を探して遷移決定するからここでは 3 遷移固定
            TransitionValue = 3;
            return;
        }

        // The state waits until something else moves character.state off BreakingAttack. It then
        // restores the normal guard, clears breakingAttackDodge, resets the ability and sets
        // TransitionValue 3.
        if (character.state != PlayerCharacterOnMission.PlayerState.BreakingAttack)
        {
            // ステータスを通常に戻す
            character.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_NORMAL);

            character.breakingAttackDodge = false;

            // 技の情報をリセット
            character.ability.Reset();

            // 状態遷移
            TransitionValue = 3;
        }
    }
}

/// <summary>
/// AutoAttack
/// </summary>
class AIFsmState_MissionPlayer_BattleAttack_AutoAttack : AIFsmState
{
    /// <summary>
    /// Step
    /// </summary>
    private enum Step
    {
        /// <summary>
        /// The order of the members matters, because Move advances with step++ and relies on
        /// CheckWeapon coming right after it.
        /// </summary>
        None,                       // 指定なし
        TargetCheck,                // ターゲットチェック
        CanMoveWait,                // 移動できる状態になるまで待つ
        Move,                       // 攻撃する位置まで移動する
        CheckWeapon,                // 攻撃する直前に武器をチェックする
        CloseWeaponReady,           // 近距離武器で攻撃する準備をする
        CloseWeaponAttack,          // 近距離武器で攻撃する
        CloseWeaponAttackEndWait,   // 近距離武器で攻撃する終了を待つ
        RangeWeaponReady,           // 遠距離武器で攻撃する準備をする
        RangeWeaponAttack,          // 遠距離武器で攻撃する
        RangeWeaponAttackEndWait,   // 遠距離武器で攻撃する終了を待つ
        End,                        // 終了
    }

    /// <summary>
    /// Character doing the auto attack; its position, weapon and buffs steer the step choices.
    /// </summary>
    private PlayerCharacterOnMission character;

    /// <summary>
    /// Current step; Start sets it to TargetCheck, and a missing target forces End on any frame.
    /// </summary>
    private Step step = Step.None;

    /// <summary>
    /// The enemy position recorded the last time the move direction was worked out. Between
    /// recomputes, progress is measured against this point rather than against the moving enemy.
    /// </summary>
    private Vector3 targetPos = Vector3.zero;

    /// <summary>
    /// True at Start and whenever the distance to targetPos grows, so the next Move frame works out
    /// a new direction.
    /// </summary>
    private bool isCalcMoveDir = false;

    /// <summary>
    /// Squared distance to targetPos from the previous Move frame.
    /// </summary>
    private float lastDistanceSqr = 0f;

    /// <summary>
    /// 遠距離攻撃のモーションが再生されたあとの終了待ち時間
    /// </summary>
    private float rangeAttackEndWaitTimer = 0f;

    /// <summary>
    /// Number of extra hits already made in the current AttackCombo run; it goes back to 0 when the
    /// combo finishes.
    /// </summary>
    private int ComboAttackCountNow;

    internal AIFsmState_MissionPlayer_BattleAttack_AutoAttack(PlayerCharacterOnMission character) :
        base("AutoAttack")
    {
        this.character = character;
    }

    internal override void Init()
    {
        base.Init();
        step = Step.None;

        targetPos = Vector3.zero;

        isCalcMoveDir = false;

        lastDistanceSqr = 0f;

        rangeAttackEndWaitTimer = 0f;
    }

    /// <summary>
    /// 状態が開始した際の処理
    /// </summary>
    internal override void Start()
    {
        base.Start();

        // isCalcMoveDir is set here so the first Move frame works out a direction instead of using
        // a stale one.
        step = Step.TargetCheck;
        isCalcMoveDir = true;
    }

    /// <summary>
    /// 状態が継続しているかの処理
    /// </summary>
    /// <param name="deltaTime">経過時間</param>
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // A missing target sends the same frame into the End case, which sets TransitionValue 4.
        if(character.targetEnemy == null)
        {
            step = Step.End;
        }

        switch (step)
        {
            // ターゲットチェック
            case Step.TargetCheck:
                if(character.targetEnemy != null)
                {
                    // The step stays in TargetCheck while the target is dead. For the player, the
                    // ability target sight is hidden if it is showing.
                    if (!character.targetEnemy.alive)
                    {
                        if (character.IsPlayer())
                        {
                            AbilityManager am = AbilityManager.Instance;
                            if (am.show)
                            {
                                am.HideAbilityTargetSight();
                            }
                        }
                    }
                    else
                    {
                        step = Step.CanMoveWait;
                    }
                }
                break;

            // 移動ステータスになるまで待つ
            case Step.CanMoveWait:
                // The character does not move until something else clears cannotMove, for example
                // the AbilityAttack state's End.
                if (!character.cannotMove)
                {
                    step = Step.Move;
                }
                break;

            // 移動
            case Step.Move:
                // ターゲットが存在している場合
                if (character.targetEnemy != null)
                {
                    float distance = character.GetTargetDistanceExRadius();

                    // 攻撃可能距離なら移動ステップを終了
                    if (distance < character.attribute.ATTACK_RANGE)
                    {
                        // step++ moves to the next declared member, CheckWeapon. Reordering the
                        // enum would change where this goes.
                        this.step++;
                    }
                    else
                    {
                        // 移動モーションになっていない場合は、
                        // 移動モーションを再生する
                        if (!character.isPlayingRunAnimation())
                        {
                            character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Run);
                        }

                        // moveVector is one frame's step toward targetPos. The loop tries it
                        // turned by 0, 90, 180 and 270 degrees, keeps each try at the current
                        // height, and clamps it inside the walls.
                        if (isCalcMoveDir)
                        {
                            targetPos = character.targetEnemy.Position;

                            // 移動速度を求める
                            float speed = character.attribute.GetMoveSpeed();

                            // ターゲットの方向に移動した場合、
                            Vector3 moveVector
                                = (targetPos - character.Position).normalized
                                * speed * deltaTime;
                            Vector3 newPosition
                                = character.Position + moveVector;

                            // 移動後の座標から移動前の座標を引いて、
                            // 今回の移動座標の差ベクトルを求める。
                            float angle = 0f;
                            Vector3 moveSubVector = Vector3.zero;
                            for (int i = 0; i < 4; i++)
                            {
                                newPosition = character.Position + Quaternion.Euler(Vector3.up * angle) * moveVector;
                                newPosition.y = character.Position.y;
                                newPosition = MissionController.Instance.GetPosInsideTheWalls(newPosition, false);
                                moveSubVector = newPosition - character.Position;
                                angle += 90f;

                                // 移動差が移動したい距離の半距離 より大きい場合はブレ防止の為終了
                                if (moveSubVector.sqrMagnitude * 2f >= moveVector.sqrMagnitude)
                                {
                                    break;
                                }
                            }

                            // キャラクターの向きを移動方向に合わせる
                            Vector3 moveDirection = newPosition;
                            // The character faces the chosen point rather than the enemy, and the
                            // direction is kept until the distance check asks for a new one.
                            character.SetLookAt(moveDirection);
                            isCalcMoveDir = false;
                        }

                        // ターゲットとの座標の差のベクトルを求める
                        float distanceSqr
                            = (targetPos - character.Position).sqrMagnitude;

                        // 角度の変更で座標が離れてしまう場合は、方向の再計算をする
                        if (distanceSqr > lastDistanceSqr)
                        {
                            // A growing distance to targetPos means the chosen direction leads
                            // away, so the direction is worked out again next frame.
                            // lastDistanceSqr starts at 0, so the first check after Init always
                            // sets the flag.
                            isCalcMoveDir = true;
                        }

                        lastDistanceSqr = distanceSqr;
                    }
                }
                else
                {
                    // ターゲットが破壊された場合
                    step = Step.CheckWeapon;
                }
                break;

            // 武器チェック
            case Step.CheckWeapon:
                // 遠距離武器でない場合には、
                // 近距離攻撃をセット
                if (!character.hasRangedWeapon)
                {
                    // The weapon is checked once per swing. For a melee weapon the attack
                    // animation starts in the next step.
                    step = Step.CloseWeaponReady;
                }
                else
                {
                    // 射撃アニメーションになっていない場合は、
                    // 射撃アニメーションにする
                    if (!character.isPlayingAimingAnimation())
                    {
                        // The aiming animation is started before the shot if it is not already
                        // playing.
                        character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Gun_Aim_Start);
                    }

                    step = Step.RangeWeaponReady;
                }
                break;

            // 近距離武器攻撃準備
            case Step.CloseWeaponReady:
                character.SetLookAt(character.targetEnemy.Position);
                // The character faces the target as the attack animation starts, and
                // CloseWeaponAttack times the hit against that animation.
                character.AttackAnimation();
                step = Step.CloseWeaponAttack;
                break;

            // 近距離武器攻撃
            case Step.CloseWeaponAttack:
                {
                    // ソードかスピアかつ、通常攻撃アニメーションが再生中の場合、攻撃フレームになったら次の処理へいく
                    bool goNext = true;
                    // Swords and spears wait until frame 6 of the normal attack animation before
                    // the hit lands; other weapons hit right away.
                    if (character.isPlayingNormalAttackAnimation())
                    {
                        if (character.attribute.weaponCategory == WeaponCategory.Sword // ブロードソード
                            && !character.IsPassedCurrentAnimationFrame(6))// 攻撃フレームを待つ
                        {
                            goNext = false;
                        }
                        if (character.attribute.weaponCategory == WeaponCategory.Spear // ランス
                            && !character.IsPassedCurrentAnimationFrame(6))// 攻撃フレームを待つ
                        {
                            goNext = false;
                        }
                    }
                    if (goNext)
                    {
                        character.AutoAttacking();
                        character.PlayVoice(PlayerCharacterOnMission.VoiceID.Attack, 0f);

                        if (character.attribute.thisCharacter.IsEnableBuff(BattleBuffType.AttackCombo))
                        {
                            AttackCombo buffAttackCombo = character.attribute.thisCharacter.GetEnableBuff(BattleBuffType.AttackCombo) as AttackCombo;
                            // With an AttackCombo buff of Intensity n, the state goes back to
                            // TargetCheck n-1 times before ending. Example: Intensity 3 runs with
                            // counts 0, 1 and 2; the third hit sets the count to 0 and moves to
                            // the end wait. Each follow-up hit goes through targeting, movement
                            // and the attack animation again.
                            if (ComboAttackCountNow < buffAttackCombo.Intensity - 1)
                            {
                                step = Step.TargetCheck;
                                ComboAttackCountNow++;
                                rangeAttackEndWaitTimer = 0f;
                            }
                            else
                            {
                                ComboAttackCountNow = 0;
                                step = Step.CloseWeaponAttackEndWait; 
                            }
                        }
                        else
                        {
                            step = Step.CloseWeaponAttackEndWait; 
                        }
                    }
                }
                break;

            // 近距離武器攻撃終了
            case Step.CloseWeaponAttackEndWait:
                // 通常攻撃のアニメーションでない場合
                if (!character.isPlayingNormalAttackAnimation())
                {
                    // The state waits until the attack animation has finished. It then clears the
                    // attacked flags and sets timeAfterLastAttack to 0, which the Idle state
                    // counts up to the attack delay before the next attack.
                    character.attackedStatus = false;
                    character.attackedAnimationStatus = false;

                    character.timeAfterLastAttack = 0f;

                    character.SetState(PlayerCharacterOnMission.PlayerState.Idle);

                    step = Step.End;
                }
                break;

            // 遠距離武器攻撃準備
            case Step.RangeWeaponReady:
                // Ranged attacks need no frame wait; the character only turns to the target before
                // firing on the next frame.
                character.SetLookAt(character.targetEnemy.Position);
                step = Step.RangeWeaponAttack;
                break;

            // 遠距離武器攻撃
            case Step.RangeWeaponAttack:
                // ターゲットが存在している場合
                if (!character.IsDead() && character.targetEnemy != null)
                {
                    character.AutoAttacking();
                    character.PlayVoice(PlayerCharacterOnMission.VoiceID.Attack, 0f);
                    if (character.attribute.thisCharacter.IsEnableBuff(BattleBuffType.AttackCombo))
                    {
                        AttackCombo buffAttackCombo = character.attribute.thisCharacter.GetEnableBuff(BattleBuffType.AttackCombo) as AttackCombo;
                        // The combo counting here is the same as in the melee case. The end wait
                        // timer is also cleared before waiting.
                        if (ComboAttackCountNow < buffAttackCombo.Intensity - 1)
                        {
                            step = Step.TargetCheck;
                            ComboAttackCountNow++;
                            rangeAttackEndWaitTimer = 0f;
                        }
                        else
                        {
                            rangeAttackEndWaitTimer = 0f;
                            step = Step.RangeWeaponAttackEndWait;
                            ComboAttackCountNow = 0;
                        }
                    }
                    else
                    {
                        step = Step.RangeWeaponAttackEndWait;
                    }
                }
                else
                {
                    // ターゲットがやられた場合
                    character.SetState(PlayerCharacterOnMission.PlayerState.Idle);
                }
                break;

            // 遠距離武器攻撃終了
            case Step.RangeWeaponAttackEndWait:
                rangeAttackEndWaitTimer += deltaTime;

                // 攻撃モーションを終えた段階で効果音が鳴るわけではないので、
                // 適当に時間を経過したら終了させる
                if (rangeAttackEndWaitTimer >= 0.8f)
                {
                    step = Step.End;
                }
                break;

            // 終了
            case Step.End:
                // TransitionValue 4 is set on every frame while the step stays at End.
                TransitionValue = 4;
                break;
        }
    }

    /// <summary>
    /// 状態が終了した際の処理
    /// </summary>
    internal override void End()
    {
        base.End();

        // 移動モーション再生中の場合には待機モーションを再生する
        if (character.isPlayingRunAnimation())
        {
            // If the state is left while running, the character switches to idle instead of
            // keeping the run animation.
            character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
        }
    }

    /// <summary>
    /// デバッグ用のログテキストを作る
    /// </summary>
    /// <returns>デバッグ用のログテキスト</returns>
    internal override string DebugLogText()
    {
        // The current step is added to the base log text.
        string log = base.DebugLogText();
        log += "Step = " + step + "\n";
        return log;
    }
}

/// <summary>
/// AutoAttack
/// </summary>
class AIFsmState_MissionPlayer_BattleAttack_CheckTarget : AIFsmState
{
    private PlayerCharacterOnMission character;

    internal AIFsmState_MissionPlayer_BattleAttack_CheckTarget(PlayerCharacterOnMission character) :
        base("CheckTarget")
    {
        this.character = character;
    }

    /// <summary>
    /// 状態が開始した際の処理
    /// </summary>
    internal override void Start()
    {
        base.Start();

        // b is true while the current target can still be attacked; false means the character goes
        // back to the Idle state.
        bool b = true;

        // ターゲットが存在している場合
        EnemyCommonData target = character.targetEnemy;
        if (target != null)
        {
            // A dead target is dropped only when no attack animation is playing; during an attack
            // it stays the target. Dropping it also lets the character move again.
            if (!target.alive && !character.isPlayingAttackAnimation())
            {
                character.cannotMove = false;
                character.ChangeTarget(null, false);
                b = false;
            }
        }
        // ターゲットが存在していない場合
        else
        {
            b = false;
        }

        if (!b)
        {
            character.SetState(PlayerCharacterOnMission.PlayerState.Idle);
        }
    }

    /// <summary>
    /// 状態が継続しているかの処理
    /// </summary>
    /// <param name="deltaTime">経過時間</param>
    internal override void Update(float deltaTime)
    {
        // Start has already done all the checking, so every Update sets TransitionValue 5 and the
        // state passes straight on to the enemy search.
        base.Update(deltaTime);

        // まずは、狙われている敵を探す処理に進む
        TransitionValue = 5;
    }
}
