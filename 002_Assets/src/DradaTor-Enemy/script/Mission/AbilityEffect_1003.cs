using UnityEngine;

// ULTIMA
internal class AbilityEffect_1003 : AbilityEffect_1001
{
}
