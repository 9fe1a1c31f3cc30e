using UnityEngine;

/// <summary>
/// Enfire：通常攻撃に Intensity% の追加ダメージ
/// </summary>
internal class Enfire : Buff_En
{
}
