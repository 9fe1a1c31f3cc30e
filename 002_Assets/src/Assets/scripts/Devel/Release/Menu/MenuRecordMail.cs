/*
 * Builds one row of a mail list from a MailData. Init records the mail and resolves the display
 * mode: in SendAndReceive, a MailRecipientData counts as sent and gets a red base, and anything
 * else counts as received. Init then fills the category icon, the name text, the relative date and
 * a one-line body preview, and finally RenewDisp shows the receive or send group and the reply
 * button. Clicks on the row and on its reply and delete buttons are forwarded by SendMessage to
 * the target passed to Init, with the row itself as the argument. Init must run before
 * RenewButtonReply, which reads mailData.
 */
using System;
using UnityEngine;

[System.Serializable]
internal sealed class MenuRecordMail : MenuRecordBase
{
	/// <summary>
	/// メニューモード.
	/// </summary>
	internal enum Mode
	{
		Receive = 0,		//!< 受取.
		Send = 1,				//!< 送付.
		SendAndReceive = 2,	//!< 送受信一緒.
		/// <summary>
		/// Max is also the value nowMode holds until Init assigns the caller's mode.
		/// </summary>
		Max = 3,
	}

	/// <summary>
	/// プレハブ名
	/// </summary>
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuRecordMail/MenuRecordMail";

	/// <summary>受信グループ.</summary>
	[SerializeField]
	internal GameObject groupReceive;

	/// <summary>送信グループ.</summary>
	[SerializeField]
	internal GameObject groupSend;

	/// <summary>メールカテゴリ.</summary>
	[SerializeField]
	internal UISprite spriteCategory;

	/// <summary>メールの相手.</summary>
	[SerializeField]
	internal UILabel labelName;

	/// <summary>送信日ラベル.</summary>
	[SerializeField]
	internal UILabel labelDate;

	/// <summary>送信日.</summary>
	[SerializeField]
	internal UILabel labelDateValue;

	/// <summary>メール本文.</summary>
	[SerializeField]
	internal UILabel labelMailBody;

	/// <summary>ベース.</summary>
	[SerializeField]
	internal UISprite spriteBase;

	/// <summary>返信ボタン.</summary>
	[SerializeField]
	internal UISprite spriteButtonReply;

	/// <summary>
	/// メールデータ.
	/// </summary>
	internal MailData mailData;

	/// <summary>受信か送信か.</summary>
	private Mode nowMode = Mode.Max;

	/// <summary>
	/// メニューモードを返します.受信か送信か.
	/// </summary>
	internal Mode NowMode
	{
		get { return nowMode; }
	}

	/// <summary>送受信が一緒かどうか.</summary>
	private bool isSendAndReceive;

	/// <summary>
	/// 送受信一緒かどうかを返します.
	/// </summary>
	internal bool IsSendAndReceive
	{
		get { return isSendAndReceive; }
	}

	/// <summary>相手のユーザーID.</summary>
	private int userId;

	/// <summary>
	/// ユーザーIDを返します
	/// </summary>
	internal int UserId
	{
		get { return userId; }
	}

	/// <summary>相手名.</summary>
	private string userName;

	/// <summary>
	/// 名前を返します.
	/// </summary>
	internal string Name
	{
		get { return userName; }
	}

