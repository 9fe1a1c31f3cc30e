/*
 * Defines two enemy behaviours. n_starson1 starts no attacks of its own, plays random NPC voices
 * when damaged or killed, and EnableToMove puts it into AutoAttacking after a wait that respects
 * pause. s_bahamut_zero is a raid boss. Start caches the mission, camera and raid parameters that
 * every other method uses, so it must run first. AutoAttacking passes a series of gates, picks one
 * of three attacks from EnemyNormalAi and resets the shared timing fields.
 * IndividualAnimationControl then runs every frame: it advances localTime and steps through the
 * rush and tornado sequences by localAtackCount, applying damage, effects and camera moves at
 * fixed times.
 */
using System.Collections;
using UnityEngine;


// 参戦中ナルソン①
class n_starson1 : EnemyCommonData
{
    /// <summary>
    /// With this empty override, the auto-attack state never starts an attack for this enemy.
    /// </summary>
    internal override void AutoAttacking()
    {
    }


    /// <summary>
    /// The state changes only after wait seconds of unpaused time have passed.
    /// </summary>
    internal IEnumerator EnableToMove(float wait)
    {
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(wait));
        CurrentState = State.AutoAttacking;
        yield return true;
    }

    internal override void Damaged()
    {
        SoundUtility.PlayRandomNpcVoice(gameObject, "SOU_HEI_DAMAGE");
        base.Damaged();
    }

    internal override void Die()
    {
        SoundUtility.PlayRandomNpcVoice(gameObject, "SOU_HEI_DEAD");
        base.Die();
    }
}

//############################################################
// 真・バハムートＺ
class s_bahamut_zero : EnemyCommonData
{
    /// <summary>
    /// Last result of EnemyNormalAi. 0 is the single-shot effect, 1 the rush, 2 the tornado, and
    /// any other value leaves attackSet false.
    /// </summary>
    int attack_type;

    /// <summary>
    /// mission and mCamera are cached in Start. IndividualAnimationControl and AutoAttacking
    /// dereference them, so Start must have run first.
    /// </summary>
    MissionController mission;
    MissionCamera mCamera = null;

    Transform effectRootTransform;

    /// <summary>
    /// The Prefab fields are loaded the first time AutoAttacking chooses their attack and are kept
    /// after that. The plain fields hold the instances spawned by IndividualAnimationControl.
    /// </summary>
    internal GameObject bodyblowEffect;
    internal GameObject bodyblowEffectPrefab;
    internal GameObject bodyblowhitEffect;
    internal GameObject bodyblowhitEffectPrefab;
    internal GameObject waveEffect;
    internal GameObject waveEffectPrefab;
    internal GameObject impactEffectPrefab;

    /// <summary>
    /// Seconds since the current attack began, scaled by animator.speed and frozen while paused.
    /// totalTime counts the same way but also stops during compulsionIdling.
    /// </summary>
    float localTime = 0.0f;
    float totalTime = 0.0f;
    /// <summary>
    /// Step index of the running attack sequence. The rush steps from 0 to 6 and the tornado from 0
    /// to 1. The value is 9999 once the death animation is requested and 999 once Dead plays.
    /// </summary>
    int   localAtackCount = 0;
    /// <summary>
    /// True from the moment an attack is chosen until its animation is seen. While true, Damaged
    /// does not play the damage reaction from Idle.
    /// </summary>
    bool  attackSet = false;
    bool  damageFlag = false;
    RaidEnemyParamerterData raid_para;

