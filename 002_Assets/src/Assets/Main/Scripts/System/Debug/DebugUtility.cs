using UnityEngine;

/// <summary>
/// デバッグ補助
/// </summary>
internal static class DebugUtility
{
	/// <summary>
	/// ログ設定に関わらず必ず出すログ
	/// </summary>
	internal static void ForceLog(object message)
	{
		UnityEngine.Debug.Log(message);
	}

	/// <summary>
	/// 表明（偽ならエラーログ）
	/// </summary>
	internal static void Assert(bool condition)
	{
		if (!condition)
		{
			global::Debug.LogError("Assertion failed");
		}
	}
}
