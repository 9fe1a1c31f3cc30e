/// <summary>
/// 「いいね」が押せるかの判定結果 (MenuUtility.LikeEnableCheck の戻り値)
/// 0 以上なら押せる。-1 は1日の上限、その他の負の値はインターバル中など
/// </summary>
internal enum LikeEnableStatus
{
	Error = -3,
	IntervalTimeout = -2,
	DayTimeout = -1,
	Working = 0,
}

internal static partial class MenuUtility
{
	/// <summary>
	/// LikeEnableCheck の戻り値 (int) と比べる定数
	/// </summary>
	internal static class LIKE_ENABLE_RESULT
	{
		internal const int ENABLE = (int)LikeEnableStatus.Working;
	}
}
