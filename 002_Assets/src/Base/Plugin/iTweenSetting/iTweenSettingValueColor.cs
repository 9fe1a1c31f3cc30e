/*
 * Binds the generic value tween to Color as a concrete, non-generic type.
 */
using UnityEngine;

[System.Serializable]
public sealed class iTweenSettingValueColor : iTweenSettingValue<Color>
{
}
