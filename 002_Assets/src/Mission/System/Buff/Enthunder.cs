using UnityEngine;

/// <summary>
/// Enthunder：通常攻撃に Intensity% の追加ダメージ
/// </summary>
internal class Enthunder : Buff_En
{
}
