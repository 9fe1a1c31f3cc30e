/*
 * Shows the licence window. ReqDisp slides it in or out, and setScrollbar resets the terms panel's
 * vertical scroll bar.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal class SettingContentSubLicence : MenuContentSubBase
{
    [SerializeField] MenuTween tweenGraphicSettingWindow;
    [SerializeField] UIDraggablePanel panelTerms;

    internal override IEnumerator RunInit()
    {
        yield return StartCoroutine(base.RunInit());
    }

    internal override IEnumerator RunEnd()
    {
        yield return StartCoroutine(base.RunEnd());
    }

    public override void ReqDisp(bool blIn, float addDelay)
    {
        if (blIn)
        {
            tweenGraphicSettingWindow.ReqDispIn();
        }
        else
        {
            tweenGraphicSettingWindow.ReqDispOut();
        }
    }

    /// <summary>
    /// The value passes through 0.5 before reaching 0, so the final assignment is a change even
    /// when the bar already sits at 0. UpdateScrollbars(true) then recomputes the bars.
    /// </summary>
    public void setScrollbar()
    {
        // 位置をリセット
        panelTerms.verticalScrollBar.value = 0.5f;
        panelTerms.verticalScrollBar.value = 0f;
        panelTerms.UpdateScrollbars(true);
    }
}
