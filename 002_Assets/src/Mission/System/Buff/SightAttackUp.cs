using UnityEngine;

/// <summary>
/// サイト攻撃アップ：ブレイクサイト攻撃を Intensity% 上げる
/// </summary>
internal class SightAttackUp : Buff
{
}
