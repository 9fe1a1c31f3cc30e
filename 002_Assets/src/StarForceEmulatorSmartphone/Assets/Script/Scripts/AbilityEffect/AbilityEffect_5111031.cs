using UnityEngine;

/// <summary>
/// アシッピ能力5
/// </summary>
internal class AbilityEffect_5111031 : AbilityEffect_5100121
{
}
