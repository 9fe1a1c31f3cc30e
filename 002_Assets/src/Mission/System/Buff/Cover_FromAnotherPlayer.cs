using UnityEngine;

/// <summary>
/// かばう（別プレイヤーから）：Intensity
/// </summary>
internal class Cover_FromAnotherPlayer : Buff
{
}
