/*
 * Shows a dialog that offers to enlarge one storage box (item box, ability box or deck) by
 * spending an extension item, or crystals when no such item is available. Run creates the dialog
 * from a prefab and calls Init, which works out the cost and the before and after counts and fills
 * the labels. Run then waits while status stays Exec. With a parent error dialog, the Cancel and
 * OK buttons end that wait by setting status; without one, they message eventTarget and destroy
 * the dialog. The Extension button sends the extend request and, on success, switches to the
 * result layout. Buy Crystal opens the shop, and RunContentPopFinished runs Init again when the
 * shop closes.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// メニューダイアログ アイテムエラー拡張.
/// </summary>
[Serializable]
sealed class MenuDialogItemErrorExtension : MonoBehaviour, IMenuDisp
{
	/// <summary>
	/// 種別
	/// </summary>
	internal enum Type
	{
		ItemBox,							// 所持品
		Ability,							// アビリティ
		Style,								// スタイル
		/// <summary>
		/// Max matches none of Init's branches, so the category and counts keep their defaults for
		/// it.
		/// </summary>
		Max
	}

	/// <summary>
	/// 実行結果
	/// </summary>
	internal enum Status
	{
		/// <summary>
		/// Exec is the enum's zero value, so a new dialog starts in it and Run's wait loop keeps
		/// going until a button handler sets another value.
		/// </summary>
		Exec,
		Cancel,
		Extension,
		Max
	}

	/// <summary>
	/// Receives the status Run read when its wait loop ended, normally Cancel or Extension.
	/// </summary>
	internal delegate void DelegateResult(Status _result);		// 選択終了

	// プレハブ
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogItem/MenuDialogItemErrorExtension";

	[SerializeField]
	private MenuTween menuTween;

	[SerializeField]
	private UILabel labelTitle;

	[SerializeField]
	private ItemIconSetter itemIcon;

	[SerializeField]
	private UILabel labelName;

	[SerializeField]
	private UILabel labelDescription;

	[SerializeField]
	private GameObject groupInfoConfirmOnly;

	[SerializeField]
	private UILabel labelInfoTitleU;

	[SerializeField]
	private UILabel labelInfoValueBeforeU;

	[SerializeField]
	private UILabel labelInfoValueAfterU;

	[SerializeField]
	private UILabel labelInfoTitleD;

	[SerializeField]
	private UILabel labelInfoValueBeforeD;

	[SerializeField]
	private UILabel labelInfoValueAfterD;

	[SerializeField]
	private UILabel labelInfoArrowD;

	[SerializeField]
	private UISprite spriteInfoMoneyMarkBefore;

	[SerializeField]
	private UISprite spriteInfoMoneyMarkAfter;

	[SerializeField]
	private GameObject groupButtonExtension;

	[SerializeField]
	private GameObject groupButtonBuyCrystal;

	[SerializeField]
	private GameObject groupButtonOk;

	/// <summary>
	/// When this is null, the button handlers notify eventTarget and destroy this object instead of
	/// setting status.
	/// </summary>
	private MenuDialogItemError dialogItemError;		        // 親のエラーダイアログ

	private Status status;				// シーケンスステータス

	/// <summary>
	/// Starts at Max and is overwritten by Init; the Extension and re-show paths read it again.
	/// </summary>
	private Type nowType = Type.Max;							// 拡張種別
	private RequestMethodType methodType = RequestMethodType.Item;
	private int beforeBoxNum;					// 拡張前の数
	private int afterBoxNum;					// 拡張後の数
	private int limitBoxNum;					// 上限
	/// <summary>
	/// In this class, item id 1 means payment in crystals: Init switches methodType to Crystal for
	/// it and appends a count to its name.
	/// </summary>
	private int extensionItemId;				// 拡張に使用するアイテムまたはクリスタル
	/// <summary>
	/// Cost of one extension: 1 for an extension item, or a per-type constant for crystals.
	/// </summary>
	private int extensionItemNum;				// 拡張に使用するアイテムまたはクリスタルの数
	private int beforeItemNum;					// 拡張前の数
	private int afterItemNum;					// 拡張後の数
	/// <summary>
	/// Only crystal payment can be short; the owned count of an extension item is never compared
	/// with the cost.
	/// </summary>
	private bool isShortageCrystal;				// クリスタルかつ足りていないか
	private string boxName;						// boxの名称

	/// <summary>
	/// Receives "OnMenuDialogItemErrorContentPopFinished" through SendMessage when the dialog
	/// closes without a parent error dialog.
	/// </summary>
	private GameObject eventTarget;         // 終了を通知するメッセージの送信先

	/// <summary>
	/// 実行.
	/// </summary>
	internal static IEnumerator Run(
		MenuDialogItemError dialogItemError,
		MenuDialogItemErrorExtension.Type type,
		GameObject eventTarget,
		MenuDialogItemErrorExtension.DelegateResult delegateResult = null)
	{
		_Log.W("MenuDialogItemErrorExtension.Run() S");

		// With no current menu content, Run ends at once: nothing is created and delegateResult is
		// never called.
		MenuContentBase nowContent = MenuUtility.GetNowMenuContent();
		if (nowContent == null)	{
			yield break;
		}
		// Input stays off while the dialog slides in, and is turned back on below so that its
		// buttons can be pressed.
		nowContent.SetControl(false);

		GameObject parent;
		// The new dialog becomes a sibling of the parent error dialog, or a child of the content's
		// panel root when there is no parent.
		if (dialogItemError == null) {									// 生成親
			parent = nowContent.panelRoot.gameObject;
		}
		else {
			parent = dialogItemError.transform.parent.gameObject;
		}

		MenuDialogItemErrorExtension dialog = MenuUtility.CreateFromPrefab<MenuDialogItemErrorExtension>(parent, PREFAB_NAME);
		dialog.Init(dialogItemError, type, eventTarget);
		dialog.ReqDispIn();
		while (!dialog.IsDispInEnd())	yield return 0;

		nowContent.SetControl(true);
		while (dialog.status == Status.Exec) yield return 0;
		// Two RetControl calls follow the two SetControl calls made earlier in Run.
		nowContent.RetControl();

		nowContent.RetControl();

		if (delegateResult != null) {
			delegateResult(dialog.status);
		}

		// The dialog is destroyed only after the delegate has run.
		MenuUtility.Destroy(dialog.gameObject);
		dialog = null;

		_Log.W("MenuDialogItemErrorExtension.Run() E");
	}

	/// <summary>
	/// 表示更新.
	/// </summary>
	void Init(MenuDialogItemError dialogItemError, Type type, GameObject eventTarget)
	{
		this.dialogItemError = dialogItemError;
		nowType = type;
		this.eventTarget = eventTarget;

		UserData user = GameManager.UserData.ReferenceValue;
		bool isItemBox = (nowType == Type.ItemBox);
		bool isAbility = (nowType == Type.Ability);
		bool isStyle = (nowType == Type.Style);

		ConsumableItemCategory category = default(ConsumableItemCategory);
		if (isItemBox) {
			category = ConsumableItemCategory.ItemBoxExtension;
		}
		else if (isAbility) {
			category = ConsumableItemCategory.AbilityBoxExtension;
		}
		else if (isStyle) {
			category = ConsumableItemCategory.DeckExtension;
		}
		// Looks up the item id usable for this category's extension.
		extensionItemId = GameManager.UseFeatureItemId(category);

		// A result equal to clZERO_CRYSTAL_ID is replaced by 1, which the next check treats as
		// crystal payment.
		if (extensionItemId == GlobalDefinition.clZERO_CRYSTAL_ID) {
			// 使用できるアイテムが無い場合はクリスタルを使用
			extensionItemId = 1;
		}

		if (extensionItemId == 1) {
			methodType = RequestMethodType.Crystal;
		}
		else {
			methodType = RequestMethodType.Item;
		}

		// 1拡張の値取得
		extensionItemNum = 1;
		// Only crystal payment reads the cost from a game constant; item payment keeps the cost of
		// 1 set just above.
		if (methodType == RequestMethodType.Crystal) {
			if (isItemBox) {
				extensionItemNum = Database<GameConstantDatabase, GameConstantData>.Get("CRYSTAL_FOR_ITEM_BOX_EXTENSION").IntValue;
			}
			else if (isAbility) {
				extensionItemNum = Database<GameConstantDatabase, GameConstantData>.Get("CRYSTAL_FOR_ABILITY_BOX_EXTENSION").IntValue;
			}
			else if (isStyle) {
				extensionItemNum = Database<GameConstantDatabase, GameConstantData>.Get("CRYSTAL_FOR_DECK_EXTENSION").IntValue;
			}
		}

		string strName = "C_MENU_COMMON_BOX_NAME";
		if (isAbility) {
			strName = "C_MENU_COMMON_BOX_NAME_ABILITY";
		}
		else if (isStyle) {
			strName = "C_MENU_COMMON_BOX_NAME_DECK";
		}
		// boxName is kept in a field because ChangeDispResult uses it again for the result title.
		boxName = MenuUtility.GetText(strName, new System.Object[0]);

		// BOXの数
		if (isItemBox) {
			beforeBoxNum = user.item_box_num;
			afterBoxNum = user.item_box_num + Database<GameConstantDatabase, GameConstantData>.Get("ITEM_BOX_EXTENSION_BY_CRYSTAL").IntValue;
			limitBoxNum = Database<GameConstantDatabase, GameConstantData>.Get("MAX_ITEM_BOX_NUM").IntValue;
		}
		else if (isAbility) {
			beforeBoxNum = user.ability_box_num;
			afterBoxNum = user.ability_box_num + Database<GameConstantDatabase, GameConstantData>.Get("ABILITY_BOX_EXTENSION_BY_CRYSTAL").IntValue;
			limitBoxNum = Database<GameConstantDatabase, GameConstantData>.Get("MAX_ABILITY_BOX_NUM").IntValue;
		}
		else if (isStyle) {
			beforeBoxNum = user.deck_num;
			afterBoxNum = user.deck_num + Database<GameConstantDatabase, GameConstantData>.Get("DECK_EXTENSION_BY_CRYSTAL").IntValue;
			limitBoxNum = Database<GameConstantDatabase, GameConstantData>.Get("MAX_DECK_NUM").IntValue;
		}

		// Caps the shown result at the box limit, e.g. 190 boxes plus 10 with a limit of 195 shows
		// 195.
		if (afterBoxNum > limitBoxNum) {
			afterBoxNum = limitBoxNum;
		}

		// 所持数
		if (methodType == RequestMethodType.Crystal) {
			beforeItemNum	= user.TotalCrystal;
		}
		else {
			beforeItemNum	= GameManager.GetItemCount(extensionItemId);
		}
		// Can go negative when crystals are short, e.g. 3 owned minus a cost of 5 gives -2; that
		// value is hidden below when isShortageCrystal is set.
		afterItemNum = beforeItemNum - extensionItemNum;

		// クリスタルが足りない
		isShortageCrystal = false;
		if (methodType == RequestMethodType.Crystal && user.TotalCrystal < extensionItemNum) {
			isShortageCrystal = true;
		}

		// 表示
		labelTitle.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText("C_MENU_DIALOG_ITEM_ERROR_EXTENSION_TITLE", new System.Object[] {boxName});
		MenuUtility.AdjustLabelScaleXY(labelTitle, 640.0f, 65.0f);

		// Both the icon and the name come from extensionItemId, so they show the item or crystal
		// that will be spent.
		itemIcon.ReqSet(extensionItemId);

		// 名称
		strName = Database<ItemDatabase, ItemData>.Get(extensionItemId).name;
		// Crystals get a multiplied-count suffix so the cost is visible; an extension item shows
		// only its name.
		if (extensionItemId == 1) {
			strName += MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", new System.Object[] { extensionItemNum });
		}
		labelName.text = strName;

		labelDescription.text = MenuUtility.GetText("C_MENU_DIALOG_ITEM_ERROR_EXTENSION_USE_CONFIRM", new System.Object[0]);

		strName = "C_MENU_DIALOG_ITEM_ERROR_EXTENSION_INFO_TITLE_ITEMBOX";
		if (isAbility) {
			strName = "C_MENU_DIALOG_ITEM_ERROR_EXTENSION_INFO_TITLE_ABILITY";
		}
		else if (isStyle) {
			strName = "C_MENU_DIALOG_ITEM_ERROR_EXTENSION_INFO_TITLE_STYLE";
		}
		labelInfoTitleU.text = MenuUtility.GetText(strName, new System.Object[0]);
		labelInfoValueBeforeU.text = "" + beforeBoxNum;

		strName = "";
		// The after value turns light yellow once it reaches the limit.
		if (afterBoxNum >= limitBoxNum) {
			strName = MenuUtility.TextColorLightYellow;
		}
		labelInfoValueAfterU.text = strName + afterBoxNum;

		labelInfoTitleD.text = MenuUtility.GetText("C_MENU_DIALOG_ITEM_ERROR_EXTENSION_INFO_TITLE_OWNNUM", new System.Object[0]);
		spriteInfoMoneyMarkBefore.gameObject.SetActive(methodType == RequestMethodType.Crystal);
		spriteInfoMoneyMarkAfter.gameObject.SetActive(methodType == RequestMethodType.Crystal);
		strName = "";
		// The owned count is shown in red when crystals cannot cover the cost.
		if (isShortageCrystal) {
			strName = MenuUtility.TextColorRed;
		}
		labelInfoValueBeforeD.text = strName + beforeItemNum;
		labelInfoValueAfterD.text = "" + afterItemNum;

		// With too few crystals, the after value, its money mark and the arrow are hidden, leaving
		// only the current count.
		if (isShortageCrystal) {
			spriteInfoMoneyMarkAfter.gameObject.SetActive(false);
			labelInfoValueAfterD.gameObject.SetActive(false);
			labelInfoArrowD.gameObject.SetActive(false);
		}

		groupInfoConfirmOnly.SetActive(true);

		// Exactly one of Extension and Buy Crystal is shown; OK stays hidden until
		// ChangeDispResult.
		groupButtonExtension.SetActive(!isShortageCrystal);
		groupButtonBuyCrystal.SetActive(isShortageCrystal);
		groupButtonOk.SetActive(false);
	}

	/// <summary>
	/// 表示更新.
	/// </summary>
	void ChangeDispResult()
	{
		// 文言変更
		labelTitle.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText("C_MENU_DIALOG_ITEM_ERROR_EXTENSION_TITLE_RESULT", new System.Object[] {boxName});
		MenuUtility.AdjustLabelScaleXY(labelTitle, 640.0f, 65.0f);
		labelDescription.text = MenuUtility.GetText("C_MENU_DIALOG_ITEM_ERROR_EXTENSION_USED", new System.Object[0]);

		// 均等配置
		MenuUtility.SetLocalPositionX(labelInfoTitleU.gameObject, 0.0f);
		MenuUtility.SetLocalPositionX(labelInfoValueAfterU.gameObject, 125.0f);
		MenuUtility.SetLocalPositionX(labelInfoTitleD.gameObject, 0.0f);
		MenuUtility.SetLocalPositionX(spriteInfoMoneyMarkAfter.gameObject, 15.0f);
		MenuUtility.SetLocalPositionX(labelInfoValueAfterD.gameObject, 125.0f);
		
		// 表示切り替え（2段の均等配置）
		groupInfoConfirmOnly.SetActive(false);

		// After a successful extension only OK remains, and it closes the dialog with status
		// Extension.
		groupButtonExtension.SetActive(false);
		groupButtonBuyCrystal.SetActive(false);
		groupButtonOk.SetActive(true);
	}

	#region IMenuDisp
	/// <summary>
	/// On 表示.
	/// </summary>
	public void ReqDispIn()
	{
		ReqDisp(true);
	}
	/// <summary>
	/// On 表示.
	/// </summary>
	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}

	/// <summary>
	/// Off 表示.
	/// </summary>
	public void ReqDispOut()
	{
		ReqDisp(false);
	}
	/// <summary>
	/// Off 表示.
	/// </summary>
	public void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}

	/// <summary>
	/// 表示.
	/// </summary>
	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0.0f);
	}
	/// <summary>
	/// 表示.
	/// </summary>
	public void ReqDisp(bool blIn, float addDelay)
	{
		// 出現位置調整
		if (blIn) {
			// デフォルト
			float baseX = 0.0f;

			// アバター表示していたらそれの調整
			MenuContentBase nowContent = MenuUtility.GetNowMenuContent();
			// With an avatar shown at index 0, the dialog enters 100 units to the right; Y is
			// always -30. Position is set only when showing.
			if (nowContent.IsAvatarDisp(0)) {
				baseX = 100.0f;
			}

			// 基本位置設定
			menuTween.DispPos = new Vector3(baseX, -30.0f, 0.0f);
		}

		// The tween's object is activated before the request, so a tween left hidden can still
		// play.
		menuTween.gameObject.SetActive(true);

		menuTween.ReqDisp(blIn);
	}

	/// <summary>
	/// IN表示終了確認.
	/// </summary>
	public bool IsDispInEnd()
	{
		return menuTween.IsDispInEnd();
	}

	/// <summary>
	/// OUT表示終了確認.
	/// </summary>
	public bool IsDispOutEnd()
	{
		return menuTween.IsDispOutEnd();
	}
	#endregion
	
	#region ButtonCallBack

	/// <summary>
	/// 拡張ボタンクリックイベント.
	/// </summary>
	IEnumerator OnClickButtonExtension() 
	{
		_Log.W("MenuDialogItemErrorExtension.OnClickButtonExtension() S");

		MenuContentBase nowContent = MenuUtility.GetNowMenuContent();
		// Input stays off for the whole request and refresh, and is restored at the end whatever
		// the result.
		nowContent.SetControl(false);

		bool isItemBox = (nowType == Type.ItemBox);
		bool isAbility = (nowType == Type.Ability);
		bool isStyle = (nowType == Type.Style);

		// メッセージ
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;	// 通信結果

		MenuMessageBase msg = null;
		if (isItemBox) {
			msg = new MessageItemExtendItemBox(
				methodType,
				extensionItemId,
				null);
		}
		else if (isAbility) {
			msg = new MessageAbilityExtendAbilityBox(
				methodType,
				extensionItemId,
				null);
		}
		else if (isStyle) {
			msg = new MessageDeckExtendDeck(
				methodType,
				extensionItemId,
				null);
		}

		if (msg != null) {
			msg.isDispAllFinishAfterCloseFinished = true;
			// The callback stores the request's outcome so the code after the yield can branch on
			// it.
			yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont,
				delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
				{
					msgAfterAction = _afterAction;
				}));
		}
		
		// On success the dialog slides out, changes to the result layout, refreshes the title's
		// amounts and slides back in; status is left unchanged, so the dialog stays open until OK
		// is pressed.
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success) {
			// 表示更新
			menuTween.ReqDispOut();
			while (!menuTween.IsDispOutEnd()) yield return 0;

			ChangeDispResult();
			nowContent.TitleAmountRenew();

			menuTween.ReqDispIn();
			while (!menuTween.IsDispInEnd()) yield return 0;
		}
		nowContent.RetControl();
		_Log.W("MenuDialogItemErrorExtension.OnClickButtonExtension() E");
	}

	/// <summary>
	/// クリスタルを買うボタンクリックイベント.
	/// </summary>
	IEnumerator OnClickButtonBuyCrystal() 
	{
		_Log.W("MenuDialogItemErrorExtension.OnClickButtonBuyCrystal() S");

		MenuContentBase nowContent = MenuUtility.GetNowMenuContent();
		nowContent.SetControl(false);
				
		// 表示更新
		menuTween.ReqDispOut();
		while (!menuTween.IsDispOutEnd()) yield return 0;
		
		// コンテンツ遷移先データ作成
		ShopContentDelivery deliveryShop = new ShopContentDelivery(ShopContent.SubScene.ShopCrystal, PurchasePathType.Shop, false, RightMenu.BackType.Prev, ContentManager.NowContent, delegate(bool success) {
			StartCoroutine(RunContentPopFinished(success));
		});

		// 親のoutまで進める（inを切るため）
		yield return StartCoroutine(nowContent.RunChangeContentDispOut());
		
		// Without a current content the shop cannot be pushed, so the code falls through to show
		// the parent content again and restore input.
		if (ContentManager.NowContent == null) {
			// プレハブからのコンテンツ管理のみ有効
			_Log.Y("Please Use Prefab Content.");
		}
		else if (deliveryShop != null) {
			// 通常の遷移
			// 親のdialog破棄
			if (dialogItemError != null) {
				// Once the parent error dialog is destroyed, the re-run Init gets a null parent
				// and later button presses take the self-notify path.
				MenuUtility.Destroy(dialogItemError.gameObject);
				dialogItemError = null;
			}
			
			// The shop is pushed and this coroutine ends here; input is handled again when
			// RunContentPopFinished runs after the shop closes.
			ContentManager.ReqPushContentFromClass(typeof(ShopContent), deliveryShop, null);
			yield return 0;
			yield break;
		}

		// 失敗時のみ
		yield return StartCoroutine(nowContent.RunChangeContentDispIn());
		
		nowContent.RetControl();

		_Log.W("MenuDialogItemErrorExtension.OnClickButtonBuyCrystal() E");
	}

	/// <summary>
	/// キャンセルボタンクリックイベント.
	/// </summary>
	IEnumerator OnClickButtonCancel() 
	{
		MenuContentBase nowContent = MenuUtility.GetNowMenuContent();
		nowContent.SetControl(false);
				
		// 表示更新
		menuTween.ReqDispOut();
		while (!menuTween.IsDispOutEnd()) yield return 0;

		nowContent.RetControl();

		// With a parent dialog, setting Cancel ends Run's wait loop and Run destroys the dialog;
		// otherwise this object notifies eventTarget and destroys itself.
		if (dialogItemError != null) {
			status = Status.Cancel;
		}
		else {
			// 自身が終了通知
			if (eventTarget != null) {
				// Sends this dialog's GameObject as the message argument.
				eventTarget.SendMessage("OnMenuDialogItemErrorContentPopFinished", gameObject);
			}
			MenuUtility.Destroy(gameObject);
		}
	}

	/// <summary>
	/// OKボタンクリックイベント.
	/// </summary>
	IEnumerator OnClickButtonOk() 
	{
		MenuContentBase nowContent = MenuUtility.GetNowMenuContent();
		nowContent.SetControl(false);
				
		// 表示更新
		menuTween.ReqDispOut();
		while (!menuTween.IsDispOutEnd()) yield return 0;

		nowContent.RetControl();

		// Same closing rule as Cancel, but reports Extension.
		if (dialogItemError != null) {
			status = Status.Extension;
		}
		else {
			// 自身が終了通知
			if (eventTarget != null) {
				eventTarget.SendMessage("OnMenuDialogItemErrorContentPopFinished", gameObject);
			}
			MenuUtility.Destroy(gameObject);
		}
	}

	/// <summary>
	/// コンテンツポップ終了イベント.
	/// ※外部コールバック.
	/// </summary>
	IEnumerator RunContentPopFinished(bool success)
	{
		_Log.W("MenuDialogItemErrorExtension.RunContentPopFinished() S success:" + success);

		MenuContentBase nowContent = MenuUtility.GetNowMenuContent();
		nowContent.SetControl(false);

		// 回転しながらDispIn
		yield return StartCoroutine(nowContent.RunChangeContentDispIn(true, false));

		// 再表示
		Init(null, nowType, eventTarget);
		// The Init call just before this was given a null parent, so it re-reads the crystal count
		// and the button set after any purchase, and later closes take the self-notify path.
		menuTween.ReqDispIn();
		while (!menuTween.IsDispInEnd()) yield return 0;

		nowContent.RetControl();

		_Log.W("MenuDialogItemErrorExtension.RunContentPopFinished() E");
	}

	#endregion

}
