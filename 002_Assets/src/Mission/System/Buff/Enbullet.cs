using UnityEngine;

/// <summary>
/// Enbullet：通常攻撃に Intensity% の追加ダメージ
/// </summary>
internal class Enbullet : Buff_En
{
}
