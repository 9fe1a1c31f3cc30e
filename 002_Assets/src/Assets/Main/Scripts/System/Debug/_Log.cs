/// <summary>
/// 追跡用の短いログ（色分け）
/// </summary>
internal static class _Log
{
	/// <summary>白</summary>
	internal static void W(object message)
	{
		global::Debug.Log(message);
	}

	/// <summary>黄</summary>
	internal static void Y(object message)
	{
		global::Debug.Log("<color=yellow>" + message + "</color>");
	}

	/// <summary>赤</summary>
	internal static void R(object message)
	{
		global::Debug.Log("<color=red>" + message + "</color>");
	}

	/// <summary>青</summary>
	internal static void B(object message)
	{
		global::Debug.Log("<color=blue>" + message + "</color>");
	}

	/// <summary>警告</summary>
	internal static void _Warning(object message)
	{
		global::Debug.LogWarning(message);
	}

	/// <summary>パラメータ表示</summary>
	internal static void _PP(object message)
	{
		global::Debug.Log(message);
	}

	/// <summary>デバッグ表示</summary>
	internal static void Debug(object message)
	{
		global::Debug.Log(message);
	}
}
