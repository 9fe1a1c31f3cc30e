/*
 * Sample content whose StartEvent prepares its ContentAllSetter, shows the option text in its
 * NavigationMenu with the requested voice, and reports completion only once the menu has faded
 * back out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NavigationMenuAdditionalContentを管理するためのクラス
/// </summary>
sealed class NavigationMenuAdditionalContent : NavigationAdditionalContentBase
{

    /// <summary>
    /// プレハブ名を取得
    /// </summary>
    internal readonly static string PREFAB_NAME = "Menu/AdditionalContent/NavigationAdditionalContent/NavigationAdditionalContent_Sample";

    [SerializeField]
    [Impl]
    NavigationMenu mNavigationMenu;
    internal NavigationMenu menu { get { return mNavigationMenu; } }
    
    [Impl]
    [SerializeField]
    ContentAllSetter mContentAllSetter;
    internal ContentAllSetter contentAllSetter { get { return mContentAllSetter; } }

    /// <summary>
    /// NavigationMenuAdditionalContentを生成する
    /// </summary>
    /// <returns>生成したNavigationMenuAdditionalContent</returns>
    internal static NavigationMenuAdditionalContent Create()
    {
        return MenuUtility.CreateFromPrefab<NavigationMenuAdditionalContent>(null, PREFAB_NAME);
    }

    internal override void StartEvent(System.Action onComplete, Dictionary<string, object> option)
    {
        this.onComplete = onComplete;
        isCompleted = false;
        contentAllSetter.Setup(false);
        // option must hold "text" as a string and "vc" as a NavigationMenu.Voice. A missing key or
        // a wrong type throws.
        menu.text = (string)option["text"];
        menu.StartFade(true, (NavigationMenu.Voice)option["vc"], () =>
        {
            // The callback also fires after the fade-in, so this check makes OnComplete run only
            // after the fade-out.
            if (!menu.isFadeIn)
            {
                OnComplete();
            }
        });
    }
}
