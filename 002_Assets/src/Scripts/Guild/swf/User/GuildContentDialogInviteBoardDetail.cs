/*
 * Shows the detail of one invite board entry. Init copies the visible texts and level from a
 * GuildContentRecordInviteBoard and keeps the record, whose data supplies the guild ID and name
 * when OnClickButtonPropose sends the propose message. The dialog then hides, and only on success
 * does the GuildContent switch to its MyGuild sub scene; OnClickButtonBack only hides.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ギルドの追加情報.
/// </summary>
[System.Serializable]
class GuildContentDialogInviteBoardDetail : MonoBehaviour,
		IMenuDisp
{
	/// <summary>
	/// アタッチ情報一式.
	/// </summary>
	[SerializeField] private MenuTween		 tween;
	[SerializeField] private UILabel		 labelCategory;
	[SerializeField] private UILabel		 labelName;
	[SerializeField] private UILabel		 labelMemberNumTitle;
	[SerializeField] private UILabel		 labelMemberNumValue;
	[SerializeField] private MenuNumberSprite	numberLv;
	[SerializeField] private UILabel		 labelPolicyTitle;
	[SerializeField] private UILabel		 labelPolicyValue;
	[SerializeField] private UILabel		 labelLeaderTitle;
	[SerializeField] private UILabel		 labelLeaderValue;
	[SerializeField] private UILabel		 labelMessage;
	[SerializeField] private UILabel		 labelDescription;

	/// <summary>
	/// プライベートメンバー変数郡.
	/// </summary>
	private GuildContentRecordInviteBoard	record;


	/// <summary>
	/// Init v Reset.
	/// </summary>
	internal void							Init(GuildContentRecordInviteBoard record)
	{
		// The record is kept so OnClickButtonPropose can read its data ID and name.
		this.record = record;
		// Texts are copied from the record's labels as they stand, so the record must already be
		// filled.
		labelCategory.text = record.labelCategory.text;
		labelName.text = record.labelName.text;
		labelMemberNumTitle.text = record.labelMemberNumTitle.text;
		labelMemberNumValue.text = record.labelMemberNumValue.text;
		numberLv.Value = record.numberLv.Value;
		labelPolicyTitle.text = record.labelPolicyTitle.text;
		labelPolicyValue.text = record.labelPolicyValue.text;
		labelLeaderTitle.text = record.labelLeaderTitle.text;
		labelLeaderValue.text = record.labelLeaderValue.text;
		labelMessage.text = record.labelMessage.text;
		// Only the description comes from its own text key.
		labelDescription.text = MenuUtility.GetText("C_MENU_GUILD_INVITE_BOARD_DETAIL_DESCRIPTION");
	}

	/// <summary>
	/// アニメーションによる表示.
	/// </summary>
	public void ReqDispIn()
	{
		ReqDisp(true);
	}
	/// <summary>
	/// アニメーションによる表示.
	/// </summary>
	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}
	/// <summary>
	/// アニメーションによる非表示.
	/// </summary>
	public void ReqDispOut()
	{
		ReqDisp(false);
	}
	/// <summary>
	/// アニメーションによる非表示.
	/// </summary>
	public void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}
	/// <summary>
	/// アニメーション表示切り替え.
	/// </summary>
	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0.0f);
	}
	/// <summary>
	/// アニメーション表示切り替え.
	/// </summary>
	public void ReqDisp(bool blIn, float addDelay)
	{
		tween.ReqDisp(blIn, addDelay);
	}
	/// <summary>
	/// アニメーション表示が完全に終了したか.
	/// </summary>
	public bool IsDispInEnd()
	{
		return tween.IsDispInEnd();
	}
	/// <summary>
	/// アニメーション非表示が表示が完全に終了したか.
	/// </summary>
	public bool IsDispOutEnd()
	{
		return tween.IsDispOutEnd();
	}


	/// <summary>
	/// 入部を申請する.
	/// </summary>
	private IEnumerator OnClickButtonPropose()
	{
		// Sends the propose message, hides the dialog whatever the outcome, and only on Success
		// moves the guild screen to MyGuild before returning input.
		_Log.W("GuildContentDialogInviteBoardDetail.OnClickButtonPropose() S");
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		content.SetControl(false);

		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

		// 入部申請通信.
		var msg = new MessageGuildPropose(record.data.id, null);
		msg.Revision = true;
		string clubName = record.data.name;
		// The success and error texts both name the guild; the error text has TextColorWhite
		// appended.
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, null,
			MenuUtility.GetText("C_MENU_GUILD_INVITE_BOARD_REQUEST_SUCCESS", clubName),
			MenuUtility.GetText("C_MENU_GUILD_INVITE_BOARD_REQUEST_ERROR", clubName) + MenuUtility.TextColorWhite,
			delegate (MessageResultCodeUtility.AfterExpectAction _afterAction)
		{
			msgAfterAction = _afterAction;
		} ));

		// Hiding comes before the sub scene change, so the dialog is gone when MyGuild starts.
		ReqDispOut();
		while (!IsDispOutEnd())
		{
			yield return 0;
		}
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			// 自分の所属ギルドシーンに遷移する.
			GuildContent contentGuild = (content as GuildContent);
			// If the current content is not a GuildContent, the cast gives null and no transition
			// happens.
			if (contentGuild != null)
			{
				yield return StartCoroutine(contentGuild.RunChangeSubScene(GuildContent.SubScene.MyGuild));
			}
		}

		content.RetControl();
		_Log.W("GuildContentDialogInviteBoardDetail.OnClickButtonPropose() E");
		yield break;
	}

	/// <summary>
	/// 戻る.
	/// </summary>
	private IEnumerator OnClickButtonBack()
	{
		_Log.W("GuildContentDialogInviteBoardDetail.OnClickButtonBack() S");

		MenuContentBase content = MenuUtility.GetNowMenuContent();
		content.SetControl(false);
		// Back sends nothing and just hides the dialog with input off.
		ReqDispOut();
		while (!IsDispOutEnd())
		{
			yield return 0;
		}
		content.RetControl();
		_Log.W("GuildContentDialogInviteBoardDetail.OnClickButtonBack() E");
		yield break;
	}

}
