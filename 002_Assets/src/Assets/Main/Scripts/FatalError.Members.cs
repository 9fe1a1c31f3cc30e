using System;

/// <summary>
/// 致命的エラー（呼び出し元ごとの入口）
/// </summary>
static partial class FatalError
{
	/// <summary>汎用</summary>
	internal static void Printf(ErrorCode errorCode, string message, string detail)
	{
		Check(errorCode, message, detail, null);
	}

	/// <summary>汎用（例外付き）</summary>
	internal static void Printf(ErrorCode errorCode, string message, string detail, Exception inner)
	{
		Check(errorCode, message, detail, inner);
	}

	/// <summary>通信メッセージの処理失敗</summary>
	internal static void Quit(ErrorCode errorCode, string message, string detail)
	{
		Check(errorCode, message, detail, null);
	}

	/// <summary>通信メッセージの処理失敗（例外付き）</summary>
	internal static void Quit(ErrorCode errorCode, string message, string detail, Exception inner)
	{
		Check(errorCode, message, detail, inner);
	}

	/// <summary>起動処理の失敗</summary>
	internal static void Startup(ErrorCode errorCode, string message = null, string detail = null)
	{
		Check(errorCode, message, detail, null);
	}

	/// <summary>ゲーム進行の失敗</summary>
	internal static void App(ErrorCode errorCode, string message = null, string description = null, Exception exception = null)
	{
		Check(errorCode, message, description, exception);
	}

	/// <summary>通信要求の失敗</summary>
	internal static void Make(ErrorCode errorCode, string message = null, string id = null, Exception e = null)
	{
		Check(errorCode, message, id, e);
	}

	/// <summary>データの検査失敗</summary>
	internal static void Assert(ErrorCode errorCode, string message, string detail)
	{
		Check(errorCode, message, detail, null);
	}

	/// <summary>データの検索失敗</summary>
	internal static void Crash(ErrorCode errorCode, string message, string detail)
	{
		Check(errorCode, message, detail, null);
	}

	/// <summary>データベースの失敗</summary>
	internal static void ErrorDB(ErrorCode errorCode, string message, string detail)
	{
		Check(errorCode, message, detail, null);
	}

	/// <summary>本番用の表示と開発用のメモを付けたエラー</summary>
	internal static void ErrorDisplayWithCodeMessageMemo(ErrorCode errorCode, string message, string memo)
	{
		Check(errorCode, message, memo, null);
	}

	/// <summary>論理エラー</summary>
	internal static void LogicError(ErrorCode errorCode, string message, string detail)
	{
		Check(errorCode, message, detail, null);
	}

	/// <summary>状態の失敗</summary>
	internal static void Push(ErrorCode errorCode, string message, string detail)
	{
		Check(errorCode, message, detail, null);
	}

	/// <summary>状態の失敗</summary>
	internal static void push(ErrorCode errorCode, string message, string detail)
	{
		Check(errorCode, message, detail, null);
	}

	/// <summary>データの失敗</summary>
	internal static void Raise(ErrorCode errorCode, string message, string detail)
	{
		Check(errorCode, message, detail, null);
	}

	/// <summary>データの失敗</summary>
	internal static void RaiseSpecial(ErrorCode errorCode, string message, string detail)
	{
		Check(errorCode, message, detail, null);
	}

	/// <summary>シナリオの失敗</summary>
	internal static void Redirect(ErrorCode errorCode, string message, string detail)
	{
		Check(errorCode, message, detail, null);
	}

	/// <summary>読み込みの失敗</summary>
	internal static void ThrowBaseInfo(ErrorCode errorCode, string message, string detail)
	{
		Check(errorCode, message, detail, null);
	}
}
