/*
 * Shows a record list of decisions and, when a record is clicked, a detail view of that record's
 * option. The list plays out, and a choice record and a detail dialog are shown in its place.
 * isDetail marks the detail view; the click handler sets it and only RunInit clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
class DecisionContentSubHistory : MenuContentSubBase
{
    /// <summary>
    /// 投票結果アニメ
    /// </summary>
    [SerializeField]
    private MenuTween menuTweenChoice;
    /// <summary>
    /// 投票選択結果親
    /// </summary>
    [SerializeField]
    private GameObject objChoiceParent;
    /// <summary>
    /// 選択結果
    /// </summary>
    MenuRecordDecisionChoice recordChoice = null;
    /// <summary>
    /// ダイアログ
    /// </summary>
    MenuDialogDecisionDetail detailDialog = null;
    /// <summary>
    /// 詳細状態か
    /// </summary>
    bool isDetail = false;
    /// <summary>
    /// 詳細状態か
    /// </summary>
    internal bool IsDetail { get { return isDetail; } }

    /// <summary>
    /// 開始処理
    /// </summary>
    internal override IEnumerator RunInit()
    {
        isDetail = false;

        yield return StartCoroutine(base.RunInit());
        // Builds the record list on this object; two extra frames follow before the caller starts
        // the in-animation.
        yield return StartCoroutine(RunRecordListInit(gameObject, 104f));
        yield return 0;
        yield return 0;
    }
    /// <summary>
    /// 終了処理
    /// </summary>
    internal override IEnumerator RunEnd()
    {
        Debug.Log("DecisionContentSubHistory.RunEnd() S");
        yield return StartCoroutine(base.RunEnd());
        Debug.Log("DecisionContentSubHistory.RunEnd() E");
    }

    public override void ReqDisp(bool blIn, float addDelay)
    {
        base.ReqDisp(blIn, addDelay);
        // On play-out, the choice tween and dialog are hidden as well, but only once a detail view
        // has created the dialog; before that they were never shown.
        if (blIn == false)
        {
            if (detailDialog != null)
            {
                menuTweenChoice.ReqDisp(blIn, addDelay);
                detailDialog.ReqDisp(blIn, addDelay);
            }
        }
    }

    public override bool IsDispInEnd()
    {
        bool ret = base.IsDispInEnd();
        return ret;
    }

    public override bool IsDispOutEnd()
    {
        bool ret = base.IsDispOutEnd();
        // Play-out ends only when the base is done and, if the dialog exists, the choice tween and
        // dialog are done too.
        if (detailDialog != null)
        {
            ret &= menuTweenChoice.IsDispOutEnd();
            ret &= detailDialog.IsDispOutEnd();
        }
        return ret;
    }

    /// <summary>
    /// [OnClickMenuRecordDecision]
    /// </summary>
    internal virtual IEnumerator OnClickMenuRecordDecision(MenuRecordDecisionHistory record)
    {
        Debug.Log("DecisionContentSubHistory.OnClickMenuRecordDecision() S");
        isDetail = true;

        content.SetControl(false);

        // The list plays out fully before the choice record is shown in its place.
        if (recordListOutside != null)
        {
            recordListOutside.ReqDispOut();
            while (!(recordListOutside.IsDispOutEnd()))
            {
                yield return 0;
            }
        }
        // The choice record and the dialog are each created on the first click, followed by one
        // frame, and reused on later clicks.
        if (recordChoice == null)
        {
            recordChoice = MenuRecordDecisionChoice.Create(objChoiceParent);
            yield return 0;
        }
        // Initialised with zero votes, zero total and no target object, with touch disabled and
        // VoteNum mode, so the record only displays the option.
        recordChoice.Init(record.clickDecisionVoteCount.optionData, 0, 0, null);
        recordChoice.Button.SetTouch(false);
        recordChoice.ChangeMode(MenuRecordDecisionChoice.Mode.VoteNum);


        if (detailDialog == null)
        {
            detailDialog = MenuDialogDecisionDetail.Create(gameObject);
            yield return 0;
        }
        detailDialog.Init(record.clickDecisionVoteCount.optionData);
        menuTweenChoice.ReqDispIn();
        detailDialog.ReqDispIn();
        while (!(detailDialog.IsDispInEnd()))
        {
            yield return 0;
        }

        // Input stays locked until the dialog has finished playing in.
        content.RetControl();
        Debug.Log("DecisionContentSubHistory.OnClickMenuRecordDecision() E");
    }

}
