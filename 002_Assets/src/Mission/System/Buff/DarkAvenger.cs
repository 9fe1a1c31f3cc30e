using UnityEngine;

/// <summary>
/// 暗黒：攻撃間隔を Intensity% 縮める（CombatAttributes.GetAttackDelay）
/// </summary>
internal class DarkAvenger : Buff
{
}
