using UnityEngine;

/// <summary>
/// ライフスティーラー：与ダメージの Intensity% を回復
/// </summary>
internal class LifeStealer : Buff
{
}
