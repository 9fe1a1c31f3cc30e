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
        Debug.__neca09b525f39105b6e3fe487("SettingContentSubSupport.RunInit() S");
        yield return StartCoroutine(base.RunInit());
        Debug.__neca09b525f39105b6e3fe487("SettingContentSubSupport.RunInit() E");
    }

    internal override IEnumerator RunEnd()
    {
        yield return StartCoroutine(base.RunEnd());
    }

    public override void ReqDisp(bool blIn, float addDelay)
    {
        Debug.__neca09b525f39105b6e3fe487("SettingContentSubCredits.ReqDisp() S in:" + blIn);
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
        Debug.__neca09b525f39105b6e3fe487("OnClickSupportGotoButton");
        oya.supportJobf = true;
        oya.rroot.SetActive(false);
        StartCoroutine(RunChangeWebView());
    }

    private IEnumerator RunChangeWebView()
    {
        string url = NetworkDefinition.ecn();
        Debug.__neca09b525f39105b6e3fe487("SettingContent.RunChangeWebView() S");
        Application.OpenURL(url);
        yield return 0;
        content.SetControl(true);
        content.RetControl();
        oya.supportJobf = false;
        oya.rroot.SetActive(true);
        Debug.__neca09b525f39105b6e3fe487("SettingContent.RunChangeWebView() E");
    }
}
