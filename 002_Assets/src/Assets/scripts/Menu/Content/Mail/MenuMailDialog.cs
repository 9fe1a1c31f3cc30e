/*
 * Shows one mail dialog in three modes: reading a received mail, viewing a sent mail, or writing a
 * new mail to a user. InitDetail (for an existing MenuRecordMail) or InitCreate (for a new mail)
 * both call the private Init, then set the name, date, body and the position and sprite of each
 * button for their mode. Update keeps the remaining-character count and the send button state
 * current while writing, and LateUpdate moves the scroll bar when the body's scroll size changes.
 * Button clicks are coroutines: replying closes this dialog and opens the current content's create
 * dialog, sending checks the text and sends it through MenuMessage, and going back may ask for
 * confirmation. Each of them turns off the current content's control and hands it back through
 * RetControl when done. result stays None until a flow ends, so callers poll IsEnd and GetResult
 * and can clear it again with ResultReset.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
internal sealed class MenuMailDialog : MonoBehaviour , IMenuDisp
{
	// 定義.
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuMailDialog/MenuMailDialog";
	
	/// <summary>
	/// Passed to the text box in Init as the wrap width, so the body breaks into lines at 660
	/// units.
	/// </summary>
	private readonly int InputWrapWidth         = 660; // 1行毎に折り返される幅(入力文字にそのまま反映)

	/// <summary>
	/// A body longer than 108 characters makes the remaining count negative, turns it red and
	/// disables sending.
	/// </summary>
	internal static readonly int InputCharaNumMax = 108;// メール入力最大文字数

	// 振る舞いタイプ.
	internal enum Type
	{
		Receive,
		Send,
		Create,

		Max
	}
	
	// リザルト.
	internal enum Result
	{
		None,
		Cancel,
		Success,
		Failure,

		Max
	}

	[SerializeField] private MenuTween					tween;				// エフェクトコンポーネント.
	[SerializeField] private UIDraggablePanel			draggablePanel;		// ドラッグパネル.
	[SerializeField] internal UISprite					spriteCategory;		// タイプスプライト.
	[SerializeField] private GameObject					groupName;			// 名前グループ.
	[SerializeField] private UILabel					labelName;			// 名前ラベル.
	[SerializeField] private UILabel					labelInfo;			// 情報ラベル.
	[SerializeField] private UISprite					spriteBox;			// テキストボックススプライト.
	[SerializeField] private GameObject					groupButtonAction;	// アクションボタングループ.
	[SerializeField] private GameObject					groupButtonCancel;	// キャンセルボタングループ.
	[SerializeField] private UISprite					spriteButtonAction;	// アクションボタンスプライト.
	[SerializeField] private UISprite					spriteButtonCancel;	// キャンセルボタンスプライト.
	[SerializeField] private InputTextBox				textBox;			// メール入力ボックス
	
	/// <summary>
	/// The mode chosen by Init, which later decides which flow the action button runs and whether
	/// the character count is shown.
	/// </summary>
	private Type										type				= Type.Receive;		// 振る舞いタイプ.
	/// <summary>
	/// None means no flow has finished yet; RunSend and RunBack set the final values.
	/// </summary>
	private Result										result				= Result.None;		// リザルト.
	/// <summary>
	/// Null in Create mode; Init reads its mail type to choose the category sprite.
	/// </summary>
	private MenuRecordMail								record				= null;				// レコード.
	private int											userId				= -1;				// ユーザID.
	private string										userName			= null;				// ユーザ名.
	/// <summary>
	/// The scroll bar size seen in the last LateUpdate, reset to 0 by Init so that the first frame
	/// after a new Init always moves the scroll position.
	/// </summary>
	private float										barSizeBak			=  0.0f;			// スクロールバーのサイズ

	// 入力タイプ取得.
	internal Type GetDialogType(){ return this.type; }
	// リザルト取得.
	internal Result GetResult(){ return this.result; }
	// ユーザID取得
	internal int GetUserId(){ return this.userId; }
	// ユーザ名取得
	internal string GetUserName(){ return this.userName; }
	// 終了チェック.
	internal bool IsEnd(){ return this.result != Result.None; }

	// メール本文取得.
	internal string GetText()
	{
		return( textBox.GetText() );
	}
	
	// メール本文設定.
	internal void SetText( string text )
	{
		textBox.SetText( text );
	}
	
	//------------------------------------------------------------------------------
	// 生成.
	//------------------------------------------------------------------------------
	internal static MenuMailDialog Create(
										GameObject parent		// 親
										)
	{
		MenuMailDialog content = MenuUtility.CreateFromPrefab<MenuMailDialog>(parent, PREFAB_NAME);
		return( content );
	}
	
	//------------------------------------------------------------------------------
	// 初期化.
	//------------------------------------------------------------------------------
	internal void InitDetail( MenuRecordMail record )
	{
		// Any record not in the NONE_SEND mode is opened as Send, which hides the action button
		// and centres the back button.
		Type setType = Type.Send;

		//リアクション分岐無設定送信で受信モード
		if(record.NowMode == MenuMailMode.TYPE.NONE_SEND)
		{
			setType = Type.Receive;
		}
	
		this.record = record;
		this.userId = this.record.UserId;
		this.userName = this.record.Name;
		// record, userId and userName must be set before Init, because Init reads this.record to
		// choose the category sprite.
		this.Init( setType );

		// ネームを設定する.
		string keyLbName = "C_MENU_MAIL_DIALOG_RECEIVE_NAME";

		MailMessageType nowMessageType = record.mailData.type;

		if(setType == Type.Send)
		{
			keyLbName = "C_MENU_MAIL_DIALOG_SEND_NAME";
		}

		// The caption key depends on the mode, and the user's name is filled into it.
		this.labelName.text = MenuUtility.GetText(keyLbName, userName);

		// 日時を設定する.
		DateTime time = record.mailData.created_at.ToDateTime();
		// GetText is given a composite format string here, so the date appears with the year
		// padded to 4 characters and the month and day to 2, for example " 5" for May.
		this.labelInfo.text = MenuUtility.GetText("{0,4}/{1,2}/{2,2}", time.Year, time.Month, time.Day);

		// 本文を設定する.
		this.SetText( record.mailData.message );
		
		// アクションボタンの設定.
		MenuUtility.ChangeSpriteTexture(this.spriteButtonAction, "ButtonReceive" );

		//受信
		this.groupButtonAction.SetActive( setType != Type.Send );
		
		//アクションボタンの押下可否
		bool actionEnable = true;
		// With no current menu content, the action button keeps its default of enabled; otherwise
		// it depends on whether that content has friend data for this user.
		MenuContentBase nowContent = MenuUtility.GetNowMenuContent();
		if(nowContent != null)
		{
			// ユーザデータ(を持っているかどうか)を確認.
			actionEnable = nowContent.CheckFriendDataFriend( this.userId );
		}

		// お知らせ等システムメッセージだった場合は押下不可.
		if(nowMessageType != MailMessageType.Normal)
		{
			// Any message type other than Normal disables the action button, whatever the friend
			// check above returned.
			actionEnable = false;
		}

		MenuUtility.ButtonSpriteEnable(this.spriteButtonAction	, actionEnable );
		
		//キャンセルボタン
		string key = "ButtonBackNon";
		// A sent mail shows "ButtonBack"; a received mail shows "ButtonBackNon", next to the
		// action button.
		if(setType == Type.Send)
		{
			key = "ButtonBack";
		}

		// キャンセルボタンの設定.
		MenuUtility.ChangeSpriteTexture(this.spriteButtonCancel, key );

		//ボタンは横に並ぶ位置に移動
		float sx = -210;

		//送信は中央に表示
		if(setType == Type.Send)
		{
			// A sent mail has no action button, so the back button moves from -210 to the centre
			// at 0.
			sx = 0;
		}

		MenuUtility.SetLocalPositionX( this.groupButtonCancel, sx );

		//全部表示
		this.groupButtonCancel.SetActive( true );

	}

	//------------------------------------------------------------------------------
	// 表示を作成して初期化
	//------------------------------------------------------------------------------
	internal void InitCreate( int userId , string userName )
	{
		// Clearing record makes Init treat the mail as Normal, so the category sprite uses its
		// default key; that sprite is hidden outside Receive mode.
		this.record = null;
		this.userId = userId;
		this.userName = userName;
		
		// 初期化.
		this.Init( Type.Create );
		
		//送り先
		this.labelName.text = MenuUtility.GetText("C_MENU_MAIL_DIALOG_CREATE_NAME", this.userName );

		//文章
		this.SetText( string.Empty );

		//文字数更新
		RenewInputCharaNum();
		
		// 送信
		MenuUtility.ChangeSpriteTexture(this.spriteButtonAction, "ButtonSend" );
		// In Create mode the send button sits at 210 and the back button at -210, mirrored about
		// the centre.
		MenuUtility.SetLocalPositionX( this.groupButtonAction, 210 );
		
		//アクション表示
		this.groupButtonAction.SetActive( true );

		//キャンセル表示
		MenuUtility.ChangeSpriteTexture(this.spriteButtonCancel, "ButtonBackNon" );
		MenuUtility.SetLocalPositionX( this.groupButtonCancel, -210 );
		this.groupButtonCancel.SetActive( true );

	}

	//------------------------------------------------------------------------------
	// 初期化.
	//------------------------------------------------------------------------------
	private void Init( Type type )
	{	
		// Shared setup for every mode, and it must run before the public Init methods fill in
		// their own labels. It resets result and the scroll tracking, picks the category sprite
		// from the record's message type, places the name group, sets up the text box and box
		// sprite, and finally activates the object.
		_Log.W("MenuMailDialog.Init() S");
		
		//初期化
		this.result = Result.None;

		//スクロールバーのサイズ更新に使用
		this.barSizeBak = 0.0f;

		//タイプ設定
		this.type = type;
		
		//	///タイプ変更	//

		string sprKey = "MailCategoryFriend";//フレンド申請

		//メッセージタイプ
		MailMessageType nowMessageType = MailMessageType.Normal;//標準

		// Without a record, the message type stays Normal.
		if(this.record != null)
		{
			nowMessageType = this.record.mailData.type;
		}

		// Types not listed here, Normal among them, keep the default key "MailCategoryFriend".
		switch(nowMessageType)
		{
			case MailMessageType.Infomation:
				sprKey = "MailCategoryNews";//お知らせ
				break;
			case MailMessageType.Bond:
				sprKey = "MailCategoryBond";//絆
				break;
			case MailMessageType.RescueThank:
				sprKey = "MailCategoryRescue";//救助
				break;

			case MailMessageType.TradeRequest:
				//募集開始
				sprKey = "MailCategoryTradeRequest";
				break;
			case MailMessageType.TradeEstablish:
				//募集成立
				sprKey = "MailCategoryTradeFormed";
				break;
		}

		MenuUtility.ChangeSpriteTexture(this.spriteCategory, sprKey);
		// The category icon only appears for received mail.
		this.spriteCategory.gameObject.SetActive( (type == Type.Receive) );

		// ネーム設定.
		float sx = -250;
		// Without the icon, the name group moves left from -250 to -360 to take its place.
		if(type != Type.Receive)
		{
			sx = -360;
		}

		MenuUtility.SetLocalPositionX( this.groupName, sx );

		//	///入力ボックス設定	///

		// 入力ボックス初期化.
		this.textBox.Init( InputTextBox.InputType.Mail );
		// 折り返す.
		this.textBox.SetWrapWidth( InputWrapWidth );

		// 作成タイプはカーソルを点滅させる.
		if( this.type != Type.Create )
		{
			// カーソルの点滅を無くす.
			this.textBox.SetCursorSwitchTime( 0.0f );
		}

		this.textBox.SetText( string.Empty );
		// Pushes the cleared text to the display at once, so a reused dialog does not show the
		// previous body before the caller sets a new one.
		this.textBox.UpdateText();

		string boxKey = "Box";//メール本文のみ

		if( type == Type.Create )
		{
			boxKey = "BoxEdit";//メール本文＋制限文字数
		}

		// Create mode uses the "BoxEdit" sprite, which has room for the character limit; both
		// sprites are sized 690 by 310.
		MenuUtility.ChangeSpriteTexture(this.spriteBox, boxKey, 690, 310);

		//送信中のメッセージ更新
		RenewInputCharaNum();

		// The object is only activated after all settings are in place.
		this.gameObject.SetActive( true );

		_Log.W("MenuMailDialog.Init() E");
	}

	//------------------------------------------------------------------------------
	// 送信中のメッセージ更新
	//------------------------------------------------------------------------------
	private void Update()
	{
		// While the tween object is active, the count and the send button are recalculated every
		// frame; RenewInputCharaNum itself returns early outside Create mode.
		if( !this.tween.gameObject.activeSelf )return;

		RenewInputCharaNum();//文字数更新
	}

	//------------------------------------------------------------------------------
	// ドラッグパネルの位置調整.
	//------------------------------------------------------------------------------
	private void LateUpdate()
	{
		if( this.textBox != null )
		{
			// A change in bar size means the body's content height changed, for example after text
			// was set or typed.
			float barSize = this.draggablePanel.verticalScrollBar.barSize;
			// Changes of 0.1 or less are ignored: going from 1.0 to 0.95 is left alone, while
			// going from 1.0 to 0.6 moves the scroll position.
			if( Math.Abs( barSize - this.barSizeBak ) > 0.1 )
			{
				float tgtValue = 0.0f;
				if( this.draggablePanel.shouldMoveVertically )
				{
					tgtValue = 1.0f;
				}
				// Moving to the middle first means the next assignment is a real change of value
				// even when the bar is already at the target.
				this.draggablePanel.verticalScrollBar.value = 0.5f;	// 一回真ん中に.
				this.draggablePanel.verticalScrollBar.value = tgtValue;
			}
			// Stored on every frame, so the next frame compares against the latest size and not
			// against the size at the last move.
			this.barSizeBak = barSize;
		}
	}

	//------------------------------------------------------------------------------
	// 表示リクエスト.
	//------------------------------------------------------------------------------
	public void ReqDispIn()					{ ReqDisp( true ); }				// 表示リクエスト.
	public void ReqDispIn(float addDelay)	{ ReqDisp( true , addDelay ); }		// 表示リクエスト.
	public void ReqDispOut()				{ ReqDisp( false ); }				// 表示リクエスト.
	public void ReqDispOut(float addDelay)	{ ReqDisp( false , addDelay ); }	// 表示リクエスト.
	public void ReqDisp( bool blIn )		{ ReqDisp( blIn , 0.0f ); }			// 表示リクエスト.
	public void ReqDisp( bool blIn, float addDelay )
	{
		// Unlike the other dialogs, showing this one does not open the keyboard here; in Create
		// mode OnMenuTweenEndIn does that once the tween finishes.
		tween.ReqDisp( blIn , addDelay );
	}

	//------------------------------------------------------------------------------
	// 表示終了を返す.
	//------------------------------------------------------------------------------
	public bool IsDispInEnd(){ return( this.tween.IsDispInEnd() ); }
	
	//------------------------------------------------------------------------------
	// 出現終了を返す.
	//------------------------------------------------------------------------------
	public bool IsDispOutEnd(){ return( this.tween.IsDispOutEnd() ); }

	//------------------------------------------------------------------------------
	// 送信中の文字数更新.
	//------------------------------------------------------------------------------
	private void RenewInputCharaNum()
	{
		//送信用表示の時のみ文字数更新
		if(this.type != Type.Create)return;

		// Only runs in Create mode, so the info label keeps the date in the other modes.
		int inputNum = textBox.GetCharaNum();

		// Remaining characters: with 100 typed this gives 108 - 100 = 8, and with 110 it gives -2,
		// which is shown in red.
		int displayNum = InputCharaNumMax - inputNum;
	
		string msg = "" + displayNum;

		//文字数超過
		if(displayNum < 0)
		{
			//赤くする
			msg = MenuUtility.TextColorRed + msg;
		}

		// The remaining count, coloured red when negative, is filled into the localized info text.
		this.labelInfo.text = MenuUtility.GetText("C_MENU_MAIL_DIALOG_CREATE_INFO" , msg );

		
		//送信ボタンの有効無効化
		bool actionEnable = true;

		//一文字も入力されてない||文字数超過
		if(inputNum == 0 || displayNum < 0)
		{
			//押せないにする
			actionEnable = false;
		}
		
		// The send button is disabled for an empty body (0 characters) and for any negative count,
		// so only 1 to 108 characters can be sent.
		MenuUtility.ButtonSpriteEnable(spriteButtonAction	, actionEnable );
	}

	//------------------------------------------------------------------------------
	// 終了前に呼ばれる
	//------------------------------------------------------------------------------
	internal void ResultReset()
	{
		// Puts result back to None so IsEnd returns false again and the dialog can be reused.
		this.result = Result.None;
	}

	//------------------------------------------------------------------------------
	// 返信：作成ダイアログを開く
	//------------------------------------------------------------------------------
	internal IEnumerator RunReceive()
	{
		_Log.W("MenuMailDialog.RunReceive() S");

		//操作を止める
		MenuContentBase nowContent = MenuUtility.GetNowMenuContent();

		// Stops input on the current content for the whole switch between dialogs; RetControl at
		// the end gives it back. This assumes a current content exists.
		nowContent.SetControl(false);

		//ダイアログを閉じる
		ReqDispOut();

		//アウトのターンが終わるまで待つ
		while( !IsDispOutEnd() )yield return 0;

		//送信作成ダイアログ設定
		nowContent.MailDialogCreate();
		// MailDialogCreate is expected to leave the new dialog in mailCreateDialog; it is set up
		// for the same user before it is shown.
		MenuMailDialog sendDialog = nowContent.mailCreateDialog;
		sendDialog.InitCreate( this.GetUserId() , this.GetUserName() );

		// Waits one frame after setup before starting the show tween.
		yield return 0;

		//イン表示
		sendDialog.ReqDispIn();

		//インのターンが終わるまで待つ
		while( !sendDialog.IsDispInEnd() )yield return 0;

		// Control returns only after the create dialog has finished its show tween. This dialog's
		// result stays None.
		nowContent.RetControl();

		_Log.W("MenuMailDialog.RunReceive() E");
	}

	//------------------------------------------------------------------------------
	// 送信作成ダイアログからのメール送信
	//------------------------------------------------------------------------------
	internal IEnumerator RunSend()
	{
		_Log.W("MenuMailDialog.RunSend() S");
		
		//操作を止める
		MenuContentBase nowContent = MenuUtility.GetNowMenuContent();
		
		//動かさないように
		nowContent.SetControl(false);
		
		//メール本文チェック
		bool isMailBodyOk = true;
		
		// mailBody goes through both checks in turn: the space check first, then the check for
		// characters that may not be used, each writing its output back into mailBody.
		string mailBody = GetText();

		//送信文のスペースを置換する
		if(MenuUtility.SendTextReplaceSpace( mailBody ,ref mailBody , "*" ) == false)
		{
			//文章が変更されました、確認してください
			string desc = MenuUtility.GetText( "C_MENU_MAIL_DIALOG_CREATE_ERROR_SPACE" );
			
			// When the space check reports a change, the player is told, and the edited text is
			// written back to the box so it can be checked before trying again.
			MenuSimpleDialog dialog = MenuSimpleDialog.Create( desc );
			
			yield return 0;

			yield return StartCoroutine( MenuSimpleDialog.RunDisp( dialog ) );
			
			MenuUtility.Destroy( dialog.gameObject );
			
			// Puts the replaced text into the box and marks the body as not OK, so this attempt
			// sends nothing.
			SetText(mailBody);
			
			//メール不許可エラーフラグ立て
			isMailBodyOk= false;
		}

		//使用禁止文字を置換する
		if(MenuUtility.SendTextReplaceDisabledChara( mailBody , ref mailBody , "*" ) == false)
		{
			//文章が変更されました、確認してください
			string desc = MenuUtility.GetText( "C_MENU_MAIL_DIALOG_CREATE_ERROR_UNUSABLE" );
			
			// Same handling as the space check, for characters that may not be used.
			MenuSimpleDialog dialog = MenuSimpleDialog.Create( desc );
			
			yield return 0;

			yield return StartCoroutine( MenuSimpleDialog.RunDisp( dialog ) );
			
			MenuUtility.Destroy( dialog.gameObject );
			
			SetText(mailBody);
		
			//メール不許可エラーフラグ立て
			isMailBodyOk= false;
		}

		// Non stands for no outcome from sending; it stays Non when the body failed a check.
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

		//メール本文OK？
		if( isMailBodyOk == true)
		{
			// 確認メッセージを作る.
			string strConfirm = MenuUtility.GetText("C_MENU_MAIL_DIALOG_SEND_CONFIRM" , GetUserName() );
			string strSuccess = MenuUtility.GetText("C_MENU_MAIL_DIALOG_SEND_SUCCESS" , GetUserName() );
			string strError = MenuUtility.GetText("C_MENU_MAIL_DIALOG_SEND_ERROR" , GetUserName() );

			// メール送信メッセージ.
			MessageMailSend msg = new MessageMailSend(
				GetUserId()
				, MailMessageType.Normal
				, GetText() ,null
			);

			// 送信する.
			yield return StartCoroutine(
				MenuMessage.Run(msg , MenuMessage.ErrorAction.Cont
					, MenuSimpleDialog.Type.OkCancel	, strConfirm	// メッセージ確認用ウインドウ
					, MenuSimpleDialog.Type.Ok			, strSuccess	// メッセージ成功時のウインドウ
					, MenuSimpleDialog.Type.Ok			, strError		// メッセージエラー時のウインドウ
					, delegate( MessageResultCodeUtility.AfterExpectAction _afterAction )
					{
						// The callback is the only way the outcome of MenuMessage.Run reaches this
						// coroutine.
						msgAfterAction = _afterAction;
					}
				)
			);


			// 成功なら、成功演出がされるのでこちらが終了させる.
			if(msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
			{
				// On success this dialog also slides out, and the coroutine waits for that before
				// giving control back.
				ReqDispOut();
				while( IsDispOutEnd() == false )
				{
					yield return 0;
				}
			}
		}

		// Control is handed back on every path, including when the body failed a check.
		nowContent.RetControl();

		//本体も帰る
		if(msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			// Success ends the dialog. Any outcome other than Success or Non gives Failure, and
			// Non leaves result at None, so the dialog stays open.
			this.result = Result.Success;
		}
		//失敗
		else if(msgAfterAction != MessageResultCodeUtility.AfterExpectAction.Non)
		{
			this.result = Result.Failure;
		}

		_Log.W("MenuMailDialog.OnClickMenuMailDialogButtonSend() E");
	}

	//------------------------------------------------------------------------------
	// 戻るを押してこの画面から出て行く
	//------------------------------------------------------------------------------
	internal IEnumerator RunBack()
	{
		_Log.W("MenuMailDialog.RunBack() S");
		
		//操作を止める
		MenuContentBase nowContent = MenuUtility.GetNowMenuContent();
		
		//動かさないように
		nowContent.SetControl(false);
		
		// Reading a mail, or writing one with an empty body, closes without asking.
		bool blReturn = true;

		//作成モード時は入力した場合にキャンセルしても良いか確認
		if(	this.GetDialogType() == MenuMailDialog.Type.Create)
		{
			//空文字と違いました
			if( string.Compare( this.GetText() , string.Empty ) != 0 )
			{
				//破棄しても良いか？
				string strConfirm = MenuUtility.GetText("C_MENU_MAIL_DIALOG_CREATE_WARNING_BACK" );

				// A non-empty draft asks the player with a NoYes dialog before it is thrown away.
				MenuSimpleDialog dialog = MenuSimpleDialog.Create( MenuSimpleDialog.Type.NoYes , strConfirm );

				yield return 0;

				//NoYesメッセージ
				yield return StartCoroutine( MenuSimpleDialog.RunDisp( dialog ) );

				//Noである。ダイアログ表示継続
				if(dialog.result == MenuSimpleDialog.Result.Button1)
				{
					// Button1 is the No answer: the dialog stays open and result stays None.
					blReturn = false;
				}

				
				MenuUtility.Destroy( dialog.gameObject );

			}
		}


		//閲覧か、確認OKの場合
		if( blReturn == true )
		{
			//ダイアログを閉じる
			ReqDispOut();
			
			//アウトのターンが終わるまで待つ
			while( !IsDispOutEnd() )yield return 0;
		}
		
		// Control is handed back after the closing tween, or straight away when the player chose
		// to stay.
		nowContent.RetControl();

		if( blReturn == true )
		{
			// Cancel is only set once the dialog has actually closed.
			this.result = Result.Cancel;
		}

		_Log.W("MenuMailDialog.RunBack() E");
	}

	//------------------------------------------------------------------------------
	// 入力時にテキストにキャレットを付ける為、表示演出が終わったタイミングで開く
	//------------------------------------------------------------------------------
	internal void OnMenuTweenEndIn()
	{
		_Log.W("MenuMailDialog.OnMenuTweenEndIn() S");

		// Only Create mode takes text input, so the keyboard is opened only there, after the show
		// tween has finished.
		if(this.type != Type.Create)return;
		
		//キーボードを開く。
		this.textBox.OpenKeyboard();
		
		_Log.W("MenuMailDialog.OnMenuTweenEndIn() E");
	}

	//------------------------------------------------------------------------------
	// メール本文クリック.
	//------------------------------------------------------------------------------
	internal void OnClickBox()
	{
		_Log.W("MenuMailDialog.OnClickBox() S");

		// In the read-only modes a click on the body does nothing.
		if(this.type != Type.Create)return;
 
		this.textBox.OpenKeyboard();
		
		_Log.W("MenuMailDialog.OnClickBox() E");
	}
	
	//------------------------------------------------------------------------------
	// 入力確定.
	//------------------------------------------------------------------------------
	internal void OnSubmit( string inputString )
	{
		_Log.W("MenuMailDialog.OnSubmit() S");
		
		_Log.W("MenuMailDialog.OnSubmit() E");
	}

	//------------------------------------------------------------------------------
	// ボタンアクションクリック.
	//------------------------------------------------------------------------------
	internal IEnumerator OnClickButtonAction()
	{
		//返信
		if( this.type == Type.Receive )
		{
			// Receive mode replies by opening a create dialog for the sender.
			yield return StartCoroutine(this.RunReceive());
		}
		//送信
		else if( this.type == Type.Create )
		{
			yield return StartCoroutine(this.RunSend());
		}
		else
		{
			// The remaining mode, Send, treats the action button like going back, although
			// InitDetail hides that button in Send mode.
			yield return StartCoroutine(this.RunBack());
		}
	}

	//------------------------------------------------------------------------------
	// ボタンキャンセルクリック.
	//------------------------------------------------------------------------------
	internal IEnumerator OnClickButtonCancel()
	{
		// Cancel always goes through RunBack, so a non-empty draft is confirmed first.
		yield return StartCoroutine(this.RunBack());
	}
}
