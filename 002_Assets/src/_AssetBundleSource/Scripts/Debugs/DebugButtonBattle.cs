/*
 * Draws an IMGUI debug panel for battles, together with floating inspection windows. Update and
 * ReqUpdate refresh a static cache of the player, both friends and the player's targeted enemy
 * from MissionController, and the window callbacks read that cache. OnGUI always draws a toggle
 * button. While the panel is open, OnGUI draws buttons that zero or lower HP, cycle an
 * invincibility mode that is re-applied on every GUI pass, change the base time scale, attach a
 * chosen debuff, reset ability cooldowns, and open or close the windows. The windows show enemy
 * stats, attack and ability cooldown timers, the current ability effect, and a list of selectable
 * AI sources with their debug text.
 */
using System;
using UnityEngine;
using RAIN.Core;
using RAIN.Action;

/// <summary>
/// デバッグ用ボタン（battle）.
/// </summary>
internal class DebugButtonBattle : MonoBehaviour
{
    /// <summary>
    /// ダメージを受けない状態、種別.
    /// </summary>
    private enum InvincibleType
    {
        /// <summary>
        /// Each member carries a Name attribute, and the invincibility button label is built from
        /// the selected value's GetName().
        /// </summary>
        [Name("None")]
        None = 0,
        [Name("Player")]
        Player,
        [Name("Friend")]
        Friend,
        [Name("Enemy")]
        Enemy,
        [Name("All Character")]
        All,
        /// <summary>
        /// Max is a sentinel that is never applied: the cycle button wraps to None as soon as the
        /// increment reaches it, so any new mode has to be declared before Max to be reachable.
        /// </summary>
        Max,
    };

    /// <summary>
    /// Optional; when assigned, it replaces GUI.skin at the start of every OnGUI pass, and when
    /// null the current skin is left as it is.
    /// </summary>
    [SerializeField]
    private GUISkin skin;

    /// <summary>
    /// Built lazily in OnGUI as a white, upper-left copy of the label style, and used for every
    /// window's text.
    /// </summary>
    private GUIStyle style;
    /// <summary>
    /// Red variant of the label style, used by the AI window when the selected AIController or
    /// RAINAgent is disabled.
    /// </summary>
    private GUIStyle style2;

    /// <summary>
    /// デバッグボタンが表示状態か？
    /// </summary>
    private bool isDebugButtonOpen = false;

    /// <summary>
    /// ダメージを受けない状態、種別.
    /// </summary>
    private InvincibleType debugInvincibleType = InvincibleType.None;

    /// <summary>
    /// 敵のステータスウインドウを開いているか？
    /// </summary>
    private bool isOpenEnemyParamWindow = false;

    /// <summary>
    /// タイマーウインドウを開いているか？
    /// </summary>
    private bool isOpenTimerWindow = false;

    /// <summary>
    /// CharaUtilityウインドウを開いているか？
    /// </summary>
    private bool isOpenCharaAbilityStateWindow = false;

    /// <summary>
    /// AIウインドウを開いているか？
    /// </summary>
    private bool isOpenAIWindow = false;

    // ウィンドウＩＤ
    [SerializeField]
    private int enemyParamGuiWindowId = 0;

    /// <summary>
    /// Window ids indexed 0 player, 1 friend A, 2 friend B, 3 targeted enemy, 4 battle time;
    /// windows shown in the same frame need distinct ids in GUI.Window.
    /// </summary>
    [SerializeField]
    private int[] timerGuiWindowId = new int[5];

    /// <summary>
    /// Ids for the character utility windows, in the same order as the timer ids but without a
    /// battle time slot.
    /// </summary>
    [SerializeField]
    private int[] charaUtilityGuiWindowId = new int[4];

    /// <summary>
    /// Id for the AI window; it must not collide with the other window ids.
    /// </summary>
    [SerializeField]
    private int aiGuiWindowId = 0;

    // ウィンドウのポジションサイズ
    [SerializeField]
    private Rect enemyParamWindowRect = new Rect(10, 10, 150, 80);

    /// <summary>
    /// For entries 0 to 3 only width and height matter, because their position is recomputed every
    /// frame from the character's screen position; entry 4 keeps its own position and can be
    /// dragged.
    /// </summary>
    [SerializeField]
    private Rect[] timerWindowRect = new Rect[5];

    /// <summary>
    /// Added to the flipped screen y, so a negative value lifts the window above the character's
    /// projected point.
    /// </summary>
    [SerializeField]
    private float timerWindowRectPosYOffset = -50;

    /// <summary>
    /// Only width and height are used; the position follows the character each frame, as it does
    /// for the timer windows.
    /// </summary>
    [SerializeField]
    private Rect[] charaUtilityWindowRect = new Rect[4];

    /// <summary>
    /// Vertical offset for the utility windows, applied the same way as timerWindowRectPosYOffset.
    /// </summary>
    [SerializeField]
    private float charaUtilityWindowRectPosYOffset = -50;

    /// <summary>
    /// Its width also drives the AI window layout: a quarter of it for the button column and the
    /// rest for the label.
    /// </summary>
    [SerializeField]
    private Rect aiWindowRect = new Rect(10, 10, 150, 80);

    // 戦闘スピード値.
    private float debugBattleSpeed = 1.0f;

    // ウィンドウに映し出すキャラクター達.
    private static PlayerCharacterOnMission player = null;
    /// <summary>
    /// Static, so every instance shares these and ReqUpdate can refresh them without an instance;
    /// they keep their last values while no player is available, because UpdateProcess only writes
    /// them when the player is found.
    /// </summary>
    private static PlayerCharacterOnMission candidateA = null;
    private static PlayerCharacterOnMission candidateB = null;
    /// <summary>
    /// Copied from the player's targetEnemy, so it is null whenever the player has no target; every
    /// reader checks it first.
    /// </summary>
    private static EnemyCommonData targetEnemyCommonData = null;

    // 戦闘用デバッグデバフ.
    private BattleDebuffType debugDebuffType = BattleDebuffType.None;

    /// <summary>
    /// Set by the AI window buttons; when non-null it takes display priority over selectRAINAgent.
    /// </summary>
    private AIController selectAIController = null;
    /// <summary>
    /// Shown only when selectAIController is null; it is not cleared when a summoned character is
    /// selected.
    /// </summary>
    private RAINAgent selectRAINAgent = null;

    /// <summary>
    /// 更新リクエスト.
    /// </summary>
    /// <param name="label">無視</param>
    internal static void ReqUpdate(string label)
    {
        // The label argument is ignored; this just refreshes the static character cache at once
        // instead of waiting for the next Update.
        UpdateProcess();
    }

    /// <summary>
    /// 更新処理.
    /// </summary>
    private static void UpdateProcess()
    {
        // ミッションコントローラが存在し、プレイヤーが取れている状態なら、プレイヤーとターゲットエネミーコモンデータを取得.
        if ((MissionController.Instance != null) && (MissionController.Instance.thePlayer != null))
        {
            // All four are assigned together from the same controller; friendA, friendB and the
            // target may be null, and readers check for that.
            player = MissionController.Instance.thePlayer;
            candidateA = MissionController.Instance.friendA;
            candidateB = MissionController.Instance.friendB;
            targetEnemyCommonData = MissionController.Instance.thePlayer.targetEnemy;
        }
    }

