/*
 * Shows an On/Off toggle bound to saveData.enablePostLoadFriendAvatar. RunInit paints the stored
 * value without saving, while both click handlers paint the chosen value and save it.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal class SettingContentSubLoading : MenuContentSubBase
{
    [SerializeField]
    private MenuTween tweenLoadingSettingWindow;

    [SerializeField]
    private UISprite spriteLoadingOffButton;

    [SerializeField]
    private UISprite spriteLoadingOnButton;

    private static readonly string SPRITE_LOADING_OFF_BUTTON_DISABLE = "uiButtonOffNon";
    private static readonly string SPRITE_LOADING_OFF_BUTTON_ENABLE = "uiButtonOff";
    private static readonly string SPRITE_LOADING_ON_BUTTON_DISABLE = "uiButtonOnNon";
    private static readonly string SPRITE_LOADING_ON_BUTTON_ENABLE = "uiButtonOn";

    /// <summary>
    /// writeSaveData is false here, so opening the window never writes the save file.
    /// </summary>
    internal override IEnumerator RunInit()
    {
        SaveData saveData = SaveDataManager.SaveData;
        ApplyLoadingOnOff(saveData.enablePostLoadFriendAvatar, false);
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
            tweenLoadingSettingWindow.ReqDispIn();
        }
        else
        {
            tweenLoadingSettingWindow.ReqDispOut();
        }
    }

    /// <summary>
    /// Neither handler checks for an unchanged value, so clicking the button that is already lit
    /// still saves.
    /// </summary>
    internal void OnClickLoadingOff()
    {
        ApplyLoadingOnOff(false, true);
    }

    internal void OnClickLoadingOn()
    {
        ApplyLoadingOnOff(true, true);
    }

    /// <summary>
    /// Lights one button and dims the other; for example, isLoadingOn true gives Off its DISABLE
    /// sprite and On its ENABLE sprite. When writeSaveData is true it stores only
    /// enablePostLoadFriendAvatar and saves, without the UpdateOptions call that the graphics and
    /// notification panels make.
    /// </summary>
    private void ApplyLoadingOnOff(bool isLoadingOn, bool writeSaveData)
    {
        if (isLoadingOn)
        {
            spriteLoadingOffButton.spriteName = SPRITE_LOADING_OFF_BUTTON_DISABLE;
            spriteLoadingOnButton.spriteName = SPRITE_LOADING_ON_BUTTON_ENABLE;
        }
        else
        {
            spriteLoadingOffButton.spriteName = SPRITE_LOADING_OFF_BUTTON_ENABLE;
            spriteLoadingOnButton.spriteName = SPRITE_LOADING_ON_BUTTON_DISABLE;
        }
        if (writeSaveData)
        {
            SaveData saveData = SaveDataManager.SaveData;
            saveData.enablePostLoadFriendAvatar = isLoadingOn;
            SaveDataManager.SaveData = saveData;
            SaveDataManager.Save();
        }
    }

}
