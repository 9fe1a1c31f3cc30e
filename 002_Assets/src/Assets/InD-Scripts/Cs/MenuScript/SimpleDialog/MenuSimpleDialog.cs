using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 共通簡易メッセージダイアログ
/// </summary>
[Serializable]
internal sealed class MenuSimpleDialog : MonoBehaviour, IMenuDisp
{
#region Public
	/// <summary>
	/// One pair of button settings per dialog type. L is button 1 and R is button 2. The texture
	/// name gets a "Button" prefix, and the key type picks which button the device's Back key
	/// presses.
	/// </summary>
	private class ButtonData
	{
		internal string texNameL;
		internal DeviceButton.KeyType deviceKeyTypeL;

		internal string texNameR;
		internal DeviceButton.KeyType deviceKeyTypeR;

		public ButtonData(string texNameL, DeviceButton.KeyType deviceKeyTypeL, string texNameR, DeviceButton.KeyType deviceKeyTypeR)
		{
			this.texNameL = texNameL;
			this.deviceKeyTypeL = deviceKeyTypeL;

			this.texNameR = texNameR;
			this.deviceKeyTypeR = deviceKeyTypeR;
		}
	}

	/// <summary>
	/// RunDisp waits while the result is None. Only OnClickButton1 and OnClickButton2 set Button1
	/// or Button2.
	/// </summary>
	internal enum Result
	{
		None = 0,
		Default = None,	// まだ押されていない

		Button1 = 1,
		Button2 = 2,

		Max = 3,
	}

	internal enum Type
	{
		Ok = 0,				// Ok
		Back,				// Back

		OkCancel,			// OkCancel
		NoYes,				// NoYes
		YesNo,				// YesNo

		DeleteCancel,		// デリート(キャンセル)
		RevokeCancel,		// 解除(キャンセル)

		ApplyCancel,		// 申請(キャンセル)
		BuyCancel,			// 購入(キャンセル)
		SellCancel,			// 売却(キャンセル)
		RecoveryGiveup,		// 回復(諦める)

		BuyGiveup,			// 購入(諦める)

		ExchangeCancel,								// 交換(キャンセル)

		SynthCancel,									// 強化(キャンセル)

		Decision,							// 確定

		ResqueReturn,							// 救助隊を呼びますか...?

		UseRescue,								// 使用(救助隊を呼ぶ)
		UseGiveup,								// 使用(諦める)

		BackStay,								// Back(留まる)

		BackInterruption,						// 戻る(中断)

		Close,									// 閉じる

		Giveup,									// 断る

		BackHomeCancel,							// お家にかえる

		GoMissionSelectCancel,					// ミッションセレクトに戻る

		DrawCancel,								// 抽選

		LookLeave,								// ことばがけ

		Max
	}
#endregion // Public

#region Serialize

	/// <summary> メニュートゥイーン </summary>
	[SerializeField]
	internal MenuTween menuTween;

	/// <summary> メッセージ </summary>
	[SerializeField]
	UILabel labelMessage;

	/// <summary> ボタングループ1 </summary>
	[SerializeField]
	GameObject groupButton1;

	/// <summary> ボタングループ2 </summary>
	[SerializeField]
	GameObject groupButton2;

	/// <summary> ボタン1 </summary>
	[SerializeField]
	UISprite spriteButton1;

	/// <summary> ボタン2 </summary>
	[SerializeField]
	UISprite spriteButton2;

	/// <summary> マスク </summary>
	[SerializeField]
	UISprite spriteMask;

	/// <summary> ライン </summary>
	[SerializeField]
	UISprite spriteLine;

	/// <summary> アイテムポップアップの元 </summary>
	[SerializeField]
	MenuSimpleDialogItemPopup sourceItemPopup;

	/// <summary> ウィンドウ部分 </summary>
	[SerializeField]
	GameObject objectWindow;

#endregion // Serialize

#region Public Field

	/// <summary> プレハブ名 </summary>
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuSimpleDialog/MenuSimpleDialog";

	/// <summary> パネルDepth </summary>
	internal static readonly int PanelDepth = 120;

	/// <summary> メッセージ最大サイズ幅 </summary>
	internal static readonly float MessageMaxW = 640.0f;

