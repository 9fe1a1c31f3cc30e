/*
 * Runs the invitation-spreading screen: it fills the explanatory labels, builds the invite reward
 * panels once, asks the server for the current invitation count and ticks the panels that count
 * has reached. The Twitter and Facebook buttons pick a random localized message, post or share it
 * through the SNS wrappers, and report each success to the server with a spread message. A success
 * dialog appears only when both the post and that server call succeed. Each coroutine that opens
 * dialogs or waits on the network wraps its work in content.SetControl(false) and
 * content.RetControl().
 */
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
internal class SocialNetworkingContentSubDiffusion : MenuContentSubBase
{
	[UnityEngine.SerializeField]
	private MenuTween tweenDiffusionWindow = null;

	[UnityEngine.SerializeField]
	private UILabel labelWindowTitle = null;

	[UnityEngine.SerializeField]
	private UILabel labelExplain1 = null;

	[UnityEngine.SerializeField]
	private UILabel labelExplain2 = null;

	[UnityEngine.SerializeField]
	private UILabel labelExplain3 = null;

	[UnityEngine.SerializeField]
	private UILabel labelExplain4 = null;

	[UnityEngine.SerializeField]
	private UILabel labelExplain5 = null;

	[UnityEngine.SerializeField]
	private UILabel labelInviteAmount = null;

	[UnityEngine.SerializeField]
	private SocialNetworkingPrizePanel prizePanel = null;

	[UnityEngine.SerializeField]
	private UIDraggablePanel draggablePanel = null;

	/// <summary>初回起動時フラグ（コンテンツ切り替え時にキャラ情報が飛んでくる場合の対応）</summary>
	private bool isInitialRunInit = true;

	/// <summary>
	/// Number of localized Facebook description variants; keys run from suffix 000 to 016.
	/// </summary>
	private static readonly int FACEBOOK_SHARE_PATTERN_NUM = 17;
	/// <summary>
	/// Number of localized Twitter message variants, used the same way as the Facebook count.
	/// </summary>
	private static readonly int TWITTER_POST_PATTERN_NUM = 17;

