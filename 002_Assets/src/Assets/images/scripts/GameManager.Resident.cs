using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム開始時の常駐処理とネットワークの状態
/// </summary>
internal partial class GameManager
{
	/// <summary>ゲーム開始時に呼ぶ常駐処理</summary>
	internal sealed class ResidentSet
	{
		internal System.Action Delegate;

		internal ResidentSet(System.Action callback)
		{
			this.Delegate = callback;
		}
	}

	internal static List<ResidentSet> CallbackOnStartList { get; } = new List<ResidentSet>();

	internal static bool IsNetworkReach
	{
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}
}