	/// <summary> メッセージ最大サイズ高さ </summary>
	internal static readonly float MessageMaxH = 280.0f;

	// 結果
	internal Result result;

#endregion // Public Field

#region Private Field

	/// <summary> タイプ </summary>
	private Type type = Type.Max;
	/// <summary>
	/// Indexed by (int)Type, so entries must stay in the same order as the Type enum, one per
	/// member (26 now). Passing Type.Max, or adding a type without an entry here, makes Init throw
	/// IndexOutOfRangeException. A null right texture means the dialog has a single button.
	/// </summary>
	private ButtonData[] buttonData = new ButtonData[]{
		new ButtonData("Ok",  DeviceButton.KeyType.Back, null,        DeviceButton.KeyType.None),	// Ok
		new ButtonData("Back",DeviceButton.KeyType.Back, null,        DeviceButton.KeyType.None),	// Back
		new ButtonData("Ok",  DeviceButton.KeyType.None, "CancelNon", DeviceButton.KeyType.Back),	// OkCancel
		new ButtonData("No",  DeviceButton.KeyType.Back, "YesNon",    DeviceButton.KeyType.None),	// NoYes
		new ButtonData("Yes", DeviceButton.KeyType.None, "NoNon",     DeviceButton.KeyType.Back),	// YesNo
		new ButtonData("Delete",    DeviceButton.KeyType.None, "CancelNon",     DeviceButton.KeyType.Back),	// DeleteCancel
		new ButtonData("Revoke",    DeviceButton.KeyType.None, "CancelNon",     DeviceButton.KeyType.Back),	// RevokeCancel
		new ButtonData("AddFriend", DeviceButton.KeyType.None, "CancelNon",     DeviceButton.KeyType.Back),	// ApplyCancel
		new ButtonData("Buy",       DeviceButton.KeyType.None, "CancelNon",     DeviceButton.KeyType.Back),	// BuyCancel
		new ButtonData("Sell",      DeviceButton.KeyType.None, "CancelNon",     DeviceButton.KeyType.Back),	// SellCancel
		new ButtonData("Recovery",  DeviceButton.KeyType.None, "GiveUp",        DeviceButton.KeyType.Back),	// RecoveryGiveup
		new ButtonData("Buy",       DeviceButton.KeyType.None, "GiveUp",        DeviceButton.KeyType.Back),	// BuyGiveup
		new ButtonData("Exchange",  DeviceButton.KeyType.None, "CancelNon",     DeviceButton.KeyType.Back),	// ExchangeCancel
		new ButtonData("Synth",   DeviceButton.KeyType.None, "CancelNon",     DeviceButton.KeyType.Back),	// SynthCancel
		new ButtonData("Decision",  DeviceButton.KeyType.None, "BackNon",       DeviceButton.KeyType.Back),	// Decision
		new ButtonData("BelieveWait", DeviceButton.KeyType.None, "ReturnNon",   DeviceButton.KeyType.Back),	// ResqueReturn
		new ButtonData("Use",       DeviceButton.KeyType.None, "RescueRequestNon", DeviceButton.KeyType.Back),	// UseRescue
		new ButtonData("Use",       DeviceButton.KeyType.None, "GiveUp",        DeviceButton.KeyType.Back),	// UseGiveup
		new ButtonData("Back",      DeviceButton.KeyType.Back, "StayNon",    DeviceButton.KeyType.None),	// BackStay
		new ButtonData("Back",      DeviceButton.KeyType.Back, "Interruption",DeviceButton.KeyType.None),	// BackInterruption
		new ButtonData("Close",     DeviceButton.KeyType.Back, null,         DeviceButton.KeyType.None),	// Close
		new ButtonData("GiveUp",    DeviceButton.KeyType.Back, null,         DeviceButton.KeyType.None),	// Giveup
		new ButtonData("BackHome",  DeviceButton.KeyType.Back, "CancelNon",  DeviceButton.KeyType.None),	// BackHomeCancel
		new ButtonData("GoToMisson",DeviceButton.KeyType.Back, "CancelNon",  DeviceButton.KeyType.None),	// GoMissionSelectCancel
		new ButtonData("Draw",      DeviceButton.KeyType.None, "CancelNon",  DeviceButton.KeyType.Back),	// DrawCancel
		new ButtonData("Leave",     DeviceButton.KeyType.None, "Look",       DeviceButton.KeyType.Back),	// LookLeave
	};