	/// <summary>
	/// The count label is first drawn with 0, then redrawn after the status request. Panel ticks
	/// use whatever count is known after that request, so they stay at 0 when it fails.
	/// </summary>
	internal override IEnumerator RunInit()
	{
		Debug.Log("SocialNetworkingContentSubDiffusion.RunInit() S");
		
		// 招待ダイアログ受け取り数リセット
		int inviteNum = 0;

		labelWindowTitle.text = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_TITLE");
		MenuUtility.SetLocalScaleXYZ(labelWindowTitle.gameObject, 1f, 1f, 1f);
		labelExplain1.text = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_EXPLAIN1");
		MenuUtility.SetLocalScaleXYZ(labelExplain1.gameObject, 1f, 1f, 1f);
		// The placeholders are filled from game constants, so changing those constants changes the
		// text without touching the localization.
		labelExplain2.text = MenuUtility.GetText(
				"C_MENU_SOCIAL_DIFFUSION_EXPLAIN2",
				Database<GameConstantDatabase, GameConstantData>.Get("SPREAD_CLASS_POINT").IntValue,
				Database<GameConstantDatabase, GameConstantData>.Get("SPREAD_FRIEND_POINT").IntValue);
		MenuUtility.SetLocalScaleXYZ(labelExplain2.gameObject, 1f, 1f, 1f);
		labelExplain3.text = MenuUtility.GetText(
				"C_MENU_SOCIAL_DIFFUSION_EXPLAIN3",
				Database<GameConstantDatabase, GameConstantData>.Get("SPREAD_IMPOSSIBLE_TIME").IntValue);
		MenuUtility.SetLocalScaleXYZ(labelExplain3.gameObject, 1f, 1f, 1f);
		labelExplain4.text = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_EXPLAIN4");
		MenuUtility.SetLocalScaleXYZ(labelExplain4.gameObject, 1f, 1f, 1f);
		labelExplain5.text = MenuUtility.GetText(
				"C_MENU_SOCIAL_DIFFUSION_EXPLAIN5",
				Database<GameConstantDatabase, GameConstantData>.Get("MAX_INVITE_NUM").IntValue);
		this.RenewLabelInvite( inviteNum );

		// Panels are built only on the first run, so calling RunInit again refreshes the count and
		// ticks without creating duplicate panels under the draggable panel.
		if ( this.isInitialRunInit )
		{
			// Invite ids 1 to 5 are read directly, so each of them must exist in the invite
			// database.
			for (int i = 1; i <= 5; i++)
			{
				InviteData inviteData = Database<InviteDatabase, InviteData>.Get(i);

				//プランド友達招待はスーパー友達招待のデータを取って来てパネルには表示しない
				//未来のことを考えるとよくはないと思うが。。
				if (inviteData.invite_type == InviteType.FriendB)
					continue;

				// The reward row is looked up by the invite id, not by a separate reward id.
				InviteItemData inviteItemData = Database<InviteItemDatabase, InviteItemData>.Get(inviteData.id);
				UnityEngine.GameObject prizePanelObject = createPrizePanel(
						inviteItemData.item_id,
						inviteItemData.quantity,
						inviteData.invite_num,
						i);

				// X comes from the loop index, not from a count of built panels, so a skipped
				// FriendB id leaves a gap: i=1 gives -258, i=2 gives -116, i=3 gives 26.
				MenuUtility.SetLocalPositionXYZ(prizePanelObject, 142 * (i - 1) - 258f, 146f, 0f);
				prizePanelObject.SetActive(true);
				// Parenting under the draggable panel and copying its layer are both needed,
				// because the status step below finds the panels by searching that panel's
				// children.
				Utility.SetParent(draggablePanel.gameObject, prizePanelObject);
				Utility.SetLayerRecursively(prizePanelObject.gameObject, draggablePanel.gameObject.layer);
			}
		}

		// サーバー通信
		var apiMessageGetInvitationStatus = new MessageInvitationGetInvitationStatus();
		// With ErrorAction.Cont a failed request does not stop the coroutine; the code below
		// checks IsSuccess instead.
		yield return StartCoroutine(MenuMessage.Run(
				apiMessageGetInvitationStatus,
				MenuMessage.ErrorAction.Cont));

		if (apiMessageGetInvitationStatus.IsSuccess == true)
		{
			MessageInvitationGetInvitationStatus.MessageRecieveData apiReceiveData = apiMessageGetInvitationStatus.ReceiveData as MessageInvitationGetInvitationStatus.MessageRecieveData;
			inviteNum = apiReceiveData.invitation_count;
			RenewLabelInvite( inviteNum );
		}

		// 招待状況反映
		{
			SocialNetworkingPrizePanel[] prizePanels = draggablePanel.gameObject.GetComponentsInChildren<SocialNetworkingPrizePanel>();
			for (int i = 0; i < prizePanels.Length; ++i)
			{
				SocialNetworkingPrizePanel panel = prizePanels[i];

				// Every panel gets the same count and decides its own check mark from it.
				panel.SetCheckMarkByInvitedNum(inviteNum);
			}
		}

		//基底呼び出し
		yield return StartCoroutine(base.RunInit());

		//初回起動時フラグをリセット
		this.isInitialRunInit = false;

		Debug.Log("SocialNetworkingContentSubDiffusion.RunInit() E");
	}

	internal override IEnumerator RunEnd()
	{
		Debug.Log("SocialNetworkingContentSubDiffusion.RunEnd() S");

		yield return StartCoroutine(base.RunEnd());
		
		Debug.Log("SocialNetworkingContentSubDiffusion.RunEnd() E");
	}

	/// <summary>
	/// Only the window tween is driven here; addDelay is passed through but not used.
	/// </summary>
	public override void ReqDisp(bool blIn, float addDelay)
	{
		Debug.Log("SocialNetworkingContentSubDiffusion.ReqDisp() S in:" + blIn);

		if (blIn == true)
		{
			tweenDiffusionWindow.ReqDispIn();
		}
		else
		{
			tweenDiffusionWindow.ReqDispOut();
		}

		Debug.Log("SocialNetworkingContentSubDiffusion.ReqDisp() E");
	}

