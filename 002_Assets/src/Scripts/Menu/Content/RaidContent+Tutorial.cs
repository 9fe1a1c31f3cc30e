/*
 * Runs the first-visit walkthroughs for the operations-room and difficulty-select sub-scenes, and
 * reads and saves the saved state that decides whether each one is still due. RunTutorial is
 * called at the end of RunChangeSubScene. It picks which walkthrough applies from the current
 * subScene and the saved flags, locks input, and steps through navigation text keys while finger
 * markers point at parts of the sub-scenes, the platoon detail dialog and the right menu. It then
 * saves the flags so the same walkthrough is not shown again. isInTutorial stays true for the
 * whole run once a tutorial sub-scene is entered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メニュー-レイドコンテンツ.
/// </summary>
internal sealed partial class RaidContent : MenuContentMemberSelectBase
{
    private IEnumerator RunTutorial()
    {
        bool isRoomIn = (subScene == SubScene.OperationsRoomIn);
        bool isSelectDifficulty = (subScene == SubScene.OperationsRoomInGoToRaid);
        // The common walkthrough applies to all three room sub-scenes: before, during and after
        // the raid.
        bool isCommonTutorial = (isRoomIn || (subScene == SubScene.OperationsRoomOutBefore) || (subScene == SubScene.OperationsRoomOutAfter));

        // No other sub-scene has a tutorial.
        if (!isCommonTutorial && !isSelectDifficulty)
        {
            yield break;
        }

        isInTutorial = true;

        if (isCommonTutorial)
        {
            // GetTutorialFlag returns true once the walkthrough has been completed, so the common
            // walkthrough runs while it is still false.
            if (!GetTutorialFlag(TutorialType.Raid_OperationsRoom_Common))
            {
                SetControl(false);

                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_00"));
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_01"));
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_02"));
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_03"));
                // One step differs depending on whether the player is inside the room during a
                // raid or outside it.
                if (!isRoomIn)
                {
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_04A"));
                }
                else
                {
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_04B"));
                }
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_05"));
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_06"));
                {
                    var dialog = dialogDescriptionJob;
                    dialog.Init(RaidContentDialogDescriptionJob.DispMode.Job);
                    yield return StartCoroutine(dialog.RunDisp());
                }
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_07"));

                // Holds the platoon detail dialog's display coroutine, started without waiting so
                // the tutorial can point at parts of the open dialog.
                Coroutine platoonDetailDialogCoroutine = null;
                // Passed as the finger depth for markers placed while the platoon detail dialog
                // may be showing.
                int fingerDepthWhenDetailDialogExists = 21;

                {
                    GameObject obj;
                    GameObject finger;
                    if (isRoomIn)
                    {
                        obj = subOperationsRoomIn.spritePlatoonDetailButton.gameObject;
                        finger = MenuUtility.FingerCreate(obj, -140, -20);
                    }
                    else
                    {
                        obj = subOperationsRoomOut.spritePlatoonInfoBase.gameObject;
                        finger = MenuUtility.FingerCreate(obj, 280, 0);
                        // A negative X scale mirrors the finger so it points from the other side.
                        // The room-out layout needs this for targets on the left.
                        MenuUtility.SetLocalScaleX(finger, -1);
                    }
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_08"));
                    // Inside the room, the tutorial opens the platoon detail dialog itself and
                    // keeps it open through the following steps.
                    if (isRoomIn)
                    {
                        isPlatoonDetailDialogOpened = true;
                        var dialog = dialogPlatoonDetail;
                        yield return StartCoroutine(dialog.RunInit());
                        platoonDetailDialogCoroutine = StartCoroutine(dialog.RunDisp());
                    }
                    MenuUtility.Destroy(finger);
                }
                {
                    GameObject finger = null;
                    if (isRoomIn)
                    {
                        // Waits for the dialog to finish sliding in before pointing at its rank
                        // sprite.
                        while (!dialogPlatoonDetail.IsDispInEnd())
                        {
                            yield return 0;
                        }

                        var obj = dialogPlatoonDetail.spriteRank.gameObject;
                        finger = MenuUtility.FingerCreate(obj, -145, -20, fingerDepthWhenDetailDialogExists);
                    }
                    else
                    {
                        var obj = subOperationsRoomOut.spritePlatoonRank.gameObject;
                        finger = MenuUtility.FingerCreate(obj, 380, -10, fingerDepthWhenDetailDialogExists);
                        MenuUtility.SetLocalScaleX(finger, -1);
                    }
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_09"));
                    MenuUtility.Destroy(finger);
                }
                {
                    GameObject finger = null;
                    if (isRoomIn)
                    {
                        var obj = dialogPlatoonDetail.spriteBaseHaveJobIcon.gameObject;
                        finger = MenuUtility.FingerCreate(obj, -260, -10, fingerDepthWhenDetailDialogExists);
                    }
                    else
                    {
                        var obj = subOperationsRoomOut.labelOwnAbility.gameObject;
                        finger = MenuUtility.FingerCreate(obj, 365, -40, fingerDepthWhenDetailDialogExists);
                        MenuUtility.SetLocalScaleX(finger, -1);
                    }
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_10"));
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_11"));
                    MenuUtility.Destroy(finger);
                }
                {
                    var dialog = dialogDescriptionJob;
                    dialog.Init(RaidContentDialogDescriptionJob.DispMode.JobAbility);
                    yield return StartCoroutine(dialog.RunDisp());
                }

                if (isRoomIn)
                {
                    var dialog = dialogPlatoonDetail;
                    {
                        GameObject finger = null;
                        {
                            var obj = dialog.groupJobAbilityList;
                            finger = MenuUtility.FingerCreate(obj, -110, -90, fingerDepthWhenDetailDialogExists);
                        }
                        yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_12"));
                        yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_13"));
                        if (finger != null)
                        {
                            MenuUtility.Destroy(finger);
                        }
                    }
                    {
                        var obj = dialog.labelJoinMember.gameObject;
                        var finger = MenuUtility.FingerCreate(obj, -90, -20, fingerDepthWhenDetailDialogExists);
                        yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_14"));
                        MenuUtility.Destroy(finger);
                    }
                    {
                        var obj = dialog.groupJobAbilityList;
                        var finger = MenuUtility.FingerCreate(obj, -110, -10, fingerDepthWhenDetailDialogExists);
                        yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_15"));
                        MenuUtility.Destroy(finger);
                    }

                    GameObject backButtonFinger = null;
                    {
                        GameObject finger = null;
                        {
                            var obj = dialog.groupJobAbilityList;
                            finger = MenuUtility.FingerCreate(obj, -110, -90, fingerDepthWhenDetailDialogExists);
                        }
                        yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_16"));
                        if (finger != null)
                        {
                            MenuUtility.Destroy(finger);
                        }

                        var backObj = dialog.spriteButtonBack.gameObject;
                        // The last finger is a tap marker on the dialog's back button, showing the
                        // user how to close it.
                        backButtonFinger = MenuUtility.FingerTapCreate(backObj, -210, -10, fingerDepthWhenDetailDialogExists);
                    }

                    // Input is opened so the user can press back. Waiting on the stored coroutine
                    // blocks until the dialog's RunDisp finishes, then control is returned.
                    SetControl(true);

                    yield return platoonDetailDialogCoroutine;
                    platoonDetailDialogCoroutine = null;

                    RetControl();

                    isPlatoonDetailDialogOpened = false;

                    MenuUtility.Destroy(backButtonFinger);
                }
                else
                {
                    // Outside the room there is no detail dialog, so only the text steps are
                    // shown.
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_12"));
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_16"));

                }
                {
                    GameObject finger = null;
                    {
                        GameObject obj;
                        if (isRoomIn)
                        {
                            obj = subOperationsRoomIn.subChat.createRoot;
                        }
                        else
                        {
                            obj = subOperationsRoomOut.subChat.createRoot;
                        }
                        finger = MenuUtility.FingerCreate(obj, -380, 0);
                    }
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_17"));
                    if (finger != null)
                    {
                        MenuUtility.Destroy(finger);
                    }
                }
                {
                    var obj = rightMenu.FindButton("Member").rightMenuButton.gameObject;
                    var finger = MenuUtility.FingerCreate(obj, -160, 0);
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_18"));
                    MenuUtility.Destroy(finger);
                }
                if (!isRoomIn)
                {
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_19A"));
                }
                else
                {
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_19B"));
                }
                {
                    var draggablePanel = rightMenu.GetDraggablePanel();
                    {
                        // Scrolls the right menu down one 0.2 step per frame, so the Ranking and
                        // Reward buttons are visible before they are pointed at.
                        for (var y = 0.0f; y <= 1.0f; y += 0.2f)
                        {
                            draggablePanel.SetDragAmount(0.5f, y, false);
                            yield return 0;
                        }
                    }
                }
                {
                    var obj = rightMenu.FindButton("Ranking").rightMenuButton.gameObject;
                    var finger = MenuUtility.FingerCreate(obj, -160, 0);
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_20"));
                    MenuUtility.Destroy(finger);
                }
                {
                    var obj = rightMenu.FindButton("Reward").rightMenuButton.gameObject;
                    var finger = MenuUtility.FingerCreate(obj, -160, 0);
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_00_21"));
                    MenuUtility.Destroy(finger);
                }
                {
                    var draggablePanel = rightMenu.GetDraggablePanel();
                    {
                        // Scrolls the right menu back to the top the same way.
                        for (var y = 1.0f; y >= 0.0f; y -= 0.2f)
                        {
                            draggablePanel.SetDragAmount(0.5f, y, false);
                            yield return 0;
                        }
                    }
                }

                // Finishing the common walkthrough inside the room also marks the room-in
                // walkthrough done, so it is not shown as a second tutorial.
                yield return StartCoroutine(RunSetTutorialFlag(TutorialType.Raid_OperationsRoom_Common, true));
                if (isRoomIn)
                {
                    yield return StartCoroutine(RunSetTutorialFlag(TutorialType.Raid_OperationsRoom_In, true));
                }

                RetControl();
            }
            else if (isRoomIn && !GetTutorialFlag(TutorialType.Raid_OperationsRoom_In))
            {
                SetControl(false);

                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_01_00"));
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_01_01"));
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_01_02"));
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_01_03"));
                {
                    var obj = subOperationsRoomIn.labelMemberNum.gameObject;
                    var finger = MenuUtility.FingerCreate(obj, 85, -20);
                    MenuUtility.SetLocalScaleX(finger, -1);
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_01_04"));
                    MenuUtility.Destroy(finger);
                }
                {
                    var obj = subOperationsRoomIn.groupAbilityIcon.gameObject;
                    var finger = MenuUtility.FingerCreate(obj, 300, -10);
                    MenuUtility.SetLocalScaleX(finger, -1);
                    yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_01_05"));
                    MenuUtility.Destroy(finger);
                }
                {
                    var obj = subOperationsRoomIn.spriteButtonGoToRaid.gameObject;
                    // This tap marker on the go-to-raid button is left in place after the
                    // tutorial. RunChangeSubScene destroys it on the next sub-scene change.
                    tutorialMeetingRoomLastFinger = MenuUtility.FingerTapCreate(obj, -120, 0, 11, 15f);
                }
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_01_06"));

                yield return StartCoroutine(RunSetTutorialFlag(TutorialType.Raid_OperationsRoom_In, true));

                RetControl();
            }
        }
        // Difficulty selection has its own walkthrough, independent of the room ones.
        if (isSelectDifficulty && !GetTutorialFlag(TutorialType.Raid_OperationsRoom_SelectDifficulty))
        {
            SetControl(false);

            {
                var obj = subOperationsRoomInGoToRaid.labelRestTime.gameObject;
                var finger = MenuUtility.FingerCreate(obj, 105, -45);
                MenuUtility.SetLocalScaleX(finger, -1);
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_02_01"));
                MenuUtility.Destroy(finger);
            }
            {
                var obj = subOperationsRoomInGoToRaid.spriteButtonFlipAct.gameObject;
                var finger = MenuUtility.FingerCreate(obj, -185, -10);
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_02_02"));
                MenuUtility.Destroy(finger);
            }
            {
                var obj = subOperationsRoomInGoToRaid.groupSwitchDifficultyAndChat.gameObject;
                var finger = MenuUtility.FingerCreate(obj, -185, -10);
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_02_03"));
                MenuUtility.Destroy(finger);
            }
            {
                var record = subOperationsRoomInGoToRaid.LevelLowRecord;
                GameObject finger = null;
                // The low-difficulty record may be missing. In that case the step is shown without
                // a finger.
                if (record != null)
                {
                    finger = MenuUtility.FingerCreate(record.gameObject, -330, -30);
                }
                yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_RAID_02_04"));
                if (finger != null)
                {
                    MenuUtility.Destroy(finger);
                }
            }

            yield return StartCoroutine(RunSetTutorialFlag(TutorialType.Raid_OperationsRoom_SelectDifficulty, true));

            RetControl();
        }

        isInTutorial = false;
    }

    internal bool GetTutorialFlag(TutorialType type)
    {
        // Any saved state other than 1 counts as done. Example: after RunSetTutorialFlag(type,
        // true) stores -1, this returns true. A stored 1 returns false.
        bool flag = (GameManager.GetTutorialState(type) != 1);
        return flag;
    }

    internal IEnumerator RunSetTutorialFlag(TutorialType type, bool blFlag)
    {
        // Stores -1 for true and 1 for false. GetTutorialFlag reads these as done and not done.
        int sw = 1;
        if (blFlag)
        {
            sw = -1;
        }

        yield return StartCoroutine(GameManager.SaveTutorialStateProcess(type, sw));
    }
}
