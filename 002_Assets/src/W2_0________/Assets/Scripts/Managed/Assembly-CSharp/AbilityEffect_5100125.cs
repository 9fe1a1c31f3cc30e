using UnityEngine;

/// <summary>
/// 爆弾の自決アビリティ(火中　早)
/// </summary>
internal class AbilityEffect_5100125 : AbilityEffect_5100121
{
}
