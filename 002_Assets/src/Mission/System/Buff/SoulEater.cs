using UnityEngine;

/// <summary>
/// ソウルイーター：攻撃力を Intensity% 上げる
/// </summary>
internal class SoulEater : Buff
{
}
