using UnityEngine;

/// <summary>
/// ビッカビッカ能力3
/// </summary>
internal class AbilityEffect_5110731 : AbilityEffect_5100121
{
}
