using System.Collections;
using UnityEngine;

/// <summary>
/// 実時間（Time.timeScale に左右されない）で待つ.
/// </summary>
internal static class GetRealTime
{
	internal static IEnumerator WaitForSecondsByRealTime(float time)
	{
		float end = Time.realtimeSinceStartup + time;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
	}
}

