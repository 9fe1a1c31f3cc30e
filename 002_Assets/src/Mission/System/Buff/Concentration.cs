using UnityEngine;

/// <summary>
/// 集中：集中スタンスの間付く。ForceEndRequest（強制的に不調）で集中が切れる
/// </summary>
internal class Concentration : Buff
{
	/// <summary>
	/// 集中が効いているか（終了要求が出ていない）
	/// </summary>
	internal bool IsEnableConcentration()
	{
		return IsEnable && !forceEndRequested;
	}
}
