using System.Collections;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Collections.Generic;

/// <summary>
/// 引継ぎと入力.
/// </summary>
internal sealed class TakeOverInputDialog : ApplicationDialog<TakeOverInputDialog>
{
	// ----------------------------------------
	// member
	// ----------------------------------------

	/// <summary>UIにセットされている要素を決める種類</summary>
	internal enum AppearanceType
	{
		SystemNotSet = -1,

		/// <summary>未設定</summary>
		Non = 0,

		/// <summary>パスワードの入力</summary>
		Password = 1,

		/// <summary>ログイン</summary>
		Login = 2,
		
		DebugTool = 3,
	}

	/// <summary>使用するラベルのタイプ</summary>
	internal enum SpriteType
	{
		SystemNotSet = -1,

		/// <summary>「×」</summary>
		ButtonNegative = 0,

		/// <summary>「○」</summary>
		ButtonPositive = 1,

		/// <summary>引継ぎID を使用しないで新規にスタートする場合</summary>
		TextAnotherLogin = 2,

		/// <summary>最初からキャラクターのステータスを引継ぐ場合</summary>
		TextContinue = 3,

		/// <summary>決定</summary>
		TextDecide = 4,

		/// <summary>引継ぎに失敗した場合</summary>
		TextInputAgain = 5,

		TextLogin = 6,

		TextNew = 7,

		TextOk = 8,

		TextQuit = 9,

		TextReturn = 10,

		/// <summary>パスワードの設定</summary>
		TextSettingPassword = 11,

		TextStart = 12,
		
		TextRetry = 13,
    }

	/// <summary>Prefabへのパス</summary>
	internal static readonly string PREFAB_PATH = "Menu/Common/MenuTakeOverDialog/TakeOverInputDialog";

	/// <summary>使われるラベルと種類の組み合わせ</summary>
	internal
#if UNITY_EDITOR
		new
#endif // UNITY_EDITOR
		static Dictionary<SpriteType, string> SpriteLabel = new Dictionary<SpriteType, string>()
	{
		{ SpriteType.ButtonNegative, "ButtonNegative" },
		{ SpriteType.ButtonPositive, "ButtonPositive" },
		{ SpriteType.TextAnotherLogin, "TextAnotherLogin" },
		{ SpriteType.TextContinue, "TextContinue" },
		{ SpriteType.TextDecide, "TextDecide" },
		{ SpriteType.TextInputAgain, "TextInputAgain" },
		{ SpriteType.TextLogin, "TextLogin" },
		{ SpriteType.TextNew, "TextNew" },
		{ SpriteType.TextOk, "TextOk" },
		{ SpriteType.TextQuit, "TextQuit" },
		{ SpriteType.TextReturn, "TextReturn" },
		{ SpriteType.TextSettingPassword, "TextSettingPassword" },
		{ SpriteType.TextStart, "TextStart" },
		{ SpriteType.TextRetry, "TextRetry" },
	};

	/// <summary>OK,NOボタン</summary>
	[SerializeField]
	private MenuButtonSetterSprite[] buttons = new MenuButtonSetterSprite[0];

	[SerializeField]
	private UILabel labelInputMessage1 = null;

	[SerializeField]
	private UILabel labelInput1 = null;

	[SerializeField]
	private UILabel labelDisp1 = null;

	[SerializeField]
	private InputTextBox textBox1 = null;

	[SerializeField]
	private UILabel labelInputMessage2 = null;

	[SerializeField]
	private UILabel labelInput2 = null;

	[SerializeField]
	private UILabel labelDisp2 = null;

	[SerializeField]
	private InputTextBox textBox2 = null;

	[SerializeField]
	private GameObject accountGroup = null;

	[SerializeField]
	private GameObject inputBoxGroup = null;

	/// <summary>パスワードを表示するチェックの表示テキスト</summary>
	[SerializeField]
	private UILabel labelCheckbox = null;

	[SerializeField]
	private UILabel labelCharacterName = null;

	[SerializeField]
	private UILabel labelUserID = null;

	[SerializeField]
	private UILabel labelMessage = null;

	[SerializeField]
	private UICheckbox checkbox = null;

	[SerializeField]
	private GameObject mask = null;