    /// <summary>
    /// 開始.
    /// </summary>
    private void Start()
    {
        // Resets the mode on every Start so each new battle scene begins without invincibility
        // unless the standalone rule below applies.
        this.debugInvincibleType = DebugButtonBattle.InvincibleType.None;

        // アローンモードならデフォルト無敵状態にして、開始.
        MissionController missionController = MissionController.Instance;
        // Invincibility for everyone is the default only in standalone mode outside raid missions;
        // in every other case it stays None.
        if ((missionController != null) && !missionController.raidMission && missionController.standAloneMode)
        {
            this.debugInvincibleType = DebugButtonBattle.InvincibleType.All;
        }

        // 初期スピードを設定
        debugBattleSpeed = Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_SPEED_NORMAL").FloatValue;
    }

    /// <summary>
    /// 更新.
    /// </summary>
    private void Update()
    {
        // Refreshing every frame keeps the cached characters current before OnGUI draws the
        // windows that read them.
        DebugButtonBattle.UpdateProcess();
    }

    /// <summary>
    /// Raises the GU event.
    /// </summary>
    private void OnGUI()
    {
        MissionController missionController = MissionController.Instance;
        // Without a mission controller nothing is drawn, not even the open button, and no
        // invincibility flags are re-applied.
        if (missionController == null)
        {
            return;
        }

        if (skin != null)
        {
            // Assigned before the styles are created, so the lazily built styles copy the custom
            // skin's label style.
            GUI.skin = skin;
        }

        // スタイルデータ作成.
        if (style == null)
        {
            // Created inside OnGUI because GUI.skin is read here, and only once, since the null
            // check skips it on later passes.
            style = new GUIStyle(GUI.skin.label);
            style.normal.textColor = Color.white;
            style.alignment = TextAnchor.UpperLeft;
        }
        if (style2 == null)
        {
            // Same as style except for red text; it marks disabled AI in the AI window.
            style2 = new GUIStyle(GUI.skin.label);
            style2.normal.textColor = Color.red;
            style2.alignment = TextAnchor.UpperLeft;
        }

        // ボタン表示.
        if (this.isDebugButtonOpen == false)
        {
            // The open and close buttons share one rect, so only the label and the toggled flag
            // differ.
            if (GUI.Button(new Rect(Screen.width - 160, 100, 150, 80), "Open Debug Button"))
            {
                this.isDebugButtonOpen = true;
            }
        }
        else
        {
            // Closing hides the button panel, but the utility and AI windows are drawn outside
            // this panel and stay visible if their flags are set.
            if (GUI.Button(new Rect(Screen.width - 160, 100, 150, 80), "Close Debug Button"))
            {
                this.isDebugButtonOpen = false;
            }
        }

        // 表示していた場合のデバッグ用ボタン群.
        if (this.isDebugButtonOpen)
        {
            // Genoside（敵全滅）.
            if (GUI.Button(new Rect(10, 100, 80, 80), "Genoside") && missionController.inBattle)
            {
                // GUI.Button is evaluated first, so the button is always drawn, but the click only
                // acts during battle; it switches off reinforcements on the current objective and
                // then sets the HP of every EnemyCommonData's CombatAttributes to zero.
                MissionObjective missionObjective = missionController.GetCurrentObjective();
                missionObjective.reinforcementsOn = false;
                // Scans the scene on each click, so every enemy present at that moment is
                // included.
                EnemyCommonData[] enemyCommonDatas = FindObjectsOfType(typeof(EnemyCommonData)) as EnemyCommonData[];
                foreach (var enemyCommonData in enemyCommonDatas)
                {
                    enemyCommonData.gameObject.GetComponent<CombatAttributes>().HP = 0;
                }
            }

            // 死亡.
            if (GUI.Button(new Rect(100, 100, 80, 80), "Killmyself") && missionController.inBattle)
            {
                // Zero HP on the player; like the other kill buttons, it only acts while inBattle
                // is true.
                missionController.thePlayer.attribute.HP = 0.0f;
            }

            // 相棒死亡.
            if (GUI.Button(new Rect(190, 100, 80, 80), "Killfriends") && missionController.inBattle)
            {
                // Friends are optional, so each one is checked for null before its HP is set.
                if (missionController.friendA != null)
                {
                    missionController.friendA.attribute.HP = 0.0f;
                }
                if (missionController.friendB != null)
                {
                    missionController.friendB.attribute.HP = 0.0f;
                }
            }

            // 死にかけ.
            if (GUI.Button(new Rect(280, 100, 80, 80), "Dyingmyself") && missionController.inBattle)
            {
                // Leaves the player at exactly 1 HP rather than killing them.
                missionController.thePlayer.attribute.HP = 1.0f;
            }

            // ダメージを受けるかどうか.
            DebugButtonBattle.InvincibleType invincibleType = this.debugInvincibleType;
            // The label is built before the click is handled, so it shows the mode from before any
            // click in this pass.
            string invincibleButtonLabel = "InvincibleType\n" + invincibleType.GetName();
            if (GUI.Button(new Rect(10, 190, 180, 80), invincibleButtonLabel))
            {
                // Steps through None, Player, Friend, Enemy, All and wraps from Max back to None;
                // with five real modes, five clicks return to the start.
                this.debugInvincibleType++;
                if (this.debugInvincibleType == DebugButtonBattle.InvincibleType.Max)
                {
                    this.debugInvincibleType = DebugButtonBattle.InvincibleType.None;
                }
            }
            // Runs on every GUI pass while the panel is open, so the flags are re-asserted
            // continually and enemies that appear later get them too. When the panel is closed
            // this stops, and the last flags remain. Player mode protects the player and both
            // friends; Friend mode protects only the friends.
            switch (this.debugInvincibleType)
            {
                case DebugButtonBattle.InvincibleType.All:
                    {
                        missionController.thePlayer.attribute.debug_invincible = true;
                        if (missionController.friendA != null)
                        {
                            missionController.friendA.attribute.debug_invincible = true;
                        }
                        if (missionController.friendB != null)
                        {
                            missionController.friendB.attribute.debug_invincible = true;
                        }

                        // Enemy flags are only touched when a current objective exists; otherwise
                        // enemies keep whatever flag they had.
                        MissionObjective missionObjective = missionController.GetCurrentObjective();
                        if (missionObjective != null)
                        {
                            EnemyCommonData[] enemyCommonDatas = FindObjectsOfType(typeof(EnemyCommonData)) as EnemyCommonData[];
                            foreach (var enemyCommonData in enemyCommonDatas)
                            {
                                enemyCommonData.attribute.debug_invincible = true;
                            }
                        }
                    }
                    break;
                // Player and both friends invincible, and every enemy cleared.
                case DebugButtonBattle.InvincibleType.Player:
                    {
                        missionController.thePlayer.attribute.debug_invincible = true;
                        if (missionController.friendA != null)
                        {
                            missionController.friendA.attribute.debug_invincible = true;
                        }
                        if (missionController.friendB != null)
                        {
                            missionController.friendB.attribute.debug_invincible = true;
                        }

                        MissionObjective missionObjective = missionController.GetCurrentObjective();
                        if (missionObjective != null)
                        {
                            EnemyCommonData[] enemyCommonDatas = FindObjectsOfType(typeof(EnemyCommonData)) as EnemyCommonData[];
                            foreach (var enemyCommonData in enemyCommonDatas)
                            {
                                enemyCommonData.attribute.debug_invincible = false;
                            }
                        }
                    }
                    break;
                // Only the friends are protected; the player and enemies are cleared.
                case DebugButtonBattle.InvincibleType.Friend:
                    {
                        missionController.thePlayer.attribute.debug_invincible = false;
                        if (missionController.friendA != null)
                        {
                            missionController.friendA.attribute.debug_invincible = true;
                        }
                        if (missionController.friendB != null)
                        {
                            missionController.friendB.attribute.debug_invincible = true;
                        }

                        MissionObjective missionObjective = missionController.GetCurrentObjective();
                        if (missionObjective != null)
                        {
                            EnemyCommonData[] enemyCommonDatas = FindObjectsOfType(typeof(EnemyCommonData)) as EnemyCommonData[];
                            foreach (var enemyCommonData in enemyCommonDatas)
                            {
                                enemyCommonData.attribute.debug_invincible = false;
                            }
                        }
                    }
                    break;
                // Only enemies are protected; the player and friends are cleared.
                case DebugButtonBattle.InvincibleType.Enemy:
                    {
                        missionController.thePlayer.attribute.debug_invincible = false;
                        if (missionController.friendA != null)
                        {
                            missionController.friendA.attribute.debug_invincible = false;
                        }
                        if (missionController.friendB != null)
                        {
                            missionController.friendB.attribute.debug_invincible = false;
                        }

                        MissionObjective missionObjective = missionController.GetCurrentObjective();
                        if (missionObjective != null)
                        {
                            EnemyCommonData[] enemyCommonDatas = FindObjectsOfType(typeof(EnemyCommonData)) as EnemyCommonData[];
                            foreach (var enemyCommonData in enemyCommonDatas)
                            {
                                enemyCommonData.attribute.debug_invincible = true;
                            }
                        }
                    }
                    break;
                // None, and any value that is not matched above: every flag is cleared.
                default:
                    {
                        missionController.thePlayer.attribute.debug_invincible = false;
                        if (missionController.friendA != null)
                        {
                            missionController.friendA.attribute.debug_invincible = false;
                        }
                        if (missionController.friendB != null)
                        {
                            missionController.friendB.attribute.debug_invincible = false;
                        }

                        MissionObjective missionObjective = missionController.GetCurrentObjective();
                        if (missionObjective != null)
                        {
                            EnemyCommonData[] enemyCommonDatas = FindObjectsOfType(typeof(EnemyCommonData)) as EnemyCommonData[];
                            foreach (var enemyCommonData in enemyCommonDatas)
                            {
                                enemyCommonData.attribute.debug_invincible = false;
                            }
                        }
                    }
                    break;
            }

            // スピード変更
            if (GUI.Button(new Rect(10, 280, 50, 80), "Spd\n-"))
            {
                // Lowers the speed in steps of 0.05 with a floor of 0.05; for example, from 0.05
                // one press gives 0.0, which is clamped back to 0.05, so time is never stopped.
                this.debugBattleSpeed -= 0.05f;
                if (this.debugBattleSpeed < 0.05f)
                {
                    this.debugBattleSpeed = 0.05f;
                }
                // Every speed button passes the new value to the mission controller, which applies
                // it as the base time scale.
                missionController.SetBaseTimeScale(this.debugBattleSpeed);
            }
            if (GUI.Button(new Rect(70, 280, 50, 80), "Spd\n="))
            {
                // Restores the same constant that Start reads, so this button undoes any number of
                // + or - presses.
                this.debugBattleSpeed = Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_SPEED_NORMAL").FloatValue;
                missionController.SetBaseTimeScale(this.debugBattleSpeed);
            }
            if (GUI.Button(new Rect(130, 280, 50, 80), "Spd\n+"))
            {
                // There is no upper clamp; each press adds 0.05, so ten presses from 1.0 give
                // about 1.5.
                this.debugBattleSpeed += 0.05f;
                missionController.SetBaseTimeScale(this.debugBattleSpeed);
            }

            // デバフ付与.
            string debuffButtonLabel = "DebuffType\n" + this.debugDebuffType.GetName();
            if (GUI.Button(new Rect(200, 190, 90, 80), debuffButtonLabel))
            {
                // Cycles through BattleDebuffType values and wraps to None on LimitValue, so
                // LimitValue itself is never kept as the selection.
                this.debugDebuffType++;
                if (this.debugDebuffType == BattleDebuffType.LimitValue)
                {
                    this.debugDebuffType = BattleDebuffType.None;
                }
            }
            if (GUI.Button(new Rect(300, 190, 90, 80), "Debuff\nAttach") && (this.debugDebuffType != BattleDebuffType.LimitValue))
            {
                // Attaches the selected debuff to the player and both friends, with null for the
                // first two arguments; friendA and friendB are passed even when they are null.
                AbilityEffect.DebuffAttach(null, null, missionController.thePlayer, this.debugDebuffType);
                AbilityEffect.DebuffAttach(null, null, missionController.friendA, this.debugDebuffType);
                AbilityEffect.DebuffAttach(null, null, missionController.friendB, this.debugDebuffType);
            }

            // アビリティフル充填.
            if (GUI.Button(new Rect(200, 280, 90, 80), "Ability\nFull") && (!AbilityManager.Instance.isInAbilitySequence))
            {
                // Resets the cooldown of every non-null player ability slot; the click is ignored
                // while an ability sequence is running.
                foreach (var abilitySlot in missionController.thePlayer.ability.abilitySlots)
                {
                    if (abilitySlot != null)
                    {
                        abilitySlot.ResetCoolDownTime();
                    }
                }
            }

            // 敵のステータスウインドウオープンボタン.
            if (this.isOpenEnemyParamWindow == false)
            {
                if (GUI.Button(new Rect(0, 370, 180, 50), "Open Target EnemyParam"))
                {
                    this.isOpenEnemyParamWindow = true;
                }
            }
            else
            {
                GUI.color = Color.white;
                // GUI.Window returns the rect after dragging, and storing it keeps the window
                // where the user moved it. The window is drawn before the close button in the same
                // pass.
                this.enemyParamWindowRect = GUI.Window(this.enemyParamGuiWindowId, this.enemyParamWindowRect, this.DoEnemyParamWindow, string.Empty);
                if (GUI.Button(new Rect(0, 370, 180, 50), "Close Target EnemyParam"))
                {
                    this.isOpenEnemyParamWindow = false;
                }
            }

            // タイマーウインドウオープンボタン.
            if (this.isOpenTimerWindow == false)
            {
                // The label shows the live Time.timeScale in the standard "F" format, so the
                // effect of the speed buttons can be seen.
                if (GUI.Button(new Rect(0, 430, 180, 50), "Open Timer (TS:" + Time.timeScale.ToString("F") + ")"))
                {
                    this.isOpenTimerWindow = true;
                }
            }
            else
            {
                // タイマーステータスウインドウ.
                GUI.color = Color.white;

                // プレイヤー.
                if ((player != null) && (player.attribute != null) && (player.attribute.HP > 0.0f))
                {
                    // The position comes from the character's screen projection every frame, so a
                    // dragged position is overwritten on the next pass and only the stored width
                    // and height persist. Dead characters (HP 0 or less) get no window.
                    Vector3 timerWinPos = this.GetTimerWindowPos(player.transform.position, this.timerWindowRect[0].width);
                    this.timerWindowRect[0] = GUI.Window(this.timerGuiWindowId[0], new Rect(timerWinPos.x, timerWinPos.y, this.timerWindowRect[0].width, this.timerWindowRect[0].height), this.DoTimerWindowPlayer, string.Empty);
                }

                // 相棒A.
                if ((candidateA != null) && (candidateA.attribute != null) && (candidateA.attribute.HP > 0.0f))
                {
                    Vector3 timerWinPos = this.GetTimerWindowPos(candidateA.transform.position, this.timerWindowRect[1].width);
                    this.timerWindowRect[1] = GUI.Window(this.timerGuiWindowId[1], new Rect(timerWinPos.x, timerWinPos.y, this.timerWindowRect[1].width, this.timerWindowRect[1].height), this.DoTimerWindowCandidateA, string.Empty);
                }

                // 相棒B.
                if ((candidateB != null) && (candidateB.attribute != null) && (candidateB.attribute.HP > 0.0f))
                {
                    Vector3 timerWinPos = this.GetTimerWindowPos(candidateB.transform.position, this.timerWindowRect[2].width);
                    this.timerWindowRect[2] = GUI.Window(this.timerGuiWindowId[2], new Rect(timerWinPos.x, timerWinPos.y, this.timerWindowRect[2].width, this.timerWindowRect[2].height), this.DoTimerWindowCandidateB, string.Empty);
                }

                // ターゲットした敵.
                if ((targetEnemyCommonData != null) && (targetEnemyCommonData.attribute != null) && (targetEnemyCommonData.attribute.HP > 0.0f))
                {
                    Vector3 timerWinPos = this.GetTimerWindowPos(targetEnemyCommonData.transform.position, this.timerWindowRect[3].width);
                    this.timerWindowRect[3] = GUI.Window(this.timerGuiWindowId[3], new Rect(timerWinPos.x, timerWinPos.y, this.timerWindowRect[3].width, this.timerWindowRect[3].height), this.DoTimerWindowTargetEnemy, string.Empty);
                }

                // バトル時間タイマー.
                if (MissionController.Instance != null)
                {
                    // Unlike the per-character windows, the battle time window uses its stored
                    // rect, so it keeps the position it was dragged to.
                    this.timerWindowRect[4] = GUI.Window(this.timerGuiWindowId[4], this.timerWindowRect[4], this.DoTimerWindowBattleTime, string.Empty);
                }

                // タイマーウインドウクローズボタン.
                if (GUI.Button(new Rect(0, 430, 180, 50), "Close Timer (TS:" + Time.timeScale.ToString("F") + ")"))
                {
                    this.isOpenTimerWindow = false;
                }
            }

            // CharaAbilityStateウインドウオープンボタン.
            if (this.isOpenCharaAbilityStateWindow == false)
            {
                // This only sets the flag; the windows are drawn after the panel block so they can
                // stay up after the panel is closed.
                if (GUI.Button(new Rect(190, 370, 180, 50), "Open CharaAbilityState"))
                {
                    this.isOpenCharaAbilityStateWindow = true;
                }
            }
            else
            {
                if (GUI.Button(new Rect(190, 370, 180, 50), "Close CharaAbilityState"))
                {
                    this.isOpenCharaAbilityStateWindow = false;
                }
            }

            // AIウインドウオープンボタン.
            if (this.isOpenAIWindow == false)
            {
                // This only sets the flag; the AI window is drawn after the panel block.
                if (GUI.Button(new Rect(190, 430, 180, 50), "Open AI"))
                {
                    this.isOpenAIWindow = true;
                }
            }
            else
            {
                if (GUI.Button(new Rect(190, 430, 180, 50), "Close AI"))
                {
                    this.isOpenAIWindow = false;
                }
            }
        }

        // キャラクター達につくユーティリティウインドウ.
        if (this.isOpenCharaAbilityStateWindow)
        {
            // Drawn independently of the debug panel, so this stays visible whenever its own flag
            // is set.
            GUI.color = Color.white;

            // プレイヤー.
            if ((player != null) && (player.attribute != null) && (player.attribute.HP > 0.0f))
            {
                Vector3 utilityWinPos = this.GetCharaUtilityWindowPos(player.transform.position, this.charaUtilityWindowRect[0].width);
                // The window follows the character through GetCharaUtilityWindowPos and is skipped
                // when the character is missing or at 0 HP, as with the timer windows.
                this.charaUtilityWindowRect[0] = GUI.Window(this.charaUtilityGuiWindowId[0], new Rect(utilityWinPos.x, utilityWinPos.y, this.charaUtilityWindowRect[0].width, this.charaUtilityWindowRect[0].height), this.DoCharaUtilityWindowPlayer, string.Empty);
            }

            // 相棒A.
            if ((candidateA != null) && (candidateA.attribute != null) && (candidateA.attribute.HP > 0.0f))
            {
                Vector3 utilityWinPos = this.GetCharaUtilityWindowPos(candidateA.transform.position, this.charaUtilityWindowRect[1].width);
                this.charaUtilityWindowRect[1] = GUI.Window(this.charaUtilityGuiWindowId[1], new Rect(utilityWinPos.x, utilityWinPos.y, this.charaUtilityWindowRect[1].width, this.charaUtilityWindowRect[1].height), this.DoCharaUtilityWindowCandidateA, string.Empty);
            }

            // 相棒B.
            if ((candidateB != null) && (candidateB.attribute != null) && (candidateB.attribute.HP > 0.0f))
            {
                Vector3 utilityWinPos = this.GetCharaUtilityWindowPos(candidateB.transform.position, this.charaUtilityWindowRect[2].width);
                this.charaUtilityWindowRect[2] = GUI.Window(this.charaUtilityGuiWindowId[2], new Rect(utilityWinPos.x, utilityWinPos.y, this.charaUtilityWindowRect[2].width, this.charaUtilityWindowRect[2].height), this.DoCharaUtilityWindowCandidateB, string.Empty);
            }

            // ターゲットした敵.
            if ((targetEnemyCommonData != null) && (targetEnemyCommonData.attribute != null) && (targetEnemyCommonData.attribute.HP > 0.0f))
            {
                Vector3 utilityWinPos = this.GetCharaUtilityWindowPos(targetEnemyCommonData.transform.position, this.charaUtilityWindowRect[3].width);
                this.charaUtilityWindowRect[3] = GUI.Window(this.charaUtilityGuiWindowId[3], new Rect(utilityWinPos.x, utilityWinPos.y, this.charaUtilityWindowRect[3].width, this.charaUtilityWindowRect[3].height), this.DoCharaUtilityWindowTargetEnemy, string.Empty);
            }
        }

        // ＡＩウインドウ.
        if (this.isOpenAIWindow)
        {
            GUI.color = Color.white;
            // Stored back so the user's drag persists, since DoAIWindow ends with a full-screen
            // drag area.
            this.aiWindowRect = GUI.Window(this.aiGuiWindowId, this.aiWindowRect, this.DoAIWindow, string.Empty);
        }
    }

