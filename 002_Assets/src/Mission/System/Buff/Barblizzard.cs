using UnityEngine;

/// <summary>
/// バブリザ：氷耐性を Intensity 上げる
/// </summary>
internal class Barblizzard : Buff
{
}
