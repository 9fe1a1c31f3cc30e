using System;

using UnityEngine;

using Object = UnityEngine.Object;

/// <summary>
/// ゲームのログ出力
/// Setup で種類ごとの出力を切り替え、UnityEngine.Debug へ渡す
/// </summary>
internal static class Debug
{
	/// <summary>通常ログを出す</summary>
	private static bool enabledLog = true;

	/// <summary>警告ログを出す</summary>
	private static bool enabledWarning = true;

	/// <summary>エラーログを出す</summary>
	private static bool enabledError = true;

	/// <summary>例外ログを出す</summary>
	private static bool enabledException = true;

	/// <summary>メニュー操作の追跡ログ</summary>
	internal static bool logMenu = false;

	/// <summary>処理時間の追跡ログ</summary>
	internal static bool logPerformance = false;

	/// <summary>
	/// 出力の設定
	/// </summary>
	internal static void Setup(bool isLog, bool isWarning, bool isError, bool isException)
	{
		enabledLog = isLog;
		enabledWarning = isWarning;
		enabledError = isError;
		enabledException = isException;
	}

	//-------------------------------------------------------------------------
	// UnityEngine.Debug と同じ形
	//-------------------------------------------------------------------------

	internal static void Log(object message)
	{
		if (enabledLog)
		{
			UnityEngine.Debug.Log(message);
		}
	}

	internal static void Log(object message, Object context)
	{
		if (enabledLog)
		{
			UnityEngine.Debug.Log(message, context);
		}
	}

	internal static void LogFormat(string format, params object[] args)
	{
		if (enabledLog)
		{
			UnityEngine.Debug.LogFormat(format, args);
		}
	}

	internal static void LogWarning(object message)
	{
		if (enabledWarning)
		{
			UnityEngine.Debug.LogWarning(message);
		}
	}

	internal static void LogWarning(object message, Object context)
	{
		if (enabledWarning)
		{
			UnityEngine.Debug.LogWarning(message, context);
		}
	}

	internal static void LogError(object message)
	{
		if (enabledError)
		{
			UnityEngine.Debug.LogError(message);
		}
	}

	internal static void LogError(object message, Object context)
	{
		if (enabledError)
		{
			UnityEngine.Debug.LogError(message, context);
		}
	}

	internal static void LogException(Exception exception)
	{
		if (enabledException)
		{
			UnityEngine.Debug.LogException(exception);
		}
	}

	internal static void LogException(Exception exception, Object context)
	{
		if (enabledException)
		{
			UnityEngine.Debug.LogException(exception, context);
		}
	}

	/// <summary>
	/// 表明失敗のログ（エラー扱い）
	/// </summary>
	internal static void LogAssertion(object message)
	{
		LogError(message);
	}

	internal static void DrawLine(Vector3 start, Vector3 end, Color color)
	{
		UnityEngine.Debug.DrawLine(start, end, color);
	}

	internal static void Break()
	{
		UnityEngine.Debug.Break();
	}

	//-------------------------------------------------------------------------
	// ゲーム独自
	//-------------------------------------------------------------------------

	/// <summary>通常ログ</summary>
	internal static void WriteLine(object message)
	{
		Log(message);
	}

	/// <summary>通常ログ</summary>
	internal static void DebugMessage(object message)
	{
		Log(message);
	}

	/// <summary>処理の通過ログ</summary>
	internal static void PrintA(object message)
	{
		Log(message);
	}

	/// <summary>処理の通過ログ</summary>
	internal static void W(object message)
	{
		Log(message);
	}

	/// <summary>UI のログ</summary>
	internal static void LogUI(object message)
	{
		Log(message);
	}

	/// <summary>詳細ログ</summary>
	internal static void LogVerbose(object message)
	{
		Log(message);
	}

	/// <summary>時刻付きのログ</summary>
	internal static void LogWithTimestamp(object message)
	{
		Log(DateTime.Now.ToString("HH:mm:ss.fff") + " " + message);
	}

	/// <summary>色付きのログ</summary>
	internal static void ColorLog(Color color, object message)
	{
		Color32 c = color;
		Log("<color=#" + c.r.ToString("x2") + c.g.ToString("x2") + c.b.ToString("x2") + ">" + message + "</color>");
	}

	/// <summary>エラーログ</summary>
	internal static void Error(object message)
	{
		LogError(message);
	}

	/// <summary>エラーログ</summary>
	internal static void PrintError(object message)
	{
		LogError(message);
	}

	/// <summary>エラーログ</summary>
	internal static void PrintErrorIfCNEnabled(object message)
	{
		LogError(message);
	}

	/// <summary>表明失敗（メッセージのみ）</summary>
	internal static void Assert(object message)
	{
		LogError("Assert: " + message);
	}

	/// <summary>表明失敗（メッセージのみ）</summary>
	internal static void assertError(object message)
	{
		LogError("Assert: " + message);
	}

	/// <summary>エラーログを出して一時停止する</summary>
	internal static void ErrorBreak(object message)
	{
		LogError(message);
		Break();
	}
}
