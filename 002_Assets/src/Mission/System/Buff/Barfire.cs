using UnityEngine;

/// <summary>
/// バファイ：炎耐性を Intensity 上げる
/// </summary>
internal class Barfire : Buff
{
}
