using UnityEngine;

/// <summary>
/// ディア：光属性の被ダメージが (100+Intensity)% になる
/// </summary>
internal class Dia : Debuff
{
}
