/*
 * Terms-of-use panel. ReqDisp moves the window tween in or out, initListTerms builds one label per
 * text line under the terms collider, and setScrollbar resets the draggable panel's scroll bar.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal class SettingContentSubTerms : MenuContentSubBase
{
    [SerializeField]
    private MenuTween tweenGraphicSettingWindow;

    [SerializeField]
    private UIDraggablePanel panelTerms;

    [SerializeField]
    private BoxCollider colliderTerms;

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
    /// Writing 10 and then 0 leaves the vertical bar at 0 whatever its previous value was.
    /// UpdateScrollbars(true) then recalculates the bars from the panel contents.
    /// </summary>
    public void setScrollbar()
    {
        panelTerms.verticalScrollBar.value = 10f;
        panelTerms.verticalScrollBar.value = 0f;
        panelTerms.UpdateScrollbars(true);
    }

    public void initListTerms(string[] strData)
    {
        bottomAddListTerms(strData);
    }

    /// <summary>
    /// Rows are placed by array index, so line i sits at y = 225 - i * 27: i = 0 gives 225 and i =
    /// 3 gives 144. Null or empty entries create no label but still use up their row and their
    /// Label_i name, which leaves a gap. A null array throws on Length.
    /// </summary>
    private void bottomAddListTerms(string[] strData)
    {
        UIWidget.Pivot anchor = UIWidget.Pivot.Left;
        float posX = 8f;
        float screenSizeFixW = 225f;
        int posOffset = 27;
        int width = 33;
        int height = 33;
        Color color = Color.white;
        for (int i = 0; i < strData.Length; i++)
        {
            if (!string.IsNullOrEmpty(strData[i]))
            {
                string labelName = "Label_" + i;
                UILabel label = MenuUtility.LabelCreate(colliderTerms.gameObject, "TermsText", width, height, anchor);
                label.name = labelName;
                label.depth = 1;
                label.text = strData[i];
                label.color = color;
                MenuUtility.SetLocalScaleXYZ(label.gameObject, 1f, 1f, 1f);
                MenuUtility.SetLocalPositionXY(label.gameObject, posX, screenSizeFixW - i * posOffset);
                label.RenewWH();
            }
        }
    }
}
