using UnityEngine;

/// <summary>
/// バーサーカー（別プレイヤーから）：Intensity
/// </summary>
internal class Berserker_FromAnotherPlayer : Buff
{
}