	public void OnDestroy()
	{
		prizePanel = null;
	}

	private void RenewLabelInvite(int nowInvitationCount)
	{
		labelInviteAmount.text = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_INVITE", nowInvitationCount);
		MenuUtility.SetLocalScaleXYZ(labelInviteAmount.gameObject, 1.0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// Clones the serialized prizePanel template and fills it. The caller places, activates and
	/// parents the clone.
	/// </summary>
	private UnityEngine.GameObject createPrizePanel(int item_id, int quantity, int num, int index)
	{
		ItemData itemData = Database<ItemDatabase, ItemData>.Get(item_id);
		SocialNetworkingPrizePanel panel = Instantiate(prizePanel) as SocialNetworkingPrizePanel;
		panel.setParam(itemData, quantity, num, index);
		return panel.gameObject;
	}
	
	internal void OnClickTwitterDiffusionButton()
	{
		StartCoroutine(OnClickDiffusionButton(InvitationType.Twitter));
		Debug.Log("OnClickTwitterDiffusionButton");
	}

	internal void OnClickFacebookDiffusionButton()
	{
		StartCoroutine(OnClickDiffusionButton(InvitationType.Facebook));
		Debug.Log("OnClickFacebookDiffusionButton");
	}

	internal void OnClickLineDiffusionButton()
	{
		StartCoroutine(OnClickDiffusionButton(InvitationType.Line));
		Debug.Log("OnClickLineDiffusionButton");
	}

	/// <summary>
	/// This coroutine hands off to the Twitter or Facebook coroutine without waiting for it and
	/// releases control right away. The started coroutine takes and releases control on its own.
	/// </summary>
	private IEnumerator OnClickDiffusionButton(InvitationType type)
	{
		Debug.Log("OnClickDiffusionButton S: type=" + type);

		content.SetControl(false);

		if (type == InvitationType.Twitter)
		{
			UserData userData = GameManager.UserData.Value;
			// Random.Range with int arguments excludes the upper bound, giving 0 to 16. For
			// example, 5 is formatted by D3 into the key suffix "_005".
			int rndm = UnityEngine.Random.Range(0, TWITTER_POST_PATTERN_NUM);
			var patternKey = string.Format("C_MENU_SOCIAL_DIFFUSION_TWITTER_POST_MESSAGE_{0:D3}", rndm);
			// The localized message receives the character name and the identification key as its
			// format arguments.
			var message = MenuUtility.GetText(patternKey, new string[]{userData.char_name, userData.identification_key});
			// Turns the two-character sequence backslash-n in the localized text into a real
			// newline before posting.
			message = message.Replace("\\n", "\n");
			Debug.Log("## Twitter Post Message[" + rndm + "] : " + message);
			StartCoroutine(TwitterPostStatusUpdate(message, type));
		}
		else if (type == InvitationType.Facebook)
		{
			UserData userData = GameManager.UserData.Value;
			int rndm = UnityEngine.Random.Range(0, FACEBOOK_SHARE_PATTERN_NUM);
			var patternKey = string.Format("C_MENU_SOCIAL_DIFFUSION_FACEBOOK_SHARE_DESC_{0:D3}", rndm);
			var description = MenuUtility.GetText(patternKey, new string[]{userData.char_name, userData.identification_key});
			var url = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_FACEBOOK_SHARE_URL");
			// The share name is built from the identification key, while the URL is fixed
			// localized text.
			var name = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_FACEBOOK_SHARE_NAME", userData.identification_key);
			Debug.Log("## Facebook Share Description[" + rndm + "] : " + description + " => " + url);
			StartCoroutine(FacebookShowShareDialog(
					url, name, description, type));
		}
		else if (type == InvitationType.Line)
		{
		}
		
		content.RetControl();

		Debug.Log("OnClickDiffusionButton E");
		yield break;
	}

	/// <summary>
	/// Polls the Twitter wrapper's state once per frame until the request leaves InProgress. Any
	/// final state other than Failed counts as a successful post.
	/// </summary>
	private IEnumerator TwitterPostStatusUpdate(string postMessage, InvitationType type)
	{
		content.SetControl(false);

		SnsTwitter.PostStatusUpdate(postMessage);

		while (SnsTwitter.requestState == SnsTwitter.State.InProgress)
		{
			yield return null;
		}

		if (SnsTwitter.requestState != SnsTwitter.State.Failed)
		{
			// API 連携処理（ポスト成功時に送る）
			var messageSendData = new MessageInvitationSpread.MessageSendData();
			// The server tells spread types apart by the enum's integer value.
			messageSendData.type = (int)type;

			MessageInvitationSpread msg = new MessageInvitationSpread(messageSendData);
			yield return StartCoroutine(MenuMessage.Run(
					msg,
					MenuMessage.ErrorAction.Cont));
			// If the server call fails, no success dialog is shown, even though the post itself
			// went through.
			if (msg.IsSuccess == true)
			{
				// ポスト成功通知ダイアログ表示
				string dialogMessage = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_TWITTER_POST_SUCCEEDED");
				MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Ok, dialogMessage);
				yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
				MenuUtility.Destroy(dialog.gameObject);
			}
		}
		else
		{
			string errorMessage;

			// The login state decides which of the two error texts is shown.
			if (SnsTwitter.IsLoggedIn() == false)
			{
				errorMessage = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_ERROR_TWITTER_POST_LOGIN");
			}
			else
			{
				errorMessage = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_ERROR_TWITTER_POST_UNKNOWN");
			}
			
			MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Ok, errorMessage);
			yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
			MenuUtility.Destroy(dialog.gameObject);
		}

		content.RetControl();
	}

