using UnityEngine;

/// <summary>
/// スロウ：速度が (100-Intensity)% になる（最低0.1倍）
/// </summary>
internal class Slow : Debuff
{
}
