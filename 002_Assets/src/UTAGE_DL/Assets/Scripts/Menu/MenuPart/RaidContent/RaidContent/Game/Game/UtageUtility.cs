// UtageUtility (missing from the first commit, written from its callers RaidContentSubAward / RaidContentSubChat):
// only its Logger is used, which writes to the Unity log.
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
