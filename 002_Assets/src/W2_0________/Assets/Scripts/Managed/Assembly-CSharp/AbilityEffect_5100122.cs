using UnityEngine;

/// <summary>
/// 爆弾の自決アビリティ(火小　遅)
/// </summary>
internal class AbilityEffect_5100122 : AbilityEffect_5100121
{
}
