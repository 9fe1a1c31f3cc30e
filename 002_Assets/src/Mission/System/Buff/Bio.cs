using UnityEngine;

/// <summary>
/// バイオ：闇属性の被ダメージが (100+Intensity)% になる
/// </summary>
internal class Bio : Debuff
{
}
