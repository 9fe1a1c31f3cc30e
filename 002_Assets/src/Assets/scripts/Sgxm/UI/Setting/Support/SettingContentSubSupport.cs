/*
 * Support panel that opens the operator site in the external browser. ReqDisp moves the window
 * tween in or out. The support button marks the parent SettingContent as busy and hides its rroot
 * while RunChangeWebView runs.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal class SettingContentSubSupport : MenuContentSubBase
{
    [SerializeField]
    private MenuTween tweenGraphicSettingWindow;

    [SerializeField]
    internal SettingContent oya;

    internal override IEnumerator RunInit()
    {
        Debug.Log("SettingContentSubSupport.RunInit() S");
        yield return StartCoroutine(base.RunInit());
        Debug.Log("SettingContentSubSupport.RunInit() E");
    }

    internal override IEnumerator RunEnd()
    {
        yield return StartCoroutine(base.RunEnd());
    }

    public override void ReqDisp(bool blIn, float addDelay)
    {
        Debug.Log("SettingContentSubCredits.ReqDisp() S in:" + blIn);
        if (blIn)
        {
            tweenGraphicSettingWindow.ReqDispIn();
        }
        else
        {
            tweenGraphicSettingWindow.ReqDispOut();
        }
    }

    internal void OnClickSupportGotoButton()
    {
        Debug.Log("OnClickSupportGotoButton");
        oya.supportJobf = true;
        oya.rroot.SetActive(false);
        StartCoroutine(RunChangeWebView());
    }

    /// <summary>
    /// Opens the URL from NetworkDefinition.GetOperatorHostUrl and waits one frame. It then hands
    /// control back through content.SetControl(true) and RetControl, and undoes the supportJobf
    /// flag and the rroot hiding done in OnClickSupportGotoButton.
    /// </summary>
    private IEnumerator RunChangeWebView()
    {
        string url = NetworkDefinition.GetOperatorHostUrl();
        Debug.Log("SettingContent.RunChangeWebView() S");
        Application.OpenURL(url);
        yield return 0;
        content.SetControl(true);
        content.RetControl();
        oya.supportJobf = false;
        oya.rroot.SetActive(true);
        Debug.Log("SettingContent.RunChangeWebView() E");
    }
}
