/*
 * Runs a party-selection panel: the player's own record and two member slots, shown above a
 * scrolling list of candidates built from friend, team and guest data. Tapping an unselected
 * candidate puts a new member record in the first empty slot and cross-fades from the row to the
 * slot. Tapping a member, a remove button or a selected candidate runs the reverse fade, destroys
 * that record and moves slot 2 up when slot 1 empties. A shuffle fetches a new candidate set from
 * the server, clears both slots and rebuilds the list. RunInit must finish before the other calls,
 * since they use the list and records it creates, and each finished action is reported to
 * targetObject through SendMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal sealed class MemberSelect : MonoBehaviour, IMenuDisp
{
    internal static readonly string PREFAB_NAME = "Menu/Common/MemberSelect/MemberSelect";

    [SerializeField] private MenuTween tweenMember;
    [SerializeField] private GameObject groupCandidateList;
    [SerializeField] private GameObject groupRecordParentMember;
    [SerializeField] private UISprite spriteMemberBase;
    [SerializeField] private GameObject objRemoveMember1;
    [SerializeField] private GameObject objRemoveMember2;
    [SerializeField] private UISprite spriteEntryLampMember1;
    [SerializeField] private UISprite spriteEntryLampMember2;
    [SerializeField] private GameObject objEntryLampCandidate1;
    [SerializeField] private GameObject objEntryLampCandidate2;
    [SerializeField] private GameObject spriteDispChangeButtonBonus;
    [SerializeField] private GameObject spriteDispChangeButtonStyle;

    /// <summary>
    /// Receives the SendMessage notifications after member changes and shuffles; when null, nobody
    /// is notified.
    /// </summary>
    private GameObject targetObject;
    private UIAtlas atlas;
    private RecordList recordListCandidate;
    /// <summary>
    /// Built once in RunInit from the logged-in user's data and made untouchable, so the player can
    /// never be deselected.
    /// </summary>
    internal MenuRecordMember recordPlayer;
    /// <summary>
    /// Slot records; this class fills slot 1 before slot 2 and moves slot 2 into slot 1 when slot 1
    /// is removed, so slot 2 is only used while slot 1 is filled.
    /// </summary>
    internal MenuRecordMember recordMember1;
    internal MenuRecordMember recordMember2;
    /// <summary>
    /// Empty-slot placeholders that sit at the same positions as the two slots, pushed back to z 1
    /// in RunInit.
    /// </summary>
    private MenuRecordMember recordNoMember1;
    private MenuRecordMember recordNoMember2;
    /// <summary>
    /// Drive the lamps in RenewBase; usually recomputed from the slot records, but RunMemberCancel
    /// clears one early so its lamp goes off before the fade.
    /// </summary>
    private bool isEntryMember1;
    private bool isEntryMember2;
    /// <summary>
    /// Last display mode given to the candidates, kept so rebuilt lists and cross-fade copies use
    /// the same mode.
    /// </summary>
    private MenuRecordMemberCandidate.DispChangeType currentDispChangeType;
    /// <summary>
    /// Stored by the Setup methods so a shuffle can re-apply them to the new candidates.
    /// </summary>
    private MissionData currentMissionData;
    private RaidLevelData currentRaidData;

    private readonly string EntryLampOnMember1 = "MissionEntryMemberLampOn1";
    private readonly string EntryLampOffMember1 = "MissionEntryMemberLampOff1";
    private readonly string EntryLampOnMember2 = "MissionEntryMemberLampOn2";
    private readonly string EntryLampOffMember2 = "MissionEntryMemberLampOff2";
    /// <summary>
    /// X position the candidate-list lamps are moved to in RenewBase.
    /// </summary>
    private readonly float CandidateListEntryLampPosX = -365f;

    internal static MemberSelect Create(GameObject parent)
    {
        return MenuUtility.CreateFromPrefab<MemberSelect>(parent, PREFAB_NAME);
    }

    /// <summary>
    /// Coroutine that builds the player and placeholder records once, creates the candidate list
    /// and lays everything out. The null checks let it run again on the same instance without
    /// duplicating records; candidates are only built when the list does not exist yet, because
    /// renewRecordMember is false here.
    /// </summary>
    internal IEnumerator RunInit(GameObject targetObject, List<MissionGuestData> listContentFriend, List<MissionGuestData> listContentGroup, List<MissionGuestData> listContentGuest, UIAtlas atlas)
    {
        this.targetObject = targetObject;
        this.atlas = atlas;

        if (recordPlayer == null)
        {
            recordPlayer = MenuRecordMember.Create(groupRecordParentMember);
            recordPlayer.Init(GameManager.UserData.Value, (GameObject)null);
            recordPlayer.SetTouch(false);
        }
        if (recordNoMember1 == null)
        {
            recordNoMember1 = MenuRecordMember.Create(groupRecordParentMember);
            recordNoMember1.Init((GameObject)null);
            MenuUtility.SetLocalPositionZ(recordNoMember1.gameObject, 1f);
        }
        if (recordNoMember2 == null)
        {
            recordNoMember2 = MenuRecordMember.Create(groupRecordParentMember);
            recordNoMember2.Init((GameObject)null);
            MenuUtility.SetLocalPositionZ(recordNoMember2.gameObject, 1f);
        }

        yield return StartCoroutine(RunCreateRecordMember(listContentFriend, listContentGroup, listContentGuest, false));

        // Slots may still hold records from an earlier run, so the lamp flags are taken from them
        // rather than reset.
        isEntryMember1 = recordMember1 != null;
        isEntryMember2 = recordMember2 != null;
        RenewBase();
        yield return 0;

        RenewRecord();
        yield return 0;

        MenuUtility.SetLocalPositionY(spriteMemberBase.gameObject, 1f);
        // Re-applies the mode together with the matching button: Bonus stays Bonus through the
        // Style click handler, and any other value ends as Style through the Bonus click handler.
        if (currentDispChangeType == MenuRecordMemberCandidate.DispChangeType.Bonus)
            OnClickDispChangeButtonStyle();
        else
            OnClickDispChangeButtonBonus();
    }

    /// <summary>
    /// Fills the candidate list with friends first, then team members, then guests. With no list
    /// yet it creates and positions one; with a list and renewRecordMember set it empties it first;
    /// with a list and the flag unset it keeps the existing records and adds none.
    /// </summary>
    private IEnumerator RunCreateRecordMember(List<MissionGuestData> listContentFriend, List<MissionGuestData> listContentGroup, List<MissionGuestData> listContentGuest, bool renewRecordMember)
    {
        bool isCreateRecord = true;
        if (recordListCandidate == null)
        {
            recordListCandidate = RecordList.Create(groupCandidateList.gameObject);
            recordListCandidate.InitOutside(gameObject, atlas, 155f, new Rect(0f, 160f, 820f, 450f), new Rect(290f, -160f, 11f, 380f));
            // Centres the list around y -30 using its adjusted height; for example, an AdjustH of
            // 400 gives y -230.
            float posY = -30f - recordListCandidate.AdjustH / 2f;
            MenuUtility.SetLocalPositionXYZ(recordListCandidate.gameObject, 80f, posY, 0f);
        }
        else if (renewRecordMember)
        {
            recordListCandidate.RemoveRecordAll();
            yield return 0;
        }
        else
        {
            isCreateRecord = false;
        }

        if (isCreateRecord)
        {
            foreach (MissionGuestData data in listContentFriend)
            {
                _Log.W("MissionCandidate::Friend::" + data.user.char_name);
                MenuRecordMemberCandidate record = MenuRecordMemberCandidate.Create(null);
                recordListCandidate.AddRecord(record);
                record.Init(data, MenuRecordMemberCandidate.DispType.Friend, gameObject);
            }

            foreach (MissionGuestData data in listContentGroup)
            {
                _Log.W("MissionCandidate::Group::" + data.user.char_name);
                MenuRecordMemberCandidate record = MenuRecordMemberCandidate.Create(null);
                recordListCandidate.AddRecord(record);
                record.Init(data, MenuRecordMemberCandidate.DispType.TeamMember, gameObject);
            }

            // Sorts the caller's guest list in place, newest login first; List.Sort is not stable,
            // so guests with equal times may come out in any order.
            listContentGuest.Sort((dataA, dataB) =>
            {
                if ((UnixTime)dataA.user.logged_in_at > (UnixTime)dataB.user.logged_in_at)
                    return -1;
                if ((UnixTime)dataA.user.logged_in_at < (UnixTime)dataB.user.logged_in_at)
                    return 1;
                return 0;
            });

            foreach (MissionGuestData data in listContentGuest)
            {
                MenuRecordMemberCandidate record = MenuRecordMemberCandidate.Create(null);
                recordListCandidate.AddRecord(record);
                record.Init(data, MenuRecordMemberCandidate.DispType.Guest, gameObject);
            }

            // Returns the scroll position to its minimum after a rebuild.
            recordListCandidate.ReqScrollMin(0f);
        }

        recordListCandidate.gameObject.SetActive(true);
        yield return 0;
        yield return true;
    }

    /// <summary>
    /// Pushes mission data to each candidate and keeps it for RunMemberShuffle; if the argument or
    /// the list is null, nothing is stored and any earlier value survives.
    /// </summary>
    internal void SetupMissionData(MissionData missionData)
    {
        if (missionData != null && recordListCandidate != null)
        {
            foreach (GameObject candidateObject in recordListCandidate.GetList())
            {
                MenuRecordMemberCandidate candidate = candidateObject.GetComponent<MenuRecordMemberCandidate>();
                candidate.SetupClassFriendPoint(missionData);
            }
            currentMissionData = missionData;
        }
    }

    /// <summary>
    /// Same as SetupMissionData but for raid level data; both can be held at once, and a shuffle
    /// re-applies both.
    /// </summary>
    internal void SetupRaidData(RaidLevelData raidLevelData)
    {
        if (raidLevelData != null && recordListCandidate != null)
        {
            foreach (GameObject candidateObject in recordListCandidate.GetList())
            {
                MenuRecordMemberCandidate candidate = candidateObject.GetComponent<MenuRecordMemberCandidate>();
                candidate.SetupClassFriendPoint(raidLevelData);
            }
            currentRaidData = raidLevelData;
        }
    }

    /// <summary>
    /// The mode is stored even when no list exists yet, so later lists and cross-fade copies still
    /// pick it up.
    /// </summary>
    private void ChangeDispListCandidate(MenuRecordMemberCandidate.DispChangeType type)
    {
        if (recordListCandidate != null)
        {
            foreach (GameObject candidateObject in recordListCandidate.GetList())
            {
                MenuRecordMemberCandidate candidate = candidateObject.GetComponent<MenuRecordMemberCandidate>();
                candidate.ChangeDisp(type);
            }
        }
        currentDispChangeType = type;
    }

    /// <summary>
    /// Syncs the remove buttons and the lamps to the isEntry flags. The remove buttons end hidden
    /// in every branch, the slot lamps switch between their on and off sprites, and the
    /// candidate-list lamp for slot 1 is only ever hidden here.
    /// </summary>
    private void RenewBase()
    {
        if (isEntryMember1)
        {
            objRemoveMember1.SetActive(false);
            MenuUtility.ChangeSpriteTexture(spriteEntryLampMember1, EntryLampOnMember1);
            if (recordMember1 != null)
            {
                objEntryLampCandidate1.SetActive(false);
                MenuUtility.SetLocalPositionXYZ(objEntryLampCandidate1, CandidateListEntryLampPosX, 0f, 0f);
            }
        }
        else
        {
            objRemoveMember1.SetActive(false);
            MenuUtility.ChangeSpriteTexture(spriteEntryLampMember1, EntryLampOffMember1);
            objEntryLampCandidate1.SetActive(false);
        }

        if (isEntryMember2)
        {
            objRemoveMember2.SetActive(false);
            MenuUtility.ChangeSpriteTexture(spriteEntryLampMember2, EntryLampOnMember2);
            // Shown, then hidden again when recordMember2 exists, so it stays visible only while
            // the flag is set and slot 2 is empty.
            objEntryLampCandidate2.SetActive(true);
            if (recordMember2 != null)
            {
                objEntryLampCandidate2.SetActive(false);
                MenuUtility.SetLocalPositionXYZ(objEntryLampCandidate2, CandidateListEntryLampPosX, 0f, 0f);
            }
        }
        else
        {
            objRemoveMember2.SetActive(false);
            MenuUtility.ChangeSpriteTexture(spriteEntryLampMember2, EntryLampOffMember2);
            objEntryLampCandidate2.SetActive(false);
        }
    }

    /// <summary>
    /// Places the player and slot records, then sets each candidate's mask and touch. Slot 1 sits
    /// at x 2, and slot 2 is one 242 step further at x 244, both at y -49; each placeholder takes
    /// its slot's position.
    /// </summary>
    private void RenewRecord()
    {
        float playerX = -245f;
        float playerY = -49f;
        float memberX = 2f;
        float memberY = -49f;
        float memberStepX = 242f;

        GameObject recordObject = recordPlayer.gameObject;
        MenuUtility.SetLocalPositionXY(recordObject, playerX, playerY);
        recordObject.SetActive(true);

        if (recordMember1 != null)
        {
            recordObject = recordMember1.gameObject;
            Utility.SetParent(groupRecordParentMember, recordObject);
            MenuUtility.SetLocalPositionXY(recordObject, memberX, memberY);
            recordObject.SetActive(true);
        }
        recordObject = recordNoMember1.gameObject;
        MenuUtility.SetLocalPositionXY(recordObject, memberX, memberY);
        memberX += memberStepX;

        if (recordMember2 != null)
        {
            recordObject = recordMember2.gameObject;
            Utility.SetParent(groupRecordParentMember, recordObject);
            MenuUtility.SetLocalPositionXY(recordObject, memberX, memberY);
            recordObject.SetActive(true);
        }
        recordObject = recordNoMember2.gameObject;
        MenuUtility.SetLocalPositionXY(recordObject, memberX, memberY);

        List<GameObject> candidateObjects = recordListCandidate.GetList();
        // With a free slot, non-member candidates are unmasked and touchable; with both slots full
        // they are masked and untouchable. Current members are masked but stay touchable so a tap
        // can cancel them. For example, with A and B chosen, both get mask and touch, while a
        // listed C gets the mask only.
        bool hasVacancy = recordMember1 == null || recordMember2 == null;
        bool isFull = !hasVacancy;
        foreach (GameObject candidateObject in candidateObjects)
        {
            MenuRecordMemberCandidate candidate = candidateObject.GetComponent<MenuRecordMemberCandidate>();
            // Membership is matched by user id, not by record identity.
            int userId = candidate.infoFriend.user.id;
            bool mask = isFull;
            bool touch = hasVacancy;
            if (recordMember1 != null && userId == recordMember1.infoFriend.user.id)
            {
                mask = true;
                touch = true;
            }
            if (recordMember2 != null && userId == recordMember2.infoFriend.user.id)
            {
                mask = true;
                touch = true;
            }
            candidate.SetMask(mask);
            candidate.SetTouch(touch);
        }
    }

    public void ReqDispIn()
    {
        ReqDisp(true);
    }

    public void ReqDispIn(float addDelay)
    {
        ReqDisp(true, addDelay);
    }

    public void ReqDispOut()
    {
        ReqDisp(false);
    }

    public void ReqDispOut(float addDelay)
    {
        ReqDisp(false, addDelay);
    }

    public void ReqDisp(bool blIn)
    {
        ReqDisp(blIn, 0f);
    }

    /// <summary>
    /// Moves the slot tween and the candidate list together; the list exists only after RunInit.
    /// </summary>
    public void ReqDisp(bool blIn, float addDelay)
    {
        tweenMember.ReqDisp(blIn, addDelay);
        recordListCandidate.ReqDisp(blIn, addDelay);
    }

    public bool IsDispInEnd()
    {
        // True only when both the slot tween and the list have finished.
        return tweenMember.IsDispInEnd() && recordListCandidate.IsDispInEnd();
    }

    public bool IsDispOutEnd()
    {
        return tweenMember.IsDispOutEnd() && recordListCandidate.IsDispOutEnd();
    }

    /// <summary>
    /// The Bonus button switches the candidates to Style and swaps which button is shown; the Style
    /// button below does the reverse.
    /// </summary>
    internal void OnClickDispChangeButtonBonus()
    {
        spriteDispChangeButtonBonus.SetActive(false);
        spriteDispChangeButtonStyle.SetActive(true);
        ChangeDispListCandidate(MenuRecordMemberCandidate.DispChangeType.Style);
    }

    internal void OnClickDispChangeButtonStyle()
    {
        spriteDispChangeButtonBonus.SetActive(true);
        spriteDispChangeButtonStyle.SetActive(false);
        ChangeDispListCandidate(MenuRecordMemberCandidate.DispChangeType.Bonus);
    }

    internal void OnClickMemberShuffleButton()
    {
        StartCoroutine(RunMemberShuffle());
    }

    /// <summary>
    /// The remove buttons do nothing for an empty slot.
    /// </summary>
    internal void OnClickRemoveMember1()
    {
        if (recordMember1 != null)
            StartCoroutine(OnClickMenuRecordMember(recordMember1));
    }

    internal void OnClickRemoveMember2()
    {
        if (recordMember2 != null)
            StartCoroutine(OnClickMenuRecordMember(recordMember2));
    }

    /// <summary>
    /// Coroutine for tapping a member record: it blocks menu input, cancels that member, lays out
    /// the slots again, notifies targetObject and returns control. The cancel runs on the
    /// GameManager, so it belongs to that component's coroutines and not to this one's.
    /// </summary>
    internal IEnumerator OnClickMenuRecordMember(MenuRecordMember record)
    {
        _Log.W("MemberSelect.OnClickMenuRecordMember() S name:" + record.name);
        MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
        menuContent.SetControl(false);

        yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(RunMemberCancel(record, null));

        RenewRecord();
        if (targetObject != null)
            targetObject.SendMessage("OnClickMenuRecordMember", SendMessageOptions.DontRequireReceiver);

        menuContent.RetControl();
        _Log.W("MemberSelect.OnClickMenuRecordMember() E");
    }

    /// <summary>
    /// Toggles a candidate: an unselected one goes into the first empty slot, and a selected one is
    /// cancelled. With both slots full nothing is added, but the layout, the notification and the
    /// return of control still run.
    /// </summary>
    internal IEnumerator OnClickMenuRecordMemberCandidate(MenuRecordMemberCandidate recordSelectCandidate)
    {
        MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
        menuContent.SetControl(false);

        if (!recordSelectCandidate.Select)
        {
            MenuRecordMember recordMember = null;
            if (recordMember1 == null)
                recordMember = recordMember1 = MenuRecordMember.Create(groupRecordParentMember);
            else if (recordMember2 == null)
                recordMember = recordMember2 = MenuRecordMember.Create(groupRecordParentMember);

            if (recordMember != null)
            {
                recordMember.Init(recordSelectCandidate, gameObject);
                // Layout runs before the fade so the new record already sits at its slot position,
                // which RunCrossFadeRecord reads as the slot end of the fade.
                RenewRecord();
                yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(RunCrossFadeRecord(recordMember, recordSelectCandidate, 0));
                isEntryMember1 = recordMember1 != null;
                isEntryMember2 = recordMember2 != null;
                RenewBase();
                // Marks the candidate as taken so the next tap cancels it; RunMemberCancel clears
                // Select and sets SelectSe back.
                recordSelectCandidate.Select = true;
                recordSelectCandidate.SelectSe = false;
            }
        }
        else
        {
            yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(RunMemberCancel(null, recordSelectCandidate));
        }

        RenewRecord();
        if (targetObject != null)
            targetObject.SendMessage("OnClickMenuRecordMemberCandidate", SendMessageOptions.DontRequireReceiver);

        menuContent.RetControl();
    }

    /// <summary>
    /// Removes one member, given either its slot record or its candidate, and does nothing unless
    /// exactly one argument is non-null. The missing side is found through the user id or the
    /// record's recordCandidate link, and the flags are cleared before the fade so the lamps go off
    /// first.
    /// </summary>
    private IEnumerator RunMemberCancel(MenuRecordMember recordMember, MenuRecordMemberCandidate recordCandidate)
    {
        if (recordMember == null && recordCandidate == null)
            yield break;
        if (recordMember != null && recordCandidate != null)
            yield break;

        int userId;
        if (recordMember != null)
            userId = recordMember.infoFriend.user.id;
        else
            userId = recordCandidate.infoFriend.user.id;

        // Finds which slot the user holds by comparing user ids.
        bool isMember1 = recordMember1 != null && userId == recordMember1.infoFriend.user.id;
        bool isMember2 = recordMember2 != null && userId == recordMember2.infoFriend.user.id;

        if (recordMember == null)
        {
            if (isMember1)
                recordMember = recordMember1;
            else if (isMember2)
                recordMember = recordMember2;
        }
        if (recordCandidate == null)
            recordCandidate = recordMember.recordCandidate;

        recordCandidate.Select = false;
        if (isMember1)
            isEntryMember1 = false;
        if (isMember2)
            isEntryMember2 = false;
        RenewBase();

        yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(RunCrossFadeRecord(recordMember, recordCandidate, 1));

        recordCandidate.SelectSe = true;
        // Removing slot 1 moves slot 2 up: with A in slot 1 and B in slot 2, cancelling A leaves B
        // as recordMember1 and slot 2 empty, and the next RenewRecord moves B to x 2.
        if (isMember1)
        {
            MenuUtility.Destroy(recordMember1.gameObject);
            recordMember1 = null;
            if (recordMember2 != null)
            {
                recordMember1 = recordMember2;
                recordMember2 = null;
            }
        }
        else if (isMember2)
        {
            MenuUtility.Destroy(recordMember2.gameObject);
            recordMember2 = null;
        }

        // Flags are rebuilt after the shift so the lamps match the new slot order.
        isEntryMember1 = recordMember1 != null;
        isEntryMember2 = recordMember2 != null;
        RenewBase();
    }

    /// <summary>
    /// Animates between a candidate row and a slot record using a temporary copy of the candidate,
    /// created under the slot record's parent so both share one coordinate space; the copy is
    /// destroyed when the fade ends. Mode 0 runs from the list to the slot, and mode 1 swaps every
    /// start and end value to run back.
    /// </summary>
    private IEnumerator RunCrossFadeRecord(MenuRecordMember recordMember, MenuRecordMemberCandidate recordCandidate, int mode)
    {
        MenuRecordMemberCandidate recordCrossCandidate = MenuRecordMemberCandidate.Create(recordMember.transform.parent.gameObject);
        recordCrossCandidate.Init(recordCandidate.infoFriend, recordCandidate.dispType, (GameObject)null);
        recordCrossCandidate.ChangeDisp(currentDispChangeType);
        MenuUtility.SetLocalPositionXYZ(recordCrossCandidate.gameObject, recordCandidate.transform.localPosition.x, recordCandidate.transform.localPosition.y, 0f);

        // Depth 5 is set on the copy's panel when it has one.
        UIPanel panel = recordCrossCandidate.gameObject.GetComponent<UIPanel>();
        if (panel != null)
            panel.depth = 5;

        GameObject obj1 = recordCrossCandidate.gameObject;
        // Converts the row's list position into the member group's space by adding the list's x
        // offset plus 13 and the current scroll position.
        float x1 = obj1.transform.localPosition.x + recordListCandidate.transform.localPosition.x + 13f;
        float y1 = obj1.transform.localPosition.y + recordListCandidate.ScrollPos;
        // 634x148 and 226x129 are the sizes used for a candidate row and a slot record; their
        // ratios set the scales.
        float w1 = 634f;
        float h1 = 148f;

        GameObject obj2 = recordMember.gameObject;
        float x2 = obj2.transform.localPosition.x;
        float y2 = obj2.transform.localPosition.y;
        float w2 = 226f;
        float h2 = 129f;

        if (mode == 1)
        {
            Utility.Swap(ref obj1, ref obj2);
            Utility.Swap(ref x1, ref x2);
            Utility.Swap(ref y1, ref y2);
            Utility.Swap(ref w1, ref w2);
            Utility.Swap(ref h1, ref h2);
        }

        // The first object's scale runs from 1 to the size ratio of the other, and the second runs
        // from the inverse ratio to 1. In mode 0 the row shrinks to about 0.36 by 0.87 (226/634,
        // 129/148), while the slot record grows from about 2.81 by 1.15 to full size, over 0.2
        // seconds.
        yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(MenuUtility.RunGameObjectCrossFade(
            obj1, obj2,
            new Vector2(x1, y1), new Vector2(x2, y2),
            new Vector2(1f, 1f), new Vector2(w2 / w1, h2 / h1),
            new Vector2(w1 / w2, h1 / h2), new Vector2(1f, 1f),
            0.2f));

        MenuUtility.Destroy(recordCrossCandidate.gameObject);
        yield return 0;
    }

    /// <summary>
    /// Fetches a new candidate set and rebuilds the list. It runs only when the current menu
    /// content is a MenuContentMemberSelectBase; otherwise it returns without taking control or
    /// notifying anyone. On any result but Success the slots and the list stay as they were, yet
    /// targetObject is still notified and control returned.
    /// </summary>
    private IEnumerator RunMemberShuffle()
    {
        MenuContentMemberSelectBase menuContent = MenuUtility.GetNowMenuContent() as MenuContentMemberSelectBase;
        if (menuContent == null)
            yield break;

        menuContent.SetControl(false);

        MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
        MessageMissionGetCandidates msg = new MessageMissionGetCandidates(null);
        // The outcome is read only through the after-action callback; if that never fires,
        // msgAfterAction stays Non and no rebuild happens.
        yield return StartCoroutine(MenuMessage.Run(
            msg,
            MenuMessage.ErrorAction.Cont,
            null,
            null,
            MenuUtility.GetText("C_MENU_MISSIONSELECT_FAILURE_GET_CANDIDATES", new object[0]),
            afterAction => { msgAfterAction = afterAction; }));

        if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
        {
            // Slot 2 is cleared before slot 1: cancelling slot 1 first would move slot 2 into it
            // and clear isEntryMember2, so the second cancel would be skipped and that member
            // kept.
            if (isEntryMember2)
                yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(RunMemberCancel(recordMember2, null));
            if (isEntryMember1)
                yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(RunMemberCancel(recordMember1, null));

            MessageMissionGetCandidates.MessageRecieveData recieve = msg.ReceiveData as MessageMissionGetCandidates.MessageRecieveData;
            // The menu content's lists are replaced only when the reply has the expected type;
            // otherwise the old lists are used for the rebuild.
            if (recieve != null)
            {
                menuContent.listFriend = MessageMissionGetCandidates.ChangeList(recieve.friend);
                menuContent.listTeam = MessageMissionGetCandidates.ChangeList(recieve.team, true);
                menuContent.listGuest = MessageMissionGetCandidates.ChangeList(recieve.guest, false);
            }

            if (recordListCandidate != null)
            {
                // Waits until the list has fully faded out before its records are removed.
                recordListCandidate.ReqDispOut();
                while (!recordListCandidate.IsDispOutEnd())
                    yield return null;
            }

            yield return StartCoroutine(RunCreateRecordMember(menuContent.listFriend, menuContent.listTeam, menuContent.listGuest, true));

            isEntryMember1 = recordMember1 != null;
            isEntryMember2 = recordMember2 != null;
            RenewBase();
            yield return 0;

            RenewRecord();
            // New candidate records get the stored mode, mission data and raid data re-applied
            // before the list fades back in.
            ChangeDispListCandidate(currentDispChangeType);
            yield return 0;

            SetupMissionData(currentMissionData);
            SetupRaidData(currentRaidData);
            recordListCandidate.ReqDispIn();
            while (!recordListCandidate.IsDispInEnd())
                yield return null;
        }

        if (targetObject != null)
            targetObject.SendMessage("OnClickMemberShuffle", SendMessageOptions.DontRequireReceiver);

        menuContent.RetControl();
    }
}
