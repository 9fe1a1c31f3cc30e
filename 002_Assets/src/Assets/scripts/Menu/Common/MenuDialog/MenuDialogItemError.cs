/*
 * Shows a modal error dialog when the player cannot afford a purchase, when an item box is full,
 * or when an item's stack is at its cap, and reports how the player resolved it. The static entry
 * points first test the condition: GetShortageMoney for money, and RunCheckBoxLimit for boxes and
 * stacks. They open the dialog only when that test fails. Run then builds the prefab, picks
 * InitShortageMoney or InitOverItem, waits through the display tween, and polls the status field
 * until a button coroutine moves it off Exec. RunCheckBoxLimitChangeSubScene repeats the check
 * after every ErrorArrange, so the player comes back to the dialog until the limit clears or they
 * cancel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Ghost.Extension;
using Ghost;


/// <summary>
/// Dialog component created from PREFAB_NAME by Run. The serialized fields are its UI parts, and
/// the private fields hold the error being shown and the status that Run polls.
/// </summary>
[System.Serializable]
internal sealed class MenuDialogItemError : MonoBehaviour, IMenuDisp
{

	//---------------------------------------------------------------------------------------------
	// プレハブ名
	//---------------------------------------------------------------------------------------------
	internal static readonly string PREFAB_NAME
		= "Menu/Common/MenuDialogItem/MenuDialogItemError";


	//---------------------------------------------------------------------------------------------
	// 種別定義
	//---------------------------------------------------------------------------------------------
	#region 種別定義

	internal enum Type
	{
		/// <summary>
		/// The first seven members (values 0 to 6) are the shortage errors. Init and
		/// OnClickButtonAction test this range by number, so the order here must not change.
		/// </summary>
		ShortageCrystal = 0,	// クリスタル不足
		ShortageGil,			// ギル不足
		ShortageFriendPoint,	// 友情ポイント不足
		ShortagePurchaseExp,	// 購入経験値不足
		ShortageSilverSymbol,	// 銀のシンボル不足
		ShortageGoldSymbol,		// 金のシンボル
		ShortageAgitoSymbol,	// アジトのシンボル
		/// <summary>
		/// BoxLimitItem through BoxLimitHouse are values 7 to 12, the range that Init and
		/// OnClickButtonAction treat as box limit errors. BoxLimitMin and BoxLimitMax name the same
		/// two ends.
		/// </summary>
		BoxLimitItem,			// 消費アイテム上限
		BoxLimitEquip,			// 装備可能アイテム上限
		BoxLimitMaterial,		// 素材アイテム上限
		BoxLimitAbility,		// うごメモ上限
		BoxLimitFigure,			// スタンプ・フィギュア
		BoxLimitHouse,			// ハウス
		/// <summary>
		/// RunCheckBoxLimit picks the stack-over types, but Init and OnClickButtonAction detect
		/// stack overflow through a nonzero stackOverItemId rather than through these values.
		/// </summary>
		StackOverItem,			// スタック上限(消費アイテム)
		StackOverMaterial,		// スタック上限(素材アイテム)
		/// <summary>
		/// Max means no error. RunCheckBoxLimit starts from it and treats any smaller value as an
		/// error, and InitShortageMoney skips Init while the type stays Max.
		/// </summary>
		Max,

		BoxLimitMin	= BoxLimitItem,
		BoxLimitMax	= BoxLimitHouse,
	}

	internal enum Status
	{
		/// <summary>
		/// Exec is value 0, so a new dialog's status field starts here, and Run keeps waiting while
		/// it is Exec.
		/// </summary>
		Exec = 0,					// 実行状態

		NonError,					// エラー無し
		/// <summary>
		/// Set by the action, extension and content-pop paths; it makes
		/// RunCheckBoxLimitChangeSubScene run the check again.
		/// </summary>
		ErrorArrange,				// エラーを回避できる場合の処理(整理する)
		/// <summary>
		/// Set only by the cancel coroutine; it ends the retry loop.
		/// </summary>
		ErrorCancel,				// エラーを回避できる場合の処理(キャンセル)

		Max,
	}

	#endregion


	//---------------------------------------------------------------------------------------------
	//
	// メニューコンポーネント
	//
	//---------------------------------------------------------------------------------------------
	#region メニューコンポーネント

	/// <summary>メニュートゥイーン/// </summary>
	[SerializeField]
	private MenuTween menuTween;

	/// <summary>ウィンドウセッター</summary>
	[SerializeField]
	private WindowSetter window;

	/// <summary>テキストラベル(タイトル)</summary>
	[SerializeField]
	private UILabel labelTitle;

	/// <summary>グループ：お金不足</summary>
	[SerializeField]
	private GameObject groupShortage;

	/// <summary>グループ：制限超過</summary>
	[SerializeField]
	private GameObject groupBoxLimit;

	/// <summary>
	/// Labels in the shortage group: quantity bought, price caption and value, and shortage caption
	/// and value, all filled by Init.
	/// </summary>
	[SerializeField]
	private UILabel labelShortageNumValue;

	[SerializeField]
	private UILabel labelShortagePrice;

	[SerializeField]
	private UILabel labelShortagePriceValue;

	[SerializeField]
	private UILabel labelShortageShortage;

	[SerializeField]
	private UILabel labelShortageShortageValue;

	/// <summary>
	/// Currency icons beside the price and the shortage; Init switches both to the same sprite.
	/// </summary>
	[SerializeField]
	private UISprite spriteMoneyMarkPrice;

	[SerializeField]
	private UISprite spriteMoneyMarkShortage;

	/// <summary>
	/// Parent of the count label. Init shifts it horizontally by half the width difference between
	/// the type and value labels.
	/// </summary>
	[SerializeField]
	private GameObject groupBoxLimitBoxNum;

	[SerializeField]
	private UILabel labelBoxLimitType;

	[SerializeField]
	private UILabel labelBoxLimitValue;

	[SerializeField]
	private UILabel labelBoxLimitComfirm;

	/// <summary>ボタンボタン：クリスタル購入</summary>
	[SerializeField]
	private GameObject groupButtonBuyCrystal;

	/// <summary>ボタン：ＯＫ</summary>
	[SerializeField]
	private GameObject groupButtonOk;

	/// <summary>グボタン：整理する</summary>
	[SerializeField]
	private GameObject groupButtonArrangement;

	/// <summary>グループ：整理拡張アイコン</summary>
	[SerializeField]
	private GameObject groupButtonArrangeExtension;

	/// <summary>
	/// Sprite on the extension button. Init enables it only when the shown box maximum is below the
	/// constant maximum.
	/// </summary>
	[SerializeField]
	private UISprite spriteButtonExtension;


	#endregion


	//---------------------------------------------------------------------------------------------
	//
	// 共通変数：ローカル
	//
	//---------------------------------------------------------------------------------------------
	#region 共通変数：ローカル

	internal delegate void DelegateResult	(Status				_result);
	/// <summary>
	/// Callbacks that receive the Status a dialog ended with, or the Type a check found, where
	/// Type.Max means none.
	/// </summary>
	internal delegate void DelegateErrorType(Type				_errorType);

	/// <summary>状態</summary>
	private Status	status;

	/// <summary>対象名</summary>
	private string	subjectName;

	/// <summary>金額計算用対象アイテム</summary>
	private MenuRecordItemBase record;

	/// <summary>スタック超過アイテムＩＤ</summary>
	private int					stackOverItemId	= 0;

	/// <summary>終了時にメッセージ通知先</summary>
	private GameObject			eventTarget;

	/// <summary>エラー種類</summary>
	private Type				nowType			= Type.Max;

	#endregion


	//---------------------------------------------------------------------------------------------
	//
	// 機能
	//
	//---------------------------------------------------------------------------------------------
	#region 機能

	/// <summary>メニュー起動(金額不足チェック)/// </summary>
	internal static IEnumerator RunCheckOwnMoney(
		MenuRecordItemBase			record,
		int							buyNum,
		DelegateResult				delegateResult,
		GameObject					eventTarget = null)
	{
		// Stays NonError when the money covers the purchase, so the callback fires without any
		// dialog.
		Status result	= Status.NonError;
		// GetShortageMoney returns owned minus needed, so a negative value means the player cannot
		// pay. For example, 500 owned against 3 × 200 gives -100.
		bool isError	= GetShortageMoney(record, buyNum) < 0;
		if (isError)
		{
			MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
			// Type.Max with a non-null record makes Run take the money-shortage setup. This
			// coroutine resumes only after the dialog has ended.
			yield return menuContent.StartCoroutine(
				Run(
					menuContent.panelRoot.gameObject,
					Type.Max, 0,
					record,
					buyNum,
					eventTarget,
					(_result) =>
						{
							result = _result;
						}));
		}
		delegateResult(result);
	}

	/// <summary>ボックスリミットチェック(サブ画面切り替え)/// </summary>
	internal static IEnumerator RunCheckBoxLimitChangeSubScene(
		DelegateErrorType			delegateType,
		GameObject					eventTarget)
	{
		// Runs the full check over all six box kinds, nested on the current content's coroutine
		// runner.
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		yield return menuContent.StartCoroutine(
			RunCheckBoxLimitChangeSubScene(delegateType, eventTarget, true, true, true, true, true, true));
	}

	/// <summary>ボックスリミットチェック(サブ画面切り替え)/// </summary>
	internal static IEnumerator RunCheckBoxLimitChangeSubScene(
		DelegateErrorType			delegateType,
		GameObject					eventTarget,
		bool						checkConsume,
		bool						checkEquip,
		bool						checkMaterial,
		bool						checkAbility,
		bool						checkFigure,
		bool						checkHouse)
	{
_Log.Y("MenuDialogItemError.RunCheckBoxLimitChangeSubScene() S");

		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		// Input stays blocked for the whole loop, including between dialogs, and RetControl
		// returns it once the loop ends.
		menuContent.SetControl(false);
		// Holds the type from the latest pass. After a successful arrange, the final report is
		// Type.Max if the boxes are now within limits.
		Type errorType	= Type.Max;
		bool isRetry	= false;

		do
		{
			// Each pass checks the game state again. An ErrorArrange result means the player went
			// to sort or extend boxes, so the loop repeats until no error remains or the dialog is
			// cancelled.
			yield return menuContent.StartCoroutine(
				RunCheckBoxLimit(
					checkConsume,
					checkEquip,
					checkMaterial,
					checkAbility,
					checkFigure,
					checkHouse,
					(_result) =>
						{
							isRetry	= false;	// 開始時にリセットしないため
							if (_result == Status.ErrorArrange)
							{
								isRetry = true;
							}
						},
					(_type) =>
						{
							errorType = _type;
						},
					eventTarget));
			// Waits one frame after each pass, before the next check or the final callback.
			yield return 0;

		} while (isRetry);

		menuContent.RetControl();

		if (delegateType != null)
		{
			// Reports Type.Max when the final pass hit no limit; otherwise it reports the type the
			// player cancelled on.
			delegateType(errorType);
		}
_Log.Y("MenuDialogItemError.RunCheckBoxLimitChangeSubScene() E");
	}

	/// <summary>ボックスリミットチェック/// </summary>
	private static IEnumerator RunCheckBoxLimit(
		bool						checkConsume,
		bool						checkEquip,
		bool						checkMaterial,
		bool						checkAbility,
		bool						checkFigure,
		bool						checkHouse,
		DelegateResult				delegateResult,
		DelegateErrorType			delegateType,
		GameObject					eventTarget)
	{
		// Checks run in a fixed priority: consumable stack overflow, then material stack overflow,
		// then box limits in enum order. Only the first hit is shown.
		Status result			= Status.NonError;
		Type type				= Type.Max;
		int stackOverItemId		= 0;

		if (checkConsume)
		{
			// A positive return is taken as the id of the stack-over item and kept for the dialog;
			// 0 or less means none was found.
			stackOverItemId = GameManager.GetItemStackOver(ItemCategory.Consumable);
			if (0 < stackOverItemId)
			{
				type = Type.StackOverItem;
			}
		}

		if (checkMaterial && type == Type.Max)
		{
			// Reached only when the consumable check found nothing, so a positive id here replaces
			// that earlier result.
			stackOverItemId = GameManager.GetItemStackOver(ItemCategory.Material);
			if (0 < stackOverItemId)
			{
				type = Type.StackOverMaterial;
			}
		}

		if (type == Type.Max)
		{
			if (checkConsume && !GameManager.CheckCanAction(ItemCategory.Consumable))
			{
				type = Type.BoxLimitItem;
			}
			else if (checkEquip && !GameManager.CheckCanAction(ItemCategory.Equippable))
			{
				type = Type.BoxLimitEquip;
			}
			else if (checkMaterial && !GameManager.CheckCanAction(ItemCategory.Material))
			{
				type = Type.BoxLimitMaterial;
			}
			else if (checkAbility && !GameManager.CheckCanAction(ItemCategory.Ability))
			{
				type = Type.BoxLimitAbility;
			}
			else if (checkFigure && !GameManager.CheckCanAction(ItemCategory.Figure))
			{
				type = Type.BoxLimitFigure;
			}
			else if (checkHouse && !GameManager.CheckCanAction(ItemCategory.House))
			{
				type = Type.BoxLimitHouse;
			}
		}

		// Every error type found above is below Type.Max, so this is true exactly when one of the
		// branches matched.
		bool isError	= ((int)type < (int)(Type.Max));
		if (isError)
		{
			MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
			// record is null, so Run takes the box or stack setup with stackOverItemId. Run does
			// not use the buyNum of 0 on that path.
			yield return menuContent.StartCoroutine(
				Run(
					menuContent.panelRoot.gameObject,
					type,
					stackOverItemId,
					null,
					0,
					eventTarget,
					(_result)=>
						{
							result = _result;
						}));
		}

		// Both callbacks fire even when there is no error, reporting NonError and Type.Max.
		if (delegateResult != null) { delegateResult(result); }
		if (delegateType != null) { delegateType(type); }
	}

	/// <summary>メニュー起動/// </summary>
	static IEnumerator Run(
		GameObject					parent,
		Type 						type,
		int							stackOverItemId,
		MenuRecordItemBase			record,
		int							buyNum,
		GameObject					eventTarget,
		DelegateResult				delegateResult)
	{

_Log.W("MenuDialogItemError.Run() S");
		// コンテンツ取得
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		// Without current content the coroutine ends at once and delegateResult is never called,
		// so the caller's result keeps its initial value.
		if (menuContent == null){ yield break; }

		// 操作禁止
		menuContent.SetControl(false);

		// メニュー生成
		MenuDialogItemError dialog	= MenuUtility.CreateFromPrefab<MenuDialogItemError>(parent, PREFAB_NAME);
		// A record means a money shortage; otherwise the type and stack item id drive the box or
		// stack setup.
		if (record != null)
		{
			dialog.InitShortageMoney(record, buyNum, eventTarget);
		}
		else
		{
			dialog.InitOverItem(type, stackOverItemId, eventTarget);
		}
		dialog.ReqDispIn();
		while (!dialog.IsDispInEnd()) { yield return 0;	}
		menuContent.SetControl(true);
		// Init sets status to Exec, and only the button and content-pop coroutines change it, so
		// this loop is where the dialog waits for the player.
		while (dialog.status == Status.Exec) { yield return 0; }
		// Two RetControl calls, one for each SetControl call made earlier in this method.
		menuContent.RetControl();
		menuContent.RetControl();

		// The status is read before the object is destroyed, so the caller receives ErrorArrange
		// or ErrorCancel.
		delegateResult(dialog.status);
		if (dialog != null) { MenuUtility.Destroy(dialog.gameObject); }
		dialog	= null;
_Log.W("MenuDialogItemError.Run() E");
	}

	/// <summary>初期化(金額不足)/// </summary>
	private void InitShortageMoney(MenuRecordItemBase record, int buyNum, GameObject eventTarget)
	{
		// Maps the record's payment method to a shortage type and to the text id of the currency
		// name, which becomes subjectName.
		Type type		= Type.Max;
		string textId	= null;

		switch (record.PaymentMethod)
		{
			case PaymentMethodType.Crystal:			{ type = Type.ShortageCrystal;			textId = "C_PARAMETER_PAYMENT_METHOD_TYPE_CRYSTAL";			break; }
			case PaymentMethodType.Gill:			{ type = Type.ShortageGil;				textId = "C_PARAMETER_PAYMENT_METHOD_TYPE_GILL";			break; }
			case PaymentMethodType.FriendPoint:		{ type = Type.ShortageFriendPoint;		textId = "C_PARAMETER_PAYMENT_METHOD_TYPE_FRIEND_POINT";	break; }
			case PaymentMethodType.Exp:				{ type = Type.ShortagePurchaseExp;		textId = "C_PARAMETER_PAYMENT_METHOD_TYPE_EXP";				break; }
			case PaymentMethodType.SilverSymbol:	{ type = Type.ShortageSilverSymbol;		textId = "C_PARAMETER_PAYMENT_METHOD_TYPE_SILVER_SYMBOL";	break; }
			case PaymentMethodType.GoldSymbol:		{ type = Type.ShortageGoldSymbol;		textId = "C_PARAMETER_PAYMENT_METHOD_TYPE_GOLD_SYMBOL";		break; }
			case PaymentMethodType.AgitoSymbol:		{ type = Type.ShortageAgitoSymbol;		textId = "C_PARAMETER_PAYMENT_METHOD_TYPE_AGITO_SYMBOL";	break; }
		}

		// Payment methods outside these seven leave type at Max, and Init is skipped.
		if (type != Type.Max)
		{
			Init(type, 0, MenuUtility.GetText(textId), record, buyNum, eventTarget);
		}
	}

	/// <summary>初期化(アイテムオーバー)/// </summary>
	private void InitOverItem(Type type, int stackOverItemId, GameObject eventTarget)
	{
		string textBoxId	= null;
		string subjectName	= null;

		// For stack overflow the subject is the item's name from ItemDatabase; for a full box it
		// is the localized box name chosen from the type.
		if (0 < stackOverItemId)
		{
			subjectName = ItemDatabase.Get(stackOverItemId).name;
		}
		else
		{
			switch (type)
			{
				case Type.BoxLimitItem:		{ textBoxId = "C_MENU_COMMON_BOX_NAME_ITEM";		break; }
				case Type.BoxLimitEquip:	{ textBoxId = "C_MENU_COMMON_BOX_NAME_EQUIP";		break; }
				case Type.BoxLimitMaterial:	{ textBoxId = "C_MENU_COMMON_BOX_NAME_MATERIAL";	break; }
				case Type.BoxLimitAbility:	{ textBoxId = "C_MENU_COMMON_BOX_NAME_ABILITY";		break; }
				case Type.BoxLimitFigure:	{ textBoxId = "C_MENU_COMMON_BOX_NAME_FIGURE";		break; }
				case Type.BoxLimitHouse:	{ textBoxId = "C_MENU_COMMON_BOX_NAME_HOUSE";		break; }
			}
		}

		if (textBoxId != null)
		{
			subjectName = MenuUtility.GetText(textBoxId);
		}

		if (subjectName != null)
		{
			// Init runs only when a name was found. buyNum 1 is passed, but only the shortage
			// layout displays that value.
			Init(type, stackOverItemId, subjectName, null, 1, eventTarget);
		}
	}

	/// <summary>初期化/// </summary>
	private void Init(
		Type				type,
		int					stackOverItemId,
		string				subjectName,
		MenuRecordItemBase	record,
		int					buyNum,
		GameObject			eventTarget)
	{
		// 対象の名前を設定
		this.nowType			= type;
		// These fields carry the error into the button coroutines, which read nowType,
		// stackOverItemId and eventTarget after Init returns.
		this.stackOverItemId	= stackOverItemId;
		this.subjectName		= subjectName;
		this.record				= record;
		this.eventTarget		= eventTarget;
		// Exec keeps Run's wait loop going until a button coroutine changes it.
		this.status				= Status.Exec;

		// エラー種別によってグループ処理
		bool isShortage		= (0 <= (int)type && (int)type <= 6);
		// The numeric ranges follow enum order: 0–6 are shortages and 7–12 are box limits. Stack
		// overflow is detected from the item id instead, so StackOverItem and StackOverMaterial
		// depend on a nonzero id.
		bool isBoxLimit		= (7 <= (int)type && (int)type <= 12);
		bool isStackOver	= !(this.stackOverItemId == 0);
		groupShortage.SetActive(isShortage);
		// Stack overflow reuses the box-limit group layout.
		groupBoxLimit.SetActive(isBoxLimit || isStackOver);

		// エラー種別によってボタンを切り替え
		bool isButtonCrystal	= (isShortage && nowType == Type.ShortageCrystal);
		bool isButtonOk			= (isShortage && nowType != Type.ShortageCrystal);
		// Every non-shortage error gets the arrange button unless the next check swaps it for the
		// extension group. That leaves the arrange button only for BoxLimitItem and the two
		// stack-over types.
		bool isButtonArrange	= !(isButtonCrystal || isButtonOk);
		bool isButtonExtension	= false;
		if (isButtonArrange)
		{
			if (	type == Type.BoxLimitEquip ||
					type == Type.BoxLimitMaterial ||
					type == Type.BoxLimitFigure ||
					type == Type.BoxLimitAbility ||
					type == Type.BoxLimitHouse)
			{
				isButtonExtension	= true;
				isButtonArrange		= false;
			}
		}
		groupButtonBuyCrystal.SetActive(isButtonCrystal);
		groupButtonOk.SetActive(isButtonOk);
		groupButtonArrangement.SetActive(isButtonArrange);
		groupButtonArrangeExtension.SetActive(isButtonExtension);

		// お金不足の場合
		if (isShortage)
		{
			// タイトル
			labelTitle.text						= MenuUtility.GetText("C_MENU_ITEM_ERROR_SHORTAGE", this.subjectName);

			// 不足数
			labelShortageNumValue.text			= "" + buyNum;

			// Symbol currencies replace the price caption with a different text; other currencies
			// keep the prefab's caption.
			if (	type == Type.ShortageSilverSymbol ||
					type == Type.ShortageGoldSymbol ||
					type == Type.ShortageAgitoSymbol)
			{
				labelShortagePrice.text			= MenuUtility.GetText("C_MENU_ITEM_ERROR_BOXLIMIT_EXCHANGE");
			}

			// 不足額計算用金額
			if ((this.record as MenuRecordSaleItem) == null)
			{
				// MenuRecordSaleItem records show the discounted price, the same price
				// GetShortageMoney uses, so the shown price and shortage agree.
				labelShortagePriceValue.text	= GetBuyPrice(this.record, buyNum).ToString("#,0");
			}
			else
			{
				labelShortagePriceValue.text	= GetBuyPriceDiscount(this.record, buyNum).ToString("#,0");
			}

			string coron						= MenuUtility.GetText("C_MENU_COMMON_CORON");

			// 不足額
			labelShortageShortage.text			=
				MenuUtility.GetText("C_MENU_ITEM_ERROR_SHORTAGE_MONEY", this.subjectName) + coron;
			// GetShortageMoney is negative here, so negating it gives the positive amount missing.
			// For example, 500 owned and 600 needed shows 100, formatted with group separators by
			// "#,0".
			long shortage						= -GetShortageMoney(this.record, buyNum);
			labelShortageShortageValue.text		= MenuUtility.TextColorRed + shortage.ToString("#,0");

			// Crystal is the default icon, so ShortageCrystal needs no branch.
			string markName = "MarkCrystal";
			if (type == Type.ShortageGil)			{ markName = "MarkGil"; }
			else if (type == Type.ShortageFriendPoint)	{ markName = "MarkFriend"; }
			else if (type == Type.ShortagePurchaseExp)	{ markName = "MarkPurchaseExp"; }
			else if (type == Type.ShortageSilverSymbol)	{ markName = "MarkSilverSymbol"; }
			else if (type == Type.ShortageGoldSymbol)	{ markName = "MarkGoldSymbol"; }
			else if (type == Type.ShortageAgitoSymbol)	{ markName = "MarkAgitoSymbol"; }

			MenuUtility.ChangeSpriteTexture(spriteMoneyMarkPrice, markName);
			MenuUtility.ChangeSpriteTexture(spriteMoneyMarkShortage, markName);
		}

		// 制限超過の場合
		else if (isBoxLimit || isStackOver)
		{
			// タイトル
			labelTitle.text						= MenuUtility.GetText("C_MENU_ITEM_ERROR_BOX_LIMIT_TITLE");

			// ボックス種類
			string boxTypeName					= this.subjectName;
			// A stack-over subject is the item name and is kept as is, as is the ability box name.
			// Other box names are wrapped in the box-type text.
			if (isStackOver){}
			else if (type == Type.BoxLimitAbility)
			{
				boxTypeName						= this.subjectName;
			}
			else
			{
				boxTypeName						= MenuUtility.GetText("C_MENU_ITEM_ERROR_BOX_LIMIT_BOX_TYPE", this.subjectName);
			}
			labelBoxLimitType.text				= boxTypeName;

			// 最大数ボックス数
			int boxNowValue						= 0;
			int boxMaxValue						= 0;
			int boxMaxValueConst				= 0;

			var userData						= GameManager.UserData.ReferenceValue;

			if (isStackOver)
			{
				// For stack overflow, the count shown is the item's held quantity against
				// MAX_STACK_COUNT. The two maximums are equal, so the extension sprite is
				// disabled.
				boxNowValue						= GameManager.GetItemCount(this.stackOverItemId);
				boxMaxValue						= GameConstantDatabase.Get("MAX_STACK_COUNT").IntValue;
				boxMaxValueConst				= boxMaxValue;
			}

			else if (type == Type.BoxLimitItem)
			{
				// The shown maximum and the constant maximum both come from
				// MAX_CONSUMABLE_ITEM_BOX_NUM, so the extension sprite is disabled for this box.
				boxNowValue						= GameManager.ConsumableItems.ListItemCount;
				boxMaxValue						= GameConstantDatabase.Get("MAX_CONSUMABLE_ITEM_BOX_NUM").IntValue;
				boxMaxValueConst				= GameConstantDatabase.Get("MAX_CONSUMABLE_ITEM_BOX_NUM").IntValue;
			}

			else if (type == Type.BoxLimitEquip)
			{
				boxNowValue						= GameManager.EquippableItems.ListItemCount;
				// Shows the player's own box size; the constant maximum only decides whether the
				// extension sprite is enabled.
				boxMaxValue						= userData.item_box_num;
				boxMaxValueConst				= GameConstantDatabase.Get("MAX_ITEM_BOX_NUM").IntValue;
			}

			else if (type == Type.BoxLimitMaterial)
			{
				// Materials and synthesis recipes share the box, so both counts are added; for
				// example, 80 materials and 20 recipes show 100.
				boxNowValue						= GameManager.MaterialItems.ListItemCount
												+ GameManager.ItemSynthRecipes.ListItemCount;
				boxMaxValue						= userData.item_box_num;
				boxMaxValueConst				= GameConstantDatabase.Get("MAX_ITEM_BOX_NUM").IntValue;
			}

			else if (type == Type.BoxLimitAbility)
			{
				boxNowValue						= GameManager.Abilities.ListItemCount;
				boxMaxValue						= userData.ability_box_num;
				boxMaxValueConst				= GameConstantDatabase.Get("MAX_ABILITY_BOX_NUM").IntValue;
			}

			else if (type == Type.BoxLimitFigure)
			{
				boxNowValue						= GameManager.FigureItems.ListItemCount;
				// The figure box shows a fixed maximum of 20 rather than a user value.
				boxMaxValue						= 20;
				boxMaxValueConst				= GameConstantDatabase.Get("MAX_ITEM_BOX_NUM").IntValue;
			}

			else if (type == Type.BoxLimitHouse)
			{
				boxNowValue						= GameManager.HouseItems.ListItemCount;
				boxMaxValue						= userData.house_box_num;
				boxMaxValueConst				= GameConstantDatabase.Get("MAX_HOUSE_BOX_NUM").IntValue;
			}
			// Shown in red as current/maximum, for example "100/100".
			labelBoxLimitValue.text				= MenuUtility.TextColorRed + boxNowValue + "/" + boxMaxValue;

			// メッセージ表示位置調整
			float addSpace						=
				(MenuUtility.GetLabelW(this.labelBoxLimitType) + 10f -
				(MenuUtility.GetLabelW(this.labelBoxLimitValue) + 10f)) / 2;
			// The two +10 terms cancel, so the offset is half the width difference. A 120-wide
			// type label and a 60-wide value label give 30.
			MenuUtility.SetLocalPositionX(this.groupBoxLimitBoxNum, addSpace);

			// ボックス拡張アイコン表示切り替え
			MenuUtility.ButtonSpriteEnable(this.spriteButtonExtension, boxMaxValue < boxMaxValueConst);

			// 確認メッセージ
			labelBoxLimitComfirm.text			= MenuUtility.GetText("C_MENU_ITEM_ERROR_BOXLIMIT_CONFIRM", this.subjectName);
		}
	}

	/// <summary>金額取得/// </summary>
	private static long GetBuyPrice(MenuRecordItemBase record, int buyNum)
	{
		// buyNum times the unit price for the record's payment method. GetBuyPriceDiscount does
		// the same with the discounted unit price.
		long money		= 0;

		money			= buyNum * record.shopItemData.GetBuyPrice(record.PaymentMethod);

		return money;
	}

	/// <summary>金額取得/// </summary>
	private static long GetBuyPriceDiscount(MenuRecordItemBase record, int buyNum)
	{
		long money		= 0;

		money			= buyNum * record.shopItemData.GetBuyPriceDiscount(record.PaymentMethod);

		return money;
	}

	/// <summary>足りない金額計算/// </summary>
	private static long GetShortageMoney(MenuRecordItemBase record, int buyNum)
	{
		// Returns the owned amount minus the cost, so a negative result is the missing amount and
		// zero means exactly enough.
		long money			= 0;

		// 所持金取得
		var userData		= GameManager.UserData.ReferenceValue;
		long ownMoney		= 0;
		// Payment methods outside these cases leave ownMoney at 0.
		switch (record.PaymentMethod)
		{
			case PaymentMethodType.Crystal:			{ ownMoney = userData.TotalCrystal;	break; }
			case PaymentMethodType.Gill:			{ ownMoney = userData.gill;			break; }
			case PaymentMethodType.FriendPoint:		{ ownMoney = userData.friend_point;	break; }
			case PaymentMethodType.Exp:				{ ownMoney = userData.PurchaseExp;	break; }
			case PaymentMethodType.SilverSymbol:	{ ownMoney = GameManager.GetSilverSymbolCount();	break; }
			case PaymentMethodType.GoldSymbol:		{ ownMoney = GameManager.GetGoldSymbolCount();	break; }
			case PaymentMethodType.AgitoSymbol:		{ ownMoney = GameManager.GetAgitoSymbolCount();	break; }
		}

		// 本来必要な金額
		long needMoney	= 0;
		// Sale records are costed at the discounted price, the same choice Init makes for the
		// price label.
		MenuRecordSaleItem recordSaleItem = record as MenuRecordSaleItem;
		if (recordSaleItem == null)
		{
			needMoney	= GetBuyPrice(record, buyNum);
		}
		else
		{
			needMoney	= GetBuyPriceDiscount(record, buyNum);
		}

		// Example: 1,000 crystals owned and 3 × 400 needed gives 1,000 - 1,200 = -200.
		money			= ownMoney - needMoney;

		return money;
	}

	#endregion


	//---------------------------------------------------------------------------------------------
	//
	// インタフェース：IMenuDisp
	//
	//---------------------------------------------------------------------------------------------
	#region インタフェース：IMenuDisp

	// インタフェース：IMenuDisp：演出処理のリクエスト(表示・非表示)/// 
	public void ReqDispIn() { ReqDisp(true); }

	// インタフェース：IMenuDisp：演出処理のリクエスト(表示・非表示)/// 
	public void ReqDispIn(float addDelay) { ReqDisp(true, addDelay); }

	// インタフェース：IMenuDisp：演出処理のリクエスト(表示・非表示)/// 
	public void ReqDispOut() { ReqDisp(false); }

	// インタフェース：IMenuDisp：演出処理のリクエスト(表示・非表示)/// 
	public void ReqDispOut(float addDelay) { ReqDisp(false, addDelay); }

	// インタフェース：IMenuDisp：演出処理のリクエスト(表示・非表示)/// 
	public void ReqDisp(bool blIn) { ReqDisp(blIn, 0); }

	// インタフェース：IMenuDisp：演出処理のリクエスト(表示・非表示)/// 
	public void ReqDisp(bool blIn, float addDelay)
	{
		// 表示＋メニューのアバターが見えていたら寄せる
		if (blIn)
		{
			// When the menu avatar at index 0 is visible, the dialog's display x becomes 100
			// instead of 0. The y of -30 applies either way.
			float posAdd				= 0;
			MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
			if (menuContent != null)
			{
				if (menuContent.IsAvatarDisp(0))
				{
					posAdd				= 100;
				}
			}
			this.menuTween.DispPos = new Vector3(posAdd, -30, 0);
		}

		// The tween object is activated before every request, for hiding as well as showing.
		this.menuTween.gameObject.SetActive(true);

		this.menuTween.ReqDisp(blIn);
	}

	// インタフェース：IMenuDisp：演出待ち：表示
	public bool IsDispInEnd() { return this.menuTween.IsDispInEnd(); }

	// インタフェース：IMenuDisp：演出待ち：非表示
	public bool IsDispOutEnd() { return this.menuTween.IsDispOutEnd(); }

	#endregion


	//---------------------------------------------------------------------------------------------
	//
	// ボタンイベントハンドラー
	//
	//---------------------------------------------------------------------------------------------
	#region ボタンイベントハンドラー

	/// <summary>ボタンイベントハンドラー(アクションボタン)/// </summary>
	private IEnumerator OnClickButtonAction()
	{
		// Works out where to send the player, plays the hide tween, then moves to that content.
		// Shop and item box transitions end this coroutine early and leave the status to
		// RunContentPopFinished.
		_Log.W("MenuDialogItemError.OnClickButtonAction() S");

		// コンテンツ取得
		MenuContentBase	menuContent	= MenuUtility.GetNowMenuContent();

		// 操作無効
		menuContent.SetControl(false);

		ShopContentDelivery deliveryShop		= null;
		ItemBoxContentDelivery deliveryItemBox	= null;

		// Same ranges as in Init. The ability box is kept apart because it goes to the deck-make
		// content rather than the item box.
		bool isBoxLimit						= (7 <= (int)nowType && (int)nowType <= 12);
		bool isBoxLimitAbility				= nowType == Type.BoxLimitAbility;
		bool isStackOver					= !(stackOverItemId == 0);

		// アクションは共通処理
		// 金貨
		if (	nowType == Type.ShortageGil ||
				nowType == Type.ShortageFriendPoint ||
				nowType == Type.ShortagePurchaseExp)
		{
			// Gil, friend point and purchase experience shortages open nothing: the dialog just
			// hides and reports ErrorArrange. Symbol shortages fall through every branch and end
			// the same way.
			;
		}
		// クリスタル
		else if (nowType == Type.ShortageCrystal)
		{
			// The callback starts RunContentPopFinished on this dialog, which sets ErrorArrange,
			// notifies eventTarget and destroys the dialog.
			deliveryShop	= new ShopContentDelivery(
									ShopContent.SubScene.ShopCrystal,
									PurchasePathType.Shop,
									false,
									RightMenu.BackType.Prev,
									ContentManager.NowContent,
									(_success) => { StartCoroutine(RunContentPopFinished(_success)); }
							);
		}
		// 制限超過かスタック上限
		else if (isStackOver || (isBoxLimit && !isBoxLimitAbility))
		{
			// BoxLimitFigure sets no sub scene, so its sub scene stays Max, no delivery is built,
			// and the dialog only hides.
			ItemBoxContent.SubScene reqSubScene	= ItemBoxContent.SubScene.Max;
			bool isDispRightMenu				= true;
			if (isStackOver)
			{
				reqSubScene						= ItemBoxContent.SubScene.Item;
				// A stack-over material opens the material sub scene; the silver, gold and Agito
				// symbol materials also hide the right menu.
				if (MenuUtility.IsItemMaterial(this.stackOverItemId))
				{
					if (		this.stackOverItemId == MaterialItemDatabase.ID_SILVER_SYMBOL ||
								this.stackOverItemId == MaterialItemDatabase.ID_GOLD_SYMBOL ||
								this.stackOverItemId == MaterialItemDatabase.ID_AGITO_SYMBOL)
					{
						isDispRightMenu				= false;
					}
					reqSubScene						= ItemBoxContent.SubScene.Material;
				}
			}
			else if (nowType == Type.BoxLimitItem){	reqSubScene = ItemBoxContent.SubScene.Item; }
			else if (nowType == Type.BoxLimitEquip){ reqSubScene = ItemBoxContent.SubScene.Equip; }
			else if (nowType == Type.BoxLimitMaterial)
			{
				reqSubScene							= ItemBoxContent.SubScene.Material;
				var materialHolder					= GameManager.GetOwnedList(ItemCategory.Material);
				var recipeHolder					= GameManager.GetOwnedList(ItemCategory.ItemSynthRecipe);
				// The material sub scene is the default. The recipe sub scene is chosen when
				// recipes overflow their stack or outnumber materials, unless materials overflow
				// first.
				if (GameManager.CheckItemStackOver(materialHolder))
				{
					reqSubScene						= ItemBoxContent.SubScene.Material;
				}
				else if (GameManager.CheckItemStackOver(recipeHolder) || materialHolder.ListItemCount < recipeHolder.ListItemCount)
				{
					reqSubScene						= ItemBoxContent.SubScene.Recipe;
				}
			}
			else if (nowType == Type.BoxLimitHouse){ reqSubScene = ItemBoxContent.SubScene.House; }

			if (reqSubScene != ItemBoxContent.SubScene.Max)
			{
				deliveryItemBox	= new ItemBoxContentDelivery(
										reqSubScene,
										isDispRightMenu,
										RightMenu.BackType.Prev,
										ContentManager.NowContent,
										(_success) => { StartCoroutine(RunContentPopFinished(_success)); }
								);
			}
		}

		// パネルアウトさせる
		this.menuTween.ReqDispOut();
		// Waits for the hide tween to finish before any content change.
		while (!this.menuTween.IsDispOutEnd()) { yield return 0; }

		// ここからどちらかに遷移する
		if (deliveryShop != null || deliveryItemBox != null || isBoxLimitAbility)
		{
			// メニュー背景を表示するか
			bool dispMenuBg			= false;
			// Only the ability path passes true for the menu background flag.
			if (isBoxLimitAbility)	{ dispMenuBg = true; }

			yield return StartCoroutine(menuContent.RunChangeContentDispOut(dispMenuBg));

			if (ContentManager.NowContent == null)
			{
				_Log.Y("Please Use Prefab Content.");
			}
			else
			{
				if (deliveryShop != null)
				{
					// Ends before the RetControl and status change below. The status is set later
					// by RunContentPopFinished through the delivery callback.
					ContentManager.ReqPushContentFromClass(typeof(ShopContent), deliveryShop);
					yield return 0;
					yield break;
				}
				else if (deliveryItemBox != null)
				{
					ContentManager.ReqPushContentFromClass(typeof(ItemBoxContent), deliveryItemBox);
					yield return 0;
					yield break;
				}
				else if (isBoxLimitAbility)
				{
					// ボックス上限：ウゴメモ：起動器から遷移
					yield return StartCoroutine(menuContent.RunDeckMakeContent(DeckMakeAdditionalContent.SubScene.List));
				}
			}

			// Reached on the ability path after the deck-make content returns, or when there is no
			// current content.
			yield return StartCoroutine(menuContent.RunChangeContentDispIn());
		}

		// 操作有効
		menuContent.RetControl();

		// 終了
		status = Status.ErrorArrange;
		_Log.W("MenuDialogItemError.OnClickButtonAction() E");
	}

	/// <summary>ボタンイベントハンドラー(キャンセルボタン)/// </summary>
	private IEnumerator OnClickButtonCancel()
	{
		// コンテンツ取得
		MenuContentBase	menuContent	= MenuUtility.GetNowMenuContent();

		// 操作無効
		menuContent.SetControl(false);

		// パネルアウトさせる
		this.menuTween.ReqDispOut();
		// After the hide tween, ErrorCancel ends Run's wait and stops the retry loop in
		// RunCheckBoxLimitChangeSubScene.
		while (!this.menuTween.IsDispOutEnd()) { yield return 0; }

		// 操作有効
		menuContent.RetControl();

		// 終了
		status = Status.ErrorCancel;
	}

	/// <summary>ボタンイベントハンドラー(エクステンションボタン)/// </summary>
	private IEnumerator OnClickButtonExtension()
	{
		// Opens the extension dialog after hiding this one. ErrorArrange afterwards makes the box
		// check run again, whatever the player did there.
		_Log.W("MenuDialogItemError.OnClickButtonExtension() S");
		// コンテンツ取得
		MenuContentBase	menuContent	= MenuUtility.GetNowMenuContent();

		// 操作無効
		menuContent.SetControl(false);

		// パネルアウトさせる
		this.menuTween.ReqDispOut();
		while (!this.menuTween.IsDispOutEnd()) { yield return 0; }

		// The ability box uses the ability extension; every other type reaching here uses the item
		// box extension.
		MenuDialogItemErrorExtension.Type extensionType = MenuDialogItemErrorExtension.Type.ItemBox;
		if (nowType == Type.BoxLimitAbility)		{ extensionType	= MenuDialogItemErrorExtension.Type.Ability; }
		yield return StartCoroutine(MenuDialogItemErrorExtension.Run(this, extensionType, eventTarget));

		// 操作有効
		menuContent.RetControl();

		// 終了
		status = Status.ErrorArrange;
		_Log.W("MenuDialogItemError.OnClickButtonExtension() E");
	}


	/// <summary>
	/// Started through the shop or item box delivery callback. It restores the menu display, marks
	/// the dialog ErrorArrange, notifies eventTarget and destroys the dialog object.
	/// </summary>
	private IEnumerator RunContentPopFinished(bool success)
	{
		// コンテンツ取得
		MenuContentBase	menuContent	= MenuUtility.GetNowMenuContent();

		// 操作無効
		menuContent.SetControl(false);

		// Synthesis content only switches its backgrounds back on instead of running the
		// display-in transition.
		if ((menuContent as ItemSynthContent) == null)
		{
			yield return StartCoroutine(menuContent.RunChangeContentDispIn());
		}
		else
		{
			menuContent.MenuBgSetActive(true);
			menuContent.MenuBgSynthDemoSetActive(true);
		}

		// 操作有効
		menuContent.RetControl();

		// 終了
		status = Status.ErrorArrange;

		// SendMessage passes this dialog's GameObject to the handler on eventTarget.
		if (eventTarget != null) { eventTarget.SendMessage("OnMenuDialogItemErrorContentPopFinished", this.gameObject); }

		MenuUtility.Destroy(this.gameObject);
	}

	#endregion

}