	/// <summary>AppearanceType</summary>
	internal AppearanceType DialogAppearanceType = AppearanceType.Non;

	/// <summary>ボタンを押した直後は、クリックの入力を受け付けない</summary>
	private bool isClick = false;

	/// <summary>入力テキスト</summary>
	internal string text1 = string.Empty;

	/// <summary>入力テキスト</summary>
	internal string text2 = string.Empty;

	/// <summary>パスワードリセットフラグ</summary>
	private bool isPasswordReset = false;

	// ----------------------------------------
	// Internal function
	// ----------------------------------------

	/// <summary>
	/// 初期化.
	/// </summary>
	internal override void OnInitialize()
	{
		if (Initialized)
		{
			return;
		}

		base.OnInitialize();
	}

	/// <summary>
	/// ダイアログを設定
	/// </summary>
	internal void Setup( AppearanceType type )
	{
		this.DialogAppearanceType = type;

		this.UpdateAppearanceType( type );
	}

	internal void Setup( AppearanceType type, bool isReset )
	{
		this.isPasswordReset = isReset;

		this.DialogAppearanceType = type;

		this.UpdateAppearanceType( type );
	}

	internal void Setup( AppearanceType type, string text1, string text2 )
	{
		this.DialogAppearanceType = type;

		this.UpdateAppearanceType( type );

		textBox1.SetText(text1);
		textBox2.SetText(text2);
	}

	// ----------------------------------------
	// Local function
	// ----------------------------------------

	/// <summary>
	/// UIにセットするタイプを変更
	/// </summary>
	private void UpdateAppearanceType( AppearanceType appearanceType )
	{
		this.OnPasswordShow( false );

		if ( appearanceType == AppearanceType.Login )
		{
			//ログイン
			this.Title = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_TITLE_B15");

			this.Message = TextDatabase.Change( "C_MENU_TAKEOVER_DIALOG_MESSAGES_B15" );

			this.labelInputMessage1.text = TextDatabase.Change("C_MENU_COMMON_USERID") + TextDatabase.Change("C_MENU_COMMON_CORON");//ログイン名
			this.labelInputMessage2.text = TextDatabase.Change("C_MENU_COMMON_PASSWORD") + TextDatabase.Change("C_MENU_COMMON_CORON");// パスワード
			this.labelCheckbox.text = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_SHOW_PASSWORD");//パスワードを表示する	

			// バディーを非表示
			this.accountGroup.gameObject.SetActive(false);

			this.textBox1.Init( InputTextBox.InputType.TakeoverUserID );
			this.textBox2.Init( InputTextBox.InputType.TakeoverPassword );

			// ボタンを作成
			// cancel
			string string1 = SpriteLabel[SpriteType.TextQuit];
			string string2 = SpriteLabel[SpriteType.ButtonNegative];
			this.buttons[1].ButtonInit(string1, string2);
			this.buttons[1].gameObject.SetActive(true);

			// decide
			string string3 = SpriteLabel[SpriteType.TextLogin];
			string string4 = SpriteLabel[SpriteType.ButtonPositive];
			this.buttons[2].ButtonInit(string3, string4);
			this.buttons[2].gameObject.SetActive(true);

			Vector3 pos =this.inputBoxGroup.transform.localPosition;
			pos.y = 80;
			this.inputBoxGroup.transform.localPosition = pos;

		}
		else if ( appearanceType == AppearanceType.Password )
		{
            string id = GameManager.SuccessionKey;
			string name = GameManager.UserData.ReferenceValue.char_name;

			this.Title = MenuUtility.TextColorLightYellow + TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_TITLE_B4");


			this.Message = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_MESSAGES_B4");

			this.labelCharacterName.text = TextDatabase.Change("C_MENU_COMMON_CHARACTER_NAME") + TextDatabase.Change("C_MENU_COMMON_CORON") + name;
			this.labelUserID.text = TextDatabase.Change("C_MENU_COMMON_USERID") + TextDatabase.Change("C_MENU_COMMON_CORON") + id;

			this.labelInputMessage1.text = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_NEW_PASSWORD") + TextDatabase.Change("C_MENU_COMMON_CORON");
			this.labelInputMessage2.text = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_CONFIRM_PASSWORD") + TextDatabase.Change("C_MENU_COMMON_CORON");
			this.labelCheckbox.text = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_SHOW_PASSWORD");
			
			this.textBox1.Init( InputTextBox.InputType.TakeoverPassword );
			this.textBox2.Init( InputTextBox.InputType.TakeoverPassword );
			
			// ボタンを作成

			// cancel
			string string1 = SpriteLabel[SpriteType.TextReturn];
			string string2 = SpriteLabel[SpriteType.ButtonNegative];
			this.buttons[1].ButtonInit(string1, string2);
			this.buttons[1].gameObject.SetActive(true);

			// decide
			string string3 = SpriteLabel[SpriteType.TextDecide];
			string string4 = SpriteLabel[SpriteType.ButtonPositive];
			this.buttons[2].ButtonInit(string3, string4);
			this.buttons[2].gameObject.SetActive(true);

			Vector3 pos =this.inputBoxGroup.transform.localPosition;
			pos.y = 38;
			this.inputBoxGroup.transform.localPosition = pos;
			
			Vector3 pos2 = labelMessage.transform.localPosition;
			pos2.y = -110;
			labelMessage.transform.localPosition = pos2;
		}
		
		else if( appearanceType == AppearanceType.DebugTool )
        {
			this.Title = "LoginNameおよびPasswordを変更します";

			this.labelInputMessage1.text = "LoginName" + TextDatabase.Change("C_MENU_COMMON_CORON");
			this.labelInputMessage2.text = "Password" + TextDatabase.Change("C_MENU_COMMON_CORON");

			this.labelCheckbox.text = string.Empty;
			this.checkbox.gameObject.SetActive(false);

			// バディーを非表示
			this.accountGroup.gameObject.SetActive(false);

			this.textBox1.Init(InputTextBox.InputType.None);
			this.textBox2.Init(InputTextBox.InputType.None);

			// ボタンを作成
			// cancel
			string string1 = SpriteLabel[SpriteType.TextQuit];
			string string2 = SpriteLabel[SpriteType.ButtonNegative];
			this.buttons[1].ButtonInit(string1, string2);
			this.buttons[1].gameObject.SetActive(true);

			// decide
			string string3 = SpriteLabel[SpriteType.TextOk];
			string string4 = SpriteLabel[SpriteType.ButtonPositive];
			this.buttons[2].ButtonInit(string3, string4);
			this.buttons[2].gameObject.SetActive(true);

			Vector3 pos = this.inputBoxGroup.transform.localPosition;
			pos.y = 80;
			this.inputBoxGroup.transform.localPosition = pos;
		}
	}

