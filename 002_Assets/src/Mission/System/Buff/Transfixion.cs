using UnityEngine;

/// <summary>
/// 貫通弱化：貫通の被ダメージが (100+Intensity)% になる
/// </summary>
internal class Transfixion : Debuff
{
}
