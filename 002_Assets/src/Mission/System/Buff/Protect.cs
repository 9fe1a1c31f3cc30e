using UnityEngine;

/// <summary>
/// プロテス：物理防御を Intensity% 上げる
/// </summary>
internal class Protect : Buff
{
}
