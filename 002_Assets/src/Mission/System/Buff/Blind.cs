using UnityEngine;

/// <summary>
/// 暗闇：命中を Intensity% 下げる
/// </summary>
internal class Blind : Debuff
{
}
