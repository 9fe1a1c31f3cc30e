/*
 * Shows a confirmation dialog for a Looks change, or for the profile and item-box flows, driven by
 * the static Run coroutine. Run loads the prefab, calls Init to work out the cost and fill labels
 * and buttons, then plays the show tween. It then polls status until a button coroutine moves it
 * off Exec, passes that status to the caller's callback, and destroys the dialog. Each button
 * coroutine blocks input while it runs: in LooksChange mode through the isControl flag, otherwise
 * through SetControl on the current menu content. It hides or swaps the panel with menuTween and
 * reports to eventTarget via SendMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks変更ダイアログ追加コンテンツ.
/// </summary>
[System.SerializableAttribute]
internal sealed class LooksChangeDialogAdditionalContent : MonoBehaviour, IMenuDisp
{
	/// <summary>
	/// All showing and hiding goes through this tween, and every wait loop in this class polls its
	/// IsDispInEnd or IsDispOutEnd.
	/// </summary>
	[SerializeField]
	MenuTween menuTween = null;
	[SerializeField]
	UILabel labelTitle = null;
	[SerializeField]
	ItemIconSetter itemIcon = null;
	[SerializeField]
	UILabel labelName = null;
	[SerializeField]
	UILabel labelDescription = null;
	/// <summary>
	/// groupInfo holds the before/after owned counts used in LooksChange mode; groupInfoConfirmOnly
	/// holds the single message used by the other call types.
	/// </summary>
	[SerializeField]
	private GameObject groupInfo = null;
	[SerializeField]
	private GameObject groupInfoConfirmOnly = null;
	[SerializeField]
	UILabel labelInfoTitle = null;
	[SerializeField]
	UILabel labelInfoDescription = null;
	[SerializeField]
	UILabel labelInfoValueBefore = null;
	[SerializeField]
	UILabel labelInfoValueAfter = null;
	[SerializeField]
	private UISprite labelInfoArrow = null;
	[SerializeField]
	UISprite spriteInfoMoneyMarkBefore = null;
	[SerializeField]
	UISprite spriteInfoMoneyMarkAfter = null;
	/// <summary>
	/// Init and ChangeDispResult leave exactly one of these four button groups active at a time.
	/// </summary>
	[SerializeField]
	private UnityEngine.GameObject groupButtonExtension = null;
	[SerializeField]
	private UnityEngine.GameObject groupButtonBuyCrystal = null;
	[SerializeField]
	private UnityEngine.GameObject groupButtonOk = null; 
	[SerializeField]
	private UnityEngine.GameObject groupButtonConfirm = null;

	// 定数.
	internal static readonly string PREFAB_NAME = "Menu/AdditionalContent/LooksChangeDialogAdditionalContent/LooksChangeDialogAdditionalContent";

	/// <summary>
	/// 呼出完了待機実行.
	/// </summary>
	internal delegate void DelegateResult(Status _result);

	/// <summary>
	/// ステータス種別.
	/// </summary>
	internal enum Status
	{
		/// <summary>
		/// Exec means the dialog is still open, and Run keeps waiting while it holds; Cancel is set
		/// by the cancel button, and Extension by both the OK and confirm buttons.
		/// </summary>
		Exec,
		Cancel,
		Extension,
		Max,
	}
 
	/// <summary>
	/// 呼出し種別.
	/// </summary>
	internal enum Type
	{
		/// <summary>
		/// LooksChange gates input with the dialog's own isControl flag, while every other type
		/// locks and releases the current MenuContentBase instead.
		/// </summary>
		LooksChange,
		MyProfile,
		ItemBox,
		Max,
	}

	/// <summary>
	/// 実行.
	/// </summary>
	/// <returns>The run.</returns>
	/// <param name="parent">親GameObject.</param>
	/// <param name="type">呼出し種別.</param>
	/// <param name="itemId">Looks変更に使用するアイテムのID.</param>
	/// <param name="eventTarget">イベントを受け取る対象(ゲームオブジェクトで渡す).</param>
	/// <param name="charChangeData">Looks変更に変更内容.</param>
	/// <param name="delegateResult">コールバック.</param>
	internal static IEnumerator Run(
		UnityEngine.GameObject parent,
		LooksChangeDialogAdditionalContent.Type type = Type.LooksChange,
		int itemId = 0,
		UnityEngine.GameObject eventTarget = null,
		CharChangeData charChangeData = null,
		DelegateResult delegateResult = null
		)
	{
		_Log.W ("LooksChangeDialogAdditionalContent.Run() S");

		MenuContentBase menuContent = MenuUtility.GetNowMenuContent ();
		// For the non-LooksChange types a current menu content is required; without one Run ends
		// before loading anything, and the callback is never called.
		if (type != Type.LooksChange) {
			if( menuContent == null ){
				yield break;
			}
			menuContent.SetControl (false);
		}

		LooksChangeDialogAdditionalContent dialog = null;

		// dialog is assigned inside the load callback, so it can only be used after this yield
		// returns.
		yield return SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(
			ExternalResourceManager.FunctionalLoadForGameObject(
				PREFAB_NAME, 
				delegate (GameObject _prefab) {
					dialog = Utility.Instantiate<LooksChangeDialogAdditionalContent> (parent, _prefab);
				},
				false
			)
		);

		// Labels and buttons are filled before the show tween starts, so the panel never appears
		// with prefab defaults.
		dialog.Init (type, itemId, eventTarget, charChangeData);
		dialog.ReqDispIn ();
		// The menu content stays locked during the show animation and is unlocked only after it
		// finishes.
		while (!dialog.IsDispInEnd ()) {
			yield return 0;
		}

		if (type != Type.LooksChange) {
			menuContent.SetControl (true);
		}

		// Only the cancel, OK and confirm coroutines change status, so this loop is what keeps Run
		// alive while the player interacts.
		while (dialog.status == Status.Exec) {
			yield return 0;
		}

		if (type != Type.LooksChange) {
			menuContent.RetControl ();
		}
		if (type != Type.LooksChange) {
			menuContent.RetControl ();
		}



		// コールバック実行
		if (delegateResult != null) {
			// The callback sees Cancel or Extension, the value that ended the wait loop above.
			delegateResult (dialog.status);
		}
		
		MenuUtility.Destroy (dialog.gameObject);
		dialog = null;

		_Log.W ("LooksChangeDialogAdditionalContent.Run() E");
	}
	/// <summary>
	/// 状況.
	/// </summary>
	Status status = Status.Exec;

	/// <summary>
	/// Request payload sent to the server; in LooksChange mode Init sets method_id to 1 for
	/// crystals, 2 for a tradeable item or 3 for a non-tradeable item.
	/// </summary>
	CharChangeData charChangeData;
	/// <summary>
	/// The item spent on the change; id 1 is treated as crystals throughout.
	/// </summary>
	int extensionItemId;
	int extensionItemNum;
	int beforeItemNum;
	int afterItemNum;
	bool isShortageCrystal;
	RequestMethodType methodType = RequestMethodType.Item;
	bool isLooksChange;
	bool isControl;
	GameObject eventTarget;

	/// <summary>
	/// 呼出種別を保持.
	/// </summary>
	LooksChangeDialogAdditionalContent.Type nowType = Type.Max;

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <returns></returns>
	private void Init(
		LooksChangeDialogAdditionalContent.Type type, 
		int itemId,
		GameObject eventTarget,
		CharChangeData charChangeData
		)
	{
		nowType = type;
		this.eventTarget = eventTarget;
		UserData us = GameManager.UserData.Value;
		isLooksChange = (nowType == Type.LooksChange);

		// Passing null keeps the payload from an earlier call; RunContentPopFinishedShop relies on
		// this when it re-initialises.
		if (charChangeData != null) {
			this.charChangeData = charChangeData;
		}

		string itemName;
		ConsumableItemCategory cat = ConsumableItemCategory.UseBossToken;
		cat = ConsumableItemCategory.LooksChange;


        // With no explicit item, the feature item for the LooksChange category is used, and the
        // battle-point item is mapped to crystals.
        if (itemId == 0) {
			extensionItemId = GameManager.UseFeatureItemId(cat);
            if (extensionItemId == GlobalDefinition.EXTENSION_BATTLE_POINT_ITEM){
                extensionItemId = 1;// クリスタル
            }
        }
        else {
			extensionItemId = itemId;
        }


		// Crystal payment is chosen only when the resolved id is 1.
		if (extensionItemId == 1) {
			// クリスタル
			methodType = RequestMethodType.Crystal;
		} else {
			// アイテム
			methodType = RequestMethodType.Item;
		}


		// method_id is written only in LooksChange mode.
		if (isLooksChange) {
			if (extensionItemId == 1) {
				this.charChangeData.method_id = 1;
			} else {
				// アイテム
				methodType = RequestMethodType.Item;
				// 交換可能か判定
				Bool can_trade = Database<ItemDatabase, ItemData>.Get (extensionItemId).consumableItemData.can_trade;
				if (can_trade == Bool.True) {
					// 交換可能
					this.charChangeData.method_id = 2;
				} else {
					// 交換は不可
					this.charChangeData.method_id = 3;
				}
			}
		}

		// An item costs one unit, while crystals cost the CHANGE_CHARACTER_COST_CRYSTAL constant.
		extensionItemNum = 1;
		if (methodType == RequestMethodType.Crystal) {
			extensionItemNum = Database<GameConstantDatabase, GameConstantData>.Get ("CHANGE_CHARACTER_COST_CRYSTAL").IntValue;
		}
		
		if (methodType == RequestMethodType.Crystal) {
			beforeItemNum = us.TotalCrystal;
		} else {
			beforeItemNum = GameManager.GetItemCount (extensionItemId);
		}
		
		// Example: a cost of 300 with 250 crystals owned gives 250 before and -50 after. The
		// shortage flag only becomes true for crystal payment, so an item count is never marked
		// short.
		afterItemNum = beforeItemNum - extensionItemNum;
		isShortageCrystal = (methodType == RequestMethodType.Crystal && us.TotalCrystal < extensionItemNum);

		// アイテム名取得
		itemName = Database<ItemDatabase, ItemData>.Get (extensionItemId).name;


		// タイトル設定
		if (isLooksChange){
			labelTitle.text = MenuUtility.TextColorLightYellow+MenuUtility.GetText ("C_MENU_LOOKSCHANGE_DIALOG_TITLE_CONFIRM");
		}
		else {
			labelTitle.text = MenuUtility.TextColorLightYellow+MenuUtility.GetText ("C_MENU_LOOKSCHANGE_DIALOG_TITLE_ITEM", itemName );
		}
		// Scales the title label so it fits within 640 by 65.
		MenuUtility.AdjustLabelScaleXY (labelTitle, 640, 65);

		// アイテムアイコン設定
		itemIcon.ReqSet(extensionItemId);
		// アイテム名称設定
		itemName = Database<ItemDatabase, ItemData>.Get (extensionItemId).name;
		// Appends the quantity text built from C_MENU_COMMON_MULTIPLY_NUM to the item name.
		itemName += MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", extensionItemNum);
		labelName.text = itemName;

		
		// アイテム延長説明文設定
		labelDescription.text = MenuUtility.GetText ("C_MENU_LOOKSCHANGE_DIALOG_DESCRIPTION");

		// Confirm-only layout: the after value and arrow are hidden, and the money mark appears
		// only for crystal payment.
		if (!isLooksChange) {
			// 確認のみメッセージ
			groupInfo.SetActive (false);
			groupInfoConfirmOnly.SetActive (true);
			spriteInfoMoneyMarkAfter.gameObject.SetActive (false);
			labelInfoValueAfter.gameObject.SetActive (false);
			spriteInfoMoneyMarkAfter.gameObject.SetActive (methodType == RequestMethodType.Crystal);
			labelInfoArrow.gameObject.SetActive (false);
			spriteInfoMoneyMarkBefore.gameObject.SetActive (methodType == RequestMethodType.Crystal);
			groupInfo.SetActive (false);
			groupInfoConfirmOnly.SetActive (true);
			itemName = Database<ItemDatabase, ItemData>.Get (extensionItemId).name;
			labelInfoDescription.text = MenuUtility.TextColorLightYellow+MenuUtility.GetText ("C_MENU_LOOKSCHANGE_DIALOG_INFO", itemName);
		}

		// LooksChange layout shows owned count before and after the cost.
		if (isLooksChange) {
			// Looks変更可能メッセージ
			groupInfo.SetActive (true);
			groupInfoConfirmOnly.SetActive (false);
			labelInfoTitle.text = MenuUtility.GetText ("C_MENU_DIALOG_ITEM_ERROR_EXTENSION_INFO_TITLE_OWNNUM");
			spriteInfoMoneyMarkBefore.gameObject.SetActive (methodType == RequestMethodType.Crystal);
			spriteInfoMoneyMarkAfter.gameObject.SetActive (methodType == RequestMethodType.Crystal);
			string strColor=string.Empty;
			// With too few crystals the owned count turns red, and the after value, its mark and
			// the arrow are hidden below.
			if (isShortageCrystal) {
				strColor=MenuUtility.TextColorRed;
			}
			// "#,0" groups thousands, so 12345 prints as 12,345.
			labelInfoValueBefore.text = strColor+beforeItemNum.ToString ("#,0");

			labelInfoValueAfter.text = MenuUtility.TextColorLightYellow+afterItemNum.ToString ("#,0");
			if (isShortageCrystal) {
				spriteInfoMoneyMarkAfter.gameObject.SetActive (false);
				labelInfoValueAfter.gameObject.SetActive (false);
				labelInfoArrow.gameObject.SetActive (false);
			}
		}

		if (isLooksChange) {
				// A crystal shortage swaps the change button for the buy-crystal button.
				groupButtonExtension.SetActive (!isShortageCrystal);
				groupButtonBuyCrystal.SetActive (isShortageCrystal);
				groupButtonOk.SetActive (false);
				groupButtonConfirm.SetActive (false);
		} else {
				groupButtonExtension.SetActive (false);
				groupButtonBuyCrystal.SetActive (false);
				groupButtonOk.SetActive (false);
				groupButtonConfirm.SetActive (true);
		}

		// Opens the dialog's buttons to input; every button coroutine checks this flag first.
		isControl = true;

	}

	/// <summary>
	/// ダイアログ表示内容を結果表示に差し替え.
	/// </summary>
	void ChangeDispResult () {
		
		// Runs between a hide and a show tween, so the panel switches to the result text while it
		// is hidden, leaving only the OK button.
		labelTitle.text = MenuUtility.TextColorLightYellow+MenuUtility.GetText ("C_MENU_LOOKSCHANGE_DIALOG_TITLE_AFTER");
		MenuUtility.AdjustLabelScaleXY (labelTitle, 640, 65);

		labelDescription.text = MenuUtility.GetText ("C_MENU_LOOKSCHANGE_DIALOG_DESCRIPTION_AFTER");

		groupInfoConfirmOnly.SetActive (false);
		groupButtonExtension.SetActive (false);
		groupButtonBuyCrystal.SetActive (false);
		groupButtonOk.SetActive (true);
		groupButtonConfirm.SetActive (false);
	}

	/// <summary>
	/// 表示要求.
	/// </summary>
	public void ReqDispIn()
	{
		ReqDisp(true);
	}

	/// <summary>
	/// 表示要求.
	/// </summary>
	/// <param name="addDelay">追加遅延時間.</param>
	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}

	/// <summary>
	/// 表示終了要求.
	/// </summary>
	public void ReqDispOut()
	{
		ReqDisp(false);
	}

	/// <summary>
	/// 表示要求.
	/// </summary>
	/// <param name="addDelay">追加遅延時間.</param>
	public void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}

	/// <summary>
	/// 表示要求.
	/// </summary>
	/// <param name="blIn">If set to <c>true</c> bl in.</param>
	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0);
	}

	/// <summary>
	/// 表示要求.
	/// </summary>
	/// <param name="blIn">表示の場合はtrue.</param>
	/// <param name="addDelay">追加遅延時間.</param>
	public void ReqDisp(bool blIn, float addDelay)
	{
		// The tween object is activated before the request, so a tween that was deactivated can
		// still play.
		menuTween.gameObject.SetActive(true);
		menuTween.ReqDisp (blIn);
	}

	/// <summary>
	/// 表示が終わったかどうか.
	/// </summary>
	/// <returns><c>true</c> if this instance is disp in end; otherwise, <c>false</c>.</returns>
	public bool IsDispInEnd()
	{
		return menuTween.IsDispInEnd ();
	}

	/// <summary>
	/// 非表示が終わったかどうか.
	/// </summary>
	/// <returns><c>true</c> if this instance is disp out end; otherwise, <c>false</c>.</returns>
	public bool IsDispOutEnd()
	{
		return menuTween.IsDispOutEnd ();
	}

	/// <summary>
	/// 延長ボタンが押された時のコールバック関数.
	/// </summary>
	/// <returns>コルーチン.</returns>
	private IEnumerator OnClickButtonChange()
	{
		// 操作フラグが立っていない時、またはLooksの指定が無い場合は処理しない
		if (!isControl || charChangeData.method_id <= 0) {
			yield break;
		}
		
		_Log.W ("LooksChangeDialogAdditionalContent.OnClickButtonExtension() S");

		// 他のボタンを反応させないようにする
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent ();
		// Blocks other buttons while the request is in flight.
		if (isLooksChange) {
			isControl = false;
		} else {
			menuContent.SetControl (false);
		}

		// 確認ダイアログ表示
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		// MenuMessage.Run sends the change request, and its callback reports the outcome into
		// msgAfterAction; only Success goes on to the result panel.
		MessageUserChangeChar msg = new MessageUserChangeChar (
			charChangeData
		);
		yield return StartCoroutine(MenuMessage.Run (msg, MenuMessage.ErrorAction.Cont, delegate(MessageResultCodeUtility.AfterExpectAction _afterAction) { msgAfterAction = _afterAction; }));

		// サーバーから成功の返答が来たら、延長成功告知を表示する.
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success) {
			// After a success the panel hides, switches to the result layout and shows again.
			// status stays Exec, so Run keeps waiting until OK is pressed.
			eventTarget.SendMessage("OnMenuDialogLooksChangeUpdateTitle", gameObject);

			menuTween.ReqDispOut ();
			while (!menuTween.IsDispOutEnd ()) {
				yield return 0;
			}
			ChangeDispResult ();
			menuTween.ReqDispIn ();
			while (!menuTween.IsDispInEnd ()) {
				yield return 0;
			}
		}

		// Input is released whether or not the request succeeded.
		if (isLooksChange) {
			isControl = true;
		} else {
			menuContent.RetControl ();
		}
		
		_Log.W ("LooksChangeDialogAdditionalContent.OnClickButtonExtension() E");
	}

	/// <summary>
	/// クリスタル購入ボタンの押下時のコールバック関数.
	/// </summary>
	/// <returns>The on click button buy crystal.</returns>
	private IEnumerator OnClickButtonBuyCrystal(){
		// 操作フラグが立っていない時は処理しない.
		if (!isControl) {
			yield break;
		}

		_Log.W ("LooksChangeDialogAdditionalContent.OnClickButtonBuyCrystal() S");

		// 他のボタンを反応させないようにする
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		if (isLooksChange) {
			isControl = false;
		} else {
			menuContent.SetControl (false);
		}


		// クリスタル購入コンテンツ呼び出し.
		ShopContentDelivery deliveryShop = new ShopContentDelivery(
			ShopContent.SubScene.ShopCrystal,
			PurchasePathType.Shop,
			false,
			RightMenu.BackType.Prev,
			ContentManager.NowContent,
			delegate(bool success) {
				StartCoroutine (RunContentPopFinishedShop (success));
			}
		);

		// Once the shop content is pushed the coroutine ends with input still locked, and
		// RunContentPopFinishedShop unlocks it. With no current content it only logs and unlocks
		// here.
		if (ContentManager.NowContent == null) {
			_Log.Y ("Please Use Prefab Content.");
		} else if (deliveryShop != null) {
			ContentManager.ReqPushContentFromClass (typeof(ShopContent), deliveryShop, null);
			yield return 0;
			yield break;
		}
		if (isLooksChange) {
			isControl = true;
		} else {
			menuContent.RetControl ();
		}
		
		_Log.W ("LooksChangeDialogAdditionalContent.OnClickButtonBuyCrystal() E");
	}

	/// <summary>
	/// キャンセルボタンが押された時のコールバック関数.
	/// </summary>
	/// <returns>コルーチン.</returns>
	private IEnumerator OnClickButtonCancel()
	{
		// 操作フラグが立っていない時は処理しない.
		if (!isControl) {
			yield break;
		}

		_Log.W ("LooksChangeDialogAdditionalContent.OnClickButtonCancel() S");

		// 他のボタンを反応させないようにする
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent ();
		if (isLooksChange) {
			isControl = false;
		} else {
			menuContent.SetControl (false);
		}

		// The panel is hidden before the caller is notified or Run is released.
		menuTween.ReqDispOut ();
		while (!menuTween.IsDispOutEnd ()) {
			yield return 0;
		}
		if (!isLooksChange) {
			if( menuContent != null ){
				menuContent.RetControl ();
			}
		} else {
			isControl = true;
			eventTarget.SendMessage ("OnMenuDialogLooksChangeContentPopCancel", gameObject);
		}

		// Setting Cancel last lets Run's wait loop end only after the hide and notifications are
		// done.
		status = Status.Cancel;

		_Log.W ("LooksChangeDialogAdditionalContent.OnClickButtonCancel() E");
	}

	/// <summary>
	/// OKボタンが押された時のコールバック関数.
	/// １つ前のコンテンツへ通知を飛ばす.
	/// </summary>
	/// <returns>コルーチン.</returns>
	private IEnumerator OnClickButtonOk()
	{
		// 操作フラグが立っていない時は処理しない.
		if (!isControl) {
			yield break;
		}

		_Log.W ("LooksChangeDialogAdditionalContent.OnClickButtonOk() S");

		// 他のボタンを反応させないようにする
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent ();
		if (isLooksChange) {
			isControl = false;
		} else {
			menuContent.SetControl (false);
		}

		// The result panel is hidden first, then the pop-finished notice goes to eventTarget in
		// LooksChange mode.
		menuTween.ReqDispOut ();
		while (!menuTween.IsDispOutEnd ()) {
			yield return 0;
		}
		if (!isLooksChange) {
			if( menuContent != null ){
				menuContent.RetControl ();
			}
		} else {
			eventTarget.SendMessage ("OnMenuDialogLooksChangeContentPopFinished", gameObject);
		}

		// Extension tells Run and its callback that the change went through.
		status = Status.Extension;

		_Log.W ("LooksChangeDialogAdditionalContent.OnClickButtonOk() E");

		if (isLooksChange) {
			isControl = true;
		} else {
			menuContent.RetControl ();
		}
	}

	/// <summary>
	/// 以上ボタンが押された時のコールバック関数.
	/// </summary>
	/// <returns>コルーチン.</returns>
	private IEnumerator OnClickButtonConfirm()
	{
		// 操作フラグが立っていない時は処理しない.
		if (!isControl) {
			yield break;
		}

		_Log.W ("LooksChangeDialogAdditionalContent.OnClickButtonConfirm() S");

		// 他のボタンを反応させないようにする
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent ();
		if (isLooksChange) {
			isControl = false;
		} else {
			menuContent.SetControl (false);
		}

		menuTween.ReqDispOut ();
		while (!menuTween.IsDispOutEnd ()) {
			yield return 0;
		}

		// Unlike cancel and OK, this notification is sent for every call type, right after the
		// hide finishes.
		eventTarget.SendMessage("OnMenuDialogLooksChangeRunOK", gameObject);

		if (!isLooksChange) {
			menuContent.RetControl ();
		}

		// The confirm path also reports Extension, so the callback cannot tell it apart from OK.
		status = Status.Extension;

		_Log.W ("LooksChangeDialogAdditionalContent.OnClickButtonConfirm() E");
	}

	/// <summary>
	/// クリスタル購入後呼出コールバック関数.
	/// </summary>
	/// <param name="success">成功時はtrue. キャンセル時はfalseが返ってくる.</param>
	IEnumerator RunContentPopFinishedShop( bool success ){
		// Called from the shop's completion callback with the shop's success flag, which is only
		// logged here.
		_Log.W ("LooksChangeDialogAdditionalContent.RunContentPopFinishedShop() S success:"+success);

		// 他のボタンを反応させないようにする
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		if (isLooksChange) {
			isControl = false;
		} else {
			menuContent.SetControl (false);
		}

		if (eventTarget != null) {
			eventTarget.SendMessage ("OnMenuDialogLooksChangePopFinishedShop", gameObject);
		}

		// Re-running Init reads the new crystal total, so the shortage colouring and the change or
		// buy button update. The null payload keeps the existing charChangeData.
		Init (nowType, extensionItemId, eventTarget, null);
		menuTween.ReqDispIn ();
		while (!menuTween.IsDispInEnd()) {
			yield return 0;
		}

		if (isLooksChange) {
			isControl = true;
		} else {
			menuContent.RetControl ();
		}

		_Log.W ("LooksChangeDialogAdditionalContent.RunContentPopFinishedShop() E");
	}


	/// <summary>
	/// GetStaticMonoBehaviour.
	/// </summary>
	/// <returns>The static mono behaviour.</returns>
	internal static MonoBehaviour GetStaticMonoBehaviour()
	{
		// Returns a MonoBehaviour component found on the ResidentRoot singleton's GameObject.
		ResidentRoot rr = SingletonMonoBehaviour<ResidentRoot>.Instance;
		return rr.GetComponent<MonoBehaviour> ();
	}
}