	internal static MenuRecordMail Create(GameObject parent = null)
	{
		return MenuUtility.CreateFromPrefab<MenuRecordMail>(parent, PREFAB_NAME);
	}

	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="mailData">メールデータ.</param>
	/// <param name="mode">受信か送信でするか.</param>
	/// <param name="clickEventTarget">クリック時イベント送信対象.</param>
	internal void Init(MailData mailData, Mode mode, GameObject clickEventTarget)
	{
		// Passes 0 and an empty string as the friend profile id and name.
		Init(mailData, mode, clickEventTarget, 0, string.Empty);
	}

	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="mailData">メールデータ.</param>
	/// <param name="mode">受信か送信でするか.</param>
	/// <param name="clickEventTarget">クリック時イベント送信対象.</param>
	/// <param name="friendProfileUserId">フレンドプロフィールユーザーID</param>
	/// <param name="friendProfileUserName">フレンドプロフィールユーザー名</param>
	internal void Init(MailData mailData, Mode mode, GameObject clickEventTarget, int friendProfileUserId, string friendProfileUserName)
	{
		// 共通レコード初期化
		base.Init(clickEventTarget);

		// データを記録
		this.mailData = mailData;
		userId = mailData.userId;
		userName = mailData.userName;

		// 送受信一緒の場合はデータの種類で振り分け
		bool isReply = false;
		// SendAndReceive is split into Send or Receive here, so the rest of Init and RenewDisp
		// only handle those two modes. The isSendAndReceive flag keeps the caller's original
		// choice.
		if (mode == Mode.SendAndReceive)
		{
			isSendAndReceive = true;
			if (mailData is MailRecipientData)
			{
				// 送信データの場合は背景を変える
				isReply = true;
				mode = Mode.Send;
			}
			else
			{
				// 受信データ
				mode = Mode.Receive;
			}
		}

		// 送受信設定
		nowMode = mode;

		// カテゴリ
		string strCategory = "MailCategoryFriend";
		// Any type not tested below, such as Normal, keeps the friend category sprite.
		if (mailData.type == MailMessageType.Infomation)
		{
			strCategory = "MailCategoryNews";
		}
		else if (mailData.type == MailMessageType.Bond)
		{
			strCategory = "MailCategoryBond";
		}
		else if (mailData.type == MailMessageType.RescueThank)
		{
			strCategory = "MailCategoryRescue";
		}
		else if (mailData.type == MailMessageType.TradeRequest)
		{
			strCategory = "MailCategoryTradeRequest";
		}
		else if (mailData.type == MailMessageType.TradeEstablish)
		{
			strCategory = "MailCategoryTradeFormed";
		}

		// メールカテゴリ設定
		MenuUtility.ChangeSpriteTexture(spriteCategory, strCategory);

		// 相手名
		spriteCategory.gameObject.SetActive(mode == Mode.Receive);
		// The name text follows the resolved mode, and the category icon on the line above is
		// shown only for received mail.
		string strTextID;
		if (mode == Mode.Receive)
		{
			strTextID = "C_MENU_RECORD_MAIL_NAME_RECEIVE";
		}
		else
		{
			strTextID = "C_MENU_RECORD_MAIL_NAME_SEND";
		}
		labelName.text = MenuUtility.GetText(strTextID, userName);

		// 送信日
		labelDate.gameObject.SetActive(false);
		// The date caption is hidden, so only the relative time string is visible.
		labelDateValue.text = MenuUtility.GetBeforeTimeString(mailData.created_at);

		// メール文面
		string strMailBody = mailData.message;
		// A null message becomes empty so that Replace and Split below don't throw.
		if (strMailBody == null)
		{
			strMailBody = string.Empty;
		}
		// Removes the literal two-character backslash-n sequences, so only the real line breaks
		// inserted by WrapText split the body.
		strMailBody = strMailBody.Replace("\\n", string.Empty);
		strMailBody = MenuUtility.WrapText(strMailBody, labelMailBody, 500);
		string[] splitMailBody = strMailBody.Split('\n');
		if (splitMailBody.Length > 1)
		{
			splitMailBody[0] += MenuUtility.GetText("C_MENU_COMMON_THREE_ELLIPSES");
		}
		labelMailBody.text = splitMailBody[0];

		// 背景スプライト
		string strBaseSprite = "BaseBlue";
		// The red base marks mail that the SendAndReceive split classed as sent.
		if (isReply)
		{
			strBaseSprite = "BaseRed";
		}
		MenuUtility.ChangeSpriteTexture(spriteBase, strBaseSprite);

		// 表示系の更新
		RenewDisp();
	}

	/// <summary>
	/// 表示系の更新
	/// </summary>
	void RenewDisp()
	{
		// 受信箱の時、返信ボタンを表示するかの更新
		if (nowMode == Mode.Receive)
		{
			// 自分の友達リストかどうか.
			bool isFriendProfile = true;
			// If there is no current menu content, isFriendProfile stays true and the reply button
			// is enabled.
			MenuContentBase instance = MenuUtility.GetNowMenuContent();
			if (instance != null)
			{
                isFriendProfile = instance.CheckFriendDataFriend(mailData.userId);
            }

			RenewButtonReply(isFriendProfile);
		}

		// 表示グループを操作
		groupReceive.SetActive(nowMode == Mode.Receive);
		// If Init was given Max, neither group is shown.
		groupSend.SetActive(nowMode == Mode.Send);
	}

	/// <summary>
	/// 返信ボタン表示更新
	/// </summary>
	/// <param name="sw">true で有効.</param>
	internal void RenewButtonReply(bool sw)
	{
		MenuUtility.ButtonSpriteEnable(spriteButtonReply, sw);
		// The sw flag only switches the enabled look; the button is visible only for Normal mail,
		// whatever sw is.
		spriteButtonReply.gameObject.SetActive(mailData.type == MailMessageType.Normal);
	}

	/// <summary>
	/// クリック時.
	/// </summary>
	internal void OnClick()
	{
		Debug.Log("MenuRecordMail.OnClick() S");
		// Without a click target, the click is only logged.
		if (clickEventTarget != null)
		{
			// クリック時のイベントを送る
			clickEventTarget.SendMessage("OnClickMenuRecordMail", this);
		}
		Debug.Log("MenuRecordMail.OnClick() E");
	}

	/// <summary>
	/// 返信ボタンクリック時.
	/// </summary>
	internal void OnClickButtonReply()
	{
		Debug.Log("MenuRecordMail.OnClickButtonReply() S");
		if (clickEventTarget != null)
		{
			// クリック時のイベントを送る
			clickEventTarget.SendMessage("OnClickMenuRecordMailButtonReply", this);
		}
		Debug.Log("MenuRecordMail.OnClickButtonReply() E");
	}

	/// <summary>
	/// 削除ボタンクリック時.
	/// </summary>
	internal void OnClickButtonDelete()
	{
		Debug.Log("MenuRecordMail.OnClickButtonDelete() S");
		if (clickEventTarget != null)
		{
			// クリック時のイベントを送る
			clickEventTarget.SendMessage("OnClickMenuRecordMailButtonDelete", this);
		}
		Debug.Log("MenuRecordMailButtonDelete.OnClickButtonDelete() E");
	}
}