	/// <summary>
	/// The checks run in order: Facebook available, then a valid session, then the share dialog.
	/// Each failed check shows its own error dialog. When the dialog closes with neither the
	/// success flag nor the error flag set, nothing is shown.
	/// </summary>
	private IEnumerator FacebookShowShareDialog(
		string url, string name, string description, InvitationType type)
	{
		content.SetControl(false);

		if (SnsFacebook.IsAvailable())
		{
			if (SnsFacebook.IsSessionValid() == true)
			{
				SnsFacebook.ShowShareDialog(url, name, description);

				// Waits a frame at a time until the share dialog closes.
				while (SnsFacebook.IsShowingDialog == true)
				{
					yield return null;
				}

				if (SnsFacebook.IsPostSucceeded == true)
				{
					// API 連携処理（ポスト成功時に送る）
					var messageSendData = new MessageInvitationSpread.MessageSendData();
					messageSendData.type = (int)type;

					MessageInvitationSpread msg = new MessageInvitationSpread(messageSendData);
					yield return StartCoroutine(MenuMessage.Run(
							msg,
							MenuMessage.ErrorAction.Cont));
					if (msg.IsSuccess == true)
					{
						// シェア成功通知ダイアログ表示
						string dialogMessage = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_FACEBOOK_SHARE_SUCCEEDED");
						MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Ok, dialogMessage);
						yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
						MenuUtility.Destroy(dialog.gameObject);
					}
				}
				else if (SnsFacebook.IsPostErrorOccured == true)
				{
					string errorMessage = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_ERROR_FACEBOOK_SHARE");
					MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Ok, errorMessage);
					yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
					MenuUtility.Destroy(dialog.gameObject);
				}
			}
			else
			{
				string errorMessage = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_ERROR_FACEBOOK_SHARE_LOGIN");
				MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Ok, errorMessage);
				yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
				MenuUtility.Destroy(dialog.gameObject);
			}
		}
		else
		{
			string errorMessage = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_ERROR_NOTFOUND_FACEBOOK_APP");
			MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Ok, errorMessage);
			yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
			MenuUtility.Destroy(dialog.gameObject);
		}

		content.RetControl();
	}
}
