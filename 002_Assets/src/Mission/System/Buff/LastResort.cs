using UnityEngine;

/// <summary>
/// ラストリゾート：攻撃力を Intensity% 上げる
/// </summary>
internal class LastResort : Buff
{
}
