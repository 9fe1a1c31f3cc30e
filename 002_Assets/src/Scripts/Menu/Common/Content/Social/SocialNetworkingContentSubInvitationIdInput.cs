/*
 * Runs the screen where a player enters another player's invitation key to claim the invite
 * reward. RunInit shows the reward item from the first FriendB entry in the invite data, creates a
 * reusable input dialog and a reusable prize-detail dialog once, and shows either the Enter button
 * or the "invited" label. After input, the key is checked against the player's own key, looked up
 * with a friend search, and confirmed by the user. It is then sent to the server along with the
 * device token. When the server returns delivered items, the input dialog is closed and the first
 * item is shown in the prize dialog, after which the screen switches to the invited state.
 */
using System.Collections;

[System.Serializable]
internal class SocialNetworkingContentSubInvitationIdInput : MenuContentSubBase
{
	[UnityEngine.SerializeField]
	private MenuTween tweenInvitationIdInputWindow = null;

	[UnityEngine.SerializeField]
	private UILabel labelWindowTitle = null;

	[UnityEngine.SerializeField]
	private UILabel labelExplain = null;

	[UnityEngine.SerializeField]
	private UILabel labelPrizeName = null;

	[UnityEngine.SerializeField]
	private UIButton buttonEnter = null;   //入力ボタン


	[UnityEngine.SerializeField]
	private UILabel labelInvited = null;

	[UnityEngine.SerializeField]
	private ItemIconSetter itemIcon = null;
	
	//入力ダイアログ
	private MenuInputDialog inputDialog = null;

	//報酬詳細ダイアログ
	private MenuDialogPrizeDetail prizeDialog = null;

	/// <summary>
	/// Drives which of buttonEnter and labelInvited is visible; exactly one is visible after each
	/// apply.
	/// </summary>
	private bool isInvited = false;

	//入力できる招待キーの最大文字数
	internal static readonly int InputCharaNumMax = 12;