	/// <summary>テキスト1にフォーカス</summary>
	internal void OnClickBox1()
	{
		this.OpenKeyboard1();
	}

	private void OpenKeyboard1()
	{
		this.textBox1.OpenKeyboard();
	}

	/// <summary>テキスト2にフォーカス</summary>
	internal void OnClickBox2()
	{
		this.OpenKeyboard2();
	}

	private void OpenKeyboard2()
	{
		this.textBox2.OpenKeyboard();
	}

	/// <summary>パスワードを表示するチェック</summary>
	private void OnPasswordShow(bool isChecked)
	{
		if (this.DialogAppearanceType == AppearanceType.Login)
		{
			if (isChecked == false)
			{
				this.labelInput2.password = true;
				this.labelDisp2.password = true;
				this.textBox2.SetInputPassword( true );
			}
			else
			{
				this.labelInput2.password = false;
				this.labelDisp2.password = false;
				this.textBox2.SetInputPassword( false );
			}
		}
		else if (this.DialogAppearanceType == AppearanceType.Password)
		{
			if (isChecked == false)
			{
				this.labelInput1.password = true;
				this.labelDisp1.password = true;
				this.labelInput2.password = true;
				this.labelDisp2.password = true;

				this.textBox1.SetInputPassword( true );
				this.textBox2.SetInputPassword( true );
			}
			else
			{
				this.labelInput1.password = false;
				this.labelDisp1.password = false;
				this.labelInput2.password = false;
				this.labelDisp2.password = false;

				this.textBox1.SetInputPassword( false );
				this.textBox2.SetInputPassword( false );
			}
		}
	}