	/// <summary> イベントターゲット </summary>
	private GameObject eventTarget;

#endregion // Private Field

#region Property

	/// <summary> ラベル設定 </summary>
	internal UILabel LabelMessage
	{
		get { return this.labelMessage; }
	}

#endregion // Property

#region Public Method

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="parent"> 親 </param>
	/// <returns> MenuSimpleDialog </returns>
	internal static MenuSimpleDialog Create(GameObject parent)
	{
		// The new instance's menuTween object is still active here. The longer Create overload
		// hides it so that RunDisp can tween it in.
		return MenuUtility.CreateFromPrefab<MenuSimpleDialog>(parent, PREFAB_NAME);
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="message"> メッセージ </param>
	/// <returns> MenuSimpleDialog </returns>
	internal static MenuSimpleDialog Create(string message)
	{
		return Create(null, message, null);
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="parent"> 親 </param>
	/// <param name="message"> メッセージ </param>
	/// <returns> MenuSimpleDialog </returns>
	internal static MenuSimpleDialog Create(GameObject parent, string message)
	{
		return Create(parent, message, null);
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="message"> メッセージ </param>
	/// <param name="eventTarget"> イベントターゲット </param>
	/// <returns> MenuSimpleDialog </returns>
	internal static MenuSimpleDialog Create(string message, GameObject eventTarget)
	{
		return Create(null, Type.Ok, message, eventTarget);
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="parent"> 親 </param>
	/// <param name="message"> メッセージ </param>
	/// <param name="eventTarget"> イベントターゲット </param>
	/// <returns> MenuSimpleDialog </returns>
	internal static MenuSimpleDialog Create(GameObject parent, string message, GameObject eventTarget)
	{
		return Create(parent, Type.Ok, message, eventTarget);
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="type"> 表示タイプ </param>
	/// <param name="message"> メッセージ </param>
	/// <returns> MenuSimpleDialog </returns>
	internal static MenuSimpleDialog Create(Type type, string message)
	{
		return Create(null, type, message, null);
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="parent"> 親 </param>
	/// <param name="type"> 表示タイプ </param>
	/// <param name="message"> メッセージ </param>
	/// <returns> MenuSimpleDialog </returns>
	internal static MenuSimpleDialog Create(GameObject parent, Type type, string message)
	{
		return Create(parent, type, message, null);
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="type"> 表示タイプ </param>
	/// <param name="message"> メッセージ </param>
	/// <param name="eventTarget"> イベントターゲット </param>
	/// <returns> MenuSimpleDialog </returns>
	internal static MenuSimpleDialog Create(Type type, string message, GameObject eventTarget)
	{
		return Create(null, type, message, eventTarget);
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="parent"> 親 </param>
	/// <param name="type"> 表示タイプ </param>
	/// <param name="message"> メッセージ </param>
	/// <param name="eventTarget"> イベントターゲット </param>
	/// <returns> MenuSimpleDialog </returns>
	internal static MenuSimpleDialog Create(GameObject parent, Type type, string message, GameObject eventTarget)
	{
		// With no parent, the dialog goes under the current menu content's panel root. If there is
		// no current content either, parent stays null.
		if (parent == null)
		{
			MenuContentBase content = MenuUtility.GetNowMenuContent();
			if (content != null)
			{
				parent = content.panelRoot.gameObject;
			}
		}

		MenuSimpleDialog cmd = MenuSimpleDialog.Create(parent);
		cmd.Init(type, message, eventTarget);
		// The dialog starts hidden and only appears once RunDisp or ReqDispIn is called.
		cmd.menuTween.gameObject.SetActive(false);

		return cmd;
	}

	/// <summary>
	/// 表示処理
	/// </summary>
	internal static IEnumerator RunDisp(MenuSimpleDialog dialog)
	{
		return RunDisp(dialog, null);
	}

	/// <summary>
	/// Coroutine that runs the dialog's whole life: tween in, wait for a button press, then tween
	/// out. The action runs once, right after the open tween is requested.
	/// </summary>
	internal static IEnumerator RunDisp(MenuSimpleDialog dialog, Action action)
	{
		Debug.Log("MenuSimpleDialog.RunDisp() S");

		// ミニゲーム内のダイアログ用
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		StandardContentAdapter mgContent = ContentManager.NowContent as StandardContentAdapter;

		// Menu input is locked while the dialog opens. Without menu content, such as inside a mini
		// game, the current StandardContentAdapter's local control is toggled instead.
		if(content != null)
		{
			content.SetControl(false);
		}
		else
		{
			mgContent.LocalControl = false;
		}

		// Button colliders stay off during the open tween so nothing can be pressed before the
		// dialog is fully shown.
		dialog.groupButton1.GetComponent<Collider>().enabled = false;
		dialog.groupButton2.GetComponent<Collider>().enabled = false;

		// Waits one frame after locking input before starting the open tween.
		yield return null;

		dialog.ReqDispIn();
		if (action != null)
		{
			action();
		}

		while (!dialog.IsDispInEnd())
		{
			yield return null;
		}

		if (content != null)
		{
			content.SetControl(true);
		}
		else
		{
			mgContent.LocalControl = true;
		}

		// Buttons become clickable only after the open tween has finished.
		dialog.groupButton1.GetComponent<Collider>().enabled = true;
		dialog.groupButton2.GetComponent<Collider>().enabled = true;

		// ▽ 戻るボタンで戻る場合のチェック処理
		while (dialog.result == Result.None)
		{
			yield return null;
		}
		// △ 戻るボタンで戻る場合のチェック処理


		if (content != null)
		{
			content.RetControl();
		}
		else
		{
			mgContent.LocalControl = false;
		}

		// Colliders are turned off again so a second press cannot land during the close tween.
		dialog.groupButton1.GetComponent<Collider>().enabled = false;
		dialog.groupButton2.GetComponent<Collider>().enabled = false;

		dialog.ReqDispOut();

		while (!dialog.IsDispOutEnd())
		{
			yield return null;
		}

		// One more frame passes after the close tween before control is handed back.
		yield return null;

		// ミニゲーム
		if (content != null)
		{
			content.RetControl();
		}
		else
		{
			mgContent.LocalControl = true;
		}

		Debug.Log("MenuSimpleDialog.RunDisp() E");
	}

	/// <summary>
	/// 初期化
	/// </summary>
	internal void Init(Type type, string text, GameObject eventTarget)
	{
		// The type and event target must be stored before anything else. OnClickButton1,
		// OnClickButton2 and End read eventTarget.
		this.type = type;
		this.eventTarget = eventTarget;

		// パネル設定
		UIPanel panel = this.menuTween.gameObject.GetComponent<UIPanel>();
		panel.depth = PanelDepth;

		// 横幅設定
		this.SetLabelMessage(text);
		{
			// ボタン設定
			ButtonData data = buttonData[(int)type];

			// The left button is always shown. Its texture is "Button" plus texNameL, for example
			// "ButtonOk".
			MenuUtility.ChangeSpriteTexture(this.spriteButton1, "Button" + data.texNameL);

			// ボタン左
			MenuButtonSetterSimple buttonSetterSimple1 =  this.groupButton1.GetComponent<MenuButtonSetterSimple>();
			if (buttonSetterSimple1 != null)
			{
				buttonSetterSimple1.SetDeviceButton(data.deviceKeyTypeL);
			}

			// ボタン右
			if(data.texNameR != null)
			{
				MenuUtility.ChangeSpriteTexture(this.spriteButton2, "Button" + data.texNameR);

				MenuButtonSetterSimple buttonSetterSimple2 = this.groupButton2.GetComponent<MenuButtonSetterSimple>();
				if (buttonSetterSimple2 != null)
				{
					buttonSetterSimple2.SetDeviceButton(data.deviceKeyTypeR);
				}
			}
			else
			{
				// With a single button, button 1 moves to x = 0 to sit centred and button 2 is
				// hidden.
				MenuUtility.SetLocalPositionX(this.groupButton1, 0.0f);
				this.groupButton2.SetActive(false);
			}
		}

		// ライン設定
		this.SetDisplayLine(false);

		// マスク設定
		this.SetDisplayMask(true);

		// アイテムポップアップの元非表示
		this.sourceItemPopup.gameObject.SetActive(false);
	}

	/// <summary>
	/// 終了通知開始
	/// </summary>
	internal void End()
	{
		if (eventTarget != null)
		{
			// DontRequireReceiver means a target without this method gets no error.
			eventTarget.SendMessage("OnMenuSimpleDialogEnd", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// 表示切替要求(表示)
	/// </summary>
	public void ReqDispIn()
	{
		this.ReqDisp(true);
	}

	/// <summary>
	/// 表示切替要求(表示)
	/// </summary>
	/// <param name="addDelay"> 追加ディレイ </param>
	public void ReqDispIn(float addDelay)
	{
		this.ReqDisp(true, addDelay);
	}

	/// <summary>
	/// 表示切替要求(非表示)
	/// </summary>
	public void ReqDispOut()
	{
		this.ReqDisp(false);
	}

	/// <summary>
	/// 表示切替要求(非表示)
	/// </summary>
	/// <param name="addDelay"> 追加ディレイ </param>
	public void ReqDispOut(float addDelay)
	{
		this.ReqDisp(false, addDelay);
	}

	/// <summary>
	/// 表示切替要求
	/// </summary>
	/// <param name="blIn"> true：開始、false：終了 </param>
	public void ReqDisp(bool blIn)
	{
		this.ReqDisp(blIn, 0.0f);
	}

	/// <summary>
	/// 表示切替要求
	/// </summary>
	/// <param name="blIn"> true：開始、false：終了 </param>
	/// <param name="addDelay"> 追加ディレイ </param>
	public void ReqDisp(bool blIn, float addDelay)
	{
		if (blIn)
		{
			MenuContentBase content = MenuUtility.GetNowMenuContent();

			if (content != null)
			{
				// When the avatar is shown near the lower left, the open position's X is set to
				// 110 and Y and Z stay as they were. The new position is written back into
				// menuTween.DispPos, so it also applies to later opens.
				if (content.IsAvatarDispNearSide(0))
				{
					// アバターが左下に表示されている場合は横位置をずらす
					Vector3 dispPos = this.menuTween.DispPos;

					Vector3 posDiff = new Vector3(110.0f, dispPos.y, dispPos.z);

					// ミッション完了時は位置ずらさない
					MissionResultContent missionResultContent = content as MissionResultContent;
					// Mission result screens keep the original position.
					if (missionResultContent != null) posDiff = dispPos;

					this.menuTween.DispPos = posDiff;
				}
			}
		}

		this.menuTween.ReqDisp(blIn);
	}

	/// <summary>
	/// 開始終了しているか
	/// </summary>
	/// <returns> 開始しているか(終了中、終了している場合もtrue) </returns>
	public bool IsDispInEnd()
	{
		return this.menuTween.IsDispInEnd();
	}

	/// <summary>
	/// 終了終了しているか
	/// </summary>
	public bool IsDispOutEnd()
	{
		return this.menuTween.IsDispOutEnd();
	}

	/// <summary>
	/// ラベルメッセージ設定
	/// </summary>
	/// <param name="text"> テキスト </param>
	internal void SetLabelMessage(string text)
	{
		// Longer text is scaled so the label fits within MessageMaxW by MessageMaxH (640 by 280).
		this.labelMessage.text = text;

		// 横幅設定
		MenuUtility.AdjustLabelScaleXY(this.labelMessage, MessageMaxW, MessageMaxH);
	}

	/// <summary>
	/// ラベル追加
	/// </summary>
	/// <param name="text"> テキスト </param>
	/// <param name="posX"> X座標 </param>
	/// <param name="posY"> Y座標 </param>
	internal UILabel AddLabel(string text, float posX, float posY, int sizeW = 52, int sizeH = 52)
	{
		return this.AddLabel(text, posX, posY, sizeW, sizeH, UIWidget.Pivot.Center);
	}

	/// <summary>
	/// ラベル追加
	/// </summary>
	/// <param name="text"> テキスト </param>
	/// <param name="posX"> X座標 </param>
	/// <param name="posY"> Y座標 </param>
	/// <param name="pivot"> ピボット </param>
	internal UILabel AddLabel(string text, float posX, float posY, int sizeW, int sizeH, UIWidget.Pivot pivot)
	{
		// The label is created under the tweened object so it moves and fades with the dialog.
		// Using the message label's depth puts it on the same draw layer as the message.
		UILabel label = MenuUtility.LabelCreate(this.menuTween.gameObject, text, sizeW, sizeH, pivot);
		MenuUtility.SetLocalPositionXY(label.gameObject, posX, posY);
		label.depth = this.labelMessage.depth;

		return label;
	}

	/// <summary>
	/// ボタン位置設定
	/// </summary>
	/// <param name="posY"> Y座標 </param>
	internal void SetButtonPosY(float posY)
	{
		// Both groups get the same Y. A hidden button 2 keeps its X.
		MenuUtility.SetLocalPositionY(this.groupButton1, posY);
		MenuUtility.SetLocalPositionY(this.groupButton2, posY);
	}

	/// <summary>
	/// ラインの表示設定
	/// </summary>
	/// <param name="isDisplay"> true:表示、false:非表示 </param>
	internal void SetDisplayLine(bool isDisplay)
	{
		this.spriteLine.gameObject.SetActive(isDisplay);
	}

	/// <summary>
	/// ライン位置設定
	/// </summary>
	/// <param name="posY"> Y座標 </param>
	internal void SetLinePosY(float posY)
	{
		MenuUtility.SetLocalPositionY(this.spriteLine.gameObject, posY);
	}

	/// <summary>
	/// マスクの表示設定
	/// </summary>
	/// <param name="isDisplay"> true:表示、false:非表示 </param>
	internal void SetDisplayMask(bool isDisplay)
	{
		this.spriteMask.gameObject.SetActive(isDisplay);
	}

	/// <summary>
	/// ウィンドウ部分のスケール設定
	/// </summary>
	/// <param name="scaleX"> 幅 </param>
	/// <param name="scaleY"> 高さ </param>
	internal void SetScaleWindow(float scaleX, float scaleY)
	{
		MenuUtility.SetLocalScaleXY(this.objectWindow, scaleX, scaleY);
	}

	/// <summary>
	/// アイテムポップアップ追加
	/// </summary>
	/// <param name="itemData"> アイテムカテゴリ </param>
	/// <param name="itemNum"> 表示するアイテム数 </param>
	/// <param name="posY"> Y座標 </param>
	internal void AddItemPopup(ItemData itemData, int itemNum, float posY)
	{
		// Each call adds another popup cloned from the hidden source. Earlier popups are not
		// removed.
		MenuSimpleDialogItemPopup popup = MenuUtility.Clone<MenuSimpleDialogItemPopup>(this.menuTween.gameObject, this.sourceItemPopup.gameObject);
		popup.Setup(itemData, itemNum, posY);
		popup.gameObject.SetActive(true);
	}

	/// <summary>
	/// アイテムポップアップ追加
	/// </summary>
	/// <param name="itemData"> アイテムカテゴリ </param>
	/// <param name="strItemNum"> 表示するアイテム数 </param>
	/// <param name="posY"> Y座標 </param>
	internal void AddItemPopup(ItemData itemData, string strItemNum, float posY)
	{
		MenuSimpleDialogItemPopup popup = MenuUtility.Clone<MenuSimpleDialogItemPopup>(this.menuTween.gameObject, this.sourceItemPopup.gameObject);
		popup.Setup(itemData, strItemNum, posY);
		popup.gameObject.SetActive(true);
	}
#endregion // Public Method

#region Private Method

	/// <summary>
	/// ボタン1を押した
	/// </summary>
	internal void OnClickButton1()
	{
		// The result is set before the message is sent so the receiver can read it from the
		// dialog. Setting it also ends RunDisp's wait loop.
		this.result = Result.Button1;

		if (this.eventTarget != null)
		{
			this.eventTarget.SendMessage("OnClickMenuSimpleDialogButton1", this, SendMessageOptions.DontRequireReceiver);
		}

		// The close tween starts right away, even when no RunDisp is driving the dialog.
		this.menuTween.ReqDispOut();
	}

	/// <summary>
	/// ボタン2を押した
	/// </summary>
	internal void OnClickButton2()
	{
		this.result = Result.Button2;

		if (this.eventTarget != null)
		{
			this.eventTarget.SendMessage("OnClickMenuSimpleDialogButton2", this, SendMessageOptions.DontRequireReceiver);
		}

		this.menuTween.ReqDispOut();
	}

#endregion // プライベートメソッド
}
