/*
 * Drives the graphics settings panel. RunInit copies the stored graphics quality, shadow mode and
 * event talk-animation flag into fields, picks one of two panel layouts, and paints every button
 * sprite from those fields. Two game constants steer the layout: SETTING_GRAPHIC_TALK_ANIMATION
 * decides whether the first layout (with its talk-animation row) is shown, and
 * SETTING_GRAPHIC_GRAPHIC_LOW decides between a three-button and a two-button quality row. Each
 * click handler changes a field only when the value differs, repaints that row and saves just that
 * one option.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal class SettingContentSubGraphic : MenuContentSubBase
{
    /// <summary>
    /// Tween that slides the whole settings window in and out; ReqDisp forwards to it.
    /// </summary>
    [SerializeField] private MenuTween tweenGraphicSettingWindow;
    /// <summary>
    /// Quality sprites for the first layout's three-button row (Low, Normal, High), used when the
    /// talk-animation layout is active and the low-quality constant is above 0.
    /// </summary>
    [SerializeField] private UISprite spriteGraphicHighButton;
    [SerializeField] private UISprite spriteGraphicNormalButton;
    [SerializeField] private UISprite spriteGraphicLowButton;
    /// <summary>
    /// Two-button quality row of the first layout, used when the low-quality constant is 0 or
    /// negative; Low has no button there.
    /// </summary>
    [SerializeField] private UISprite spriteGraphicHighButton_2;
    [SerializeField] private UISprite spriteGraphicNormalButton_2;
    /// <summary>
    /// Two-button quality row of the second layout, used when the talk-animation layout is hidden
    /// and the low constant is not above 0.
    /// </summary>
    [SerializeField] private UISprite spriteGraphicHighButton_3;
    [SerializeField] private UISprite spriteGraphicNormalButton_3;
    /// <summary>
    /// Three-button quality row of the second layout.
    /// </summary>
    [SerializeField] private UISprite spriteGraphicHighButton_4;
    [SerializeField] private UISprite spriteGraphicNormalButton_4;
    [SerializeField] private UISprite spriteGraphicLowButton_4;
    /// <summary>
    /// Shadow sprites of the first layout; the second layout uses the _3 shadow sprites declared
    /// further down.
    /// </summary>
    [SerializeField] private UISprite spriteShadowHighButton;
    [SerializeField] private UISprite spriteShadowNormalButton;
    [SerializeField] private UISprite spriteShadowLowButton;
    /// <summary>
    /// Talk-animation sprites belong only to the first layout; setTalkAnimationButtonImage leaves
    /// them untouched otherwise.
    /// </summary>
    [SerializeField] private UISprite spriteTalkAnimationOnButton;
    [SerializeField] private UISprite spriteTalkAnimationOffButton;

    /// <summary>
    /// Sprite names for the three-button quality rows. Each button gets its ENABLE name when it is
    /// the current choice and its DISABLE name otherwise. The Normal and High names equal the
    /// shadow Normal and High names.
    /// </summary>
    private static readonly string SPRITE_LOW_BUTTON_ENABLE = "uiButtonLow";
    private static readonly string SPRITE_LOW_BUTTON_DISABLE = "uiButtonLowNon";
    private static readonly string SPRITE_NORMAL_BUTTON_ENABLE = "uiShadowButtonSNomal";
    private static readonly string SPRITE_NORMAL_BUTTON_DISABLE = "uiShadowButtonSNomalNon";
    private static readonly string SPRITE_HIGH_BUTTON_ENABLE = "uiShadowButtonHigh";
    private static readonly string SPRITE_HIGH_BUTTON_DISABLE = "uiShadowButtonHighNon";

    /// <summary>
    /// Sprite names for the two-button quality rows (_2 and _3 controls).
    /// </summary>
    private static readonly string SPRITE_NORMAL_BUTTON_ENABLE_2 = "uiButtonNormal";
    private static readonly string SPRITE_NORMAL_BUTTON_DISABLE_2 = "uiButtonNormalNon";
    private static readonly string SPRITE_HIGH_BUTTON_ENABLE_2 = "uiButtonHigh";
    private static readonly string SPRITE_HIGH_BUTTON_DISABLE_2 = "uiButtonHighNon";

    /// <summary>
    /// Shadow sprite names; the Low button stands for GraphicsShadow.Non, Normal for Round and High
    /// for High.
    /// </summary>
    private static readonly string SHADOW_LOW_BUTTON_ENABLE = "uiShadowButtonOff";
    private static readonly string SHADOW_LOW_BUTTON_DISABLE = "uiShadowButtonOffNon";
    private static readonly string SHADOW_NORMAL_BUTTON_ENABLE = "uiShadowButtonSNomal";
    private static readonly string SHADOW_NORMAL_BUTTON_DISABLE = "uiShadowButtonSNomalNon";
    private static readonly string SHADOW_HIGH_BUTTON_ENABLE = "uiShadowButtonHigh";
    private static readonly string SHADOW_HIGH_BUTTON_DISABLE = "uiShadowButtonHighNon";

    /// <summary>
    /// Sprite names for the talk-animation On and Off buttons.
    /// </summary>
    private static readonly string TALKANIM_ON_BUTTON_ENABLE = "uiButtonOn";
    private static readonly string TALKANIM_ON_BUTTON_DISABLE = "uiButtonOnNon";
    private static readonly string TALKANIM_OFF_BUTTON_ENABLE = "uiButtonOff";
    private static readonly string TALKANIM_OFF_BUTTON_DISABLE = "uiButtonOffNon";
    
    // 現在選択しているグラフィック品質
    private GraphicsQuality graphicSetting = GraphicsQuality.High;
    /// <summary>
    /// Current shadow mode; like graphicSetting it holds High only until RunInit loads the saved
    /// value.
    /// </summary>
    private GraphicsShadow graphicsShadow = GraphicsShadow.High;

    /// <summary>
    /// Buttons matching the sprite fields above; setEffectButtonImage toggles their GameObjects to
    /// choose which quality row is visible.
    /// </summary>
    [SerializeField]
    private UIButton buttonGraphicHighButton;

    [SerializeField]
    private UIButton buttonGraphicNormalButton;

    [SerializeField]
    private UIButton buttonGraphicLowButton;

    [SerializeField]
    private UIButton buttonGraphicHighButton_2;

    [SerializeField]
    private UIButton buttonGraphicNormalButton_2;

    [SerializeField]
    private UIButton buttonGraphicHighButton_3;

    [SerializeField]
    private UIButton buttonGraphicNormalButton_3;

    [SerializeField]
    private UIButton buttonGraphicHighButton_4;

    [SerializeField]
    private UIButton buttonGraphicNormalButton_4;

    [SerializeField]
    private UIButton buttonGraphicLowButton_4;

    /// <summary>
    /// Only the On button is ever disabled, by setTalkAnimationButtonImage when additional data
    /// download is off; the Off button stays clickable.
    /// </summary>
    [SerializeField]
    private UIButton buttonTalkAnimationOnButton;

    [SerializeField]
    private UIButton buttonTalkAnimationOffButton;

    /// <summary>
    /// Containers for the first layout, shown when checkGameConstantTalkAnimation is true.
    /// </summary>
    [SerializeField]
    private GameObject gameobjectGraphic;

    [SerializeField]
    private GameObject gameobjectShadow;

    [SerializeField]
    private GameObject gameobjectTalkAnimation;

    /// <summary>
    /// Containers for the second layout, shown otherwise; this layout has no talk-animation
    /// container.
    /// </summary>
    [SerializeField]
    private GameObject gameobjectGraphic_2;

    [SerializeField]
    private GameObject gameobjectShadow_2;

    /// <summary>
    /// Shadow sprites used by the second layout.
    /// </summary>
    [SerializeField]
    private UISprite spriteShadowHighButton_3;

    [SerializeField]
    private UISprite spriteShadowNormalButton_3;

    [SerializeField]
    private UISprite spriteShadowLowButton_3;

    /// <summary>
    /// Shown together with the disabled On button while enableMPDownload is not true.
    /// </summary>
    [SerializeField]
    private UILabel labelNeedAdditionalData;

    /// <summary>
    /// Current event talk-animation choice; true only until RunInit loads the saved flag.
    /// </summary>
    private bool eventTalkAnimation = true;

    /// <summary>
    /// The fields must be filled before the set*ButtonImage calls, because those methods paint from
    /// them. The containers are toggled before repainting, and base.RunInit runs last.
    /// </summary>
    internal override IEnumerator RunInit()
    {
        SaveData saveData = SaveDataManager.Instance;
        graphicSetting = saveData.graphicsQuality;

        graphicsShadow = saveData.graphicsShadow;

        eventTalkAnimation = saveData.eventTalkAnimation;

        // Each set*ButtonImage method repeats this same check, so the sprites it paints belong to
        // the layout enabled here.
        if (this.checkGameConstantTalkAnimation())
        {
            gameobjectGraphic.SetActive(true);
            gameobjectShadow.SetActive(true);
            gameobjectTalkAnimation.SetActive(true);

            gameobjectGraphic_2.SetActive(false);
            gameobjectShadow_2.SetActive(false);
        }
        else
        {
            gameobjectGraphic.SetActive(false);
            gameobjectShadow.SetActive(false);
            gameobjectTalkAnimation.SetActive(false);

            gameobjectGraphic_2.SetActive(true);
            gameobjectShadow_2.SetActive(true);
        }

        setEffectButtonImage();
        setShadowButtonImage();
        setTalkAnimationButtonImage();
        yield return StartCoroutine(base.RunInit());
    }

    internal override IEnumerator RunEnd()
    {
        yield return StartCoroutine(base.RunEnd());
    }

    /// <summary>
    /// addDelay is not used; only the direction is passed to the window tween.
    /// </summary>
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

    #region SaveData

    /// <summary>
    /// Writes only graphicsQuality; every other option keeps what SaveDataManager.SaveData already
    /// holds. The data is assigned back before Save so the persisted copy carries the change.
    /// </summary>
    private void setSaveData()
    {
        var saveData = SaveDataManager.SaveData;

        saveData.graphicsQuality = graphicSetting;

        saveData.UpdateOptions();

        SaveDataManager.SaveData = saveData;

        SaveDataManager.Save();
    }

    /// <summary>
    /// Same sequence as setSaveData, but stores only the shadow mode.
    /// </summary>
    private void setSaveData2()
    {
        var saveData = SaveDataManager.SaveData;

        saveData.graphicsShadow = graphicsShadow;

        saveData.UpdateOptions();

        SaveDataManager.SaveData = saveData;

        SaveDataManager.Save();
    }

    /// <summary>
    /// Same sequence again, storing only the event talk-animation flag.
    /// </summary>
    private void setSaveDataEventTalkAnimation()
    {
        var saveData = SaveDataManager.SaveData;

        saveData.eventTalkAnimation = eventTalkAnimation;

        saveData.UpdateOptions();

        SaveDataManager.SaveData = saveData;

        SaveDataManager.Save();
    }

    #endregion

    #region Button
    
    /// <summary>
    /// Each click handler returns without repainting or saving when its choice is already current,
    /// so repeated clicks on the lit button cause no save.
    /// </summary>
    internal void OnClickGraphicHighButton()
    {
        if (graphicSetting != GraphicsQuality.High)
        {
            graphicSetting = GraphicsQuality.High;

            setEffectButtonImage();
            setSaveData();
        }
    }

    internal void OnClickGraphicNormalButton()
    {
        if (graphicSetting != GraphicsQuality.Normal)
        {
            graphicSetting = GraphicsQuality.Normal;

            setEffectButtonImage();
            setSaveData();
        }
    }

    internal void OnClickGraphicLowButton()
    {
        if (graphicSetting != GraphicsQuality.Low)
        {
            graphicSetting = GraphicsQuality.Low;

            setEffectButtonImage();
            setSaveData();
        }
    }

    internal void OnClickShadowHighButton()
    {
        if (graphicsShadow != GraphicsShadow.High)
        {
            graphicsShadow = GraphicsShadow.High;

            setShadowButtonImage();
            setSaveData2();
        }
    }

    /// <summary>
    /// The "Normal" shadow button selects GraphicsShadow.Round.
    /// </summary>
    internal void OnClickShadowNormalButton()
    {
        if (graphicsShadow != GraphicsShadow.Round)
        {
            graphicsShadow = GraphicsShadow.Round;

            setShadowButtonImage();
            setSaveData2();
        }
    }

    /// <summary>
    /// The "Low" shadow button selects GraphicsShadow.Non.
    /// </summary>
    internal void OnClickShadowLowButton()
    {
        if (graphicsShadow != GraphicsShadow.Non)
        {
            graphicsShadow = GraphicsShadow.Non;

            setShadowButtonImage();
            setSaveData2();
        }
    }

    internal void OnClickTalkAnimationOnButton()
    {
        if(eventTalkAnimation != true)
        {
            eventTalkAnimation = true;

            setTalkAnimationButtonImage();
            setSaveDataEventTalkAnimation();
        }
    }

    internal void OnClickTalkAnimationOffButton()
    {
        if(eventTalkAnimation != false)
        {
            eventTalkAnimation = false;

            setTalkAnimationButtonImage();
            setSaveDataEventTalkAnimation();
        }
    }

    #endregion

    /// <summary>
    /// Picks the visible quality row and lights the current choice. The first layout uses the
    /// unsuffixed three-button controls and the _2 two-button controls; the second layout uses _4
    /// and _3. In a two-button row a Low setting falls into the default case and lights Normal. For
    /// example, graphicSetting Low with the low constant at 0 gives Normal_2 its ENABLE_2 sprite
    /// and High_2 its DISABLE_2 sprite.
    /// </summary>
    private void setEffectButtonImage()
    {
        if (this.checkGameConstantTalkAnimation())
        {
            // True when SETTING_GRAPHIC_GRAPHIC_LOW is above 0, which selects the three-button row
            // that includes Low.
            bool canSetGraphicHightQualityFlag = this.checkGameConstantGraphicLow();
            if (canSetGraphicHightQualityFlag)
            {
                buttonGraphicLowButton.gameObject.SetActive(true);
                buttonGraphicNormalButton.gameObject.SetActive(true);
                buttonGraphicHighButton.gameObject.SetActive(true);

                buttonGraphicNormalButton_2.gameObject.SetActive(false);
                buttonGraphicHighButton_2.gameObject.SetActive(false);
            }
            else
            {
                buttonGraphicLowButton.gameObject.SetActive(false);
                buttonGraphicNormalButton.gameObject.SetActive(false);
                buttonGraphicHighButton.gameObject.SetActive(false);

                buttonGraphicNormalButton_2.gameObject.SetActive(true);
                buttonGraphicHighButton_2.gameObject.SetActive(true);
            }

            // Any value other than High or Normal, Low included, takes the default branch.
            switch (graphicSetting)
            {
                case GraphicsQuality.High:
                    if (canSetGraphicHightQualityFlag)
                    {
                        spriteGraphicLowButton.spriteName = SPRITE_LOW_BUTTON_DISABLE;
                        spriteGraphicNormalButton.spriteName = SPRITE_NORMAL_BUTTON_DISABLE;
                        spriteGraphicHighButton.spriteName = SPRITE_HIGH_BUTTON_ENABLE;
                    }
                    else
                    {
                        spriteGraphicNormalButton_2.spriteName = SPRITE_NORMAL_BUTTON_DISABLE_2;
                        spriteGraphicHighButton_2.spriteName = SPRITE_HIGH_BUTTON_ENABLE_2;
                    }
                    break;
                case GraphicsQuality.Normal:
                    if(canSetGraphicHightQualityFlag)
                    {
                        spriteGraphicLowButton.spriteName = SPRITE_LOW_BUTTON_DISABLE;
                        spriteGraphicNormalButton.spriteName = SPRITE_NORMAL_BUTTON_ENABLE;
                        spriteGraphicHighButton.spriteName = SPRITE_HIGH_BUTTON_DISABLE;
                    }
                    else
                    {
                        spriteGraphicNormalButton_2.spriteName = SPRITE_NORMAL_BUTTON_ENABLE_2;
                        spriteGraphicHighButton_2.spriteName = SPRITE_HIGH_BUTTON_DISABLE_2;
                    }
                    break;
                default:
                    if(canSetGraphicHightQualityFlag)
                    {
                        spriteGraphicLowButton.spriteName = SPRITE_LOW_BUTTON_ENABLE;
                        spriteGraphicNormalButton.spriteName = SPRITE_NORMAL_BUTTON_DISABLE;
                        spriteGraphicHighButton.spriteName = SPRITE_HIGH_BUTTON_DISABLE;
                    }
                    else
                    {
                        spriteGraphicNormalButton_2.spriteName = SPRITE_NORMAL_BUTTON_ENABLE_2;
                        spriteGraphicHighButton_2.spriteName = SPRITE_HIGH_BUTTON_DISABLE_2;
                    }
                    break;
            }

            // Returning here keeps the second layout's block from also running.
            return;
        }

        {
            // Second-layout branch, reached when the talk-animation layout is hidden. It mirrors
            // the block above with the _4 and _3 controls.
            bool canSetGraphicHightQualityFlag = this.checkGameConstantGraphicLow();
            if (canSetGraphicHightQualityFlag)
            {
                buttonGraphicLowButton_4.gameObject.SetActive(true);
                buttonGraphicNormalButton_4.gameObject.SetActive(true);
                buttonGraphicHighButton_4.gameObject.SetActive(true);

                buttonGraphicNormalButton_3.gameObject.SetActive(false);
                buttonGraphicHighButton_3.gameObject.SetActive(false);
            }
            else
            {
                buttonGraphicLowButton_4.gameObject.SetActive(false);
                buttonGraphicNormalButton_4.gameObject.SetActive(false);
                buttonGraphicHighButton_4.gameObject.SetActive(false);

                buttonGraphicNormalButton_3.gameObject.SetActive(true);
                buttonGraphicHighButton_3.gameObject.SetActive(true);
            }

            switch (graphicSetting)
            {
                case GraphicsQuality.High:
                    if(canSetGraphicHightQualityFlag)
                    {
                        spriteGraphicLowButton_4.spriteName = SPRITE_LOW_BUTTON_DISABLE;
                        spriteGraphicNormalButton_4.spriteName = SPRITE_NORMAL_BUTTON_DISABLE;
                        spriteGraphicHighButton_4.spriteName = SPRITE_HIGH_BUTTON_ENABLE;
                    }
                    else
                    {
                        spriteGraphicNormalButton_3.spriteName = SPRITE_NORMAL_BUTTON_DISABLE_2;
                        spriteGraphicHighButton_3.spriteName = SPRITE_HIGH_BUTTON_ENABLE_2;
                    }
                    break;
                case GraphicsQuality.Normal:
                    if(canSetGraphicHightQualityFlag)
                    {
                        spriteGraphicLowButton_4.spriteName = SPRITE_LOW_BUTTON_DISABLE;
                        spriteGraphicNormalButton_4.spriteName = SPRITE_NORMAL_BUTTON_ENABLE;
                        spriteGraphicHighButton_4.spriteName = SPRITE_HIGH_BUTTON_DISABLE;
                    }
                    else
                    {
                        spriteGraphicNormalButton_3.spriteName = SPRITE_NORMAL_BUTTON_ENABLE_2;
                        spriteGraphicHighButton_3.spriteName = SPRITE_HIGH_BUTTON_DISABLE_2;
                    }
                    break;
                default:
                    if(canSetGraphicHightQualityFlag)
                    {
                        spriteGraphicLowButton_4.spriteName = SPRITE_LOW_BUTTON_ENABLE;
                        spriteGraphicNormalButton_4.spriteName = SPRITE_NORMAL_BUTTON_DISABLE;
                        spriteGraphicHighButton_4.spriteName = SPRITE_HIGH_BUTTON_DISABLE;
                    }
                    else
                    {
                        spriteGraphicNormalButton_3.spriteName = SPRITE_NORMAL_BUTTON_ENABLE_2;
                        spriteGraphicHighButton_3.spriteName = SPRITE_HIGH_BUTTON_DISABLE_2;
                    }
                    break;
            }

            return;
        }

    }

    /// <summary>
    /// Lights the current shadow button in whichever layout is visible: the unsuffixed sprites for
    /// the first layout, _3 for the second. Round lights Normal, while Non and any other value
    /// light Low.
    /// </summary>
    private void setShadowButtonImage()
    {
        if (this.checkGameConstantTalkAnimation())
        {
            switch (graphicsShadow)
            {
                case GraphicsShadow.High:
                    spriteShadowLowButton.spriteName = SHADOW_LOW_BUTTON_DISABLE;
                    spriteShadowNormalButton.spriteName = SHADOW_NORMAL_BUTTON_DISABLE;
                    spriteShadowHighButton.spriteName = SHADOW_HIGH_BUTTON_ENABLE;
                    break;
                case GraphicsShadow.Round:
                    spriteShadowLowButton.spriteName = SHADOW_LOW_BUTTON_DISABLE;
                    spriteShadowNormalButton.spriteName = SHADOW_NORMAL_BUTTON_ENABLE;
                    spriteShadowHighButton.spriteName = SHADOW_HIGH_BUTTON_DISABLE;
                    break;
                default:
                    spriteShadowLowButton.spriteName = SHADOW_LOW_BUTTON_ENABLE;
                    spriteShadowNormalButton.spriteName = SHADOW_NORMAL_BUTTON_DISABLE;
                    spriteShadowHighButton.spriteName = SHADOW_HIGH_BUTTON_DISABLE;
                    break;
            }

            return;
        }

        {
            // Second-layout branch, with the same mapping applied to the _3 sprites.
            switch (graphicsShadow)
            {
                case GraphicsShadow.High:
                    spriteShadowLowButton_3.spriteName = SHADOW_LOW_BUTTON_DISABLE;
                    spriteShadowNormalButton_3.spriteName = SHADOW_NORMAL_BUTTON_DISABLE;
                    spriteShadowHighButton_3.spriteName = SHADOW_HIGH_BUTTON_ENABLE;
                    break;
                case GraphicsShadow.Round:
                    spriteShadowLowButton_3.spriteName = SHADOW_LOW_BUTTON_DISABLE;
                    spriteShadowNormalButton_3.spriteName = SHADOW_NORMAL_BUTTON_ENABLE;
                    spriteShadowHighButton_3.spriteName = SHADOW_HIGH_BUTTON_DISABLE;
                    break;
                default:
                    spriteShadowLowButton_3.spriteName = SHADOW_LOW_BUTTON_ENABLE;
                    spriteShadowNormalButton_3.spriteName = SHADOW_NORMAL_BUTTON_DISABLE;
                    spriteShadowHighButton_3.spriteName = SHADOW_HIGH_BUTTON_DISABLE;
                    break;
            }
        }
    }

    /// <summary>
    /// Does nothing while the talk-animation row is hidden. Otherwise it lights On or Off from
    /// eventTalkAnimation, then gates the On button on enableMPDownload, which is read from the
    /// save data on every call.
    /// </summary>
    private void setTalkAnimationButtonImage()
    {
        if (!this.checkGameConstantTalkAnimation())
        {
            return;
        }

        if (true == eventTalkAnimation)
        {
            spriteTalkAnimationOnButton.spriteName = TALKANIM_ON_BUTTON_ENABLE;
            spriteTalkAnimationOffButton.spriteName = TALKANIM_OFF_BUTTON_DISABLE;
        }
        else
        {
            spriteTalkAnimationOnButton.spriteName = TALKANIM_ON_BUTTON_DISABLE;
            spriteTalkAnimationOffButton.spriteName = TALKANIM_OFF_BUTTON_ENABLE;
        }

        // The lit sprite follows eventTalkAnimation regardless of this check; only the On button's
        // clickability and the label depend on enableMPDownload.
        var saveData = SaveDataManager.SaveData;
        if(saveData.enableMPDownload != true)
        {
            buttonTalkAnimationOnButton.isEnabled = false;
            labelNeedAdditionalData.gameObject.SetActive(true);
        }
        else
        {
            buttonTalkAnimationOnButton.isEnabled = true;
            labelNeedAdditionalData.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Blocks input by turning off the button's BoxCollider and dims the sprite to half RGB; Enable
    /// reverses both. The button's GameObject must carry a BoxCollider, because the GetComponent
    /// result is used without a null check.
    /// </summary>
    internal void Disable(UIButton button, UISprite spriteButton)
    {
        BoxCollider collider = button.gameObject.GetComponent<BoxCollider>();
        collider.enabled = false;
        MenuUtility.SetColorRGB(spriteButton, 0.5f, 0.5f, 0.5f);
    }

    /// <summary>
    /// Turns the collider back on and restores full RGB (1, 1, 1).
    /// </summary>
    internal void Enable(UIButton button, UISprite spriteButton)
    {
        BoxCollider collider = button.gameObject.GetComponent<BoxCollider>();
        collider.enabled = true;
        MenuUtility.SetColorRGB(spriteButton, 1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// Reads SETTING_GRAPHIC_GRAPHIC_LOW. Any value above 0 returns true; 0 or a negative value
    /// returns false.
    /// </summary>
    private bool checkGameConstantGraphicLow()
    {
        var gameConstantData = Database<GameConstantDatabase, GameConstantData>
            .Get("SETTING_GRAPHIC_GRAPHIC_LOW");

        int gameConstantRawValue = gameConstantData.IntValue;
        if(gameConstantRawValue > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true for TalkAnimDebugDisp without further checks. For TalkAnimDisp it returns true
    /// only when device setting data exists and its event_talk_animation is MPOnSettingOff or
    /// MPOnSettingOn. TalkAnimNonDisp, missing data and any other MPInitType all give false.
    /// </summary>
    private bool checkGameConstantTalkAnimation()
    {
        bool checkFlag = false;
        {
            Type type = this.getGameConstantTalkAnimationType();
            if(type == Type.TalkAnimDebugDisp)
            {
                checkFlag = true;

                return checkFlag;
            }
            else if(type == Type.TalkAnimDisp)
            {
                InitDeviceSettingData data = InitDeviceSettingDatabase.GetData();
                if (null != data)
                {
                    if (data.event_talk_animation == MPInitType.MPOnSettingOff || 
                        data.event_talk_animation == MPInitType.MPOnSettingOn)
                        
                    {
                        checkFlag = true;

                        return checkFlag;
                    }
                }
            }
        }

        return checkFlag;
    }

    /// <summary>
    /// True only for TalkAnimDebugDisp; device setting data is not consulted.
    /// </summary>
    private bool checkGameConstantTalkAnimationDebugDisp()
    {
        bool checkFlag = false;
        {
            var type = this.getGameConstantTalkAnimationType();
            if(type == Type.TalkAnimDebugDisp)
            {
                checkFlag = true;

                return checkFlag;
            }
        }

        return checkFlag;
    }

    /// <summary>
    /// Member values match the raw integers stored in SETTING_GRAPHIC_TALK_ANIMATION.
    /// </summary>
    private enum Type
    {
        TalkAnimNonDisp = 0,    // 0:非表示
        TalkAnimDisp,           // 1:表示
        TalkAnimDebugDisp,      // 2:デバッグ用 表示 / 非表示 切り替え可能
    }
    /// <summary>
    /// Maps the constant's integer onto Type. The values 0, 1 and 2 map directly; any other value
    /// is mapped by its sign, so -3 becomes TalkAnimNonDisp and 7 becomes TalkAnimDisp.
    /// </summary>
    private Type getGameConstantTalkAnimationType()
    {
        var gameConstantData = Database<GameConstantDatabase, GameConstantData>
            .Get("SETTING_GRAPHIC_TALK_ANIMATION");

        var gameConstantRawValue = gameConstantData.IntValue;
        Type type;
        switch (gameConstantRawValue)
        {
            case (int)Type.TalkAnimNonDisp:
                type = Type.TalkAnimNonDisp;
                break;
            case (int)Type.TalkAnimDisp:
                type = Type.TalkAnimDisp;
                break;
            case (int)Type.TalkAnimDebugDisp:
                type = Type.TalkAnimDebugDisp;
                break;
            default:
                type = gameConstantRawValue < 0 ? Type.TalkAnimNonDisp : Type.TalkAnimDisp;
                break;
        }

        return type;
    }
}
