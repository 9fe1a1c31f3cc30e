/*
 * Builds a scrollable list of campaigns and, when an entry is tapped, opens a dialog where the
 * player types a serial ID that is sent to the server for that campaign. RunInit fills the list.
 * CoClickCampaignItem then drives the dialog as a coroutine that polls shared fields.
 * flg_dialog_move is set by the tween end callbacks and gates input until the dialog animation
 * finishes, while dialog_result is written by the decide and cancel tap handlers. RunSendSerial
 * stores its outcome in send_result, which the click coroutine reads once it returns, and Update
 * keeps the send button's sprite in step with the input length.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
internal sealed class SerialIdInputContentSubSelect : MenuContentSubBase
{
	/// <summary>
	/// RenewInputCharaNum greys out the send button once the entered count goes past this value.
	/// </summary>
	internal static readonly int InputCharaNumMax = 16;		// 入力最大文字数

	[SerializeField]
	private InputTextBox inputSereal;		// シリアルID　テキスト入力欄
	[SerializeField]
	private GameObject serialDialog;		// シリアルIDダイアログ
	[SerializeField]
	private MenuTween tweenDialog;			// シリアルIDダイアログ
	[SerializeField]
	private MenuTween tweenMenuAll;			// キャンパニーリスト全体
	[SerializeField]
	private UILabel titleLabel;				// シリアルIDダイアログタイトルラベル
	[SerializeField]
	private UILabel infoLabel;				// シリアルID説明ラベル
	[SerializeField]
	private GameObject errorDialog;			// エラーダイアログ
	[SerializeField]
	private GameObject resultDialog;		// 成功ダイアログ
	[SerializeField]
	private UISprite spriteButton1;			// ボタン1（OK）
	[SerializeField]
	private CampaignRecord CampaignRecordPrefab;

	private CampaignData[]			_campaignData;
	/// <summary>
	/// 0 while waiting for a choice, 1 after OK (OnTapDecide), -1 after cancel (OnTapCancel);
	/// CoClickCampaignItem polls it and resets it to 0 before and after each dialog.
	/// </summary>
	private int						dialog_result = 0;								/**< ダイアログ受諾   */
	/// <summary>
	/// 0 on success, -1 when the request failed or the server returned a non-success code;
	/// RunSendSerial writes it and CoClickCampaignItem reads it after that routine finishes.
	/// </summary>
	private int						send_result = 0;								/**< 送信成否   */
	/// <summary>
	/// Set false when the dialog starts opening and true by the tween end callbacks; the tap
	/// handlers, Update and OpenKeyboard ignore input while it is false.
	/// </summary>
	private bool					flg_dialog_move = false;						// ダイアログ移動完了


	/// <summary>
	/// Passed to SetWrapWidthToFullChar each time the dialog is opened.
	/// </summary>
	private readonly int			InputWrapWidth = 490;							// 入力折り返し幅


	//==============================================
	// メソッド
	//==============================================

	/**
	 *	初期化
	 */
	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine( base.RunInit() );


		// キャンペーンリストの初期化
		_campaignData = CampaignDatabase.AllDataToArray;

		// リストコンテナの作成
		yield return StartCoroutine( RunRecordListInit( gameObject, 100.0f ) );

		// 表示対象のキャンペーンを決める
		for (int i=0; i<_campaignData.Length; i++)
		{
			// 非表示の項目は表示しない
			if ((GameManager.ServerTime.CompareTo(_campaignData[i].startAt) < 0) || (GameManager.ServerTime.CompareTo(_campaignData[i].endAt) >= 0))
			{
				// A campaign outside its [startAt, endAt) window is dropped only when hide is
				// nonzero. For example, with ServerTime after endAt and hide = 0, the entry is
				// still created and listed.
				if (_campaignData[i].hide != 0)
				{
					// 現在日時外
					continue;
				}
			}

			// 項目生成
			GameObject objCampaignRecord = Instantiate( CampaignRecordPrefab.gameObject ) as GameObject;
			objCampaignRecord.SetActive( true );

			// リストへ追加
			recordListOutside.AddRecord( objCampaignRecord );

			// The record keeps the campaign data; CoClickCampaignItem later reads it back through
			// record.record.
			CampaignRecord record	= objCampaignRecord.GetComponent<CampaignRecord>();
			record.Init( gameObject, _campaignData[i] );
		}

		// 項目がないときの文字列指定（MasterDataでは非使用）
		string strNone = MenuUtility.GetText( "C_MENU_QUESTJOURNAL_LIST_EMPTY" );
		// This text is used when the loop above added no records.
		recordListOutside.SetStringRecordNone( strNone );

		// テキストを入力
		inputSereal.Init( InputTextBox.InputType.SerialID );

		// メニューIN（一番最後が良い）
		tweenMenuAll.ReqDispIn();
	}


	/**
	 *	終了開始
	 */
	internal override IEnumerator RunEnd()
	{
		// The list's out-tween is requested before the base end routine is awaited.
		tweenMenuAll.ReqDispOut();

		yield return StartCoroutine( base.RunEnd() );
	}


	/**
	 *	廃棄
	 */
	public void OnDestroy()
	{
		CampaignRecordPrefab = null;
	}


	/**
	 *	更新
	 */
	void Update()
	{
		// シリアルIDのダイアログが閉じてる
		if (!tweenDialog.gameObject.activeSelf) return;

		// ダイアログの開閉中
		if (!flg_dialog_move) return;

		// Runs each frame only while the dialog is active and not animating, so the send button
		// tracks the current input length.
		RenewInputCharaNum();
	}


	/**
	 *	入力文字数テキストの更新
	 */
	void RenewInputCharaNum()
	{
		// While the dialog is still moving the count stays 0, so the button remains disabled
		// during the animation.
		int num = 0;		// 現在の入力文字数
		if (flg_dialog_move)
		{
			// 入力完了
			num = inputSereal.GetCharaNum();
		}

		// 残り文字数
		int remain = InputCharaNumMax - num;

		// 送信可能判定
		bool can_send = true;

		// 文字数が0文字かInputCharaNumMaxを超えるなら送信不可
		if ((num == 0) || (remain < 0))
		{
			// With a maximum of 16: 0 characters disables the button, 16 gives remain 0 and
			// enables it, and 17 gives remain -1 and disables it.
			can_send = false;
		}

		// 送信ボタンのスプライトを更新
		MenuUtility.ButtonSpriteEnable( spriteButton1, can_send );
	}


	/**
	 *	スクロールバー
	 */
	public void setScrollbar()
	{
	}


	/**
	 *	アイテムタップ
	 */
	internal void OnClickCampaignItem( GameObject obj )
	{
		// Starts the coroutine so the tap callback itself can return immediately.
		StartCoroutine( CoClickCampaignItem( obj ) );
	}


	/**
	 *	アイテムタップ
	 */
	internal IEnumerator CoClickCampaignItem( GameObject go )
	{
		CampaignRecord record					= go.GetComponent<CampaignRecord>();
		CampaignData campaignData				= record.record;

		// A disabled record only beeps, and no dialog opens.
		if (record.Disable)
		{
			// シリアルID入力不可
			SoundUtility.PlaySE( "MENU_SYSTEM_BEEP" );

			// タップへ戻す
			yield break;
		}

		// タップ
		SoundUtility.PlaySE( "MENU_SYSTEM_OK" );

		// 実行結果初期化
		dialog_result = 0;

		// ダイアログを開いている間はタッチを受け付けない様する
		flg_dialog_move = false;

		// ダイアログを表示
		serialDialog.SetActive( true );

		// ラベルのセット
		titleLabel.text = campaignData.name;
		// The title comes from the campaign name and the body from the localized input prompt.
		infoLabel.text = MenuUtility.GetText( "C_MENU_SERIAL_ID_INPUT_MSG" );

		// 入力欄の折り返し幅変更（全角文字で基準値を指定）
		inputSereal.SetWrapWidthToFullChar( InputWrapWidth );

		// 入力欄のテキストを初期化
		inputSereal.SetText( "" );
		// The field is cleared on every open, so each campaign starts with empty input.
		inputSereal.UpdateText();

		// 残り入力文字数の更新
		RenewInputCharaNum();

		// ダイアログ開く
		tweenDialog.ReqDispIn();

		// ダイアログ移動が完了するまでタッチを拒否
		while (flg_dialog_move != true)
		{
			// Waits for OnMenuTweenEndIn to set the flag; OK and cancel taps are ignored until
			// then.
			yield return 0;
		}

		// ダイアログの結果待ち
		while (dialog_result == 0)
		{
			// Polls once per frame until OnTapDecide or OnTapCancel sets a nonzero value.
			yield return 0;
		}

		// OKを押されたか判定
		if (dialog_result == 1)
		{
			Debug.Log( "Serial=" + inputSereal.GetText() );

			// サーバに送信
			yield return StartCoroutine( RunSendSerial( campaignData.id, inputSereal.GetText() ) );

			Debug.Log( "send_result=" + send_result );

			// 送信結果判定
			if (send_result == 0)
			{
				// 送信成功
				// ダイアログ
				string strMessageSuccess = MenuUtility.GetText( "C_MENU_SERIAL_ID_SUCCESS" );
				// Only a successful send shows this dialog; on failure send_result is -1 and
				// nothing more is shown here.
				yield return StartCoroutine( RunDispDialog( strMessageSuccess ) );
			}
		}
		else
		{
			// キャンセル
			Debug.Log( "Cancel" );
		}

		// 実行結果初期化
		dialog_result = 0;

		// ダイアログを閉じる
		tweenDialog.ReqDispOut();

		// ダイアログを完全に閉じきるまでタッチを拒否
		while (flg_dialog_move != true)
		{
			// The coroutine ends only after the flag is true.
			yield return 0;
		}
	}


	/**
	 *	ダイアログ表示
	 */
	internal IEnumerator RunDispDialog(string textCodeSuccess)
	{
		// 戻るダイアログを生成
		MenuSimpleDialog dialog = MenuSimpleDialog.Create( MenuSimpleDialog.Type.Back, textCodeSuccess );
		yield return 0;	// フレーム進めないとアタッチがされず、子に自身が含まれないと判定される

		yield return StartCoroutine( MenuSimpleDialog.RunDisp( dialog ) );

		// The dialog object is destroyed once RunDisp has returned.
		MenuUtility.Destroy( dialog.gameObject );
	}


	//==============================================
	// イベント
	//==============================================

	/**
	 *	決定ボタンタップ
	 */
	void OnTapDecide()
	{
		// The sound plays even when the tap is ignored because the dialog is still moving.
		Debug.Log ("**OnTapDecide()");

		// タップ
		SoundUtility.PlaySE( "MENU_SYSTEM_OK" );

		// ダイアログ移動が完了したかの判定
		if (!flg_dialog_move) return;

		// タップを判定
		dialog_result = 1;			// 決定
	}


	/**
	 *	キャンセルボタンタップ
	 */
	void OnTapCancel()
	{
		Debug.Log ("**OnTapCancel()");
		
		// タップ
		SoundUtility.PlaySE( "MENU_SYSTEM_OK" );
		
		// ダイアログ移動が完了したかの判定
		if (!flg_dialog_move) return;
		
		// タップを判定
		dialog_result = -1;			// キャンセル

	}


	/**
	 *	シリアルID入力欄選択
	 */
	void OpenKeyboard()
	{
		// ダイアログ移動が完了したかの判定
		if (!flg_dialog_move || dialog_result != 0) return;

		// キーボードオープン
		inputSereal.OpenKeyboard();
	}


	/**
	 *	ソフトウェアキーボード決定通知
	 */
	void OnSubmit()
	{
		// Only logs the submitted text; sending is triggered through OnTapDecide.
		Debug.Log ("**OnSubmit()");
		Debug.Log ("text=" + inputSereal.GetText());
	}


	/**
	*	エラーダイアログ終了
	*/
	void OnTapErrorOk()
	{
		Debug.Log ("**OnTapErrorOk()");
		SoundUtility.PlaySE("MENU_SYSTEM_OK");
		
		// エラーダイアログを閉じる
		if (errorDialog != null) {
			// Hides the dialog that RunSendSerial shows on a non-success result code.
			errorDialog.gameObject.SetActive (false);
		}
	}
	

	/**
	 *	成功ダイアログ終了
	 */
	void OnTapResultOk()
	{
		Debug.Log ("**OnTapResultOk()");
		SoundUtility.PlaySE("MENU_SYSTEM_OK");
		
		if (resultDialog != null) {
			// 成功ダイアログを閉じる
			resultDialog.gameObject.SetActive (false);
		}
	}


	/**
	 *	登場完了
	 */
	void OnMenuTweenEndIn()
	{
		// Both tween end callbacks set the same flag, so it marks the end of any dialog animation,
		// opening or closing.
		flg_dialog_move = true;
	}


	/**
	 *	退場完了
	 */
	void OnMenuTweenEndOut()
	{
		flg_dialog_move = true;
	}


	/**
	 *	シリアルID送信
	 */
	internal IEnumerator RunSendSerial(int campaign, string serial)
	{
		// Starts as success; only the two failure branches below overwrite it.
		send_result = 0;		// 送信成否:送信成功

		// Clears any stored result code so the check below reads this request's code.
		MessageCampaignActivateSerial.ClearResultCode();

		MessageCampaignActivateSerial.MessageSendData sendData = new MessageCampaignActivateSerial.MessageSendData();
		sendData.campaign_id = campaign;
		sendData.serial_id = serial;
		MenuMessageBase msg = new MessageCampaignActivateSerial( sendData, null );
		yield return StartCoroutine( MenuMessage.Run( msg, MenuMessage.ErrorAction.Cont ) );
		
		// A failed API result or a connection error ends the routine with -1 without opening
		// errorDialog.
		if( !msg.apiResult || NetworkDefinition.isConnectError ) {

			send_result = -1;
			
			Debug.Log ("***通信失敗***");

			// 切断せず終了
			yield break;
		}

		Debug.Log ("***通信成功**");
		
		// エラーコードを取ったらそれを見て処理分岐
		if (MessageCampaignActivateSerial.GetResultCode () != MessageCampaignActivateSerial.ResultCode.SUCCESS)
		{
			// Reached when the request went through but the server's result code is not SUCCESS;
			// this is the only path that opens errorDialog.
			send_result = -1;
			
			Debug.Log ("***エラーコード帰る**");
			
			// エラーダイアログ（お詫び）
			if (errorDialog != null) {
				errorDialog.gameObject.SetActive (true);
			}
			
			// ここで終了
			yield break;
		}
	}


	/**
	 *	プレゼントアイテムの名前を取得
	 */
	private void GetDeliveryItemName(DeliveryItemData data, ref string strMessageD, ref string strMessageU)
	{
		// Fills two messages: strMessageD from where the delivery came from (source_id), and
		// strMessageU from the received item (category_id).
		Debug.Log( "ReceiptBoxContent.RunAddGiftItem() S data-id:" + data.id );

		strMessageD = string.Empty;

		switch( data.source_id )
		{
		case DeliveryItemSource.LoginBonus:	// ログインボーナス
			// ボーナスからの支給
			strMessageD = MenuUtility.GetText( "C_MENU_RECEIPTBOX_LOGIN_BONUS_MESSAGE" );
			break;
		case DeliveryItemSource.Trade:	// トレード
			// プレゼントが<color=8>{0}</color>さんから届いています！
			if( data.send_user_name != null ) {
				// A trade with no sender name leaves strMessageD empty.
				strMessageD = MenuUtility.GetText( "C_MENU_RECEIPTBOX_PRESENT_MESSAGE", data.send_user_name );
			}
			break;
		case DeliveryItemSource.InvitationAward:	// 招待報酬
			// ギルド「<color=2>{0}</color>」への招待が受理されました
			strMessageD = MenuUtility.GetText( "C_MENU_RECEIPTBOX_INVITE_MESSAGE" );
			break;
		case DeliveryItemSource.RaidAward:	// レイド報酬
			// 「<color=2>{0}</color>」に参加しました。
			strMessageD = MenuUtility.GetText( "C_MENU_RECEIPTBOX_PUNITIVE_WAR_MESSAGE" );
			break;
		case DeliveryItemSource.ClassAward:	// クラスアップ報酬
			// クラスアップボーナス
			strMessageD = MenuUtility.GetText( "C_MENU_RECEIPTBOX_PROMOTION_CLASS_MESSAGE" );
			break;
		case DeliveryItemSource.Compensation:	// 補償
			// 補償
			strMessageD = MenuUtility.GetText( "C_MENU_RECEIPTBOX_COMPENSATION_MESSAGE" );
			break;
		case DeliveryItemSource.Gacha:	// ガチャの交換
			strMessageD = MenuUtility.GetText( "C_MENU_RECEIPTBOX_GACHA_MESSAGE" );
			break;
		default:
			// An unknown source logs an error and leaves strMessageD empty.
			Debug.LogError("data.source_id:" + data.source_id );
			break;
		}

		int has_id = data.ownedCommonData.ItemData.id;
		long has_count;
		// System items take their count from user_system_item.amount; all other items use
		// ownedCommonData.Count.
		if (MenuUtility.IsItemSystem(data.ownedCommonData.ItemData))
		{
			has_count = data.user_system_item.amount;
		}
		else
		{
			has_count = data.ownedCommonData.Count;
		}
		string haveName = ItemDatabase.Get( has_id ).commonItemData.name;
		// Any category not matched below leaves strMessageU empty.
		strMessageU = string.Empty;

		// 表示する文言の指定
		switch( data.category_id )
		{
		case ItemCategory.System:
			// 【<color=8>{0}</color>】×<color=6>{1}</color>をプレゼントボックスから受け取りました！
			strMessageU = MenuUtility.GetText( "C_MENU_RECEIPTBOX_ITEM_MESSAGE_SYSTEM", haveName, has_count );
			break;
		case ItemCategory.Consumable:
			// 【<color=8>{0}</color>】×{1}をプレゼントボックスから受け取りました！
			strMessageU = MenuUtility.GetText( "C_MENU_RECEIPTBOX_ITEM_MESSAGE_CONSUMABLE", haveName, has_count );
			break;
		case ItemCategory.Equippable:
			EquippableItemCategory category_id = EquippableItemDatabase.Get( has_id ).category_id;

			// The WEAPON key is the fallback for any equippable category not matched below.
			string strMessageC = "C_MENU_RECEIPTBOX_ITEM_MESSAGE_WEAPON";	// 【<color=8>{0}</color>】をプレゼントボックスから受け取りました！

			if( category_id == EquippableItemCategory.Clothes ) {
				// 【<color=8>{0}</color>】をプレゼントボックスから受け取りました！
				strMessageC = "C_MENU_RECEIPTBOX_ITEM_MESSAGE_CLOTHES";
			} else if( category_id == EquippableItemCategory.Hat ) {
				// 【<color=8>{0}</color>】をプレゼントボックスから受け取りました！
				strMessageC = "C_MENU_RECEIPTBOX_ITEM_MESSAGE_HAT";
			} else if( category_id == EquippableItemCategory.Glasses ) {
				// 【<color=8>{0}</color>】をプレゼントボックスから受け取りました！
				strMessageC = "C_MENU_RECEIPTBOX_ITEM_MESSAGE_GLASSES";
			} else if( category_id == EquippableItemCategory.Mask ) {
				// 【<color=8>{0}</color>】をプレゼントボックスから受け取りました！
				strMessageC = "C_MENU_RECEIPTBOX_ITEM_MESSAGE_MASK";
			} else if( category_id == EquippableItemCategory.Ring ) {
				// 【<color=8>{0}</color>】をプレゼントボックスから受け取りました！
				strMessageC = "C_MENU_RECEIPTBOX_ITEM_MESSAGE_RING";
			} else if( category_id == EquippableItemCategory.Pendant ) {
				// 【<color=8>{0}</color>】をプレゼントボックスから受け取りました！
				strMessageC = "C_MENU_RECEIPTBOX_ITEM_MESSAGE_PENDANT";
			} else if( category_id == EquippableItemCategory.WeaponMaterial ) {
				// 【<color=8>{0}</color>】をプレゼントボックスから受け取りました！
				strMessageC = "C_MENU_RECEIPTBOX_ITEM_MESSAGE_WEAPON_MATERIAL";
			} else if( category_id == EquippableItemCategory.ClothesMaterial ) {
				// 【<color=8>{0}</color>】をプレゼントボックスから受け取りました！
				strMessageC = "C_MENU_RECEIPTBOX_ITEM_MESSAGE_CLOTHES_MATERIAL";
			}

			strMessageU = MenuUtility.GetText( strMessageC, haveName );
			break;
		case ItemCategory.Figure:
			// 【<color=8>{0}</color>】をプレゼントボックスから受け取りました！
			strMessageU = MenuUtility.GetText( "C_MENU_RECEIPTBOX_ITEM_MESSAGE_FIGURE", haveName );
			break;
		case ItemCategory.Ability:
			// 【<color=8>{0}</color>】をプレゼントボックスから受け取りました！
			strMessageU = MenuUtility.GetText( "C_MENU_RECEIPTBOX_ITEM_MESSAGE_ABILITY", haveName );
			break;
		case ItemCategory.Material:
			// 【<color=8>{0}</color>】×{1}をプレゼントボックスから受け取りました！
			strMessageU = MenuUtility.GetText( "C_MENU_RECEIPTBOX_ITEM_MESSAGE_MATERIAL", haveName, has_count );
			break;
		case ItemCategory.ItemSynthRecipe:
			// 【<color=8>{0}</color>】をプレゼントボックスから受け取りました！
			strMessageU = MenuUtility.GetText( "C_MENU_RECEIPTBOX_ITEM_MESSAGE_RECIPE_ITEM", haveName );
			break;
		case ItemCategory.House:
			// 【<color=8>{0}</color>】をプレゼントボックスから受け取りました！
			strMessageU = MenuUtility.GetText( "C_MENU_RECEIPTBOX_ITEM_MESSAGE_HOUSE", haveName );
			break;
		}
	}
}
