/*
 * Lists guild join requests from contentGuild.ListMemberRequest, which RunGetMember fetches again
 * on every RunInit, and handles taps on those records. Tapping a record hides this list, the title
 * and the right menu, shows the member's profile through contentGuild, then rebuilds the list and
 * brings everything back. The accept and reject buttons send a request with the record's user id.
 * On success they rebuild the list by running RunEnd then RunInit, keeping the scroll position.
 * Each handler locks input through contentGuild for its whole run and returns it at the end.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal class GuildContentSubJoinAccept : MenuContentSubBase
{
    private GuildContent contentGuild;




    //--------------------------------------------------------------------------------
    // override.
    //--------------------------------------------------------------------------------
    internal override IEnumerator RunInit()
    {
        _Log.W("GuildContentSubJoinAccept.RunInit() S");
		
		yield return StartCoroutine( base.RunInit() );
		
		// Resolved on every RunInit, including the re-inits run by the handlers below.
		this.contentGuild = this.content as GuildContent;


        // レコードリスト初期化.
        yield return StartCoroutine( RunRecordListInit( this.gameObject ) );
		// なしレコード作成.
		this.recordListOutside.SetStringRecordNone( MenuUtility.GetText( "C_MENU_GUILD_JOIN_ACCEPT_NONE" ) );

        // メンバー情報を取得.
        yield return StartCoroutine( this.contentGuild.RunGetMember() );

        // 取得したメンバー分レコード作成.
        foreach (GuildUserData data in this.contentGuild.ListMemberRequest)
        {
            // Built from the data RunGetMember has just fetched, so each re-init lists the
            // requests as currently returned; Init is also given this object.
            MenuRecordGuildMember record = MenuRecordGuildMember.Create(null);
            record.Init( data, this.gameObject );

            // レコードリストに追加.
            this.recordListOutside.AddRecord( record );
        }

        _Log.W("GuildContentSubJoinAccept.RunInit() E");
    }

	// 終了処理.
	internal override IEnumerator RunEnd()
	{
		_Log.W("GuildContentSubJoinAccept.RunEnd() S");		

        yield return StartCoroutine( base.RunEnd() );

		_Log.W("GuildContentSubJoinAccept.RunEnd() E");		
	}



    private void RenewRecordAll()
    {
        System.Collections.Generic.List<GameObject> listRecordObj = this.recordListOutside.GetList();
        foreach (GameObject  recordObj in listRecordObj)
        {
            MenuRecordGuildMember record = recordObj.GetComponent<MenuRecordGuildMember>();
            if(record != null)
            {
                record.RenewDisp();
            }
        }
    }

    //--------------------------------------------------------------------------------
    // イベント受信関数.
    //--------------------------------------------------------------------------------

    // メニューレコードボタン押下通知.
    private IEnumerator OnClickMenuRecordGuildMember( MenuRecordGuildMember record  )
    {
        _Log.W("GuildContentSubJoinAccept.OnClickMenuRecordGuildMember() S");

        this.contentGuild.SetControl( false );

        // Scroll position and title type are saved before everything is torn down, so they can be
        // restored after the rebuild.
        float lastScrollPos       = recordListOutside.ScrollPos;
        MenuTitleAmount.Type titleTypeBak = this.contentGuild.titleAmount.NowType;

        // All three parts are hidden before the profile opens; each wait loop below polls once per
        // frame until its part has finished animating out.
        this.contentGuild.TitleAmountReqDisp( false );
        this.contentGuild.RightMenuReqDisp( false );

        // 自分を削除.
        ReqDispOut();

        while (IsDispOutEnd() == false )
        {
            yield return 0;
        }
        while( this.contentGuild.RightMenuIsDispOutEndAll() == false)
        {
            yield return 0;
        }
        while( this.contentGuild.titleAmount.IsDispOutEnd() == false)
        {
            yield return 0;
        }

        // Waits until the profile content finishes; RunEnd and RunInit then rebuild the list from
        // freshly fetched members.
        yield return StartCoroutine( this.contentGuild.RunGuildProfileContent( record ) );

        yield return StartCoroutine( RunEnd() );
        yield return StartCoroutine( RunInit() );

        // Any leftover scroll motion is stopped before the saved position is requested again.
        recordListOutside.StopScroll();
        recordListOutside.ReqScroll( lastScrollPos, 0.0f );

        // The title type is restored before the title is shown, so it reappears as it was before
        // the profile.
        this.contentGuild.TitleAmountChange( titleTypeBak );
        this.contentGuild.TitleAmountReqDisp( true );
        this.contentGuild.RightMenuReqDisp( true );
                                          
        // 自分を追加.
        ReqDispIn();

        while (IsDispInEnd() == false )
        {
            yield return 0;
        }
        while( this.contentGuild.RightMenuIsDispInEndAll() == false)
        {
            yield return 0;
        }
        while( this.contentGuild.titleAmount.IsDispInEnd() == false)
        {
            yield return 0;
        }

        this.contentGuild.RetControl();

        _Log.W("GuildContentSubJoinAccept.OnClickMenuRecordGuildMember() E");
    }

    
    // メニューレコードボタン：入団許可ボタン押下通知.
    private IEnumerator OnClickMenuRecordGuildMemberButtonAccept( MenuRecordGuildMember record  )
    {
        _Log.W("GuildContentSubJoinAccept.OnClickMenuRecordGuildMemberButtonAccept() S");

        this.contentGuild.SetControl( false );

		MessageResultCodeUtility.AfterExpectAction		msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

        MessageGuildAccept  msg;
        // The request carries the record's user id; the record's name is used only in the message
        // texts.
        msg = new MessageGuildAccept( record.UserId );
		msg.isRetry = true;
        yield return StartCoroutine( MenuMessage.Run(
                    msg
                    , MenuMessage.ErrorAction.Cont
                    , MenuUtility.GetText( "C_MENU_GUILD_JOIN_ACCEPT_ACCEPT_CONFIRM", record.Name )
                    , MenuUtility.GetText( "C_MENU_GUILD_JOIN_ACCEPT_ACCEPT_SUCCESS", record.Name )
                    , MenuUtility.GetText( "C_MENU_GUILD_JOIN_ACCEPT_ACCEPT_ERROR", record.Name )
                    , ( MessageResultCodeUtility.AfterExpectAction _afterAction ) => { msgAfterAction = _afterAction; }
					));

		// Any outcome other than Success leaves the list as it is.
		if( msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success )
        {
            // Unlike the record tap, only this list is hidden and rebuilt; the title and the right
            // menu stay visible.
            float lastScrollPos       = recordListOutside.ScrollPos;

            // 自分を削除.
            ReqDispOut();

            while (IsDispOutEnd() == false )
            {
                yield return 0;
            }

            // Running RunEnd then RunInit fetches members again, so the list reflects the member
            // data returned after the accept.
            yield return StartCoroutine( RunEnd() );
            yield return StartCoroutine( RunInit() );

            recordListOutside.StopScroll();
            recordListOutside.ReqScroll( lastScrollPos, 0.0f );

            // 自分を追加.
            ReqDispIn();

            while (IsDispInEnd() == false )
            {
                yield return 0;
            }
        }

        this.contentGuild.RetControl();

        _Log.W("GuildContentSubJoinAccept.OnClickMenuRecordGuildMemberButtonAccept() E");
    }

    
    // メニューレコードボタン：入団お断りボタン押下通知.
    private IEnumerator OnClickMenuRecordGuildMemberButtonReject( MenuRecordGuildMember record  )
    {
        _Log.W("GuildContentSubJoinAccept.OnClickMenuRecordGuildMemberButtonReject() S");

        this.contentGuild.SetControl( false );


		MessageResultCodeUtility.AfterExpectAction		msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

        MessageGuildDecline  msg;
        // Same flow as accept, but sends a decline request for this record's user id.
        msg = new MessageGuildDecline( record.UserId );
		msg.isRetry = true;
        yield return StartCoroutine( MenuMessage.Run(
                    msg
                    , MenuMessage.ErrorAction.Cont
                    , MenuUtility.GetText( "C_MENU_GUILD_JOIN_ACCEPT_REJECT_CONFIRM", record.Name )
                    , MenuUtility.GetText( "C_MENU_GUILD_JOIN_ACCEPT_REJECT_SUCCESS", record.Name )
                    , MenuUtility.GetText( "C_MENU_GUILD_JOIN_ACCEPT_REJECT_ERROR", record.Name )
                    , ( MessageResultCodeUtility.AfterExpectAction _afterAction ) => { msgAfterAction = _afterAction; }
					));

		// The rebuild below mirrors the accept handler, saving and restoring the scroll position
		// around the re-init.
		if( msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success )
        {
            float lastScrollPos       = recordListOutside.ScrollPos;

            // 自分を削除.
            ReqDispOut();

            while (IsDispOutEnd() == false )
            {
                yield return 0;
            }

            yield return StartCoroutine( RunEnd() );
            yield return StartCoroutine( RunInit() );

            recordListOutside.StopScroll();
            recordListOutside.ReqScroll( lastScrollPos, 0.0f );

            // 自分を追加.
            ReqDispIn();

            while (IsDispInEnd() == false )
            {
                yield return 0;
            }
        }

        this.contentGuild.RetControl();

        _Log.W("GuildContentSubJoinAccept.OnClickMenuRecordGuildMemberButtonReject() E");
    }
}
