using UnityEngine;

/// <summary>
/// Enlight：通常攻撃に Intensity% の追加ダメージ
/// </summary>
internal class Enlight : Buff_En
{
}