    internal override void IndividualAnimationControl()
    {
        // The cast truncates timeLeft, so 0.9 seconds left counts as 0. From then on, the player
        // and both friends are stopped and set to Idle every frame.
        int timeleft = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;
        if(timeleft <= 0)
        {
            BreakingSightManager.Instance.DestroyAllBreakingSight();
            if (mission.thePlayer != null)
            {
                mission.thePlayer.timeAfterLastAttack = 0.0f;
                mission.thePlayer.SetAIEnabled(false);
                mission.thePlayer.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
            }
            if (mission.friendA != null)
            {
                mission.friendA.timeAfterLastAttack = 0.0f;
                mission.friendA.SetAIEnabled(false);
                mission.friendA.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
            }
            if (mission.friendB != null)
            {
                mission.friendB.timeAfterLastAttack = 0.0f;
                mission.friendB.SetAIEnabled(false);
                mission.friendB.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
            }
        }

        if(!RaidMissionController.Instance.raid_battle_start)
        {
            if (attribute.ATTACK_DELAY > 1.5f)
            {
                // Before the raid battle starts, the timer is held 1.5 short of ATTACK_DELAY (a
                // delay of 4.0 gives 2.5), or at 0 when the delay is 1.5 or less.
                timeAfterLastAttack = attribute.ATTACK_DELAY - 1.5f;
            }
            else
            {
                timeAfterLastAttack = 0.0f;
            }
        }

        if (mission != null)
        {
            if (!mission.isPause)
            {
                // Scaling by animator.speed keeps the step times in line with the animation when
                // it plays slower or faster.
                localTime += Time.deltaTime * animator.speed;
                if (!mission.compulsionIdling)
                {
                    totalTime += Time.deltaTime * animator.speed;
                }
            }
        }

        if (IsCurrentAnimation(Animation.Idle))
        {
            // 幻術指定地点設定
            AbilityEffect_3001311 abilityEffect = gameObject.GetComponentInChildren<AbilityEffect_3001311>();
            // Illusion marks are cleared at Idle unless the AbilityEffect_3001311 child still
            // exists. Resetting the timing fields lets the next attack sequence start from step 0.
            if (abilityEffect == null)
            {
                BreakingSightManager.Instance.DestroyAllBreakingSight();
            }
            localTime = 0.0f;
            localAtackCount = 0;
            damageFlag = false;
        }

        // 近中遠攻撃セットのタイミング調整
        if (IsCurrentAnimation(Animation.BahamuteAttack1) && !IsCurrentAnimation(Animation.Idle))
        {
            // Seeing the attack animation clears attackSet, which lifts the block on the damage
            // reaction in Damaged.
            attackSet = false;
        }

        // Rush timeline in localTime seconds: 0.8 head mark, body effect and close camera; 2.0
        // tighter camera; 2.5 damage and invincibility; 2.8 shake and marks cleared; 4.0 extra
        // camera off; 6.5 guard back to normal. Each step checks localAtackCount, so it runs once
        // even though this code runs every frame.
        if (IsCurrentAnimation(Animation.BahamuteAttack2))
        {
            if (!IsCurrentAnimation(Animation.Idle))
            {
                attackSet = false;
            }

            // 頭（弱点指定）エフェクト
            if (localTime >= 0.8f && localAtackCount == 0)
            {
                // GameObject.Find searches the whole scene by name, not just this boss's
                // hierarchy, and returns the first match.
                GameObject head = GameObject.Find("Head");
                if(head != null)
                {
                    BreakingSightManager.Instance.ShowPartsBreakSight(head);
                }

                // タックルインパクトエフェクト
                GameObject hips = GameObject.Find("Hips");
                if (bodyblowEffectPrefab != null && hips != null)
                {
                    // The effect is spawned at the origin and then parented to Hips. Reparenting
                    // keeps its world position, so the reset below moves it back onto the hips
                    // every frame.
                    bodyblowEffect = Utility.Instantiate(gameObject, bodyblowEffectPrefab, Vector3.zero, Quaternion.identity);
                    bodyblowEffect.transform.parent = hips.transform;
                }
                else
                {
                    bodyblowEffect = null;
                }

                localAtackCount = 1;

                // カメラ
                mCamera.raidExtraCameraPosOffset.x = 0.0f;
                mCamera.raidExtraCameraPosOffset.y = 5.0f;
                mCamera.raidExtraCameraPosOffset.z = 15.0f;
                mCamera.raidExtraCameraRotOffset.x = -10.0f;
                mCamera.raidExtraCameraRotOffset.y = 0.0f;
                mCamera.raidExtraCamera = true;
            }

            // 突進攻撃カメラ
            if (localTime >= 2.0f && localAtackCount == 1)
            {
                mCamera.raidExtraCameraPosOffset.x = 0.7f;
                mCamera.raidExtraCameraPosOffset.y = 0.15f;
                mCamera.raidExtraCameraPosOffset.z = 3.0f;
                mCamera.raidExtraCameraRotOffset.x = -20.0f;
                mCamera.raidExtraCameraRotOffset.y = 0.0f;

                localAtackCount = 2;
            }

            // 突進攻撃
            if (localTime >= 2.5f && localAtackCount == 2)
            {
                if (bodyblowhitEffectPrefab != null)
                {
                    // The impact effect spawns at the player's position at the moment of the hit.
                    bodyblowhitEffect = Utility.Instantiate(gameObject, bodyblowhitEffectPrefab, mission.thePlayer.transform.position, Quaternion.identity);
                }
                else
                {
                    bodyblowhitEffect = null;
                }

                // 突進アビリティ設定
                abilityController.abilityTarget = targetPC.attribute;
                // Reuses an Ability on this object or its children, adding one only if none
                // exists, and loads the rush data from ability_2_no.
                Ability ability = gameObject.GetComponentInChildren<Ability>();
                if (ability == null)
                {
                    ability = gameObject.AddComponent<Ability>();
                }
                EnemyAbilityData ability_data = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(raid_para.ability_2_no);
                ability.SetAbilityData(ability_data, attribute);

                // ダメージ処理
                if (RaidMissionAbility.Instance.supportChar != null && mission.inBattle && timeleft > 0)
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, attribute, RaidMissionAbility.Instance.supportChar.attribute);
                }

                // Damage lands once, at this step. Every target needs the mission in battle and
                // time left. Party members must also have HP above 0, while the support character
                // only has to exist.
                if (mission.thePlayer.attribute.HP > 0 && mission.inBattle && timeleft > 0)
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, attribute, mission.thePlayer.attribute);
                }

                if (mission.friendA != null && mission.friendA.attribute.HP > 0 && mission.inBattle && timeleft > 0)
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, attribute, mission.friendA.attribute);
                }

                if (mission.friendB != null && mission.friendB.attribute.HP > 0 && mission.inBattle && timeleft > 0)
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, attribute, mission.friendB.attribute);
                }

                // The boss stays invincible from the impact until the 6.5 second step returns it
                // to normal.
                SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_INVINCIBLE);
                SoundUtility.PlaySE("RAIDBOSS_BAMAHUT_RUSH_HIT");
                localAtackCount = 3;
            }

            // 突進攻撃当たり判定後カメラ
            if (localTime >= 2.8f && localAtackCount == 3)
            {
                iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0.05f), "isloacl", true, "time", 1.0f, "delay", 0.0f));
                BreakingSightManager.Instance.DestroyAllBreakingSight();
                localAtackCount = 4;
            }

            // 突進攻撃カメラリセット
            if (localTime >= 4.0f && localAtackCount == 4)
            {
                mCamera.raidExtraCamera = false;
                localAtackCount = 5;
            }

            if (localTime >= 6.5f && localAtackCount == 5)
            {
                SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_NORMAL);
                localAtackCount = 6;
            }

            if (bodyblowEffect != null)
            {
                bodyblowEffect.transform.localPosition = Vector3.zero;
            }
        }

        // 竜巻攻撃
        if (IsCurrentAnimation(Animation.BahamuteAttack3))
        {
            if (!IsCurrentAnimation(Animation.Idle))
            {
                attackSet = false;
            }

            // 竜巻エフェクト
            if (localTime >= 1.0f && localAtackCount == 0)
            {
                // The tornado has a single step at 1.0 seconds. It spawns the wave effect at three
                // times scale, deals damage to the same target set as the rush, and plays the
                // ability effect through AbilityEffectSet.
                if (waveEffectPrefab != null)
                {
                    waveEffect = Utility.Instantiate(gameObject, waveEffectPrefab, transform.position, Quaternion.identity);
                    waveEffect.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);
                }
                else
                {
                    waveEffect = null;
                }

                // 竜巻アビリティ設定
                abilityController.abilityTarget = targetPC.attribute;
                Ability ability = gameObject.GetComponentInChildren<Ability>();
                if (ability == null)
                {
                    ability = gameObject.AddComponent<Ability>();
                }
                EnemyAbilityData ability_data = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(raid_para.ability_3_no);
                ability.SetAbilityData(ability_data, attribute);

                // ダメージ処理
                if (RaidMissionAbility.Instance.supportChar != null && mission.inBattle && timeleft > 0)
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, attribute, RaidMissionAbility.Instance.supportChar.attribute);
                }

                if (mission.thePlayer.attribute.HP > 0 && mission.inBattle && timeleft > 0)
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, attribute, mission.thePlayer.attribute);
                }

                if (mission.friendA != null && mission.friendA.attribute.HP > 0 && mission.inBattle && timeleft > 0)
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, attribute, mission.friendA.attribute);
                }

                if (mission.friendB != null && mission.friendB.attribute.HP > 0 && mission.inBattle && timeleft > 0)
                {
                    Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, attribute, mission.friendB.attribute);
                }
                SoundUtility.PlaySE("RAIDBOSS_BAMAHUT_WAVE");
                // AbilityEffectSet loads the same ability_3_no data again and plays its effect,
                // but only if a target exists and the mission is in battle.
                AbilityEffectSet(raid_para.ability_3_no);
                localAtackCount = 1;
            }

            if (waveEffect != null)
            {
                waveEffect.transform.localPosition = Vector3.zero;
            }
        }


        // 胴体破壊で吹っ飛び
        if (IsCurrentAnimation(Animation.Damage))
        {
            // The break flag is cleared as soon as it is seen during Damage, so the weak-point
            // marks are removed only once for each break.
            if(animator.GetBool("break") == true)
            {
                BreakingSightManager.Instance.DestroyAllBreakingSight();
                animator.SetBool("break",false);
            }
            if(damageFlag == false)
            {
                damageFlag = true;
            }
        }

        // 死んでたら死亡アニメーション確認
        if (!alive)
        {
            mCamera.raidExtraCamera = false;
            animator.SetBool("break", false);
            BreakingSightManager.Instance.DestroyAllBreakingSight();
            // The Die request is guarded by the current animation, so it is made once instead of
            // every frame. raid_boss_die is set at the same moment.
            if (!IsCurrentAnimation(Animation.BahamuteDieL) && !IsCurrentAnimation(Animation.Die))
            {
                animator.speed = 1.0f;
                RequestPlayAnimation(Animation.Die);
                RaidMissionController.Instance.raid_boss_die = true;
                if(localAtackCount != 9999)
                {
                    localAtackCount = 9999;
                }
            }
            // 死亡アニメーション終了確認
        }
        if(IsCurrentAnimation(Animation.Dead))
        {
            if(localAtackCount != 999)
            {
                localAtackCount = 999;
            }
        }
        // Recomputed every frame from the HP recorded in Start. For example, an initial HP of
        // 50000 and a current HP of 42000 give 8000.
        RaidMissionController.Instance.raid_boss_total_damage = RaidMissionController.Instance.raid_boss_init_hp - (int)attribute.HP;
    }

    internal override void Start()
    {
        base.enemy_flag = true;
        alive = true;
        finalAbilitySet = false;
        last_attack = 9999;

        VoiceToneSetting();

        breakingSightElapsedTime = 0.0f;
        mCamera = MissionCamera.Instance;
        mission = MissionController.Instance;
        // The starting HP recorded here is the baseline for the total-damage figure. SetAI runs
        // last, after every cache is filled.
        RaidMissionController.Instance.raid_boss_init_hp = (int)attribute.HP;

        raid_para = RaidMissionController.Instance.raid_enemy_paramerter_data;
        charaController = gameObject.GetComponent<CharacterController>();
        SetAI();
    }

    internal override void AutoAttacking()
    {
        // アビリティモーション区間中
        if (mission != null)
        {
            // Gates, in order: compulsionIdling or not in battle, battle not started, less than 2
            // seconds left, attack animation playing, illusion or positioning effect present,
            // temporary paralysis, final attack. Each one returns early and picks no attack.
            if (mission.compulsionIdling)
            {
                return;
            }
            if (!mission.inBattle)
            {
                return;
            }
        }

        // This holds the attack timer the same way IndividualAnimationControl does, but here it
        // also returns, so no attack is chosen.
        if(!RaidMissionController.Instance.raid_battle_start)
        {
            if (attribute.ATTACK_DELAY > 1.5f)
            {
                timeAfterLastAttack = attribute.ATTACK_DELAY - 1.5f;
            }
            else
            {
                timeAfterLastAttack = 0.0f;
            }
            return;
        }

        int timeleft = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;
        // timeLeft is truncated, so 1.9 seconds left counts as 1 and no new attack starts.
        if (timeleft < 2)
        {
            return;
        }

        // 攻撃モーション区間中
        if (mission.compulsionIdling)
        {
            return;
        }


        // モーション中か確認
        if (isPlayingNormalAttackAnimation())
        {
            return;
        }

        // 幻術使用中は次の攻撃しない
        AbilityEffect_3001311 abilityEffect = gameObject.GetComponentInChildren<AbilityEffect_3001311>();
        // No new attack starts while either ability effect child exists.
        if (abilityEffect != null)
        {
            return;
        }

        // 基本化丸使用中は次の攻撃しない
        AbilityEffect_3001331 abilityEffect_position = gameObject.GetComponentInChildren<AbilityEffect_3001331>();
        if (abilityEffect_position != null)
        {
            return;
        }

        // 麻痺付与数が足りてなく
        if (IsEnableDebuff(BattleDebuffType.Paralyze))
        {
            Paralyze debuff =  GetEnableDebuff(BattleDebuffType.Paralyze) as Paralyze;
            // A temporary paralysis uses up this turn and resets the sequence fields and the
            // attack timer.
            if (debuff.IsTemporarilyParalyze(true))
            {
                debuff.TemporarilyParalyze();
                localTime = 0.0f;
                localAtackCount = 0;
                timeAfterLastAttack = 0;
                return;
            }
        }

        //最終アビリティ攻撃
        if (EnemyFinalAttackAi(true))
        {
            // When the final ability fires, the same resets apply and no normal attack follows.
            localTime = 0.0f;
            localAtackCount = 0;
            timeAfterLastAttack = 0;
            return;
        }

        // 攻撃パターン
        attack_type = EnemyNormalAi();
        // An attack is chosen only when the boss is alive and its target has HP left. Otherwise
        // RaidMissionAbility picks a new target.
        if (alive && targetPC != null && targetPC.attribute.HP > 0)
        {
            attackSet = true;
            switch (attack_type)
            {
                // The single-shot attack plays its ability effect directly through MakeEffect and
                // requests no attack animation.
                case 0:
                    // 近距離

                    // 単発攻撃アビリティ設定
                    abilityController.abilityTarget = targetPC.attribute;
                    Ability ability = gameObject.GetComponentInChildren<Ability>();
                    if (ability == null)
                    {
                        ability = gameObject.AddComponent<Ability>();
                    }
                    EnemyAbilityData ability_data = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(raid_para.ability_1_no);
                    ability.SetAbilityData(ability_data, attribute);

                    abilityController.MakeEffect(ability);

                    SoundUtility.PlaySE("RAIDBOSS_BAMAHUT_KOURIN");
                    if (raid_para.ability1_name_disp != 0)
                    {
                        AbilityEffectNameDisp(raid_para.ability_1_no, 0);
                    }
                    break;
                // The rush only requests its animation here. IndividualAnimationControl applies
                // the damage and effects. Effect prefabs load once, and the target is then forced
                // to the player.
                case 1:
                    //ターゲット距離から 近距離攻撃

                    // 突進攻撃
                    RequestPlayAnimation(Animation.BahamuteAttack2);

                    SoundUtility.PlaySE("RAIDBOSS_BAMAHUT_RUSH");
                    if (bodyblowEffectPrefab == null && GetAbilityPrefabKey2a() != null)
                    {
                        bodyblowEffectPrefab = AbilityEffectDefinition.GetEffectPrefab(GetAbilityPrefabKey2a());
                    }

                    if (bodyblowhitEffectPrefab == null && GetAbilityPrefabKey2b() != null)
                    {
                        bodyblowhitEffectPrefab = AbilityEffectDefinition.GetEffectPrefab(GetAbilityPrefabKey2b());
                    }

                    // ロックオン強制解除
                    targetPC = mission.thePlayer;

                    if (raid_para.ability2_name_disp != 0)
                    {
                        AbilityEffectNameDisp(raid_para.ability_2_no, 0);
                    }
                    break;
                case 2:
                    //ターゲット距離から 中距離攻撃

                    // 竜巻攻撃
                    RequestPlayAnimation(Animation.BahamuteAttack3);

                    // 画面振動
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0.05f), "isloacl", true, "time", 0.5f, "delay", 0.3f));
                    // The three shakes are queued with delays of 0.3, 0.8 and 2.5 seconds and grow
                    // stronger with each one.
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.4f, 0.4f, 0.05f), "isloacl", true, "time", 1.0f, "delay", 0.8f));
                    iTween.ShakePosition(mCamera.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.05f), "isloacl", true, "time", 1.0f, "delay", 2.5f));

                    if (waveEffectPrefab == null && GetAbilityPrefabKey3a() != null)
                    {
                        waveEffectPrefab = AbilityEffectDefinition.GetEffectPrefab(GetAbilityPrefabKey3a());
                    }

                    // ロックオン強制解除
                    targetPC = mission.thePlayer;
                    if (raid_para.ability1_name_disp != 0)
                    {
                        AbilityEffectNameDisp(raid_para.ability_3_no, 0);
                    }
                    break;
                default:
                    attackSet = false;
                    break;
            }

            // Resetting these fields makes the chosen attack's timeline count from this call.
            // Part-break state is reset for each new attack.
            localTime = 0.0f;
            localAtackCount = 0;
            timeAfterLastAttack = 0;
            damageFlag = false;

            RaidMissionController.Instance.partsBreakReset();
        }
        else
        {
            RaidMissionAbility.Instance.SetTargetPC(this);
        }
        // The boss turns toward its target on every call that gets past the gates, whether or not
        // an attack was chosen.
        RaidMissionAbility.Instance.SetTargetAngle(this, 0.5f, 0.0f);
    }

    /// <summary>
    /// Returns false and does nothing when there is no target or the mission is not in battle.
    /// </summary>
    internal bool AbilityEffectSet(int ability_id)
    {
        bool ret = false;
        if (targetPC != null && mission.inBattle)
        {
            //設定すべきターゲット
            abilityController.abilityTarget = targetPC.attribute;
            Ability ability = gameObject.GetComponentInChildren<Ability>();

            if (ability == null)
            {
                ability = gameObject.AddComponent<Ability>();
            }

            EnemyAbilityData ability_data = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(ability_id);
            ability.SetAbilityData(ability_data, attribute);

            //エフェクトを再生する
            abilityController.MakeEffect(ability);
            ret = true;
        }
        return ret;
    }

    internal override bool isPlayingNormalAttackAnimation()
    {
        // All six boss attack and ability animations count here. AutoAttacking and Damaged rely on
        // this when deciding to return early.
        if (IsCurrentAnimation(Animation.BahamuteAttack1) ||
            IsCurrentAnimation(Animation.BahamuteAttack2) ||
            IsCurrentAnimation(Animation.BahamuteAttack3) ||
            IsCurrentAnimation(Animation.BahamuteAbility1) ||
            IsCurrentAnimation(Animation.BahamuteAbility2) ||
            IsCurrentAnimation(Animation.BahamuteAbility3))
        {
            return true;
        }
        return false;
    }

    internal override void Die()
    {
        base.Die();
    }

    internal override void Damaged()
    {
        //　モーション中はダメージモーションしない
        AbilityEffect_3001311 abilityEffect = gameObject.GetComponentInChildren<AbilityEffect_3001311>();
        // base.Damaged is never called. The reaction is skipped while either ability effect exists
        // and plays only from Idle with no attack pending.
        if (abilityEffect != null)
        {
            return;
        }
        AbilityEffect_3001331 abilityEffect_position = gameObject.GetComponentInChildren<AbilityEffect_3001331>();
        if (abilityEffect_position != null)
        {
            return;
        }

        if (IsCurrentAnimation(Animation.Idle) && !attackSet)
        {
            RequestPlayAnimation(Animation.Damage);
            SoundUtility.PlaySE("RAIDBOSS_BAMAHUT_DAMAGE");
        }
    }

    // 単発攻撃
    internal override System.Collections.IEnumerator UseAbility()
    {
        RequestPlayAnimation(Animation.Ability1);

        // abilityController.Invoke runs 0.9 seconds of unpaused time after the Ability1 animation
        // is requested.
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.9f));

        abilityController.Invoke();
        // モーションによる遷移終了後はpublic abstract IEnumeratorの処理を終了する
        yield return true;
    }

    internal override void OnDestroy()
    {
        // Prefab references are cleared before the base OnDestroy runs.
        impactEffectPrefab = null;

        // 突進（近距離）攻撃
        bodyblowEffectPrefab = null;
        bodyblowhitEffectPrefab = null;

        // 竜巻（中距離）攻撃
        waveEffectPrefab = null;

        base.OnDestroy();
    }
}