	internal override IEnumerator RunInit()
	{
		labelWindowTitle.text = MenuUtility.GetText("C_MENU_SOCIAL_ID_INPUT_TITLE");
		MenuUtility.SetLocalScaleXYZ(labelWindowTitle.gameObject, 1f, 1f, 1f);
		labelExplain.text = MenuUtility.GetText("C_MENU_SOCIAL_ID_INPUT_EXPLAIN");
		MenuUtility.SetLocalScaleXYZ(labelExplain.gameObject, 1f, 1f, 1f);
		labelInvited.text = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_INVITED_LABEL");
		MenuUtility.SetLocalScaleXYZ(labelInvited.gameObject, 1f, 1f, 1f);

		//報酬の表示（最初の一個だけ）
		InviteData[] inviteDataArray = Database<InviteDatabase, InviteData>.AllDataToArray;
		// Only the first FriendB entry is used; if there is none, the prize name and icon are left
		// unchanged.
		foreach (InviteData inviteData in inviteDataArray)
		{
			if (inviteData.invite_type != InviteType.FriendB)
				continue;

			InviteItemData inviteItemData = Database<InviteItemDatabase, InviteItemData>.Get(inviteData.id);

			//報酬アイテムを表示
			this.SetPrizeItem(inviteItemData.item_id);

			break;
		}

		//入力ダイアログ準備
		if (this.inputDialog == null)
		{
			//入力ダイアログ準備（毎回生成せず、マスタデータだけ切り替える）
			this.inputDialog = MenuInputDialog.Create(this.gameObject);
		}

		// Like the input dialog, the prize dialog is created only once and then reused on every
		// later RunInit.
		if (this.prizeDialog == null)
		{
			this.prizeDialog = MenuUtility.CreateFromPrefab<MenuDialogPrizeDetail>(gameObject, "Menu/Common/MenuDialogPrizeDetail/MenuDialogPrizeDetail");
		}

		this.ApplyInvitedStatusToUI();

		yield return StartCoroutine(base.RunInit());
	}

	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}

	public override void ReqDisp(bool blIn, float addDelay)
	{
		if (blIn == true)
		{
			tweenInvitationIdInputWindow.ReqDispIn();
		}
		else
		{
			tweenInvitationIdInputWindow.ReqDispOut();
		}
	}

	//プレゼントしているアイテムを設定
	private void SetPrizeItem(int item_id)
	{
		ItemData itemData = Database<ItemDatabase, ItemData>.Get(item_id);

		this.labelPrizeName.text = itemData.name;

		//アイテムウィンドウ
		this.itemIcon.ReqSet(itemData);
	}

	//招待済みかを設定
	internal void SetInvitedStatus(bool invited)
	{
		// The UI is refreshed only when the value actually changes.
		if(this.isInvited != invited)
		{
			this.isInvited = invited;
			this.ApplyInvitedStatusToUI();
		}
	}

	//招待済み状態をUIに反映
	private void ApplyInvitedStatusToUI()
	{
		if(this.isInvited)
		{
			this.buttonEnter.gameObject.SetActive(false);
			this.labelInvited.gameObject.SetActive(true);
		}
		else
		{
			this.buttonEnter.gameObject.SetActive(true);
			this.labelInvited.gameObject.SetActive(false);
		}
	}
	//入力ボタンをクリック
	internal void OnClickEnterButton()
	{
		StartCoroutine(OnClickButton());
		Debug.Log("OnClickEnterButton");
	}

	//入力ダイアログ表示準備
	private IEnumerator OnClickButton()
	{
		Debug.Log("OnClickDiffusionButton S: type=");
		content.SetControl(false);

		this.inputDialog.Init(this.gameObject, MenuInputDialog.DispType.Invitation);

		//入力ダイアログ表示
		this.inputDialog.ReqDispIn();

		while (!this.inputDialog.IsDispInEnd())
		{
			yield return 0;
		}

		content.RetControl();

		Debug.Log("OnClickDiffusionButton E");
	}

	//キャンセルボタンをクリック
	internal void OnClickCancelButton()
	{
		Debug.Log("OnClickCancelButton");
	}

	//入力ダイアログの「入力」ボタンがクリックされました
	internal IEnumerator OnClickMenuInputDialogButton1()
	{
		_Log.W("SocialNetworkingContentSubInvitationIdInput.OnClickMenuInputDialogButton1() S");
		content.SetControl(false);

		//状態取得
		string invitationIdentificationKey = this.inputDialog.GetNowValue();

		//自分の状態判定
		if (GameManager.UserData.Value.identification_key != invitationIdentificationKey)
		{
			//通信結果の後メッセージ表示有無
			MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

			//ユーザー検索通信
			MessageFriendSearch msgSearch = new MessageFriendSearch(
					0,
					1,
					FriendSearchType.IdentificationKey,
					invitationIdentificationKey,
					null);
			// Manual error handling, together with the callback below, stores the outcome in
			// msgAfterAction; only Success continues, and any other outcome falls through to
			// RetControl.
			msgSearch.isManualErrorHandling = true;

			yield return StartCoroutine(MenuMessage.Run(
				msgSearch,
				MenuMessage.ErrorAction.Cont,
				null, //ボタンキャプチャ
				null, //フォーカスバグ対策
				MenuUtility.GetText("C_MENU_FRIENDLIST_SEARCH_ERROR"), //異常時メッセージ
				(afterAction) =>{ msgAfterAction = afterAction; } //エラー後デリゲート
			));

			//ユーザ検索処理が成功した場合
			if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
			{
				// Only the first candidate is used for the confirmation name.
				System.Collections.Generic.List<UserListData> searchList  =  (msgSearch.ReceiveData as MessageFriendSearch.MessageRecieveData).candidates;

				if (searchList != null && searchList.Count > 0)
				{
					UserListData userData = searchList[0];
					string confirmMessage = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_DIALOG_CONFIRM_INVITE_ID", userData.char_name);
					MenuSimpleDialog confirmDialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.YesNo, confirmMessage);
					yield return StartCoroutine(MenuSimpleDialog.RunDisp(confirmDialog));
					// Button1 is treated as "Yes" in the YesNo dialog.
					bool isYes = (confirmDialog.result == MenuSimpleDialog.Result.Button1);
					MenuUtility.Destroy(confirmDialog.gameObject);
					if (isYes)
					{
						var apiMessageSendData = new MessageInvitationCheckInvitation.MessageSendData();
						apiMessageSendData.identification_key = invitationIdentificationKey;
						//親ガチャ限定（デバイストークンを送信）
						apiMessageSendData.device_token = GetDeviceInfo.GetDeviceToken();

						MessageInvitationCheckInvitation msgInvitation = new MessageInvitationCheckInvitation(apiMessageSendData);
						yield return StartCoroutine(MenuMessage.Run(
								msgInvitation,
								MenuMessage.ErrorAction.Cont));

						if (msgInvitation.IsSuccess == true)
						{
							//報酬アイテムデータをサーバーから送れるようにして受取
							//入力ダイアログは閉じてから、報酬詳細ダイアログを表示
							MessageInvitationCheckInvitation.MessageRecieveData apiReceiveData = msgInvitation.ReceiveData as MessageInvitationCheckInvitation.MessageRecieveData;
							// The input dialog stays open when the request fails, when the user
							// answers No, or when no items are delivered.
							if(apiReceiveData.user_delivery_items != null && apiReceiveData.user_delivery_items.Count > 0)
							{

								//入力ダイアログ不可視
								this.inputDialog.ReqDispOut();

								// The input dialog must finish hiding before the prize dialog is
								// shown.
								while (!this.inputDialog.IsDispOutEnd())
								{
									yield return 0;
								}

								// Only the first delivered item is shown, even when the server
								// sends more than one.
								DeliveryItemData itemData = apiReceiveData.user_delivery_items[0];
								int itemId = itemData.ownedCommonData.ItemData.id;

								string dialogCaption = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_DIALOG_CAPTION_GET_ITEM");

								//招待ＩＤ入力終了＆報酬詳細ダイアログを表示
								this.prizeDialog.Init(itemId, dialogCaption, true);
								this.prizeDialog.ReqDispIn();

								while (!this.prizeDialog.IsDispInEnd())
								{
									yield return 0;
								}

								//受け取り完了で再表示
								this.isInvited = true;
								this.ApplyInvitedStatusToUI();
							}
							else
							{
								Debug.LogError("獲得アイテム(招待ID報酬)がありません");
							}
						}

					}

				}
				else
				{
					//すで見つからない場合
					//存在しないＩＤです。
					string errorMessage = MenuUtility.GetText("C_MESSAGE_RESULT_REASON_UNKNOWN_INVITATION");
					MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Ok, errorMessage);
					yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
					MenuUtility.Destroy(dialog.gameObject);
				}

			}
		}
		else
		{
			//自分を入れてしまった場合
			//存在しないＩＤです。
			string errorMessage = MenuUtility.GetText("C_MESSAGE_RESULT_REASON_UNKNOWN_INVITATION");
			MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Ok, errorMessage);
			yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
			MenuUtility.Destroy(dialog.gameObject);
		}

		content.RetControl();
		_Log.W("SocialNetworkingContentSubInvitationIdInput.OnClickMenuInputDialogButton1() E");
	}

	//入力ダイアログの「キャンセル」ボタンがクリックされました
	internal IEnumerator OnClickMenuInputDialogButton2()
	{
		content.SetControl(false);

		//入力ダイアログ不可視
		this.inputDialog.ReqDispOut();

		while (!this.inputDialog.IsDispOutEnd())
		{
			yield return 0;
		}

		content.RetControl();
	}
}
