/*
 * Runs the serial ID input menu screen with three sub-screens: item selection, quest opening and
 * quest reporting. The delivery object passed into OnInitialize picks the starting sub-screen,
 * whether the right menu keeps its buttons, and how the screen is left. Every switch goes through
 * RunChangeSubScene. It blocks input, plays the old sub-screen out, fetches collaboration serials
 * from the server, refreshes the right menu badge and title, then plays the new one in. The Max
 * value leaves the screen instead. OnInitialize must run before Open, because Open and the switch
 * both read the delivery.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Read-only carrier of start options; the values are fixed at construction and exposed only
/// through getters.
/// </summary>
class SerialIdInputContentDelivery
{
    private SerialIdInputContent.SubScene reqMode;
    private bool isDispRightMenu = true;
    private IStandardContent popContent;
    private ContentFinishedCallback onPopFinished;

    /// <summary>
    /// Defaults start on item selection and keep the right menu. With no pop content, the screen is
    /// left through backContentId.
    /// </summary>
    internal SerialIdInputContentDelivery()
        : this(
            SerialIdInputContent.SubScene.SelectItem
            , true
            , null
            , null
        )
    {
    }

    internal SerialIdInputContentDelivery( 
        SerialIdInputContent.SubScene reqMode 
        ,bool isDispRightMenu
        , IStandardContent popContent
        , ContentFinishedCallback onPopFinished
    )
    {
        this.reqMode = reqMode;
        this.isDispRightMenu = isDispRightMenu;
        // PopContent is only tested for null when leaving: non-null means the screen pops itself
        // and reports to onPopFinished.
        this.popContent = popContent;
        this.onPopFinished = onPopFinished;
    }
    internal SerialIdInputContent.SubScene ReqMode
    {
        get { return this.reqMode; }
    }

    internal bool IsDispRightMenu
    {
        get { return this.isDispRightMenu; }
    }

    internal IStandardContent PopContent
    {
        get { return this.popContent; }
    }

    internal ContentFinishedCallback OnPopFinished
    {
        get { return this.onPopFinished; }
    }
}


internal sealed class SerialIdInputContent : MenuContentBase
{
    [ObfuscationAttribute(Exclude = true)]
    internal static readonly string PREFAB_NAME = "Menu/Content/SerialIdInputContent/SerialIdInputContent";

    [SerializeField]
    SerialIdInputContentSubSelect subSelect;
    [SerializeField]
    SerialIdInputContentSubQuestOpen subQuestOpen;
    [SerializeField]
    SerialIdInputContentSubQuestReport subQuestReport;

    internal SerialIdInputContentDelivery contentDelivery;

    internal List<CollaborationSerialData> collaborationSerials;


    // ------------------------------
    // 内部enum
    // ------------------------------
    internal enum SubScene
    {
        /// <summary>
        /// The order matters: SelectItem, QuestOpen and QuestReport cast to 0, 1 and 2 to index
        /// buttonData and menuTitleAmountTypeData, so both arrays must follow it. Max means no
        /// sub-screen and triggers leaving.
        /// </summary>
        SelectItem,
        QuestOpen,
        QuestReport,

        Max,
    }

    /// <summary>
    /// ロード中か
    /// </summary>
    private bool dataRead = false;
    /// <summary>
    /// 現在のサブシーン
    /// </summary>
    SubScene subScene = SerialIdInputContent.SubScene.Max;

    /// <summary>
    /// 右メニュー情報
    /// </summary>
    private RightMenu.ButtonData[] buttonData =
    {
          new RightMenu.ButtonData("SerialIdInput", 0, 0.1f, 0.3f, -(RightMenu.CellH * 0))
        , new RightMenu.ButtonData("QuestOpen",     0, 0.1f, 0.3f, -(RightMenu.CellH * 1))
        , new RightMenu.ButtonData("QuestReport",     0, 0.1f, 0.3f, -(RightMenu.CellH * 2))
    };

    /// <summary>
    /// タイトルアマウント情報
    /// </summary>
    private MenuTitleAmount.Type[] menuTitleAmountTypeData =
    {
          MenuTitleAmount.Type.SerialIdInput
        , MenuTitleAmount.Type.SerialIdQuestOpen
        , MenuTitleAmount.Type.SerialIdQuestReport
    };

    // ------------------------------
    // メソッド
    // ------------------------------
    #region StandardContentAdapter オーバーライド
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="delivery"></param>
    public override void OnInitialize(object delivery)
    {
        Debug.Log("SerialIdInputContent.OnInitialize() S");

        base.OnInitialize(delivery);

        // メニューＢＧの作成
        this.MenuBgCreate();

        // 右メニューの作成
        this.RightMenuCreate(this.buttonData);

        // タイトルアマウントの作成
        this.TitleAmountCreate();

        // 大本(固定シーン)から引き渡された
        this.contentDelivery = delivery as SerialIdInputContentDelivery;
        // A null delivery, or one of a different type, falls back to the defaults, so
        // contentDelivery is never null after this point.
        if( this.contentDelivery == null ) {
            // 引き渡し情報がない
            this.contentDelivery = new SerialIdInputContentDelivery();
        }
        // The requested sub-screen's object is shown straight away, before Open plays any
        // transition.
        this.subScene = this.contentDelivery.ReqMode;

        // サブシーンの表示切替
        this.RenewActive();

        Debug.Log("SerialIdInputContent.OnInitialize() E");
    }

    /// <summary>
    /// 終了
    /// </summary>
    public override void OnFinalize()
    {
        Debug.Log("SerialIdInputContent.OnFinalize() S");

        base.OnFinalize();

        Debug.Log("SerialIdInputContent.OnFinalize() E");
    }

	public override IEnumerator Open (ContentCompletedCallback onCompleted){
		Debug.Log("SerialIdInputContent.Open() S");
	
		yield return StartCoroutine (base.Open (null));
		// The caller is told the open is complete before the sub-screen transition below starts.
		ContentManager.CallCompleted (onCompleted);
	
		// Only a QuestOpen request carries over; a delivery asking for QuestReport, for example,
		// still opens on SelectItem.
		this.subScene = SubScene.SelectItem;
		if (this.IsQuestOpenMode ()) {
			this.subScene = SubScene.QuestOpen;
		}	
		// Current and next sub-screen are the same here, so that sub-screen is played out and
		// ended, then initialised and played in again.
		yield return StartCoroutine (this.RunChangeSubScene (this.subScene));
	
		Debug.Log ("SerialIdInputContent.Open() E");
		yield break;
	}
    /// <summary>
    /// 指定のFinishedで自分を終わる必要がある
    /// </summary>
    /// <param name="onFinished"></param>
    /// <returns></returns>
    public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
    {
        Debug.Log("SerialIdInputContent.ReqClose() S");

        // 親のクローズ
        yield return StartCoroutine(base.ReqClose(null));

        // 破棄要請
        ContentManager.CallFinished(onFinished, true);

        Debug.Log("SerialIdInputContent.ReqClose() E");

        yield break;
    }
	#endregion

    #region ステートベースメソッド

    /// <summary>
    /// サブシーンの表示切替
    /// </summary>
    private void RenewActive()
    {
        // Exactly one of the three objects is active for a real sub-screen; Max hides all of them.
        this.subSelect.gameObject.SetActive(this.subScene == SubScene.SelectItem);
        this.subQuestOpen.gameObject.SetActive(this.subScene == SubScene.QuestOpen);
        this.subQuestReport.gameObject.SetActive(this.subScene == SubScene.QuestReport);
    }


    /// <summary>
    /// サブコンテンツの変更
    /// </summary>
    /// <param name="nextSubScene"></param>
    /// <returns></returns>
    private IEnumerator RunChangeSubScene(SubScene nextSubScene)
    {
        // Input stays blocked from the next step until RetControl at the end. There is no early
        // exit, so every call restores it.
        Debug.Log("SerialIdInputContent.RunChangeSubScene() S " + this.subScene + "->" + nextSubScene);

        // 各コントロール不可
        this.SetControl(false);


        //右メニュー選択エフェクト
        this.ChangeRightMenuEffect(nextSubScene);


        // タイトルアマウント
        // 戻る指定なら、消えない
        if (nextSubScene != SubScene.Max)
        {
            this.TitleAmountReqDisp(false);
        }

        // OUT待ち
        MenuContentSubBase prSubScene = this.GetNowSubScene();
        if (prSubScene != null)
        {
            // When leaving (Max), the out animation is skipped, but RunEnd still runs on the
            // current sub-screen.
            if (nextSubScene != SubScene.Max)
            {
                prSubScene.ReqDispOut();
                while (prSubScene.IsDispOutEnd() == false)
                {
                    yield return 0;
                }
            }
            yield return StartCoroutine(prSubScene.RunEnd());
        }
        if (nextSubScene != SubScene.Max)
        {
            while (this.TitleAmountIsDispOutEnd() == false)
            {
                yield return 0;
            }
        }
        yield return 0;

        // ページデータの変更
        this.subScene = nextSubScene;

        //シリアルＩＤコラボ用報酬情報リスト取得用API実行
        StartCoroutine(this.RunSendGetCollaboSerials());
        // Unity runs a started coroutine up to its first yield at once, so dataRead is already
        // true here and this loop waits until the fetch finishes. The fetch runs on every switch,
        // leaving included.
        while (this.dataRead == true)
        {
            yield return 0;
        }

        // サブシーンの表示切替
        this.RenewActive();

        if (this.subScene != SubScene.Max)
        {
            // When the delivery hides the right menu or the SERIAL_ID_QUEST_DISPLAY switch is off,
            // RightMenuChange is called with a fixed value; otherwise the right menu stays as
            // built.
            if( ! this.contentDelivery.IsDispRightMenu 
                || ! this.checkSerialIdQuest()
            ){
                this.RightMenuChange(999);
            }
            // 右メニューの開封中要求(今は時間で消えている)
            this.RightMenuReqDisp(true);
        }
        if (this.subScene != SubScene.Max)
        {
            // The sub-screen is cast to an index: QuestReport is 2, giving SerialIdQuestReport.
            // Max never reaches this line.
            MenuTitleAmount.Type type = this.menuTitleAmountTypeData[(int)this.subScene];
            this.TitleAmountChange(type);

            // タイトルアマウントの開封中要求
            this.TitleAmountReqDisp(true);
        }

        // このサブシーンの処理
        MenuContentSubBase nowSubScene = this.GetNowSubScene();
        if (nowSubScene != null)
        {
            // RunInit completes before the in animation is requested.
            yield return StartCoroutine(nowSubScene.RunInit());

            nowSubScene.ReqDispIn();
            while (nowSubScene.IsDispInEnd() == false)
            {
                yield return 0;
            }
        }
        else
        {
            // MENUに戻る処理

            // 親をbackContentIdにし子をNullにして遷移
            if (this.contentDelivery.PopContent != null) {
                // With a pop content, the screen pops itself and passes onPopFinished on;
                // otherwise it changes to backContentId.
                ContentManager.ReqPopContent(null, this.contentDelivery.OnPopFinished);
            } else {
                ContentManager.ReqChangeContentFromClass(
                    this.backContentId
                    , null
                    , null
                );
            }
        }


        // 戻る指定なら、出ない
        if (this.subScene != SubScene.Max)
        {
            // 右メニューのイン終わりを待つ
            while (this.RightMenuIsDispInEndAll() == false)
            {
                yield return 0;
            }
        }
        yield return 0;

        // 各コントロール可
        this.RetControl();

        Debug.Log("SerialIdInputContent.RunChangeSubScene() E");
    }


    /// <summary>
    /// 今開いているサブシーンを取得
    /// </summary>
    /// <returns></returns>
    private MenuContentSubBase GetNowSubScene()
    {
        MenuContentSubBase subScene = null;

        if (this.subScene == SubScene.SelectItem)
        {
            subScene = this.subSelect;
        }
        else if (this.subScene == SubScene.QuestOpen)
        {
            subScene = this.subQuestOpen;
        }
        else if (this.subScene == SubScene.QuestReport)
        {
            subScene = this.subQuestReport;
        }

        return subScene;
    }

    /// <summary>
    /// シーンによって、右メニューの表示効果をセットする
    /// </summary>
    private void ChangeRightMenuEffect(SubScene sub)
    {
        if (sub != SubScene.Max)
        {
            SubScene index = sub;
            // Highlights the button at the sub-screen's index, e.g. QuestOpen (1) selects the
            // QuestOpen button; Max clears every highlight.
            this.RightMenuSetSelectEffect(this.buttonData[(int)index].baseName, 0, true);
        }
        else
        {
            this.RightMenuClearSelectEffect();
        }
    }

    /// <summary>
    /// シリアルIDクエストの表示スイッチが有効かどうか
    /// </summary>
    /// <returns></returns>
    private bool checkSerialIdQuest()
    {
        // A constant value of 1 or more enables quest display; 0 or a negative value disables it.
        return (0 < Database<GameConstantDatabase, GameConstantData>.Get("SERIAL_ID_QUEST_DISPLAY").IntValue);
    }

    #endregion

    #region SerialIdInputContent専用メソッド

    /// <summary>
    /// クエスト開封モードか
    /// </summary>
    /// <returns></returns>
    internal bool IsQuestOpenMode()
    {
        // Reads the mode requested by the delivery, not the sub-screen now shown.
        return ( this.contentDelivery.ReqMode == SubScene.QuestOpen );
    }

    /// <summary>
    /// 右メニュー上に表示する新規追加クエスト数を更新
    /// </summary>
    /// <returns></returns>
    internal void RenewRightMenuButtonBadge()
    {
        // シリアルIDコラボの新規追加クエスト
        int newSerialCollaboQuest = 0;
        // Counts entries with a nonzero is_first: flags 1, 0 and 2 give 2. A null list or null
        // entries add nothing, and the badge is still set, to 0.
        if (this.collaborationSerials != null) {
            foreach ( CollaborationSerialData s in this.collaborationSerials ) {
                if ( s != null && s.is_first != 0 ) {
                    ++newSerialCollaboQuest;
                }
            }
        }
        // The button key comes from the enum name QuestOpen, which matches the name used in
        // buttonData.
        this.rightMenu.SetNoticeNum(
            SerialIdInputContent.SubScene.QuestOpen.ToString()
            , 0
            , newSerialCollaboQuest
        );
    }
    #endregion
    /// <summary>
    /// 右メニュー戻る
    /// </summary>
    /// <returns></returns>
    internal IEnumerator OnRightMenuButtonBack()
    {
        bool isChangeScene = true;
        if (isChangeScene)
        {
            // Leaving goes through the Max transition, which ends in the pop or the content
            // change.
            yield return StartCoroutine(
                this.RunChangeSubScene(SubScene.Max)
            );
        }

        yield break;
    }

    /// <summary>
    /// アイテム開封ボタンが押された
    /// </summary>
    internal IEnumerator OnRightMenuButtonSerialIdInput()
    {
        // Switching to the sub-screen already shown does nothing.
        if (this.subScene != SubScene.SelectItem)
        {
            yield return StartCoroutine(this.RunChangeSubScene(SubScene.SelectItem));
        }
    }

    internal IEnumerator OnRightMenuButtonQuestOpen()
    {
        if (this.subScene != SubScene.QuestOpen)
        {
            yield return StartCoroutine(this.RunChangeSubScene(SubScene.QuestOpen));
        }
    }


    internal IEnumerator OnRightMenuButtonQuestReport()
    {
        if (this.subScene != SubScene.QuestReport) {
            yield return StartCoroutine(this.RunChangeSubScene(SubScene.QuestReport));
        }
    }

    // シリアルIDコラボの報酬リスト取得API
    internal IEnumerator RunSendGetCollaboSerials()
    {
        // dataRead stays true for the whole request, and RunChangeSubScene polls it.
        this.dataRead = true;
        var mess = new MessageCollaborationGetCollaboSerials();
        mess.isApiErrorDisplayEnabled = true;
        yield return StartCoroutine(MenuMessage.Run(mess, MenuMessage.ErrorAction.Cont));
        // The list is replaced only when the request has no error and the connection was not
        // closed. ReflectedGame is applied before the response is read.
        if (!mess.isError && !NetworkDefinition.isConnectionClosure)
        {
            Debug.Log("***通信成功**");
            mess.ReflectedGame();

            var msg = mess.Response as MessageCollaborationGetCollaboSerials.MessageRecieveData;
            this.collaborationSerials = msg.collaboration_serials;
        }
        else
        {
            Debug.Log("***通信失敗***");
        }
        // The badge is refreshed on failure too, using whatever list was kept from before.
        this.RenewRightMenuButtonBadge();
        this.dataRead = false;
        yield break;
    }
}