    /// <summary>
    /// Enemyパラメーターウィンドウ.
    /// </summary>
    /// <param name="windowId">Window identifier.</param>
    private void DoEnemyParamWindow(int windowId)
    {
        // テキスト作成 1.
        string statusText = DebugButtonBattle.EnemyParamWindowMakeLabel1();

        // ラベル用テキスト表示.
        GUI.Label(new Rect(0, 0, this.enemyParamWindowRect.width, this.enemyParamWindowRect.height), statusText, this.style);

        // テキスト作成 2.
        string statusText2 = DebugButtonBattle.EnemyParamWindowMakeLabel2();

        // ラベル用テキスト表示.
        GUI.Label(new Rect(200, 0, this.enemyParamWindowRect.width, this.enemyParamWindowRect.height), statusText2, this.style);

        // ドラッグ移動可能にする.
        GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
    }

    /// <summary>
    /// EnemyParamWindowMakeLabel.
    /// </summary>
    private static string EnemyParamWindowMakeLabel1()
    {
        // Needs both the target and its attributes; otherwise the window shows a fixed placeholder
        // instead of throwing.
        if ((targetEnemyCommonData != null) && (targetEnemyCommonData.attribute != null))
        {
            EnemyCommonData ecd = targetEnemyCommonData;
            // Both columns read the same cached target, so they always describe the same enemy in
            // a given pass.
            CombatAttributes attribute = targetEnemyCommonData.attribute;

            // 基本ステータス.
            string statusText = "NAME=" + ecd.name +
                "\n\nHP=" + attribute.HP + "\nHP_MAX=" + attribute.HP_MAX +
                "\nATTACK=" + attribute.ATTACK_POWER + "\nATTACK_RANGE=" + attribute.ATTACK_RANGE +
                "\nDEFENSE=" + attribute.DEFENSE_POWER + "\nMAGIC=" + attribute.MAGIC_ATTACK_POWER + "\nMAGIC_DEFENSE=" + attribute.MAGIC_DEFENSE +
                "\nACCURACY=" + attribute.ATTACK_ACCURACY + "\nAVOID=" + attribute.ATTACK_AVOIDANCE +
                "\n\nSTRENGTH=" + attribute.STR + "\nVITALITY=" + attribute.VIT + "\nDEXTERITY=" + attribute.DEX +
                "\nAGILITY=" + attribute.AGI + "\nINTELLIGENCE=" + attribute.INT + "\nMIND=" + attribute.MND +
                "\n\nSHOCK=" + attribute.SHOCK + "\nPENETRATION=" + attribute.PENETRATION +
                "\nCUT=" + attribute.CUT + "\nFIRE=" + attribute.FIRE + "\nICE=" + attribute.ICE +
                "\nTHUNDER=" + attribute.THUNDER + "\nWIND=" + attribute.WIND +
                "\nLIGHT=" + attribute.LIGHT + "\nDARK=" + attribute.DARK + "\n";

            // The returned text is a fixed list of stats, one per line, with blank lines between
            // the groups.
            return statusText;
        }
        else
        {
            return "No Target Enemy";
        }
    }

