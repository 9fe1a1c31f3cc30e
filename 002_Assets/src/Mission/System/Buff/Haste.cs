using UnityEngine;

/// <summary>
/// ヘイスト：移動・攻撃・準備速度が (100+Intensity)% になる（CombatAttributes.GetHasteSpeed、AbilityController.GetPreparingSpeed）
/// </summary>
internal class Haste : Buff
{
}
