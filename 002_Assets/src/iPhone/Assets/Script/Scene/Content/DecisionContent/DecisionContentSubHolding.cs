/*
 * Sub-screen shown while votes are tallied; DecisionContent opens it in the Reflection state. It
 * adds one tally tween to the base display and requests it with the same in/out flag and delay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
class DecisionContentSubHolding : MenuContentSubBase
{
    /// <summary>
    /// 集計中アニメーション
    /// </summary>
    [SerializeField]
    private MenuTween menuTweenTally;

    /// <summary>
    /// 開始処理
    /// </summary>
    internal override IEnumerator RunInit()
    {
        yield return StartCoroutine(base.RunInit());
    }
    /// <summary>
    /// 終了処理
    /// </summary>
    internal override IEnumerator RunEnd()
    {
        _Log.W("DecisionContentSubHolding.RunEnd() S");
        yield return StartCoroutine(base.RunEnd());
        _Log.W("DecisionContentSubHolding.RunEnd() E");
    }

    public override void ReqDisp(bool blIn, float addDelay)
    {
        base.ReqDisp(blIn, addDelay);
        menuTweenTally.ReqDisp(blIn, addDelay);
    }

    public override bool IsDispInEnd()
    {
        // In and out each count as done only when both the base and the tally tween are done, so
        // RunChangeSubScene waits for the slower of the two.
        bool ret = base.IsDispInEnd() && menuTweenTally.IsDispInEnd();
        return ret;
    }
    public override bool IsDispOutEnd()
    {
        bool ret = base.IsDispOutEnd()&& menuTweenTally.IsDispOutEnd();
        return ret;
    }
}
