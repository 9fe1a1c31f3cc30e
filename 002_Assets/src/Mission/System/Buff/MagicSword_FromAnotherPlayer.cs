using UnityEngine;

/// <summary>
/// 魔法剣（別プレイヤーから）：属性攻撃を Intensity% 上げる
/// </summary>
internal class MagicSword_FromAnotherPlayer : Buff
{
}
