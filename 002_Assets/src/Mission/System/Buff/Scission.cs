using UnityEngine;

/// <summary>
/// 切断弱化：切断の被ダメージが (100+Intensity)% になる
/// </summary>
internal class Scission : Debuff
{
}
