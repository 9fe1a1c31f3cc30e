using UnityEngine;

/// <summary>
/// ビッカビッカ能力4
/// </summary>
internal class AbilityEffect_5110881 : AbilityEffect_5100121
{
}