    /// <summary>
    /// EnemyParamWindowMakeLabel.
    /// </summary>
    private static string EnemyParamWindowMakeLabel2()
    {
        // The second column also needs the ability controller, because it prints the ability ids,
        // preferences and hate values.
        if ((targetEnemyCommonData != null) && (targetEnemyCommonData.attribute != null) && (targetEnemyCommonData.abilityController != null))
        {
            EnemyCommonData ecd = targetEnemyCommonData;
            CombatAttributes attribute = targetEnemyCommonData.attribute;
            EnemyAbilityController abilityController = targetEnemyCommonData.abilityController;

            // 基本ステータス.
            string statusText = "SHOCK_RESIS =" + attribute.SHOCK_RESISTANCE +
                "\nPENET_RESIS =" + attribute.PENETRATION_RESISTANCE +
                "\nCUT_RESIS=" + attribute.CUT_RESISTANCE + "\nFIRE_RESIS=" + attribute.FIRE_RESISTANCE +
                "\nICE_RESIS=" + attribute.ICE_RESISTANCE + "\nTHUNDER_RESIS=" + attribute.THUNDER_RESISTANCE +
                "\nWIND_RESIS=" + attribute.WIND_RESISTANCE + "\nLIGHT_RESIS=" + attribute.LIGHT_RESISTANCE +
                "\nDARK_RESIS=" + attribute.DARK_RESISTANCE + "\n";

            // Only non-zero debuff resistances are listed, and DEBUFF_RESISTANCE must hold at
            // least 20 entries. Each index is cast to BattleDebuffType, so an entry at index 3
            // with value 50 prints as that type's upper-cased name followed by "_RESIS=50".
            for (int i = 0; i < 20; i++)
            {
                if (attribute.DEBUFF_RESISTANCE[i] != 0)
                {
                    BattleDebuffType battleDebuffType = (BattleDebuffType)i;
                    string debuffTypeName = battleDebuffType.GetName().ToUpper();
                    statusText += "\n" + debuffTypeName + "_RESIS=" + attribute.DEBUFF_RESISTANCE[i];
                }
            }

            // Reads ABILITY_ID_SETS and ABILITY_PREFERENCES at indices 0 to 5, so both arrays need
            // at least six entries.
            statusText += "\n\nCOOL_TIME=" + attribute.ATTACK_DELAY + "\nABILITY_DEPEN=" + abilityController.ABILITY_DEPENDENCY +
                "\nABILITY_1_ID=" + abilityController.ABILITY_ID_SETS[0] + "\nABILITY_2_ID=" + abilityController.ABILITY_ID_SETS[1] +
                "\nABILITY_3_ID=" + abilityController.ABILITY_ID_SETS[2] + "\nABILITY_4_ID=" + abilityController.ABILITY_ID_SETS[3] +
                "\nABILITY_5_ID=" + abilityController.ABILITY_ID_SETS[4] + "\nABILITY_6_ID=" + abilityController.ABILITY_ID_SETS[5] +
                "\nABILITY_1_PRE=" + abilityController.ABILITY_PREFERENCES[0] + "\nABILITY_2_PRE=" + abilityController.ABILITY_PREFERENCES[1] +
                "\nABILITY_3_PRE=" + abilityController.ABILITY_PREFERENCES[2] + "\nABILITY_4_PRE=" + abilityController.ABILITY_PREFERENCES[3] +
                "\nABILITY_5_PRE=" + abilityController.ABILITY_PREFERENCES[4] + "\nABILITY_6_PRE=" + abilityController.ABILITY_PREFERENCES[5] +
                "\n\nHATE_LEADER=" + ecd.HATE_TO_LEADER + "\nHATE_MELEE=" + ecd.HATE_TO_MELEE + "\nHATE_MAGIC=" + ecd.HATE_TO_MAGIC +
                "\nHATE_BUFFER=" + ecd.HATE_TO_BUFFER + "\nHATE_DEBUFFER=" + ecd.HATE_TO_DEBUFFER + "\nHATE_HEALER=" + ecd.HATE_TO_HEALER + "\n";

            return statusText;
        }
        else
        {
            return "No Target Enemy";
        }
    }

