using UnityEngine;

/// <summary>
/// ビッカビッカ能力3
/// </summary>
internal class AbilityEffect_5110732 : AbilityEffect_5100121
{
}
