using UnityEngine;

/// <summary>
/// 爆弾の自決アビリティ(火中　遅)
/// </summary>
internal class AbilityEffect_5100123 : AbilityEffect_5100121
{
}
