/*
 * Runs the decision menu screen. It loads the current decision and its two options, may ask the
 * server for the decision state and vote counts, and then hosts three sub-screens (notice,
 * holding, result), showing one at a time. Open fills the shared fields decisionData,
 * optionData1/2, voteNow1/2 and decisionState before its first RunChangeSubScene call, and each
 * sub-screen's RunInit reads them. RunChangeSubScene handles every switch: it locks input, plays
 * the old sub-screen and title bar out, activates the new one, plays it in, and unlocks input. The
 * right-menu handlers call it, and a switch to Max leaves for HomeContent.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 出撃選択画面
/// </summary>
internal sealed class DecisionContent : MenuContentBase
{
    /// <summary>
    /// サブシーン種類
    /// </summary>
    internal enum SubScene
    {
        DecisionNotice,                         //!< 次回予告のサブシーン
        DecisionHolding,                        //!< 集計中のサブシーン
        DecisionResult,                         //!< 結果記録のサブシーン
        /// <summary>
        /// Max means no sub-screen: RenewActive hides all three, GetNowSubScene returns null, and
        /// RunChangeSubScene uses it to leave for HomeContent. The first three values also index
        /// menuTitleAmountTypeData, so their order matters.
        /// </summary>
        Max
    };
    /// <summary>
    /// サブシーン
    /// </summary>
    [SerializeField]
    private DecisionContentSubNotice subNotice;
    /// <summary>
    /// サブシーン
    /// </summary>
    [SerializeField]
    private DecisionContentSubHolding subHolding;
    /// <summary>
    /// サブシーン
    /// </summary>
    [SerializeField]
    private DecisionContentSubResult subResult;
    /// <summary>
    /// 3DMAP親
    /// </summary>
    [SerializeField]
    private Transform mapParent;
    /// <summary>
    /// マップキー
    /// </summary>
    [SerializeField]
    private string mapKey;
    /// <summary>
    /// コンテンツ様のデリバリ
    /// </summary>
    private DecisionContentDelivery contentDelivery = null;
    /// <summary>
    /// 出撃情報データ
    /// </summary>
    internal DecisionData decisionData = null;
    /// <summary>
    /// 投票数1
    /// </summary>
    internal int voteNow1 = 0;
    /// <summary>
    /// 投票数2
    /// </summary>
    internal int voteNow2 = 0;
    /// <summary>
    /// 選択肢データ1
    /// </summary>
    internal DecisionOptionData optionData1 = null;
    /// <summary>
    /// 選択肢データ2
    /// </summary>
    internal DecisionOptionData optionData2 = null;
    /// <summary>
    /// サブシーン
    /// </summary>
    internal SubScene subScene = SubScene.Max;
    /// <summary>
    /// Holds the decision phase and stays OutsidePeriod unless Open's status request succeeds.
    /// GetVoteSubScene picks Holding for Reflection, and the notice sub-screen treats Aggregate as
    /// already voted and sets Aggregate itself after a local vote.
    /// </summary>
    internal DecisionState decisionState = DecisionState.OutsidePeriod;

    /// <summary>
    /// 右メニューボタン情報
    /// </summary>
    private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[] { };
    /// <summary>
    /// Gives the title bar type for each sub-screen, indexed by the SubScene ordinal: Notice (0) →
    /// DecisionVote, Holding (1) → DecisionTally, Result (2) → DecisionHistory. RunChangeSubScene
    /// reads it only when subScene is not Max, so Max is never used as an index.
    /// </summary>
    private MenuTitleAmount.Type[] menuTitleAmountTypeData = new MenuTitleAmount.Type[]
    {
        MenuTitleAmount.Type.DecisionVote,
        MenuTitleAmount.Type.DecisionTally,
        MenuTitleAmount.Type.DecisionHistory
    };

    /// <summary>
    /// 使用するプレハブ名
    /// </summary>
    [global::System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string PREFAB_NAME = "Menu/Content/DecisionContent/DecisionContent";

    /// <summary>
    /// 初期化
    /// </summary>
    public override void OnInitialize(object delivery)
    {
        _Log.W("DecisionContent.OnInitialize() S");
        base.OnInitialize(delivery);
        // Builds the right menu from buttonData, which is an empty array here, and builds the
        // title amount bar before the delivery is read.
        RightMenuCreate(buttonData);
        TitleAmountCreate();
        //
        contentDelivery = (DecisionContentDelivery)delivery;
        // A null delivery is replaced by a default one so Open can always read ReqMode; a delivery
        // of another type would already have thrown at the cast above.
        if(contentDelivery == null) contentDelivery = new DecisionContentDelivery();
        _Log.W("DecisionContent.OnInitialize() E");
    }
    /// <summary>
    /// 終了処理
    /// </summary>
    public override void OnFinalize()
    {
        _Log.W("DecisionContent.OnFinalize() S");
        base.OnFinalize();
        _Log.W("DecisionContent.OnFinalize() E");
    }
    /// <summary>
    /// 開始
    /// </summary>
    public override IEnumerator Open(ContentCompletedCallback onCompleted)
    {
        _Log.W("DecisionContent.Open() S");
        yield return StartCoroutine(base.Open(null));
        // onCompleted is reported right after the base open, before the decision data and the
        // server status below are loaded.
        ContentManager.CallCompleted(onCompleted);
        //
        decisionData = DecisionDatabase.GetNowDecision();
        // Resets these on each open so values from an earlier visit do not carry over.
        optionData1 = null;
        optionData2 = null;
        voteNow1 = 0;
        voteNow2 = 0;

        List<DecisionOptionData> listOptionData = DecisionOptionDatabase.GetList(decisionData.id);
        
        // The slots are filled, in list order, only when exactly two options come back; with any
        // other count both stay null and the notice sub-screen creates no choice records.
        if(listOptionData.Count == 2)
        {
            optionData1 = listOptionData[0];
            optionData2 = listOptionData[1];
            _Log.W("Option1 id:"+optionData1.id);
            _Log.W("Option2 id:"+optionData2.id);
        }
        // The status request runs only when the home data's decision_flg is not True; otherwise
        // decisionState keeps its current value (OutsidePeriod on a fresh instance) and both vote
        // counts stay 0.
        if (GameManager.HomeInfoData.Value.decision_flg != Bool.True)
        {
            MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
            MessageDecisionGetStatus msg = new MessageDecisionGetStatus();
            msg.yhp = true;
            // The callback copies the outcome into msgAfterAction so the Success check below can
            // read it after the coroutine ends; ErrorAction.Prev is the error handling passed in.
            yield return StartCoroutine(MenuMessage.Run(
                msg,
                MenuMessage.ErrorAction.Prev,
                delegate(MessageResultCodeUtility.AfterExpectAction _afterAction) { msgAfterAction = _afterAction; }
            ));
            if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
            {
                MessageDecisionGetStatus.MessageRecieveData recieve = msg.MessageRecieveDataIns as MessageDecisionGetStatus.MessageRecieveData;
                decisionState = recieve.decision_state;
                // Counts are read only inside the decision period. Each returned entry is matched
                // by option id and an unmatched id is ignored; for example, entries {id 5: 12, id
                // 7: 30} with options 5 and 7 give voteNow1 = 12 and voteNow2 = 30.
                if (decisionState != DecisionState.OutsidePeriod)
                {

                    if (null != msg.voteCountDatas)
                    {
                        foreach (DecisionVoteCountData voteCountData in msg.voteCountDatas)
                        {
                            if (voteCountData.id == optionData1.id)
                            {
                                voteNow1 = voteCountData.vote;
                            }
                            else if (voteCountData.id == optionData2.id)
                            {
                                voteNow2 = voteCountData.vote;
                            }
                        }
                    }
                }
                
            }
            // Runs after the request whatever its outcome, setting the title bar's vote day to 0.
            titleAmount.SetVoteDay(0);
        }
        //
        yield return StartCoroutine(RunChangeSubScene(contentDelivery.ReqMode));
        _Log.W("DecisionContent.Open() E");
    }
    /// <summary>
    /// 終了
    /// </summary>
    public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
    {
        _Log.W("DecisionContent.ReqClose() S");
        yield return StartCoroutine(base.ReqClose(null));
        // Reports finished with true only after the base close coroutine completes, whereas Open
        // reports first.
        ContentManager.CallFinished(onFinished, true);
        _Log.W("DecisionContent.ReqClose() E");
    }
    /// <summary>
    /// サブシーン
    /// </summary>
    private void RenewActive()
    {
        // Exactly one sub-screen object is active for a Notice, Holding or Result value; for Max
        // all three are deactivated.
        subNotice.gameObject.SetActive(subScene == SubScene.DecisionNotice);
        subHolding.gameObject.SetActive(subScene == SubScene.DecisionHolding);
        subResult.gameObject.SetActive(subScene == SubScene.DecisionResult);
    }

    /// <summary>
    /// サブシーン変更
    /// </summary>
    /// <param name="nextSubScene">次のサブシーン</param>
    private IEnumerator RunChangeSubScene(SubScene nextSubScene)
    {
        _Log.W("DecisionContent.RunChangeSubScene() S " + subScene + "->" + nextSubScene);

        //初回選択付近でコントロース可、不可が行われると管理が大変なのでサブシーン間で行われていないことを保証しておく。
        SetControl(false);

        // The right-menu highlight follows the target: Result highlights the "DecisionResult"
        // button, Notice and Holding both highlight "Decision", and Max clears the highlight.
        if (nextSubScene == SubScene.DecisionResult)
        {
            RightMenuSetSelectEffect("DecisionResult", 0, true);
        }
        else if (nextSubScene != SubScene.Max)
        {
            RightMenuSetSelectEffect("Decision", 0, true);
        }
        else
        {
            RightMenuClearSelectEffect();
        }
        // 現在のサブシーン停止処理
        if (SubScene.Max == nextSubScene)
        {
            // The right menu is hidden only when leaving the content and stays up between
            // sub-screens. The title bar always plays out because its type and text change.
            RightMenuReqDisp(false);
        }
        TitleAmountReqDisp(false);

        // Tear-down phase: the old sub-screen plays out and its RunEnd runs while it is still
        // active, because RenewActive below deactivates it and Unity cannot start coroutines on an
        // inactive object. On the first open subScene is Max, so this step is skipped.
        MenuContentSubBase sub = GetNowSubScene();
        if (null != sub)
        {
            sub.ReqDispOut();
            while (!sub.IsDispOutEnd())
            {
                yield return 0;
            }
            yield return StartCoroutine(sub.RunEnd());
        }

        // Waits for the title bar to finish playing out before its text and type are replaced
        // below.
        MenuTween tween = TitleAmountGetTween();
        if (tween != null)
        {
            while (!tween.IsDispOutEnd())
            {
                yield return 0;
            }
        }
        if (SubScene.Max == nextSubScene)
        {
            while (!(RightMenuIsDispOutEndAll()))
            {
                yield return 0;
            }
        }
        yield return 0;

        // サブシーン切り替え
        subScene = nextSubScene;
        // Activates the new sub-screen before its RunInit, which needs an active object to start
        // coroutines.
        RenewActive();
        if (SubScene.Max != subScene)
        {
            RightMenuReqDisp(true);
        }
        //
        if (subScene != SubScene.Max)
        {
            string strMessage = null;
            // Notice and Holding scroll the decision name, padded with three leading spaces;
            // Result passes null as the flow message.
            if (subScene != SubScene.DecisionResult)
            {
                strMessage = "   " + decisionData.name;
            }
            titleAmount.SetFlowMessage(strMessage);
            titleAmount.Renew();
            // For example, Holding has ordinal 1, so the title bar becomes DecisionTally.
            MenuTitleAmount.Type type = menuTitleAmountTypeData[(int)subScene];
            TitleAmountChange(type);
            TitleAmountReqDisp(true);
        }
        // 次サブシーンの開始処理
        sub = GetNowSubScene();
        if (null != sub)
        {
            yield return StartCoroutine(sub.RunInit());
            sub.ReqDispIn();
            while (!sub.IsDispInEnd())
            {
                yield return 0;
            }
        }
        else
        {

            // A null sub-screen means Max, so the content asks to change back to HomeContent.
            ContentManager.ReqChangeContentFromClass(typeof(HomeContent));
        }
        if (subScene != SubScene.Max)
        {
            while (!RightMenuIsDispInEndAll())
            {
                yield return 0;
            }
        }
        yield return 0;
        // Input is unlocked only after the sub-screen and the right menu have both finished
        // playing in.
        RetControl();
        _Log.W("DecisionContent.RunChangeSubScene() E");
    }
    /// <summary>
    /// 現在のサブシーンを取得
    /// </summary>
    private MenuContentSubBase GetNowSubScene()
    {
        MenuContentSubBase ret = null;
        // Max, or any other value, falls through and returns null.
        switch (subScene)
        {
            case SubScene.DecisionNotice:
                ret = subNotice;
                break;
            case SubScene.DecisionHolding:
                ret = subHolding;
                break;
            case SubScene.DecisionResult:
                ret = subResult;
                break;
        }
        return ret;
    }

    /// <summary>
    /// The vote button opens Holding while the state is Reflection, and Notice for every other
    /// state, including Aggregate and OutsidePeriod.
    /// </summary>
    private SubScene GetVoteSubScene()
    {
        SubScene nextScene = SubScene.DecisionNotice;
        if (decisionState == DecisionState.Reflection)
        {
            nextScene = SubScene.DecisionHolding;
        }

        return nextScene;
    }
    /// <summary>
    /// 3Dマップのセットアップ
    /// </summary>
    IEnumerator Setup3DBg()
    {
        bool wait = true;

        // MapManager.Load reports completion through the callback, which clears wait. The loop
        // yields one frame at a time until then and adds one more frame after.
        MapManager.Load(mapKey, mapParent.gameObject, () => wait = false);
        while (wait)
        {
            yield return 0;
        }
        yield return 0;
    }
    /// <summary>
    /// [OnRightMenuButtonBack] 通常メニュー：戻る
    /// </summary>
    internal IEnumerator OnRightMenuButtonBack()
    {
        // Switching to Max plays everything out and then changes to HomeContent.
        yield return StartCoroutine(RunChangeSubScene(SubScene.Max));
    }
    /// <summary>
    /// [OnRightMenuButtonDecision] 通常メニュー：投票
    /// </summary>
    internal IEnumerator OnRightMenuButtonDecision()
    {
        SubScene nextSubScene = GetVoteSubScene();
        // The switch runs if the vote sub-screen differs from the current one, or if the notice
        // sub-screen is in its detail state. Rerunning it then calls RunInit again, which clears
        // isDetail and resets the choice positions.
        if(subScene != nextSubScene 
            ||subNotice.IsDetail)
        {
            yield return StartCoroutine(RunChangeSubScene(nextSubScene));
        }
    }
    /// <summary>
    /// [OnRightMenuButtonDecisionHistory] 通常メニュー：記録
    /// </summary>
    internal IEnumerator OnRightMenuButtonDecisionHistory()
    {
        // The result sub-screen follows the same rule: when it is already shown, it is reopened
        // only to leave its detail state, since its RunInit clears isDetail.
        if (subScene != SubScene.DecisionResult
            || subResult.IsDetail)
        {
            yield return StartCoroutine(RunChangeSubScene(SubScene.DecisionResult));
        }
    }

}
