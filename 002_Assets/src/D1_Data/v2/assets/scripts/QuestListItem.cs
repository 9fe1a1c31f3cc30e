/*
 * Fills one row of a quest list from a per-user quest status record and routes taps on that row to
 * a parent object. Init looks up the static quest definition, then picks the banner, status stamp
 * and right-hand button by three checks in order: completed, outside the limit period, and the
 * user's accept status. It then fills the lower line with either the quest area or what is handed
 * in on report, plus the title, clear count and first reward. Data, StatusData, HistoryData and
 * IsCompleted are set in Init before SetReport reads them, so Init must run before the properties,
 * RewardsString or the click handlers mean anything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>クエスト一覧（受注可能、受注済み）の項目毎のスクリプト</summary>
[Serializable]
internal sealed class QuestListItem : MonoBehaviour
{
    [SerializeField]
    private WindowSetter spriteBG;
    [SerializeField]
    private UISprite spriteBaseStamp;
    [SerializeField]
    private UISprite spriteStatus;
    [SerializeField]
    private UISprite spriteReportButton;
    [SerializeField]
    private UILabel labelTitle;
    [SerializeField]
    private UILabel labelDescription;
    [SerializeField]
    private UILabel labelAreaOrReport;
    [SerializeField]
    private UILabel labelAreaOrReportName;
    [SerializeField]
    private UILabel labelReward;
    [SerializeField]
    private UILabel labelRewardItemName;
    [SerializeField]
    private UILabel labelClearCount;
    [SerializeField]
    private UISprite spriteRewardIcon;
    [SerializeField]
    private MenuButtonSetterSimple buttonSetterReportButton;
    [SerializeField]
    private UISprite spriteLimitIcon;
    [SerializeField]
    private UILabel labelConsumptionName;
    [SerializeField]
    private UISprite spriteConsumptionIcon;

    internal static readonly int LIST_REWARD_STRING_MAX = 19;

    /// <summary>
    /// Receiver of the SendMessage calls in OnClick and OnClickButton; while it is null, taps on
    /// the row do nothing.
    /// </summary>
    private GameObject clickEventTarget;

    /// <summary>
    /// Set by SetAward from QuestAwardDatabase for the quest's id; null when the database returns
    /// no list, and then the reward widgets are hidden.
    /// </summary>
    private List<QuestAwardData> questAwardList;

    /// <summary>データ</summary>
    internal QuestData Data { get; private set; }
    internal QuestStatusData StatusData { get; private set; }
    internal QuestHistoryData HistoryData { get; private set; }
    internal List<QuestAwardData> AwardDataList { get { return questAwardList; } }

    internal QuestAcceptStatus ClientAcceptStatus
    {
        get;
        private set;
    }

    /// <summary>
    /// Reads the label rather than stored data, so it returns whatever SetAward last wrote; when
    /// the quest has no awards the label is only disabled and keeps its earlier text.
    /// </summary>
    internal string RewardsString
    {
        get
        {
            return labelRewardItemName.text;
        }
    }

    internal bool IsCompleted
    {
        get;
        private set;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="target">親ゲームオブジェクト</param>
    /// <param name="userQuestData">ユーザWebAPIで取得したクエスト情報</param>
    /// <param name="isCompleted">完了済み</param>
    internal void Init(GameObject target, QuestStatusData userQuestData, bool isCompleted)
    {
        // Shorter form with no history record and the right-hand button shown; with null history,
        // a completed quest can only name an NPC through the quest's own icon NPC.
        Init(target, userQuestData, null, isCompleted, true);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="target">親ゲームオブジェクト</param>
    /// <param name="userQuestData">ユーザWebAPIで取得したクエスト情報</param>
    /// <param name="isCompleted">完了済み</param>
    internal void Init(GameObject target, QuestStatusData userQuestData, QuestHistoryData historyData, bool isCompleted, bool isRightButtonEnable)
    {
        //隠したオブジェクトをアクティブに変える
        gameObject.SetActive(true);
        //親ゲームオブジェクトを保存
        clickEventTarget = target;

        // Points the report button's click target at this row's object, so the button reports to
        // this item rather than to its own object.
        if(buttonSetterReportButton != null)
        {
            buttonSetterReportButton.ClickTarget = gameObject;
        }

        //クリア済み
        IsCompleted = isCompleted;

        // Every later step reads Data, so the static quest definition must be loaded before any
        // banner or label is chosen.
        Data = Database<QuestDatabase, QuestData>.Get(userQuestData.quest_id);
        StatusData = userQuestData;
        this.HistoryData = historyData;

        // Starts from an enabled button; only the completed branch and an accepted quest that
        // cannot be cancelled turn it off again below.
        MenuUtility.ButtonSpriteEnable(spriteReportButton, true);

        // Stays null unless the quest is active and has an end date; a null name hides the badge
        // further down.
        string limitIconName = null;

        if(spriteBaseStamp != null)
        {
            spriteBaseStamp.gameObject.SetActive(isCompleted);
        }

        //バナー
        if(isCompleted)
        {
            // Completion wins over expiry and accept status: a gray banner, the reported stamp, a
            // button disabled both through the helper and by turning off the sprite, and the lower
            // line shows what was handed in.
            spriteBG.BaseName = "QuestBaseGray";
            if(spriteStatus != null)
            {
                MenuUtility.ChangeSpriteTexture(spriteStatus, "QuestStatusReported");
            }
            MenuUtility.ButtonSpriteEnable(spriteReportButton, false);
            spriteReportButton.enabled = false;

            SetReport();
        }
        else
        {
            // An expired, unfinished quest gets a black banner and a delete button and shows its
            // area; it never gets a limit badge, because the badge is worked out only in the
            // active branch.
            if(!Data.IsWithinLimitPeriod)
            {
                spriteBG.BaseName = "QuestBaseBlack";
                if(spriteStatus != null)
                {
                    MenuUtility.ChangeSpriteTexture(spriteStatus, "QuestStatusExpiration");
                }

                //取消
                MenuUtility.ChangeSpriteTexture(spriteReportButton, "ButtonDelete");

                SetArea();
            }
            else
            {
                //受注したかどうか
                switch(userQuestData.client_accept_status)
                {
                    // Not yet taken: the status stamp is hidden, not swapped, and the button
                    // becomes the receive button.
                    case QuestAcceptStatus.NotAccept:
                        spriteBG.BaseName = "QuestBaseBlue";
                        if(spriteStatus != null)
                        {
                            spriteStatus.enabled = false;
                        }

                        //受領
                        MenuUtility.ChangeSpriteTexture(spriteReportButton, "uiButtonListOuestReceive");

                        SetArea();
                        break;

                    case QuestAcceptStatus.Accepted:
                        spriteBG.BaseName = "QuestBaseBlue";
                        if(spriteStatus != null)
                        {
                            MenuUtility.ChangeSpriteTexture(spriteStatus, "QuestStatusOngoing");
                        }

                        //取消
                        MenuUtility.ChangeSpriteTexture(spriteReportButton, "ButtonCancel");
                        // A cancel flag left at its default enum value means the quest cannot be
                        // cancelled, so the cancel button is shown but disabled.
                        if(Data.cancel_flag == default(CancelFlag))
                        {
                            MenuUtility.ButtonSpriteEnable(spriteReportButton, false);
                        }                        

                        SetArea();
                        break;
                    // Conditions met: a red banner and a report button, and the lower line lists
                    // what is consumed instead of the area; accept status values with no case here
                    // leave the banner and button as they were.
                    case QuestAcceptStatus.Met:
                        spriteBG.BaseName = "QuestBaseRed";
                        if(spriteStatus != null)
                        {
                            MenuUtility.ChangeSpriteTexture(spriteStatus, "QuestStatusAchieve");
                        }

                        MenuUtility.ChangeSpriteTexture(spriteReportButton, "ButtonReport");
                        SetReport();
                        break;
                }

                // The badge appears only for quests with an end date; with none, limitIconName
                // stays null and the badge is hidden.
                if(Data.limitPeriodEnd != null)
                {
                    DateTime endTime = Data.limitPeriodEnd.Value;

                    DateTime serverTime = GameManager.ServerTime;


                    // Compares calendar dates only. An end at 23:59 with a server time of 08:00 on
                    // the same day gives BadgeCount; an end on any other day gives BadgeLimited.
                    if (endTime.Year == serverTime.Year && endTime.Month == serverTime.Month && endTime.Day == serverTime.Day)
                    {
                        limitIconName = "BadgeCount";
                    }
                    else
                    {
                        limitIconName = "BadgeLimited";
                    }
                }
            }
        }

        if(spriteLimitIcon != null)
        {
            // A null name is assigned here too; the SetActive call below is what actually hides
            // the badge in that case.
            spriteLimitIcon.spriteName = limitIconName;
            spriteLimitIcon.MakePixelPerfect();
            spriteLimitIcon.gameObject.SetActive(!string.IsNullOrEmpty(limitIconName));
        }


        if (spriteStatus != null)
        {
            spriteStatus.MakePixelPerfect();
        }
        
        // Shown or hidden only by the caller's flag, whatever the quest's state.
        buttonSetterReportButton.gameObject.SetActive(isRightButtonEnable);

        //タイトル
        this.labelTitle.text = Data.name;
        // Caps the title label at 480 wide after the text has been assigned.
        if(this.labelTitle.width > 480){
			this.labelTitle.width = 480;
		}

        //概要文
        if(labelDescription != null)
        {
            this.labelDescription.text = Data.description_short;
        }
        //クリア回数
        labelClearCount.text = MenuUtility.GetText("C_MENU_QUESTJOURNAL_LIST_CLEAR_COUNT"
                                                            , new object[] { userQuestData.cleared_count, Data.max_clear_count });


        //報酬
        SetAward(Data.id);
    }

    /// <summary>
    /// Shows the quest area. An empty area clears and disables both labels; otherwise the header
    /// text is set and the area name filled in. Either label may be unassigned and is then skipped.
    /// </summary>
    private void SetArea()
    {
        if(string.IsNullOrEmpty(Data.quest_area))
        {
            if(labelAreaOrReport != null)
            {
                labelAreaOrReport.text = string.Empty;
                labelAreaOrReport.enabled = false;
            }
            if(labelAreaOrReportName != null)
            {
                labelAreaOrReportName.text = string.Empty;
                labelAreaOrReportName.enabled = false;
            }
        }
        else
        {
            if(labelAreaOrReport != null)
            {
                labelAreaOrReport.text = MenuUtility.GetText("C_MENU_QUEST_DETAIL_AREA");
            }
            if(labelAreaOrReportName != null)
            {
                labelAreaOrReportName.text = Data.quest_area;
            }
        }
    }

    /// <summary>エリアの代わりに消化アイテムを表示する</summary>
    private void SetReport()
    {
        // Counts the item requirements in slots 1 to 3 that are flagged for deletion and whose
        // item exists. Only the first one is written to the labels; a count above one appends the
        // "other" text, and a count of zero switches to showing which NPC to report to.
        int count = 0;

        for(int i = 0; i<3; ++i )
        {
            // Requirement slots are numbered from 1, so i of 0, 1 and 2 asks for slots 1, 2 and 3.
            QuestRequirementData questRequirementData = Data.GetRequirementData(i + 1);

            if(questRequirementData != null)
            {
                //納品タイプ？
                if(questRequirementData.category == QuestRequirementCategory.Item)
                {
                    // A flag left at its default value means the item is not consumed, so it is
                    // neither shown nor counted.
                    if(questRequirementData.isDelete != default(IsDeleteInQuest))
                    {
                        //消化アイテム
                        ItemData itemData = Database<ItemDatabase, ItemData>.Get(questRequirementData.target);

                        if(itemData != null)
                        {
                            // Later qualifying items only raise the count. Example: two consumed
                            // items show the first item's name followed by the "other" text.
                            if(count == 0)
                            {
                                //消化
                                labelAreaOrReport.text = MenuUtility.GetText("C_MENU_QUEST_DETAIL_CONSUMPTION");

                                spriteConsumptionIcon.gameObject.SetActive(true);
                                string icon = GetItemIconName(itemData);
                                MenuUtility.ChangeSpriteTexture(spriteConsumptionIcon,icon);

                                //乗算テキスト？
                                string multiplyText = string.Empty;
                                // The "× number" suffix is added only for System, Consumable and
                                // Material items; every other category shows the name alone.
                                if(itemData.category_id == ItemCategory.System ||
                                    itemData.category_id == ItemCategory.Consumable ||
                                    itemData.category_id == ItemCategory.Material)
                                {
                                    multiplyText = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", new object[] { questRequirementData.number });
                                }
                                labelConsumptionName.text = itemData.name + multiplyText;

                                // The consumption label and icon carry the item here, so the area
                                // name label is blanked.
                                labelAreaOrReportName.text = string.Empty;
                            }

                            ++count;
                        }
                    }
                }
            }
        }

        if(count > 0)
        {
            //複数あるかどうか
            if(count > 1)
            {
                //...その他
                labelConsumptionName.text = labelConsumptionName.text + MenuUtility.GetText("C_MENU_QUEST_DETAIL_OTHER");
            }
        }
        else
        {
            //報告
            labelAreaOrReport.text = MenuUtility.GetText("C_MENU_QUEST_DETAIL_REPORT");
            // A quest with a positive icon NPC id names that NPC, whatever its completion state.
            if(this.Data != null && this.Data.icon_npc_id>0)
            {
                NpcData   npcData    = Database<NpcDatabase, NpcData>.Get(Data.icon_npc_id);
                labelAreaOrReportName.text = npcData.name;
            }
            else
            {
                // A completed quest takes the NPC from the history record; with no history the
                // name label keeps its previous text.
                if(IsCompleted)
                {
                    if(this.HistoryData != null)
                    {
                        NpcData   npcData    = Database<NpcDatabase, NpcData>.Get(this.HistoryData.order_npc_id);
                        labelAreaOrReportName.text = npcData.name;
                    }
                }
                else if(StatusData != null && StatusData.order_npc_id != GlobalDefinition.INVALID_ID)
                {
                    // An active quest names the NPC that gave the order, but only when that id is
                    // not the invalid marker.
                    NpcData   npcData    = Database<NpcDatabase, NpcData>.Get(this.StatusData.order_npc_id);
                    labelAreaOrReportName.text = npcData.name;
                }
            }
        }
    }

    private void SetAward(int questId)
    {
        // Only the list's first entry is displayed below; any other entries are reachable only
        // through AwardDataList.
        questAwardList = QuestAwardDatabase.GetList(questId);

        if(questAwardList != null)
        {
            //報酬
            if(labelReward != null)
            {
                labelReward.text = MenuUtility.GetText("C_MENU_QUEST_DETAIL_AWARD");
            }

            QuestAwardData award = questAwardList[0];

            ItemData itemData = award.itemData;
            int awardNum = award.amount;

            string icon = GetItemIconName(itemData);

            string name = string.Empty;
            string multiplyText = string.Empty;

            // The suffix rule depends on the category: System always shows the amount with digit
            // grouping, Consumable always shows it unformatted, and the other categories add it
            // only when the amount is above 1. Example: one equippable item shows just its name,
            // while 1500 money shows the name followed by the formatted 1,500.
            switch(itemData.category_id)
            {
                case ItemCategory.System:
                        name = itemData.name;
                        multiplyText = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM",new object[] { awardNum.ToString("#,0") });
                    break;

                case ItemCategory.Ability:
                        name = itemData.name;
                        if(awardNum > 1)
                        {
                            multiplyText = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM",new object[] { awardNum });
                        }
                    break;

                case ItemCategory.House:
                        name = itemData.name;
                        if(awardNum > 1)
                        {
                            multiplyText = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM",new object[] { awardNum });
                        }
                    break;

                case ItemCategory.Consumable:
                        name = itemData.name;
                        multiplyText = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM",new object[] { awardNum });
                    break;

                case ItemCategory.Equippable:
                        name = itemData.name;
                        if(awardNum > 1)
                        {
                            multiplyText = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM",new object[] { awardNum });
                        }
                    break;

                default:
                        name = itemData.name;
                        if(awardNum > 1)
                        {
                            multiplyText = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM",new object[] { awardNum });
                        }
                    break;
            }

            if(spriteRewardIcon != null)
            {
                MenuUtility.ChangeSpriteTexture(spriteRewardIcon, icon);
            }

            if(labelRewardItemName != null)
            {
                labelRewardItemName.text = name + multiplyText;
            }
        }
        else
        {
            //報酬無しの場合、表示しない
            if(labelReward != null)
            {
                // With no award list, the three reward widgets are disabled; their text is left
                // untouched.
                labelReward.enabled = false;
            }
            if(spriteRewardIcon != null)
            {
                spriteRewardIcon.enabled = false;
            }
            if(labelRewardItemName != null)
            {
                labelRewardItemName.enabled = false;
            }
        }
    }

    /// <summary>
    /// アイテムに応じたアイコン名を取得する
    /// </summary>
    private string GetItemIconName(ItemData itemData)
    {
        // Maps an item to an icon sprite name. System items split into crystal or money,
        // equippables map by their own subcategory with IconEquipment as the fallback, and any
        // category not listed, such as Material, falls back to IconItem.
        string icon = string.Empty;

        switch(itemData.category_id)
        {
            case ItemCategory.System:
                    if(itemData.IsPaidCrystal || itemData.IsFreeCrystal)
                    {
                        icon = "IconCrystal";
                    }
                    else
                    {
                        icon = "IconMoney";
                    }
                break;

            case ItemCategory.Ability:
                icon = "IconAbility";
                break;

            case ItemCategory.House:
                icon = "IconHouse";
                break;

            case ItemCategory.Consumable:
                icon = "IconItem";
                break;

            case ItemCategory.Equippable:
                // Reads the equippable sub-record, so equippable items are expected to carry one.
                switch (itemData.equippableItemData.category_id)
                {
                    case EquippableItemCategory.Hat:
                        icon = "IconHat";
                        break;
                    case EquippableItemCategory.Glasses:
                        icon = "IconGlass";
                        break;
                    case EquippableItemCategory.Mask:
                        icon = "IconMask";
                        break;
                    case EquippableItemCategory.Ring:
                        icon = "IconAccessory";
                        break;
                    case EquippableItemCategory.Pendant:
                        icon = "IconPendant";
                        break;
                    case EquippableItemCategory.Clothes:
                        icon = "IconEquipment";
                        break;
                    case EquippableItemCategory.Weapon:
                        icon = "IconWeapon";
                        break;
                    default:
                        icon = "IconEquipment";
                        break;
                }
                break;

            default:
                icon = "IconItem";
                break;
        }

        return icon;
    }

    /// <summary>クリックされた時のイベント</summary>
    internal void OnClick()
    {
        if(clickEventTarget != null)
        {
            // Unity's SendMessage calls the named method on every script attached to the target
            // object and passes this row, so the parent can read Data and StatusData from it.
            clickEventTarget.SendMessage("OnClickQuestListItem", this);
        }
    }

    internal void OnClickButton()
    {
        if(clickEventTarget != null)
        {
            // Same routing as OnClick under a separate message name, so the parent can tell the
            // right-hand button apart from a tap on the row itself.
            clickEventTarget.SendMessage("OnClickQuestListItemButton", this);
        }
    }

    /// <summary>コーラチン用のMonoBehaviourを取得する。</summary>
    internal static MonoBehaviour GetStaticMonoBehaviour()
    {
        // Static, so code without a row instance can get a MonoBehaviour; GetComponent returns the
        // first MonoBehaviour found on the ResidentRoot instance's object.
        ResidentRoot resid = ResidentRoot.Instance;
        return resid.GetComponent<MonoBehaviour>();
    }
}
