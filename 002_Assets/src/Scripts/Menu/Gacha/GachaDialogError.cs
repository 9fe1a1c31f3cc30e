/*
 * Error dialog shown when a gacha cannot be drawn. InitConsumeItemError lays out need and lack
 * rows for crystal or friend points, or a ticket message for any other item; InitDisplayTermError
 * shows a fixed out-of-period message. Both hide every group, tint the window by price category
 * and activate the dialog. They store errorType and the cancel callback, which the button handlers
 * read later. Cancel waits for the callback coroutine, then hides the dialog.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
internal class GachaDialogError : MonoBehaviour {
	/** ガチャ親画面. */
	[SerializeField]
	private GachaContent gachaContent;

	/** [モデル]ウィンドウのスプライト. */
	[SerializeField]
	private UISprite spriteWindow = null;

	/** [モデル]ヘッダーラベル. */
	[SerializeField]
	private UILabel labelTitle = null;

	/** [モデル]必要アイテムスプライト. */
	[SerializeField]
	private UISprite spriteNeedItemIcon = null;

	/** [モデル]不足アイテムスプライト. */
	[SerializeField]
	private UISprite spriteLackItemIcon = null;

	/** [モデル]必要アイテム名ラベル. */
	[SerializeField]
	private UILabel labelNeedItemName = null;

	/** [モデル]必要アイテム数ラベル. */
	[SerializeField]
	private UILabel labelNeedItemNum = null;

	/** [モデル]不足アイテム名ラベル. */
	[SerializeField]
	private UILabel labelLackItemName = null;

	/** [モデル]不足アイテム数ラベル. */
	[SerializeField]
	private UILabel labelLackItemNum = null;

	/** [モデル]不足メッセージラベル. */
	[SerializeField]
	private UILabel labelLackMessage = null;

	/** [モデル]必要グループ. */
	[SerializeField]
	private GameObject groupNeed;

	/** [モデル]不足グループ. */
	[SerializeField]
	private GameObject groupLack;
	
	/** [モデル]クリスタル購入ボタン. */
	[SerializeField]
	private GameObject groupButton1 = null;
	
	/** [モデル]プリペイドコードいれるボタン. */
	[SerializeField]
	private GameObject groupButton2 = null;

	/** [モデル]アイテム値グループ. */
	[SerializeField]
	private GameObject groupValue = null;

	/** [モデル]メッセージグループ. */
	[SerializeField]
	private GameObject groupMessage = null;

	/** [モデル]ショップボタン. */
	[SerializeField]
	private UISlicedSprite buttonShop = null;

	/** [モデル]ショップボタン購入不可を示すラベル. */
	[SerializeField]
	private UILabel labelShopDisable = null;

	/** エラーのタイプ. */
	private ErrorType errorType;

	/** クリスタルの購入が可能かどうか. true:可能, false:不可能 */
	private bool isEnableBuyCrystal;

	/** ガチャを引くときに足りないのかそれとも、ガチャトップの画面から利用する箇所かかどうか. */
	private bool isPlayGacha;

	/** キャンセルボタンを押したときに呼ばれる処理. */
	private OnClickCancel callbackOnCancel;

	/// <summary>
	/// The callback returns IEnumerator so that the cancel handler can wait for it with
	/// StartCoroutine.
	/// </summary>
	public delegate IEnumerator OnClickCancel();

	private enum ErrorType
	{
		/** 消費アイテムがないエラー */
		ConsumeItem,
		/** 有効期間外エラー */
		DisplayTerm,
	}

	/** 
	 * 消費アイテムが足りないエラーのパラメーターを設定.
	 * @param gacha_id 
	 * @param consumeItemId 
	 * @param price 
	 * @param ownNum 
	 * @param callback 
	 * @param isPlay 
	 */
	internal void InitConsumeItemError( int gacha_id, int consumeItemId, int price, int ownNum, OnClickCancel callback = null, bool isPlay = true )
	{
		// errorType, callbackOnCancel and isPlayGacha are read later by the button handlers.
		errorType = ErrorType.ConsumeItem;
		callbackOnCancel = callback;
		isPlayGacha = isPlay;

		//ウィンドウの色
		GachaData gd = Database<GachaDatabase, GachaData>.Get( gacha_id );
		// All optional groups are hidden first so that nothing from an earlier call stays visible;
		// each branch then enables only what it uses.
		groupButton1.SetActive( false );
		groupButton2.SetActive( false );
		groupValue.SetActive( false );
		groupMessage.SetActive( false );

		// Crystal gets orange, while friend point and every other category get the same red.
		if ( gd.price_category == GachaPriceCategory.Crystal ) {
			//スプライトに複数の色はセットされていない前提で手動で色指定
			spriteWindow.color = new Color( 0.6745098f, 0.4627451f, 0.09411765f ); //オレンジ色
		} else if ( gd.price_category == GachaPriceCategory.FriendPoint ) {
			//スプライトに複数の色はセットされていない前提で手動で色指定
			spriteWindow.color = new Color( 0.67058825f, 0.22745098f, 0.09411765f ); //赤色
		} else {
			//スプライトに複数の色はセットされていない前提で手動で色指定
			spriteWindow.color = new Color( 0.67058825f, 0.22745098f, 0.09411765f ); //赤色
		}

		this.gameObject.SetActive( true );

		// The crystal and friend-point branches lay out identically and differ only in texts, icon
		// and the button group they enable.
		if ( consumeItemId == GachaContent.CRYSTAL_ITEM_ID ) {
			groupValue.SetActive( true );

			labelTitle.text = MenuUtility.GetText( "C_MENU_CLISTALGACHA_ERROR_TITLE" );

			//クリスタルが足りない
			/**	アイテム値を入れるのに使うX位置. */
			float setPositionX = 0;
			//今の測定した位置にオブジェクトを移動
			MenuUtility.SetLocalPositionX( labelNeedItemName.gameObject, setPositionX );
			labelNeedItemName.text = MenuUtility.GetText( "C_MENU_CLISTALGACHA_ERROR_REQUIRED" );
			labelNeedItemName.RenewWH();
			// The running x advances by the label width, which is processedTextSize.x divided by
			// the label's x scale.
			setPositionX += labelNeedItemName.processedTextSize.x / labelNeedItemName.transform.localScale.x;

			MenuUtility.SetLocalPositionX( spriteNeedItemIcon.gameObject, setPositionX );
			spriteNeedItemIcon.spriteName = "IconCrystal";
			spriteNeedItemIcon.MakePixelPerfect();
			setPositionX += spriteNeedItemIcon.width;

			//アイテム名とアイテム数の間隔
			setPositionX += 25f;
			MenuUtility.SetLocalPositionX( labelNeedItemNum.gameObject, setPositionX );
			labelNeedItemNum.text = "" + price;
			labelNeedItemNum.RenewWH();
			setPositionX += labelNeedItemNum.processedTextSize.x / labelNeedItemNum.transform.localScale.x;


			float setPositionX2 = 0;
			MenuUtility.SetLocalPositionX( labelLackItemName.gameObject, setPositionX2 );
			labelLackItemName.text = MenuUtility.GetText( "C_MENU_CLISTALGACHA_ERROR_DEFECTIVE" );
			labelLackItemName.RenewWH();
			setPositionX2 += labelLackItemName.processedTextSize.x / labelLackItemName.transform.localScale.x;

			MenuUtility.SetLocalPositionX( spriteLackItemIcon.gameObject, setPositionX2 );
			spriteLackItemIcon.spriteName = "IconCrystal";
			spriteLackItemIcon.MakePixelPerfect();
			setPositionX2 += spriteLackItemIcon.width;

			//アイテム名とアイテム数の間隔
			setPositionX2 += 25f;
			MenuUtility.SetLocalPositionX( labelLackItemNum.gameObject, setPositionX2 );
			// The shortfall is price minus owned; for example, price 50 and 20 owned shows 30.
			labelLackItemNum.text = "" + ( price - ownNum );
			labelLackItemNum.RenewWH();
			setPositionX2 += labelLackItemNum.processedTextSize.x / labelLackItemNum.transform.localScale.x;


			//左右されぞれのSpriteとLabelの長さを判断して、左右の位置を調整
			if ( setPositionX == setPositionX2 ) {
				//それぞれの長さが同じなので、設定されているセンタリングで正しい位置
				MenuUtility.SetLocalPositionX( groupNeed, -setPositionX / 2 );
				MenuUtility.SetLocalPositionX( groupLack, -setPositionX2 / 2 );
			} else if ( setPositionX > setPositionX2 ) {
				//setPositionXのほうが長いので、Lackのところを右に(setPositionX - setPositionX2)だけずらす
				MenuUtility.SetLocalPositionX( labelLackItemNum.gameObject, labelLackItemNum.transform.localPosition.x + ( setPositionX - setPositionX2 ) );

				MenuUtility.SetLocalPositionX( groupNeed, -setPositionX / 2 );
				MenuUtility.SetLocalPositionX( groupLack, -setPositionX / 2 );
			} else {
				//setPositionX2のほうが長いので、Needのところを右に(setPositionX2 - setPositionX)だけずらす
				MenuUtility.SetLocalPositionX( labelNeedItemNum.gameObject, labelNeedItemNum.transform.localPosition.x + ( setPositionX2 - setPositionX ) );

				MenuUtility.SetLocalPositionX( groupNeed, -setPositionX2 / 2 );
				MenuUtility.SetLocalPositionX( groupLack, -setPositionX2 / 2 );
			}

			// Only the crystal branch enables groupButton1; the friend-point and ticket branches
			// enable groupButton2.
			groupButton1.SetActive( true );
		} else if ( consumeItemId == GachaContent.FRIENDPOINT_ITEM_ID ) {
			groupValue.SetActive( true );

			labelTitle.text = MenuUtility.GetText( "C_MENU_FPGACHA_ERROR_TITLE" );

			//フレンドポイントが足りない
			/**	アイテム値を入れるのに使うX位置. */
			float setPositionX = 0;
			//今の測定した位置にオブジェクトを移動
			MenuUtility.SetLocalPositionX( labelNeedItemName.gameObject, setPositionX );
			labelNeedItemName.text = MenuUtility.GetText( "C_MENU_FPGACHA_ERROR_REQUIRED" );
			labelNeedItemName.RenewWH();
			setPositionX += labelNeedItemName.processedTextSize.x / labelNeedItemName.transform.localScale.x;

			MenuUtility.SetLocalPositionX( spriteNeedItemIcon.gameObject, setPositionX );
			spriteNeedItemIcon.spriteName = "IconFriend";
			spriteNeedItemIcon.MakePixelPerfect();
			setPositionX += spriteNeedItemIcon.width;

			//アイテム名とアイテム数の間隔
			setPositionX += 25f;
			MenuUtility.SetLocalPositionX( labelNeedItemNum.gameObject, setPositionX );
			labelNeedItemNum.text = "" + price;
			labelNeedItemNum.RenewWH();
			setPositionX += labelNeedItemNum.processedTextSize.x / labelNeedItemNum.transform.localScale.x;


			float setPositionX2 = 0;
			MenuUtility.SetLocalPositionX( labelLackItemName.gameObject, setPositionX2 );
			labelLackItemName.text = MenuUtility.GetText( "C_MENU_FPGACHA_ERROR_DEFECTIVE" );
			labelLackItemName.RenewWH();
			setPositionX2 += labelLackItemName.processedTextSize.x / labelLackItemName.transform.localScale.x;

			MenuUtility.SetLocalPositionX( spriteLackItemIcon.gameObject, setPositionX2 );
			spriteLackItemIcon.spriteName = "IconFriend";
			spriteLackItemIcon.MakePixelPerfect();
			setPositionX2 += spriteLackItemIcon.width;

			//アイテム名とアイテム数の間隔
			setPositionX2 += 25f;
			MenuUtility.SetLocalPositionX( labelLackItemNum.gameObject, setPositionX2 );
			labelLackItemNum.text = "" + ( price - ownNum );
			labelLackItemNum.RenewWH();
			setPositionX2 += labelLackItemNum.processedTextSize.x / labelLackItemNum.transform.localScale.x;


			//左右されぞれのSpriteとLabelの長さを判断して、左右の位置を調整
			if ( setPositionX == setPositionX2 ) {
				//それぞれの長さが同じなので、設定されているセンタリングで正しい位置
				MenuUtility.SetLocalPositionX( groupNeed, -setPositionX / 2 );
				MenuUtility.SetLocalPositionX( groupLack, -setPositionX2 / 2 );
			} else if ( setPositionX > setPositionX2 ) {
				//setPositionXのほうが長いので、Lackのところを右に(setPositionX - setPositionX2)だけずらす
				MenuUtility.SetLocalPositionX( labelLackItemNum.gameObject, labelLackItemNum.transform.localPosition.x + ( setPositionX - setPositionX2 ) );

				MenuUtility.SetLocalPositionX( groupNeed, -setPositionX / 2 );
				MenuUtility.SetLocalPositionX( groupLack, -setPositionX / 2 );
			} else {
				//setPositionX2のほうが長いので、Needのところを右に(setPositionX2 - setPositionX)だけずらす
				MenuUtility.SetLocalPositionX( labelNeedItemNum.gameObject, labelNeedItemNum.transform.localPosition.x + ( setPositionX2 - setPositionX ) );

				MenuUtility.SetLocalPositionX( groupNeed, -setPositionX2 / 2 );
				MenuUtility.SetLocalPositionX( groupLack, -setPositionX2 / 2 );
			}

			groupButton2.SetActive( true );
		} else {
			// Any other item id gets a message listing the gacha's ticket items instead of the
			// need and lack rows.
			groupMessage.SetActive( true );

			// Event gachas name the consumed item in the title; every other category uses one
			// fixed ticket title.
			if ( gd.price_category == GachaPriceCategory.Event )
			{
				labelTitle.text = MenuUtility.GetText ( "C_MENU_EVENTGACHA_ERROR_TITLE",
				                                       new object[]{
					Database<ItemDatabase, ItemData>.Get( consumeItemId ).name
				});
			} else {
				labelTitle.text = MenuUtility.GetText( "C_MENU_TKGACHA_ERROR_TITLE" );
			}

			string ticket = "";
			//発行アイテム名取得
			if ( gd.ticket_1_id > 0 ) {
				// Each configured ticket becomes one line with a full-width space indent; with no
				// tickets, the string stays empty.
				ticket += "　" + Database<ItemDatabase, ItemData>.Get( gd.ticket_1_id ).name + "\n";
			}

			if ( gd.ticket_2_id > 0 ) {
				ticket += "　" + Database<ItemDatabase, ItemData>.Get( gd.ticket_2_id ).name + "\n";
			}

			labelLackMessage.text = MenuUtility.GetText( "C_MENU_TKGACHA_ERROR_MESSAGE",
				                                            new object[]{
					ticket
				}
			);
			labelLackMessage.RenewWH();
			float subsetPositionX = labelLackMessage.processedTextSize.x / labelLackMessage.transform.localScale.x;
			// The message group is centred by shifting it left by half of the message width.
			MenuUtility.SetLocalPositionX( groupMessage, -subsetPositionX / 2 );

			groupButton2.SetActive( true );
		}

		// A nonzero constant enables the shop. Otherwise the shop button is greyed and the
		// disabled label is shown. This check runs for every consume-item branch.
		this.isEnableBuyCrystal = ( Database<GameConstantDatabase, GameConstantData>.Get( "ENABLE_BUY_CRYSTAL" ).IntValue != 0 );
		if ( !this.isEnableBuyCrystal ) {
			//購入ができないときは購入できませんを表示してボタンの色を濃くする
			buttonShop.color = new Color( 0.5f, 0.5f, 0.5f, 1f );
			labelShopDisable.gameObject.SetActive( true );
			labelShopDisable.text = MenuUtility.GetText( "C_MENU_GACHA_DISABELE_SHOP" );
			labelShopDisable.RenewWH();
		} else {
			labelShopDisable.gameObject.SetActive( false );
		}

		labelTitle.RenewWH();
	}

	/** 
	 * 有効期間エラーを表示
	 * @param gacha_id 
	 * @param callback 
	 */
	internal void InitDisplayTermError( int gacha_id, OnClickCancel callback )
	{
		// isPlayGacha and isEnableBuyCrystal are left as they were; the crystal button reads them
		// only for ConsumeItem.
		errorType = ErrorType.DisplayTerm;
		callbackOnCancel = callback;

		//ウィンドウの色
		GachaData gd = Database<GachaDatabase, GachaData>.Get( gacha_id );
		groupButton1.SetActive( false );
		groupButton2.SetActive( false );
		groupValue.SetActive( false );
		groupMessage.SetActive( false );

		if ( gd.price_category == GachaPriceCategory.Crystal ) {
			//スプライトに複数の色はセットされていない前提で手動で色指定
			spriteWindow.color = new Color( 0.6745098f, 0.4627451f, 0.09411765f ); //オレンジ色
		} else if ( gd.price_category == GachaPriceCategory.FriendPoint ) {
			//スプライトに複数の色はセットされていない前提で手動で色指定
			spriteWindow.color = new Color( 0.67058825f, 0.22745098f, 0.09411765f ); //赤色
		} else {
			//スプライトに複数の色はセットされていない前提で手動で色指定
			spriteWindow.color = new Color( 0.67058825f, 0.22745098f, 0.09411765f ); //赤色
		}

		this.gameObject.SetActive( true );

		groupMessage.SetActive( true );
		labelTitle.text = MenuUtility.GetText( "C_MENU_GACHA_NOTACCEPT_ERROR_TITLE" );
		labelLackMessage.text = MenuUtility.GetText( "C_MENU_GACHA_NOTACCEPT_ERROR_MESSAGE" );
		labelLackMessage.RenewWH();
		float subsetPositionX = labelLackMessage.processedTextSize.x / labelLackMessage.transform.localScale.x;
		MenuUtility.SetLocalPositionX( groupMessage, -subsetPositionX / 2 );
		groupButton2.SetActive( true );
		// The shop-disabled label is hidden here whatever the constant says.
		labelShopDisable.gameObject.SetActive( false );
		labelTitle.RenewWH();
	}

	/** 
	 * キャンセルボタンを押したときに呼ばれる.
	 */
	private void OnClickShareCancelButton()
	{
		// Running the handler as a coroutine lets the cancel callback span frames before the
		// dialog hides.
		StartCoroutine( this.OnClickShareCancelButtonCoroutine() );
	}

	private IEnumerator OnClickShareCancelButtonCoroutine()
	{
		// キャンセルボタンが押されたときに渡された処理を行う
		if ( callbackOnCancel != null ) {
			// The dialog stays active until the callback finishes; with no callback it hides at
			// once.
			yield return StartCoroutine( callbackOnCancel() );
		}

		//ダイアログを非表示
		this.gameObject.SetActive( false );
	}

	/** 
	 * OKボタンを押したら、cristal＋で購入ページに移動.
	 */
	private void OnClickShareCrystalButton()
	{
		// For ConsumeItem with buying enabled, the dialog hides and the parent opens the shop with
		// isPlayGacha. With buying disabled nothing happens and the dialog stays open. DisplayTerm
		// only logs an error.
		switch ( errorType ) {
		case ErrorType.ConsumeItem:
			if ( this.isEnableBuyCrystal ) {
				//ダイアログを非表示
				gameObject.SetActive( false );
				gachaContent.OnClickGoShop( isPlayGacha );
			}
			break;

		case ErrorType.DisplayTerm:
			Debug.LogError( "GachaDialogError : 想定しないダイアログでクリスタル購入ボタンが押されました errorType:" + errorType );
			break;
		}
	}
}
