/*
 * Drives a settings panel with On/Off button pairs for two friend events, visit and arriving.
 * RunInit reads both values from SaveDataManager.CurrentData and paints the button sprites to
 * match. Each click handler acts only when the value actually changes: it flips the field,
 * repaints that pair and writes the single flag to SaveDataManager.Data before saving. Initial
 * values are read from CurrentData, but changes are written through Data.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal class SettingContentSubFriend : MenuContentSubBase
{
    /// <summary>
    /// The On button shows its ENABLE sprite when the setting is on, and the Off button shows its
    /// ENABLE sprite when the setting is off.
    /// </summary>
    private static readonly string FRIEND_ON_BUTTON_ENABLE = "uiButtonSSOn";
    private static readonly string FRIEND_ON_BUTTON_DISABLE = "uiButtonSSOnNon";
    private static readonly string FRIEND_OFF_BUTTON_ENABLE = "uiButtonSSOffOn";
    private static readonly string FRIEND_OFF_BUTTON_DISABLE = "uiButtonSSOffNon";

    [SerializeField]
    private MenuTween tweenFriendSettingWindow;

    [SerializeField]
    private UISprite spriteFriendVisitOnButton;
    [SerializeField]
    private UISprite spriteFriendVisitOffButton;
    [SerializeField]
    private UISprite spriteFriendArrivingOnButton;
    [SerializeField]
    private UISprite spriteFriendArrivingOffButton;

    /// <summary>
    /// Default to true until RunInit overwrites them with the saved values.
    /// </summary>
    private bool eventFriendVisit = true;
    private bool eventFriendArriving = true;

    internal override IEnumerator RunInit()
    {
        SaveData saveData = SaveDataManager.CurrentData;
        eventFriendVisit = saveData.friendVisit;
        eventFriendArriving = saveData.friendArriving;

        // Repaints both pairs so the sprites match the loaded values before the panel is shown.
        setFriendVisitButtonImage();
        setFriendArrivingButtonImage();

        yield return this.StartCoroutine(base.RunInit());
    }

    internal override IEnumerator RunEnd()
    {
        yield return this.StartCoroutine(base.RunEnd());
    }

    public override void ReqDisp(bool blIn, float addDelay)
    {
        if (blIn) {
            tweenFriendSettingWindow.ReqDispIn();
        } else {
            tweenFriendSettingWindow.ReqDispOut();
        }
    }
    
    /// <summary>
    /// Writes only the visit flag, updates the options, stores the data back and saves, so each
    /// change is persisted at once.
    /// </summary>
    private void setSaveDataEventFriendVisit()
    {
        SaveData saveData = SaveDataManager.Data;
        saveData.friendVisit = eventFriendVisit;
        saveData.UpdateOptions();
        SaveDataManager.Data = saveData;
        SaveDataManager.Save();
    }

    private void setSaveDataEventFriendArriving()
    {
        SaveData saveData = SaveDataManager.Data;
        saveData.friendArriving = eventFriendArriving;
        saveData.UpdateOptions();
        SaveDataManager.Data = saveData;
        SaveDataManager.Save();
    }

    /// <summary>
    /// Clicking the button that is already active does nothing and saves nothing.
    /// </summary>
    internal void OnClickFriendVisitOnButton()
    {
        if (eventFriendVisit == false)
        {
            eventFriendVisit = true;
            setFriendVisitButtonImage();
            setSaveDataEventFriendVisit();
        }
    }

    internal void OnClickFriendVisitOffButton()
    {
        if (eventFriendVisit == true)
        {
            eventFriendVisit = false;
            setFriendVisitButtonImage();
            setSaveDataEventFriendVisit();
        }
    }

    internal void OnClickFriendArrivingOnButton()
    {
        if (eventFriendArriving == false)
        {
            eventFriendArriving = true;
            setFriendArrivingButtonImage();
            setSaveDataEventFriendArriving();
        }
    }

    internal void OnClickFriendArrivingOffButton()
    {
        if (eventFriendArriving == true)
        {
            eventFriendArriving = false;
            setFriendArrivingButtonImage();
            setSaveDataEventFriendArriving();
        }
    }

    /// <summary>
    /// Exactly one button of the pair gets its highlighted sprite, so the pair always shows the
    /// current value.
    /// </summary>
    private void setFriendVisitButtonImage()
    {
        if (eventFriendVisit == true)
        {
            spriteFriendVisitOnButton.spriteName = FRIEND_ON_BUTTON_ENABLE;
            spriteFriendVisitOffButton.spriteName = FRIEND_OFF_BUTTON_DISABLE;
        }
        else
        {
            spriteFriendVisitOnButton.spriteName = FRIEND_ON_BUTTON_DISABLE;
            spriteFriendVisitOffButton.spriteName = FRIEND_OFF_BUTTON_ENABLE;
        }
    }

    private void setFriendArrivingButtonImage()
    {
        if (eventFriendArriving == true)
        {
            spriteFriendArrivingOnButton.spriteName = FRIEND_ON_BUTTON_ENABLE;
            spriteFriendArrivingOffButton.spriteName = FRIEND_OFF_BUTTON_DISABLE;
        }
        else
        {
            spriteFriendArrivingOnButton.spriteName = FRIEND_ON_BUTTON_DISABLE;
            spriteFriendArrivingOffButton.spriteName = FRIEND_OFF_BUTTON_ENABLE;
        }
    }
}
