/*
 * Builds and refreshes one row of a friend list from one of three sources: a friend status (its
 * user field supplies the user data), a bare user record, or a point-history entry. The private
 * Init shows the sub-group for the Mode and fills labels from either the user data or the history
 * entry. It then calls RenewDisp, which reads the current menu content to decide whether the
 * confirm and request buttons are greyed and which message key a blocked press shows. Each button
 * handler either shows that message in a dialog or forwards the press by SendMessage to the click
 * target, passing this row.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
internal sealed class MenuRecordFriend : MenuRecordBase
{
    /// <summary>
    /// Mode picks which button group is visible and which data path Init and RenewTime take. Max is
    /// the value held before Init runs.
    /// </summary>
    internal enum Mode
    {
        List = 0,
        Receive,
        Send,
        Search,
        Mail,
        History,
        ComingHistory,
        Max,
    }

    internal static readonly string PREFAB_NAME = "Menu/Common/MenuRecordFriend/MenuRecordFriend";

    /// <summary>
    /// Returns the Mode given to the last Init call, or Max if Init has not run.
    /// </summary>
    internal Mode GetMode
    {
        get { return mode; }
    }

    [SerializeField]
    private UnityEngine.GameObject groupList;
    [SerializeField]
    private UnityEngine.GameObject groupReceive;
    [SerializeField]
    private UnityEngine.GameObject groupSend;
    [SerializeField]
    private UnityEngine.GameObject groupSearch;
    [SerializeField]
    private UnityEngine.GameObject groupMail;
    [SerializeField]
    private UnityEngine.GameObject groupHistory;

    [SerializeField]
    private UISprite spriteClass;
    [SerializeField]
    private MenuNumberSprite numberLv;
    [SerializeField]
    private UILabel labelName;
    [SerializeField]
    private UISprite spriteTimeTitle;
    [SerializeField]
    private UILabel labelTime;
    [SerializeField]
    private UILabel labelComment;
    [SerializeField]
    private UnityEngine.GameObject groupStudentId;
    [SerializeField]
    private UILabel labelStudentId;
    [SerializeField]
    private UILabel labelBondValue;

    [SerializeField]
    private UISprite spriteButtonLike;
    [SerializeField]
    private UISprite spriteButtonConfirm;
    [SerializeField]
    private UISprite spriteButtonRequest;
    [SerializeField]
    private UISprite spriteButtonHistoryLike;
    [SerializeField]
    private UISprite spriteButtonHistoryMail;
    [SerializeField]
    private UILabel labelHistoryTop;
    [SerializeField]
    private UILabel labelHistoryBottom;


    [SerializeField]
    private UnityEngine.GameObject buttonHistoryLike;
    [SerializeField]
    private UnityEngine.GameObject buttonHistoryMail;

    internal FriendStatusData statusData;
    internal UserListData userListData; // 数値取得用参照ポインタ
    internal PointHistoryData pointHistoryData;

    private Mode mode = Mode.Max;
    /// <summary>
    /// Set by RenewDisp. Null means the button acts normally; otherwise it is the text key of the
    /// dialog message the click handler shows instead.
    /// </summary>
    private string strKeyCantConfirm;
    private string strKeyCantRequest;

    /// <summary>
    /// Whenever a history entry is set, the name comes from it; otherwise userListData must be
    /// non-null, or this throws a NullReferenceException.
    /// </summary>
    internal string Name
    {
        get
        {
            if (pointHistoryData == null)
            {
                return userListData.char_name;
            }

            return pointHistoryData.target_user_name;
        }
    }

    /// <summary>
    /// Chooses its source the same way as Name.
    /// </summary>
    internal int Level
    {
        get
        {
            if (pointHistoryData == null)
            {
                return userListData.level;
            }

            return pointHistoryData.target_user_level;
        }
    }

    internal static MenuRecordFriend Create(GameObject parent)
    {
        return MenuUtility.CreateFromPrefab<MenuRecordFriend>(parent, PREFAB_NAME);
    }

    /// <summary>
    /// Each public overload fills exactly one data slot and routes to the private Init. Only the
    /// history overload carries isFriend; the other two pass false.
    /// </summary>
    internal void Init(FriendStatusData statusData, Mode mode, UnityEngine.GameObject clickEventTarget)
    {
        Init(statusData, null, null, false, mode, clickEventTarget);
    }

    internal void Init(UserListData userListData, Mode mode, UnityEngine.GameObject clickEventTarget)
    {
        Init(null, userListData, null, false, mode, clickEventTarget);
    }

    internal void Init(PointHistoryData pointHistoryData, bool isFriend, Mode mode, GameObject clickEventTarget)
    {
        Init(null, null, pointHistoryData, isFriend, mode, clickEventTarget);
    }

    /// <summary>
    /// When statusData is given, its user field replaces the userListData argument. This happens
    /// before anything reads userListData, so Name, Level, RenewTime and RenewDisp all work from
    /// the status's user.
    /// </summary>
    private void Init(FriendStatusData statusData, UserListData userListData, PointHistoryData pointHistoryData, bool isFriend, Mode mode, UnityEngine.GameObject clickEventTarget)
    {
        base.Init(clickEventTarget);
        this.mode = mode;

        this.statusData = statusData;
        if (statusData != null)
        {
            userListData = statusData.user;
        }

        this.userListData = userListData;
        this.pointHistoryData = pointHistoryData;

        // Each group is active only for its own mode. History and ComingHistory share
        // groupHistory, and Max hides all six.
        groupList.SetActive(mode == Mode.List);
        groupReceive.SetActive(mode == Mode.Receive);
        groupSend.SetActive(mode == Mode.Send);
        groupSearch.SetActive(mode == Mode.Search);
        groupMail.SetActive(mode == Mode.Mail);
        groupHistory.SetActive(mode == Mode.History || mode == Mode.ComingHistory);


        string tempString;
        // Non-history rows read every label from userListData, so that must be non-null on this
        // path.
        if (pointHistoryData == null)
        {
            labelName.text = userListData.char_name;
            numberLv.Value = userListData.level;
            // In Send mode RenewTime reads statusData.time, so a Send row has to be built through
            // the FriendStatusData overload.
            RenewTime(); // menuで要求,履歴で変化する システム時間
            labelStudentId.text = string.Empty + userListData.identification_key;

            // Bond points exist only on a friend status, so a row built from a bare user record
            // shows 0.
            var blValue = 0;
            if (statusData != null)
            {
                blValue = statusData.bond_point;
            }

            labelBondValue.text = string.Empty + blValue;

            // Wraps the introduction to width 570 on the comment label and keeps only the first
            // line. If wrapping produced more lines, the ellipsis text is appended; for example, a
            // three-line result shows line one followed by the ellipsis.
            tempString = MenuUtility.WrapText(userListData.introduction_text, labelComment, 570, false);
            var strs = tempString.Split('\n');
            if (strs.Length > 1)
            {
                strs[0] += MenuUtility.GetText("C_MENU_COMMON_THREE_ELLIPSES");
            }

            labelComment.text = strs[0];

            // The sprite name is "Class" followed by the numeric class id, so a class id of 3
            // gives "Class3".
            tempString = "Class" + (int)userListData.class_id;
            MenuUtility.ChangeSpriteTexture(spriteClass, tempString);
        }
        else
        {
            labelName.text = pointHistoryData.target_user_name;
            numberLv.Value = pointHistoryData.target_user_level;
            // A history entry carries no student id, bond or introduction, so these labels are
            // cleared.
            labelStudentId.text = string.Empty;
            labelBondValue.text = string.Empty;
            labelComment.text = string.Empty;

            tempString = "Class" + (int)pointHistoryData.target_user_class_id;
            MenuUtility.ChangeSpriteTexture(spriteClass, tempString);

            RenewTime(pointHistoryData.action_type, pointHistoryData.created_at);
            // Both history buttons are switched on here. The mail button may be made untouchable
            // further down.
            buttonHistoryLike.gameObject.SetActive(true);
            buttonHistoryMail.gameObject.SetActive(true);

            // Three spaces separate point entries that share one label.
            var strBlank = "   ";
            // History rows put class points and friend points on the top label and bond points on
            // the bottom label, each only when above zero. For example, cp 5, fp 0 and bond 2 show
            // only the class-point text on top and only the bond text below, each followed by the
            // three-space gap.
            if (mode == Mode.History)
            {
                tempString = string.Empty;

                if (pointHistoryData.point_detail.cp > 0)
                {
                    tempString += MenuUtility.GetText("C_MENU_FRIENDLIST_CLASSPOINT", pointHistoryData.point_detail.cp) + strBlank;
                }

                if (pointHistoryData.point_detail.fp > 0)
                {
                    tempString += MenuUtility.GetText("C_MENU_FRIENDLIST_FRIENDPOINT", pointHistoryData.point_detail.fp) + strBlank;
                }

                labelHistoryTop.text = tempString;

                //-----

                tempString = string.Empty;

                if (pointHistoryData.point_detail.bond > 0)
                {
                    tempString += MenuUtility.GetText("C_MENU_FRIENDLIST_BOND", pointHistoryData.point_detail.bond) + strBlank;
                }

                labelHistoryBottom.text = tempString;
            }

            // ComingHistory rows show the greeting on the top label, or an empty string when it is
            // null. labelHistoryBottom is not written on this path.
            if (mode == Mode.ComingHistory)
            {
                tempString = string.Empty;

                if (pointHistoryData.greeting_text != null)
                {
                    tempString = pointHistoryData.greeting_text;
                }

                labelHistoryTop.text = tempString;
            }


            // For a non-friend, the mail button is made untouchable and greyed, but only when it
            // has a MenuButtonSetterSimple. Without one, it is left unchanged.
            var setter = buttonHistoryMail.GetComponent<MenuButtonSetterSimple>();
            if (!isFriend)
            {
                if (setter != null)
                {
                    setter.SetTouch(false);
                    MenuUtility.SetColorRGB(spriteButtonHistoryMail, .5f, .5f, .5f);
                }
            }
        }

        //-----

        var mbs = spriteButtonConfirm.transform.parent.gameObject.GetComponent<MenuButtonSetterSimple>();
        // The confirm and request buttons keep their setters on each sprite's parent object. They
        // are initialised here, before RenewDisp recolours the sprites.
        if (mbs != null)
        {
            mbs.Init();
        }

        mbs = spriteButtonRequest.transform.parent.gameObject.GetComponent<MenuButtonSetterSimple>();
        if (mbs != null)
        {
            mbs.Init();
        }

        // Called last so the button tints reflect the data just assigned.
        RenewDisp();
    }

    /// <summary>
    /// Can be called again after the friend lists change, to re-evaluate the button states. When
    /// the current content is not a MenuContentBase, only the student-id group is updated.
    /// </summary>
    internal void RenewDisp()
    {
        // The student-id group shows for Receive, Send, Search and Mail, and also for Max.
        groupStudentId.SetActive(mode != Mode.List && mode != Mode.History && mode != Mode.ComingHistory);

        // contentによる表示更新
        var content = MenuUtility.GetNowMenuContent() as MenuContentBase;
        if (content != null)
        {
            // History modes skip the confirm and request checks, so their blocking keys keep
            // whatever they held before; on a new row that is null.
            if (mode != Mode.History && mode != Mode.ComingHistory)
            {
                strKeyCantConfirm = null;
                // The count reaching the limit, not exceeding it, already blocks confirm: with a
                // limit of 50, a 50th existing friend blocks it.
                if (content.friendData.friends.Count >= FriendListContent.MaxFriendNum)
                {
                    strKeyCantConfirm = "C_MESSAGE_RESULT_REASON_FRIENDSHIP_ACCEPTED_COUNT_MAX_EXCEEDED";
                }

                var blValue = 1f;
                if (strKeyCantConfirm != null)
                {
                    blValue = 0.5f;
                }

                MenuUtility.SetColorRGB(spriteButtonConfirm, blValue, blValue, blValue);

                //--------

                strKeyCantRequest = null;

                // Blocking reasons are tested in this order and the first match wins: inviting
                // list full, then the user already in the friend list, the inviting list, or the
                // invited list.
                if (content.friendData.inviting.Count >= FriendListContent.MaxFriendInvitingNum)
                {
                    strKeyCantRequest = "C_MESSAGE_RESULT_REASON_FRIENDSHIP_PROPOSING_COUNT_MAX_EXCEEDED";
                }
                else if (content.CheckFriendDataFriend(userListData.id))
                {
                    strKeyCantRequest = "C_MESSAGE_RESULT_REASON_FRIENDSHIP_ALREADY_ACCEPTED";
                }
                else if (content.CheckFriendDataInviting(userListData.id))
                {
                    strKeyCantRequest = "C_MESSAGE_RESULT_REASON_FRIENDSHIP_ALREADY_PROPOSING";
                }
                else if (content.CheckFriendDataInvited(userListData.id))
                {
                    strKeyCantRequest = "C_MESSAGE_RESULT_REASON_FRIENDSHIP_ALREADY_PROPOSED";
                }

                // A blocked button is drawn at half brightness but stays clickable; its handler
                // shows the reason dialog instead of forwarding.
                blValue = 1f;
                if (strKeyCantRequest != null)
                {
                    blValue = 0.5f;
                }

                MenuUtility.SetColorRGB(spriteButtonRequest, blValue, blValue, blValue);
            }

            // ライク
            RenewButtonLike();
        }
    }

    /// <summary>
    /// A negative result from LikeEnableCheck greys both the list like button and the history like
    /// button, so the two always share one tint. RenewDisp calls this for every mode.
    /// </summary>
    internal void RenewButtonLike()
    {
        //ライク
        var blValue = 1f;
        if (MenuUtility.LikeEnableCheck(this) < 0)
        {
            blValue = 0.5f;
        }

        // ライクのスプライトの色を変更
        MenuUtility.SetColorRGB(spriteButtonLike, blValue, blValue, blValue);
        MenuUtility.SetColorRGB(spriteButtonHistoryLike, blValue, blValue, blValue);
    }

    /// <summary>
    /// Send rows use the "uiDemand" title and the time from statusData. Every other mode uses the
    /// "uiLogin" title and userListData.logged_in_at.
    /// </summary>
    internal void RenewTime()
    {
        var rt = string.Empty;
        var rt2 = string.Empty;

        if (mode == Mode.Send)
        {
            rt = "uiDemand";
            rt2 = MenuUtility.GetBeforeTimeString(statusData.time);
        }
        else
        {
            rt = string.Empty;
            rt = "uiLogin";
            rt2 = MenuUtility.GetBeforeTimeString(userListData.logged_in_at);
        }

        MenuUtility.ChangeSpriteTexture(spriteTimeTitle, rt);
        labelTime.text = rt2;
    }

    /// <summary>
    /// Picks the title sprite from the history action type. Any other type leaves both the sprite
    /// name and the time text empty.
    /// </summary>
    internal void RenewTime(PointHistoryType type, UnixTimeForServer time)
    {
        var rt = string.Empty;
        var rt2 = string.Empty;

        if (type == PointHistoryType.Like)
        {
            rt = "uiTimeStampNice";
            rt2 = MenuUtility.GetBeforeTimeString(time);
        }
        else if (type == PointHistoryType.Battle)
        {
            rt = "uiTimeStampFriend";
            rt2 = MenuUtility.GetBeforeTimeString(time);
        }
        else if (type == PointHistoryType.HomeComimng)
        {
            rt = "uiTimeStampComing";
            rt2 = MenuUtility.GetBeforeTimeString(time);
        }

        MenuUtility.ChangeSpriteTexture(spriteTimeTitle, rt);
        labelTime.text = rt2;
    }

    /// <summary>
    /// Each handler forwards through SendMessage using a fixed method name per button, passing this
    /// row. With no target set, the click does nothing.
    /// </summary>
    internal void OnClick()
    {
        _Log.W("MenuRecordFriend.OnClick() S");

        if (clickEventTarget != null)
        {
            clickEventTarget.SendMessage("OnClickMenuRecordFriend", this);
        }

        _Log.W("MenuRecordFriend.OnClick() E");
    }

    /// <summary>
    /// Coroutine. If RenewDisp recorded a blocking reason, it shows that text in a dialog, waits
    /// until the dialog finishes and destroys it, and the request is not forwarded.
    /// </summary>
    internal IEnumerator OnClickButtonRequest()
    {
        _Log.W("MenuRecordFriend.OnClickButtonRequest() S");

        if (strKeyCantRequest != null)
        {
            var dialog = MenuSimpleDialog.Create(MenuUtility.GetText(strKeyCantRequest));
            yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
            MenuUtility.Destroy(dialog.gameObject);
        }
        else if (clickEventTarget != null)
        {
            clickEventTarget.SendMessage("OnClickMenuRecordFriendButtonRequest", this);
        }

        _Log.W("MenuRecordFriend.OnClickButtonRequest() E");
    }

    internal void OnClickButtonWithdraw()
    {
        _Log.W("MenuRecordFriend.OnClickButtonWithdraw() S");

        if (clickEventTarget != null)
        {
            clickEventTarget.SendMessage("OnClickMenuRecordFriendButtonWithdraw", this);
        }

        _Log.W("MenuRecordFriend.OnClickButtonWithdraw() E");
    }

    /// <summary>
    /// Follows the same pattern as the request button, but uses the confirm blocking key.
    /// </summary>
    internal IEnumerator OnClickButtonConfirm()
    {
        _Log.W("MenuRecordFriend.OnClickButtonConfirm() S");

        if (strKeyCantConfirm != null)
        {
            var dialog = MenuSimpleDialog.Create(MenuUtility.GetText(strKeyCantConfirm));
            yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
            MenuUtility.Destroy(dialog.gameObject);
        }
        else if (clickEventTarget != null)
        {
            clickEventTarget.SendMessage("OnClickMenuRecordFriendButtonConfirm", this);
        }

        _Log.W("MenuRecordFriend.OnClickButtonConfirm() E");
    }

    internal void OnClickButtonReject()
    {
        _Log.W("MenuRecordFriend.OnClickButtonReject() S");

        if (clickEventTarget != null)
        {
            clickEventTarget.SendMessage("OnClickMenuRecordFriendButtonReject", this);
        }

        _Log.W("MenuRecordFriend.OnClickButtonReject() E");
    }

    /// <summary>
    /// Written as a coroutine, but it forwards immediately and ends. It does not check the like
    /// state itself.
    /// </summary>
    internal IEnumerator OnClickButtonLike()
    {
        _Log.W("MenuRecordFriend.OnClickButtonLike() S");

        if (clickEventTarget != null)
        {
            clickEventTarget.SendMessage("OnClickMenuRecordFriendButtonLike", this);
        }

        _Log.W("MenuRecordFriend.OnClickButtonLike() E");
        yield break;
    }

    internal void OnClickButtonMail()
    {
        _Log.W("MenuRecordFriend.OnClickButtonMail() S");

        if (clickEventTarget != null)
        {
            clickEventTarget.SendMessage("OnClickMenuRecordFriendButtonMail", this);
        }

        _Log.W("MenuRecordFriend.OnClickButtonMail() E");
    }

    internal void OnClickButtonMailCreate()
    {
        _Log.W("MenuRecordFriend.OnClickButtonMailCreate() S");

        if (clickEventTarget != null)
        {
            clickEventTarget.SendMessage("OnClickMenuRecordFriendButtonMailCreate", this);
        }

        _Log.W("MenuRecordFriend.OnClickButtonMailCreate() E");
    }
}
