using UnityEngine;

/// <summary>
/// リミットブレイク・ベネディクション：Intensity
/// </summary>
internal class Benediction : Buff
{
}