	/// <summary>ボタンが押されてダイアログを閉じる時のアニメーションの後に呼び出させる</summary>
	internal IEnumerator OnClickButton(MonoBehaviour buttonSetter)
	{
		if (this.isClick == true)
		{
			yield break;
		}

		if (buttonSetter == null)
		{
			Debug.LogError("Dialog null button");
			yield break;
		}

		GameObject gameObject = buttonSetter.gameObject;
		DialogResultHolder holder = gameObject.GetComponent<DialogResultHolder>();

		if (holder == null)
		{
			Debug.LogError("Dialog nothing holder button=" + gameObject);
			yield break;
		}

		DialogButtonId buttonId = PopupAttribute.GetEnumValue<DialogButtonId>(holder.result);

		Debug.Log("Dialog click button result=" + buttonId);

		this.isClick = true;
		if (buttonId == DialogButtonId.Yes && DialogAppearanceType == AppearanceType.Password)
		{
			this.text1 = textBox1.GetText();
			this.text2 = textBox2.GetText();

			//パスワードが一致しない
			if (text1 != text2)
			{
				SystemDialog dialog = ApplicationDialog<SystemDialog>.Create();
				string text = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_MESSAGES_B10");
				dialog.Setup(SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, text);

				UILabel titleLabel = dialog.LabelTitle;
				UILabel subTitleLabel = dialog.LabelMessage;

				titleLabel.SetFontWH(45, 50);
				titleLabel.RenewWH();
				subTitleLabel.SetFontWH(35, 40);
				subTitleLabel.RenewWH();

				//バグっぽい動きをするので強制位置調整
				MenuUtility.SetLocalPositionY(titleLabel.gameObject, 145f);

				this.mask.gameObject.SetActive(false);
				yield return GameManager.Instance.StartCoroutine(dialog.Show());

				this.mask.gameObject.SetActive(true);

				this.isClick = false;
				yield break;
			}

			//パスワードが空白
			if (this.text1 == string.Empty)
			{
				SystemDialog dialog = ApplicationDialog<SystemDialog>.Create();
				string text = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_PASSWORD_FAIL1");
				dialog.Setup(SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, text);

				UILabel titleLabel = dialog.LabelTitle;
				UILabel subTitleLabel = dialog.LabelMessage;

				titleLabel.SetFontWH(45, 50);
				titleLabel.RenewWH();
				subTitleLabel.SetFontWH(35, 40);
				subTitleLabel.RenewWH();

				//バグっぽい動きをするので強制位置調整
				MenuUtility.SetLocalPositionY(titleLabel.gameObject, 145f);

				this.mask.gameObject.SetActive(false);
				yield return GameManager.Instance.StartCoroutine(dialog.Show());

				this.mask.gameObject.SetActive(true);

				this.isClick = false;
				yield break;
			}

			//条件文字数以上
			if (this.text1.Length > 16 || this.text1.Length < 8)
			{
				SystemDialog dialog = ApplicationDialog<SystemDialog>.Create();
				string text = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_PASSWORD_FAIL1");
				dialog.Setup(SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, text);

				UILabel titleLabel = dialog.LabelTitle;
				UILabel subTitleLabel = dialog.LabelMessage;

				titleLabel.SetFontWH(45, 50);
				titleLabel.RenewWH();
				subTitleLabel.SetFontWH(35, 40);
				subTitleLabel.RenewWH();

				//バグっぽい動きをするので強制位置調整
				MenuUtility.SetLocalPositionY(titleLabel.gameObject, 145f);

				this.mask.gameObject.SetActive(false);
				yield return GameManager.Instance.StartCoroutine(dialog.Show());

				this.mask.gameObject.SetActive(true);

				this.isClick = false;
				yield break;
			}

			//半角英数以外
			if (!Regex.IsMatch(text1, @"^[a-zA-Z0-9]+$"))
			{
				SystemDialog dialog = ApplicationDialog<SystemDialog>.Create();
				string text = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_PASSWORD_FAIL1");
				dialog.Setup(SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, text);

				UILabel titleLabel = dialog.LabelTitle;
				UILabel subTitleLabel = dialog.LabelMessage;

				titleLabel.SetFontWH(45, 50);
				titleLabel.RenewWH();
				subTitleLabel.SetFontWH(35, 40);
				subTitleLabel.RenewWH();

				//バグっぽい動きをするので強制位置調整
				MenuUtility.SetLocalPositionY(titleLabel.gameObject, 145f);

				this.mask.gameObject.SetActive(false);
				yield return GameManager.Instance.StartCoroutine(dialog.Show());

				this.mask.gameObject.SetActive(true);

				this.isClick = false;
				yield break;
			}

			if (this.isPasswordReset && SaveDataManager.SuccessionSaveData.loginPassword == this.text1)
			{
				SystemDialog dialog = ApplicationDialog<SystemDialog>.Create();
				string text = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_PASSWORD_FAIL2");
				dialog.Setup(SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, text);

				UILabel titleLabel = dialog.LabelTitle;
				UILabel subTitleLabel = dialog.LabelMessage;

				titleLabel.SetFontWH(45, 50);
				titleLabel.RenewWH();
				subTitleLabel.SetFontWH(35, 40);
				subTitleLabel.RenewWH();

				//バグっぽい動きをするので強制位置調整
				MenuUtility.SetLocalPositionY(titleLabel.gameObject, 145f);

				this.mask.gameObject.SetActive(false);
				yield return GameManager.Instance.StartCoroutine(dialog.Show());

				this.mask.gameObject.SetActive(true);

				this.isClick = false;
				yield break;
			}
		}
		else if (buttonId == DialogButtonId.Yes && DialogAppearanceType == AppearanceType.Login)
		{
			this.text1 = textBox1.GetText();
			this.text2 = textBox2.GetText();

			if (this.text1.Length != 16 || this.text2.Length < 8)
			{
				SystemDialog dialog = ApplicationDialog<SystemDialog>.Create();
				string text = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_MESSAGES_B8");
				dialog.Setup(SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, text);

				UILabel titleLabel = dialog.LabelTitle;
				UILabel subTitleLabel = dialog.LabelMessage;

				titleLabel.SetFontWH(45, 50);
				titleLabel.RenewWH();
				subTitleLabel.SetFontWH(35, 40);
				subTitleLabel.RenewWH();

				//バグっぽい動きをするので強制位置調整
				MenuUtility.SetLocalPositionY(titleLabel.gameObject, 145f);

				this.mask.gameObject.SetActive(false);
				yield return GameManager.Instance.StartCoroutine(dialog.Show());

				this.mask.gameObject.SetActive(true);

				this.isClick = false;
				yield break;
			}

			//半角英数以外
			if (!Regex.IsMatch(text1, @"^[a-zA-Z0-9]+$"))
			{
				SystemDialog dialog = ApplicationDialog<SystemDialog>.Create();
				string text = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_PASSWORD_FAIL1");
				dialog.Setup(SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, text);

				UILabel titleLabel = dialog.LabelTitle;
				UILabel subTitleLabel = dialog.LabelMessage;

				titleLabel.SetFontWH(45, 50);
				titleLabel.RenewWH();
				subTitleLabel.SetFontWH(35, 40);
				subTitleLabel.RenewWH();

				//バグっぽい動きをするので強制位置調整
				MenuUtility.SetLocalPositionY(titleLabel.gameObject, 145f);

				this.mask.gameObject.SetActive(false);
				yield return GameManager.Instance.StartCoroutine(dialog.Show());

				this.mask.gameObject.SetActive(true);

				this.isClick = false;
				yield break;
			}
		}
		else if (buttonId == DialogButtonId.Yes && DialogAppearanceType == AppearanceType.DebugTool)
        {
			this.text1 = textBox1.GetText();
			this.text2 = textBox2.GetText();
		}

		this.Result = buttonId;
		this.CommonButtonClick(gameObject);
	}

	/// <summary>コピーボタン</summary>
	internal IEnumerator OnCopyButton(MonoBehaviour buttonSetter)
	{
		int value = SaveClipboard.SaveTextClpboard(GameManager.SuccessionKey);

		if (value != 0)
		{
			yield break;
		}
		else
		{
			SystemDialog dialog = ApplicationDialog<SystemDialog>.Create();
			string text = "copy clipboard ok!";
			dialog.Setup(SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.Ok, text);
			yield return GameManager.Instance.StartCoroutine(dialog.Show());
		}
	}
}
