using UnityEngine;

// ULTIMA
internal class AbilityEffect_1002 : AbilityEffect_1001
{
}
