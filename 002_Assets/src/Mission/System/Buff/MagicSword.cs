using UnityEngine;

/// <summary>
/// 魔法剣（レイドジョブ）：属性攻撃を Intensity% 上げる
/// </summary>
internal class MagicSword : Buff
{
}
