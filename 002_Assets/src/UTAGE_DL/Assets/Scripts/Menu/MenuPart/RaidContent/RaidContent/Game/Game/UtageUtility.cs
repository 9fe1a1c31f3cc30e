using UnityEngine;

internal static class UtageUtility
{
	internal static class Logger
	{
		/// <summary>開発用の経過ログ</summary>
		internal static void VisibleDebugLog(string message)
		{
			Debug.Log(message);
		}

		/// <summary>開発用の警告ログ</summary>
		internal static void WarningDebugLog(string message)
		{
			Debug.LogWarning(message);
		}
	}
}
