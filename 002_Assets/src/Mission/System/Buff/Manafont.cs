using UnityEngine;

/// <summary>
/// 魔力の泉（レイドジョブ）：準備速度を Intensity% 上げる
/// </summary>
internal class Manafont : Buff
{
}
