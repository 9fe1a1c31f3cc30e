using UnityEngine;

/// <summary>
/// エフェクト無しのガード：防御を (100+Intensity)% にする
/// </summary>
internal class GuardNoEffect : Buff
{
}
