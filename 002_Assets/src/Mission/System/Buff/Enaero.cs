using UnityEngine;

/// <summary>
/// Enaero：通常攻撃に Intensity% の追加ダメージ
/// </summary>
internal class Enaero : Buff_En
{
}
