/*
 * Runs the guild-creation form. The player sets a name in a text-input dialog, then picks a
 * category and a policy in a selection dialog that is shared with the parent GuildContent. The
 * Create button is enabled only once all three are set. RunInit must run first, because it
 * resolves contentGuild and clears the three selections. Each click handler is a coroutine: it
 * locks input through contentGuild while a dialog animates in, unlocks it while waiting for the
 * player, then restores control and refreshes the Create button. Creating sends a request and, on
 * success, reloads guild status and switches to the JoinTop sub scene.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal class GuildContentSubCreateGuild : MenuContentSubBase
{
    [SerializeField]
    private MenuTween	tween;
	[SerializeField]
	private UILabel 	labelDescription;
	[SerializeField]
	private UILabel 	labelNameTitle;
	[SerializeField]
	private UILabel 	labelName;
	[SerializeField]
	private UILabel 	labelCategoryTitle;
	[SerializeField]
	private UILabel 	labelCategoryButtonName;
	[SerializeField]
	private UISprite 	spriteCategoryButtonBase;
	[SerializeField]
	private UILabel 	labelPolicyTitle;
	[SerializeField]
	private UILabel 	labelPolicyButtonName;
	[SerializeField]
	private UISprite 	spritePolicyButtonBase;
	[SerializeField]
	private UISprite 	spriteButtonCreate;

    /// <summary>
    /// Parent content, cast from the base class's content in RunInit; it is unset until RunInit has
    /// run, and every click handler depends on it.
    /// </summary>
    private GuildContent contentGuild;
	
	/// <summary>
	/// Current form input; null or empty means not chosen yet, and RenewDispCreateButton enables
	/// Create only when all three are set.
	/// </summary>
	private string						guildName;
	private GuildCategoryData			selectCategoryData;
	private GuildPolicyData				selectPolicyData;
	
	
	
	//--------------------------------------------------------------------------------
	// override.
	//--------------------------------------------------------------------------------
	internal override IEnumerator RunInit()
	{
		_Log.W( "GuildContentSubCreateGuild.RunInit() S" );
		
		yield return StartCoroutine( base.RunInit() );
		
		// The `as` cast gives null instead of throwing if content is some other type.
		this.contentGuild = this.content as GuildContent;
		
		// 値初期化.
		this.guildName					= null; 
		// Clearing the selections means re-entering the form starts empty, and both choice buttons
		// below are reset to the negative sprite to match.
		this.selectCategoryData			= null; 
		this.selectPolicyData			= null;
		
		this.labelDescription.text		= MenuUtility.GetText( "C_MENU_GUILD_CREATE_DIALOG_TITLE" );
		this.labelNameTitle.text		= MenuUtility.TextColorLightYellow + MenuUtility.GetText( "C_MENU_GUILD_CREATE_DIALOG_NAME_TITLE", GuildContent.GuildNameLengthMax );
		this.labelName.text				= string.Empty;
		this.labelCategoryTitle.text	= MenuUtility.TextColorLightYellow + MenuUtility.GetText( "C_MENU_GUILD_COMMON_CATEGORY" );
		this.labelCategoryButtonName.text = MenuUtility.GetText( "C_MENU_GUILD_CREATE_DIALOG_NONE_POLICY" );
		// Both choice buttons start on ButtonSNegative and switch to ButtonSPositive once a value
		// is picked; the same 228 and 50 arguments are passed at every sprite change.
		MenuUtility.ChangeSpriteTexture( this.spriteCategoryButtonBase, "ButtonSNegative", 228, 50 );
		this.labelPolicyTitle.text		= MenuUtility.TextColorLightYellow + MenuUtility.GetText( "C_MENU_GUILD_COMMON_POLICY" );
		this.labelPolicyButtonName.text	= MenuUtility.GetText( "C_MENU_GUILD_CREATE_DIALOG_NONE_POLICY" );
		MenuUtility.ChangeSpriteTexture( this.spritePolicyButtonBase, "ButtonSNegative", 228, 50 );
		// Called after the values are cleared, so Create starts disabled.
		RenewDispCreateButton();
		
		_Log.W("GuildContentSubCreateGuild.RunInit() E");
    }
	// 終了処理.
	internal override IEnumerator RunEnd()
	{
		_Log.W( "GuildContentSubCreateGuild.RunEnd() S" );

        yield return StartCoroutine( base.RunEnd() );

		_Log.W( "GuildContentSubCreateGuild.RunEnd() E" );
	}
	// In開始指示.
	public override void ReqDisp( bool blIn, float addDelay )
	{
		base.ReqDisp( blIn, addDelay );
		// Forwarding to the tween makes the extra animation follow every in/out request of this
		// content.
		this.tween.ReqDisp( blIn, addDelay );
	}
	// In終了しているか.
	public override bool IsDispInEnd()
	{
		// The in-animation counts as finished only when both the base display and the extra tween
		// have finished.
		bool isEnd = ( base.IsDispInEnd() && this.tween.IsDispInEnd() );
		return ( isEnd );
	}
	// Out終了しているか.
	public override bool IsDispOutEnd()
	{
		bool isEnd = ( base.IsDispOutEnd() && this.tween.IsDispOutEnd() );
		return ( isEnd );
	}



	private void RenewDispCreateButton()
	{
		// Example: the name "Alpha" with a category but no policy gives false, so Create stays
		// disabled until a policy is picked.
		bool isEnable = ( !string.IsNullOrEmpty(this.guildName) && this.selectCategoryData != null && this.selectPolicyData != null );
		MenuUtility.ButtonSpriteEnable( this.spriteButtonCreate, isEnable );
	}

	//--------------------------------------------------------------------------------
	// イベント受信関数.
	//--------------------------------------------------------------------------------
	// ギルド名変更ボタン押下.
    private IEnumerator OnClickButtonNameEdit()
    {
        _Log.W("GuildContentSubCreateGuild.OnClickButtonNameEdit() S");

        // Input is locked while the dialog animates in and unlocked while waiting for the player;
        // the two RetControl calls later pair with these two SetControl calls.
        this.contentGuild.SetControl( false );

        MenuInputDialog dialog = MenuInputDialog.Create( this.gameObject );
        dialog.Init( null, MenuInputDialog.DispType.GuildName );
        // Prefills the dialog with the current name so editing starts from it; on first use the
        // field keeps whatever the dialog's Init set.
        if( this.guildName!=null )
        {
            dialog.SetText( this.guildName );
        }
        dialog.ReqDispIn();

        // Waiting here keeps input locked for the whole in-animation.
        while (dialog.IsDispInEnd()==false)
		{
			yield return 0;
		}

        this.contentGuild.SetControl( true );

        // Result.None means the player has not answered yet; the loop polls once per frame.
        while (dialog.result == MenuInputDialog.Result.None)
        {
            yield return 0;
        }

        this.contentGuild.RetControl();

        dialog.ReqDispOut();

        while (dialog.IsDispOutEnd()==false)
		{
			yield return 0;
		}

        // Only Button1 stores the entered value; any other result keeps the previous name.
        if (dialog.result==MenuInputDialog.Result.Button1)
        {
            this.guildName = dialog.GetNowValue();
        }

		// The dialog is destroyed after its out-animation, so each click creates a fresh one.
		MenuUtility.Destroy( dialog.gameObject );

        // The label is rewritten only for a non-empty name, with the club suffix text appended to
        // it.
        if (string.IsNullOrEmpty(this.guildName)==false)
        {
            this.labelName.text = this.guildName + MenuUtility.GetText( "C_MENU_GUILD_COMMON_CLUB" );
        }

		RenewDispCreateButton();

        this.contentGuild.RetControl();

        _Log.W("GuildContentSubCreateGuild.OnClickButtonNameEdit() E");
    }
	// カテゴリ登録ボタン押下.
    private IEnumerator OnClickButtonSelectCategory()
    {
        _Log.W("GuildContentSubCreateGuild.OnClickButtonSelectCategory() S");

        this.contentGuild.SetControl( false );

        GuildCategoryData          categoryData;
        GuildContentDialogSelectCategoryPolicy dialog;
        
        categoryData   = null;
        // The selection dialog belongs to contentGuild and is shared with the policy picker, so
        // Init sets the category mode and passes the current category as the preselected entry.
        dialog          = this.contentGuild.dialogSelectCategoryPolicy;
        dialog.Init         ( GuildContentDialogSelectCategoryPolicy.DispType.SelectCategory, this.selectCategoryData );

        dialog.ReqDispIn();

        while (dialog.IsDispInEnd()==false)
		{
			yield return 0;
		}

        this.contentGuild.SetControl( true );

        while (dialog.GetResult == GuildContentDialogSelectCategoryPolicy.Result.None)
        {
            yield return 0;
        }

        this.contentGuild.RetControl();

        // The `as` cast gives null if nothing usable was selected or the data is not a category;
        // in that case the earlier selection, label and sprite stay unchanged.
        categoryData = dialog.SelectData as GuildCategoryData;
        if (categoryData != null)
        {
            this.selectCategoryData   = categoryData;
            this.labelCategoryButtonName.text = categoryData.name;

            MenuUtility.ChangeSpriteTexture( this.spriteCategoryButtonBase, "ButtonSPositive", 228, 50 );
		}

		RenewDispCreateButton();

        this.contentGuild.RetControl();

        _Log.W("GuildContentSubCreateGuild.OnClickButtonSelectCategory() E");
    }
	// 方針登録ボタン押下.
    private IEnumerator OnClickButtonSelectPolicy()
    {
        _Log.W("GuildContentSubCreateGuild.OnClickButtonSelectPolicy() S");

        this.contentGuild.SetControl( false );

        GuildPolicyData            policyData;
        GuildContentDialogSelectCategoryPolicy dialog;
        
        policyData     = null;
        dialog          = this.contentGuild.dialogSelectCategoryPolicy;
        // Same shared dialog as the category picker, switched to policy mode with the current
        // policy preselected.
        dialog.Init         ( GuildContentDialogSelectCategoryPolicy.DispType.SelectPolicy, this.selectPolicyData );

        dialog.ReqDispIn();

        while (dialog.IsDispInEnd()==false)
		{
			yield return 0;
		}

        this.contentGuild.SetControl( true );

        while (dialog.GetResult == GuildContentDialogSelectCategoryPolicy.Result.None)
        {
            yield return 0;
        }

        this.contentGuild.RetControl();

        // A null result after the `as` cast leaves the earlier policy choice in place.
        policyData = dialog.SelectData as GuildPolicyData;
        if (policyData != null)
        {
            this.selectPolicyData  = policyData;
            this.labelPolicyButtonName.text = policyData.name;

            MenuUtility.ChangeSpriteTexture( this.spritePolicyButtonBase, "ButtonSPositive", 228, 50 );
        }

		RenewDispCreateButton();

        this.contentGuild.RetControl();

        _Log.W("GuildContentSubCreateGuild.OnClickButtonSelectPolicy() E");
    }
	// 登録ボタン押下.
    private IEnumerator OnClickButtonCreate()
    {
        _Log.W("GuildContentSubCreateGuild.OnClickButtonCreate() S");

        this.contentGuild.SetControl( false );

		MessageResultCodeUtility.AfterExpectAction		msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

        // Reads the ids of both selections, so this needs the category and the policy set, the
        // same condition RenewDispCreateButton requires before enabling Create.
        MessageGuildCreateGuild msg = new MessageGuildCreateGuild( this.guildName, this.selectCategoryData.id, this.selectPolicyData.id, string.Empty, string.Empty );
        msg.isRetry = true;
        // MenuMessage.Run takes the confirmation, success and error texts and reports the outcome
        // through the callback, which copies it into msgAfterAction for the check below.
        yield return StartCoroutine( MenuMessage.Run(
                    msg
                    , MenuMessage.ErrorAction.Cont
                    , MenuUtility.GetText( "C_MENU_GUILD_CREATE_CONFIRM", this.guildName )
                    , MenuUtility.GetText( "C_MENU_GUILD_CREATE_SUCCESS", this.guildName )
                    , ( MenuUtility.GetText( "C_MENU_GUILD_CREATE_ERROR", this.guildName ) + MenuUtility.TextColorWhite )
                    , ( MessageResultCodeUtility.AfterExpectAction _afterAction ) => { msgAfterAction = _afterAction; }
					));

        this.contentGuild.RetControl();

		// Any outcome other than Success leaves the form as it is. Unity stops a coroutine when
		// its host object is deactivated, so on success the status reload and the switch to
		// JoinTop run on contentGuild, one after the other.
		if( msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success )
		{
			// ギルドステータスを再取得して描画更新.
			yield return this.contentGuild.StartCoroutine( this.contentGuild.RunRenewGuildStatus( false ) );
			
			// 加入直後画面へ.
			yield return this.contentGuild.StartCoroutine( this.contentGuild.RunChangeSubScene( GuildContent.SubScene.JoinTop ) );
		}

        _Log.W("GuildContentSubCreateGuild.OnClickButtonCreate() E");
    }
}
