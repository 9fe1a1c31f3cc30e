using UnityEngine;

/// <summary>
/// Ensword：通常攻撃に Intensity% の追加ダメージ
/// </summary>
internal class Ensword : Buff_En
{
}
