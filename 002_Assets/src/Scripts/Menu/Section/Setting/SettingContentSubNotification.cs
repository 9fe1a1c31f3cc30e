/*
 * Shows an On/Off toggle for saveData.notificationSettingOnActRecover. RunInit loads the flag and
 * paints the two sprites. Each click handler acts only when the value actually changes: it
 * repaints, saves, and when switching off also removes pending local notifications.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal class SettingContentSubNotification : MenuContentSubBase
{
    [SerializeField] MenuTween tweenNotificationSettingWindow;
    [SerializeField] UISprite sprtieOffBUtton;
    [SerializeField] UISprite sprtieOnBUtton;

    private static readonly string SPRITE_OFF_BUTTON_ENABLE = "uiButtonOff";
    private static readonly string SPRITE_OFF_BUTTON_DISABLE = "uiButtonOffNon";
    private static readonly string SPRITE_ON_BUTTON_ENABLE = "uiButtonOn";
    private static readonly string SPRITE_ON_BUTTON_DISABLE = "uiButtonOnNon";

    /// <summary>
    /// Holds true only until RunInit loads the saved flag.
    /// </summary>
    bool isEnableNotification = true;

    internal override IEnumerator RunInit()
    {
        SaveData saveData = SaveDataManager.Instance;
        isEnableNotification = saveData.notificationSettingOnActRecover;
        if (isEnableNotification)
        {
            sprtieOffBUtton.spriteName = SPRITE_OFF_BUTTON_DISABLE;
            sprtieOnBUtton.spriteName = SPRITE_ON_BUTTON_ENABLE;
        }
        else
        {
            sprtieOffBUtton.spriteName = SPRITE_OFF_BUTTON_ENABLE;
            sprtieOnBUtton.spriteName = SPRITE_ON_BUTTON_DISABLE;
        }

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
            tweenNotificationSettingWindow.ReqDispIn();
        }
        else
        {
            tweenNotificationSettingWindow.ReqDispOut();
        }
    }

    /// <summary>
    /// Writes only notificationSettingOnActRecover and calls UpdateOptions. It then assigns the
    /// data back and saves it.
    /// </summary>
    void setSaveData()
    {
        var saveData = SaveDataManager.SaveData;

        saveData.notificationSettingOnActRecover = isEnableNotification;

        saveData.UpdateOptions();

        SaveDataManager.SaveData = saveData;

        SaveDataManager.Save();
    }

    /// <summary>
    /// Switching on only stores the flag; no notification is scheduled here.
    /// </summary>
    internal void OnClickNotificationOnButton()
    {
        if (!isEnableNotification)
        {
            isEnableNotification = true;
            sprtieOffBUtton.spriteName = SPRITE_OFF_BUTTON_DISABLE;
            sprtieOnBUtton.spriteName = SPRITE_ON_BUTTON_ENABLE;
            setSaveData();
        }
    }
    /// <summary>
    /// setSaveData runs before LocalNotificationUtility.Remove, so the stored flag is already off
    /// when the pending notifications are cleared.
    /// </summary>
    internal void OnClickNotificationOffButton()
    {
        if (isEnableNotification)
        {
            isEnableNotification = false;
            sprtieOffBUtton.spriteName = SPRITE_OFF_BUTTON_ENABLE;
            sprtieOnBUtton.spriteName = SPRITE_ON_BUTTON_DISABLE;
            setSaveData();
            //通知を削除
            LocalNotificationUtility.Remove();
        }
    }
}
