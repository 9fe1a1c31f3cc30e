using UnityEngine;

/// <summary>
/// バサンダ：雷耐性を Intensity 上げる
/// </summary>
internal class Barthunder : Buff
{
}
