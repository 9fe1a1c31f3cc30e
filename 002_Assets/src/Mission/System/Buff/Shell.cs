using UnityEngine;

/// <summary>
/// シェル：魔法防御を Intensity% 上げる
/// </summary>
internal class Shell : Buff
{
}
