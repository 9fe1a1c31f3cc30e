using UnityEngine;

/// <summary>
/// 爆弾の自決アビリティ(火小　早)
/// </summary>
internal class AbilityEffect_5100124 : AbilityEffect_5100121
{
}
