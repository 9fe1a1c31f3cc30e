using UnityEngine;

/// <summary>
/// 連続攻撃：Intensity の確率で追加攻撃
/// </summary>
internal class AttackCombo : Buff
{
}
