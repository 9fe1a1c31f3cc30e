using UnityEngine;

/// <summary>
/// ブリンク：回避を Intensity% 上げる
/// </summary>
internal class Blink : Buff
{
}
