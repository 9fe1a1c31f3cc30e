using UnityEngine;

/// <summary>
/// ドレイン：与ダメージの Intensity% を回復（Damage.MeleeHealDrain）
/// </summary>
internal class Drain : Buff
{
}
