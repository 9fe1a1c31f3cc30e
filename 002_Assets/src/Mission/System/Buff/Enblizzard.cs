using UnityEngine;

/// <summary>
/// Enblizzard：通常攻撃に Intensity% の追加ダメージ
/// </summary>
internal class Enblizzard : Buff_En
{
}
