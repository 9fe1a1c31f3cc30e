/*
 * Binds the generic value tween to float as a concrete, non-generic type.
 */
using UnityEngine;

[System.Serializable]
public sealed class iTweenSettingValueFloat : iTweenSettingValue<float>
{
}
