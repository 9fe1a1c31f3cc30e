/*
 * Presents one collaboration quest in a list. Init activates the item, stores the status data and
 * flags, and looks up QuestData by the status's quest_id. It swaps the banner for the
 * collaboration icon when one exists and shows the clear icon for cleared statuses, blinking it
 * while the item is unconfirmed. ResetClearIconFlashing ends that blinking. The two click handlers
 * forward this component to the target given to Init, each under its own message name.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
internal sealed class CollaboListItem : MonoBehaviour
{
    /// <summary>報酬表示可能文字列長</summary>
    internal static readonly int LIST_REWARD_STRING_MAX = 19;

    /// <summary>Questデータ</summary>
    internal QuestData Data { get; private set; }

    /// <summary>QuestStatusデータ</summary>
    internal QuestStatusData StatusData { get; private set; }

    /// <summary>QuestHistoryデータ</summary>
    internal QuestHistoryData HistoryData { get; private set; }

    /// <summary>QuestAward(クリア報酬)データ</summary>
    internal List<QuestAwardData> AwardDataList { get { return this.questAwardList; } }

    /// <summary>QuestAcceptStatusデータ</summary>
    internal QuestAcceptStatus ClientAcceptStatus { get; private set; }

    /// <summary>クリアアイコン</summary>
    [SerializeField]
    private UISprite spriteClearIcon = null;

    /// <summary>クリックイベントの通知するオブジェクト</summary>
    private UnityEngine.GameObject clickEventTarget = null;

    /// <summary>QuestAward(クリア報酬)データ</summary>
    private List<QuestAwardData> questAwardList = null;

    /// <summary>クリアしているか</summary>
    internal bool IsCompleted { get; private set; }

    /// <summary>List の中でまだ確認していないかのフラグ</summary>
    internal bool IsUnconfirmed { get; private set; }

    /// <summary>
    /// クエストステータス。
    /// クリア以外の時は後で外からセット
    /// </summary>
    internal QuestDetailDialog.CollaboStatus collaboStatus { get; private set; }

    /// <summary>クリアアイコン点滅用</summary>
    [SerializeField]
    private GameTimeTweenAlpha gameTimeTweenAlpha = null;

    /// <summary>バナー画像</summary>
    [SerializeField]
    private Expicondraw banner;



    /// <summary>
    /// 初期化する
    /// </summary>
    /// <param name="target">クリック時にメッセージを通知するオブジェクト</param>
    /// <param name="userQuestData">データ</param>
    /// <param name="isCompleted">クリアしているか</param>
    /// <param name="isUnconfirmed">まだ確認して無いか</param>
    /// <param name="collabo">コラボクエストのステータス</param>
    internal void Init(UnityEngine.GameObject target, QuestStatusData userQuestData, bool isCompleted, bool isUnconfirmed, QuestDetailDialog.CollaboStatus collabo)
    {
        // 表示設定
        this.gameObject.SetActive(true);

        // クリック時のメッセージを通知するオブジェクト
        this.clickEventTarget = target;

        // 各種データを格納
        this.IsCompleted = isCompleted;
        this.IsUnconfirmed = isUnconfirmed;
        // Data is null when quest_id has no database entry; the banner lookup below guards against
        // that, but Data itself is stored as returned.
        this.Data = Database<QuestDatabase, QuestData>.Get(userQuestData.quest_id);
        this.StatusData = userQuestData;

        this.HistoryData = null;

        // コラボデータのアイコンでバナーを差し替える
        QuestData collabodata = Database<QuestDatabase, QuestData>.Get(userQuestData.quest_id);
        if (collabodata != null && collabodata.collaborationData != null)
        {
            this.banner.imageSet(collabodata.collaborationData.icon);
        }

        // Only OpenClear and ReportClear count as cleared for the icon; the isCompleted argument
        // is stored but does not affect what is shown.
        collaboStatus = collabo;
        // クリア済みか
        if (collabo == QuestDetailDialog.CollaboStatus.OpenClear
            || collabo == QuestDetailDialog.CollaboStatus.ReportClear)
        {
            this.spriteClearIcon.gameObject.SetActive(true);
            // 未確認ならクリアアイコンを点滅
            if (isUnconfirmed)
            {
                // 点滅開始
                this.gameTimeTweenAlpha.enabled = true;
            }
        }
        else
        {
            // Blinking is only switched on in the cleared branch above; switching it off is left
            // to ResetClearIconFlashing.
            this.spriteClearIcon.gameObject.SetActive(false);
        }
    }


    /// <summary> 点滅をリセット</summary>
    internal void ResetClearIconFlashing()
    {
        // Clears the unconfirmed flag together with the tween, so IsUnconfirmed matches what is on
        // screen.
        this.IsUnconfirmed = false;
        this.gameTimeTweenAlpha.enabled = false;
    }

    /// <summary>
    /// このアイテムが押された
    /// </summary>
    internal void OnClick()
    {
        if (this.clickEventTarget != null)
        {
            // Row clicks and button clicks use different message names so the target can tell them
            // apart. Both pass this component rather than its GameObject, and nothing is sent
            // until Init has set a target.
            this.clickEventTarget.SendMessage("OnClickCollaboListItem", this);
        }
    }

    internal void OnClickButton()
    {
        if (this.clickEventTarget != null)
        {
            this.clickEventTarget.SendMessage("OnClickCollaboListItemButton", this);
        }
    }

    /// <summary> static MonoBehaviour の取得 </summary>
    // 何故かthisではstart呼ばれない
    static internal MonoBehaviour GetStaticMonoBehaviour()
    {
        // Returns a MonoBehaviour attached to the ResidentRoot singleton, giving static callers a
        // component to work with that is not this list item.
        ResidentRoot root = SingletonMonoBehaviour<ResidentRoot>.Instance;
        return root.GetComponent<MonoBehaviour>();
    }
}