    //-------------------------------------

    /// <summary>
    /// タイマーウインドウのポジションを返す.
    /// </summary>
    /// <returns>The window pos.</returns>
    /// <param name="charaPos">Chara position.</param>
    /// <param name="rectWidth">Rect width.</param>
    private Vector3 GetTimerWindowPos(Vector3 charaPos, float rectWidth)
    {
        // Without a mission controller the window goes to the screen origin.
        Vector3 pos = Vector3.zero;
        if (MissionController.Instance != null)
        {
            // WorldToScreenPoint measures y from the bottom, but GUI measures y from the top, so y
            // is flipped and the window is centred on x. For example, a point at (400, 300) on a
            // 1080-pixel-high screen with width 200 and offset -50 gives (300, 730).
            pos = MissionController.Instance.mainCamera.WorldToScreenPoint(charaPos);
            pos = new Vector3(pos.x - rectWidth / 2, Screen.height - pos.y + this.timerWindowRectPosYOffset, 0);
        }
        return pos;
    }

    /// <summary>
    /// プレイヤー用タイマーウインドウ.
    /// </summary>
    /// <param name="windowId">Window identifier.</param>
    private void DoTimerWindowPlayer(int windowId)
    {
        // テキスト作成.
        string statusText = DebugButtonBattle.TimerWindowMakeLabel(player);

        // ラベル用テキスト表示.
        GUI.Label(new Rect(0, 0, this.timerWindowRect[0].width, this.timerWindowRect[0].height), statusText, this.style);
    }

