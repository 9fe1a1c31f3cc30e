using UnityEngine;

/// <summary>
/// サボテンダー能力1
/// </summary>
internal class AbilityEffect_5102011 : AbilityEffect_5102010
{
}
