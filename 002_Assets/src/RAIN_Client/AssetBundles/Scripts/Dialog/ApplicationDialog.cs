/*
 * Adds a title, message, screen mask and button result to Dialog for each menu dialog type T,
 * which Create instantiates. Title and Message setters raise Change only when the text differs.
 * UpdateLayout runs at Start and on every Update; it syncs the mask with Modal and calls
 * OnUpdateLayout once per raised Change. Result is reset to Cancel on initialize, attach, show
 * start and show cancel. OnButtonClick replaces it with the value from the clicked button's
 * DialogResultHolder before closing through CommonButtonClick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アプリケーション用ダイアログ。
/// </summary>
abstract class ApplicationDialog<T> : Dialog where T : ApplicationDialog<T>
{
	/// <summary>
	/// 画面マスク。
	/// </summary>
	[SerializeField]
	private UISprite screenMask;

	/// <summary>
	/// タイトルのラベル。
	/// </summary>
	[SerializeField]
	private UILabel titleArea;

	/// <summary>
	/// メッセージのラベル。
	/// </summary>
	[SerializeField]
	private UILabel messageArea;

	/// <summary>
	/// ボタンクリック結果。
	/// </summary>
	internal DialogButtonId      Result { get; set; }

	/// <summary>
	/// ダイアログを生成する。
	/// </summary>
	internal static T Create()
	{
		// Reads the static field named PREFAB_PATH on T, loads that GameObject from Resources,
		// instantiates it and returns its T component.
		string prefabPath = Utility.GetFieldValue(typeof(T), null, "PREFAB_PATH") as string;
		GameObject gameObject = Object.Instantiate(Resources.Load(prefabPath, typeof(GameObject))) as GameObject;
		T dialog = gameObject.GetComponent<T>();
		return dialog;
	}

	/// <summary>
	/// セットアップ。
	/// </summary>
	internal void              Setup( string title, string message )
	{
		Title   = title;
		Message = message;
	}

	/// <summary>
	/// 変更要求。
	/// </summary>
	protected bool               Change { get; set; }

	/// <summary>
	/// メッセージのラベル領域。
	/// </summary>
	internal UILabel LabelMessage
	{
		get	{ return	messageArea;	}
	}

	/// <summary>
	/// メッセージ。
	/// </summary>
	internal string				 Message
	{
		get { return messageArea == null ? null : messageArea.text; }

		set
		{
			if (messageArea == null){return;	}
			
			// 設定幅で自動改行
			if (GlobalDefinition.USE_DIALOG_MESSAGE_AUTO_LINE_FEED && LabelMessage != null)
			{
				// Wrapping happens before the comparison below, so Change reflects the wrapped
				// text.
				value = MenuUtility.WrapText(value, LabelMessage, (int)GlobalDefinition.DIALOG_MESSAGE_AUTO_LINE_FEED_WIDTH);
			}

			Change |= (messageArea.text != value);
									messageArea.text  = value;
		}
	}

	/// <summary>
	/// タイトルのラベル領域。
	/// </summary>
	internal UILabel LabelTitle
	{
		get { return titleArea; }
	}

	/// <summary>
	/// タイトル。
	/// </summary>
	internal string				 Title
	{
		get { return titleArea == null ? null : titleArea.text; }

		set
		{
			if (titleArea == null){return;	}

			Change |= (titleArea.text != value);
									titleArea.text  = value;
		}
	}

	/// <summary>
	/// フレームの開始処理。
	/// </summary>
	protected override IEnumerator Start()
	{
		// Base Start runs as its own coroutine, so the first layout pass happens without waiting
		// for it.
		base.StartCoroutine(base.Start());

		UpdateLayout();

		yield break;
	}

	/// <summary>
	/// フレームの更新処理。
	/// </summary>
	private void Update()
	{
		UpdateLayout();
	}

	/// <summary>
	/// オブジェクトの初期化処理。
	/// </summary>
	internal override void OnInitialize()
	{
		if (Initialized) { return; }

		base.OnInitialize();

		Result = DialogButtonId.Cancel;
		Change = true;
		Setup(string.Empty, string.Empty);
	}

	/// <summary>
	/// オブジェクトが有効になったときの処理。
	/// </summary>
	public override void OnAttach()
	{
		base.OnAttach();

		Result = DialogButtonId.Cancel;
	}

	/// <summary>
	/// オブジェクトが無効になったときの処理。
	/// </summary>
	public override void OnDetach()
	{
		base.OnDetach();

		// 閉じる動作のコールバックをクリアする。
		ClearCallback();
	}

	/// <summary>
	/// 表示開始時の処理。
	/// </summary>
	protected override void OnStartShow()
	{
		Result = DialogButtonId.Cancel;
	}

	/// <summary>
	/// 表示キャンセル時の処理。
	/// </summary>
	protected override void OnCancelShow()
	{
		Result = DialogButtonId.Cancel;
	}

	/// <summary>
	/// 画面のレイアウトを更新する。 
	/// </summary>
	protected virtual void UpdateLayout()
	{
		if (screenMask != null)
		{
			// The mask follows Modal on every call, even when Change is false.
			screenMask.gameObject.SetActive(this.Modal);
		}

		if (Change == false)
		{ return; }

		// Cleared before OnUpdateLayout, so a Title or Message set inside it triggers one more
		// pass on the next frame.
		Change = false;
		OnUpdateLayout();
	}

	/// <summary>
	/// 継承先でレイアウトを更新する。
	/// </summary>
	protected virtual void OnUpdateLayout()
	{
	}

	/// <summary>
	/// ボタンがクリックされた時の処理。
	/// </summary>
	private void OnButtonClick(MonoBehaviour buttonSetter)
	{
		// 結果を取得。
		if (buttonSetter == null)
		{
			Debug.Log("Dialog null button");
			return;
		}

		GameObject buttonObject = buttonSetter.gameObject;
		DialogResultHolder holder = buttonObject.GetComponent<DialogResultHolder>();

		if (holder == null)
		{
			Debug.Log("Dialog nothing holder button=" + buttonObject);
			return;
		}

		// The holder's string becomes a DialogButtonId. With AutoStop set, CommonButtonClick then
		// ends the show loop and removes the dialog.
		DialogButtonId result = PopupAttribute.GetEnumValue<DialogButtonId>(holder.result);
		Debug.Log("Dialog click button result=" + result);

		Result = result;
		CommonButtonClick(buttonObject);
	}
}
