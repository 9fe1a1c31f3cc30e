using UnityEngine;

/// <summary>
/// Endark：通常攻撃に Intensity% の追加ダメージ
/// </summary>
internal class Endark : Buff_En
{
}
