using System.Collections;
using UnityEngine;

/// <summary>
/// 汎用ダイアログ。
/// </summary>
class Dialog : AdditionalContentAdapterForNGUI
{
	/// <summary>
	/// モーダル。
	/// </summary>
	internal bool				 Modal					{ get; set; }

	/// <summary>
	/// 表示を自動で終了するかどうか。
	/// </summary>
	internal bool				 AutoStop				{ get; set; }

	/// <summary>
	/// Detach時に自動で破棄するかどうか。
	/// </summary>
	internal bool				 AutoDestroy			{ get; set; }

	/// <summary>
	/// 操作禁止処理。
	/// </summary>
	public override bool LowerControl
	{
		get
		{
			// A modal dialog blocks input to content below it.
			return !Modal;
		}
	}

	/// <summary>
	/// オブジェクトの初期化処理。
	/// </summary>
	internal override void OnInitialize()
	{
		if (Initialized) { return; }

		base.OnInitialize();

		Modal			= true;
		AutoStop		= true;
		AutoDestroy		= true;
	}

	/// <summary>
	/// オブジェクトが有効になったときの処理。
	/// </summary>
	public override void OnAttach()
	{
		base.OnAttach();
	}

	/// <summary>
	/// オブジェクトが無効になったときの処理。
	/// </summary>
	public override void OnDetach()
	{
		base.OnDetach();

		// OnClose fires before the object is destroyed. ApplicationDialog clears the callbacks
		// after this, so each close notifies once.
		if (OnClose != null) { OnClose(this); }

		// クローズ時に自動破棄する場合。
		if (AutoDestroy)
		{ Destroy(); }
	}

	/// <summary>
	/// 自らを破棄する。
	/// </summary>
	internal void Destroy()
	{
		Object.Destroy(gameObject);
	}

	/// <summary>
	/// 閉じる動作のコールバックをクリアする。
	/// </summary>
	internal void ClearCallback()
	{
		OnClose = null;
	}

	/// <summary>
	/// ダイアログの表示を開始する。
	/// </summary>
	internal void StartShow()
	{
		OnStartShow();

		ContentManager.AddContent(gameObject);
	}

	/// <summary>
	/// 表示開始時の処理。
	/// </summary>
	protected virtual void OnStartShow()
	{}

	/// <summary>
	/// ダイアログの表示を終了する。
	/// </summary>
	internal void StopShow()
	{
		// Process is still true only when the dialog is stopped from outside. CommonButtonClick
		// clears it first, so a button click is not treated as a cancel.
		if (Process)
		{
			OnCancelShow();
			Process = false;
		}

		OnStopShow();

		ContentManager.RemoveContent(gameObject);
	}

	/// <summary>
	/// 表示キャンセル時の処理。
	/// </summary>
	protected virtual void OnCancelShow()
	{}

	/// <summary>
	/// 表示終了時の処理。
	/// </summary>
	protected virtual void OnStopShow()
	{}

	/// <summary>
	/// ダイアログの表示ルーチン。
	/// </summary>
	internal IEnumerator Show()
	{
		AutoStop = true;
		Process	 = true;
		StartShow();
		while (Process)
		{
			// Yields one frame per loop until a click or StopShow clears Process.
			yield return 0;
		}
	}

	/// <summary>
	/// コモンボタンのクリック処理。
	/// </summary>
	protected void CommonButtonClick(GameObject button)
	{
		if (AutoStop)
		{
			Process = false;
			StopShow();
		}
	}

	/// <summary>
	/// ダイアログを閉じた時に呼び出されるコールバック。
	/// </summary>
	internal delegate void CloseCallback(Dialog dialog);

	internal event CloseCallback OnClose;

	/// <summary>
	/// 処理中。
	/// </summary>
	private bool Process { get; set; }
}