    /// <summary>
    /// 相棒Ａ用タイマーウインドウ.
    /// </summary>
    /// <param name="windowId">Window identifier.</param>
    private void DoTimerWindowCandidateA(int windowId)
    {
        // テキスト作成.
        string statusText = DebugButtonBattle.TimerWindowMakeLabel(candidateA);

        // ラベル用テキスト表示.
        GUI.Label(new Rect(0, 0, this.timerWindowRect[1].width, this.timerWindowRect[1].height), statusText, this.style);
    }

    /// <summary>
    /// 相棒Ｂ用タイマーウインドウ.
    /// </summary>
    /// <param name="windowId">Window identifier.</param>
    private void DoTimerWindowCandidateB(int windowId)
    {
        // テキスト作成.
        string statusText = DebugButtonBattle.TimerWindowMakeLabel(candidateB);

        // ラベル用テキスト表示.
        GUI.Label(new Rect(0, 0, this.timerWindowRect[2].width, this.timerWindowRect[2].height), statusText, this.style);
    }

    /// <summary>
    /// ターゲットした敵用タイマーウインドウ.
    /// </summary>
    /// <param name="windowId">Window identifier.</param>
    private void DoTimerWindowTargetEnemy(int windowId)
    {
        // テキスト作成.
        string statusText = DebugButtonBattle.TimerWindowMakeLabel(targetEnemyCommonData);

        // ラベル用テキスト表示.
        GUI.Label(new Rect(0, 0, this.timerWindowRect[3].width, this.timerWindowRect[3].height), statusText, this.style);
    }

    /// <summary>
    /// バトルタイマーウインドウ.
    /// </summary>
    /// <param name="windowId">Window identifier.</param>
    private void DoTimerWindowBattleTime(int windowId)
    {
        // テキスト作成.
        TimeSpan span = TimeSpan.FromSeconds(MissionController.Instance.clearTime);
        // These are the components of the span, not totals, so hours are dropped: a clearTime of
        // 3725.5 seconds shows as 02:05:500.
        int minute = span.Minutes;
        int second = span.Seconds;
        int millisecond = span.Milliseconds;
        string statusText = "BattleTime=" + minute.ToString("00") + ":" + second.ToString("00") + ":" + millisecond.ToString("000");

        // ラベル用テキスト表示.
        GUI.Label(new Rect(0, 0, this.timerWindowRect[4].width, this.timerWindowRect[4].height), statusText, this.style);

        // ドラッグ移動可能にする.
        GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
    }

    /// <summary>
    /// TimerWindowMakeLabel.
    /// </summary>
    private static string TimerWindowMakeLabel(PlayerCharacterOnMission character)
    {
        // A null character gives "No Data"; otherwise the attack timer is shown as seconds since
        // the last attack over the attack delay.
        if (character != null)
        {
            // 攻撃タイマー.
            string statusText = "AttackTime:" + character.timeAfterLastAttack.ToString("F2") + "/" + character.attribute.GetAttackDelay().ToString("F2");

            // アビリティタイマーテスト（プレイヤーの場合のみ）.
            if ((MissionController.Instance.thePlayer == character) && (character.ability != null))
            {
                // The counter advances for every slot, empty or not, so the numbers match slot
                // positions; with slot 2 empty the text jumps from [1] to [3].
                int abilityNumber = 1;
                foreach (AbilityController.abilitySlot slot in character.ability.abilitySlots)
                {
                    if ((slot != null) && (slot.slot != null))
                    {
                        float whole = slot.wholeCoolDownTime;
                        // The current value is the whole cooldown scaled by GetCoolDownRatio(): a
                        // whole of 10 with a ratio of 0.3 prints 3.00/10.00.
                        float now = whole * slot.GetCoolDownRatio();
                        statusText += "\nAbilityCoolDownTime[" + abilityNumber + "]:" + now.ToString("F2") + "/" + whole.ToString("F2");
                    }
                    abilityNumber++;
                }
            }

            return statusText;
        }
        else
        {
            return "No Data";
        }
    }

    /// <summary>
    /// TimerWindowMakeLabel(敵用).
    /// </summary>
    private static string TimerWindowMakeLabel(EnemyCommonData enemy)
    {
        // Enemies only get the attack timer line, without any ability cooldowns.
        if (enemy != null)
        {
            // Two-decimal format, matching the player timer line.
            string statusText = "AttackTime:" + enemy.timeAfterLastAttack.ToString("F2") + "/" + enemy.attribute.GetAttackDelay().ToString("F2");
            return statusText;
        }
        else
        {
            return "No Data";
        }
    }

    //-------------------------------

    /// <summary>
    /// キャラクター位置ユーティリティウインドウのポジションを返す.
    /// </summary>
    /// <returns>The window pos.</returns>
    /// <param name="charaPos">Chara position.</param>
    /// <param name="rectWidth">Rect width.</param>
    private Vector3 GetCharaUtilityWindowPos(Vector3 charaPos, float rectWidth)
    {
        // Same screen projection and y flip as GetTimerWindowPos, but using the utility window's
        // own vertical offset.
        Vector3 pos = Vector3.zero;
        if (MissionController.Instance != null)
        {
            pos = MissionController.Instance.mainCamera.WorldToScreenPoint(charaPos);
            pos = new Vector3(pos.x - rectWidth / 2, Screen.height - pos.y + this.charaUtilityWindowRectPosYOffset, 0);
        }
        return pos;
    }

