/*
 * Draws a menu title bar: a base image with two gear sprites that spin every frame, a title shown
 * either as an atlas sprite or as a text label, and up to three columns that can each show a
 * currency, a count against a limit, a message, a day count, a ranking rank or a button. A derived
 * type calls Init with the receiver for button clicks and an array of Data layouts. The owner then
 * pushes counters through the Set… methods, and Renew(index) picks one layout and rebuilds every
 * column from those counters and from game-wide user data. Show and hide go through the MenuTween
 * behind the IMenuDisp methods, and each button click is forwarded to the target object by
 * SendMessage. The counters only reach the screen on the next Renew, so the setters must run
 * before it.
 */
using System;
using UnityEngine;

// タイトルバークラス
[Serializable]
class MenuTitleBase
    : MonoBehaviour, IMenuDisp
{
    #region パブリック静的変数

    // ランキング自分値
    internal static readonly long RankingSelfMax = 9999999999;
    // ランキングイン編成値
    internal static readonly int RankingInTeamMax = 99;
    // ランキング編成値
    internal static readonly int RankingTeamMax = 999999;
    // カラム表示数
    internal static readonly int ColumnDispMax = 3;

    #endregion パブリック静的変数

    #region インスペクタ用プライベート変数

    // メニュー切り替え制御クラス
    [SerializeField]
    private MenuTween menuTween;
    // バーのBase画像
    [SerializeField]
    private UISprite spriteBase;
    // バーのタイトル画像
    [SerializeField]
    private UISprite spriteTitle;
    // バーのタイトルラベル
    [SerializeField]
    private UILabel labelTitle;
    // バーの歯車画像
    [SerializeField]
    private UISprite spriteWheelL;
    // バーの歯車画像
    [SerializeField]
    private UISprite spriteWheelS;
    // バーの金額△表示パーツ
    [SerializeField]
    private GameObject groupAmount1;
    // バーの金額△表示パーツ
    [SerializeField]
    private GameObject groupAmount2;
    // バーの金額△表示パーツ
    [SerializeField]
    private GameObject groupAmount3;
    // 金額△名前ラベル
    [SerializeField]
    private UILabel labelName1;
    // 金額△名前ラベル
    [SerializeField]
    private UILabel labelMessage1;
    // 金額△金額ラベル
    [SerializeField]
    private UILabel labelValueAmount1;
    // 金額△金額ラベル
    [SerializeField]
    private UILabel labelValueMoney1;
    // 金額△Base画像
    [SerializeField]
    private UISprite spriteBase1;
    // 金額△button画像
    [SerializeField]
    private UISprite spriteButton1;
    // 金額△アイコン画像
    [SerializeField]
    private UISprite spriteIcon1;
    // 金額△ボタン定義クラス
    [SerializeField]
    private MenuButtonSetterSimple menuButton1;
    // 金額△名前ラベル
    [SerializeField]
    private UILabel labelName2;
    /// <summary>
    /// Message label of the second column; it is filled by SetDispTypeMessage and shown only when
    /// that column's message flag is set in Renew.
    /// </summary>
    [SerializeField]
    private UILabel labelMessage2;
    // 金額△金額ラベル
    [SerializeField]
    private UILabel labelValueAmount2;
    // 金額△金額ラベル
    [SerializeField]
    private UILabel labelValueMoney2;
    // 金額△Base画像
    [SerializeField]
    private UISprite spriteBase2;
    // 金額△button画像
    [SerializeField]
    private UISprite spriteButton2;
    // 金額△アイコン画像
    [SerializeField]
    private UISprite spriteIcon2;
    // 金額△ボタン定義クラス
    [SerializeField]
    private MenuButtonSetterSimple menuButton2;
    // 金額△名前ラベル
    [SerializeField]
    private UILabel labelName3;
    /// <summary>
    /// Message label of the third column; it is filled by SetDispTypeMessage and shown only when
    /// that column's message flag is set in Renew.
    /// </summary>
    [SerializeField]
    private UILabel labelMessage3;
    // 金額△金額ラベル
    [SerializeField]
    private UILabel labelValueAmount3;
    // 金額△金額ラベル
    [SerializeField]
    private UILabel labelValueMoney3;
    // 金額△Base画像
    [SerializeField]
    private UISprite spriteBase3;
    // 金額△button画像
    [SerializeField]
    private UISprite spriteButton3;
    // 金額△アイコン画像
    [SerializeField]
    private UISprite spriteIcon3;
    // 金額△ボタン定義クラス
    [SerializeField]
    private MenuButtonSetterSimple menuButton3;

    #endregion インスペクタ用プライベート変数

    #region プライベート変数

    // メッセージのフォントサイズの幅
    private int messageFontSizeW = 35;
    // メッセージのフォントサイズの高さ
    private int messageFontSizeH = 40;

    // 動的バー画像名（上部白Base）
    private string strTexName1BaseL = "BaseL";
    // 動的バー画像名（下部赤Base）
    private string strTexName1BaseS = "BaseS";
    // 動的バー画像名（上部歯車）
    private string strTexName1WheelL = "WheelL";
    // 動的バー画像名（下部歯車）
    private string strTexName1WheelS = "WheelS";
    // 動的バー画像名（上部白Base）
    private string strTexName2BaseL = "BaseL2";
    // 動的バー画像名（下部赤Base）
    private string strTexName2BaseS = "BaseS2";
    // 動的バー画像名（上部歯車）
    private string strTexName2WheelL = "WheelL2";
    // 動的バー画像名（下部歯車）
    private string strTexName2WheelS = "WheelS2";
    // 動的バー画像名（上部白Base）
    private string strTexName3BaseL = "BaseL3";
    // 動的バー画像名（下部赤Base）
    private string strTexName3BaseS = "BaseS3";
    // 動的バー画像名（上部歯車）
    private string strTexName3WheelL = "WheelL3";
    // 動的バー画像名（下部歯車）
    private string strTexName3WheelS = "WheelS3";

    // ターゲットオブジェクト
    private GameObject targetObject;
    // 表示データ郡
    private Data[] datas;
    // 現在の表示データ
    private Data nowData;
    // 現在のフレンド数
    private int friendNow = 0;
    // デッキコスト数
    private int costNow = 0;
    // デッキコスト数
    private int costMax = 0;
    // 現在のメール受信数
    private int mailReceiveNow = 0;
    // 現在のメール送信数
    private int mailSendNow = 0;
    // 投票日数
    private int voteDay = 0;
    // 現在の出席日数
    private int atendedDays = 0;
    // 現在のキャンペーン開催中日数
    private int campaignDays;
    // ランキング順位
    private int rankingRank;
    // ランキングに参加してないか？
    private bool rankingNoJoin = false;
    // 受取BOXの数
    private int presentBoxNum;

    /// <summary>
    /// Optional extra atlas passed to Init. Renew searches it first when the title sprite's current
    /// atlas lacks the requested name.
    /// </summary>
    private UIAtlas titleExAtlas = null;
    /// <summary>
    /// Atlas the title sprite held when Init ran. Renew uses it as the last atlas to search for a
    /// title sprite name.
    /// </summary>
    private UIAtlas defaultTitleAtlas = null;

    // 招待ＩＤ
    private string strInvitationId = string.Empty;

    #endregion プライベート変数

    #region プロパティ

    /// <summary>
    /// Exposes the tween that runs this bar's show and hide animation, so callers can drive or
    /// query it directly.
    /// </summary>
    internal MenuTween Tween
    {
        get
        {
            return this.menuTween;
        }
    }

    /// <summary>
    /// Exposes the first column's button sprite; Renew turns it on only for columns that end up
    /// with a button.
    /// </summary>
    internal UISprite SpriteButton1
    {
        get
        {
            return this.spriteButton1;
        }
    }

    /// <summary>
    /// Exposes the second column's button sprite, which SetDispTypeButton fills from the layout's
    /// second parameter.
    /// </summary>
    internal UISprite SpriteButton2
    {
        get
        {
            return this.spriteButton2;
        }
    }

    /// <summary>
    /// Exposes the third column's button sprite, which SetDispTypeButton fills from the layout's
    /// third parameter.
    /// </summary>
    internal UISprite SpriteButton3
    {
        get
        {
            return this.spriteButton3;
        }
    }
    #endregion プロパティ

    #region パブリックメソッド

    /// <summary>
    /// Short form for callers without an extra title atlas; it passes null, so Renew never searches
    /// an extra atlas for this bar.
    /// </summary>
    protected void Init(GameObject targetObject, Data[] datas)
    {
        Init(targetObject, null, datas);
    }

    /// <summary>
    /// Sets up the bar before its first Renew. It stores the click receiver and the extra atlas,
    /// records the title sprite's current atlas as the default, and hides both title widgets.
    /// </summary>
    protected void Init(GameObject targetObject, UIAtlas titleExAtlas, Data[] datas)
    {
        this.targetObject = targetObject;
        this.titleExAtlas = titleExAtlas;

        // Captured here because Renew may later swap spriteTitle's atlas. This copy keeps the
        // atlas the sprite started with, so its names can still be found later.
        this.defaultTitleAtlas = spriteTitle.atlas;

        {
            // The layout array is kept from the first Init only. A second Init with another array
            // still replaces the target and atlases, but Renew keeps indexing the first array.
            if (this.datas == null)
            {
                this.datas = datas;
            }
        }

        // Clearing the text also matters for Renew, which shows the title label only when its text
        // is non-empty. After Init that holds only once SetTitleText has run.
        labelTitle.text = string.Empty;
        labelTitle.gameObject.SetActive(false);
        spriteTitle.gameObject.SetActive(false);
    }

    /// <summary>
    /// 表示更新
    /// </summary>
    internal void Renew(int dataIdx)
    {
        // Throws if dataIdx is outside the array given to the first Init. A null slot is allowed
        // and returns at once, leaving nowData null, and that makes ReqDisp do nothing and the
        // IsDisp…End checks report done.
        this.nowData = datas[dataIdx];
        if (nowData == null)
        {
            return;
        }

        // 表示
        this.gameObject.SetActive(true);

        {
            // Baseファイル名の決定
            string fileName = strTexName1BaseL;
            // Maps baseType to the base image name: 1 gives BaseS, 2 gives BaseL2, 3 gives BaseS2,
            // 4 gives BaseL3, 5 gives BaseS3, and 0 or any other value keeps BaseL. For example,
            // baseType 3 selects "BaseS2".
            if (nowData.baseType == 1)
            {
                fileName = strTexName1BaseS;
            }
            if (nowData.baseType == 2)
            {
                fileName = strTexName2BaseL;
            }
            if (nowData.baseType == 3)
            {
                fileName = strTexName2BaseS;
            }
            if (nowData.baseType == 4)
            {
                fileName = strTexName3BaseL;
            }
            if (nowData.baseType == 5)
            {
                fileName = strTexName3BaseS;
            }

            // 画像変更
            MenuUtility.ChangeSpriteTexture(spriteBase, fileName);
        }

        {
            // Wheelファイル名の決定
            string fileNameWheelL = strTexName1WheelL;
            string fileNameWheelS = strTexName1WheelS;
            // Gear sets go by ranges, not exact values: below 2 uses set one, 2 and 3 use set two,
            // and 4 and up use set three. For example, baseType 3 gives WheelL2 and WheelS2, and
            // baseType 7 gives base BaseL with WheelL3 and WheelS3.
            if (nowData.baseType >= 2)
            {
                fileNameWheelL = strTexName2WheelL;
                fileNameWheelS = strTexName2WheelS;
            }

            // This check must come after the ≥2 test so that it overrides it; the later assignment
            // wins for baseType 4 and higher.
            if (nowData.baseType >= 4)
            {
                fileNameWheelL = strTexName3WheelL;
                fileNameWheelS = strTexName3WheelS;
            }

            // 画像変更
            MenuUtility.ChangeSpriteTexture(spriteWheelL, fileNameWheelL);
            MenuUtility.ChangeSpriteTexture(spriteWheelS, fileNameWheelS);
        }
        
        // 一旦タイトルは隠しておく
        labelTitle.gameObject.SetActive(false);
        // Both title widgets are hidden first so that a title from the previous Renew never stays
        // on screen when the new layout has none.
        spriteTitle.gameObject.SetActive(false);

        // タイトル
        if (!string.IsNullOrEmpty(nowData.strTitleName))
        {
            spriteTitle.gameObject.SetActive(true);
            // Defaults to the sprite's current atlas, so if no atlas below holds the name, the
            // sprite keeps its atlas and only its sprite name changes.
            var targetAtlas = this.spriteTitle.atlas;

            // 最初は元のアトラスから探す
            if (this.spriteTitle.atlas.spriteList.Find(x => x.name == nowData.strTitleName) == null) {

                // Search order when the current atlas lacks the name: the extra atlas from Init,
                // then the atlas of the menu content MenuUtility reports as current, then the
                // default atlas recorded in Init. The first atlas whose sprite list holds the name
                // wins.
                var nowMenuContent = MenuUtility.GetNowMenuContent();

                if (this.titleExAtlas != null && this.titleExAtlas.spriteList.Find(x => x.name == nowData.strTitleName) != null)
                {
                    // このコンテンツ用タイトルをはめ込む
                    targetAtlas = this.titleExAtlas;
                }
                else if (nowMenuContent != null && nowMenuContent.atlas != null && nowMenuContent.atlas.spriteList.Find(x => x.name == nowData.strTitleName) != null)
                {
                    // コンテンツ側のアトラスにあればからめて持ってくる
                    targetAtlas = nowMenuContent.atlas;
                }
                else if (this.defaultTitleAtlas != null && this.defaultTitleAtlas.spriteList.Find(x => x.name == nowData.strTitleName) != null)
                {
                    // 最後に共有アトラスから拾得する
                    targetAtlas = this.defaultTitleAtlas;
                }
            }

            // Applies the chosen atlas and sprite name, then moves the title sprite to the
            // layout's titleX. Any SetTitleX call made earlier is overridden here.
            MenuUtility.ChangeSpriteAtlas(spriteTitle, targetAtlas, nowData.strTitleName);
            MenuUtility.SetLocalPositionX(spriteTitle.gameObject, nowData.titleX);
        }
        // タイトルラベル
        else if (!string.IsNullOrEmpty(labelTitle.text))
        {
            // Reached only when the layout has no sprite title. A label text set through
            // SetTitleText survives each Renew and is shown again here.
            labelTitle.gameObject.SetActive(true);
        }

        // User data read once for the currency columns; it must be available before Renew runs.
        UserData userData = GameManager.UserData.ReferenceValue;

        // Five parallel flag arrays, indexed by column 0 to 2. Each case in the loop marks which
        // widgets its column uses, and the passes after the loop switch each widget on or off from
        // these flags alone.
        bool[] blValMoney = new bool[]
        {
            false,
            false,
            false
        };
        bool[] blValAmount = new bool[]
        {
            false,
            false,
            false
        };
        bool[] blValMessage = new bool[]
        {
            false,
            false,
            false
        };
        bool[] blValButton = new bool[]
        {
            false,
            false,
            false
        };
        bool[] blValIcon = new bool[]
        {
            false,
            false,
            false
        };

        // カラム数分ループ
        for (int i = 0; i < ColumnDispMax; ++i)
        {
            // Column i reads type1, type2 or type3 from the current layout; ColumnDispMax is 3, so
            // the loop covers exactly the three widget sets.
            Data.DispType dispType;
            if (i == 0)
            {
                dispType = nowData.type1;
            }
            else if (i == 1)
            {
                dispType = nowData.type2;
            }
            else
            {
                dispType = nowData.type3;
            }

            switch (dispType)
            {
                // Skips the column entirely; no text or icon is written, and groupAmount for this
                // column is switched off after the loop.
                case Data.DispType.None:
                    continue;
                case Data.DispType.Crystal:
                    // "#,0" formats with the current culture's group separator and no decimals;
                    // for example 1234567 becomes "1,234,567".
                    SetDispTypeMoney(i, "AmountIconCrystal", string.Empty, userData.TotalCrystal.ToString("#,0"));
                    blValIcon[i] = true;
                    blValMoney[i] = true;
                    break;
                case Data.DispType.Gil:
                    SetDispTypeMoney(i, "AmountIconMoney", string.Empty, userData.gill.ToString("#,0"));
                    blValIcon[i] = true;
                    blValMoney[i] = true;
                    break;
                case Data.DispType.FriendPoint:
                    // Friend points are concatenated as plain digits, so unlike crystal and gil
                    // they get no group separators.
                    SetDispTypeMoney(i, "AmountIconFriend", string.Empty, string.Empty + userData.friend_point);
                    blValIcon[i] = true;
                    blValMoney[i] = true;
                    break;
                case Data.DispType.PurchaseExp:
                    SetDispTypeMoney(i, "AmountIconPurchaseExp", string.Empty, string.Empty + userData.PurchaseExp.ToString("#,0"));
                    blValIcon[i] = true;
                    blValMoney[i] = true;
                    break;
                case Data.DispType.AmountItem:
                    // アイテムはタイトル表示を消費アイテム合計に変更。
                    SetDispTypeAmount(i, "AmountIconItem", string.Empty, GameManager.ConsumableItems.ListItemCount, Database<GameConstantDatabase, GameConstantData>.Get("MAX_CONSUMABLE_ITEM_BOX_NUM").IntValue);
                    blValIcon[i] = true;
                    blValAmount[i] = true;
                    break;
                case Data.DispType.AmountMaterial:
                    // 素材はタイトル表示を素材合成合計に変更。
                    SetDispTypeAmount(i, "AmountIconMaterial", string.Empty, GameManager.MaterialItems.ListItemCount + GameManager.ItemSynthRecipes.ListItemCount, userData.item_box_num);
                    blValIcon[i] = true;
                    blValAmount[i] = true;
                    break;
                case Data.DispType.AmountEquip:
                    SetDispTypeAmount(i, "AmountIconEquip", string.Empty, GameManager.EquippableItems.ListItemCount, userData.item_box_num);
                    blValIcon[i] = true;
                    blValAmount[i] = true;
                    break;
                case Data.DispType.AmountAbility:
                    SetDispTypeAmount(i, "AmountIconAbility", string.Empty, GameManager.Abilities.ListItemCount, userData.ability_box_num);
                    blValIcon[i] = true;
                    blValAmount[i] = true;
                    break;
                case Data.DispType.AmountHouse:
                    SetDispTypeAmount(i, "AmountIconHouse", string.Empty, GameManager.HouseItems.ListItemCount, Database<GameConstantDatabase, GameConstantData>.Get("MAX_HOUSE_BOX_NUM").IntValue);
                    blValIcon[i] = true;
                    blValAmount[i] = true;
                    break;
                case Data.DispType.AmountFriend:
                    SetDispTypeAmount(i, "AmountIconFriend", string.Empty, friendNow, FriendListContent.MaxFriendNum);
                    blValIcon[i] = true;
                    blValAmount[i] = true;
                    break;
                case Data.DispType.AmountLooksChange:
                    // Counted per category and shown as a plain number with no limit, so it goes
                    // through the money layout rather than the now/max amount layout.
                    int looksChangeItemAcount = GameManager.GetCategoryItemCount(ConsumableItemCategory.LooksChange);
                    SetDispTypeMoney(i, "AmountIconLooksChange", string.Empty, looksChangeItemAcount.ToString());
                    blValIcon[i] = true;
                    blValMoney[i] = true;
                    break;
                case Data.DispType.PresentBox:
                    SetDispTypeAmount(i, "AmountIconPresentBox", string.Empty, presentBoxNum, ReceiptBoxContent.InboxRecordMax);
                    blValIcon[i] = true;
                    blValAmount[i] = true;
                    break;
                // No case body: the column writes nothing and sets no flags, yet its group stays
                // active after the loop because the type is not None.
                case Data.DispType.EventGachaItem:
                    break;
                case Data.DispType.Cost:
                    // A null icon name makes SetDispTypeAmount leave the icon alone, and the icon
                    // flag stays false, so only the name key text and costNow/costMax appear.
                    SetDispTypeAmount(i, null, "C_MENU_TITLEAMOUNT_COST", costNow, costMax);
                    blValAmount[i] = true;
                    break;
                case Data.DispType.MailReceive:
                    SetDispTypeAmount(i, null, "C_MENU_TITLEAMOUNT_MAIL_RECEIVE", mailReceiveNow, MailContent.HistoryRecordMax);
                    blValAmount[i] = true;
                    break;
                case Data.DispType.MailSend:
                    SetDispTypeAmount(i, null, "C_MENU_TITLEAMOUNT_MAIL_SEND", mailSendNow, MailContent.HistoryRecordMax);
                    blValAmount[i] = true;
                    break;
                case Data.DispType.FriendHistory:
                    // The fixed text is handed to SetDispTypeMessage, which also stores it into
                    // this column's strParam of the layout object.
                    SetDispTypeMessage(i, nowData, "最新の100件まで表示します");
                    blValMessage[i] = true;
                    break;
                case Data.DispType.FriendComingHistory:
                    SetDispTypeMessage(i, nowData, "最新の50件まで表示します");
                    blValMessage[i] = true;
                    break;
                case Data.DispType.NowClass:
                    blValMessage[i] = true;

                    // class_id is read from UserData.Value here, not from the ReferenceValue used
                    // above, and is turned into a sprite name such as "uiClass3" for class 3.
                    int nowClass = (int)GameManager.UserData.Value.class_id;

                    SetDispTypeMessage(i, nowData, MenuUtility.GetText("C_MENU_TITLEAMOUNT_CLASS"));

                    string spriteName = "uiClass" + nowClass;
                    SetDispTypeAmount(i, spriteName, string.Empty, friendNow, FriendListContent.MaxFriendNum);
                    blValIcon[i] = true;

                    break;
                case Data.DispType.NowPhase:
                    blValMessage[i] = true;

                    int phase = GameManager.GamePhase;
                    // The phase number is passed as a format argument to the localized text key.
                    SetDispTypeMessage(i, nowData, MenuUtility.GetText("C_MENU_TITLEAMOUNT_PHASE", phase));
                break;
                case Data.DispType.VoteDay:
                    blValMessage[i] = true;
                    // Trailing spaces are appended to the localized vote day text before it goes
                    // to the message label.
                    SetDispTypeMessage(i, nowData, MenuUtility.GetText("C_MENU_TITLEAMOUNT_VOTE_DAY", voteDay) + "          ");
                    break;
                case Data.DispType.QuestList:
                    // Accept count against QuestStatusData.LimitAcceptCount, shown without the
                    // coloring that SetDispTypeAmount applies. The line below switches on the
                    // icon, money and amount flags together.
                    SetDispTypeQuestAccept(i, "AmountIconQuest", "C_MENU_TITLEAMOUNT_QUEST_ACCEPT", GameManager.QuestAcceptCount, QuestStatusData.LimitAcceptCount);
                    blValIcon[i] = blValMoney[i] = blValAmount[i] = true;

                    spriteBase2.pivot = UIWidget.Pivot.Left;
                    spriteBase2.width = 280;
                    break;
                case Data.DispType.AttendedDays:
                    // Name and value fonts are set to 34×36 and 40×40 by SetDispTypeDetail. The
                    // value goes to the money label, so only the money flag is set and no icon is
                    // shown.
                    SetDispTypeDetail(i, null, MenuUtility.GetText("C_MENU_TITLEAMOUNT_ATENDED_DAYS"), MenuUtility.GetText("C_MENU_TITLEAMOUNT_ATENDED_DAYS_VALUE", atendedDays), 34, 36, 40, 40);
                    blValMoney[i] = true;
                    break;
                case Data.DispType.CampaignDays:
                    SetDispTypeDetail(i, null, MenuUtility.GetText("C_MENU_TITLEAMOUNT_CAMPAIGN_DAYS"), MenuUtility.GetText("C_MENU_TITLEAMOUNT_ATENDED_DAYS_VALUE", campaignDays), 34, 36, 40, 40);
                    blValMoney[i] = true;
                    break;
                case Data.DispType.RankingRank:
                    // Every ranking case requires rankingRank above zero; with 0 or a negative
                    // rank the column writes nothing, though its group stays visible.
                    if (rankingRank > 0)
                    {
                        long myRank = rankingRank;
                        if (myRank > RankingSelfMax)
                        {
                            myRank = RankingSelfMax;
                        }
                        SetDispTypeMoney(i, null, MenuUtility.GetText("C_MENU_RANKING_RANKTEXT"), MenuUtility.GetText("C_MENU_RANKING_RANK", myRank));
                        blValMoney[i] = true;
                    }
                    break;
                case Data.DispType.RankingInTermRank:
                    if (rankingRank > 0)
                    {
                        int rank = rankingRank;
                        // Caps the rank at 99 for the two-digit display; for example, rank 150 is
                        // shown as 99.
                        if (rank > RankingInTeamMax)
                        {
                            rank = RankingInTeamMax;
                        }

                        string rankNumText = MenuUtility.GetText("C_MENU_RANKING_INTERMRANKTEXT");

                        string valueText = string.Empty;
                        // When the player did not join, a "no list" text replaces the number, but
                        // only once the rank is above zero.
                        if (rankingNoJoin)
                        {
                            valueText = MenuUtility.GetText("C_MENU_SPECRANKING_RANK_NO_LIST");
                        }
                        else
                        {
                            valueText = MenuUtility.GetText("C_MENU_RANKING_RANK", rank);
                        }

                        SetDispTypeMoney(i, null, rankNumText, valueText);
                        blValMoney[i] = true;
                    }
                    break;
                case Data.DispType.RankingTermRank:
                    if (rankingRank > 0)
                    {
                        int rank = rankingRank;
                        // Caps the rank at 999999; for example, rank 1234567 is shown as 999999.
                        if (rank > RankingTeamMax)
                        {
                            rank = RankingTeamMax;
                        }
                        SetDispTypeMoney(i, null, MenuUtility.GetText("C_MENU_RANKING_TERMRANKTEXT"), MenuUtility.GetText("C_MENU_RANKING_RANK", rank));
                        blValMoney[i] = true;
                    }
                    break;
                case Data.DispType.RewardRank:
                    if (rankingRank > 0)
                    {
                        long myRank = rankingRank;
                        if (myRank > RankingSelfMax)
                        {
                            myRank = RankingSelfMax;
                        }

                        string rankNumText = MenuUtility.GetText("C_MENU_RANKING_RANKTEXT");

                        string valueText = string.Empty;
                        // Same pattern as the in-term case: the rank text label, plus either the
                        // no-list text or the formatted rank.
                        if (rankingNoJoin)
                        {
                            valueText = MenuUtility.GetText("C_MENU_SPECRANKING_RANK_NO_LIST");
                        }
                        else
                        {
                            valueText = MenuUtility.GetText("C_MENU_RANKING_RANK", myRank);
                        }

                        SetDispTypeMoney(i, null, rankNumText, valueText);
                        blValMoney[i] = true;
                    }
                    break;
                case Data.DispType.RewardInTermRank:
                    if (rankingRank > 0)
                    {
                        int rank = rankingRank;
                        if (rank > RankingInTeamMax)
                        {
                            rank = RankingInTeamMax;
                        }

                        string rankNumText = MenuUtility.GetText("C_MENU_RANKING_INTERMRANKTEXT");

                        string valueText = string.Empty;
                        if (rankingNoJoin)
                        {
                            valueText = MenuUtility.GetText("C_MENU_SPECRANKING_RANK_NO_LIST");
                        }
                        else
                        {
                            valueText = MenuUtility.GetText("C_MENU_RANKING_RANK", rank);
                        }

                        SetDispTypeMoney(i, null, rankNumText, valueText);
                        blValMoney[i] = true;
                    }
                    break;
                case Data.DispType.RewardTermRank:
                    if (rankingRank > 0)
                    {
                        int rank = rankingRank;
                        if (rank > RankingTeamMax)
                        {
                            rank = RankingTeamMax;
                        }

                        string rankNumText = MenuUtility.GetText("C_MENU_RANKING_TERMRANKTEXT");

                        string valueText = string.Empty;
                        if (rankingNoJoin)
                        {
                            valueText = MenuUtility.GetText("C_MENU_SPECRANKING_RANK_NO_LIST");
                        }
                        else
                        {
                            valueText = MenuUtility.GetText("C_MENU_RANKING_RANK", rank);
                        }

                        SetDispTypeMoney(i, null, rankNumText, valueText);
                        blValMoney[i] = true;
                    }
                    break;
                case Data.DispType.InviteID:
                    // Shows the ID given to SetInvitationId, or an empty value if it was never
                    // called.
                    SetDispTypeMoney(i, null, MenuUtility.GetText("C_MENU_TITLEAMOUNT_INVITATION_ID"), strInvitationId);
                    blValMoney[i] = true;
                    break;
                case Data.DispType.RankingButton:
                    // The button appears only when a rank exists; its sprite name comes from this
                    // column's strParam.
                    if (rankingRank > 0)
                    {
                        SetDispTypeButton(i, nowData);
                        blValButton[i] = true;
                    }
                    break;
                case Data.DispType.Message:
                    // Shows the layout's own strParam text for this column, sized by
                    // messageFontSizeW/H.
                    SetDispTypeMessage(i, nowData);
                    blValMessage[i] = true;
                    break;
                case Data.DispType.Button:
                    // Uses this column's strParam as the button sprite name; the click is routed
                    // through OnClickButton1, 2 or 3.
                    SetDispTypeButton(i, nowData);
                    blValButton[i] = true;
                    break;
                case Data.DispType.SilverSymbol:
                    string nowSilverNum = string.Empty + GameManager.GetSilverSymbolCount();
                    // Passing 58 and 66 makes SetDispTypeMoney resize the icon to that width and
                    // height instead of the default size.
                    SetDispTypeMoney(i, "AmountIconSilverSymbol", string.Empty, nowSilverNum, 58, 66);
                    blValIcon[i] = true;
                    blValMoney[i] = true;
                    // With a parameter the column also becomes a button: the button sprite is set,
                    // the collider width is set to the layout's width1, and the icon flag is
                    // cleared so that only the button and the count show.
                    if (nowData.strParam1 != null)
                    {
                        SetDispTypeButton(i, nowData);
                        Vector3 boxColSize = menuButton1.BoxColliderSize;
                        boxColSize.x = nowData.width1;
                        menuButton1.BoxColliderSize = boxColSize;

                        blValButton[i] = true;
                        blValIcon[i] = false;
                    }
                    break;
                case Data.DispType.GoldSymbol:
                    string nowGoldNum = string.Empty + GameManager.GetGoldSymbolCount();
                    SetDispTypeMoney(i, "AmountIconGoldSymbol", string.Empty, nowGoldNum, 58, 66);
                    blValIcon[i] = true;
                    blValMoney[i] = true;
                    if (nowData.strParam2 != null)
                    {
                        SetDispTypeButton(i, nowData);
                        Vector3 boxColSize = menuButton2.BoxColliderSize;
                        boxColSize.x = nowData.width2;
                        menuButton2.BoxColliderSize = boxColSize;

                        blValButton[i] = true;
                        blValIcon[i] = false;
                    }
                    break;
                case Data.DispType.AgitoSymbol:
                    // The game constant SYMBOL_SHOP_DISPLAY must be above zero; otherwise this
                    // column stays empty apart from its group.
                    if (Database<GameConstantDatabase, GameConstantData>.Get("SYMBOL_SHOP_DISPLAY").IntValue > 0)
                    {
                        string nowAgitoNum = string.Empty + GameManager.GetAgitoSymbolCount();
                        SetDispTypeMoney(i, "AmountIconAgitoSymbol", string.Empty, nowAgitoNum, 58, 66);
                        blValIcon[i] = true;
                        blValMoney[i] = true;
                        if (nowData.strParam3 != null)
                        {
                            SetDispTypeButton(i, nowData);
                            Vector3 boxColSize = menuButton3.BoxColliderSize;
                            boxColSize.x = nowData.width3;
                            menuButton3.BoxColliderSize = boxColSize;

                            blValButton[i] = true;
                            blValIcon[i] = false;
                        }
                    }
                    break;
            }
        }

        // Groups are shown by type alone, so a column whose case wrote nothing (EventGachaItem, or
        // a ranking type with no rank) still shows its group.
        if (groupAmount1 != null)
        {
            groupAmount1.SetActive(nowData.type1 != Data.DispType.None);
            MenuUtility.SetLocalPositionX(groupAmount1, nowData.positionX1);
        }
        if (groupAmount2 != null)
        {
            groupAmount2.SetActive(nowData.type2 != Data.DispType.None);
            MenuUtility.SetLocalPositionX(groupAmount2, nowData.positionX2);
        }
        if (groupAmount3 != null)
        {
            groupAmount3.SetActive(nowData.type3 != Data.DispType.None);
            MenuUtility.SetLocalPositionX(groupAmount3, nowData.positionX3);
        }

        // A column gets a base plate and a name label when it shows either a money value or an
        // amount value; message-only and button-only columns get neither.
        bool blVal1 = blValMoney[0] || blValAmount[0];
        bool blVal2 = blValMoney[1] || blValAmount[1];
        bool blVal3 = blValMoney[2] || blValAmount[2];

        if (spriteBase1 != null)
        {
            spriteBase1.gameObject.SetActive(blVal1);
            // Base width comes from the layout and the base is pinned at x = 0 inside its group,
            // so the positions below are measured from the base's left origin.
            spriteBase1.width = nowData.width1;
            MenuUtility.SetLocalPositionX(spriteBase1.gameObject, 0f);
        }
        if (spriteBase2 != null)
        {
            spriteBase2.gameObject.SetActive(blVal2);
            spriteBase2.width = nowData.width2;
            MenuUtility.SetLocalPositionX(spriteBase2.gameObject, 0f);
        }
        if (spriteBase3 != null)
        {
            spriteBase3.gameObject.SetActive(blVal3);
            spriteBase3.width = nowData.width3;
            MenuUtility.SetLocalPositionX(spriteBase3.gameObject, 0f);
        }

        if (spriteIcon1 != null)
        {
            spriteIcon1.gameObject.SetActive(blValIcon[0]);
            // Only the first column moves the icon past the base, to width1 + 30, for a class
            // icon; every other icon sits at x = 15. For example, width1 200 puts the class icon
            // at 230.
            if (nowData.type1 == Data.DispType.NowClass)
            {
                MenuUtility.SetLocalPositionX(spriteIcon1.gameObject, nowData.width1 + 30);
            }
            else
            {
                MenuUtility.SetLocalPositionX(spriteIcon1.gameObject, 15f);
            }
        }
        if (spriteIcon2 != null)
        {
            spriteIcon2.gameObject.SetActive(blValIcon[1]);
            MenuUtility.SetLocalPositionX(spriteIcon2.gameObject, 15f);
        }
        if (spriteIcon3 != null)
        {
            spriteIcon3.gameObject.SetActive(blValIcon[2]);
            MenuUtility.SetLocalPositionX(spriteIcon3.gameObject, 15f);
        }

        if (labelName1 != null)
        {
            labelName1.gameObject.SetActive(blVal1);
            // With an icon, the name label sits 20 past the icon's x, which is 35 for an icon at
            // 15; without one it sits at 10. This reads spriteIcon1 even though only labelName1
            // was null-checked.
            if (blValIcon[0])
            {
                MenuUtility.SetLocalPositionX(labelName1.gameObject, spriteIcon1.transform.localPosition.x + 20f);
            }
            else
            {
                MenuUtility.SetLocalPositionX(labelName1.gameObject, 10f);
            }
        }
        if (labelName2 != null)
        {
            labelName2.gameObject.SetActive(blVal2);
            if (blValIcon[1])
            {
                MenuUtility.SetLocalPositionX(labelName2.gameObject, spriteIcon2.transform.localPosition.x + 20f);
            }
            else
            {
                MenuUtility.SetLocalPositionX(labelName2.gameObject, 10f);
            }
        }
        if (labelName3 != null)
        {
            labelName3.gameObject.SetActive(blVal3);
            if (blValIcon[2])
            {
                MenuUtility.SetLocalPositionX(labelName3.gameObject, spriteIcon3.transform.localPosition.x + 20f);
            }
            else
            {
                MenuUtility.SetLocalPositionX(labelName3.gameObject, 10f);
            }
        }

        if (labelValueMoney1 != null)
        {
            labelValueMoney1.gameObject.SetActive(blValMoney[0]);
            // The value is placed 10 short of the base width, for example at 190 when width1 is
            // 200.
            MenuUtility.SetLocalPositionX(labelValueMoney1.gameObject, nowData.width1 - 10);
        }
        if (labelValueMoney2 != null)
        {
            labelValueMoney2.gameObject.SetActive(blValMoney[1]);
            MenuUtility.SetLocalPositionX(labelValueMoney2.gameObject, nowData.width2 - 10);
        }
        if (labelValueMoney3 != null)
        {
            labelValueMoney3.gameObject.SetActive(blValMoney[2]);
            MenuUtility.SetLocalPositionX(labelValueMoney3.gameObject, nowData.width3 - 10);
        }

        if (labelValueAmount1 != null)
        {
            labelValueAmount1.gameObject.SetActive(blValAmount[0]);
            MenuUtility.SetLocalPositionX(labelValueAmount1.gameObject, nowData.width1 - 10);
        }
        if (labelValueAmount2 != null)
        {
            labelValueAmount2.gameObject.SetActive(blValAmount[1]);
            MenuUtility.SetLocalPositionX(labelValueAmount2.gameObject, nowData.width2 - 10);
        }
        if (labelValueAmount3 != null)
        {
            labelValueAmount3.gameObject.SetActive(blValAmount[2]);
            MenuUtility.SetLocalPositionX(labelValueAmount3.gameObject, nowData.width3 - 10);
        }

        if (labelMessage1 != null)
        {
            labelMessage1.gameObject.SetActive(blValMessage[0]);
            // Messages start at the base width, so they sit just past the base plate.
            MenuUtility.SetLocalPositionX(labelMessage1.gameObject, nowData.width1);
        }
        if (labelMessage2 != null)
        {
            labelMessage2.gameObject.SetActive(blValMessage[1]);
            MenuUtility.SetLocalPositionX(labelMessage2.gameObject, nowData.width2);
        }
        if (labelMessage3 != null)
        {
            labelMessage3.gameObject.SetActive(blValMessage[2]);
            MenuUtility.SetLocalPositionX(labelMessage3.gameObject, nowData.width3);
        }

        if (spriteButton1 != null)
        {
            spriteButton1.gameObject.SetActive(blValButton[0]);
            // Each button is moved to half of its own sprite width, so a 120-wide button lands at
            // x = 60.
            MenuUtility.SetLocalPositionX(spriteButton1.gameObject, spriteButton1.width / 2f);
        }
        if (spriteButton2 != null)
        {
            spriteButton2.gameObject.SetActive(blValButton[1]);
            MenuUtility.SetLocalPositionX(spriteButton2.gameObject, spriteButton2.width / 2f);
        }
        if (spriteButton3 != null)
        {
            spriteButton3.gameObject.SetActive(blValButton[2]);
            MenuUtility.SetLocalPositionX(spriteButton3.gameObject, spriteButton3.width / 2f);
        }
    }

    /// <summary>
    /// Writes a name and a value into one column's name label and money value label and sets its
    /// icon. Index 0 and 1 pick the first two columns and any other value the third. A width and
    /// height are used only if both are above zero.
    /// </summary>
    private void SetDispTypeMoney(int type, string iconFileName, string strName, string strValue, int width, int height)
    {
        UILabel labelName;
        UILabel labelValue;
        UISprite iconSprite;

        if (type == 0)
        {
            labelName = labelName1;
            labelValue = labelValueMoney1;
            iconSprite = spriteIcon1;
        }
        else if (type == 1)
        {
            labelName = labelName2;
            labelValue = labelValueMoney2;
            iconSprite = spriteIcon2;
        }
        else
        {
            labelName = labelName3;
            labelValue = labelValueMoney3;
            iconSprite = spriteIcon3;
        }

        // サイズが指定されてたら、そのサイズで表示。
        if (width > 0 && height > 0)
        {
            MenuUtility.ChangeSpriteTexture(iconSprite, iconFileName, width, height);
        }
        else
        {
            MenuUtility.ChangeSpriteTexture(iconSprite, iconFileName);
        }

        labelName.text = strName;
        labelValue.text = strValue;
    }

    /// <summary>
    /// Four-argument form; passing zero size makes the icon use ChangeSpriteTexture's default size.
    /// </summary>
    private void SetDispTypeMoney(int type, string iconFileName, string strName, string strValue)
    {
        SetDispTypeMoney(type, iconFileName, strName, strValue, 0, 0);
    }

    /// <summary>
    /// Like SetDispTypeMoney but with explicit font sizes for the name and value labels. Each size
    /// is applied with SetFontWH and then RenewWH, so the label is refreshed with the new size.
    /// </summary>
    private void SetDispTypeDetail(int type, string iconFileName, string strName, string strValue, int fontWName, int fontHName, int fontWValue, int fontHValue)
    {
        UILabel labelName;
        UILabel labelValue;
        UISprite iconSprite;

        if (type == 0)
        {
            labelName = labelName1;
            labelValue = labelValueMoney1;
            iconSprite = spriteIcon1;
        }
        else if (type == 1)
        {
            labelName = labelName2;
            labelValue = labelValueMoney2;
            iconSprite = spriteIcon2;
        }
        else
        {
            labelName = labelName3;
            labelValue = labelValueMoney3;
            iconSprite = spriteIcon3;
        }

        MenuUtility.ChangeSpriteTexture(iconSprite, iconFileName);

        labelName.text = strName;
        labelValue.text = strValue;

        labelName.SetFontWH(fontWName, fontHName);
        labelName.RenewWH();

        labelValue.SetFontWH(fontWValue, fontHValue);
        labelValue.RenewWH();
    }

    /// <summary>
    /// Writes a localized name and a "now/max" value into one column's amount labels. A non-null
    /// icon name also changes the icon and moves the name to -76, while no icon moves it to -105.
    /// </summary>
    private void SetDispTypeAmount(int type, string iconFileName, string strLabelNameKey, int valueNow, int valueMax)
    {
        UILabel labelName;
        UILabel labelValue;
        UISprite iconSprite;

        if (type == 0)
        {
            labelName = labelName1;
            labelValue = labelValueAmount1;
            iconSprite = spriteIcon1;
        }
        else if (type == 1)
        {
            labelName = labelName2;
            labelValue = labelValueAmount2;
            iconSprite = spriteIcon2;
        }
        else
        {
            labelName = labelName3;
            labelValue = labelValueAmount3;
            iconSprite = spriteIcon3;
        }

        // アイコン指定があれば変更
        if (iconFileName != null)
        {
            MenuUtility.ChangeSpriteTexture(iconSprite, iconFileName);
            MenuUtility.SetLocalPositionX(labelName.gameObject, -76f);
        }
        else
        {
            MenuUtility.SetLocalPositionX(labelName.gameObject, -105f);
        }

        // The color string is prefixed to the value: white when below the limit, yellow when at it
        // and red when over. For example, 100/100 is yellow and 101/100 is red.
        string valueColor = MenuUtility.TextColorWhite;
        if(valueNow == valueMax)
        {
            valueColor = MenuUtility.TextColorYellow;
        }
        else if(valueNow > valueMax)
        {
            valueColor = MenuUtility.TextColorRed;
        }

        // The key is looked up through MenuUtility.GetText, which for icon-only cases receives an
        // empty string.
        labelName.text = MenuUtility.GetText(strLabelNameKey);
        labelValue.text = valueColor+ valueNow + "/" + valueMax;
    }

    /// <summary>
    /// Same column selection and icon handling as SetDispTypeAmount, but the value text carries no
    /// color prefix and the value label is placed at x = 115.
    /// </summary>
    private void SetDispTypeQuestAccept(int type, string iconFileName, string strLabelNameKey, int valueNow, int valueMax)
    {
        UILabel labelName;
        UILabel labelValue;
        UISprite iconSprite;

        if (type == 0)
        {
            labelName = labelName1;
            labelValue = labelValueAmount1;
            iconSprite = spriteIcon1;
        }
        else if (type == 1)
        {
            labelName = labelName2;
            labelValue = labelValueAmount2;
            iconSprite = spriteIcon2;
        }
        else
        {
            labelName = labelName3;
            labelValue = labelValueAmount3;
            iconSprite = spriteIcon3;
        }

        // アイコン指定があれば変更
        if (iconFileName != null)
        {
            MenuUtility.ChangeSpriteTexture(iconSprite, iconFileName);
            MenuUtility.SetLocalPositionX(labelName.gameObject, -76f);
        }
        else
        {
            MenuUtility.SetLocalPositionX(labelName.gameObject, -105f);
        }

        labelName.text = MenuUtility.GetText(strLabelNameKey);
        labelValue.text = string.Empty + valueNow + "/" + valueMax;
        MenuUtility.SetLocalPositionX(labelValue.gameObject, 115f);
    }

    /// <summary>
    /// Shows the column's existing strParam text, because no override message is passed.
    /// </summary>
    private void SetDispTypeMessage(int type, Data data)
    {
        SetDispTypeMessage(type, data, null);
    }

    /// <summary>
    /// When strMessage is not null it is written into the layout's strParam for this column before
    /// display. The Data object keeps that text after Renew returns, and any later reader of that
    /// parameter sees it.
    /// </summary>
    private void SetDispTypeMessage(int type, Data data, string strMessage)
    {
        UILabel labelValue;
        string strParam;

        if (type == 0)
        {
            if(strMessage != null)
            {
                data.strParam1 = strMessage;
            }

            labelValue = labelMessage1;
            strParam = data.strParam1;
        }
        else if (type == 1)
        {
            if (strMessage != null)
            {
                data.strParam2 = strMessage;
            }

            labelValue = labelMessage2;
            strParam = data.strParam2;
        }
        else
        {
            if (strMessage != null)
            {
                data.strParam3 = strMessage;
            }

            labelValue = labelMessage3;
            strParam = data.strParam3;
        }

        // Font size comes from the fields that SetMessageFontSize changes, so that call must
        // happen before Renew to affect this text.
        labelValue.text = strParam;
        labelValue.SetFontWH(messageFontSizeW, messageFontSizeH);
        labelValue.RenewWH();
    }

    /// <summary>
    /// Sets the button sprite for a column, using that column's strParam as the sprite name.
    /// </summary>
    private void SetDispTypeButton(int type, Data data)
    {
        UISprite sprite;
        string strParam;

        if (type == 0)
        {
            sprite = spriteButton1;
            strParam = data.strParam1;
        }
        else if (type == 1)
        {
            sprite = spriteButton2;
            strParam = data.strParam2;
        }
        else
        {
            sprite = spriteButton3;
            strParam = data.strParam3;
        }

        MenuUtility.ChangeSpriteTexture(sprite, strParam);
    }

    #endregion パブリックメソッド

    #region インスペクタ用パブリックメソッド

    /// <summary>
    /// 更新
    /// </summary>
    internal virtual void Update()
    {
        // Frame-rate independent: 60 × deltaTime degrees per frame is 60 degrees per second. The
        // two gears turn in opposite directions because of Vector3.forward and Vector3.back.
        float time = Time.deltaTime;
        float several = 60 * time;

        spriteWheelL.transform.Rotate(Vector3.forward, several);
        spriteWheelS.transform.Rotate(Vector3.back, several);
    }

    #region IMenuDispメソッド

    // 表示要求イン
    public virtual void ReqDispIn()
    {
        // Each show, hide and display overload funnels into ReqDisp(bool, float), with a zero
        // delay when none is given.
        ReqDisp(true);
    }

    // 表示要求イン（遅延時間加算指定付き）
    public virtual void ReqDispIn(float addDelay)
    {
        ReqDisp(true, addDelay);
    }

    // 表示要求アウト
    public virtual void ReqDispOut()
    {
        ReqDisp(false);
    }

    // 表示要求アウト（遅延時間加算指定付き）
    public virtual void ReqDispOut(float addDelay)
    {
        ReqDisp(false, addDelay);
    }

    // 表示要求（インアウト指定）
    public virtual void ReqDisp(bool blIn)
    {
        ReqDisp(blIn, 0);
    }

    // 表示要求（インアウト指定、遅延時間加算指定付き）
    public virtual void ReqDisp(bool blIn, float addDelay)
    {
        // Before a successful Renew, or after Renew met a null layout, the request is dropped and
        // the tween is never touched.
        if (nowData != null)
        {
            menuTween.ReqDisp(blIn, addDelay);
        }
    }

    // 表示イン完了しているか
    public virtual bool IsDispInEnd()
    {
        // Reports done when there is no current layout, so a caller that waits for the show to
        // finish is not blocked by an empty bar.
        bool blEnd = true;
        if (nowData != null)
        {
            blEnd = menuTween.IsDispInEnd();
        }

        return blEnd;
    }

    // 表示アウト完了しているか
    public virtual bool IsDispOutEnd()
    {
        // Same rule as IsDispInEnd: with no current layout the hide counts as finished at once.
        bool blEnd = true;
        if (nowData != null)
        {
            blEnd = menuTween.IsDispOutEnd();
        }

        return blEnd;
    }

    #endregion IMenuDispメソッド

    /// <summary>
    /// ターゲットオブジェクト変更処理
    /// </summary>
    internal void ChangeTargetObject(GameObject targetObject)
    {
        // Replaces the object that receives the button click messages sent by OnClickButton1 to 3.
        this.targetObject = targetObject;
    }

    /// <summary>
    /// ベーステクスチャファイル名変更処理
    /// </summary>
    internal void SetBaseTextureName(string strTexName1BaseL, string strTexName1BaseS, string strTexName1WheelL, string strTexName1WheelS, string strTexName2BaseL, string strTexName2BaseS, string strTexName2WheelL, string strTexName2WheelS)
    {
        // １
        if (strTexName1BaseL != null)
        {
            // Null arguments keep the current name, so a caller can replace only some images. Only
            // sets one and two are handled here; set three always keeps its initial names, and
            // changes show on the next Renew.
            this.strTexName1BaseL = strTexName1BaseL;
        }
        if (strTexName1BaseS != null)
        {
            this.strTexName1BaseS = strTexName1BaseS;
        }

        if (strTexName1WheelL != null)
        {
            this.strTexName1WheelL = strTexName1WheelL;
        }
        if (strTexName1WheelS != null)
        {
            this.strTexName1WheelS = strTexName1WheelS;
        }

        // ２
        if (strTexName2BaseL != null)
        {
            this.strTexName2BaseL = strTexName2BaseL;
        }
        if (strTexName2BaseS != null)
        {
            this.strTexName2BaseS = strTexName2BaseS;
        }

        if (strTexName2WheelL != null)
        {
            this.strTexName2WheelL = strTexName2WheelL;
        }
        if (strTexName2WheelS != null)
        {
            this.strTexName2WheelS = strTexName2WheelS;
        }
    }

    /// <summary>
    /// メッセージ文字のサイズ設定
    /// </summary>
    /// 4行くらい表示するメッセージもあるので汎用させるために。
    internal void SetMessageFontSize(int sizeW, int sizeH)
    {
        // Applies to message columns drawn by later Renew calls; text already on screen keeps its
        // size until then.
        this.messageFontSizeW = sizeW;
        this.messageFontSizeH = sizeH;
    }

    /// <summary>
    /// タイトル文字変更処理
    /// </summary>
    internal void SetTitleText(string text, float posX, int fontW, int fontH)
    {
        // Hides the title sprite, shows the label and moves it to posX. The stored text keeps the
        // label visible through later Renew calls whose layout has no sprite title name.
        spriteTitle.gameObject.SetActive(false);

        labelTitle.gameObject.SetActive(true);
        labelTitle.text = text;
        MenuUtility.SetLocalPositionX(labelTitle.gameObject, posX);
    }

    /// <summary>
    /// タイトルポジション変更処理
    /// </summary>
    internal void SetTitleX(float posX)
    {
        // Moves the title sprite only; the next Renew puts it back at the layout's titleX.
        MenuUtility.SetLocalPositionX(spriteTitle.gameObject, posX);
    }

    /// <summary>
    /// フレンド数変更処理
    /// </summary>
    internal void SetFriendNum(int friendNow)
    {
        // Read by the AmountFriend column against FriendListContent.MaxFriendNum on the next
        // Renew.
        this.friendNow = friendNow;
    }

    /// <summary>
    /// デッキコスト変更処理
    /// </summary>
    internal void SetDeckCost(int costNow, int costMax)
    {
        // Both values feed the Cost column's now/max text and its white, yellow or red color.
        this.costNow = costNow;
        this.costMax = costMax;
    }

    /// <summary>
    /// メール受信数変更処理
    /// </summary>
    internal void SetMailReceiveNow(int mailReceiveNow)
    {
        // Compared with MailContent.HistoryRecordMax when the MailReceive column is drawn.
        this.mailReceiveNow = mailReceiveNow;
    }

    /// <summary>
    /// メール送信数変更処理
    /// </summary>
    internal void SetMailSendNow(int mailSendNow)
    {
        // Compared with MailContent.HistoryRecordMax when the MailSend column is drawn.
        this.mailSendNow = mailSendNow;
    }

    /// <summary>
    /// 投票日数
    /// </summary>
    internal void SetVoteDay(int voteDay)
    {
        // Passed as the format argument of the vote day text.
        this.voteDay = voteDay;
    }

    /// <summary>
    /// 出席日数
    /// </summary>
    /// <param name="atendedDays"></param>
    internal void SetAtendedDays(int atendedDays)
    {
        // Passed to the day value text of the AttendedDays column.
        this.atendedDays = atendedDays;
    }

    /// <summary>
    /// キャンペーン開催日数
    /// </summary>
    internal void SetCampaignDays(int campaignDays)
    {
        // Shares the day value text key with attended days in the CampaignDays column.
        this.campaignDays = campaignDays;
    }

    /// <summary>
    /// ランキング順位
    /// </summary>
    /// <param name="rankingRank"></param>
    internal void SetRankingRank(int rankingRank)
    {
        // Zero or a negative value hides the content of every ranking column and the ranking
        // button; only values above zero are drawn.
        this.rankingRank = rankingRank;
    }

    internal void SetRankingNoJoin(bool rankingNoJoin)
    {
        // Takes effect only in the ranking and reward cases that check it, and only while the rank
        // is above zero.
        this.rankingNoJoin = rankingNoJoin;
    }

    /// <summary>
    /// 受取BOXの数
    /// </summary>
    /// <param name="presentBoxNum"></param>
    internal void SetPresentBoxNum(int presentBoxNum)
    {
        // Shown against ReceiptBoxContent.InboxRecordMax, using the same color rule as other
        // amounts.
        this.presentBoxNum = presentBoxNum;
    }

    /// <summary>
    /// 招待ＩＤ表示対応
    /// </summary>
    /// <param name="strInvitationId"></param>
    internal void SetInvitationId(string strInvitationId)
    {
        // Shown as-is in the InviteID column on the next Renew.
        this.strInvitationId = strInvitationId;
    }

    #endregion インスペクタ用パブリックメソッド

    #region public定義

    /// <summary>
    /// データクラス
    /// </summary>
    internal class Data
    {
        /// <summary>
        /// Baseの種類。
        /// </summary>
        internal int baseType;
        /// <summary>
        /// 項目
        /// </summary>
        internal string strTitleName;
        /// <summary>
        /// 項目位置
        /// </summary>
        internal float titleX;

        /// <summary>
        /// 表示内容種別1
        /// </summary>
        internal DispType type1;
        /// <summary>
        /// 表示内容表示内容ボタンのテキストとか
        /// </summary>
        /// 1～3毎に指定しているも。
        /// (メッセージボタンなど)
        /// 表示内容に合わせた値を適宜指定させる。
        internal string strParam1;
        /// <summary>
        /// 表示位置
        /// </summary>
        internal float positionX1;
        /// <summary>
        /// Baseの横サイズ
        /// </summary>
        /// コンテンツ間でタイトルバーのサイズを合わせたいため、指定を設けた。
        internal int width1;

        /// <summary>
        /// 表示内容種別2
        /// </summary>
        internal DispType type2;
        /// <summary>
        /// 表示内容
        /// </summary>
        internal string strParam2;
        /// <summary>
        /// 表示位置
        /// </summary>
        internal float positionX2;
        /// <summary>
        /// Baseの横サイズ
        /// </summary>
        internal int width2;

        /// <summary>
        /// 表示内容種別3
        /// </summary>
        internal DispType type3;
        /// <summary>
        /// 表示内容
        /// </summary>
        internal string strParam3;
        /// <summary>
        /// 表示位置
        /// </summary>
        internal float positionX3;
        /// <summary>
        /// Baseの横サイズ
        /// </summary>
        internal int width3;

        #region public定義

        /// <summary>
        /// 表示内容
        /// </summary>
        internal enum DispType
        {
            /// <summary>
            /// Renew's switch picks the column behavior by these members. Message and Button read
            /// the column's strParam, and the symbol types treat a non-null strParam as a button
            /// sprite name.
            /// </summary>
            None,                   // 表示無し
            Crystal,                // クリスタル
            Gil,                    // ギル
            FriendPoint,            // フレンドポイント
            PurchaseExp,            // 購入経験値
            EventGachaItem,         // イベントガチャアイテム
            AmountItem,             // アイテム数
            AmountMaterial,         // 素材数
            AmountEquip,            // 装備数
            AmountAbility,          // 装飾品数
            AmountHouse,            // 家具数
            AmountFriend,           // フレンド数
            AmountLooksChange,      // 外見変化アイテム所持数
            Message,                // メッセージ
            Button,                 // ボタン
            Cost,                   // デッキ配置
            MailReceive,            // メール受信数
            MailSend,               // メール送信数
            FriendHistory,          // フレンド歴
            FriendComingHistory,    // フレンド来訪歴
            NowClass,               // 所属クラス
            NowPhase,               // 現在のフェイズ
            VoteDay,                // 投票日数
            QuestList,              // クエストリスト
            AttendedDays,           // 出席日数
            CampaignDays,           // キャンペーン開催日数.
            RankingRank,            // ランキング順位（無限）
            RankingInTermRank,      // 期間別ランキング順位（制限２桁）
            RankingTermRank,        // 期間別ランキング順位（制限なし）
            RewardRank,             // ランキング報酬の順位（無限）
            RewardInTermRank,       // 期間別ランキング報酬の順位（制限２桁）
            RewardTermRank,         // 期間別ランキング報酬の順位（制限なし）
            RankingButton,          // ランキング順位確認ボタン
            PresentBox,             // プレゼントＢＯＸ
            InviteID,               // 招待メールＩＤ
            SilverSymbol,           // シルバーシンボル
            GoldSymbol,             // ゴールドシンボル.
            AgitoSymbol,            // アギトエンブレム
            /// <summary>
            /// Has no case in Renew's switch, so a column set to it draws nothing while its group
            /// stays active.
            /// </summary>
            Max,
        }
        #endregion public定義
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Data(string titleName, float titleX, int baseType) :
            this(titleName, titleX, baseType, DispType.None, null, 0f, 0, DispType.None, null, 0f, 0, DispType.None, null, 0f, 0)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Data(string titleName, float titleX, int baseType,
            DispType type, float positionX,int width) :
            this(titleName, titleX, baseType, type, null, positionX, width, DispType.None, null, 0f, 0, DispType.None, null, 0f, 0)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Data(string titleName, float titleX, int baseType, 
            DispType type, string param, float positionX, int width) :
            this(titleName, titleX, baseType, DispType.None, null, 0f, 0, type, param, positionX, width, DispType.None, null, 0f, 0)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Data(string titleName, float titleX, int baseType,
            DispType type1, float positionX1, int width1,
            DispType type2, float positionX2, int width2) :
            this(titleName, titleX, baseType, type1, null, positionX1, width1, type2, null, positionX2, width2, DispType.None, null, 0f, 0)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Data(string titleName, float titleX, int baseType,
            DispType type1, float positionX1, int width1,
            DispType type2, string param2, float positionX2, int width2) :
            this(titleName, titleX, baseType, type1, null, positionX1, width1, type2, param2, positionX2, width2, DispType.None, null, 0f, 0)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Data(string titleName, float titleX, int baseType,
            DispType type1, string param1, float positionX1, int width1,
            DispType type2, float positionX2, int width2) :
            this(titleName, titleX, baseType, type1, param1, positionX1, width1, type2, null, positionX2, width2, DispType.None, null, 0f, 0)
        {
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Data(string titleName, float titleX, int baseType,
            DispType type1, float positionX1, int width1,
            DispType type2, float positionX2, int width2,
            DispType type3, float positionX3, int width3) :
            this(titleName, titleX, baseType, type1, null, positionX1, width1, type2, null, positionX2, width2, type3, null, positionX3, width3)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Data(string titleName, float titleX, int baseType,
            DispType type1, string param1, float positionX1, int width1,
            DispType type2, string param2, float positionX2, int width2,
            DispType type3, string param3, float positionX3, int width3)
        {
            // Every shorter constructor chains here, filling unused slots with None, null, 0 and
            // 0. The overload that takes a single type with a parameter puts it in the second slot
            // and leaves the first empty, while the single type without a parameter goes to the
            // first.
            this.strTitleName = titleName;
            this.titleX = titleX;
            this.baseType = baseType;

            this.type1 = type1;
            this.strParam1 = param1;
            this.positionX1 = positionX1;
            this.width1 = width1;

            this.type2 = type2;
            this.strParam2 = param2;
            this.positionX2 = positionX2;
            this.width2 = width2;

            this.type3 = type3;
            this.strParam3 = param3;
            this.positionX3 = positionX3;
            this.width3 = width3;
        }
        #endregion コンストラクタ
    }

    /// <summary>
    /// Forwards the first column's click to the target as OnMenuTitleButtonLeft with this bar as
    /// the argument. Unity's default SendMessage logs an error if no component on the target has
    /// that method.
    /// </summary>
    internal void OnClickButton1()
    {
        if (this.targetObject != null)
        {
            // 左ボタンを押したとき
            this.targetObject.SendMessage("OnMenuTitleButtonLeft", this);
        }
    }

    /// <summary>
    /// Forwards the second column's click as OnMenuTitleButtonRight; nothing is sent when no target
    /// is set.
    /// </summary>
    internal void OnClickButton2()
    {
        if (this.targetObject != null)
        {
            // 右ボタンを押したとき
            this.targetObject.SendMessage("OnMenuTitleButtonRight", this);
        }
    }

    /// <summary>
    /// Forwards the third column's click as OnMenuTitleButtonRight2; nothing is sent when no target
    /// is set.
    /// </summary>
    internal void OnClickButton3()
    {
        if (this.targetObject != null)
        {
            // 右２ボタンを押したとき
            this.targetObject.SendMessage("OnMenuTitleButtonRight2", this);
        }
    }

    #endregion public定義
}
