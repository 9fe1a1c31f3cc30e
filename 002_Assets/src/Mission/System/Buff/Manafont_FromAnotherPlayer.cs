using UnityEngine;

/// <summary>
/// 魔力の泉（別プレイヤーから）：準備速度を Intensity% 上げる
/// </summary>
internal class Manafont_FromAnotherPlayer : Buff
{
}
