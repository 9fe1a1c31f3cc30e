using UnityEngine;

/// <summary>
/// 完全回避：効果中は攻撃が当たらない。終了は ForceEndRequest
/// </summary>
internal class PerfectDodge : Buff
{
}
