using UnityEngine;

/// <summary>
/// 衝撃弱化：衝撃の被ダメージが (100+Intensity)% になる
/// </summary>
internal class Impulsion : Debuff
{
}
