/*
 * Runs a menu screen with three sub-screens (diffusion, invitation-ID input and login), chosen
 * from a right-hand button menu and shown one at a time. OnInitialize reads constants from
 * GameConstantDatabase, which can hide the diffusion button, builds the background, title and
 * right menu, and sets up SnsTwitter and SnsFacebook. Open then fetches the invitation status and
 * enters the first sub-screen. Every switch, including the Back button, goes through
 * RunChangeSubScene, which blocks input, animates the old sub-screen and title out, swaps the
 * active child and animates the new ones in. The value Max means no sub-screen; switching to it
 * leaves for HomeContent.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Only one of the three serialized sub-screen objects is active at a time, and which one follows
/// subScene through RenewActive.
/// </summary>
internal sealed class SocialNetworkingContent : MenuContentBase
{
    [SerializeField]
    private SocialNetworkingContentSubDiffusion subDiffusion;
    [SerializeField]
    private SocialNetworkingContentSubInvitationIdInput subInvitationIdInput;
    [SerializeField]
    private SocialNetworkingContentSubLogin subLogin;
    [Obfuscation(Exclude=true)]
    internal static readonly string PREFAB_NAME = "Menu/Content/SocialNetworkingContent/SocialNetworkingContent";
    /// <summary>
    /// Starts at Max (no sub-screen), so the first RunChangeSubScene has nothing to animate out.
    /// </summary>
    private SubScene subScene = SubScene.Max;
    private SubScene subSceneSubMenuBak = SubScene.Max;
    /// <summary>
    /// Stays true unless OnInitialize reads a zero from ENABLE_SOCIAL_DIFFUSION_MENU; a missing
    /// record keeps it true.
    /// </summary>
    private bool enableDiffutionMenu = true;
    /// <summary>
    /// Left at the enum default, Diffusion, unless OnInitialize switches it to InvitationIdInput
    /// because diffusion is off.
    /// </summary>
    private SubScene initialSubScene;
    /// <summary>
    /// Entries 0, 1 and 2 match SubScene Diffusion, InvitationIdInput and Login, and
    /// ChangeRightMenuEffect indexes the array by that order. The last argument moves one CellH
    /// further, negated, for each row.
    /// </summary>
    private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[] { new RightMenu.ButtonData("Diffuse", 0, 0.1f, 0.3f, -(RightMenu.CellH * 0f)), new RightMenu.ButtonData("InputInviteID", 0, 0.1f, 0.3f, -(RightMenu.CellH * 1f)), new RightMenu.ButtonData("SettingLogin", 0, 0.2f, 0.2f, -(RightMenu.CellH * 2f)) };
    /// <summary>
    /// Indexed by (int)subScene in RunChangeSubScene, so the order must match the SubScene enum. It
    /// is not cut down when the diffusion button is removed.
    /// </summary>
    private MenuTitleAmount.Type[] menuTitleAmountTypeData = new MenuTitleAmount.Type[] { MenuTitleAmount.Type.SocialDiffusion, MenuTitleAmount.Type.SocialInvitationIdInput, MenuTitleAmount.Type.SocialLogin };

    /// <summary>
    /// Switching to Max hides the current sub-screen and sends the user to HomeContent.
    /// </summary>
    internal IEnumerator OnRightMenuButtonBack()
    {
        Debug.Log("SocialNetworkingContent.OnRightMenuButtonBack() S");
        yield return this.StartCoroutine(this.RunChangeSubScene(SubScene.Max));
        Debug.Log("SocialNetworkingContent.OnRightMenuButtonBack() E");
    }

    internal IEnumerator OnRightMenuButtonDiffuse()
    {
        Debug.Log("SocialNetworkingContent.OnRightMenuButtonDiffuse() S");
        // Pressing the button of the sub-screen already shown does nothing, so it is not torn down
        // and rebuilt.
        if (this.subScene != SubScene.Diffusion)
        {
            yield return this.StartCoroutine(this.RunChangeSubScene(SubScene.Diffusion));
        }
        Debug.Log("SocialNetworkingContent.OnRightMenuButtonDiffuse() E");
    }

    internal IEnumerator OnRightMenuButtonInputInviteID()
    {
        Debug.Log("SocialNetworkingContent.OnRightMenuButtonInputInviteID() S");
        if (this.subScene != SubScene.InvitationIdInput)
        {
            yield return this.StartCoroutine(this.RunChangeSubScene(SubScene.InvitationIdInput));
        }
        Debug.Log("SocialNetworkingContent.OnRightMenuButtonInputInviteID() E");
    }

    internal IEnumerator OnRightMenuButtonSettingLogin()
    {
        Debug.Log("SocialNetworkingContent.OnRightMenuButtonSettingLogin() S");
        if (this.subScene != SubScene.Login)
        {
            yield return this.StartCoroutine(this.RunChangeSubScene(SubScene.Login));
        }
        Debug.Log("SocialNetworkingContent.OnRightMenuButtonSettingLogin() E");
    }

    public override void OnFinalize()
    {
        Debug.Log("SocialNetworkingContent.OnFinalize() S");
        base.OnFinalize();
        Debug.Log("SocialNetworkingContent.OnFinalize() E");
    }

    public override IEnumerator Open(ContentCompletedCallback onCompleted)
    {
        Debug.Log("SocialNetworkingContent.Open() S");
        // The completion callback runs as soon as the base opening ends, before the status request
        // and the first sub-screen change.
        yield return this.StartCoroutine(base.Open(null));
        ContentManager.CallCompleted(onCompleted);
        if (this.subInvitationIdInput != null)
        {
            MessageInvitationGetInvitationStatus message = new MessageInvitationGetInvitationStatus(null);
            // With ErrorAction.Cont, a failed request does not stop opening; the invited status is
            // simply not set.
            yield return this.StartCoroutine(MenuMessage.Run(message, MenuMessage.ErrorAction.Cont));
            if (message.isCompleted)
            {
                MessageInvitationGetInvitationStatus.MessageRecieveData reply = message.Reply as MessageInvitationGetInvitationStatus.MessageRecieveData;
                this.subInvitationIdInput.SetInvitedStatus(reply.invited);
            }
        }
        yield return this.StartCoroutine(this.RunChangeSubScene(this.initialSubScene));
        Debug.Log("SocialNetworkingContent.Open() E");
    }

    public override void OnInitialize(object delivery)
    {
        Debug.Log("SocialNetworkingContent.OnInitialize() S");
        GameConstantData gameConstantData = null;
        Database<GameConstantDatabase, GameConstantData>.TryGet("ENABLE_SOCIAL_DIFFUSION_MENU", out gameConstantData);
        if (gameConstantData != null)
        {
            // Any nonzero value keeps the diffusion menu; zero removes it.
            this.enableDiffutionMenu = gameConstantData.IntValue != 0;
        }
        if (!this.enableDiffutionMenu)
        {
            // This must happen before RightMenuCreate below, which builds the buttons from
            // buttonData. The single button takes the top row (offset 0).
            this.buttonData = new RightMenu.ButtonData[] { new RightMenu.ButtonData("InputInviteID", 0, 0.1f, 0.3f, -(RightMenu.CellH * 0f)) };
            this.initialSubScene = SubScene.InvitationIdInput;
        }
        base.OnInitialize(delivery);
        base.MenuBgCreate();
        base.TitleAmountCreate();
        base.RightMenuCreate(this.buttonData);
        // Each Facebook setting is optional; a missing key leaves that field of InitParam at its
        // default.
        SnsFacebook.InitParam param = new SnsFacebook.InitParam();
        if (Database<GameConstantDatabase, GameConstantData>.TryGet("FACEBOOK_ANDROID_APP_PACKAGE_NAME", out gameConstantData))
        {
            param.facebookAppPackageName = gameConstantData.StringValue;
        }
        if (Database<GameConstantDatabase, GameConstantData>.TryGet("FACEBOOK_ANDROID_SHARE_SUCCEEDED_CHECK_KEY", out gameConstantData))
        {
            param.shareDialogSucceededKeyForAndroid = gameConstantData.StringValue;
        }
        if (Database<GameConstantDatabase, GameConstantData>.TryGet("FACEBOOK_ANDROID_SHARE_SUCCEEDED_CHECK_VALUE", out gameConstantData))
        {
            param.shareDialogSucceededValueForAndroid = gameConstantData.StringValue;
        }
        if (Database<GameConstantDatabase, GameConstantData>.TryGet("FACEBOOK_IOS_SHARE_SUCCEEDED_CHECK_KEY", out gameConstantData))
        {
            param.shareDialogSucceededKeyForiOS = gameConstantData.StringValue;
        }
        if (Database<GameConstantDatabase, GameConstantData>.TryGet("FACEBOOK_IOS_SHARE_SUCCEEDED_CHECK_VALUE", out gameConstantData))
        {
            param.shareDialogSucceededValueForiOS = gameConstantData.StringValue;
        }
        if (Database<GameConstantDatabase, GameConstantData>.TryGet("FACEBOOK_ANDROID_DIALOG_SUCCEEDED_CHECK_VALUE", out gameConstantData))
        {
            param.dialogSucceededCodeForAndroid = gameConstantData.StringValue;
        }
        if (Database<GameConstantDatabase, GameConstantData>.TryGet("FACEBOOK_IOS_DIALOG_SUCCEEDED_CHECK_VALUE", out gameConstantData))
        {
            param.dialogSucceededCodeForiOS = gameConstantData.StringValue;
        }
        SnsTwitter.Initialize();
        SnsFacebook.Initialize(param);
        Debug.Log("SocialNetworkingContent.OnInitialize() E");
    }

    public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
    {
        Debug.Log("SocialNetworkingContent.ReqClose() S");
        // The base close runs with no callback, and onFinished is then called with true once it
        // ends.
        yield return this.StartCoroutine(base.ReqClose(null));
        ContentManager.CallFinished(onFinished, true);
        Debug.Log("SocialNetworkingContent.ReqClose() E");
    }

    private IEnumerator RunChangeSubScene(SubScene nextSubScene)
    {
        Debug.Log("SocialNetworkingContent.RunChangeSubScene() S " + this.subScene + "->" + nextSubScene);
        // Input stays blocked for the whole transition and is given back only by RetControl at the
        // end.
        base.SetControl(false);
        this.ChangeRightMenuEffect(nextSubScene);
        if (nextSubScene != SubScene.Max)
        {
            // The title is hidden only when another sub-screen follows; when going to Max it stays
            // as is.
            base.TitleAmountReqDisp(false);
        }
        MenuContentSubBase nowSub = this.GetNowSubScene();
        if (nowSub != null)
        {
            // When leaving to Max the display-out animation is skipped and only RunEnd runs.
            if (nextSubScene != SubScene.Max)
            {
                nowSub.ReqDispOut();
                while (!nowSub.IsDispOutEnd())
                {
                    yield return 0;
                }
            }
            yield return this.StartCoroutine(nowSub.RunEnd());
        }
        if (nextSubScene != SubScene.Max)
        {
            while (!base.TitleAmountIsDispOutEnd())
            {
                yield return 0;
            }
        }
        // Waits one frame before subScene and the active objects change.
        yield return 0;
        this.subScene = nextSubScene;
        this.RenewActive();
        if (this.subScene != SubScene.Max)
        {
            base.RightMenuReqDisp(true);
        }
        if (this.subScene != SubScene.Max)
        {
            MenuTitleAmount.Type titleType = this.menuTitleAmountTypeData[(int)this.subScene];
            if (this.subScene == SubScene.Diffusion)
            {
                // The diffusion title shows the player's identification_key as the invitation ID.
                UserData userData = GameManager.UserData.Value;
                this.titleAmount.SetInvitationId(userData.identification_key);
            }
            base.TitleAmountChange(titleType);
            base.TitleAmountReqDisp(true);
        }
        // This is null when subScene is Max, which leads to the else branch.
        MenuContentSubBase nextSub = this.GetNowSubScene();
        if (nextSub != null)
        {
            nextSub.ReqDispIn();
            // RunInit runs after ReqDispIn has started the display-in, and the wait for
            // IsDispInEnd comes only after RunInit has ended.
            yield return this.StartCoroutine(nextSub.RunInit());
            while (!nextSub.IsDispInEnd())
            {
                yield return 0;
            }
        }
        else
        {
            // Back (Max) ends here by asking for HomeContent; control is still given back at the
            // end of this method.
            ContentManager.ReqChangeContentFromClass(typeof(HomeContent), null, null);
        }
        if (this.subScene != SubScene.Max)
        {
            while (!base.RightMenuIsDispInEndAll())
            {
                yield return 0;
            }
        }
        if (this.subScene != SubScene.Max)
        {
            while (!base.TitleAmountIsDispInEnd())
            {
                yield return 0;
            }
        }
        // One more frame passes before RetControl gives input back.
        yield return 0;
        base.RetControl();
        Debug.Log("SocialNetworkingContent.RunChangeSubScene() E");
    }

    private void RenewActive()
    {
        // Each flag compares with subScene, so with Max all three sub-screens are inactive.
        this.subDiffusion.gameObject.SetActive(this.subScene == SubScene.Diffusion);
        this.subInvitationIdInput.gameObject.SetActive(this.subScene == SubScene.InvitationIdInput);
        this.subLogin.gameObject.SetActive(this.subScene == SubScene.Login);
    }

    /// <summary>
    /// Maps subScene to its sub-screen object; Max or any other value gives null.
    /// </summary>
    private MenuContentSubBase GetNowSubScene()
    {
        MenuContentSubBase base2 = null;
        if (this.subScene == SubScene.Diffusion)
        {
            return this.subDiffusion;
        }
        if (this.subScene == SubScene.InvitationIdInput)
        {
            return this.subInvitationIdInput;
        }
        if (this.subScene == SubScene.Login)
        {
            base2 = this.subLogin;
        }
        return base2;
    }

    /// <summary>
    /// Highlights the right-menu button for sub, or clears the highlight when there is no matching
    /// button. With diffusion off, only InputInviteID exists, so its name is used directly and not
    /// through buttonData, which then has only one entry. Example: with diffusion on, Login gives
    /// index 2, so "SettingLogin" is highlighted; Max keeps -1 and clears it.
    /// </summary>
    private void ChangeRightMenuEffect(SubScene sub)
    {
        if (!this.enableDiffutionMenu)
        {
            if (sub == SubScene.InvitationIdInput)
            {
                base.RightMenuSetSelectEffect("InputInviteID", 0, true);
            }
            else
            {
                base.RightMenuClearSelectEffect();
            }
        }
        else
        {
            int index = -1;
            if (sub == SubScene.Diffusion)
            {
                index = 0;
            }
            else if (sub == SubScene.InvitationIdInput)
            {
                index = 1;
            }
            else if (sub == SubScene.Login)
            {
                index = 2;
            }
            if (index >= 0)
            {
                base.RightMenuSetSelectEffect(this.buttonData[index].baseName, 0, true);
            }
            else
            {
                base.RightMenuClearSelectEffect();
            }
        }
    }

    internal IEnumerator OnRightMenuSubMenuMask()
    {
        _Log.W("SocialNetworkingContent.OnRightMenuSubMenuMask() S");
        base.SetControl(false);
        // subSceneSubMenuBak starts as Max, and unless it has been set, this clears the highlight.
        this.ChangeRightMenuEffect(this.subSceneSubMenuBak);
        base.RightMenuReqDispSubMenuOut();
        // Input stays blocked until every right-menu display-out has ended.
        while (!base.RightMenuIsDispOutEndAll())
        {
            yield return 0;
        }
        base.RetControl();
        _Log.W("SocialNetworkingContent.OnRightMenuSubMenuMask() E");
    }

    #region Nested type: SubScene
    internal enum SubScene
    {
        Diffusion,
        InvitationIdInput,
        Login,
        /// <summary>
        /// Marks "no sub-screen", not a real sub-screen; RunChangeSubScene treats it as a request
        /// to leave for HomeContent.
        /// </summary>
        Max
    }
    #endregion
}
