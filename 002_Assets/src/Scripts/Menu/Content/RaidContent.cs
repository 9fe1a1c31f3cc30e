/*
 * Raid menu content. It owns the raid sub-scenes, the raid status fetched from the server, and the
 * before/in/after state flags derived from that status. Open loads the map, fetches status and
 * gacha info, and enters an initial sub-scene chosen from the raid state and the delivery mode.
 * Most later moves go through RunChangeSubScene, which hides the current sub-scene, right menu and
 * title, swaps subScene, shows the new ones, then runs the box-limit check and the tutorial.
 * SubScene.Max means both "no sub-scene" and a request to leave the content. Level helpers map a
 * Difficulty to server or database levels, and a nested poller pages through team board messages,
 * sharing a busy flag with the content.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メニュー-レイドコンテンツ.
/// </summary>
internal sealed partial class RaidContent : MenuContentMemberSelectBase
{
    /// <summary>プレハブ名.</summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    internal static readonly string PREFAB_NAME = "Menu/Content/RaidContent/RaidContent";

    /// <summary>
    /// In seconds. When the room is entered with 300 s or less remaining, Open shows a warning
    /// dialog.
    /// </summary>
    private static readonly int RaidEndWarningSec = 300;
    /// <summary>
    /// Index into buttonData of the "Ranking" entry. Index 3 is "Reward".
    /// </summary>
    private static readonly int BUTTON_DATA_INDEX_RANKING = 2;
    private static readonly int BUTTON_DATA_INDEX_REWARD = 3;
    /// <summary>
    /// Group ids of the ranking and reward sub menu buttons in buttonData. They are passed to
    /// RightMenuReqDispSubMenuIn to open those groups.
    /// </summary>
    private static readonly int SUB_MENU_RANKING_GROUP_ID = 1;
    private static readonly int SUB_MENU_REWARD_GROUP_ID = 2;

    /// <summary>
    /// MAX marks "nothing selected" and is selectedDifficulty's initial value. GetRaidLevel returns
    /// 0 for it.
    /// </summary>
    internal enum Difficulty
    {
        LEVEL_LOW = 0,
        LEVEL_MIDDLE = 1,
        LEVEL_HIGH = 2,
        LEVEL_OVERTOP = 3,
        MAX = 4,
    }

    /// <summary>
    /// The order matters. RunChangeSubScene compares against Friend (values below it are the raid's
    /// own screens), and menuTitleAmountTypeData is indexed by these values.
    /// </summary>
    internal enum SubScene
    {
        OperationsRoomOutBefore = 0,
        OperationsRoomIn = 1,
        OperationsRoomInGoToRaid = 2,
        OperationsRoomOutAfter = 3,
        PlatoonMemberList = 4,
        RankingMyself = 5,
        RankingInTeam = 6,
        RankingTeam = 7,
        RewardMyself = 8,
        RewardInTeam = 9,
        RewardTeam = 10,
        Award = 11,
        Friend = 12,
        Equip = 13,
        Max = 14,
    }

    internal bool IsRaidBefore
    {
        get { return isRaidBefore; }
    }

    internal bool IsRaidIn
    {
        get { return isRaidIn; }
    }

    internal bool IsRaidAfter
    {
        get { return isRaidAfter; }
    }

    internal bool IsRaidKnockDown
    {
        get { return isRaidKnockDown; }
    }

    internal bool IsSingleActRate
    {
        get { return isSingleActRate; }
    }

    internal Difficulty SelectedDifficulty
    {
        get { return selectedDifficulty; }
    }

    internal SubScene SubSceneId
    {
        get { return subScene; }
    }

    /// <summary>
    /// Looks up the title amount type by the numeric sub-scene value, so the table must keep one
    /// entry per SubScene member.
    /// </summary>
    internal MenuTitleAmount.Type GetCurrentMenuTitleAmountType()
    {
        return menuTitleAmountTypeData[(int)subScene];
    }

    internal int MaxLevel
    {
        get
        {
            // Returns 0 until raid data is loaded.
            var data = (raidData != null) ? raidData.max_level : 0;
            return data;
        }
    }

    internal bool IsPlatoonDetailDialogOpening { get { return isPlatoonDetailDialogOpened; } }

    internal bool IsInputingComment { get { return isInputingComment; } }

    internal bool IsEventWebViewOpening { get { return isEventWebViewOpening; } }

    internal bool IsInTutorial { get { return isInTutorial; } }


    /// <summary>
    /// Serves both OperationsRoomOutBefore and OperationsRoomOutAfter.
    /// </summary>
    [SerializeField]
    private RaidContentSubOperationsRoomOut subOperationsRoomOut = null;

    [SerializeField]
    private RaidContentSubOperationsRoomIn subOperationsRoomIn = null;

    [SerializeField]
    private RaidContentSubOperationsRoomInGoToRaid subOperationsRoomInGoToRaid = null;

    [SerializeField]
    private RaidContentSubPlatoonMemberList subPlatoonMemberList = null;

    /// <summary>
    /// Shared by the three ranking sub-scenes. subReward likewise serves the three reward
    /// sub-scenes.
    /// </summary>
    [SerializeField]
    private SpecRankingContentSubRanking subRanking = null;

    [SerializeField]
    private SpecRankingContentSubReward subReward = null;

    [SerializeField]
    private RaidContentSubAward subAward = null;

    [SerializeField]
    internal RaidContentSubFriend subFriend = null;

    [SerializeField]
    private ItemBoxContentSubEquip subEquip = null;

    [SerializeField]
    private UISprite spriteBgFillter = null;

    [SerializeField]
    internal RaidContentDialogMeetingComment dialogMeetingComment = null;

    [SerializeField]
    private RaidContentDialogDescriptionJob dialogDescriptionJob = null;

    [SerializeField]
    private MenuDialogRaidPlatoonDetail dialogPlatoonDetail;

    [SerializeField]
    private Transform mapParent = null;

    [SerializeField]
    private GameObject groupAvator = null;

    [SerializeField]
    private CameraSetter cameraAvator = null;

    [SerializeField]
    private string mapKey;

    [SerializeField]
    private GameObject statusGaugeParent = null;

    [SerializeField]
    private GameObject boostInfoParentObject = null;

    [SerializeField]
    private RaidContentRecordChatComment chatRecordSource;

    /// <summary>
    /// Set in OnInitialize. A null delivery is replaced by the default.
    /// </summary>
    internal RaidContentDelivery contentDelivery;

    /// <summary>
    /// Max until the first RunChangeSubScene, so GetNowSubScene returns null before then.
    /// </summary>
    private SubScene subScene = SubScene.Max;
    private SubScene initSubScene = SubScene.Max;
    /// <summary>
    /// Replaced by the server state whenever a status with a raid id above 0 arrives.
    /// </summary>
    private bool isRaidBefore = true;
    private bool isRaidIn = false;
    private bool isRaidKnockDown = false;
    private bool isRaidAfter = false;
    private bool isSingleActRate = true;
    /// <summary>
    /// Set by GotoRaid together with isSingleActRate.
    /// </summary>
    private Difficulty selectedDifficulty = Difficulty.MAX;
    internal MenuTitleRaid title;
    /// <summary>
    /// Latest server status. It stays null for a debug raid id, which is why the level getters fall
    /// back to 0.
    /// </summary>
    internal RaidRecieveStatus receiveStatus;
    internal RaidData raidData;
    internal List<GachaInfo> gachaInfos = null;
    internal List<ActiveGacha> activeGachas = null;
    private bool isPlatoonDetailDialogOpened = false;
    private bool isInputingComment = false;
    private bool isEventWebViewOpening = false;

    /// <summary>
    /// The map id last preloaded. Starting at -1 makes the first status fetch preload a map unless
    /// the id is -1 itself.
    /// </summary>
    private int raidMapIdBak = -1;

    private bool isInTutorial = false;
    private GameObject tutorialMeetingRoomLastFinger = null;

    /// <summary>
    /// Shared busy flag. The poller sets it around each request and waits while it is set, so only
    /// one state-and-chat request is made at a time.
    /// </summary>
    internal bool isRequestingRaidStateAndChatMessage = false;

    /// <summary>
    /// The sub-scene whose button was highlighted when a ranking or reward sub menu opened. The
    /// mask handler restores that highlight.
    /// </summary>
    private SubScene subSceneSubMenuBak = SubScene.Max;
    
    /// <summary>
    /// Group 0 holds the top buttons and group 30 the Friend-screen buttons. The entries with a
    /// group id of 1 or 2 and a parent name are the sub menu buttons shown around "Ranking" or
    /// "Reward".
    /// </summary>
    private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[]
    {
        new RightMenu.ButtonData("Operation", 0, 0.1f, 0.5f, -(RightMenu.CellH * 0f)),
        new RightMenu.ButtonData("Member", 0, 0.2f, 0.4f, -(RightMenu.CellH * 1f)),
        new RightMenu.ButtonData("Ranking", 0, 0.3f, 0.3f, -(RightMenu.CellH * 2f)),
        new RightMenu.ButtonData("Reward", 0, 0.4f, 0.2f, -(RightMenu.CellH * 3f)),
        new RightMenu.ButtonData("Shop", 0, 0.5f, 0.1f, -(RightMenu.CellH * 4f)),

        new RightMenu.ButtonData("Composition", 30, 0.1f, 0.3f, -(RightMenu.CellH * 1f)),
        new RightMenu.ButtonData("Deck", 30, 0.2f, 0.2f, -(RightMenu.CellH * 2f)),
        new RightMenu.ButtonData("Equipment", 30, 0.3f, 0.1f, -(RightMenu.CellH * 3f)),

        new RightMenu.ButtonData("RankingMyself", SUB_MENU_RANKING_GROUP_ID, 0.05f, 0.05f, "Ranking",
            0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * +0.6f),
        new RightMenu.ButtonData("RankingInTeam", SUB_MENU_RANKING_GROUP_ID, 0.10f, 0.10f, "Ranking",
            0, RightMenu.ButtonW * -1.2f, RightMenu.ButtonH * -0.0f),
        new RightMenu.ButtonData("RankingTeam", SUB_MENU_RANKING_GROUP_ID, 0.15f, 0.15f, "Ranking",
            0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
        new RightMenu.ButtonData("RewardMyself", SUB_MENU_REWARD_GROUP_ID, 0.05f, 0.05f, "Reward",
            0, RightMenu.ButtonW * -0.0f, RightMenu.ButtonH * +1.2f),
        new RightMenu.ButtonData("RewardInTeam", SUB_MENU_REWARD_GROUP_ID, 0.08f, 0.08f, "Reward",
            0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * +0.6f),
        new RightMenu.ButtonData("RewardTeam", SUB_MENU_REWARD_GROUP_ID, 0.11f, 0.11f, "Reward",
            0, RightMenu.ButtonW * -0.6f, RightMenu.ButtonH * -0.6f),
        new RightMenu.ButtonData("Award", SUB_MENU_REWARD_GROUP_ID, 0.14f, 0.14f, "Reward",
            0, RightMenu.ButtonW * -0.0f, RightMenu.ButtonH * -1.2f),
    };

    /// <summary>
    /// One entry per SubScene value, in enum order. Max means the plain raid title is shown instead
    /// of a title amount.
    /// </summary>
    private MenuTitleAmount.Type[] menuTitleAmountTypeData = new MenuTitleAmount.Type[]
    {
        MenuTitleAmount.Type.Max, // SubScene.OperationsRoomOutBefore
        MenuTitleAmount.Type.Max, // SubScene.OperationsRoomIn
        MenuTitleAmount.Type.Max, // SubScene.OperationsRoomInGoToRaid
        MenuTitleAmount.Type.Max, // SubScene.OperationsRoomOutAfter
        MenuTitleAmount.Type.Max, // SubScene.PlatoonMemberList
        MenuTitleAmount.Type.RankingMySelf, // SubScene.RankingMyself
        MenuTitleAmount.Type.RankingInTeam, // SubScene.RankingInTeam
        MenuTitleAmount.Type.RankingTeam, // SubScene.RankingTeam
        MenuTitleAmount.Type.RewardMySelf, // SubScene.RewardMyself
        MenuTitleAmount.Type.RewardInTeam, // SubScene.RewardInTeam
        MenuTitleAmount.Type.RewardTeam, // SubScene.RewardTeam
        MenuTitleAmount.Type.Max, // SubScene.Award
        MenuTitleAmount.Type.SelectMember, // SubScene.Friend
        MenuTitleAmount.Type.BoxEquip, // SubScene.Equip
        MenuTitleAmount.Type.Max, // SubScene.Max
    };

    public override void OnInitialize(object delivery)
    {
        _Log.W("RaidConten.OnInitialize() S");

        base.OnInitialize(delivery);

        MenuBgCreate();
        RightMenuCreate(buttonData);
        TitleAmountCreate();

        // A delivery of another type would throw here. A null delivery falls back to
        // RaidContentDelivery.CreateDefault.
        contentDelivery = (RaidContentDelivery)delivery;
        if (contentDelivery == null)
        {
            contentDelivery = RaidContentDelivery.CreateDefault();
        }

        title = MenuTitleRaid.Create(panelRoot.gameObject);
        title.Init(gameObject);

        // The user status gauge is optional. It is skipped if its prefab does not load.
        var statusGaugeObj = Resources.Load(MenuStatusUserDataGauge.PREFAB_NAME) as GameObject;
        if (statusGaugeObj != null)
        {
            var obj = Utility.Instantiate(statusGaugeParent, statusGaugeObj);
            obj.transform.localPosition = new Vector3(0.0f, 60.0f, 0.0f);
            var gauge = obj.GetComponent<MenuStatusUserDataGauge>();
            gauge.ResetMaintenanceParent(null, null);
            gauge.ResetBoostInfoParent(boostInfoParentObject, MenuStatusBoostInfo.PositionType.Top, MenuStatusBoostInfo.SpriteBaseType.Raid);
        }

        _Log.W("RaidContent.OnInitialize() E");
    }

    public override void OnFinalize()
    {
        _Log.W("RaidContent.OnFinalize() S");

        base.OnFinalize();

        _Log.W("RaidContent.OnFinalize() E");
    }

    public override IEnumerator Open(ContentCompletedCallback onCompleted)
    {
        _Log.W("RaidContent.Open() S");

        yield return StartCoroutine(base.Open(null));
        // Reports completion before the map, status and first sub-scene are loaded. The rest of
        // Open continues after the caller has been told.
        ContentManager.CallCompleted(onCompleted);

        bool wait = true;
        // MapManager.Load reports completion through the callback, and the loop polls the local
        // flag once per frame.
        MapManager.Load(mapKey, mapParent.gameObject, () =>
        {
            wait = false;
        });
        while (wait)
        {
            yield return 0;
        }

        MenuRecordItem.ReqCreateCache(this, 1);
        RaidContentRecordChatComment.ReqCreateCache(chatRecordSource, this);

        // The first status fetch also requests friend candidates, which fills the candidate list.
        yield return StartCoroutine(RunMessageRaidGetStatus(true));

        yield return 0;

        yield return StartCoroutine(RunGetUserGachaInfo());

        // Starts from the state-based room sub-scene, then lets the delivery's mode override it.
        initSubScene = GetOperationsRoomSubScene();
        if (IsSelectingDifficultyMode())
        {
            initSubScene = SubScene.OperationsRoomInGoToRaid;
        }
        else if (IsSelectingFriendMode())
        {
            initSubScene = SubScene.Friend;
        }
        yield return StartCoroutine(RunChangeSubScene(initSubScene));

        if (!GameManager.DebugRaidId.HasValue)
        {
            // The warning applies only when entering the room during a raid. Example: endAt is 240
            // s after server time, so restSec 240 ≤ 300 and the dialog is shown.
            if (raidData != null && initSubScene == SubScene.OperationsRoomIn)
            {
                var timeSpan = raidData.endAt - GameManager.ServerTime;
                var restSec = (int)timeSpan.TotalSeconds;
                _Log.W("raid restSec:" + restSec);
                if (restSec <= RaidEndWarningSec)
                {
                    var msg = MenuUtility.GetText("C_MENU_RAID_SHORTLY_END_WARNING");
                    var dialog = MenuSimpleDialog.Create(panelRoot.gameObject, msg);
                    yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
                    MenuUtility.Destroy(dialog.gameObject);
                }
            }
        }

        PreloadManager.ClearStoredFriendAvatar();
        PreloadManager.PreloadAtlas(AtlasId.AbilityAtlas);
        PreloadManager.PreloadAtlas(AtlasId.MissionTextUiAtlas);
        PreloadManager.PreloadAtlas(AtlasId.MissionUiAtlas);
        PreloadManager.PreloadPCAbilityEffect(true);
        PreloadManager.PreloadAnimatorController(GameManager.UserData.ReferenceValue.avatarInformation);

        _Log.W("RaidContent.Open() E");
    }

    public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
    {
        _Log.W("RaidContent.ReqClose() S");

        // The record caches created in Open are released before the base close runs.
        MenuRecordItem.DestroyCacheAll();
        RaidContentRecordChatComment.DestroyCacheAll();

        yield return StartCoroutine(base.ReqClose(null));
        ContentManager.CallFinished(onFinished, true);

        _Log.W("RaidContent.ReqClose() E");
    }

    internal int GetRaidLevel(Difficulty difficulty)
    {
        int level = 0;

        // A debug level overrides all difficulties. Otherwise, with no status, the result stays 0.
        if (GameManager.DebugRaidLevel.HasValue)
        {
            level = GameManager.DebugRaidLevel.Value;
        }
        else if (receiveStatus != null)
        {
            switch (difficulty)
            {
            case Difficulty.LEVEL_LOW:
                level = receiveStatus.user_raid.raid_level;
                break;
            case Difficulty.LEVEL_MIDDLE:
                level = receiveStatus.user_raid.raid_level_middle;
                break;
            case Difficulty.LEVEL_HIGH:
                level = receiveStatus.user_raid.raid_level_high;
                break;
            case Difficulty.LEVEL_OVERTOP:
                level = receiveStatus.user_raid.raid_level_overtop;
                break;
            }
        }

        return level;
    }

    /// <summary>
    /// Start levels come from the raid's database row.
    /// </summary>
    internal int GetRaidStartLevel(Difficulty difficulty)
    {
        int level = 0;

        if (receiveStatus != null)
        {
            var data = raidData;
            switch (difficulty)
            {
            case Difficulty.LEVEL_LOW:
                level = data.start_level_low;
                break;
            case Difficulty.LEVEL_MIDDLE:
                level = data.start_level_middle;
                break;
            case Difficulty.LEVEL_HIGH:
                level = data.start_level_high;
                break;
            case Difficulty.LEVEL_OVERTOP:
                level = data.start_level_overtop;
                break;
            }
        }

        return level;
    }

    internal int GetRaidMaxLevel(Difficulty difficulty)
    {
        int level = 0;

        if (receiveStatus != null)
        {
            var data = raidData;
            switch (difficulty)
            {
            case Difficulty.LEVEL_LOW:
                // Each tier stops one below the next tier's start, and never above the raid's
                // maximum. Example: start_level_middle 21 and max_level 50 give 20 for LEVEL_LOW.
                level = Mathf.Min(data.start_level_middle - 1, MaxLevel);
                break;
            case Difficulty.LEVEL_MIDDLE:
                level = Mathf.Min(data.start_level_high - 1, MaxLevel);
                break;
            // The two top tiers both run to the raid's maximum.
            case Difficulty.LEVEL_HIGH:
                level = MaxLevel;
                break;
            case Difficulty.LEVEL_OVERTOP:
                level = MaxLevel;
                break;
            }
        }

        return level;
    }

    internal int GetRaidLevelBySelectedDifficulty()
    {
        return GetRaidLevel(selectedDifficulty);
    }

    internal RaidLevelData GetRaidLevelData(Difficulty difficulty)
    {
        RaidLevelData data = null;

        if (raidData != null)
        {
            int raidLvData = GetRaidLevel(difficulty);
            // A level of 0 (no status, or Difficulty.MAX) yields null. GotoRaid treats null as "do
            // nothing".
            if (0 < raidLvData)
            {
                data = RaidLevelDatabase.GetFromGroupLv(raidData.raid_level_group_id, raidLvData);
            }
        }

        return data;
    }

    internal RaidLevelData GetRaidLevelDataBySelectedDifficulty()
    {
        return GetRaidLevelData(selectedDifficulty);
    }

    private void RenewActive()
    {
        var isRankSub = (subScene == SubScene.RankingMyself) || (subScene == SubScene.RankingInTeam) || (subScene == SubScene.RankingTeam);
        var isRewardSub = (subScene == SubScene.RewardMyself) || (subScene == SubScene.RewardInTeam) || (subScene == SubScene.RewardTeam);

        // The outside room object stays active whenever no raid is in progress, whichever
        // sub-scene is current. All other sub-scene objects follow subScene.
        subOperationsRoomOut.gameObject.SetActive(!isRaidIn);
        subOperationsRoomIn.gameObject.SetActive(subScene == SubScene.OperationsRoomIn);
        subOperationsRoomInGoToRaid.gameObject.SetActive(subScene == SubScene.OperationsRoomInGoToRaid);
        subPlatoonMemberList.gameObject.SetActive(subScene == SubScene.PlatoonMemberList);
        subRanking.gameObject.SetActive(isRankSub);
        subReward.gameObject.SetActive(isRewardSub);
        subAward.gameObject.SetActive(subScene == SubScene.Award);
        subFriend.gameObject.SetActive(subScene == SubScene.Friend);
        subEquip.gameObject.SetActive(subScene == SubScene.Equip);
    }

    internal IEnumerator RunChangeSubScene(SubScene nextSubScene)
    {
        _Log.W("RaidContent.RunChangeSubScene() S " + subScene + "->" + nextSubScene);

        SetControl(false);

        ChangeRightMenuEffect(nextSubScene);

        // Chooses how the right menu leaves. Entering Friend or Equip, or going back below Friend
        // from Friend, hides it fully. Entering or leaving difficulty selection uses the partial
        // hide.
        if (nextSubScene != SubScene.Max)
        {
            if ((nextSubScene >= SubScene.Friend) ||
                ((nextSubScene < SubScene.Friend) && (subScene == SubScene.Friend)))
            {
                RightMenuReqDisp(false);
            }
            else if ((nextSubScene == SubScene.OperationsRoomInGoToRaid) || (subScene == SubScene.OperationsRoomInGoToRaid))
            {
                rightMenu.ReqDisp(false, true, true);
            }
        }

        if (nextSubScene != SubScene.Max)
        {
            TitleAmountReqDisp(false);
            title.ReqDispOut();
        }
        {
            var sub = GetNowSubScene();
            if (sub != null)
            {
                // When leaving the content (Max), the sub-scene is ended without a display-out
                // animation.
                if (nextSubScene != SubScene.Max)
                {
                    sub.ReqDispOut();
                    while (!sub.IsDispOutEnd())
                    {
                        yield return 0;
                    }
                }
                yield return StartCoroutine(sub.RunEnd());
            }
        }

        if (nextSubScene != SubScene.Max)
        {
            while (!title.IsDispOutEnd())
            {
                yield return 0;
            }
            while (!RightMenuIsDispOutEndAll())
            {
                yield return 0;
            }
            while (!titleAmount.IsDispOutEnd())
            {
                yield return 0;
            }
        }

        yield return 0;

        // Removes the room tutorial's last tap marker, if present, before the sub-scene changes.
        if (tutorialMeetingRoomLastFinger != null)
        {
            MenuUtility.Destroy(tutorialMeetingRoomLastFinger);
            tutorialMeetingRoomLastFinger = null;
        }

        if (nextSubScene == SubScene.Max)
        {
            // If the scene change fails, the current sub-scene is kept and shown again instead of
            // Max.
            yield return StartCoroutine(GotoNextScene());
            if (!isSuccessTransNextScene)
            {
                nextSubScene = subScene;
            }
        }

        var prevSubScene = subScene;
        subScene = nextSubScene;

        // Activates the new sub-scene's object before it is initialised.
        RenewActive();

        var opeRoomInBase = GetNowSubScene() as RaidContentSubOperationsRoomBase;
        // Operations-room sub-scenes get a hook when they become current.
        if (opeRoomInBase != null)
        {
            yield return StartCoroutine(opeRoomInBase.OnRaidContentSubSceneChangedToThisSubScene());
        }

        if (subScene != SubScene.Max)
        {
            bool isSelect = (subScene == SubScene.OperationsRoomInGoToRaid);
            // The top group (0, Home back) is used for the raid's own screens except difficulty
            // selection. Friend uses group 30. Difficulty selection and screens from Equip upward
            // get group -1, and those and Friend get a Prev back.
            bool isTop = ((subScene < SubScene.Friend) && !isSelect);
            bool isFriend = (subScene == SubScene.Friend);
            int groupId = -1;
            if (isTop)
            {
                groupId = 0;
            }
            else if (subScene == SubScene.Friend)
            {
                groupId = 30;
            }
            RightMenuChange(groupId);

            var backType = RightMenu.BackType.Home;
            if (!isTop)
            {
                backType = RightMenu.BackType.Prev;
            }
            rightMenu.ChangeBackType(backType);

            bool blGoBase = false;
            bool blGoButton = false;
            // On Friend, the right menu is displayed with the third ReqDisp flag set.
            if (isFriend) {
                blGoBase = false;
                blGoButton = true;
            }

            rightMenu.ReqDisp(true, blGoBase, blGoButton);
        }

        {
            var type = menuTitleAmountTypeData[(int)subScene];
            // A sub-scene shows either a title amount or the plain title. The waits below only
            // cover the one whose tween is in.
            if (type != MenuTitleAmount.Type.Max)
            {
                TitleAmountChange(type);
                TitleAmountReqDisp(true);
            }
            else
            {
                title.Change(subScene);
                title.ReqDispIn();
            }
        }
        {
            var sub = GetNowSubScene();
            if (sub != null)
            {
                yield return StartCoroutine(sub.RunInit());

                // Gives the sub-scene one frame between RunInit and its display-in.
                yield return 0;

                sub.ReqDispIn();
                while (!sub.IsDispInEnd())
                {
                    yield return 0;
                }
            }
        }

        while (!RightMenuIsDispInEndAll())
        {
            yield return 0;
        }
        if (title.Tween.IsStatusIn())
        {
            while (!title.IsDispInEnd())
            {
                yield return 0;
            }
        }
        if (titleAmount.Tween.IsStatusIn())
        {
            while (!titleAmount.IsDispInEnd())
            {
                yield return 0;
            }
        }
        yield return 0;

        // The member-select prompt is shown only when Friend is newly entered. Coming back from
        // Equip, or staying on Friend, does not repeat it.
        if ((subScene == SubScene.Friend) && (prevSubScene != SubScene.Friend) && (prevSubScene != SubScene.Equip))
        {
            var homeDataCore = GameManager.HomeInfoData.Value;
            var maintenanceInfoMemberSelect = homeDataCore.GetDispEnableTopPriorityMaintenanceInfo(MaintenanceInfoDispPlaceCategory.MemberSelectDialog);

            if (subFriend.memberSelect != null)
            {
                // No prompt when both member slots are already filled.
                var isMemberSelect = (subFriend.memberSelect.recordMember1 != null) && (subFriend.memberSelect.recordMember2 != null);
                if (!isMemberSelect)
                {
                    MenuSimpleDialog dialog = null;
                    // Without maintenance info, or when maintenance has already started (0 minutes
                    // or fewer left), the plain prompt is shown, and only while the shared
                    // one-shot flag is still set. Otherwise a countdown version is always shown.
                    if ((maintenanceInfoMemberSelect == null) || (maintenanceInfoMemberSelect.GetStartTimeLeft.TotalMinutes <= 0))
                    {
                        if (MenuContentMemberSelectBase.IsDispMemberSelectDialog)
                        {
                            var msg = MenuUtility.GetText("C_MENU_MISSIONSELECT_FRIEND_SELECT");
                            dialog = MenuSimpleDialog.Create(msg);
                            MenuContentMemberSelectBase.IsDispMemberSelectDialog = false;
                        }
                    }
                    else
                    {
                        dialog = MenuSimpleDialog.Create(string.Empty);
                        dialog.AddLabel(MenuUtility.GetText("C_MENU_MISSIONSELECT_FRIEND_SELECT"), 0, 140, 52, 52);
                        dialog.AddLabel(MenuUtility.GetText("C_MENU_MISSIONSELECT_FRIEND_SELECT_MAINTENANCE_COUNT_DOWN", MenuUtility.GetRestTimeString(maintenanceInfoMemberSelect.start_at)), 0, 30, 48, 48);
                        dialog.AddLabel(MenuUtility.GetText("C_MENU_MISSIONSELECT_FRIEND_SELECT_MAINTENANCE_WARNING"), 0, -35, 36, 36);
                        MenuContentMemberSelectBase.IsDispMemberSelectDialog = false;
                    }

                    if (dialog != null)
                    {
                        yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
                        MenuUtility.Destroy(dialog.gameObject);
                    }
                }
            }
            else if (subFriend.bondMemberSelect != null)
            {
                MenuSimpleDialog dialog = null;
                string memberSelectText = MenuUtility.GetText("C_MENU_MISSIONSELECT_BOND_SELECT_NO_MEMBER");
                // The bond prompt text depends on whether an ending bond character exists or a
                // debug NPC is set.
                if ((GameManager.GetEndingKizunaCharacter() != GlobalDefinition.NO_CHARACTER) || ((GameManager.DebugRaidNpc != null) && (GameManager.DebugRaidNpc.Value != GlobalDefinition.NO_CHARACTER))) {
                    memberSelectText = MenuUtility.GetText("C_MENU_MISSIONSELECT_BOND_SELECT");
                }
                if ((maintenanceInfoMemberSelect == null) || (maintenanceInfoMemberSelect.GetStartTimeLeft.TotalMinutes <= 0))
                {
                    if (MenuContentMemberSelectBase.IsDispBondMemberSelectDialog)
                    {
                        dialog = MenuSimpleDialog.Create(memberSelectText);
                        MenuContentMemberSelectBase.IsDispBondMemberSelectDialog = false;
                    }
                }
                else
                {
                    dialog = MenuSimpleDialog.Create(string.Empty);
                    dialog.AddLabel(memberSelectText, 0, 130, 52, 52);
                    dialog.AddLabel(MenuUtility.GetText("C_MENU_MISSIONSELECT_FRIEND_SELECT_MAINTENANCE_COUNT_DOWN", MenuUtility.GetRestTimeString(maintenanceInfoMemberSelect.start_at)), 0, 20, 48, 48);
                    dialog.AddLabel(MenuUtility.GetText("C_MENU_MISSIONSELECT_FRIEND_SELECT_MAINTENANCE_WARNING"), 0, -45, 36, 36);
                    MenuContentMemberSelectBase.IsDispBondMemberSelectDialog = false;
                }

                if (dialog != null)
                {
                    yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
                    MenuUtility.Destroy(dialog.gameObject);
                }
            }
        }

        RetControl();

        _Log.W("RaidContent.RunChangeSubScene() E");

        // The box-limit check and tutorial run after control is returned, and not when leaving the
        // content.
        if (subScene != SubScene.Max)
        {
            yield return StartCoroutine(RunCheckBoxLimit());
        }

        if (subScene != SubScene.Max)
        {
            yield return StartCoroutine(RunTutorial());
        }
    }

    private IEnumerator RunCheckBoxLimit()
    {
        bool isEnd = false;
        yield return StartCoroutine(MenuDialogItemError.RunCheckBoxLimitChangeSubScene(
            (MenuDialogItemError.Type _errorType) =>
            {
                // Max means no item error. Any other type leaves the raid content.
                isEnd = !(_errorType == MenuDialogItemError.Type.Max);
            }, base.gameObject));

        if (isEnd)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.Max));
        }
    }

    internal MenuContentSubBase GetNowSubScene()
    {
        var isRankSub = (subScene == SubScene.RankingMyself) || (subScene == SubScene.RankingInTeam) || (subScene == SubScene.RankingTeam);
        var isRewardSub = (subScene == SubScene.RewardMyself) || (subScene == SubScene.RewardInTeam) || (subScene == SubScene.RewardTeam);

        // Returns null for Max, which callers check before using the result.
        MenuContentSubBase current = null;
        if (subScene == SubScene.OperationsRoomOutBefore)
        {
            current = subOperationsRoomOut;
        }
        else if (subScene == SubScene.OperationsRoomIn)
        {
            current = subOperationsRoomIn;
        }
        else if (subScene == SubScene.OperationsRoomInGoToRaid)
        {
            current = subOperationsRoomInGoToRaid;
        }
        else if (subScene == SubScene.OperationsRoomOutAfter)
        {
            current = subOperationsRoomOut;
        }
        else if (subScene == SubScene.PlatoonMemberList)
        {
            current = subPlatoonMemberList;
        }
        else if (subScene == SubScene.Award)
        {
            current = subAward;
        }
        else if (subScene == SubScene.Friend)
        {
            current = subFriend;
        }
        else if (subScene == SubScene.Equip)
        {
            current = subEquip;
        }
        else if (isRankSub)
        {
            current = subRanking;
        }
        else if (isRewardSub)
        {
            current = subReward;
        }

        return current;
    }

    internal SubScene GetOperationsRoomSubScene()
    {
        SubScene nextScene = SubScene.OperationsRoomOutBefore;
        // In-raid takes precedence over after-raid. If neither is set, the result is the
        // before-raid room.
        if (isRaidIn)
        {
            nextScene = SubScene.OperationsRoomIn;
        }
        else if (isRaidAfter)
        {
            nextScene = SubScene.OperationsRoomOutAfter;
        }

        return nextScene;
    }

    private void ChangeRightMenuEffect(SubScene sub)
    {
        int index = -1;
        int groupId = -1;
        // Equip highlights buttonData[0]'s base name in group 30. Friend and difficulty selection
        // leave the index at -1, which clears all highlights.
        if (sub == SubScene.Equip)
        {
            index = 0;
            groupId = 30;
        }
        else
        {
            if (sub == SubScene.OperationsRoomOutBefore)
            {
                index = 0;
            }
            else if (sub == SubScene.OperationsRoomIn)
            {
                index = 0;
            }
            else if (sub == SubScene.OperationsRoomOutAfter)
            {
                index = 0;
            }
            else if (sub == SubScene.PlatoonMemberList)
            {
                index = 1;
            }
            else if ((sub == SubScene.RankingInTeam) || (sub == SubScene.RankingMyself) || (sub == SubScene.RankingTeam))
            {
                index = BUTTON_DATA_INDEX_RANKING;
            }
            else if ((sub == SubScene.Award) || (sub == SubScene.RewardInTeam) || (sub == SubScene.RewardMyself) || (sub == SubScene.RewardTeam))
            {
                index = BUTTON_DATA_INDEX_REWARD;
            }
            groupId = 0;
        }
        
        if (0 <= index)
        {
            RightMenuSetSelectEffect(buttonData[index].baseName, groupId);
        }
        else
        {
            RightMenuClearSelectEffect();
        }
    }

    internal IEnumerator RunMessageRaidGetStatus()
    {
        yield return StartCoroutine(RunMessageRaidGetStatus(false));
    }

    private IEnumerator RunMessageRaidGetStatus(bool isGetCandidates)
    {
        _Log.W("RunMessageRaidGetStatus() S");

        SetControl(false);

        // A debug raid id takes its data from the database and is always treated as in progress,
        // with no server status.
        if (GameManager.DebugRaidId.HasValue)
        {
            yield return StartCoroutine(RunMessageMissionGetCandidates());

            raidData = Database<RaidDatabase, RaidData>.Get(GameManager.DebugRaidId.Value);
            isRaidBefore = false;
            isRaidIn = true;
            isRaidAfter = false;
            receiveStatus = null;
        }
        else
        {
            yield return StartCoroutine(RunGetStatusByAPI(isGetCandidates));
        }

        if (raidData != null)
        {
            int raidMapId = MissionController.CorrectRaidMapId(raidData.g_model, false);
            _Log.Y("RunMessageRaidGetStatus() MapId:" + raidMapId + " MapIdBak:" + raidMapIdBak);
            // Preloads the raid map only when its id has changed since the last fetch.
            if (raidMapId != raidMapIdBak)
            {
                _Log.Y("RunMessageRaidGetStatus() PreloadMap");
                PreloadManager.PreloadMap(raidMapId);
                raidMapIdBak = raidMapId;
            }
        }

        // Tints the background red during a raid over one second, or fades it out otherwise.
        SetBgFillterColor(isRaidIn, 1.0f);

        string bgmKey;
        if (isRaidIn)
        {
            bgmKey = "RAID_SELECT_DURING_RAID";
        }
        else
        {
            bgmKey = "RAID_SELECT_WEEKDAY";
        }
        SoundUtility.PlayBGM(bgmKey);

        RetControl();

        _Log.W("RunMessageRaidGetStatus() E");
    }

    internal IEnumerator RunGetStatusByAPI(bool isGetCandidates)
    {
        // Default page: GetCountMax messages from offset 0, with the boss HP taken from the new
        // status.
        return RunGetStatusByAPI(isGetCandidates, MessageTeamBoardGetMessages.GetCountMax, 0, false);
    }

    internal IEnumerator RunGetStatusByAPI(bool isGetCandidates, int messagesCount, int messagesOffset, bool ignoreBossHp)
    {
        SetControl(false);

        // With ignoreBossHp and an existing status, the previous boss HP is copied back over the
        // fetched one.
        bool renewEnemyHp = (!ignoreBossHp || (receiveStatus == null));
        long oldBossHp = (receiveStatus != null) ? receiveStatus.raid_enemy_hp : 0L;

        // Waits until no status or team-board request is outstanding in the network layer.
        while (NetworkManager.IsMessageRaidGetStatusOrGetTeamBoard)
        {
            yield return 0;
        }

        {
            if (!isGetCandidates)
            {
                var sendData = new MessageRaidGetStatus.MessageSendData();
                sendData.count = messagesCount;
                sendData.offset = messagesOffset;
                MessageRaidGetStatus msg = new MessageRaidGetStatus(null, sendData);
                msg.isUpdateClearQuest = true;
                // Errors continue. receiveStatus is rebuilt from whatever receive data the message
                // holds.
                yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont));
                var recieveData = msg.GetRecieveData<MessageRaidGetStatus.MessageRecieveData>();
                receiveStatus = new RaidRecieveStatus(recieveData);
            }
            else
            {
                var sendData = new MessageRaidGetStatusGetCandidates.MessageSendData();
                sendData.count = messagesCount;
                sendData.offset = messagesOffset;
                MessageRaidGetStatusGetCandidates msg = new MessageRaidGetStatusGetCandidates(null, sendData);
                msg.isUpdateClearQuest = true;
                yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont));
                var recieveData = msg.GetRecieveData<MessageRaidGetStatusGetCandidates.MessageRecieveData>();
                receiveStatus = new RaidRecieveStatus(recieveData);

                // Only the candidates response fills the friend candidate list.
                SetCandidatesList(recieveData);
            }
        }

        // With no status or a raid id of 0 or below, raidData and the state flags keep their
        // previous values.
        if (receiveStatus != null && 0 < receiveStatus.raid_id)
        {
            if (!renewEnemyHp)
            {
                receiveStatus.raid_enemy_hp = oldBossHp;
            }
            raidData = Database<RaidDatabase, RaidData>.Get(receiveStatus.raid_id);
            isRaidBefore = receiveStatus.IsConditionRaidStateValid(RequirementRaidState.BeforeCombat);
            isRaidKnockDown = receiveStatus.IsConditionRaidStateValid(RequirementRaidState.Success);
            isRaidIn = receiveStatus.IsConditionRaidStateValid(RequirementRaidState.DuringCombat);
            isRaidAfter = receiveStatus.IsConditionRaidStateValid(RequirementRaidState.AfterCombat);

            // Logs an error for each of the low, middle and high tiers whose user level exceeds
            // the raid's max_level.
            if (raidData.max_level < receiveStatus.user_raid.raid_level)
            {
                Debug.LogError("初級の挑戦エネミーレベル(Lv." + receiveStatus.user_raid.raid_level + ")" +
                            "が全体で挑戦可能な最大エネミーレベル(" + raidData.max_level + ")を超えています");
            }
            if (raidData.max_level < receiveStatus.user_raid.raid_level_middle)
            {
                Debug.LogError("中級の挑戦エネミーレベル(Lv." + receiveStatus.user_raid.raid_level_middle + ")" +
                            "が全体で挑戦可能な最大エネミーレベル(" + raidData.max_level + ")を超えています");
            }
            if (raidData.max_level < receiveStatus.user_raid.raid_level_high)
            {
                Debug.LogError("上級の挑戦エネミーレベル(Lv." + receiveStatus.user_raid.raid_level_high + ")" +
                            "が全体で挑戦可能な最大エネミーレベル(" + raidData.max_level + ")を超えています");
            }
        }

        RetControl();
    }

    private IEnumerator RunGetUserGachaInfo()
    {
        // Cleared first, so both lists stay null when the request fails.
        gachaInfos = null;
        activeGachas = null;

        var msg = new MessageGachaGetGachaInfo(null);
        msg.isUpdateClearQuest = true;
        yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont));
        if (msg.isSuccess)
        {
            gachaInfos = msg.GetRecieveData().gacha_infos;
            activeGachas = msg.GetRecieveData().active_gachas;
        }
    }

    internal void SetBgFillterColor(bool isRed, float second)
    {
        float r = 0.0f;
        float g = 0.0f;
        float b = 0.0f;
        float a = 0.0f;
        if (isRed)
        {
            // The fixed red tint used during a raid. Otherwise the colour is fully transparent
            // black, which hides the filter.
            r = 0.8745098f;
            g = 0.08627451f;
            b = 0.08627451f;
            a = 0.2509804f;
        }

        // Tweens linearly from the current colour over the given number of seconds.
        var tween = TweenColor.Begin(spriteBgFillter.gameObject, second, new Color(r, g, b, a));
        tween.method = UITweener.Method.Linear;
        tween.Play(true);
    }

    internal RaidTeamMemberData GetMemberData(int userId)
    {
        RaidTeamMemberData data = null;

        var status = receiveStatus;
        if (status != null && status.team_members != null)
        {
            // Returns the first member with a matching user id, or null.
            foreach (var member in status.team_members)
            {
                if (member.user_id == userId)
                {
                    data = member;
                    break;
                }
            }
        }

        return data;
    }

    internal RaidJobAbilityStatusData GetJobAbilityData(int userId)
    {
        RaidJobAbilityStatusData data = null;

        var status = receiveStatus;
        if (status != null && status.job_abilities != null)
        {
            foreach (var ability in status.job_abilities)
            {
                if (ability.user_id == userId)
                {
                    data = ability;
                    break;
                }
            }
        }

        return data;
    }

    internal bool CheckRaidEnded()
    {
        bool isEnded = false;

        if (!GameManager.DebugRaidId.HasValue)
        {
            // Remaining time is truncated to whole seconds. Example: 0.7 s left gives 0, which
            // counts as ended. A debug raid never ends.
            var timeSpan = raidData.endAt - GameManager.ServerTime;
            _Log.W("CheckRaidEnded() Raid restSec:" + (int)timeSpan.TotalSeconds);
            if ((int)timeSpan.TotalSeconds <= 0)
            {
                isEnded = true;
            }
        }

        return isEnded;
    }

    /// <summary>
    /// Copies the fields shared by the plain and the candidates status responses, so the rest of
    /// the content reads one type.
    /// </summary>
    internal class RaidRecieveStatus
    {
        internal int raid_id;
        internal RaidState raid_state;
        internal RaidResult raid_result;
        internal long raid_enemy_hp;
        internal int team_number;
        internal List<RaidTeamMemberData> team_members;
        internal int team_level;
        internal int team_class_point;
        internal RaidUserStatusData user_raid;
        internal List<RaidJobAbilityStatusData> job_abilities;
        internal List<TeamBoardMessageData> messages;

        internal RaidRecieveStatus(MessageRaidGetStatus.MessageRecieveData receiveData)
        {
            raid_id = receiveData.raid_id;
            raid_state = receiveData.raid_state;
            raid_result = receiveData.raid_result;
            raid_enemy_hp = receiveData.raid_enemy_hp;
            team_number = receiveData.team_number;
            team_members = receiveData.team_members;
            team_level = receiveData.team_level;
            team_class_point = receiveData.team_class_point;
            user_raid = receiveData.user_raid;
            job_abilities = receiveData.job_abilities;
            messages = receiveData.messages;
        }

        internal RaidRecieveStatus(MessageRaidGetStatusGetCandidates.MessageRecieveData receiveData)
        {
            raid_id = receiveData.raid_id;
            raid_state = receiveData.raid_state;
            raid_result = receiveData.raid_result;
            raid_enemy_hp = receiveData.raid_enemy_hp;
            team_number = receiveData.team_number;
            team_members = receiveData.team_members;
            team_level = receiveData.team_level;
            team_class_point = receiveData.team_class_point;
            user_raid = receiveData.user_raid;
            job_abilities = receiveData.job_abilities;
            messages = receiveData.messages;
        }

        internal bool IsConditionRaidStateValid(RequirementRaidState conditionRaidState)
        {
            // Raid state checks combine the id, state, enemy HP and result through the shared
            // requirement helper.
            var isValid = RequirementCommonData.IsConditionRaidStateValid(conditionRaidState, raid_id, raid_state, raid_enemy_hp, raid_result);
            return isValid;
        }
    }

    /// <summary>
    /// Fetches team board messages page by page for a chat sub-scene, optionally together with the
    /// full raid status, and counts how many are newer than the chat already shows.
    /// </summary>
    internal class NewRaidStateGetterByPolling
    {
        private RaidContent raidContent;
        private RaidContentSubChat subChat;

        private bool onlyChat;
        private int initialOffset;
        private bool syncContentReceiveStatusIfOnlyChat;

        /// <summary>
        /// This constructor leaves onlyChat false and initialOffset 0, so the first request also
        /// fetches the raid status.
        /// </summary>
        internal NewRaidStateGetterByPolling(RaidContent raidContent, RaidContentSubChat subChat)
        {
            this.raidContent = raidContent;
            this.subChat = subChat;
            this.syncContentReceiveStatusIfOnlyChat = false;
            GotMessages = new List<TeamBoardMessageData>();
            HasNewMessages = false;
        }

        internal NewRaidStateGetterByPolling(RaidContent raidContent, RaidContentSubChat subChat,
                                        bool updateOnlyChat, int initialOffsetForChat, bool syncContentReceiveStatusIfOnlyChat)
        {
            this.raidContent = raidContent;
            this.subChat = subChat;
            GotMessages = new List<TeamBoardMessageData>();
            HasNewMessages = false;

            this.onlyChat = updateOnlyChat;
            this.initialOffset = initialOffsetForChat;
            this.syncContentReceiveStatusIfOnlyChat = syncContentReceiveStatusIfOnlyChat;
        }

        internal List<TeamBoardMessageData> GotMessages { get; private set; }

        internal bool HasNewMessages { get; private set; }

        internal IEnumerator RunMessageGetStateAndTeamBoard()
        {
            raidContent.SetControl(false);

            // A new run starts a fresh GotMessages list and resets HasNewMessages.
            int offset = this.initialOffset;
            bool possiblyHasNewerMessages = false;
            GotMessages = new List<TeamBoardMessageData>();

            HasNewMessages = false;
            MessageResultCodeUtility.AfterExpectAction msgAfterAction;
            do
            {
                List<TeamBoardMessageData> receivedMessages = null;
                int requestCount = MessageTeamBoardGetMessages.GetCountMax;
                possiblyHasNewerMessages = false;

                // Waits for any other poller or the content to release the shared request flag,
                // then takes it for this page.
                while (raidContent.isRequestingRaidStateAndChatMessage)
                {
                    yield return 0;
                }

                raidContent.isRequestingRaidStateAndChatMessage = true;

                // The first full-status page passes ignoreBossHp, so polling does not overwrite
                // the boss HP held from before.
                if (offset == 0 && !onlyChat)
                {
                    // 最初のメッセージ取得は全メッセージ一緒に受け取る
                    yield return raidContent.StartCoroutine(raidContent.RunGetStatusByAPI(false, requestCount, offset, true));

                    if (raidContent.receiveStatus != null && raidContent.receiveStatus.messages != null)
                    {
                        receivedMessages = raidContent.receiveStatus.messages;
                    }
                }
                else
                {
                    msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
                    var msg = new MessageTeamBoardGetMessages(0, offset, requestCount);
                    yield return raidContent.StartCoroutine(
                        MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, _afterAction => { msgAfterAction = _afterAction; }));

                    if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
                    {
                        var recieve = msg.GetRecieveData<MessageTeamBoardGetMessages.MessageRecieveData>();
                        if (recieve != null && recieve.messages != null)
                        {
                            receivedMessages = recieve.messages;
                        }
                    }
                }

                // Released after each page, even when the request failed.
                raidContent.isRequestingRaidStateAndChatMessage = false;

                if (receivedMessages != null)
                {
                    GotMessages.AddRange(receivedMessages);
                    var count = subChat.CalcNewerMessagesCount(receivedMessages);
                    if (0 < count)
                    {
                        HasNewMessages = true;

                        // count = receivedMessagesCount としたら未取得の古いメッセージが存在するかもしれないのでもう一度取得するため.
                        if (requestCount == count)
                        {
                            offset += count;
                            possiblyHasNewerMessages = true;
                        }
                    }
                }
                else
                {
                    possiblyHasNewerMessages = false;
                }
            }
            while (possiblyHasNewerMessages && (GotMessages.Count < RaidContentSubChat.MessageRecordMax));

            // In chat-only mode the collected messages can be written back into the content's
            // status when syncing is requested.
            if (onlyChat && syncContentReceiveStatusIfOnlyChat && raidContent != null && raidContent.receiveStatus != null)
            {
                raidContent.receiveStatus.messages = GotMessages;
            }

            raidContent.RetControl();
        }
    }
}
