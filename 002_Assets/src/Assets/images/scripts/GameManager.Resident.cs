using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameManager の残り (missing from the first commit, written from its caller AdventureManager): the calls kept for
/// when the game starts (run once and cleared by the adventure when its main event ends) and whether the device
/// reaches the network (the adventure then loads the "_mp" variant of its content).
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
