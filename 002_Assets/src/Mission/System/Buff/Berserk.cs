using UnityEngine;

/// <summary>
/// バーサク：攻撃力を Intensity% 上げる
/// </summary>
internal class Berserk : Buff
{
}
