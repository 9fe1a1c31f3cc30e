using UnityEngine;

/// <summary>
/// 窒息：風属性の被ダメージが (100+Intensity)% になる
/// </summary>
internal class Choke : Debuff
{
}
