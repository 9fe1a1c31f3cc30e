/*
 * Runs the guild settings sub-screen in one of two layouts, chosen once at init: a member layout
 * with the member's guild title and a retreat button, and a leader layout that adds name,
 * category, policy, principal comment, introduction and an abolish button. RunInit copies the
 * stored values into the pending input fields and fills the labels of the active layout. Each edit
 * handler opens a dialog, stores a confirmed value, refreshes its label and calls
 * RenewDispSetButton, which enables the save button only while some pending value differs from the
 * stored data. OnClickButtonSet sends all pending values in one update message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal class GuildContentSubSetting : MenuContentSubBase
{
	// インスペクタ設定

	// 入力設定
	[SerializeField] private MenuTween tweenNormal = null;
	[SerializeField] private MenuTween tweenLeader = null;
	[SerializeField] private UILabel labelNormalGuildTitleTitle = null; // 所属クラブ称号 タイトル
	[SerializeField] private UILabel labelNormalGuildTitle = null; // 所属クラブ称号 内容
	[SerializeField] private UILabel labelNormalRetreatTitle = null; // 退会ボタン
	[SerializeField] private UISprite spriteNormalButtonSet = null; // 入力保存ボタン
	[SerializeField] private UILabel labelLeaderGuildTitleTitle = null; // クラブ称号 タイトル
	[SerializeField] private UILabel labelLeaderGuildTitle = null; // クラブ称号 内容
	[SerializeField] private UILabel labelLeaderGuildNameTitle = null; // クラブ名 タイトル
	[SerializeField] private UILabel labelLeaderGuildName = null; // クラブ名 内容
	[SerializeField] private UILabel labelLeaderCategoryTitle = null; // 分野 タイトル
	[SerializeField] private UILabel labelLeaderCategoryButtonName = null; // 分野 内容
	[SerializeField] private UILabel labelLeaderPolicyTitle = null; // 方針 タイトル
	[SerializeField] private UILabel labelLeaderPolicyButtonName = null; // 方針 内容
	[SerializeField] private UILabel labelLeaderKnowledgeTitle = null; // 校長コメント タイトル
	[SerializeField] private UILabel labelLeaderKnowledge = null; // 校長コメント 内容
	[SerializeField] private UILabel labelLeaderIntroductionTitle = null; // クラブ紹介文 タイトル
	[SerializeField] private UILabel labelLeaderIntroduction = null; // クラブ紹介文 内容
	[SerializeField] private UILabel labelLeaderAbolishTitle = null; // クラブ廃止 ボタン
	[SerializeField] private UISprite spriteLeaderButtonSet = null; // 入力保存ボタン

	// データ
	private GuildContent contentGuild = null;
	/// <summary>
	/// Set only in RunInit from IsDispTypeJoinPresident; it picks which tween, which label set and
	/// which save button are used, and leader-only labels are touched only when it is true.
	/// </summary>
	private bool isDispModeLeader;

	/// <summary>
	/// Pending edits, seeded from the stored data in RunInit and replaced only when a dialog is
	/// confirmed; null means no value, and comparisons treat it as an empty string.
	/// </summary>
	private string inputGuildTitle; // クラブ称号
	private string inputGuildName; // クラブ名
	private string inputKnowledge; // 校長コメント
	private string inputIntroduction; // クラブ紹介文

	/// <summary>
	/// Held as object references and compared by reference against the guild's own data, so picking
	/// the same object again counts as no change.
	/// </summary>
	private GuildCategoryData selectCategoryData; // 部活動分野
	private GuildPolicyData selectPolicyData; // クラブポリシー

	// 処理
	internal override IEnumerator RunInit()
	{
		_Log.W("GuildContentSubSetting.RunInit() S");

		yield return StartCoroutine(base.RunInit());

		// Later code dereferences contentGuild without a null check, so the owning content must be
		// a GuildContent.
		contentGuild = content as GuildContent;

		GuildData guild = contentGuild.GuildData;
		GuildMemberData member = contentGuild.GuildMemberMy;
		isDispModeLeader = contentGuild.IsDispTypeJoinPresident;

		// An empty title_id is stored as null so GetDispGuildTitle falls back to a default label
		// instead of showing an empty title.
		inputGuildTitle = null;
		if ((member != null) && (!string.IsNullOrEmpty(member.title_id)))
		{
			inputGuildTitle = member.title_id;
		}

		inputGuildName = guild.name;
		inputKnowledge = guild.principal_comment;
		inputIntroduction = guild.introduction_comment;
		// Starting with the very same objects as the guild data makes the reference checks in
		// RenewDispSetButton report no change until a dialog returns a different object.
		selectCategoryData = guild.categoryData;
		selectPolicyData = guild.policyData;
		
		string strTemp;

		if (!isDispModeLeader)
		{
			// The title text takes the maximum input length as a format argument, as do the other
			// leader title labels below.
			strTemp = MenuUtility.GetText("C_MENU_GUILD_SETTING_NORMAL_GUILD_TITLE", GuildContent.GuildGuildTitleLengthMax);
			labelNormalGuildTitleTitle.text = strTemp;

			labelNormalGuildTitle.text = GetDispGuildTitle();
			
			labelNormalRetreatTitle.text = MenuUtility.GetText("C_MENU_GUILD_SETTING_NORMAL_RETREAT_TITLE");
		}
		else
		{
			strTemp = MenuUtility.GetText("C_MENU_GUILD_SETTING_LEADER_GUILD_TITLE", GuildContent.GuildGuildTitleLengthMax);
			labelLeaderGuildTitleTitle.text = strTemp;

			labelLeaderGuildTitle.text = GetDispGuildTitle();
			
			strTemp = MenuUtility.GetText("C_MENU_GUILD_CREATE_DIALOG_NAME_TITLE", GuildContent.GuildNameLengthMax);
			labelLeaderGuildNameTitle.text = strTemp;

			// The name is shown with the club suffix text appended; the edit handler rebuilds it
			// the same way.
			labelLeaderGuildName.text = inputGuildName + MenuUtility.GetText("C_MENU_GUILD_COMMON_CLUB");

			labelLeaderCategoryTitle.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText("C_MENU_GUILD_COMMON_CATEGORY");

			labelLeaderCategoryButtonName.text = guild.categoryData.name;

			labelLeaderPolicyTitle.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText("C_MENU_GUILD_COMMON_POLICY");

			labelLeaderPolicyButtonName.text = guild.policyData.name;

			strTemp = MenuUtility.GetText("C_MENU_GUILD_SETTING_LEADER_KNOWLEDGE_TITLE", GuildContent.GuildKnowledgeLengthMax);
			labelLeaderKnowledgeTitle.text = strTemp;

			labelLeaderKnowledge.text = inputKnowledge;
			
			strTemp = MenuUtility.GetText("C_MENU_GUILD_SETTING_LEADER_INTRODUCTION_TITLE", GuildContent.GuildIntroductionLengthMax);
			labelLeaderIntroductionTitle.text = strTemp;

			labelLeaderIntroduction.text = inputIntroduction;

			labelLeaderAbolishTitle.text = MenuUtility.GetText("C_MENU_GUILD_SETTING_LEADER_ABOLISH_TITLE");
		}

		// Right after init each pending value is a copy of the stored one, so the save button
		// normally starts disabled.
		RenewDispSetButton();

		_Log.W("GuildContentSubSetting.RunInit() E");
	}

	internal override IEnumerator RunEnd()
	{
		_Log.W("GuildContentSubSetting.RunEnd() S");

		yield return StartCoroutine(base.RunEnd());

		_Log.W("GuildContentSubSetting.RunEnd() E");
	}

	/// <summary>
	/// Only the tween of the active layout is driven; the other layout's tween is left untouched.
	/// </summary>
	public override void ReqDisp(bool blIn, float addDelay)
	{
		base.ReqDisp(blIn, addDelay);

		if (!isDispModeLeader)
		{
			tweenNormal.ReqDisp(blIn, addDelay);
		}
		else
		{
			tweenLeader.ReqDisp(blIn, addDelay);
		}
	}

	public override bool IsDispInEnd()
	{
		// Both display checks are true only when the base and the active layout's tween have each
		// finished.
		bool ret = base.IsDispInEnd();

		if (!isDispModeLeader)
		{
			ret &= tweenNormal.IsDispInEnd();
		}
		else
		{
			ret &= tweenLeader.IsDispInEnd();
		}

		return ret;
	}

	public override bool IsDispOutEnd()
	{
		bool ret = base.IsDispOutEnd();

		if (!isDispModeLeader)
		{
			ret &= tweenNormal.IsDispOutEnd();
		}
		else
		{
			ret &= tweenLeader.IsDispOutEnd();
		}

		return ret;
	}

	// 表示用クラブ称号を取得
	private string GetDispGuildTitle()
	{
		// With no pending title, a member sees the common member text, while a leader sees the
		// name of their current title data; if the leader has no title data either, the null or
		// empty input is returned unchanged.
		string str = inputGuildTitle;

		// 未入力
		if (string.IsNullOrEmpty(str))
		{
			// 一般所属員
			if (!isDispModeLeader)
			{
				str = MenuUtility.GetText("C_MENU_GUILD_COMMON_MEMBER");
			}
			// クラブ代表者
			else
			{
				GuildMemberData member = contentGuild.GuildMemberMy;
				if ((member != null) && (member.guildTitleData != null))
				{
					str = member.guildTitleData.name;
				}
			}
		}

		return str;
	}

	// 保存ボタンの有効状態を再設定
	private void RenewDispSetButton()
	{
		// Each check runs only while blEnable is still false, so the first difference found
		// enables the button and the remaining checks are skipped.
		bool blEnable = false;

		GuildMemberData member = contentGuild.GuildMemberMy;

		// クラブ称号に変更があるか
		if (!blEnable)
		{
			// Nulls on both sides become empty strings, so a stored null and a pending empty title
			// compare equal and leave the button disabled.
			string oldValue = string.Empty;
			if ((member != null) && (!string.IsNullOrEmpty(member.title_id)))
			{
				oldValue = member.title_id;
			}
			string newValue = string.Empty;
			if (inputGuildTitle != null)
			{
				newValue = inputGuildTitle;
			}

			blEnable = (string.Compare(oldValue, newValue) != 0);
		}

		// 一般所属者
		if (!isDispModeLeader)
		{
			// The member layout's save button depends only on the title comparison.
			MenuUtility.ButtonSpriteEnable(spriteNormalButtonSet, blEnable);
		}
		// クラブ代表者
		else
		{
			GuildData guild = contentGuild.GuildData;

			// クラブ名に変更があるか
			if (!blEnable)
			{
				string newValue = string.Empty;
				if (inputGuildName != null)
				{
					newValue = inputGuildName;
				}

				// Only the pending name is normalised here; the stored name is compared as it is.
				blEnable = (string.Compare(guild.name, newValue) != 0);
			}

			// 分野に変更があるか
			if (!blEnable)
			{
				// Reference comparison: a different object with the same contents would still
				// count as a change.
				blEnable = (selectCategoryData != guild.categoryData);
			}

			// 方針に変更があるか
			if (!blEnable)
			{
				blEnable = (selectPolicyData != guild.policyData);
			}

			// 校長コメントに変更があるか
			if (!blEnable)
			{
				// Principal comment and introduction use the same null-to-empty normalisation as
				// the title.
				string oldValue = string.Empty;
				if (guild.principal_comment != null)
				{
					oldValue = guild.principal_comment;
				}
				string newValue = string.Empty;
				if (inputKnowledge != null)
				{
					newValue = inputKnowledge;
				}

				blEnable = (string.Compare(oldValue, newValue) != 0);
			}

			// クラブ紹介文に変更があるか
			if (!blEnable)
			{
				string oldValue = string.Empty;
				if (guild.introduction_comment != null)
				{
					oldValue = guild.introduction_comment;
				}
				string newValue = string.Empty;
				if (inputIntroduction != null)
				{
					newValue = inputIntroduction;
				}

				blEnable = (string.Compare(oldValue, newValue) != 0);
			}

			MenuUtility.ButtonSpriteEnable(spriteLeaderButtonSet, blEnable);
		}
	}

	// クラブ称号入力ボタン押下
	private IEnumerator OnClickButtonEditGuildTitle()
	{
		_Log.W("GuildContentSubSetting.OnClickButtonEditGuildTitle() S");

		// Input is locked for the whole handler; SetControl(true) below is paired with the first
		// RetControl and this call with the final one, so keep the counts equal when editing.
		contentGuild.SetControl(false);

		MenuInputDialog dialog = MenuInputDialog.Create(gameObject);
		// The dialog is prefilled with the current pending value, so reopening it continues from
		// the last confirmed text.
		dialog.Init(null, MenuInputDialog.DispType.GuildTitle);
		if (inputGuildTitle != null)
		{
			dialog.SetText(inputGuildTitle);
		}
		dialog.ReqDispIn();
		while (!dialog.IsDispInEnd()) { yield return 0; }

		// The dialog accepts input only once its show animation has ended.
		contentGuild.SetControl(true);

		while (dialog.result == MenuInputDialog.Result.None) { yield return 0; }

		contentGuild.RetControl();

		dialog.ReqDispOut();
		while (!dialog.IsDispOutEnd()) { yield return 0; }

		// Only Button1 commits the entered value; any other result keeps the previous pending
		// title.
		if (dialog.result == MenuInputDialog.Result.Button1)
		{
			inputGuildTitle = dialog.GetNowValue();
		}

		MenuUtility.Destroy(dialog.gameObject);

		// Recomputed after the dialog closes so a cleared title immediately falls back to the
		// default text.
		string dispGuildTitle = GetDispGuildTitle();

		if (!isDispModeLeader)
		{
			labelNormalGuildTitle.text = dispGuildTitle;
		}
		else
		{
			labelLeaderGuildTitle.text = dispGuildTitle;
		}

		RenewDispSetButton();

		contentGuild.RetControl();

		_Log.W("GuildContentSubSetting.OnClickButtonEditGuildTitle() E");
	}

	// クラブ名入力ボタン押下
	private IEnumerator OnClickButtonEditGuildName()
	{
		_Log.W("GuildContentSubSetting.OnClickButtonEditGuildName() S");

		contentGuild.SetControl(false);

		MenuInputDialog dialog = MenuInputDialog.Create(gameObject);
		dialog.Init(null, MenuInputDialog.DispType.GuildName);
		if (inputGuildName != null)
		{
			dialog.SetText(inputGuildName);
		}
		dialog.ReqDispIn();
		while (!dialog.IsDispInEnd()) { yield return 0; }

		contentGuild.SetControl(true);

		while (dialog.result == MenuInputDialog.Result.None) { yield return 0; }

		contentGuild.RetControl();

		dialog.ReqDispOut();
		while (!dialog.IsDispOutEnd()) { yield return 0; }

		if (dialog.result == MenuInputDialog.Result.Button1)
		{
			inputGuildName = dialog.GetNowValue();
		}

		MenuUtility.Destroy(dialog.gameObject);

		// Clearing the name leaves the old label text showing, although the empty pending name
		// still takes part in the save-button check.
		if (!string.IsNullOrEmpty(inputGuildName))
		{
			labelLeaderGuildName.text = inputGuildName + MenuUtility.GetText("C_MENU_GUILD_COMMON_CLUB");
		}

		RenewDispSetButton();

		contentGuild.RetControl();

		_Log.W("GuildContentSubSetting.OnClickButtonEditGuildName() E");
	}

	// 校長コメント入力ボタン押下
	private IEnumerator OnClickButtonEditKnowledge()
	{
		_Log.W("GuildContentSubSetting.OnClickButtonEditKnowledge() S");

		contentGuild.SetControl(false);

		MenuDialogTextInputMultiple dialog = MenuDialogTextInputMultiple.Create(gameObject);
		dialog.Init(MenuDialogTextInputMultiple.DispType.GuildKnowledge);
		if (inputKnowledge != null)
		{
			dialog.SetText(inputKnowledge);
		}
		dialog.ReqDispIn();
		while (!dialog.IsDispInEnd()) { yield return 0; }

		contentGuild.SetControl(true);

		// This multi-line dialog signals completion through IsEnd, and its result is read only
		// after it has been hidden.
		while (!dialog.IsEnd()) { yield return 0; }

		contentGuild.RetControl();

		dialog.ReqDispOut();
		while (!dialog.IsDispOutEnd()) { yield return 0; }

		if (dialog.GetResult() == MenuDialogTextInputMultiple.Result.Button1)
		{
			inputKnowledge = dialog.GetText();
		}

		MenuUtility.Destroy(dialog.gameObject);

		// A null pending comment leaves the label as it was.
		if (inputKnowledge != null)
		{
			labelLeaderKnowledge.text = inputKnowledge;
		}

		RenewDispSetButton();

		contentGuild.RetControl();

		_Log.W("GuildContentSubSetting.OnClickButtonEditKnowledge() E");
	}

	// クラブ紹介文入力ボタン押下
	private IEnumerator OnClickButtonEditIntroduction()
	{
		_Log.W("GuildContentSubSetting.OnClickButtonEditIntroduction() S");

		contentGuild.SetControl(false);

		MenuDialogTextInputMultiple dialog = MenuDialogTextInputMultiple.Create(gameObject);
		dialog.Init(MenuDialogTextInputMultiple.DispType.GuildIntroduction);
		if (inputIntroduction != null)
		{
			dialog.SetText(inputIntroduction);
		}
		dialog.ReqDispIn();
		while (!dialog.IsDispInEnd()) { yield return 0; }

		contentGuild.SetControl(true);

		while (!dialog.IsEnd()) { yield return 0; }

		contentGuild.RetControl();

		dialog.ReqDispOut();
		while (!dialog.IsDispOutEnd()) { yield return 0; }

		if (dialog.GetResult() == MenuDialogTextInputMultiple.Result.Button1)
		{
			inputIntroduction = dialog.GetText();
		}

		MenuUtility.Destroy(dialog.gameObject);

		if (inputIntroduction != null)
		{
			labelLeaderIntroduction.text = inputIntroduction;
		}

		RenewDispSetButton();

		contentGuild.RetControl();

		_Log.W("GuildContentSubSetting.OnClickButtonEditIntroduction() E");
	}

	// 退会ボタン押下
	private IEnumerator OnClickButtonRetreat()
	{
		_Log.W("GuildContentSubSetting.OnClickButtonRetreat() S");

		contentGuild.SetControl(false);

		// Starts as Non and is overwritten by the callback; only Success leads to the scene change
		// below.
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

		// The guild name is captured before the request so the confirm, success and error texts
		// all show it.
		string guildName = contentGuild.GuildData.name;

		MessageGuildCancel msg = new MessageGuildCancel();

		msg.sendSetDummyData = true;

		// MenuMessage.Run receives the request, the error action, the confirm, success and error
		// texts, and a callback that reports the resulting action.
		yield return StartCoroutine(MenuMessage.Run
		(
			msg,

			MenuMessage.ErrorAction.Cont,

			MenuUtility.GetText("C_MENU_GUILD_SETTING_NORMAL_RETREAT_CONFIRM", guildName),

			MenuUtility.GetText("C_MENU_GUILD_SETTING_NORMAL_RETREAT_SUCCESS1", guildName) + "\n\n" +
			MenuUtility.GetText("C_MENU_GUILD_SETTING_NORMAL_RETREAT_SUCCESS2"),

			MenuUtility.GetText("C_MENU_GUILD_SETTING_NORMAL_RETREAT_ERROR", guildName),

			delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
			{
				msgAfterAction = _afterAction;
			}
		));

		// Control is released before the sub-scene change, on success and failure alike.
		contentGuild.RetControl();

		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			// The change runs as a coroutine on the parent content instead of this sub-screen, and
			// the handler waits for it to finish.
			yield return contentGuild.StartCoroutine(contentGuild.RunChangeSubScene(GuildContent.SubScene.MyGuild));
		}

		_Log.W("GuildContentSubSetting.OnClickButtonRetreat() E");
	}

	// クラブ廃止ボタン押下
	private IEnumerator OnClickButtonAbolish()
	{
		_Log.W("GuildContentSubSetting.OnClickButtonAbolish() S");

		contentGuild.SetControl(false);

		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

		string guildName = contentGuild.GuildData.name;

		MessageGuildCloseGuild msg = new MessageGuildCloseGuild();

		msg.sendSetDummyData = true;

		// Same flow as retreat; the second confirmation line also takes GuildRereateDay as a
		// format argument.
		yield return StartCoroutine(MenuMessage.Run
		(
			msg,

			MenuMessage.ErrorAction.Cont,

			MenuUtility.GetText("C_MENU_GUILD_SETTING_LEADER_ABOLISH_CONFIRM1", guildName) + "\n\n" +
			MenuUtility.GetText("C_MENU_GUILD_SETTING_LEADER_ABOLISH_CONFIRM2", GuildContent.GuildRereateDay),

			MenuUtility.GetText("C_MENU_GUILD_SETTING_LEADER_ABOLISH_SUCCESS1", guildName) + "\n\n" +
			MenuUtility.GetText("C_MENU_GUILD_SETTING_LEADER_ABOLISH_SUCCESS2"),

			MenuUtility.GetText("C_MENU_GUILD_SETTING_LEADER_ABOLISH_ERROR", guildName),

			delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
			{
				msgAfterAction = _afterAction;
			}
		));

		contentGuild.RetControl();

		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			yield return contentGuild.StartCoroutine(contentGuild.RunChangeSubScene(GuildContent.SubScene.MyGuild));
		}

		_Log.W("GuildContentSubSetting.OnClickButtonAbolish() E");
	}

	// 部活動分野選択ボタン押下
	private IEnumerator OnClickButtonSelectCategory()
	{
		_Log.W("GuildContentSubSetting.OnClickButtonSelectCategory() S");

		contentGuild.SetControl(false);

		GuildCategoryData selectData = null;

		// The selection dialog belongs to GuildContent and is reused, so it is initialised with
		// the current selection and not destroyed here.
		GuildContentDialogSelectCategoryPolicy dialog = contentGuild.dialogSelectCategoryPolicy;
		dialog.Init(GuildContentDialogSelectCategoryPolicy.DispType.SelectCategory, selectCategoryData);
		dialog.ReqDispIn();
		while (!dialog.IsDispInEnd()) { yield return 0; }

		contentGuild.SetControl(true);

		while (dialog.GetResult == GuildContentDialogSelectCategoryPolicy.Result.None) { yield return 0; }

		contentGuild.RetControl();

		// A null result, whether from no selection or from another data type, keeps the previous
		// category and label.
		selectData = dialog.SelectData as GuildCategoryData;

		if (selectData != null)
		{
			selectCategoryData = selectData;
			labelLeaderCategoryButtonName.text = selectData.name;
		}

		RenewDispSetButton();

		contentGuild.RetControl();

		_Log.W("GuildContentSubSetting.OnClickButtonSelectCategory() E");
	}

	// クラブポリシー選択ボタン押下
	private IEnumerator OnClickButtonSelectPolicy()
	{
		_Log.W("GuildContentSubSetting.OnClickButtonSelectPolicy() S");

		contentGuild.SetControl(false);

		GuildPolicyData selectData = null;

		GuildContentDialogSelectCategoryPolicy dialog = contentGuild.dialogSelectCategoryPolicy;
		dialog.Init(GuildContentDialogSelectCategoryPolicy.DispType.SelectPolicy, selectPolicyData);
		dialog.ReqDispIn();
		while (!dialog.IsDispInEnd()) { yield return 0; }

		contentGuild.SetControl(true);

		while (dialog.GetResult == GuildContentDialogSelectCategoryPolicy.Result.None) { yield return 0; }

		contentGuild.RetControl();

		// The policy selection follows the same rules as the category selection above.
		selectData = dialog.SelectData as GuildPolicyData;

		if (selectData != null)
		{
			selectPolicyData = selectData;
			labelLeaderPolicyButtonName.text = selectData.name;
		}

		RenewDispSetButton();

		contentGuild.RetControl();

		_Log.W("GuildContentSubSetting.OnClickButtonSelectPolicy() E");
	}

	// 保存ボタン押下
	private IEnumerator OnClickButtonSet()
	{
		_Log.W("GuildContentSubSetting.OnClickButtonSet() S");

		contentGuild.SetControl(false);

		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

		// Every pending value is sent, changed or not; the selected category and policy are
		// dereferenced for their ids and must not be null, while the title may be null.
		MessageGuildUpdateGuildInfo msg = new MessageGuildUpdateGuildInfo
		(
			inputGuildName,
			selectCategoryData.id,
			selectPolicyData.id,
			inputIntroduction,
			inputKnowledge,
			inputGuildTitle
		);

		msg.sendSetDummyData = true;

		yield return StartCoroutine(MenuMessage.Run
		(
			msg,

			MenuMessage.ErrorAction.Cont,

			MenuUtility.GetText("C_MENU_GUILD_UPDATE_CONFIRM"),

			null,

			MenuUtility.GetText("C_MENU_GUILD_UPDATE_ERROR"),

			delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
			{
				msgAfterAction = _afterAction;
			}
		));

		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			MessageGuildUpdateGuildInfo.MessageRecieveData recieve = msg.RecieveData as MessageGuildUpdateGuildInfo.MessageRecieveData;
			if (recieve != null)
			{
				string strMessage = string.Empty;

				// Guild info and title results are reported separately: if the info update
				// succeeds but the title change fails, the message is the info success text, a
				// blank line, then the title error text followed by its reason.
				bool isResultSuccess1 = (recieve.update_guild_info_result_code == MessageResultCode.Success);
				bool isResultSuccess2 = (recieve.change_user_title_result_code == MessageResultCode.Success);

				if (isResultSuccess1)
				{
					strMessage += MenuUtility.GetText("C_MENU_GUILD_UPDATE_SUCCESS_INFO");
				}
				else
				{
					strMessage +=
						MenuUtility.GetText("C_MENU_GUILD_UPDATE_ERROR_INFO") +
						"\n" +
						recieve.update_guild_info_result_code.GetReasonText();
				}

				strMessage += "\n\n";
				
				if (isResultSuccess2)
				{
					strMessage += MenuUtility.GetText("C_MENU_GUILD_UPDATE_SUCCESS_TITLE");
				}
				else
				{
					strMessage +=
						MenuUtility.GetText("C_MENU_GUILD_UPDATE_ERROR_TITLE") +
						"\n" +
						recieve.change_user_title_result_code.GetReasonText();
				}

				if (strMessage != null)
				{
					MenuSimpleDialog dialog = MenuSimpleDialog.Create(strMessage);

					// The result dialog is shown, one more frame passes, and only then is it
					// destroyed.
					yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));

					yield return 0;

					MenuUtility.Destroy(dialog.gameObject);
				}

				// Storing the returned guild makes the next comparisons run against the saved
				// values.
				if (recieve.guild != null)
				{
					contentGuild.GuildData = recieve.guild;
				}

				RenewDispSetButton();
			}
		}

		// Reached on every path, including failures, so the lock taken at the start is always
		// released.
		contentGuild.RetControl();

		_Log.W("GuildContentSubSetting.OnClickButtonSet() E");
	}
}
