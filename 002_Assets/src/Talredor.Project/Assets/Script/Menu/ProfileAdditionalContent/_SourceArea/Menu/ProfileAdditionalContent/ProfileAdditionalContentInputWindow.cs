/*
 * Runs a modal text-entry dialog for editing the character name or one of several profile and
 * battle comments. Setup picks one of three input boxes and a description for the chosen Type.
 * ReqDispIn shows the mask and that box and plays the entry tween, and OnClickButton1 checks,
 * confirms and sends the text to the server before closing the dialog. While the dialog is open,
 * Update slides it up when the on-screen input gains focus and back down when focus leaves. The
 * isMoving and isSlideComplete flags block input during either motion, and a successful name
 * change opens the follow-up name window with the previous name.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class ProfileAdditionalContentInputWindow : MonoBehaviour
{
	[SerializeField]
	private MenuTween menuTweenInputDialog;
	[SerializeField]
	private InputTextBox inputField_8;
	[SerializeField]
	private InputTextBox inputField_10;
	[SerializeField]
	private InputTextBox inputField_30;
	[SerializeField]
	private UILabel labelDescription;
	[SerializeField]
	private GameObject objectMask;
	[SerializeField]
	private ProfileAdditionalContentNameEditAfterWindow nameEditAfterWindow;
	[SerializeField]
	private ProfileAdditionalContent profileContent;

	/// <summary>
	/// Selects which text is being edited; Name uses inputField_8, IntroductionText uses
	/// inputField_30, and every other member uses inputField_10 with the BattleComment input type.
	/// </summary>
	internal enum Type
	{
		Name,
		IntroductionText,
		MissionStartComment,
		MissionFriendDeadComment,
		MissionThanksComment,
		MissionPinchComment,
		MissionEndComment,
		VisitGreetingComment,
		VisitGuildRoomComment,
		RescuedThanksText,
		RaidJobAbilitySupport,
	}; // Type

	/// <summary>
	/// True from ReqDispIn or ReqDispOut until the matching menu tween end callback; while it is
	/// true, Update and both buttons do nothing.
	/// </summary>
	private bool isMoving;
	/// <summary>
	/// Focus state seen on the last Update that got past the motion guard, so a slide starts only
	/// when focus changes.
	/// </summary>
	private bool isActive;
	/// <summary>
	/// False while an iTween slide is running and set again by SlideComplete; ReqDispIn and
	/// ReqDispOut reset it to true because no slide is in progress then.
	/// </summary>
	private bool isSlideComplete;
	/// <summary>
	/// Starts true so the window reads as finished before it is ever shown; cleared by ReqDispIn
	/// and ReqDispOut, and set again only when the exit tween ends.
	/// </summary>
	private bool isEnd = true;

	/// <summary>
	/// Resting local position captured when the entry tween ends; the focus slide moves to orgpos.y
	/// + 100 and back to orgpos.y.
	/// </summary>
	private Vector3 orgpos = Vector3.zero;
	private Type type;
	/// <summary>
	/// Assigned only by Setup, so Setup must run before ReqDispIn, OpenKeyboard or OnClickButton1.
	/// </summary>
	private InputTextBox currentUseInputField;

	/// <summary>
	/// Text passed to Setup, kept so that a successful name change can show the old name in the
	/// follow-up window.
	/// </summary>
	private string editBeforeText = string.Empty;

	// Use this for initialization
	void Start () {
		// All three boxes start hidden; ReqDispIn reveals only the one Setup chose.
		this.inputField_8.gameObject.SetActive (false);
		this.inputField_10.gameObject.SetActive (false);
		this.inputField_30.gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		// モーション再生中は何もしない
		if (isMoving || !isSlideComplete) {
			// A focus change during a slide is not lost: isActive is left unchanged, so the
			// difference is acted on once the slide completes.
			return;
		}

		//何かが入力された状態でなく且つ、画面移動が終わっている場合
		if( UICamera.inputHasFocus ){
			if (!isActive) {
				isSlideComplete = false;

				// Input has just gained focus: raise the dialog 100 units above its resting y over
				// 0.3 seconds, and iTween calls SlideComplete on this object when it arrives.
				iTween.MoveTo (menuTweenInputDialog.gameObject, 
				               iTween.Hash ("islocal", true, 
				             "y", orgpos.y + 100, 
				             "time", 0.3f, 
				             "onComplete", "SlideComplete", 
				             "oncompletetarget", gameObject));
			}
		} else {
			if(isActive) {
				isSlideComplete = false;

				// Stops any tween still running on the dialog before moving it back down to the
				// resting y.
				iTween.Stop (menuTweenInputDialog.gameObject);
				iTween.MoveTo (menuTweenInputDialog.gameObject, 
				               iTween.Hash ("islocal", true, 
				             "y", orgpos.y, 
				             "time", 0.3f, 
				             "onComplete", "SlideComplete", 
				             "oncompletetarget", gameObject));
			}
		}

		// Example: when focus is on and isActive is false, the upward slide starts and isActive
		// becomes true, so later frames do not restart it.
		isActive = UICamera.inputHasFocus;
	} // Update ()

	internal void Setup(Type setType, string initText)
	{
		type = setType;

		switch (type) {
		case Type.Name:
			this.labelDescription.text = MenuUtility.GetText ("C_MENU_PROFILE_DIALOGUE_NAME_EDIT");
			this.currentUseInputField = this.inputField_8;
			inputField_8.Init(InputTextBox.InputType.Name);
			break;
		case Type.IntroductionText:
			this.labelDescription.text = MenuUtility.GetText ("C_MENU_PROFILE_DIALOGUE_COMMENT_EDIT");
			this.currentUseInputField = this.inputField_30;
			inputField_30.Init(InputTextBox.InputType.IntroductionText);
			break;
		case Type.MissionStartComment:
		case Type.MissionFriendDeadComment:
		case Type.MissionThanksComment:
		case Type.MissionPinchComment:
		case Type.MissionEndComment:
		case Type.VisitGreetingComment:
		case Type.VisitGuildRoomComment:
		case Type.RescuedThanksText:
		case Type.RaidJobAbilitySupport:
			this.labelDescription.text = MenuUtility.GetText ("C_MENU_PROFILE_DIALOGUE_COMMENT_EDIT");
			this.currentUseInputField = this.inputField_10;
			this.inputField_10.Init(InputTextBox.InputType.BattleComment);
			break;
		}
		// Preloads the chosen box with the current value and remembers that value as the text from
		// before the edit.
		this.currentUseInputField.SetText (initText);
		this.editBeforeText = initText;
	} // Setup()

	/// <summary>
	/// Resets the motion flags: isMoving stays true until the entry tween end callback, and the
	/// dialog starts unfocused with no slide pending.
	/// </summary>
	internal void ReqDispIn()
	{
		this.isMoving = true;
		this.isActive = false;
		this.isSlideComplete = true;
		this.isEnd = false;

		// Only the box chosen by Setup is activated, together with the mask behind the dialog.
		this.currentUseInputField.gameObject.SetActive (true);
		this.objectMask.SetActive (true);
		this.menuTweenInputDialog.ReqDispIn ();
	} // ReqDispIn()

	internal void ReqDispOut()
	{
		// Starts the exit tween; OnMenuTweenEndOut later hides the mask and all input boxes and
		// sets isEnd.
		this.isMoving = true;
		this.isActive = false;
		this.isSlideComplete = true;
		this.isEnd = false;

		this.menuTweenInputDialog.ReqDispOut ();
	} // DispOut()

	internal bool IsDispInEnd()
	{
		return this.menuTweenInputDialog.IsDispInEnd ();
	} // IsDispInEnd()

	internal bool IsDispOutEnd()
	{
		return this.menuTweenInputDialog.IsDispOutEnd ();
	} // IsDispInEnd()

	private void OnMenuTweenEndIn(GameObject obj)
	{
		this.isMoving = false;
		// Captures the settled position as the base for the focus slides.
		this.orgpos = this.menuTweenInputDialog.gameObject.transform.localPosition;
	}
	private void OnMenuTweenEndOut(GameObject obj)
	{
		this.isMoving = false;
		this.isEnd = true;

		// マスクの解除
		objectMask.SetActive (false);
		this.inputField_8.gameObject.SetActive (false);
		this.inputField_10.gameObject.SetActive (false);
		this.inputField_30.gameObject.SetActive (false);
	}

	internal void SlideComplete ()
	{
		isSlideComplete = true;
	}

	internal void OnClickBox ()
	{
		OpenKeyboard ();
	} // OnClickBox()

	private void OpenKeyboard ()
	{
		// The keyboard opens only when no focus slide is running.
		if (!(isSlideComplete)) {
			return;
		}

		currentUseInputField.OpenKeyboard ();
	} // OpenKeyboard()

	/// <summary>
	/// Only the Name type runs a checker call here; for the other types NgWordChecker.GetResult is
	/// read without a new check.
	/// </summary>
	private bool ContainNGWords(string text)
	{
		switch (type) {
		case Type.Name:
			NgWordChecker.CheckName (text);
			break;
		case Type.IntroductionText:
		case Type.MissionStartComment:
		case Type.MissionFriendDeadComment:
		case Type.MissionThanksComment:
		case Type.MissionPinchComment:
		case Type.MissionEndComment:
		case Type.VisitGreetingComment:
		case Type.VisitGuildRoomComment:
		case Type.RescuedThanksText:
			break;
		}

		return NgWordChecker.GetResult ();
	} // ContainNGWords()

	// スペース文字を含んでいるか？
	private bool ContainSpace(string text)
	{
		// Any whitespace character counts, including tabs and line breaks.
		if (Regex.IsMatch (text, @"\s")) {
			return true;
		} else {
			return false;
		}
	} // ContainSpace()

	// 記号を含んでいるか？
	private bool ContainMark(string text)
	{
		// \w covers letters, digits and underscore, so "ab_1" gives false and "ab-1" gives true;
		// whitespace also counts as a mark.
		if (Regex.IsMatch (text, @"[^\w]")) {
			return true;
		} else {
			return false;
		}
	} // ContainMark()

	private bool ContainUsed(string text)
	{
		// Returns true only when CheckUsedFont returns non-null and GetResult2 then reports true.
		string _fontStr = NgWordChecker.CheckUsedFont(text);
		if (_fontStr != null) {
			if (NgWordChecker.GetResult2()) {
				return true;
			}
		}
		return false;
	} // ContainUsed()

	internal bool IsEnd()
	{
		return this.isEnd;
	} // IsEnd()

	private MenuSimpleDialog CreateDialog(MenuSimpleDialog.Type dialogType, string message, float posY)
	{
		// Creates the dialog under the input dialog's parent, passes this GameObject to Init, and
		// sets the dialog's local y to posY.
		MenuSimpleDialog dialog = MenuSimpleDialog.Create (menuTweenInputDialog.transform.parent.gameObject);
		dialog.Init (dialogType, message, gameObject);
		MenuUtility.SetLocalPositionY (dialog.gameObject, posY);
		return dialog;
	} // CreateDialog()

	private void DestroyDialog(MenuSimpleDialog dialog)
	{
		MenuUtility.Destroy (dialog.gameObject);
	} // DestroyDialog()

	// "O"ボタン
	internal IEnumerator OnClickButton1()
	{
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent ();
		// Menu input stays locked for the whole coroutine and is returned by RetControl at the end
		// on every path, including when the motion guard skips everything.
		menuContent.SetControl (false);

		// Clicks made during an entry or exit tween, or during a focus slide, are ignored.
		if (isMoving || !isSlideComplete) {
		} else {

			// Stays Non unless MenuMessage.Run reports back through the callback; only Success
			// closes the window, so an empty entry, a No answer or a failed request leaves it open
			// for another try.
			MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
			switch(this.type)
			{
			case Type.Name:
				if( string.IsNullOrEmpty( this.currentUseInputField.GetText() ) )
				{
					MenuSimpleDialog dialog = CreateDialog( MenuSimpleDialog.Type.Back, MenuUtility.GetText("C_MENU_PROFILE_DIALOGUE_NAME_EDIT_NOTINPUT"), 0);
					yield return StartCoroutine (MenuSimpleDialog.RunDisp (dialog));
					DestroyDialog (dialog);
				}
				else
				{
					MenuSimpleDialog dialog = CreateDialog( MenuSimpleDialog.Type.YesNo, MenuUtility.GetText("C_MENU_PROFILE_DIALOGUE_NAME_EDIT_FINAL_ANSWER"), 0);
					yield return StartCoroutine (MenuSimpleDialog.RunDisp (dialog));
					// Button1 is the Yes answer of the YesNo dialog.
					bool isYes = (dialog.result == MenuSimpleDialog.Result.Button1);
					DestroyDialog (dialog);
					if ( isYes )
					{
						// The name sent is the value returned by NgWordChecker.CheckName, not the
						// raw input.
						string pfname = NgWordChecker.CheckName (currentUseInputField.GetText());

						MessageUserChangeCharName msg = new MessageUserChangeCharName (pfname);
						yield return StartCoroutine(MenuMessage.Run(
							msg,
							MenuMessage.ErrorAction.Cont,
							this.menuTweenInputDialog.transform.parent.gameObject,
							null, 
							null, 
							MenuUtility.GetText("C_MENU_PROFILE_DIALOGUE_NAME_EDIT_ERROR"),
							(_afterAction) => {
							msgAfterAction = _afterAction;
							}));
					}
				}
				break;
			case Type.IntroductionText:
			case Type.MissionStartComment:
			case Type.MissionFriendDeadComment:
			case Type.MissionThanksComment:
			case Type.MissionPinchComment:
			case Type.MissionEndComment:
			case Type.VisitGreetingComment:
			case Type.VisitGuildRoomComment:
			case Type.RescuedThanksText:
			case Type.RaidJobAbilitySupport:
				if( string.IsNullOrEmpty( this.currentUseInputField.GetText() ) )
				{
					MenuSimpleDialog dialog = CreateDialog( MenuSimpleDialog.Type.Back, MenuUtility.GetText("C_MENU_PROFILE_DIALOGUE_COMMENT_EDIT_NOTINPUT"), 0);
					yield return StartCoroutine (MenuSimpleDialog.RunDisp (dialog));
					DestroyDialog (dialog);
				}
				else
				{
					UserData userData = GameManager.UserData.Value;
					// The filtered comment is written into the userData field that matches the
					// Type, and the whole userData object is then sent with MessageUserSaveUser.
					string strComment = NgWordChecker.CheckString (currentUseInputField.GetText());
					switch (type)
					{
					case Type.IntroductionText: userData.introduction_text = strComment; break;
					case Type.MissionStartComment: userData.mission_start_text = strComment; break;
					case Type.MissionFriendDeadComment: userData.mission_praise_text = strComment; break;
					case Type.MissionThanksComment: userData.mission_encouragement_text = strComment; break;
					case Type.MissionPinchComment: userData.mission_pinch_text = strComment; break;
					case Type.MissionEndComment: userData.mission_end_text = strComment; break;
					case Type.VisitGreetingComment: userData.visit_greeting_text = strComment; break;
					case Type.VisitGuildRoomComment: userData.visit_guild_room_text = strComment; break;
					case Type.RescuedThanksText: userData.thanks_text = strComment; break;
					case Type.RaidJobAbilitySupport: userData.raid_job_ability_support_text = strComment; break;
					}

					MessageUserSaveUser msg = new MessageUserSaveUser (userData);
					yield return StartCoroutine(MenuMessage.Run(
						   msg,
						   MenuMessage.ErrorAction.Cont,
						   this.menuTweenInputDialog.transform.parent.gameObject,
						   null, 
						   null, 
						   MenuUtility.GetText("C_MENU_PROFILE_DIALOGUE_COMMENT_EDIT_ERROR"),
						   (_afterAction) => {
						msgAfterAction = _afterAction;
					  }));
				}
				break;
			}

			// Profile data is refreshed before the window closes, so the profile screen shows the
			// saved value.
			if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
			{
				// プロフィール情報更新リクエスト
				yield return StartCoroutine(this.profileContent.RunRenewUserProfileData ());
			}

			// メッセージ送信が成功
			if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
			{
				// 退場アニメ処理
				ReqDispOut();
				// Waits frame by frame until the exit tween ends before any follow-up window
				// appears.
				while (!menuTweenInputDialog.IsDispOutEnd ()) {
					yield return 0;
				}

				switch (type) {
				case Type.Name:
					// A name change goes on to the after window, which shows the text the edit
					// started from; the comment types close with no follow-up window.
					this.nameEditAfterWindow.ReqDispIn (this.editBeforeText);
					while (!nameEditAfterWindow.IsDispInEnd ()) {
						yield return 0;
					}
					break;
				case Type.IntroductionText:
				case Type.MissionStartComment:
				case Type.MissionFriendDeadComment:
				case Type.MissionThanksComment:
				case Type.MissionPinchComment:
				case Type.MissionEndComment:
				case Type.VisitGreetingComment:
				case Type.VisitGuildRoomComment:
				case Type.RescuedThanksText:
					break;
				}
			}
		}
		menuContent.RetControl ();
	} // OnClickButton1()

	// "X"ボタン
	internal IEnumerator OnClickButton2()
	{
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent ();
		menuContent.SetControl (false);

		// Cancel closes the window without sending anything; clicks during motion are ignored, but
		// control is still returned.
		if (isMoving || !isSlideComplete) {
		} 
		else {
			// 退場アニメ
			ReqDispOut();
			while (!menuTweenInputDialog.IsDispOutEnd ()) {
				yield return 0;
			}
		}
		menuContent.RetControl ();
	} // OnClickButton2()
}
