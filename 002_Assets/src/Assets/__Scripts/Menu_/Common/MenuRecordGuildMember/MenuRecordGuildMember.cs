/*
 * Builds one guild member row from a GuildUserData record; its userListData supplies the name,
 * level, class and login time. Init chooses between a joined-member layout (title, badge and
 * contribution) and a non-member layout (student id and a one-line introduction). It hides the
 * like button on the current user's own row, then calls RenewDisp. RenewDisp greys the like button
 * when liking is not possible. When the current content is a GuildContent whose joined list is
 * full, it records a message key, and the accept button then shows a dialog instead of forwarding
 * the click by SendMessage.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
internal sealed class MenuRecordGuildMember : MenuRecordBase
{
    internal static readonly string PREFAB_NAME = "Menu/Common/MenuRecordGuildMember/MenuRecordGuildMember";
    
    /// <summary>
    /// UserId, GuildTitle and Contribute read guildUserData.memberData, so Init must have run with
    /// data before they are used.
    /// </summary>
    internal int UserId
    {
        get { return guildUserData.memberData.user_id; }
    }

    internal string Name
    {
        get { return userListData.char_name; }
    }

    internal bool IsGuildJoin
    {
        get { return isGuildJoin; }
    }

    internal string GuildTitle
    {
        get { return guildUserData.memberData.title_id; }
    }

    internal int Level
    {
        get { return userListData.level; }
    }
    
    /// <summary>
    /// Returns a new default UnixTimeForServer, not null, when the user data or its login time is
    /// missing.
    /// </summary>
    internal UnixTimeForServer LoginAt
    {
        get
        {
            var rt = new UnixTimeForServer();
            if (userListData != null && userListData.logged_in_at != null)
            {
                rt = userListData.logged_in_at;
            }

            return rt;
        }
    }
    
    internal long Contribute
    {
        get { return guildUserData.memberData.total_guild_point; }
    }

    [SerializeField]
    private UnityEngine.GameObject groupJoin;   // 参加メンバー
    [SerializeField]
    private UnityEngine.GameObject groupFree;   // 勧誘メンバー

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
    private UILabel labelStudentId;

    [SerializeField]
    private UISprite spriteGuildTitleMark;  // ギルド役職マーク
    [SerializeField]
    private UILabel labelGuildTitle;        // ギルド役職
    [SerializeField]
    private UILabel labelContribute;        // 貢献度
    [SerializeField]
    private MenuButtonSetterSimple buttonLike;
    [SerializeField]
    private UISprite spriteButtonLike;      // いいね
    [SerializeField]
    private UISprite spriteButtonAccept;    // 承諾
    [SerializeField]
    private UISprite spriteButtonRequest;   // 勧誘

    private GuildUserData guildUserData;
    private UserListData userListData;     // 数値取得用参照ポインター
    private bool isGuildJoin;
    /// <summary>
    /// Set by RenewDisp. Null lets accept be forwarded; otherwise it is the key of the message
    /// shown in a dialog.
    /// </summary>
    private string strKeyCantAccept;

    internal static MenuRecordGuildMember Create(GameObject parent)
    {
        return MenuUtility.CreateFromPrefab<MenuRecordGuildMember>(parent, PREFAB_NAME);
    }

    internal void Init(GuildUserData guildUserData, GameObject clickEventTarget)
    {
        base.Init(clickEventTarget);

        this.guildUserData = guildUserData;
        userListData = this.guildUserData.userListData;
        
        // isGuildJoin comes from the member state. It decides which group is shown and which
        // labels are filled.
        isGuildJoin = false;
        if (this.guildUserData != null)
        {
            isGuildJoin = this.guildUserData.memberData.state.IsJoin();
        }

        groupJoin.SetActive(isGuildJoin);
        groupFree.SetActive(!isGuildJoin);

        labelName.text = userListData.char_name;
        numberLv.Value = userListData.level;
        
        RenewTime();
        var tempString = "Class" + (int)userListData.class_id;
        MenuUtility.ChangeSpriteTexture(spriteClass, tempString);

        // Only non-members show the student id and the introduction. The introduction is cut to
        // its first wrapped line at width 570, with the ellipsis text appended when it wraps
        // further.
        if (!isGuildJoin)
        {
            labelStudentId.text = string.Empty + userListData.identification_key;

            tempString = MenuUtility.WrapText(userListData.introduction_text, labelComment, 570, false);
            var strs = tempString.Split('\n');
            if (strs.Length > 1)
            {
                strs[0] += MenuUtility.GetText("C_MENU_COMMON_THREE_ELLIPSES");
            }

            labelComment.text = strs[0];
        }
        
        if (isGuildJoin)
        {
            // ギルド関連
            var data = this.guildUserData.memberData;

            // A leader shows the name of title record 1 and a sub-leader the name of record 2 from
            // GuildTitleDatabase. Any other member shows title_id directly; leader takes
            // precedence if both flags are set.
            var isLeader = data.leader == Bool.True;
            var isSubLeader = data.sub_leader == Bool.True;
            var isTitle = isLeader || isSubLeader;

            //ギルド役職
            if (isLeader)
            {
                tempString = Database<GuildTitleDatabase, GuildTitleData>.Get(1).name;
            }
            else if (isSubLeader)
            {
                tempString = Database<GuildTitleDatabase, GuildTitleData>.Get(2).name;
            }
            else
            {
                tempString = data.title_id;
            }

            labelGuildTitle.text = tempString;

            // A titled member's label moves to x 32, leaving room for the badge; everyone else
            // sits at x 0.
            var posX = 0f;
            if (isTitle)
            {
                posX = 32f;
            }

            MenuUtility.SetLocalPositionX(labelGuildTitle.gameObject, posX);

            //ギルド貢献度
            labelContribute.text = string.Empty + Contribute;

            // Untitled members keep the sprite name "dummy", but for them the badge object is
            // hidden at the end of this block.
            tempString = "dummy";
            if (isLeader)
            {
                tempString = "BadgeGuildLeader";
            }
            else if (isSubLeader)
            {
                tempString = "BadgeGuildSubLeader";
            }

            MenuUtility.ChangeSpriteTexture(spriteGuildTitleMark, tempString);
            spriteGuildTitleMark.gameObject.SetActive(isTitle);
        }


        // The accept and request setters live on each sprite's parent object and are initialised
        // before RenewDisp recolours the sprites.
        var mbs = spriteButtonAccept.transform.parent.gameObject.GetComponent<MenuButtonSetterSimple>();
        if (mbs != null)
        {
            mbs.Init();
        }

        mbs = spriteButtonRequest.transform.parent.gameObject.GetComponent<MenuButtonSetterSimple>();
        if (mbs != null)
        {
            mbs.Init();
        }

        // The like button is hidden when the row's user id equals the current user's id from
        // GameManager.UserData.
        var isSelf = UserId == GameManager.UserData.ReferenceValue.id;
        buttonLike.gameObject.SetActive(!isSelf);

        RenewDisp();
    }

    /// <summary>
    /// The like tint is updated whatever the current content is. The accept check runs only when
    /// the content is a GuildContent.
    /// </summary>
    internal void RenewDisp()
    {
        var content = MenuUtility.GetNowMenuContent() as GuildContent;

        //ライク
        var blValue = 1f;
        if (MenuUtility.LikeEnableCheck(this) < 0)
        {
            blValue = 0.5f;
        }

        // ライクのスプライトの色を変更
        MenuUtility.SetColorRGB(spriteButtonLike, blValue, blValue, blValue);

        // 承諾
        blValue = 1f;
        strKeyCantAccept = null;

        // The count reaching MemberNumMax already blocks accept: with a limit of 20, 20 joined
        // members block it and 19 do not.
        if (content != null && content.ListMemberJoin.Count >= content.MemberNumMax)
        {
            strKeyCantAccept = "C_MESSAGE_RESULT_REASON_GUILD_MAX_MEMBER_COUNT_EXCEEDED";
        }

        if (strKeyCantAccept != null)
        {
            blValue = 0.5f;
        }

        MenuUtility.SetColorRGB(spriteButtonAccept, blValue, blValue, blValue);
    }

    /// <summary>
    /// Always uses the "uiLogin" title and userListData.logged_in_at; there is no mode-dependent
    /// branch here.
    /// </summary>
    internal void RenewTime()
    {
        var rt = string.Empty;
        var rt2 = string.Empty;

        
        rt = "uiLogin";
        rt2 = MenuUtility.GetBeforeTimeString(userListData.logged_in_at);
        

        MenuUtility.ChangeSpriteTexture(spriteTimeTitle, rt);
        labelTime.text = rt2;
    }

    internal void OnClick()
    {
        _Log.W("MenuRecordGuildMember.OnClick() S");

        if (clickEventTarget != null)
        {
            clickEventTarget.SendMessage("OnClickMenuRecordGuildMember", this);
        }

        _Log.W("MenuRecordGuildMember.OnClick() E");
    }

    /// <summary>
    /// Written as a coroutine, but it forwards at once and ends without checking the like state.
    /// </summary>
    internal IEnumerator OnClickButtonLike()
    {
        _Log.W("MenuRecordGuildMember.OnClickButtonLike() S");

        if (clickEventTarget != null)
        {
            clickEventTarget.SendMessage("OnClickMenuRecordGuildMemberButtonLike", this);
        }

        _Log.W("MenuRecordGuildMember.OnClickButtonLike() E");
        yield break;
    }

    /// <summary>
    /// If RenewDisp recorded a blocking key, this shows that message in a dialog, waits for it and
    /// destroys it. Otherwise it forwards the accept to the click target.
    /// </summary>
    internal IEnumerator OnClickButtonAccept()
    {
        _Log.W("MenuRecordGuildMember.OnClickButtonAccept() S");

        if (strKeyCantAccept != null)
        {
            var dialog = MenuSimpleDialog.Create(MenuUtility.GetText(strKeyCantAccept));
            yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
            MenuUtility.Destroy(dialog.gameObject);
        }
        else if (clickEventTarget != null)
        {
            clickEventTarget.SendMessage("OnClickMenuRecordGuildMemberButtonAccept", this);
        }

        _Log.W("MenuRecordGuildMember.OnClickButtonAccept() E");
    }

    internal void OnClickButtonReject()
    {
        _Log.W("MenuRecordGuildMember.OnClickButtonReject() S");

        if (clickEventTarget != null)
        {
            clickEventTarget.SendMessage("OnClickMenuRecordGuildMemberButtonReject", this);
        }

        _Log.W("MenuRecordGuildMember.OnClickButtonReject() E");
    }
}
