/*
 * Runs the mail screen as a menu content with three sub pages, received history, sent history and
 * a friend list for new mail, chosen with right-menu buttons. Open renews friend data and then
 * switches to received history. Every switch goes through RunChangeSubScene, which locks input,
 * hides the title and the current page, ends it, activates the next page, initializes it, shows it
 * and then returns control. The subScene field is the shared state that GetNowSubScene,
 * RenewActive and the button handlers read. SubScene.Max means no page; switching to it leaves for
 * HomeContent.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;

using UnityEngine;

internal sealed class MailContent : MenuContentBase
{
	[SerializeField]
	MailContentSubHistoryReceive	subHistoryReceive   = null;
	[SerializeField]
	MailContentSubHistorySend		subHistorySend      = null;
	[SerializeField]
	FriendListContentSubFriendList	subNewMail          = null;

	[ObfuscationAttribute( Exclude = true )]
	internal static readonly string PREFAB_NAME = "Menu/Content/MailContent/MailContent";
	/// <summary>
	/// Upper bound on history records loaded; the sub pages clamp each page request so offset plus
	/// count never goes past this value.
	/// </summary>
	internal static readonly int HistoryRecordMax = 100;
	/// <summary>
	/// Member order matters: values 0 to 2 index buttonData and menuTitleAmountTypeData. Max stands
	/// for no page and is the Back target.
	/// </summary>
	internal enum SubScene
	{
		HistoryReceive,
		HistorySend,
		NewMail,
		Max
	}

	/// <summary>
	/// Starts at Max so the first switch in Open finds no current page and skips the hide and end
	/// steps.
	/// </summary>
	private SubScene subScene = SubScene.Max;

	/// <summary>
	/// Entries must stay in SubScene order, because ChangeRightMenuEffect picks an entry by that
	/// index and uses its baseName.
	/// </summary>
	private RightMenu.ButtonData[] buttonData = new RightMenu.ButtonData[]
	{
		new RightMenu.ButtonData( "MailLogReceive",
			0, 0.1f, 0.3f,
			- RightMenu.CellH * 0 ),
		new RightMenu.ButtonData( "MailLogSend",
			0, 0.2f, 0.2f,
			- RightMenu.CellH * 1 ),
		new RightMenu.ButtonData( "MailNew",
			0, 0.3f, 0.1f,
			- RightMenu.CellH * 2 )
	};
	/// <summary>
	/// Also kept in SubScene order; RunChangeSubScene reads it with (int)subScene once a page
	/// exists.
	/// </summary>
	private MenuTitleAmount.Type[] menuTitleAmountTypeData =
		new MenuTitleAmount.Type[]
	{
		MenuTitleAmount.Type.MailLogReceive,
		MenuTitleAmount.Type.MailLogSend,
		MenuTitleAmount.Type.MailNewCreate
	};

	// ========================================================================
	// 初期化・解放.
	public override void OnInitialize( System.Object delivery )
	{
		_Log.W( "MailContent.OnInitialize() S" );
		base.OnInitialize( delivery );

		MenuBgCreate();
		RightMenuCreate( buttonData );
		TitleAmountCreate();
		MailDialogCreate();

		_Log.W( "MailContent.OnInitialize() E" );
	}
	public override void OnFinalize()
	{
		_Log.W( "MailContent.OnFinalize() S" );

		base.OnFinalize();

		_Log.W( "MailContent.OnFinalize() E" );
	}

	public override IEnumerator Open( ContentCompletedCallback onCompleted )
	{
		_Log.W( "MailContent.Open() S" );

		// Completion is reported right after the base open, before the friend data renewal and the
		// first page switch run.
		yield return StartCoroutine( base.Open() );
		ContentManager.CallCompleted( onCompleted );

		yield return StartCoroutine( RunFriendDataRenew() );

	   yield return StartCoroutine( RunChangeSubScene( SubScene.HistoryReceive ) );

		_Log.W( "MailContent.Open() E" );
	}

	public override IEnumerator ReqClose( ContentFinishedCallback onFinished )
	{
		_Log.W( "MailContent.ReqClose() S" );

		yield return StartCoroutine( base.ReqClose() );

		ContentManager.CallFinished( onFinished );

		_Log.W( "MailContent.ReqClose() E" );
	}
	// ------------------------------------------------------------------------.

	// ========================================================================
	// プライベート関数.
	void RenewActive()
	{
		// For the three page values exactly one object is active; Max deactivates all three.
		subHistoryReceive.gameObject.SetActive(subScene == SubScene.HistoryReceive);
		subHistorySend.gameObject.SetActive(subScene == SubScene.HistorySend);
		subNewMail.gameObject.SetActive(subScene == SubScene.NewMail);
	}

	IEnumerator RunChangeSubScene( SubScene nextSubScene )
	{
		_Log.W( "MailContent.RunChangeSubScene() S " + subScene + "->" + nextSubScene );

		// Input is locked here and released by RetControl at the end of the switch, so both calls
		// must stay paired on every path.
		SetControl( false );

		ChangeRightMenuEffect( nextSubScene );

		// お知らせ・詳細ページ以外の場合.
		if ( nextSubScene != SubScene.Max )
		{
			// ===================================================================
			// 全て出しきる.
			TitleAmountReqDisp( false );
		}

		// 非表示処理.
		{
			// When the target is Max the old page is ended without waiting for its hide animation.
			MenuContentSubBase sub = GetNowSubScene();
			if ( sub != null )
			{
				// お知らせ・詳細ページ以外の場合.
				if ( nextSubScene != SubScene.Max )
				{
					// 非表示開始要求.
					sub.ReqDispOut();
					while ( sub.IsDispOutEnd() == false )
					{
						yield return 0;
					}
				}

				// 破棄.
				yield return StartCoroutine( sub.RunEnd() );
			}
		}

		// お知らせ・詳細ページ以外の場合.
		if ( nextSubScene != SubScene.Max )
		{
			// 全て出しきる.
			while ( TitleAmountIsDispOutEnd() == false )
			{
				yield return 0;
			}
		}

		// ワンフレーム待つ.
		yield return 0;

		// The new page becomes current only after the old one has fully ended, and RenewActive
		// must follow so its object is active before RunInit runs on it.
		subScene = nextSubScene;
		RenewActive();

		// お知らせ・詳細ページ以外の場合.
		if ( subScene != SubScene.Max )
		{
			RightMenuReqDisp( true );
		}

		// 表示処理.
		{
			MenuContentSubBase sub = GetNowSubScene();
			if ( sub != null )
			{
				// 内容書き換え.
				yield return StartCoroutine( sub.RunInit() );
				yield return 0;

				// 表示開始要求.
				sub.ReqDispIn();
			}
			// 想定外.
			else
			{
				// Reached only for Max, the Back target: with no page to show, the whole content
				// is replaced by HomeContent.
				ContentManager.ReqChangeContentFromClass( typeof( HomeContent ),
					null, null );
			}

			if ( sub != null )
			{
				// The index is in range because sub is non-null only for values 0 to 2.
				MenuTitleAmount.Type type =
					menuTitleAmountTypeData[(int)subScene];
				TitleAmountChange( type );
				TitleAmountReqDisp( true );
			}

			// 表示待ち.
			if ( sub != null )
			{
				while ( sub.IsDispInEnd() == false )
				{
					yield return 0;
				}
			}
		}

		// お知らせ・詳細ページ以外の場合.
		if ( subScene != SubScene.Max )
		{
			// 全て出しきる.
			while ( RightMenuIsDispInEndAll() == false )
			{
				yield return 0;
			}
		}

		// ワンフレーム待つ.
		yield return 0;

		RetControl();

		_Log.W( "MailContent.RunChangeSubScene() E" );
	}

	MenuContentSubBase GetNowSubScene()
	{
		MenuContentSubBase sub = null;

		if ( subScene == SubScene.HistoryReceive )
		{
			sub = subHistoryReceive;
		}
		else
		if ( subScene == SubScene.HistorySend )
		{
			sub = subHistorySend;
		}
		else
		if ( subScene == SubScene.NewMail )
		{
			sub = subNewMail;
		}

		return sub;
	}

	void ChangeRightMenuEffect( SubScene sub )
	{
		// Stays -1 for Max, which clears the selection effect instead of marking a button.
		int num = -1;

		if ( sub == SubScene.HistoryReceive )
		{
			num = 0;
		}
		else
		if ( sub == SubScene.HistorySend )
		{
			num = 1;
		}
		else
		if ( sub == SubScene.NewMail )
		{
			num = 2;
		}

		if ( num >= 0 )
		{
			RightMenuSetSelectEffect( buttonData[num].baseName, 0, true );
		}
		else
		{
			RightMenuClearSelectEffect();
		}
	}
	// ------------------------------------------------------------------------.

	// ========================================================================
	// ポップアップボタン.

	// お知らせ・取引詳細ページ以外の場合.
	internal IEnumerator OnRightMenuButtonBack()
	{
		// Back ends the current page through the Max switch, which then changes to HomeContent.
		yield return StartCoroutine( RunChangeSubScene( SubScene.Max ) );
	}
	// ------------------------------------------------------------------------.

	// ========================================================================
	// サブメニュー系.

	// HistoryReceive用ボタン通知_受取履歴.
	internal IEnumerator OnRightMenuButtonMailLogReceive()
	{
		// お知らせ・詳細ページ以外の場合.
		// ※受け取り履歴ページ以外の場合(スクロール時のタップ防止・仕様変更).
		if ( subScene != SubScene.HistoryReceive )
		{
			// お知らせコンテンツ切り替え.
			yield return StartCoroutine( RunChangeSubScene(
				SubScene.HistoryReceive ) );
		}
	}
	// HistorySend用ボタン通知_送信履歴.
	internal IEnumerator OnRightMenuButtonMailLogSend()
	{
		// お知らせ・詳細ページ以外の場合.
		if ( subScene != SubScene.HistorySend )
		{
			// お知らせコンテンツ切り替え.
			yield return StartCoroutine( RunChangeSubScene(
				SubScene.HistorySend ) );
		}
	}
	// NewMail用ボタン通知_新規作成.
	internal IEnumerator OnRightMenuButtonMailNew()
	{
		// お知らせ・詳細ページ以外の場合.
		if ( subScene != SubScene.NewMail )
		{
			// お知らせコンテンツ切り替え.
			yield return StartCoroutine( RunChangeSubScene(
				SubScene.NewMail ) );
		}
	}
	// ------------------------------------------------------------------------.

	// ========================================================================
	// リスト系.

	// クリック通知.
	internal override IEnumerator OnClickMenuRecordFriend( MenuRecordFriend record )
	{
		_Log.W( "MailContent.OnClickMenuRecordFriend() S" );

		SetControl( false );

		// ===================================================================
		// 全て出しきる.
		MenuContentSubBase sub = GetNowSubScene();
		// Saved before the title is hidden and set again after the base handler, so the title
		// returns to this page's type.
		MenuTitleAmount.Type titleTypeBak = titleAmount.NowType;
		TitleAmountReqDisp( false );
		RightMenuReqDisp( false );
		if ( sub != null )
		{
			// 非表示開始要求.
			sub.ReqDispOut();
			while ( sub.IsDispOutEnd() == false )
			{
				yield return 0;
			}
		}

		// The title, right menu and current page stay hidden while the base friend-record handler
		// runs, and are shown again afterward.
		yield return StartCoroutine( base.OnClickMenuRecordFriend( record ) );

		// 元に戻す.
		TitleAmountChange( titleTypeBak );
		TitleAmountReqDisp( true );
		RightMenuReqDisp( true );
		if ( sub != null )
		{
			// 表示開始要求.
			sub.ReqDispIn();

			// 表示待ち.
			while ( sub.IsDispInEnd() == false )
			{
				yield return 0;
			}
		}
		// ===================================================================

		RetControl();

		_Log.W( "MailContent.OnClickMenuRecordFriend() E" );
	}
	// ------------------------------------------------------------------------.
}
