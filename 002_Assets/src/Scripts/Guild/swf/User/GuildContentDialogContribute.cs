/*
 * Runs the guild contribution dialog. Init takes a GuildPointData (an item plus the guild point
 * and money it adds per unit) and sets the selection screen's texts for a system item or an
 * ordinary item. RenewContributeNum then fills the selection, result and level-up screens from a
 * chosen count. OnClickButtonSelectNum opens a DrumPickerDialog, waits until a picker button hides
 * it, caps the picked value at what the user owns and re-renders. OnClickButtonContribute sends
 * that count, shows the result screen and, if the level rose, the level-up screens, then hides the
 * dialog; it relies on contributeNum and the two levels that RenewContributeNum stored beforehand.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ギルドの追加情報.
/// </summary>
[System.Serializable]
class GuildContentDialogContribute : MonoBehaviour,
		IMenuDisp
{
	/// <summary>
	/// Outcome read through GetResult and the two Is properties: None after Init, Contribute set by
	/// OnClickButtonContribute, Cancel set by OnClickButtonBack; Max is never assigned here.
	/// </summary>
	internal enum Result
	{
		None = 0,
		Contribute,
		Cancel,
		Max,
	}

	/// <summary>
	/// アタッチ情報一式.
	/// </summary>
	[SerializeField] private MenuTween		 tween;
	/// <summary>
	/// Result screen tween; OnClickButtonContribute shows it after a successful send, and its wait
	/// ends when OnClickButtonResultOk hides it.
	/// </summary>
	[SerializeField] private MenuTween		 tweenResult;
	[SerializeField] private MenuTween		 tweenLvUp;
	
	[SerializeField] private ItemIconSetter	 itemIcon;
	// 選択画面.
	[SerializeField] private UILabel		 labelTitle;
	[SerializeField] private UILabel		 labelDescription;
	[SerializeField] private UILabel		 labelContributeNumTitle;
	[SerializeField] private UISprite		 spriteContributeNumMoneyMark;
	[SerializeField] private UILabel		 labelContributeNumValue;
	[SerializeField] private UISprite		 spriteContributeNumButton;
	[SerializeField] private UILabel		 labelGuildLvTitle;
	[SerializeField] private UILabel		 labelGuildLvValueBefore;
	[SerializeField] private UILabel		 labelGuildLvValueAfter;
	[SerializeField] private UILabel		 labelGuildPointTitle;
	[SerializeField] private UILabel		 labelGuildPointValueBefore;
	[SerializeField] private UILabel		 labelGuildPointValueAfter;
	[SerializeField] private UILabel		 labelGuildMoneyTitle;
	[SerializeField] private UILabel		 labelGuildMoneyValueBefore;
	[SerializeField] private UILabel		 labelGuildMoneyValueAfter;
	[SerializeField] private UISprite		 spriteButtonContribute;
	// 結果画面.
	[SerializeField] private UILabel		 labelResultTitle;
	[SerializeField] private UILabel		 labelResultGuildLvTitle;
	[SerializeField] private UILabel		 labelResultGuildLvValueBefore;
	[SerializeField] private UILabel		 labelResultGuildLvValueAfter;
	[SerializeField] private UILabel		 labelResultGuildPointTitle;
	[SerializeField] private UILabel		 labelResultGuildPointValueBefore;
	[SerializeField] private UILabel		 labelResultGuildPointValueAfter;
	[SerializeField] private UILabel		 labelResultGuildPointValueAdd;
	[SerializeField] private UILabel		 labelResultGuildMoneyTitle;
	[SerializeField] private UILabel		 labelResultGuildMoneyValueBefore;
	[SerializeField] private UILabel		 labelResultGuildMoneyValueAfter;
	[SerializeField] private UILabel		 labelResultGuildMoneyValueAdd;
	// レベルアップ画面.
	[SerializeField] private UILabel		 labelLvUpTitle;
	[SerializeField] private UILabel		 labelLvUpMaxMemberTitle;
	[SerializeField] private UILabel		 labelLvUpMaxMemberValueBefore;
	[SerializeField] private UILabel		 labelLvUpMaxMemberValueAfter;
	[SerializeField] private UILabel		 labelLvUpMaxTeacharTitle;
	[SerializeField] private UILabel		 labelLvUpMaxTeacharValueBefore;
	[SerializeField] private UILabel		 labelLvUpMaxTeacharValueAfter;

	/// <summary>
	/// プライベートメンバー変数郡.
	/// </summary>
	private GuildPointData					data;
	private	Result							result;
	/// <summary>
	/// Picker from the latest OnClickButtonSelectNum; a previous one is destroyed before a new one
	/// is created, so this dialog holds at most one.
	/// </summary>
	private DrumPickerDialog				dialogPicker;
	/// <summary>
	/// Levels computed by RenewContributeNum for the current contributeNum; OnClickButtonContribute
	/// compares them to decide whether the level-up dialog and screen are shown.
	/// </summary>
	private int								guildLvBefore;
	private int								guildLvAfter;
	/// <summary>
	/// Count last passed to RenewContributeNum and the amount OnClickButtonContribute sends; 0
	/// after Init.
	/// </summary>
	private int								contributeNum;

	// Constant.
	internal readonly long					GUILD_POINT_MAX = 999999999;
	/// <summary>
	/// Display caps for guild point and money; RenewContributeNum clamps the before and after
	/// values to them only after the level lookup, so the level still comes from the unclamped
	/// point total.
	/// </summary>
	internal readonly long					GUILD_MONEY_MAX = 999999999;

	/// <summary>
	/// Result情報取得.
	/// </summary>
	internal Result							GetResult	{ get { return result; } }
	/// <summary>
	/// 寄付した場合はtrue.
	/// </summary>
	internal bool							IsResultContribute	{ get { return result == Result.Contribute; } }
	/// <summary>
	/// やめた場合はtrue.
	/// </summary>
	internal bool							IsResultCancel		{ get { return result == Result.Cancel; } }

	/// <summary>
	/// Init v Reset.
	/// </summary>
	internal void							Init(GuildPointData data)
	{
		this.data = data;
		result = Result.None;

		ItemData itemData = data.itemData;
		// System items pick the _MONEY text keys, the money mark and the ButtonMoneyInput sprite;
		// other items pick the _ITEM keys and ButtonNumInput.
		bool isSystemItem = MenuUtility.IsItemSystem(itemData);

		// アイテムアイコンの取得.
		itemIcon.ReqSet(itemData);

		// 選択画面の初期化.
		{
			string titleKey = "C_MENU_GUILD_DIALOG_CONTRIBUTE_TITLE_MONEY";
			if (!isSystemItem)
			{
				titleKey = "C_MENU_GUILD_DIALOG_CONTRIBUTE_TITLE_ITEM";
			}
			labelTitle.text = MenuUtility.GetText(titleKey);
		}
		{
			string descKey = "C_MENU_GUILD_DIALOG_CONTRIBUTE_DESCRIPTION_MONEY";
			if (!isSystemItem)
			{
				descKey = "C_MENU_GUILD_DIALOG_CONTRIBUTE_DESCRIPTION_ITEM";
			}
			labelDescription.text = MenuUtility.GetText(descKey, itemData.name, data.guild_point, data.guild_money);
		}
		{
			string titleKey = "C_MENU_GUILD_DIALOG_CONTRIBUTE_NUM_TITLE_MONEY";
			if (!isSystemItem)
			{
				titleKey = "C_MENU_GUILD_DIALOG_CONTRIBUTE_NUM_TITLE_ITEM";
			}
			labelContributeNumTitle.text = MenuUtility.GetText(titleKey);
		}
		{
			spriteContributeNumMoneyMark.gameObject.SetActive(isSystemItem);
		}
		{
			string conditionSprite = "ButtonMoneyInput";
			if (!isSystemItem)
			{
				conditionSprite = "ButtonNumInput";
			}
			MenuUtility.ChangeSpriteTexture(spriteContributeNumButton, conditionSprite);
		}
		// Renders every screen with a count of 0, so the before and after values match and the
		// contribute button starts disabled.
		RenewContributeNum(0);
	}

	/// <summary>
	/// 寄付量更新.
	/// </summary>
	private void RenewContributeNum(int contributeNum)
	{
		// Recomputes the guild totals for the given count and rewrites all three screens; it also
		// stores the count and the two levels that OnClickButtonContribute uses later.
		this.contributeNum = contributeNum;

		ItemData itemData = data.itemData;
		bool isSystemItem = MenuUtility.IsItemSystem(itemData);
		string coronString = MenuUtility.GetText("C_MENU_COMMON_CORON");
		string arrowString = MenuUtility.GetText("C_MENU_GUILD_COMMON_ARROW");

		// 現在のギルド情報の取得.
		guildLvBefore = 0;
		guildLvAfter = 0;
		long guildPointBefore = 0;
		long guildPointAfter = 0;
		long guildMoneyBefore = 0;
		long guildMoneyAfter = 0;
		// Current values come from the GuildContent's GuildData; if the current content is not a
		// GuildContent or has no data, every before value stays 0.
		GuildContent guildContent = (MenuUtility.GetNowMenuContent() as GuildContent);
		if (guildContent != null)
		{
			GuildData guildData = guildContent.GuildData;
			if (guildData != null)
			{
				guildLvBefore = guildData.guild_level;
				guildPointBefore = guildData.guild_point;
				guildMoneyBefore = guildData.guild_money;
			}
		}
		// Totals add the per-unit amount times the count, e.g. guild_point 5, contributeNum 3 and
		// 100 points before gives 115 after.
		guildPointAfter = guildPointBefore + data.guild_point * contributeNum;
		guildMoneyAfter = guildMoneyBefore + data.guild_money * contributeNum;
		guildLvAfter = guildLvBefore;
		// The after level is looked up from the new point total; if no level data matches, it
		// stays at the before level.
		GuildLevelData guildLevelData = GuildLevelDatabase.GetDataFromPoint(guildPointAfter);
		if (guildLevelData != null)
		{
			guildLvAfter = guildLevelData.level;
		}
		// Example: 999,999,990 points before plus 20 gives 1,000,000,010, shown as 999,999,999, so
		// the result screen reports +9.
		if (guildPointBefore > GUILD_POINT_MAX)		{ guildPointBefore = GUILD_POINT_MAX; }
		if (guildPointAfter > GUILD_POINT_MAX)		{ guildPointAfter = GUILD_POINT_MAX; }
		if (guildMoneyBefore > GUILD_MONEY_MAX)		{ guildMoneyBefore = GUILD_MONEY_MAX; }
		if (guildMoneyAfter > GUILD_MONEY_MAX)		{ guildMoneyAfter = GUILD_MONEY_MAX; }

		// 選択画面.
		{
			if (isSystemItem)
			{
				// System item counts get thousands separators, e.g. 1234567 shows as 1,234,567;
				// item counts are shown plain.
				labelContributeNumValue.text = contributeNum.ToString("#,0");
			}
			else
			{
				labelContributeNumValue.text = "" + contributeNum;
			}
		}
		{
			labelGuildLvTitle.text = MenuUtility.GetText("C_MENU_GUILD_COMMON_LV") + coronString;
			labelGuildLvValueBefore.text = "" + guildLvBefore;
			labelGuildLvValueAfter.text = arrowString + guildLvAfter;
		}
		{
			labelGuildPointTitle.text = MenuUtility.GetText("C_MENU_GUILD_COMMON_BP") + coronString;
			labelGuildPointValueBefore.text = "" + guildPointBefore;
			labelGuildPointValueAfter.text = arrowString + guildPointAfter;
		}
		{
			labelGuildMoneyTitle.text = MenuUtility.GetText("C_MENU_GUILD_COMMON_MONEY") + coronString;
			labelGuildMoneyValueBefore.text = guildMoneyBefore.ToString("#,0");
			labelGuildMoneyValueAfter.text = arrowString + guildMoneyAfter.ToString("#,0");
		}
		// The contribute button is enabled only for a positive count.
		MenuUtility.ButtonSpriteEnable(spriteButtonContribute, contributeNum > 0);

		// 結果画面.
		{
			// The two result title keys take the count and the item name in opposite argument
			// order.
			if (isSystemItem)
			{
				labelResultTitle.text = MenuUtility.GetText("C_MENU_GUILD_DIALOG_CONTRIBUTE_RESULT_TITLE_MONEY", contributeNum, itemData.name);
			}
			else
			{
				labelResultTitle.text = MenuUtility.GetText("C_MENU_GUILD_DIALOG_CONTRIBUTE_RESULT_TITLE_ITEM", itemData.name, contributeNum);
			}
		}
		{
			// Result labels copy the selection labels written just above, so this block must stay
			// after them.
			labelResultGuildLvTitle.text = labelGuildLvTitle.text;
			labelResultGuildLvValueBefore.text = labelGuildLvValueBefore.text;
			labelResultGuildLvValueAfter.text = labelGuildLvValueAfter.text;
		}
		{
			labelResultGuildPointTitle.text = labelGuildPointTitle.text;
			labelResultGuildPointValueBefore.text = labelGuildPointValueBefore.text;
			labelResultGuildPointValueAfter.text = labelGuildPointValueAfter.text;
			// The added amount is the difference of the clamped values, so near the cap it can be
			// smaller than the per-unit amount times the count.
			labelResultGuildPointValueAdd.text = "(+" + (guildPointAfter - guildPointBefore) + ")";
		}
		{
			labelResultGuildMoneyTitle.text = labelGuildMoneyTitle.text;
			labelResultGuildMoneyValueBefore.text = labelGuildMoneyValueBefore.text;
			labelResultGuildMoneyValueAfter.text = labelGuildMoneyValueAfter.text;
			labelResultGuildMoneyValueAdd.text = "(+" + (guildMoneyAfter - guildMoneyBefore) + ")";
		}
		// Level data for both levels supplies the member and teacher limits shown on the level-up
		// screen.
		GuildLevelData guildLevelDataBefore = GuildLevelDatabase.GetDataFromLevel(guildLvBefore);
		GuildLevelData guildLevelDataAfter = GuildLevelDatabase.GetDataFromLevel(guildLvAfter);

		// レベルアップ画面.
		{
			labelLvUpTitle.text = MenuUtility.GetText("C_MENU_GUILD_DIALOG_CONTRIBUTE_LVUP_TITLE", guildLvAfter);
		}
		{
			labelLvUpMaxMemberTitle.text = MenuUtility.GetText("C_MENU_GUILD_DIALOG_CONTRIBUTE_LVUP_MAX_MEMBER_TITLE") + coronString;
			labelLvUpMaxMemberValueBefore.text = "" + guildLevelDataBefore.max_member_num;
			labelLvUpMaxMemberValueAfter.text = arrowString + guildLevelDataAfter.max_member_num;
		}
		{
			labelLvUpMaxTeacharTitle.text = MenuUtility.GetText("C_MENU_GUILD_DIALOG_CONTRIBUTE_LVUP_MAX_TEACHER_TITLE") + coronString;
			labelLvUpMaxTeacharValueBefore.text = "" + guildLevelDataBefore.max_teacher_num;
			labelLvUpMaxTeacharValueAfter.text = arrowString + guildLevelDataAfter.max_teacher_num;
		}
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
		// The Contribute and Back handlers poll these two checks on the main tween to wait until
		// the dialog has finished hiding.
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
	/// 寄付する番号を選択する.
	/// </summary>
	private IEnumerator OnClickButtonSelectNum()
	{
		// Opens the drum picker and waits for it to be hidden; on Button1 it caps the picked value
		// at the owned amount, warns if it had to, and re-renders with RenewContributeNum.
		_Log.W("GuildContentDialogContribute.OnClickButtonSelectNum() S");
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		// Input stays off until the picker's show tween ends, then comes back so the user can
		// operate the picker.
		content.SetControl(false);

		// システムアイテムか.
		bool isSystemItem = MenuUtility.IsItemSystem(data.itemData);

		if (dialogPicker != null)
		{
			MenuUtility.Destroy(dialogPicker.gameObject);
		}
		// The picker type follows the system item flag: ContributeMoney for system items,
		// ContributeItem otherwise.
		dialogPicker = DrumPickerDialog.Create(gameObject);
		DrumPickerDialog.Type dlgType = DrumPickerDialog.Type.ContributeMoney;
		if (!isSystemItem)
		{
			dlgType = DrumPickerDialog.Type.ContributeItem;
		}
		dialogPicker.Init(gameObject, dlgType);
		dialogPicker.ReqDispIn();
		while (!dialogPicker.IsDispInEnd())
		{
			yield return 0;
		}
		content.SetControl(true);

		// OnClickDrumPickerDialogButton1 and Button2 are what hide the picker; this loop waits for
		// that before dialogPicker.result is read.
		while (!dialogPicker.IsDispOutEnd())
		{
			yield return 0;
		}
		content.RetControl();

		// Only Button1 applies the value; any other result leaves the count unchanged.
		if (dialogPicker.result == DrumPickerDialog.Result.Button1)
		{
			int contributeNum = 0;
			string strWarning = null;

			// 数値代入.
			contributeNum = dialogPicker.GetNowValue();

			// 買えるかチェック.
			int itemId = data.itemData.id;
			// System items read the owned amount from UserData by ID; an ID other than the four
			// listed leaves it 0, which takes the not-owned branch.
			if (isSystemItem)
			{
				long amountNum = 0;
				UserData userData = GameManager.UserData.ReferenceValue;
				if (itemId == SystemItemDatabase.ID_PAID_CRYSTAL)		{ amountNum = userData.PaidCrystal; }
				else if (itemId == SystemItemDatabase.ID_GILL)			{ amountNum = userData.gill; }
				else if (itemId == SystemItemDatabase.ID_FRIEND_POINT)	{ amountNum = userData.friend_point; }
				else if (itemId == SystemItemDatabase.ID_FREE_CRYSTAL)	{ amountNum = userData.FreeCrystal; }

				// Owning none forces the count to 0 with a not-owned warning; a pick above the
				// holding is cut to it, e.g. picking 500 while owning 120 warns and sets 120.
				if (amountNum == 0)
				{
					// 所有していない.
					strWarning = MenuUtility.GetText("C_MENU_GUILD_DIALOG_CONTRIBUTE_NUM_NONE_MONEY", data.itemData.name);
					contributeNum = (int)amountNum;
				}
				else if (contributeNum > amountNum)
				{
					// 最大値を超えている.
					strWarning = MenuUtility.GetText("C_MENU_GUILD_DIALOG_CONTRIBUTE_NUM_OVER_MONEY", amountNum, data.itemData.name);
					contributeNum = (int)amountNum;
				}
			}
			else
			{
				// Ordinary items take their count from GameManager and go through the same two
				// checks.
				int amountNum = GameManager.GetItemCount(itemId);

				if (amountNum == 0)
				{
					// 所有していない.
					strWarning = MenuUtility.GetText("C_MENU_GUILD_DIALOG_CONTRIBUTE_NUM_NONE_ITEM", data.itemData.name);
					contributeNum = amountNum;
				}
				else if (contributeNum > amountNum)
				{
					// 最大値を超えている.
					strWarning = MenuUtility.GetText("C_MENU_GUILD_DIALOG_CONTRIBUTE_NUM_OVER_ITEM", amountNum);
					contributeNum = amountNum;
				}
			}

			// 警告文章が出ているので表示.
			if (strWarning != null)
			{
				// The warning dialog runs to completion and is destroyed before the new count is
				// applied.
				MenuSimpleDialog dialog = MenuSimpleDialog.Create(strWarning);
				yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
				MenuUtility.Destroy(dialog.gameObject);
				yield return 0;
			}

			// 寄付量更新.
			RenewContributeNum(contributeNum);
		}
		content.RetControl();
		_Log.W("GuildContentDialogContribute.OnClickButtonSelectNum() E");
		yield break;
	}

	/// <summary>
	/// Both picker buttons only hide the picker with input off; OnClickButtonSelectNum reads which
	/// one was pressed from dialogPicker.result once the hide ends.
	/// </summary>
	internal IEnumerator OnClickDrumPickerDialogButton1()
	{
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		content.SetControl(false);
		dialogPicker.ReqDispOut();
		while (!dialogPicker.IsDispOutEnd())
		{
			yield return 0;
		}
		content.RetControl();
		yield break;
	}

	internal IEnumerator OnClickDrumPickerDialogButton2()
	{
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		content.SetControl(false);
		dialogPicker.ReqDispOut();
		while (!dialogPicker.IsDispOutEnd())
		{
			yield return 0;
		}
		content.RetControl();
		yield break;
	}

	/// <summary>
	/// 寄付する.
	/// </summary>
	private IEnumerator OnClickButtonContribute()
	{
		// Sends the item ID and contributeNum; on success it stores the returned guild and member
		// data in the GuildContent, then steps through the result screen and, if the level rose,
		// the level-up dialog and screen.
		_Log.W("GuildContentDialogContribute.OnClickButtonContribute() S");
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		content.SetControl(false);

		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

		// 通信によるギルドポイント寄付.
		var msg = new MessageGuildSupplyToGuild(data.itemData.id, contributeNum, null);
		msg.Revision = true;
		// The callback records the outcome; every later step checks for Success, so any other
		// outcome goes straight to closing.
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, null, null, null,
			delegate (MessageResultCodeUtility.AfterExpectAction _afterAction)
		{
			msgAfterAction = _afterAction;
		} ));

		// ギルド情報更新.
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			GuildContent contentGuild = (content as GuildContent);
			if (contentGuild != null)
			{
				MessageGuildSupplyToGuild.MessageRecieveData recieveData = (msg.RecieveData as MessageGuildSupplyToGuild.MessageRecieveData);
				// Once the reply is stored here, a later RenewContributeNum reads these new totals
				// as its before values.
				contentGuild.GuildData = recieveData.guild;
				contentGuild.GuildMemberMy = recieveData.user_guild;
			}
		}

		// 結果を表示する.
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			tweenResult.ReqDispIn();
			while (!tweenResult.IsDispInEnd())
			{
				yield return 0;
			}
			// Input returns while the result screen is up; the loop below ends when
			// OnClickButtonResultOk hides it.
			content.SetControl(true);

			while (!tweenResult.IsDispOutEnd())
			{
				yield return 0;
			}
			content.RetControl();

			// レベルアップがあったらダイアログを表示する.
			if (guildLvBefore < guildLvAfter)
			{
				// A rise is judged from the levels computed before the send; the
				// LevelupDialogAdditionalContent runs under ContentManager until it stops, and is
				// then removed and destroyed.
				LevelupDialogAdditionalContent dialog = LevelupDialogAdditionalContent.Create(gameObject);
				dialog.ReqGuildLevelupDialog(guildLvBefore, guildLvAfter);
				ContentManager.AddContent(dialog.gameObject);
				dialog.transform.localPosition = Vector3.zero;
				dialog.transform.localScale = Vector3.one;
				while (dialog.IsRunning())
				{
					yield return 0;
				}
				ContentManager.RemoveContent(dialog.gameObject);
				MenuUtility.Destroy(dialog.gameObject);

				tweenLvUp.ReqDispIn();
				while (!tweenLvUp.IsDispInEnd())
				{
					yield return 0;
				}
				content.SetControl(true);

				while (!tweenLvUp.IsDispOutEnd())
				{
					yield return 0;
				}
				content.RetControl();
			}
		}

		// 終了.
		result = Result.Contribute;
		// Result is Contribute whatever the send outcome, and the dialog then hides with input
		// off.
		ReqDispOut();
		while (!IsDispOutEnd())
		{
			yield return 0;
		}

		content.RetControl();
		_Log.W("GuildContentDialogContribute.OnClickButtonContribute() E");
		yield break;
	}

	private IEnumerator OnClickButtonResultOk()
	{
		_Log.W("GuildContentDialogContribute.OnClickButtonResultOk() S");
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		content.SetControl(false);
		// Hiding the result screen ends the wait in OnClickButtonContribute.
		tweenResult.ReqDispOut();
		while (!tweenResult.IsDispOutEnd())
		{
			yield return 0;
		}
		content.RetControl();
		_Log.W("GuildContentDialogContribute.OnClickButtonResultOk() E");
		yield break;
	}

	private IEnumerator OnClickButtonLvUpOk()
	{
		_Log.W("GuildContentDialogContribute.OnClickButtonLvUpOk() S");
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		content.SetControl(false);
		// Hiding the level-up screen lets OnClickButtonContribute go on to close the dialog.
		tweenLvUp.ReqDispOut();
		while (!tweenLvUp.IsDispOutEnd())
		{
			yield return 0;
		}
		content.RetControl();
		_Log.W("GuildContentDialogContribute.OnClickButtonLvUpOk() E");
		yield break;
	}

	/// <summary>
	/// 戻る.
	/// </summary>
	private IEnumerator OnClickButtonBack()
	{
		_Log.W("GuildContentDialogContribute.OnClickButtonBack() S");
		
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		content.SetControl(false);
		// Cancel is set before the hide starts, so it is already in place when IsDispOutEnd turns
		// true.
		result = Result.Cancel;
		ReqDispOut();
		while (!IsDispOutEnd())
		{
			yield return 0;
		}
		content.RetControl();
		_Log.W("GuildContentDialogContribute.OnClickButtonBack() E");
		yield break;
	}

}
