using UnityEngine;

/// <summary>
/// 炎上：炎属性の被ダメージが (100+Intensity)% になる
/// </summary>
internal class Burn : Debuff
{
}
