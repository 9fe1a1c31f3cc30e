/*
 * Runs the voting screen, with two choice records that show each option's share of the votes as a
 * gauge. RunInit reads the option data, vote counts and decision state from DecisionContent.
 * Clicking a choice records a vote locally: it raises that option's count and sets the state to
 * Aggregate, which later RunInit calls read as already voted. Clicking a record's detail slides
 * that record to a fixed spot, hides the other one and opens a detail dialog; isDetail then blocks
 * choice clicks until RunInit clears it. selectRecord links the chosen record to its highlighted
 * line sprite and its vote effect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
class DecisionContentSubNotice : MenuContentSubBase
{
    /// <summary>
    /// 投票選択結果アニメ1
    /// </summary>
    [SerializeField]
    private MenuTween menuTweenChoice1;
    /// <summary>
    /// 投票選択結果アニメ2
    /// </summary>
    [SerializeField]
    private MenuTween menuTweenChoice2;
    /// <summary>
    /// 説明文アニメ
    /// </summary>
    [SerializeField]
    private MenuTween menuTweenMessage;
    /// <summary>
    /// 選択肢の線1
    /// </summary>
    [SerializeField]
    private UIFilledSprite spriteChoiceLine1;
    /// <summary>
    /// 選択肢の線2
    /// </summary>
    [SerializeField]
    private UIFilledSprite spriteChoiceLine2;
    /// <summary>
    /// 選択結果を配置する親
    /// </summary>
    [SerializeField]
    private GameObject objChoiceRecordParent1;
    /// <summary>
    /// 選択結果を配置する親
    /// </summary>
    [SerializeField]
    private GameObject objChoiceRecordParent2;
    /// <summary>
    /// 説明表示ラベル
    /// </summary>
    [SerializeField]
    private UILabel labelMessage;
    /// <summary>
    /// 投票済みか
    /// </summary>
    bool isVote = false;
    /// <summary>
    /// レコードインスタンス
    /// </summary>
    MenuRecordDecisionChoice recordChoice1 = null;
    /// <summary>
    /// レコードインスタンス
    /// </summary>
    MenuRecordDecisionChoice recordChoice2 = null;
    /// <summary>
    /// 選択されたレコード
    /// </summary>
    MenuRecordDecisionChoice selectRecord = null;
    /// <summary>
    /// ダイアログ
    /// </summary>
    MenuDialogDecisionDetail detailDialog = null;
    /// <summary>
    /// 詳細状態か
    /// </summary>
    bool isDetail = false;

    /// <summary>
    /// 詳細状態から戻ったときの選択肢位置(X)
    /// </summary>
    internal static readonly float DetailRecordChoicePosX = -160f;
    /// <summary>
    /// 詳細状態から戻ったときの選択肢位置(Y)
    /// </summary>
    internal static readonly float DetailRecordChoicePosY = -130f;
    /// <summary>
    /// 詳細状態か
    /// </summary>
    internal bool IsDetail { get { return isDetail; } }

    /// <summary>
    /// 開始処理
    /// </summary>
    internal override IEnumerator RunInit()
    {
        DecisionContent decisionContent = content as DecisionContent;
        // Aggregate means a vote has already been counted; otherwise any earlier selection is
        // dropped so no line is highlighted.
        isVote = (decisionContent.decisionState == DecisionState.Aggregate);
        if (!isVote)
        {
            selectRecord = null;
        }
        isDetail = false;
        yield return StartCoroutine(base.RunInit());

        // Resets both choice positions, undoing the slide made by the detail view.
        menuTweenChoice1.DispPos = new Vector3(0f, 0f, 0f);
        menuTweenChoice2.DispPos = new Vector3(0f, 0f, 0f);

        // Gauge total; for example, 30 and 10 votes give 40, so option 1 shows 30 of 40. When both
        // counts are zero the total is 0.
        int voteMax = decisionContent.voteNow1 + decisionContent.voteNow2;

        if (decisionContent.optionData1 != null)
        {
            // Each record is created once under its parent and reused on later inits; a null
            // option skips its record entirely.
            if (recordChoice1 == null)
            {
                recordChoice1 = MenuRecordDecisionChoice.Create(objChoiceRecordParent1);
            }
            recordChoice1.Init(decisionContent.optionData1, decisionContent.voteNow1, voteMax, gameObject);
            recordChoice1.ChangeMode(MenuRecordDecisionChoice.Mode.Gauge);
        }
        if (decisionContent.optionData2 != null)
        {
            if (recordChoice2 == null)
            {
                recordChoice2 = MenuRecordDecisionChoice.Create(objChoiceRecordParent2);
            }
            recordChoice2.Init(decisionContent.optionData2, decisionContent.voteNow2, voteMax, gameObject);
            recordChoice2.ChangeMode(MenuRecordDecisionChoice.Mode.Gauge);
        }
        labelMessage.text = MenuUtility.TextColorLightYellow + "投票機能は次のクールに解放予定です";
        // Both lines are reset to the plain sprite first; then only the line of the selected
        // record, if any, cross-fades to its selected sprite over 1.
        MenuUtility.ChangeSpriteTexture(spriteChoiceLine1, "ChoicesLine1");
        MenuUtility.ChangeSpriteTexture(spriteChoiceLine2, "ChoicesLine2");

        if (recordChoice1 != null && selectRecord == recordChoice1)
        {
            MenuUtility.ChangeSpriteTextureCrossFade(spriteChoiceLine1, "ChoicesLine1Selected", 1f);
        }
        if (recordChoice2 != null && selectRecord == recordChoice2)
        {
            MenuUtility.ChangeSpriteTextureCrossFade(spriteChoiceLine2, "ChoicesLine2Selected", 1f);
        }
        yield return 0;
    }
    /// <summary>
    /// 終了処理
    /// </summary>
    internal override IEnumerator RunEnd()
    {
        _Log.W("DecisionContentSubNotice.RunEnd() S");
        yield return StartCoroutine(base.RunEnd());
        _Log.W("DecisionContentSubNotice.RunEnd() E");
    }

    public override void ReqDisp(bool blIn, float addDelay)
    {
        base.ReqDisp(blIn, addDelay);
        if (blIn)
        {
            // When a vote is already counted, the chosen record plays its already-voted effect
            // after the choice tween's in-time plus the caller's delay, and the other record is
            // shown unselected. unSelectRecord defaults to recordChoice1 and switches to
            // recordChoice2 when the selection is recordChoice1.
            if (isVote)
            {
                MenuRecordDecisionChoice unSelectRecord = recordChoice1;
                if (selectRecord == recordChoice1)
                {
                    unSelectRecord = recordChoice2;
                }
                float effectDelay = addDelay + menuTweenChoice1.InTotalTime;
                selectRecord.AlreadyVote(effectDelay);
                unSelectRecord.Select(false);
            }
        }
        menuTweenChoice1.ReqDisp(blIn, addDelay);
        menuTweenChoice2.ReqDisp(blIn, addDelay);
        menuTweenMessage.ReqDisp(blIn, addDelay);
        if (!blIn)
        {
            // The dialog is played out only if a detail view has created it.
            if (detailDialog != null)
            {
                detailDialog.ReqDisp(blIn, addDelay);
            }
        }
    }

    public override bool IsDispInEnd()
    {
        bool ret = base.IsDispInEnd()
            | menuTweenChoice1.IsDispInEnd()
            | menuTweenChoice2.IsDispInEnd()
            | menuTweenMessage.IsDispInEnd();
        return ret;
    }
    public override bool IsDispOutEnd()
    {
        bool ret = base.IsDispOutEnd()
            | menuTweenChoice1.IsDispOutEnd()
            | menuTweenChoice2.IsDispOutEnd()
            | menuTweenMessage.IsDispOutEnd();
        // When a dialog exists, play-out also waits for it to finish.
        if (detailDialog != null)
        {
            ret &= detailDialog.IsDispOutEnd();
        }
        return ret;
    }
    /// <summary>
    /// [OnClickMenuRecordDecisionChoice]
    /// </summary>
    internal IEnumerator OnClickMenuRecordDecisionChoice(MenuRecordDecisionChoice record)
    {
        // Choice clicks are ignored while the detail view is open.
        if (isDetail) yield break;
        _Log.W("DecisionContentSubNotice.OnClickMenuRecordDecisionChoice() S record:"+record);

        content.SetControl(false);

        DecisionContent decisionContent = content as DecisionContent;
        bool isDecision = false;

        // Clears the selection first; it is set again only when a new vote is made below.
        selectRecord = null;

        MenuRecordDecisionChoice unSelectRecord;
        // The other record is whichever of the two was not clicked.
        if (record == recordChoice1)
        {
            unSelectRecord = recordChoice2;
        }
        else
        {
            unSelectRecord = recordChoice1;
        }
        if (isVote == false)
        {
            string choiceText = record.ChoiceText;

            unSelectRecord.Select(false);
            isDecision = true;
        }
        else
        {
            // Already voted: an OK dialog is shown, with one frame between its creation and
            // display, and destroyed after it closes. No counts change.
            MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Ok, MenuUtility.GetText("C_MENU_DECISION_ALREADY_VOTE"));
            yield return 0;
            yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
            MenuUtility.Destroy(dialog.gameObject);
        }

        if ((!isVote) && isDecision)
        {
            // 投票完了前提で処理
            decisionContent.decisionState = DecisionState.Aggregate;
            isVote = true;
            // Here the effect delay is the tween's in-time alone, since no display request adds a
            // delay.
            float effectDelay = menuTweenChoice1.InTotalTime;

            selectRecord = record;
            // Only the local count of the chosen option rises by one, for example from 30 to 31;
            // the gauge shows the new count on the next RunInit.
            if (selectRecord == recordChoice1)
            {
                decisionContent.voteNow1++;
            }
            if (selectRecord == recordChoice2)
            {
                decisionContent.voteNow2++;
            }
            selectRecord.AlreadyVote(effectDelay);
            unSelectRecord.Select(false);

            if (selectRecord == recordChoice1)
            {
                MenuUtility.ChangeSpriteTextureCrossFade(spriteChoiceLine1, "ChoicesLine1Selected", 1f);
            }
            if (selectRecord == recordChoice2)
            {
                MenuUtility.ChangeSpriteTextureCrossFade(spriteChoiceLine2, "ChoicesLine2Selected", 1f);
            }
        }
        content.RetControl();
        _Log.W("DecisionContentSubNotice.OnClickMenuRecordDecisionChoice() E");
    }

    internal IEnumerator OnClickMenuRecordDecisionDetail(MenuRecordDecisionChoice record)
    {
        _Log.W("DecisionContentSubNotice.OnClickMenuRecordDecisionDetail() S");
        // Unlike the choice click, there is no isDetail check here; isDetail stays true until
        // RunInit.
        isDetail = true;
        content.SetControl(false);

        MenuTween selectTween;
        MenuTween nonSelectTween;
        GameObject selectRecordParent;
        // Any record other than recordChoice1 is treated as the second choice.
        if (record == recordChoice1)
        {
            selectTween = menuTweenChoice1;
            nonSelectTween = menuTweenChoice2;
            selectRecordParent = objChoiceRecordParent1;
        }
        else
        {
            selectTween = menuTweenChoice2;
            nonSelectTween = menuTweenChoice1;
            selectRecordParent = objChoiceRecordParent2;
        }
        // The title bar's flow message and the other choice play out together, and both must
        // finish before the record changes mode and moves.
        MenuTween tweenFlowMessage = content.titleAmount.TweenFlowMessage;
        tweenFlowMessage.ReqDispOut();
        nonSelectTween.ReqDispOut();

        while (!tweenFlowMessage.IsDispOutEnd())
        {
            yield return 0;
        }
        while (!nonSelectTween.IsDispOutEnd())
        {
            yield return 0;
        }
        record.Button.SetTouch(false);
        record.ChangeMode(MenuRecordDecisionChoice.Mode.VoteNum);

        Vector3 parentPos = selectRecordParent.transform.localPosition;
        // Target Y is offset by the parent's local Y so the record ends at the fixed detail spot;
        // for example, a parent at y 50 gives -180. X is -160 and Z keeps the parent's value.
        selectTween.DispPos = new Vector3(DetailRecordChoicePosX,DetailRecordChoicePosY - parentPos.y,parentPos.z);
        Hashtable tableMove = new Hashtable();
        tableMove.Add("position", selectTween.DispPos);
        tableMove.Add("time", 0.2f);
        tableMove.Add("islocal", true);
        tableMove.Add("easetype", iTween.EaseType.easeOutQuart);
        // Stops any running iTween on the object first so the move does not compete with it; the
        // 0.2-second wait below matches the move time.
        iTween.Stop(selectTween.gameObject);
        iTween.MoveTo(selectTween.gameObject, tableMove);
        yield return new WaitForSeconds(0.2f);
        // The dialog is created from its prefab on first use and reused afterwards.
        if (detailDialog == null)
        {
            detailDialog = MenuUtility.CreateFromPrefab<MenuDialogDecisionDetail>(gameObject, "Menu/Common/MenuDialogDecisionDetail/MenuDialogDecisionDetail");
            yield return 0;
        }
        detailDialog.Init(record.optionData);
        detailDialog.ReqDispIn();
        while (!(detailDialog.IsDispInEnd()))
        {
            yield return 0;
        }

        // Input is unlocked once the dialog has finished playing in.
        content.RetControl();

        _Log.W("DecisionContentSubNotice.OnClickMenuRecordDecisionDetail() E");
    }

}
