using UnityEngine;

/// <summary>
/// ディバインヒーリング：次の回復アビリティで終わる（ForceEndRequest）
/// </summary>
internal class DivineHealing : Buff
{
}
