using UnityEngine;

/// <summary>
/// Enspear：通常攻撃に Intensity% の追加ダメージ
/// </summary>
internal class Enspear : Buff_En
{
}
