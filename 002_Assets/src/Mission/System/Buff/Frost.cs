using UnityEngine;

/// <summary>
/// 凍傷：氷属性の被ダメージが (100+Intensity)% になる
/// </summary>
internal class Frost : Debuff
{
}
