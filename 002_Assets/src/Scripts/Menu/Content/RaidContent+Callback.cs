/*
 * Handles the raid menu's right-menu buttons, title buttons and list records, with each handler
 * running as a coroutine. Most handlers use one pattern: SetControl(false) locks input, they
 * request a display-out or display-in of the right menu, title or current sub-scene, poll the
 * matching IsDisp...End check once per frame, and end with RetControl. Sub-scene moves go through
 * RunChangeSubScene. When the target of a move depends on the raid state, RunMessageRaidGetStatus
 * refreshes that state first. Handlers that open the comment, platoon detail or web view first
 * wait out an in-flight state-and-chat update of an operations-room sub-scene, and they raise a
 * flag while their view is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メニュー-レイドコンテンツ.
/// </summary>
internal sealed partial class RaidContent : MenuContentMemberSelectBase
{
    /// <summary>
    /// True when the content was opened with the delivery mode that asks for difficulty selection.
    /// Open uses this to start in OperationsRoomInGoToRaid.
    /// </summary>
    internal bool IsSelectingDifficultyMode()
    {
        return contentDelivery.mode == RaidContentDelivery.Mode.PerationsRoomSelectingDifficulty;
    }

    /// <summary>
    /// True when the delivery asks to reopen in Friend mode. This is how the composition screen,
    /// which is given a Friend-mode delivery, returns into the Friend sub-scene.
    /// </summary>
    internal bool IsSelectingFriendMode()
    {
        return contentDelivery.mode == RaidContentDelivery.Mode.Friend;
    }

    internal IEnumerator OnRightMenuButtonBack()
    {
        _Log.W("RaidContent.OnRightMenuButtonBack() S");

        // Max means no sub-scene to step back to, so the handler leaves the content for Home.
        var subNext = SubScene.Max;
        if (subScene == SubScene.Friend)
        {
            // Refreshes the raid state first, because the operations-room sub-scene that Back
            // lands on depends on it.
            yield return StartCoroutine(RunMessageRaidGetStatus());
            subNext = GetOperationsRoomSubScene();
            // During a raid, Back from Friend goes to difficulty selection rather than the room
            // itself. Example: isRaidIn is true, so GetOperationsRoomSubScene gives
            // OperationsRoomIn, which is replaced by OperationsRoomInGoToRaid.
            if (subNext == SubScene.OperationsRoomIn)
            {
                subNext = SubScene.OperationsRoomInGoToRaid;
            }
        }
        else if (subScene == SubScene.Equip)
        {
            subNext = SubScene.Friend;
        }
        else if (subScene == SubScene.OperationsRoomInGoToRaid)
        {
            subNext = SubScene.OperationsRoomIn;
        }

        // Any other sub-scene, including the operations-room ones, falls through with Max and
        // exits to Home.
        if (subNext == SubScene.Max)
        {
            SetControl(false);
            // Clears preloaded assets before the base class switches to the Home scene.
            yield return StartCoroutine(PreloadManager.ClearPreload());
            yield return StartCoroutine(base.RunChangeSubScene(NextScene.Home));
            RetControl();
        }
        else
        {
            yield return StartCoroutine(RunChangeSubScene(subNext));
        }

        _Log.W("RaidContent.OnRightMenuButtonBack() E");
    }

    internal IEnumerator OnRightMenuButtonOperation()
    {
        var nextScene = GetOperationsRoomSubScene();
        // Skips the refresh and transition when the room is already showing. The target is
        // computed again after the refresh because the raid state may have changed meanwhile.
        if (subScene != nextScene)
        {
            yield return StartCoroutine(RunMessageRaidGetStatus());
            nextScene = GetOperationsRoomSubScene();
            yield return StartCoroutine(RunChangeSubScene(nextScene));
        }
    }

    internal IEnumerator OnRightMenuButtonMember()
    {
        if (subScene != SubScene.PlatoonMemberList)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.PlatoonMemberList));
        }
    }

    internal IEnumerator OnRightMenuButtonRanking()
    {
        SetControl(false);

        // Remembers the sub-scene whose button was highlighted, so OnRightMenuSubMenuMask can
        // restore that highlight if the sub menu is dismissed.
        subSceneSubMenuBak = subScene;
        // Highlights the Ranking button (buttonData index 2) in group 0, then opens the ranking
        // sub menu group.
        RightMenuSetSelectEffect(buttonData[BUTTON_DATA_INDEX_RANKING].baseName, 0);
        RightMenuReqDispSubMenuIn(SUB_MENU_RANKING_GROUP_ID);

        // Keeps input locked until the sub menu buttons have finished sliding in.
        while (!RightMenuIsDispInEndAll())
        {
            yield return 0;
        }

        RetControl();
    }

    internal IEnumerator OnRightMenuButtonReward()
    {
        SetControl(false);

        // Same flow as the ranking sub menu, but with the Reward button and the reward sub menu
        // group.
        subSceneSubMenuBak = subScene;
        RightMenuSetSelectEffect(buttonData[BUTTON_DATA_INDEX_REWARD].baseName, 0);
        RightMenuReqDispSubMenuIn(SUB_MENU_REWARD_GROUP_ID);

        while (!RightMenuIsDispInEndAll())
        {
            yield return 0;
        }

        RetControl();
    }

    internal IEnumerator OnRightMenuButtonShop()
    {
        // Pushes the shop content on top of this one, passing ContentManager.NowContent and a Prev
        // back type so the shop can return here. The coroutine ends at once.
        var contentDelivery = new ShopContentDelivery(ShopContent.SubScene.ShopSymbolAgito, PurchasePathType.Shop, true, RightMenu.BackType.Prev, ContentManager.NowContent);
        ContentManager.ReqPushContentFromClass(typeof(ShopContent), contentDelivery);
        yield break;
    }

    internal IEnumerator OnRightMenuButtonComposition()
    {
        _Log.W("RaidContent.OnRightMenuButtonComposition() S");

        // This Friend-mode delivery is handed to the composition screen, so that coming back
        // reopens the raid content directly in the Friend sub-scene.
        var contentDelivery = new RaidContentDelivery(RaidContentDelivery.Mode.Friend);
        var nextSceneDelively = new ItemSynthContentDelivery(ItemSynthContent.SubScene.Reinforce, ItemSynthContent.SynthMode.Reinforce, ItemSynthContent.SynthCategory.Equip,
            ItemSynthContent.DispRightMenu.GotoHide, GlobalDefinition.NO_CHARACTER, null, null, typeof(RaidContent), contentDelivery);

        // Uses the overload that changes to another scene (NextScene.Composition) rather than to a
        // raid sub-scene.
        yield return StartCoroutine(RunChangeSubScene(NextScene.Composition, nextSceneDelively));

        _Log.W("RaidContent.OnRightMenuButtonComposition() E");
    }

    internal IEnumerator OnRightMenuButtonEquipment()
    {
        _Log.W("RaidContent.OnRightMenuButtonEquipment() S");

        SetControl(false);
        // Closes any open sub menu before switching, so both animations run together.
        RightMenuReqDispSubMenuOut();

        // Stays put when Equip is already showing, but still waits for the sub menu to close.
        if (subScene != SubScene.Equip)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.Equip));
        }

        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }

        RetControl();

        _Log.W("RaidContent.OnRightMenuButtonEquipment() E");
    }

    internal IEnumerator OnRightMenuSubMenuMask()
    {
        SetControl(false);

        // Dismissing the sub menu (tapping its mask) puts the highlight back on the button of the
        // sub-scene that was showing when the menu opened.
        ChangeRightMenuEffect(subSceneSubMenuBak);
        RightMenuReqDispSubMenuOut();

        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }

        RetControl();
    }

    internal IEnumerator OnRightMenuButtonRankingMyself()
    {
        SetControl(false);
        // This handler and the six after it differ only in their target sub-scene. Each one closes
        // the sub menu, changes sub-scene if needed, then waits for the sub menu to finish hiding.
        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.RankingMyself)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.RankingMyself));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }
        RetControl();
    }

    internal IEnumerator OnRightMenuButtonRankingInTeam()
    {
        SetControl(false);
        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.RankingInTeam)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.RankingInTeam));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }
        RetControl();
    }

    internal IEnumerator OnRightMenuButtonRankingTeam()
    {
        SetControl(false);
        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.RankingTeam)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.RankingTeam));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }
        RetControl();
    }

    internal IEnumerator OnRightMenuButtonRewardMyself()
    {
        SetControl(false);
        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.RewardMyself)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.RewardMyself));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }
        RetControl();
    }

    internal IEnumerator OnRightMenuButtonRewardInTeam()
    {
        SetControl(false);
        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.RewardInTeam)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.RewardInTeam));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }
        RetControl();
    }

    internal IEnumerator OnRightMenuButtonRewardTeam()
    {
        SetControl(false);
        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.RewardTeam)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.RewardTeam));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }
        RetControl();
    }

    internal IEnumerator OnRightMenuButtonAward()
    {
        SetControl(false);
        RightMenuReqDispSubMenuOut();
        if (subScene != SubScene.Award)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.Award));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }
        RetControl();
    }

    internal IEnumerator OnClickButtonGoToSelectDifficulty(SimpleOnClickCall obj)
    {
        SetControl(false);
        RightMenuReqDispSubMenuOut();
        // Here the target is the difficulty-select sub-scene, reached from a button inside the
        // room.
        if (subScene != SubScene.OperationsRoomInGoToRaid)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.OperationsRoomInGoToRaid));
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }
        RetControl();
    }

    internal IEnumerator OnTitleButtonComment()
    {
        _Log.W("RaidContent.OnTitleButtonComment() S");

        // Operations-room sub-scenes may be running a state-and-chat update. The dialog waits for
        // it to finish so the posted comment does not overlap that request.
        var subSceneRoomBase = GetNowSubScene() as RaidContentSubOperationsRoomBase;
        if (subSceneRoomBase != null)
        {
            while (subSceneRoomBase.IsUpdatingStateAndChat)
            {
                yield return 0;
            }
        }

        SetControl(false);
        // Read through IsInputingComment while the dialog is open, and cleared only after the
        // result has been sent to the sub-scene.
        isInputingComment = true;

        var dialog = dialogMeetingComment;
        dialog.gameObject.SetActive(true);
        dialog.Init();

        // Gives the freshly initialised dialog one frame before its display-in is requested.
        yield return 0;

        dialog.ReqDispIn();
        while (!dialog.IsDispInEnd())
        {
            yield return 0;
        }

        bool isSendComment = false;
        bool isRetry;
        // Reshows the dialog until the user cancels or a post succeeds. A failed post sets
        // isRetry, so the text can be sent again.
        do
        {
            isRetry = false;

            dialog.ResultReset();
            // Input is opened only while waiting on the dialog. The RetControl that follows pairs
            // with this call.
            SetControl(true);
            while (!dialog.IsEnd())
            {
                yield return 0;
            }
            RetControl();

            // Only Button1 posts. Any other result leaves isSendComment false and ends the loop.
            if (dialog.GetResult() == RaidContentDialogMeetingComment.Result.Button1)
            {
                MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

                var strText = dialog.GetText();
                var msg = new MessageTeamBoardPostMessage(strText, null);
                msg.isUpdateClearQuest = true;
                // Errors continue instead of aborting. The after-action result reported by the
                // callback decides between success and retry.
                yield return StartCoroutine(
                    MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, null, null, MenuUtility.GetText("C_MENU_RAID_MEETING_COMMENT_POST_ERROR"),
                                    _afterAction => { msgAfterAction = _afterAction; }));

                // The quest counter for team-board posts is advanced only when the message itself
                // succeeded.
                if (msg.isSuccess)
                {
                    yield return StartCoroutine(QuestManager.UpdateQuestCount(QuestRequirementCategory.PostTeamBoardMessage));
                }

                if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
                {
                    isSendComment = true;
                }
                else
                {
                    isRetry = true;
                }
            }
        }
        while (isRetry);

        dialog.ReqDispOut();
        while (!dialog.IsDispOutEnd())
        {
            yield return 0;
        }

        dialog.gameObject.SetActive(false);

        if (isSendComment)
        {
            var subScene = GetNowSubScene();
            // Tells the current sub-scene the outcome by name. DontRequireReceiver lets sub-scenes
            // without the handler ignore it.
            subScene.gameObject.SendMessage("OnSendCommentSuccess", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            var subScene = GetNowSubScene();
            subScene.gameObject.SendMessage("OnSendCommentFailed", SendMessageOptions.DontRequireReceiver);
        }

        isInputingComment = false;

        RetControl();

        _Log.W("RaidContent.OnTitleButtonComment() E");
    }

    /// <summary>
    /// A difficulty record was tapped, so the handler starts the raid flow with that record's
    /// difficulty and action-rate choice.
    /// </summary>
    internal IEnumerator OnClickMenuRecordRaidDifficulty(MenuRecordRaidDifficulty obj)
    {
        _Log.W("RaidContent.OnClickMenuRecordRaidDifficulty() S");

        Difficulty difficulty = obj.Difficulty;
        bool isSingleAct = obj.IsSingleAct;
        yield return StartCoroutine(GotoRaid(difficulty, isSingleAct));

        _Log.W("RaidContent.OnClickMenuRecordRaidDifficulty() E");
    }

    private IEnumerator GotoRaid(Difficulty difficulty, bool isSingleActTate)
    {
        SetControl(false);

        // Checked against server time before anything else. The selection is still stored so later
        // screens see the chosen values.
        bool isRaidEnded = CheckRaidEnded();

        isSingleActRate = isSingleActTate;
        selectedDifficulty = difficulty;

        // The raid ended while the menu was open. After an informational dialog, the state is
        // refreshed and the content moves to whichever operations-room sub-scene now applies.
        if (isRaidEnded)
        {
            var dialog = MenuSimpleDialog.Create(MenuUtility.GetText("C_MENU_RAID_ALREADY_ENDED"));
            yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
            MenuUtility.Destroy(dialog.gameObject);

            yield return StartCoroutine(RunMessageRaidGetStatus());
            SubScene nextScene = GetOperationsRoomSubScene();
            yield return StartCoroutine(RunChangeSubScene(nextScene));
        }
        if (!isRaidEnded)
        {
            RaidLevelData raidLvData = GetRaidLevelData(difficulty);
            // Without level data (no raid data, or a level of 0 for this difficulty) nothing
            // happens.
            if (raidLvData != null)
            {
                // A debug raid id skips the action-point check and always proceeds to member
                // selection.
                if (GameManager.DebugRaidId.HasValue)
                {
                    isGotoBattle = true;
                }
                else
                {
                    int needActionPoint = raidLvData.action_point;
                    // In multi-act mode the cost is scaled by the raid's act factor. Example:
                    // action_point 10 and act_factor 3 make a cost of 30. In single mode the cost
                    // stays 10.
                    if (!isSingleActRate)
                    {
                        needActionPoint *= raidData.act_factor;
                    }
                    yield return StartCoroutine(RunCheckGotoBattle(needActionPoint));
                }

                // Proceeds to the Friend (member select) sub-scene only when isGotoBattle is set.
                if (isGotoBattle)
                {
                    yield return StartCoroutine(RunChangeSubScene(SubScene.Friend));
                }
            }
        }

        RetControl();
    }

    internal IEnumerator OnClickButtonShowPlatoonDetail(SimpleOnClickCall obj)
    {
        _Log.W("RaidContent.OnClickButtonShowPlatoonDetail() S name:" + obj.name);

        // Waits for any in-flight state-and-chat update of an operations-room sub-scene before
        // opening the detail dialog.
        var subSceneRoomBase = GetNowSubScene() as RaidContentSubOperationsRoomBase;
        if (subSceneRoomBase != null)
        {
            while (subSceneRoomBase.IsUpdatingStateAndChat)
            {
                yield return 0;
            }
        }

        SetControl(false);

        // Exposed as IsPlatoonDetailDialogOpening for the whole time the dialog is shown.
        isPlatoonDetailDialogOpened = true;
        var dialog = dialogPlatoonDetail;
        yield return StartCoroutine(dialog.RunInit());
        yield return StartCoroutine(dialog.RunDisp());
        isPlatoonDetailDialogOpened = false;

        RetControl();

        _Log.W("RaidContent.OnClickButtonShowPlatoonDetail() E");
    }

    internal IEnumerator OnClickMenuRecordPlatoonMember(MenuRecordPlatoonMember record)
    {
        _Log.W("RaidContent.OnClickMenuRecordPlatoonMember() S");

        SetControl(false);

        var sub = GetNowSubScene();

        // Hides the title, right menu and current sub-scene, and waits for all three, before the
        // profile is shown.
        title.ReqDispOut();
        RightMenuReqDisp(false);

        if (sub != null)
        {
            sub.ReqDispOut();

            while (!sub.IsDispOutEnd())
            {
                yield return 0;
            }
        }

        while (!title.IsDispOutEnd())
        {
            yield return 0;
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }

        // Fades the background tint out over 0.25 s and waits the same time, so the profile opens
        // on an untinted background.
        SetBgFillterColor(false, 0.25f);
        yield return new WaitForSeconds(0.25f);

        // The avatar group moves to the 3D menu layer while the profile runs, and comes back to
        // the 2D foreground layer afterwards.
        Utility.SetLayerRecursively(groupAvator, LayerDefinition.MenuScreen_3D);
        cameraAvator.SetForContentAll("MenuScreen_3D", "MenuScreen_3D", "Non");

        yield return StartCoroutine(RunProfileContent(record));

        Utility.SetLayerRecursively(groupAvator, LayerDefinition.MenuScreen_2D_ForeGround);
        cameraAvator.SetForContentAll("MenuScreen_2D_ForeGround", "MenuScreen_2D_ForeGround", "Non");

        // Restores the red tint only while the raid is in progress.
        SetBgFillterColor(IsRaidIn, 0.25f);

        // Reapplies the title for the current sub-scene before bringing everything back in.
        title.Change(subScene);
        title.ReqDispIn();
        rightMenu.ReqDisp(true, false, false);

        if (sub != null)
        {
            sub.ReqDispIn();

            while (!sub.IsDispInEnd())
            {
                yield return 0;
            }
        }

        while (!title.IsDispInEnd())
        {
            yield return 0;
        }
        while (!RightMenuIsDispInEndAll())
        {
            yield return 0;
        }

        RetControl();

        _Log.W("RaidContent.OnClickMenuRecordPlatoonMember() E");
    }

    internal IEnumerator OnClickButtonGotoCrystalGacha()
    {
        SetControl(false);

        // Hides the right menu, title and current sub-scene before the gacha content is pushed on
        // top.
        rightMenu.ReqDisp(false, true, true, true);
        title.ReqDispOut();

        var subScenePtr = GetNowSubScene();
        // Setting Max makes GetNowSubScene return null while the gacha is open. The pointer taken
        // just before still lets the handler hide the old sub-scene.
        subScene = SubScene.Max;

        if (subScenePtr != null)
        {
            subScenePtr.ReqDispOut();

            while (!subScenePtr.IsDispOutEnd())
            {
                yield return 0;
            }
        }

        while (!rightMenu.IsDispOutEndAll())
        {
            yield return 0;
        }
        while (!title.IsDispOutEnd())
        {
            yield return 0;
        }

        yield return 0;

        object delivery = null;

        // GachaContent calls this back when it closes, and OnBackFromGacha restores the raid
        // screens.
        delivery = new GachaContentDelivery(GachaContentDelivery.Mode.CrystalGacha, this, (isSuccess) =>
        {
            StartCoroutine(OnBackFromGacha(isSuccess));
        });

        // Control is returned before the push, and the coroutine ends right after requesting it.
        RetControl();

        ContentManager.ReqPushContentFromClass(typeof(GachaContent), delivery);
    }

    internal IEnumerator OnClickButtonGotoEventGacha()
    {
        SetControl(false);

        // Same flow as the crystal gacha, in event gacha mode.
        rightMenu.ReqDisp(false, true, true, true);
        title.ReqDispOut();

        var subScenePtr = GetNowSubScene();
        subScene = SubScene.Max;

        if (subScenePtr != null)
        {
            subScenePtr.ReqDispOut();

            while (!subScenePtr.IsDispOutEnd())
            {
                yield return 0;
            }
        }

        while (!rightMenu.IsDispOutEndAll())
        {
            yield return 0;
        }
        while (!title.IsDispOutEnd())
        {
            yield return 0;
        }

        yield return 0;

        object delivery = null;

        delivery = new GachaContentDelivery(GachaContentDelivery.Mode.EventGacha, this, (isSuccess) =>
        {
            StartCoroutine(OnBackFromGacha(isSuccess));
        });

        RetControl();

        ContentManager.ReqPushContentFromClass(typeof(GachaContent), delivery);
    }

    private IEnumerator OnBackFromGacha(bool isSuccess)
    {
        SetControl(false);

        // The gacha content may have changed the music, so the raid BGM for the current state is
        // replayed.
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

        rightMenu.ReqDisp(true, false, false, true);
        title.ReqDispIn();

        // Coming back from the gacha always lands on difficulty selection, whichever sub-scene was
        // active before.
        subScene = SubScene.OperationsRoomInGoToRaid;

        var subScenePtr = GetNowSubScene();
        if (subScenePtr != null)
        {
            subScenePtr.ReqDispIn();
            while (!subScenePtr.IsDispInEnd())
            {
                yield return 0;
            }
        }

        while (!rightMenu.IsDispInEndAll())
        {
            yield return 0;
        }

        while (!title.IsDispInEnd())
        {
            yield return 0;
        }

        yield return 0;

        RetControl();
    }

    internal IEnumerator OnClickButtonOpenWebView()
    {
        _Log.W("RaidContent.OnClickButtonOpenWebView() S");

        // Waits for any in-flight state-and-chat update of an operations-room sub-scene before
        // opening the web view.
        var subSceneRoomBase = GetNowSubScene() as RaidContentSubOperationsRoomBase;
        if (subSceneRoomBase != null)
        {
            while (subSceneRoomBase.IsUpdatingStateAndChat)
            {
                yield return 0;
            }
        }

        SetControl(false);

        var page = raidData.event_web_view_url;
        // With no URL configured for the raid's event page, the handler only locks and unlocks
        // input.
        if (!string.IsNullOrEmpty(page))
        {
            isEventWebViewOpening = true;

            var webView = WebView.Create();
            // The raid's URL is passed through NetworkDefinition.AddQueryToUrl before loading.
            webView.Url = NetworkDefinition.AddQueryToUrl(page);
            // The web view is registered as content while open, then unregistered and destroyed
            // after it closes.
            ContentManager.AddContent(webView.gameObject);
            yield return StartCoroutine(webView.WaitClose());
            ContentManager.RemoveContent(webView.gameObject);
            Object.Destroy(webView.gameObject);
            webView = null;

            isEventWebViewOpening = false;
        }

        RetControl();

        _Log.W("RaidContent.OnClickButtonOpenWebView() E");
    }

    internal IEnumerator OnMenuDialogItemErrorContentPopFinished()
    {
        _Log.W("RaidContent.OnMenuDialogItemErrorContentPopFinished() S");

        // Repeats the box-limit check after an item-error dialog's content is popped. If the box
        // is still over its limit, this can leave the raid content.
        yield return StartCoroutine(RunCheckBoxLimit());

        _Log.W("RaidContent.OnMenuDialogItemErrorContentPopFinished() E");
    }

    internal IEnumerator OnClickMenuRecordPlatoonMemberButtonLike(MenuRecordPlatoonMember record)
    {
        _Log.W("RaidListContent.OnClickMenuRecordPlatoonMemberButtonLike() S");

        SetControl(false);

        MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
        // The callback's after-action result decides whether the list needs refreshing.
        yield return StartCoroutine(
            RunLike(record, _afterAction => { msgAfterAction = _afterAction; }));

        yield return 0;

        // After a successful like, every platoon member record in the sub-scene's list is redrawn.
        if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
        {
            RenewRecordPlatoonMemberAll();

            yield return 0;
        }

        RetControl();

        _Log.W("RaidListContent.OnClickMenuRecordPlatoonMemberButtonLike() E");
    }

    internal IEnumerator OnClickMenuRecordRaidPlatoonMember(MenuRecordRaidPlatoonMember record)
    {
        _Log.W("RaidContent.OnClickMenuRecordRaidPlatoonMember() S");

        SetControl(false);

        var sub = GetNowSubScene();
        // Same as OnClickMenuRecordPlatoonMember, but the record sits inside the platoon detail
        // dialog, which is hidden first and shown again last.
        var detail = (MenuContentSubBase)dialogPlatoonDetail;

        title.ReqDispOut();
        RightMenuReqDisp(false);

        if (detail != null)
        {
            // The detail dialog goes out before the sub-scene behind it. On return the order is
            // reversed.
            detail.ReqDispOut();

            while (!detail.IsDispOutEnd())
            {
                yield return 0;
            }
        }

        if (sub != null)
        {
            sub.ReqDispOut();

            while (!sub.IsDispOutEnd())
            {
                yield return 0;
            }
        }

        while (!title.IsDispOutEnd())
        {
            yield return 0;
        }
        while (!RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }

        SetBgFillterColor(false, 0.25f);
        yield return new WaitForSeconds(0.25f);

        Utility.SetLayerRecursively(groupAvator, LayerDefinition.MenuScreen_3D);
        cameraAvator.SetForContentAll("MenuScreen_3D", "MenuScreen_3D", "Non");

        yield return StartCoroutine(RunProfileContent(record));

        Utility.SetLayerRecursively(groupAvator, LayerDefinition.MenuScreen_2D_ForeGround);
        cameraAvator.SetForContentAll("MenuScreen_2D_ForeGround", "MenuScreen_2D_ForeGround", "Non");

        SetBgFillterColor(IsRaidIn, 0.25f);

        title.Change(subScene);
        title.ReqDispIn();
        rightMenu.ReqDisp(true, false, false);

        if (sub != null)
        {
            sub.ReqDispIn();

            while (!sub.IsDispInEnd())
            {
                yield return 0;
            }
        }
        if (detail != null)
        {
            detail.ReqDispIn();

            while (!detail.IsDispInEnd())
            {
                yield return 0;
            }
        }

        while (!title.IsDispInEnd())
        {
            yield return 0;
        }
        while (!RightMenuIsDispInEndAll())
        {
            yield return 0;
        }

        RetControl();

        _Log.W("RaidContent.OnClickMenuRecordRaidPlatoonMember() E");
    }

    internal IEnumerator OnClickMenuRecordRaidPlatoonMemberButtonLike(MenuRecordRaidPlatoonMember record)
    {
        _Log.W("RaidListContent.OnClickMenuRecordRaidPlatoonMemberButtonLike() S");

        SetControl(false);

        MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
        yield return StartCoroutine(
            RunLike(record, _afterAction => { msgAfterAction = _afterAction; }));

        yield return 0;

        if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
        {
            // Refreshes the records inside the platoon detail dialog, not the sub-scene's own
            // list.
            RenewRecordRaidPlatoonMemberAll();

            yield return 0;
        }

        RetControl();

        _Log.W("RaidListContent.OnClickMenuRecordRaidPlatoonMemberButtonLike() E");
    }
}