    /// <summary>
    /// プレイヤーキャラクター用ユーティリティウインドウ.
    /// </summary>
    /// <param name="windowId">Window identifier.</param>
    private void DoCharaUtilityWindowPlayer(int windowId)
    {
        // Stays empty unless the ability state flag is set, and an empty label leaves a blank
        // window.
        string statusText = string.Empty;

        if (this.isOpenCharaAbilityStateWindow)
        {
            // CharaAbilityStateテキスト作成.
            statusText = DebugButtonBattle.CharaAbilityStateWindowMakeLabel(player);
        }

        // ラベル用テキスト表示.
        GUI.Label(new Rect(0, 0, this.charaUtilityWindowRect[0].width, this.charaUtilityWindowRect[0].height), statusText, this.style);
    }

    /// <summary>
    /// 相棒Ａ用ユーティリティウインドウ.
    /// </summary>
    /// <param name="windowId">Window identifier.</param>
    private void DoCharaUtilityWindowCandidateA(int windowId)
    {
        string statusText = string.Empty;

        if (this.isOpenCharaAbilityStateWindow)
        {
            // CharaAbilityStateテキスト作成.
            statusText = DebugButtonBattle.CharaAbilityStateWindowMakeLabel(candidateA);
        }

        // ラベル用テキスト表示.
        GUI.Label(new Rect(0, 0, this.charaUtilityWindowRect[1].width, this.charaUtilityWindowRect[1].height), statusText, this.style);
    }

    /// <summary>
    /// 相棒Ｂ用ユーティリティウインドウ.
    /// </summary>
    /// <param name="windowId">Window identifier.</param>
    private void DoCharaUtilityWindowCandidateB(int windowId)
    {
        string statusText = string.Empty;

        if (this.isOpenCharaAbilityStateWindow)
        {
            // CharaAbilityStateテキスト作成.
            statusText = DebugButtonBattle.CharaAbilityStateWindowMakeLabel(candidateB);
        }

        // ラベル用テキスト表示.
        GUI.Label(new Rect(0, 0, this.charaUtilityWindowRect[2].width, this.charaUtilityWindowRect[2].height), statusText, this.style);
    }

    /// <summary>
    /// ターゲットした敵用ユーティリティウインドウ.
    /// </summary>
    /// <param name="windowId">Window identifier.</param>
    private void DoCharaUtilityWindowTargetEnemy(int windowId)
    {
        string statusText = string.Empty;

        if (this.isOpenCharaAbilityStateWindow)
        {
            // CharaAbilityStateテキスト作成.
            statusText = DebugButtonBattle.CharaAbilityStateWindowMakeLabel(targetEnemyCommonData);
        }

        // ラベル用テキスト表示.
        GUI.Label(new Rect(0, 0, this.charaUtilityWindowRect[3].width, this.charaUtilityWindowRect[3].height), statusText, this.style);
    }

    /// <summary>
    /// CharaAbilityStateウインドウ用のラベルテキストを作る.
    /// </summary>
    private static string CharaAbilityStateWindowMakeLabel(CombatCharacterData character)
    {
        // The header is always returned; fullText stays empty when there is no character, no
        // controller, no current effect, or no effect history.
        string statusText = "Ability Status\n";
        string fullText = string.Empty;

        if (character != null)
        {
            AbilityController controller = null;

            // プレイヤーキャラの場合.
            PlayerCharacterOnMission playerCharacter = character as PlayerCharacterOnMission;

            // エネミーキャラの場合.
            EnemyCommonData enemyCharacter = character as EnemyCommonData;

            // 該当するコントローラをキャッシュしておく.
            if (playerCharacter != null)
            {
                // Players expose their controller as ability and enemies as abilityController;
                // both are read through the AbilityController type, and any other character type
                // leaves it null.
                controller = playerCharacter.ability;
            }
            else if (enemyCharacter != null)
            {
                controller = enemyCharacter.abilityController;
            }

            if (controller != null)
            {
                // Only the effect that is current at this moment is described; earlier effects are
                // not shown.
                AbilityEffect abilityEffect = controller.CurrentAbilityEffect;
                if (abilityEffect != null)
                {
                    Ability ability = abilityEffect.Ability;

                    if (abilityEffect != null)
                    {
                        // Ids below 1000 are zero-padded to four digits, so 7 becomes "0007",
                        // while 1234 is printed as it is.
                        fullText = "[AbilityEffect_" + ((ability.abilityID < 1000) ? string.Format("{0:d4}", ability.abilityID) : ability.abilityID.ToString()) + "]\n";

                        // ProcessModeを持つものかどうか.
                        AbilityEffect_ProcessBase effectHavingProcessMode = abilityEffect as AbilityEffect_ProcessBase;

                        // Process timing lines appear only for effects derived from
                        // AbilityEffect_ProcessBase.
                        if (effectHavingProcessMode != null)
                        {
                            fullText += "<ProcessElapsedTime : " + effectHavingProcessMode.ProcessElapsedTime + ">\n";
                            fullText += "<ProcessState : " + effectHavingProcessMode.ProcessState + ">\n";
                            fullText += "<ProcessStateElapsedTime : " + effectHavingProcessMode.ProcessStateElapsedTime + ">\n";
                        }

                        // アビリティ効果を実行したことがある場合.
                        var paramList = abilityEffect.DebugHistoryEffectParamList;
                        // A null history means the effect has not run yet, so only the id line is
                        // shown.
                        if (paramList != null)
                        {
                            foreach (AbilityEffect.EffectParam param in paramList)
                            {
                                // One line per recorded effect parameter; attach and detach
                                // entries add indented buff and debuff lines.
                                fullText += "<EffectOnTarget : " + param.effectType + " - " + param.subEffectType + " - " + param.targetType + ">\n";
                                if (param.subEffectType == AbilityEffect.SubEffectType.BuffAttach)
                                {
                                    // Entries that are None or have an empty name are skipped, so
                                    // only meaningful buff and debuff types are listed.
                                    if ((param.buffType != BattleBuffType.None) && !string.IsNullOrEmpty(param.buffType.GetName()))
                                    {
                                        fullText += "    <Buff Attach: " + param.buffType + ">\n";
                                    }
                                    if ((param.debuffType != BattleDebuffType.None) && !string.IsNullOrEmpty(param.debuffType.GetName()))
                                    {
                                        fullText += "    <Debuff Attach: " + param.debuffType + ">\n";
                                    }
                                }
                                else if (param.subEffectType == AbilityEffect.SubEffectType.BuffDetach)
                                {
                                    // The detach branch applies the same filters as the attach
                                    // branch, only with different text.
                                    if ((param.buffType != BattleBuffType.None) && !string.IsNullOrEmpty(param.buffType.GetName()))
                                    {
                                        fullText += "    <Buff Detach: " + param.buffType + ">\n";
                                    }
                                    if ((param.debuffType != BattleDebuffType.None) && !string.IsNullOrEmpty(param.debuffType.GetName()))
                                    {
                                        fullText += "    <Debuff Detach: " + param.debuffType + ">\n";
                                    }
                                }
                            }
                        } // 実行履歴無しならAbilityEffectパラメータ空.
                    }
                }
            }
        }

        // The header comes first, followed by whatever detail was gathered.
        return statusText + fullText;
    }

