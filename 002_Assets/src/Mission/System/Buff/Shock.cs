using UnityEngine;

/// <summary>
/// 感電：雷属性の被ダメージが (100+Intensity)% になる
/// </summary>
internal class Shock : Debuff
{
}
