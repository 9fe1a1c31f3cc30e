/*
 * Binds the sound settings panel to the saved options. RunInit copies the BGM, SE and voice
 * volumes and mute flags from SaveDataManager.SaveData into the sliders, labels and checkboxes. It
 * then sets the two-button evlatroBgm choice and the widgets that depend on download flags, and
 * runs the base init last. Each slider, checkbox and button handler writes back one option: it
 * edits SaveData, calls UpdateOptions, assigns the object back to SaveDataManager.SaveData and
 * calls Save, so a change is stored as soon as it is made. ReqDisp only moves the window tween in
 * or out.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal class SettingContentSubSound : MenuContentSubBase
{
    [SerializeField]
    private MenuTween tweenSoundSettingWindow;

    [SerializeField]
    private UISlider sliderBgmVolume;

    [SerializeField]
    private UILabel labelBgmVolume;

    [SerializeField]
    private UICheckbox checkboxBgmMute;

    [SerializeField]
    private UISlider sliderSeVolume;

    [SerializeField]
    private UILabel labelSeVolume;

    [SerializeField]
    private UICheckbox checkboxSeMute;

    [SerializeField]
    private UISlider sliderVoiceVolume;

    [SerializeField]
    private UILabel labelVoiceVolume;

    [SerializeField]
    private UICheckbox checkboxVoiceMute;

    [SerializeField]
    private UISprite spriteBgmCtrlNoneButton;

    [SerializeField]
    private UISprite spriteBgmCtrlActiveButton;

    [SerializeField]
    private UIButton buttonSongActive;

    [SerializeField]
    private UILabel labelNeedAdditionalDataForBGM;

    [SerializeField]
    private UILabel labelNeedAdditionalDataForSE;

    [SerializeField]
    private UILabel labelNeedAdditionalDataForVoice;

    [SerializeField]
    private UILabel labelNeedAdditionalDataForSong;

    /// <summary>
    /// bgmctrlSetting only ever holds one of these two values, and BGMCTRL_ACTIVE stands for
    /// evlatroBgm being true.
    /// </summary>
    private static readonly int BGMCTRL_NONE = 0;

    private static readonly int BGMCTRL_ACTIVE = 1;

    /// <summary>
    /// These are sprite names for the two BGM-control buttons. The selected button gets its ENABLE
    /// sprite and the other button gets its DISABLE sprite, as set in BgmCtrlButtonSet.
    /// </summary>
    private static readonly string SPRITE_BGMCTRL_ACTIVE_BUTTON_ENABLE = "uiButtonVocalOn";

    private static readonly string SPRITE_BGMCTRL_ACTIVE_BUTTON_DISABLE = "uiButtonVocalOnNon";

    private static readonly string SPRITE_BGMCTRL_NONE_BUTTON_ENABLE = "uiButtonVocalOff";

    private static readonly string SPRITE_BGMCTRL_NONE_BUTTON_DISABLE = "uiButtonVocalOffNon";

    /// <summary>
    /// Local mirror of SaveData.evlatroBgm, loaded in RunInit and compared in the click handlers.
    /// </summary>
    private int bgmctrlSetting = BGMCTRL_NONE;

    internal override IEnumerator RunInit()
    {
        SaveData curOptions = SaveDataManager.SaveData;
        float curBgmVol = curOptions.bgmVolume;
        bool curBgmMute = curOptions.bgmMute;
        float curSeVol = curOptions.seVolume;
        bool curSeMute = curOptions.seMute;
        float curVoiceVol = curOptions.voiceVolume;
        bool curVoiceMute = curOptions.voiceMute;
        sliderBgmVolume.value = curBgmVol;
        // The label shows the volume as a whole percent, truncated rather than rounded: 0.756
        // gives (int)75.6 = 75. It reads the value back from the slider, not from curBgmVol.
        labelBgmVolume.text = string.Empty + (int)(sliderBgmVolume.value * 100f);
        checkboxBgmMute.isChecked = curBgmMute;
        sliderSeVolume.value = curSeVol;
        labelSeVolume.text = string.Empty + (int)(sliderSeVolume.value * 100f);
        checkboxSeMute.isChecked = curSeMute;
        sliderVoiceVolume.value = curVoiceVol;
        labelVoiceVolume.text = string.Empty + (int)(sliderVoiceVolume.value * 100f);
        checkboxVoiceMute.isChecked = curVoiceMute;
        if (curOptions.evlatroBgm)
        {
            bgmctrlSetting = BGMCTRL_ACTIVE;
        }
        else
        {
            bgmctrlSetting = BGMCTRL_NONE;
        }
        // This must come after bgmctrlSetting is assigned, because the sprites are chosen from
        // that field.
        BgmCtrlButtonSet();
        // The song button can only be used when BGM download is enabled. The same flag drives both
        // the BGM and the song notice labels below.
        if (curOptions.enableBGMDownload)
        {
            buttonSongActive.isEnabled = true;
        }
        else
        {
            buttonSongActive.isEnabled = false;
        }
        // Each notice label is the inverse of its download flag, so it is visible exactly when
        // that download is disabled.
        labelNeedAdditionalDataForBGM.gameObject.SetActive(!curOptions.enableBGMDownload);
        labelNeedAdditionalDataForSE.gameObject.SetActive(!curOptions.enableSEDownload);
        labelNeedAdditionalDataForVoice.gameObject.SetActive(!curOptions.enableVoiceDownload);
        labelNeedAdditionalDataForSong.gameObject.SetActive(!curOptions.enableBGMDownload);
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
            tweenSoundSettingWindow.ReqDispIn();
        }
        else
        {
            tweenSoundSettingWindow.ReqDispOut();
        }
    }

    /// <summary>
    /// The label uses the same truncation as RunInit, while the raw slider value is what gets
    /// stored in bgmVolume.
    /// </summary>
    internal void OnSliderChangeBgmVolume(float input)
    {
        labelBgmVolume.text = string.Empty + (int)(input * 100f);
        SaveData curOptions = SaveDataManager.SaveData;
        curOptions.bgmVolume = input;
        curOptions.UpdateOptions();
        // Assigning the edited object back through the setter keeps this correct even if SaveData
        // is a struct returned by copy. The SE, voice and mute handlers below repeat this update,
        // assign and save sequence.
        SaveDataManager.SaveData = curOptions;
        SaveDataManager.Save();
    }

    internal void OnSliderChangeSeVolume(float input)
    {
        labelSeVolume.text = string.Empty + (int)(input * 100f);
        SaveData curOptions = SaveDataManager.SaveData;
        curOptions.seVolume = input;
        curOptions.UpdateOptions();
        SaveDataManager.SaveData = curOptions;
        SaveDataManager.Save();
    }

    internal void OnSliderChangeVoiceVolume(float input)
    {
        labelVoiceVolume.text = string.Empty + (int)(input * 100f);
        SaveData curOptions = SaveDataManager.SaveData;
        curOptions.voiceVolume = input;
        curOptions.UpdateOptions();
        SaveDataManager.SaveData = curOptions;
        SaveDataManager.Save();
    }

    /// <summary>
    /// Only the option is saved here; the checkbox already shows its new state, so no UI is
    /// updated.
    /// </summary>
    internal void OnActivateBgmMute(bool isChecked)
    {
        SaveData curOptions = SaveDataManager.SaveData;
        curOptions.bgmMute = isChecked;
        curOptions.UpdateOptions();
        SaveDataManager.SaveData = curOptions;
        SaveDataManager.Save();
    }

    internal void OnActivateSeMute(bool isChecked)
    {
        SaveData curOptions = SaveDataManager.SaveData;
        curOptions.seMute = isChecked;
        curOptions.UpdateOptions();
        SaveDataManager.SaveData = curOptions;
        SaveDataManager.Save();
    }

    internal void OnActivateVoiceMute(bool isChecked)
    {
        SaveData curOptions = SaveDataManager.SaveData;
        curOptions.voiceMute = isChecked;
        curOptions.UpdateOptions();
        SaveDataManager.SaveData = curOptions;
        SaveDataManager.Save();
    }

    /// <summary>
    /// Exactly one of the two buttons shows an enabled sprite: the active button when
    /// bgmctrlSetting is BGMCTRL_ACTIVE, otherwise the none button.
    /// </summary>
    private void BgmCtrlButtonSet()
    {
        if (bgmctrlSetting == BGMCTRL_ACTIVE)
        {
            spriteBgmCtrlActiveButton.spriteName = SPRITE_BGMCTRL_ACTIVE_BUTTON_ENABLE;
            spriteBgmCtrlNoneButton.spriteName = SPRITE_BGMCTRL_NONE_BUTTON_DISABLE;
        }
        else
        {
            spriteBgmCtrlActiveButton.spriteName = SPRITE_BGMCTRL_ACTIVE_BUTTON_DISABLE;
            spriteBgmCtrlNoneButton.spriteName = SPRITE_BGMCTRL_NONE_BUTTON_ENABLE;
        }
    }

    /// <summary>
    /// Converts bgmctrlSetting back to the evlatroBgm boolean and persists it.
    /// </summary>
    private void BgmCtrlSetFlag()
    {
        SaveData option = SaveDataManager.SaveData;
        option.evlatroBgm = bgmctrlSetting == BGMCTRL_ACTIVE;
        option.UpdateOptions();
        SaveDataManager.SaveData = option;
        SaveDataManager.Save();
    }

    /// <summary>
    /// The guard makes a click on the already-selected choice neither save nor redraw. Otherwise
    /// the field is set first, because both BgmCtrlSetFlag and BgmCtrlButtonSet read it.
    /// </summary>
    internal void OnClickBgmCtrlActiveButton()
    {
        if (bgmctrlSetting != BGMCTRL_ACTIVE)
        {
            bgmctrlSetting = BGMCTRL_ACTIVE;
            BgmCtrlSetFlag();
            BgmCtrlButtonSet();
        }
    }

    internal void OnClickBgmCtrlNoneButton()
    {
        if (bgmctrlSetting != BGMCTRL_NONE)
        {
            bgmctrlSetting = BGMCTRL_NONE;
            BgmCtrlSetFlag();
            BgmCtrlButtonSet();
        }
    }
}