    //--------------------------------------------------

    /// <summary>
    /// ＡＩウインドウ.
    /// </summary>
    /// <param name="windowId">Window identifier.</param>
    private void DoAIWindow(int windowId)
    {
        // The button column is a quarter of the window width and the label fills the rest; at
        // width 800, buttons are 180 wide at x 10 and the label starts at x 200 with width 600.
        float allWidth = this.aiWindowRect.width;
        float buttonWidth = allWidth / 4;
        float heightOffset = 50.0f;
        // Row counter: each button that is drawn takes the next 50-pixel row at y = 10 + 50 × n,
        // so a given button moves up when the sources above it are absent.
        int controlNo = 0;

        // ミッションコントローラ.
        MissionController missionController = MissionController.Instance;
        if (missionController != null)
        {
            // A button appears only when its source exists, and clicking it selects that source's
            // AI for the label on the right.
            if (GUI.Button(new Rect(10, 10 + heightOffset * controlNo, buttonWidth - 20, heightOffset), "ControllerAI"))
            {
                this.selectAIController = missionController.aiController;
                // Both the AIController and the RAINAgent of the same object are stored; the
                // display prefers the AIController whenever it is non-null.
                this.selectRAINAgent = missionController.GetComponent<RAINAgent>();
            }
            controlNo++;
        }

        // ミッションカメラ.
        MissionCamera missionCamera = MissionCamera.Instance;
        if (missionCamera != null)
        {
            if (GUI.Button(new Rect(10, 10 + heightOffset * controlNo, buttonWidth - 20, heightOffset), "CameraAI"))
            {
                this.selectAIController = missionCamera.aiController;
                this.selectRAINAgent = missionCamera.GetComponent<RAINAgent>();
            }
            controlNo++;
        }

        // プレイヤー.
        if (player != null)
        {
            if (GUI.Button(new Rect(10, 10 + heightOffset * controlNo, buttonWidth - 20, heightOffset), "Player"))
            {
                this.selectAIController = player.aiController;
                this.selectRAINAgent = player.GetComponent<RAINAgent>();
            }
            controlNo++;
        }

        // 相棒Ａ.
        if (candidateA != null)
        {
            if (GUI.Button(new Rect(10, 10 + heightOffset * controlNo, buttonWidth - 20, heightOffset), "FriendA"))
            {
                this.selectAIController = candidateA.aiController;
                this.selectRAINAgent = candidateA.GetComponent<RAINAgent>();
            }
            controlNo++;
        }

        // 相棒Ｂ.
        if (candidateB != null)
        {
            if (GUI.Button(new Rect(10, 10 + heightOffset * controlNo, buttonWidth - 20, heightOffset), "FriendB"))
            {
                this.selectAIController = candidateB.aiController;
                this.selectRAINAgent = candidateB.GetComponent<RAINAgent>();
            }
            controlNo++;
        }

        // フィールド上サモンキャラ.
        foreach (PlayerCharacterOnMission character in MissionController.Instance.summonedNpcList)
        {
            // Null entries in the summoned list take no row.
            if (character != null)
            {
                if (GUI.Button(new Rect(10, 10 + heightOffset * controlNo, buttonWidth - 20, heightOffset), "SummonedNpcAI\n(" + character.attribute.name + ")"))
                {
                    // Only the AIController is set here, so selectRAINAgent keeps whatever was
                    // selected before.
                    this.selectAIController = character.aiController;
                }
                controlNo++;
            }
        }

        // サポートキャラ.
        RaidMissionCombatantPlatoon rmcPlatoon = RaidMissionCombatantPlatoon.Instance;
        if (rmcPlatoon != null)
        {
            // The four support slots are gathered into an array so that a single loop can skip the
            // empty ones.
            PlayerCharacterOnMission[] supportCharacters = new PlayerCharacterOnMission[]
            {
                rmcPlatoon.nowSupportChar,
                rmcPlatoon.nowSupportChar2,
                rmcPlatoon.nowSupportChar3,
                rmcPlatoon.nowSupportChar4
            };
            foreach (PlayerCharacterOnMission character in supportCharacters)
            {
                if (character != null)
                {
                    if (GUI.Button(new Rect(10, 10 + heightOffset * controlNo, buttonWidth - 20, heightOffset), "SupportCharaAI\n(" + character.name + ")"))
                    {
                        this.selectAIController = character.aiController;
                        this.selectRAINAgent = character.GetComponent<RAINAgent>();
                    }
                    controlNo++;
                }
            }
        }

        // サポートキャラ(job).
        RaidMissionAbility ability = RaidMissionAbility.Instance;
        if (ability != null)
        {
            // The job support character is a separate single slot on RaidMissionAbility.
            PlayerCharacterOnMission character = ability.supportChar;
            if (character != null)
            {
                if (GUI.Button(new Rect(10, 10 + heightOffset * controlNo, buttonWidth - 20, heightOffset), "SupportCharaJobAI\n(" + character.name + ")"))
                {
                    this.selectAIController = character.aiController;
                    this.selectRAINAgent = character.GetComponent<RAINAgent>();
                }
                controlNo++;
            }
        }

        // エネミー達.
        EnemyCommonData[] enemies = FindObjectsOfType(typeof(EnemyCommonData)) as EnemyCommonData[];
        // The scene is scanned on every GUI pass, so the list follows enemies spawning and dying;
        // an empty result simply adds no rows.
        foreach (var enemy in enemies)
        {
            if (enemy != null)
            {
                // Each enemy button is labelled with its attribute name.
                if (GUI.Button(new Rect(10, 10 + heightOffset * controlNo, buttonWidth - 20, heightOffset), enemy.attribute.name))
                {
                    this.selectAIController = enemy.aiController;
                    this.selectRAINAgent = enemy.GetComponent<RAINAgent>();
                }
                controlNo++;
            }
        }

        // AIのスタイル.
        GUIStyle style = this.style;
        // Red text signals that the selected AI is disabled; the AIController is checked first,
        // then the RAIN agent.
        if (this.selectAIController != null)
        {
            if (this.selectAIController.Enable == false)
            {
                style = this.style2;
            }
            // The text comes from the controller's own DebugLogText and is refreshed on every
            // pass.
            GUI.Label(new Rect(buttonWidth, 10, allWidth - buttonWidth, this.aiWindowRect.height), "Use AIController.\n\n" + this.selectAIController.DebugLogText(), style);
        }
        else if (this.selectRAINAgent != null)
        {
            if (this.selectRAINAgent.enabled == false)
            {
                style = this.style2;
            }
            // For a RAIN agent only a fixed label is shown, coloured red when the agent is
            // disabled.
            GUI.Label(new Rect(buttonWidth, 10, allWidth - buttonWidth, this.aiWindowRect.height), "Use RAIN.", style);
        }
        else
        {
            // Shown until a source is clicked, or when the selected source had neither an
            // AIController nor a RAINAgent.
            GUI.Label(new Rect(buttonWidth, 10, allWidth - buttonWidth, this.aiWindowRect.height), "Please Select AI.", style);
        }

        // ドラッグ移動可能にする.
        GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
    }
}
