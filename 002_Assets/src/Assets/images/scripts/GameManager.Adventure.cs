using System.Collections.Generic;

/// GameManager's members that AdventureManager calls: the network-play flag and the callbacks run when the game (re)starts.
internal sealed partial class GameManager
{
	/// 通信(マルチ)中か: アドベンチャーを "_mp" の版で開き、終わったら今のコンテンツへ戻す.
	internal static bool IsNetworkReach { get; set; }

	/// 再開時に呼ぶコールバック.
	internal static readonly List<ResidentSet> CallbackOnStartList = new List<ResidentSet>();

	internal sealed class ResidentSet
	{
		internal System.Action Delegate;
	}
}
