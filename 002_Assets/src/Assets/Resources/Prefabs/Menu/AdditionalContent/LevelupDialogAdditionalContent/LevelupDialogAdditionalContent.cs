/*
 * Plays the level-up presentations for a mission result: a message animation, a before/after level
 * display, and a list of the battle parameters that changed. Each request method stores the before
 * and after levels and sets a "Requested" state. Update then runs a state machine that waits until
 * Start has finished and spawns the message prefab. Next it waits for the message's IsEnd, then
 * for the before/after group's IsComplete, and then builds the comparison list in a coroutine
 * until the OK handler sets levelUpDialogFinish. The guild path ends right after its message, and
 * IsRunning reports true for every state except None.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Built from its prefab through Create, so every serialized field below is wired in that prefab
/// rather than assigned in code.
/// </summary>
[System.Serializable]
internal sealed class LevelupDialogAdditionalContent : AdditionalContentAdapterForNGUI
{
    //--------------------------------------------------------------------------------
    // 定数定義
    //--------------------------------------------------------------------------------
    private class ParamData {
        /// <summary>
        /// Text key passed to MenuUtility.GetText to get the row label.
        /// </summary>
        internal string key;
        /// <summary>
        /// Name of a field on BattleParameterCharacter that is read by reflection through
        /// Utility.GetFieldValue; the result is cast straight to int or float, so the field's type
        /// must match isIntValue.
        /// </summary>
        internal string valueFieldName;
        /// <summary>
        /// Chooses between the int and float comparisons and between the matching Setup overloads
        /// when a row is built.
        /// </summary>
        internal bool isIntValue;
        /// <summary>
        /// The two-argument form is for integer parameters; the float rows use the three-argument
        /// form with false.
        /// </summary>
        public ParamData(string key, string valueFieldName) {
            this.key = key;
            this.valueFieldName = valueFieldName;
            this.isIntValue = true;
        }
        public ParamData(string key, string valueFieldName, bool isIntValue) {
            this.key = key;
            this.valueFieldName = valueFieldName;
            this.isIntValue = isIntValue;
        }
    }
    /// <summary>
    /// Rows appear in this order, but only for entries whose value differs between the before and
    /// after parameters.
    /// </summary>
    ParamData[] paramData = new ParamData[] {
        new ParamData("C_MENU_STATUS_CHARACTER_HP",					"hp_plus"),
        new ParamData("C_MENU_STATUS_CHARACTER_ACTION_POINT",			"action_point_plus"),
        new ParamData("C_MENU_STATUS_CHARACTER_ABILITY_COST",			"ability_cost_plus"),
        new ParamData("C_MENU_STATUS_CHARACTER_ATTACK",				"attack"),
        new ParamData("C_MENU_STATUS_CHARACTER_SHOCK",				"shock"),			
        new ParamData("C_MENU_STATUS_CHARACTER_PENETRATION",			"penetration"),		
        new ParamData("C_MENU_STATUS_CHARACTER_CUT",					"cut"),
        new ParamData("C_MENU_STATUS_CHARACTER_ACCURACY",				"accuracy"),
        new ParamData("C_MENU_STATUS_CHARACTER_ATTACK_DISTANCE",		"attack_distance",  false),
        new ParamData("C_MENU_STATUS_CHARACTER_ATTACK_DELAY",			"attack_delay",     false),
        new ParamData("C_MENU_STATUS_CHARACTER_CRITICAL_RATE",		"critical_rate",    false), 
        new ParamData("C_MENU_STATUS_CHARACTER_CRIT_BONUS_RATE",		"crit_bonus_rate",  false),
        new ParamData("C_MENU_STATUS_CHARACTER_MAGIC_ATTACK",			"magic_attack"),
        new ParamData("C_MENU_STATUS_CHARACTER_FIRE",					"fire"),			
        new ParamData("C_MENU_STATUS_CHARACTER_ICE",					"ice"),			
        new ParamData("C_MENU_STATUS_CHARACTER_THUNDER",				"thunder"),			
        new ParamData("C_MENU_STATUS_CHARACTER_WIND",					"wind"),			
        new ParamData("C_MENU_STATUS_CHARACTER_LIGHT",				"light"),			
        new ParamData("C_MENU_STATUS_CHARACTER_DARK",					"dark"),			
        new ParamData("C_MENU_STATUS_CHARACTER_DEFENSE",				"defense"),
        new ParamData("C_MENU_STATUS_CHARACTER_DODGE",				"dodge"),
        new ParamData("C_MENU_STATUS_CHARACTER_SHOCK_RESISTANCE",		"shock_resistance"),	
        new ParamData("C_MENU_STATUS_CHARACTER_PENETRTION_RESISTANCE","penetration_resistance"),	
        new ParamData("C_MENU_STATUS_CHARACTER_CUT_RESISTANCE",		"cut_resistance"),	
        new ParamData("C_MENU_STATUS_CHARACTER_MAGIC_DEFENSE",		"magic_defense"),	
        new ParamData("C_MENU_STATUS_CHARACTER_FIRE_RESISTANCE",		"fire_resistance"),	
        new ParamData("C_MENU_STATUS_CHARACTER_ICE_RESISTANCE",		"ice_resistance"),	
        new ParamData("C_MENU_STATUS_CHARACTER_THUNDER_RESISTANCE",	"thunder_resistance"),		
        new ParamData("C_MENU_STATUS_CHARACTER_WIND_RESISTANCE",		"wind_resistance"),	
        new ParamData("C_MENU_STATUS_CHARACTER_LIGHT_RESISTANCE",		"light_resistance"),	
        new ParamData("C_MENU_STATUS_CHARACTER_DARK_RESISTANCE",		"dark_resistance"),	
        new ParamData("C_MENU_STATUS_CHARACTER_DEXTERITY",			"dexterity"),
        new ParamData("C_MENU_STATUS_CHARACTER_STRENGTH",				"strength"),
        new ParamData("C_MENU_STATUS_CHARACTER_AGILITY",				"agility"),
        new ParamData("C_MENU_STATUS_CHARACTER_VITALITY",				"vitality"),
        new ParamData("C_MENU_STATUS_CHARACTER_INTELLIGENCE",			"intelligence"),
        new ParamData("C_MENU_STATUS_CHARACTER_MIND",					"mind")
    };

    /// <summary>
    /// Three chains: character level (1 to 4), job level (5 to 8) and guild level (9 to 10).
    /// Requested states wait for Start, message states wait for the message prefab, wait states
    /// wait for the before/after animation, and dialog states wait for the OK button.
    /// </summary>
    private enum State : int
    {
        None = 0,
        LevelUpMessageRequested = 1,
        LevelUpMessage = 2,
        LevelUpWaitBeforeAfter = 3,
        LevelUpDialog = 4,
        JobLevelUpMessageRequested = 5,
        JobLevelUpMessage = 6,
        JobLevelWaitBeforeAfter = 7,
        JobLevelUpDialog = 8,
        GuildLevelUpMessageRequested = 9,
        GuildLevelUpMessage = 10,
        End = 11
    };

    /// <summary>
    /// Message prefab shared by the character-level and guild-level chains; the job chain uses
    /// jobLevelupMessage instead.
    /// </summary>
    [SerializeField]
    private GameObject levelupMessage;
    [SerializeField]
    private GameObject jobLevelupMessage;

    /// <summary>
    /// Shows the old and new level. Awake hides it, Start initializes it, and StartLevelBeforeAfter
    /// configures it for each presentation.
    /// </summary>
    [SerializeField]
    private MissionResultContentLevelBeforeAfter groupLevelBeforeAfter;

    [SerializeField]
    private UIAtlas recordAtlas;
    /// <summary>
    /// Template row that is cloned once per changed parameter; the template itself is kept inactive
    /// so only the clones appear.
    /// </summary>
    [SerializeField]
    private MissionResultContentLevelupParamData levelupParamDataSource;

    [SerializeField]
    private GameObject groupLevelUpCompareParam;

    [SerializeField]
    private UISprite     spriteLevelUpText;
    [SerializeField]
    private UISprite     spriteJobLevelUpText;
    [SerializeField]
    private UISprite     spriteLevelUpParamListBase;
    [SerializeField]
    private GameObject   groupLevelupActRecovery;
    [SerializeField]
    private UILabel      labelLevelupActRecovery;
    /// <summary>
    /// Overlay shown from the moment a message state is entered until the OK handler hides it.
    /// </summary>
    [SerializeField]
    private UISprite     spriteMask;
    /// <summary>
    /// Set when Start completes, so a request made right after Create is held in its Requested
    /// state until the component is ready, not dropped. It also makes a second Start call return at
    /// once.
    /// </summary>
    private bool        blStart = false;
    private State       state = State.None;
    /// <summary>
    /// Component on the message object currently playing; it is destroyed when the message ends or
    /// when this component is destroyed.
    /// </summary>
    private MissionResultContentMessage missionResultMessage;
    /// <summary>
    /// Row list for the comparison dialog, rebuilt each time the dialog opens.
    /// </summary>
    private RecordList levelUpDialogParamRecordList;
    /// <summary>
    /// Cleared when a dialog state is entered and set by the OK handler; UpdateState polls it to
    /// leave the dialog state.
    /// </summary>
    private bool levelUpDialogFinish;

    /// <summary>
    /// Shared by the request methods, StartLevelBeforeAfter and ReqLevelUpDialog. The request
    /// methods set the side that did not change to its current value, so the before/after battle
    /// parameters differ only in the stat that levelled.
    /// </summary>
    private int beforeLevel;
    private int afterLevel;
    private int beforeJobLevel;
    private int afterJobLevel;

    //--------------------------------------------------------------------------------
    // 生成
    //--------------------------------------------------------------------------------
    internal static LevelupDialogAdditionalContent Create(GameObject parent)
    {
        // Instantiates the prefab at this resource path under parent and returns its
        // LevelupDialogAdditionalContent component.
        return MenuUtility.CreateFromPrefab<LevelupDialogAdditionalContent>(parent, "Menu/AdditionalContent/LevelupDialogAdditionalContent/LevelupDialogAdditionalContent");
    }

    //--------------------------------------------------------------------------------
    // 初期化
    //--------------------------------------------------------------------------------
    protected override void Awake()
    {
        // Hides both display groups before the first frame so nothing shows until a request
        // reaches its message state.
        base.Awake();
        Utility.SetActiveWithChildren(groupLevelUpCompareParam, false);
        Utility.SetActiveWithChildren(groupLevelBeforeAfter.gameObject, false);
    }

    protected override IEnumerator Start()
    {
        if (blStart)
        {
            yield break;
        }
        // Base initialization has to finish before the before/after group is initialized and
        // blStart is set.
        yield return StartCoroutine(base.Start());

        groupLevelBeforeAfter.Initialize();

        labelLevelupActRecovery.text = MenuUtility.GetText("C_MENU_MISSIONRESULT_LVUP_DIALOGUE_ACT_RECOVERY_TEXT");

        // The mask stays off until a message state enables it.
        SetMaskEnable(false);

        blStart = true;
        yield break;
    }
    
    //--------------------------------------------------------------------------------
    // 更新
    //--------------------------------------------------------------------------------
    private void Update()
    {
        // Drives the state machine once per frame; every transition after a request happens from
        // here.
        UpdateState();
    }

    //--------------------------------------------------------------------------------
    // 終了
    //--------------------------------------------------------------------------------
    private void OnDestroy()
    {
        // Cleans up a message that is still playing if this object is destroyed partway through a
        // presentation.
        if (missionResultMessage != null)
        {
            Destroy(missionResultMessage.gameObject);
            missionResultMessage = null;
        }

        levelupMessage = null;
        jobLevelupMessage = null;
    }

    //--------------------------------------------------------------------------------
    // リクエスト処理
    //--------------------------------------------------------------------------------
    internal void ReqLevelupDialog(int beforeLevel, int afterLevel, int currentJobLevel)
    {
        // Job level is the same on both sides, so the parameter differences come only from
        // character level. For example, level 5 to 6 at job level 3 compares (5, 3) with (6, 3).
        this.beforeLevel = beforeLevel;
        this.afterLevel = afterLevel;
        this.beforeJobLevel = currentJobLevel;
        this.afterJobLevel = currentJobLevel;

        SetState(State.LevelUpMessageRequested);
    }

    /// <summary>
    /// Character level is the same on both sides, so only the job-level change shows up in the
    /// compared parameters.
    /// </summary>
    internal void ReqJobLevelupDialog(int currentLevel, int beforeJobLevel, int afterJobLevel)
    {
        this.beforeLevel = currentLevel;
        this.afterLevel = currentLevel;
        this.beforeJobLevel = beforeJobLevel;
        this.afterJobLevel = afterJobLevel;

        SetState(State.JobLevelUpMessageRequested);
    }

    /// <summary>
    /// Job levels are zeroed; this chain shows only the level before/after display and never opens
    /// the parameter dialog.
    /// </summary>
    internal void ReqGuildLevelupDialog(int beforeLevel, int afterLevel)
    {
        this.beforeLevel = beforeLevel;
        this.afterLevel = afterLevel;

        this.beforeJobLevel = 0;
        this.afterJobLevel = 0;

        SetState(State.GuildLevelUpMessageRequested);
    }

    /// <summary>
    /// True from a request until its chain returns to None, so callers can poll this to wait for
    /// the whole presentation.
    /// </summary>
    internal bool IsRunning()
    {
        return state != State.None;
    }

    //--------------------------------------------------------------------------------
    // ステート処理
    //--------------------------------------------------------------------------------
    private void SetState(State setState)
    {
        // Runs the entry action of the new state; None and the Requested states have no entry
        // action, and UpdateState decides when each later transition happens.
        state = setState;

        switch (state)
        {
            case State.None:
                break;
            case State.LevelUpMessageRequested:
                break;
            case State.LevelUpMessage:
                {
                    // Parenting through transform.parent keeps the world transform, so scale and
                    // local position are reset afterwards to place the message at this object's
                    // origin.
                    GameObject messageObject = Instantiate(levelupMessage) as GameObject;
                    messageObject.transform.parent = this.gameObject.transform;

                    messageObject.transform.localScale = Vector3.one;
                    messageObject.transform.localPosition = Vector3.zero;

                    missionResultMessage = messageObject.GetComponent<MissionResultContentMessage>();
                    SetMaskEnable(true);

                    // The before/after display starts together with the message, not after it.
                    StartLevelBeforeAfter(0);
                    break;
                }
            case State.LevelUpWaitBeforeAfter:
                // Asks the before/after group to move into its dialog layout; UpdateState polls
                // IsComplete to know when it has arrived.
                groupLevelBeforeAfter.ReqToDialogObject();

                break;
            case State.LevelUpDialog:
                // Cleared before the coroutine starts so that a finish flag left by an earlier
                // dialog cannot end this one at once.
                levelUpDialogFinish = false;
                StartCoroutine(ReqLevelUpDialog(0));
                break;
            case State.JobLevelUpMessageRequested:
                break;
            case State.JobLevelUpMessage:
                {
                    // Same placement steps as the character-level message, using the job-level
                    // prefab.
                    GameObject messageObject = Instantiate(jobLevelupMessage) as GameObject;
                    messageObject.transform.parent = this.gameObject.transform;

                    messageObject.transform.localScale = Vector3.one;
                    messageObject.transform.localPosition = Vector3.zero;

                    missionResultMessage = messageObject.GetComponent<MissionResultContentMessage>();
                    SetMaskEnable(true);

                    StartLevelBeforeAfter(1);
                    break;
                }
            case State.JobLevelWaitBeforeAfter:
                groupLevelBeforeAfter.ReqToDialogObject();

                break;
            case State.JobLevelUpDialog:
                levelUpDialogFinish = false;
                StartCoroutine(ReqLevelUpDialog(1));
                break;
            case State.GuildLevelUpMessageRequested:
                break;
            case State.GuildLevelUpMessage:
                {
                    // The guild chain reuses the character-level message prefab.
                    GameObject messageObject = Instantiate(levelupMessage) as GameObject;
                    messageObject.transform.parent = this.gameObject.transform;

                    messageObject.transform.localScale = Vector3.one;
                    messageObject.transform.localPosition = Vector3.zero;

                    missionResultMessage = messageObject.GetComponent<MissionResultContentMessage>();
                    SetMaskEnable(true);

                    StartLevelBeforeAfter(2);
                    break;
                }
        }
    }

    /// <summary>
    /// Polls the condition for the current state and moves on through SetState, which runs the next
    /// state's entry action in the same frame.
    /// </summary>
    private void UpdateState()
    {
        switch (state)
        {
            case State.LevelUpMessageRequested:
                if (blStart)
                {
                    SetState(State.LevelUpMessage);
                }
                break;
            case State.LevelUpMessage:
                if (missionResultMessage != null)
                {
                    if (missionResultMessage.IsEnd())
                    {
                        // The finished message is destroyed and the reference cleared before
                        // moving on, so OnDestroy does not try to destroy it a second time.
                        Destroy(missionResultMessage.gameObject);
                        missionResultMessage = null;

                        SetState(State.LevelUpWaitBeforeAfter);
                    }
                }
                break;
            case State.LevelUpWaitBeforeAfter:
                if (groupLevelBeforeAfter.IsComplete())
                {
                    SetState(State.LevelUpDialog);
                }

                break;
            case State.LevelUpDialog:
                if (levelUpDialogFinish)
                {
                    SetState(State.None);
                }
                break;
            case State.JobLevelUpMessageRequested:
                if (blStart)
                {
                    SetState(State.JobLevelUpMessage);
                }
                break;
            case State.JobLevelUpMessage:
                if (missionResultMessage != null)
                {
                    if (missionResultMessage.IsEnd())
                    {
                        Destroy(missionResultMessage.gameObject);
                        missionResultMessage = null;

                        SetState(State.JobLevelWaitBeforeAfter);
                    }
                }
                break;
            case State.JobLevelWaitBeforeAfter:
                if (groupLevelBeforeAfter.IsComplete())
                {
                    SetState(State.JobLevelUpDialog);
                }

                break;
            case State.JobLevelUpDialog:
                if (levelUpDialogFinish)
                {
                    SetState(State.None);
                }
                break;
            case State.GuildLevelUpMessageRequested:
                if (blStart)
                {
                    SetState(State.GuildLevelUpMessage);
                }
                break;
            case State.GuildLevelUpMessage:
                if (missionResultMessage != null)
                {
                    if (missionResultMessage.IsEnd())
                    {
                        Destroy(missionResultMessage.gameObject);
                        missionResultMessage = null;

                        // The guild chain returns to None here without waiting for the
                        // before/after group or opening a dialog.
                        SetState(State.None);
                    }
                }
                break;
        }
    }

    //--------------------------------------------------------------------------------
    // 関数
    //--------------------------------------------------------------------------------
    private void SetMaskEnable(bool enable)
    {
        // Toggles only the mask's own GameObject, not its children.
        spriteMask.gameObject.SetActive(enable);
    }

    /// <summary>
    /// levelUpType 0 shows character level, 1 shows job level with the icon for the current raid
    /// job, and 2 shows guild level as a plain level. ReqFirstIn then starts the group's entry
    /// animation.
    /// </summary>
    private void StartLevelBeforeAfter(int levelUpType)
    {
        Utility.SetActiveWithChildren(groupLevelBeforeAfter.gameObject, true);

        var raidStatusData = GameManager.RaidStatusData.ReferenceValue;

        if (levelUpType == 0)
        {
            groupLevelBeforeAfter.SetupWithLevel(beforeLevel, afterLevel);
        }
        if (levelUpType == 1)
        {
            string jobIconName = MenuUtility.GetJobIconName(raidStatusData.user_raid.job_id);
            groupLevelBeforeAfter.SetupWithJobLevel(beforeJobLevel, afterJobLevel, jobIconName);
        }
        if (levelUpType == 2)
        {
            groupLevelBeforeAfter.SetupWithLevel(beforeLevel, afterLevel);
        }

        groupLevelBeforeAfter.ReqFirstIn();
    }

    /// <summary>
    /// Builds the comparison dialog over several frames. It picks the header, replaces the old row
    /// list, sizes the new one, and adds a row for each parameter whose value differs between the
    /// before and after BattleParameterCharacter. Each yield return 0 waits one frame.
    /// </summary>
    private IEnumerator ReqLevelUpDialog(int levelUpType)
    {
        Utility.SetActiveWithChildren(groupLevelUpCompareParam, true);

        // The character-level dialog shows its header and the action-recovery note; every other
        // type shows the job header and hides the note.
        if (levelUpType == 0)
        {
            spriteLevelUpText.enabled = true;
            spriteJobLevelUpText.enabled = false;
            groupLevelupActRecovery.SetActive(true);
        }
        else
        {
            spriteLevelUpText.enabled = false;
            spriteJobLevelUpText.enabled = true;
            groupLevelupActRecovery.SetActive(false);
        }

        levelupParamDataSource.gameObject.SetActive(false);

        // Destroy only takes effect at the end of the frame, so the coroutine waits one frame
        // before creating the replacement list.
        if (levelUpDialogParamRecordList != null)
        {
            Destroy(levelUpDialogParamRecordList.gameObject);
            levelUpDialogParamRecordList = null;
            yield return 0;
        }

        levelUpDialogParamRecordList = RecordList.Create(groupLevelUpCompareParam);
        MenuUtility.SetLocalPositionXY(levelUpDialogParamRecordList.gameObject, 220f, 28);
        yield return 0;

        // The list area is the base sprite minus 25 in width and 10 in height, centered
        // vertically. For a 500x300 base, rect is (0, 5, 475, 290) and the scroll bar is at x 5, y
        // -20, 9 wide and 258 high.
        float rectWidth = spriteLevelUpParamListBase.width - 10 - 15;
        float rectHeight = spriteLevelUpParamListBase.height - 10;
        float rectPosX = 0;
        float rectPosY = (spriteLevelUpParamListBase.height - rectHeight) / 2;

        Rect rect = new Rect(rectPosX, rectPosY, rectWidth, rectHeight);
        Rect rectScrollBarBG = new Rect(rectPosX + rectWidth - 470, -15 - rectPosY, 9, rectHeight - 32);

        levelUpDialogParamRecordList.InitInside(groupLevelUpCompareParam, recordAtlas, 32, rect, rectScrollBarBG);

        yield return 0;

        UserData userData = GameManager.UserData.ReferenceValue;
        RaidStatusData raidStatusData = GameManager.RaidStatusData.ReferenceValue;

        int beforeLevel = this.beforeLevel;
        int afterLevel = this.afterLevel;
        int beforeJobLevel = this.beforeJobLevel;
        int afterJobLevel = this.afterJobLevel;

        // Both parameter sets use the same job and equipment and differ only in the levels stored
        // by the request, so any difference comes from the level-up.
        BattleParameterCharacter beforeBp = BattleParameterCharacter.Create(beforeLevel, raidStatusData.user_raid.job_id, beforeJobLevel, userData.equipment);
        BattleParameterCharacter afterBp = BattleParameterCharacter.Create(afterLevel, raidStatusData.user_raid.job_id, afterJobLevel, userData.equipment);

        for (int i = 0; i < paramData.Length; ++i)
        {
            ParamData data = paramData[i];
            int beforeParamValue = 0;
            int afterParamValue = 0;
            float beforeParamValueFloat = 0;
            float afterParamValueFloat = 0;

            Debug.Log("ParamData name = " + data.valueFieldName);
            // An empty field name leaves every value at 0, so that entry never produces a row. The
            // switch has only a default case, so every non-empty name is read by reflection.
            if (data.valueFieldName != string.Empty)
            {
                switch (data.valueFieldName)
                {
                    default:
                        var t = typeof(BattleParameterCharacter);

                        if (data.isIntValue)
                        {
                            beforeParamValue = (int)Utility.GetFieldValue(t, beforeBp, data.valueFieldName);
                            afterParamValue = (int)Utility.GetFieldValue(t, afterBp, data.valueFieldName);
                        }
                        else
                        {
                            beforeParamValueFloat = (float)Utility.GetFieldValue(t, beforeBp, data.valueFieldName);
                            afterParamValueFloat = (float)Utility.GetFieldValue(t, afterBp, data.valueFieldName);
                        }
                        break;
                }
            }

            // A row is added only when the value changed, and floats are compared exactly. For
            // example, attack 120 to 126 adds a row, while an unchanged dodge is skipped.
            if ((data.isIntValue && (beforeParamValue != afterParamValue))
                || (!data.isIntValue && (beforeParamValueFloat != afterParamValueFloat)))
            {
                // Clones the inactive template under the compare group, fills it with the
                // localized label and the two values, and hands it to the record list.
                var contentData = MenuUtility.Clone<MissionResultContentLevelupParamData>(groupLevelUpCompareParam, levelupParamDataSource.gameObject);

                if (data.isIntValue)
                {
                    contentData.Setup(MenuUtility.GetText(data.key), beforeParamValue, afterParamValue);
                }
                else
                {
                    contentData.Setup(MenuUtility.GetText(data.key), beforeParamValueFloat, afterParamValueFloat);
                }

                levelUpDialogParamRecordList.AddRecord(contentData);
            }
        }

        //レイアウトを後でセットするようにした対策
        levelUpDialogParamRecordList.gameObject.SetActive(false);
        yield return 0;

        // Reactivating the list one frame after deactivating it re-runs the enable callbacks on
        // the list and its rows once all records are in place.
        levelUpDialogParamRecordList.gameObject.SetActive(true);
        yield return 0;
    }

    /// <summary>
    /// Hides both groups and the mask and sets the finish flag. UpdateState sees the flag on the
    /// next frame and returns the job or character chain to None.
    /// </summary>
    private void OnClickButtonCompareParamOk()
    {
        Utility.SetActiveWithChildren(groupLevelUpCompareParam, false);
        Utility.SetActiveWithChildren(groupLevelBeforeAfter.gameObject, false);

        SetMaskEnable(false);
        levelUpDialogFinish = true;
    }
}
