/*
 * Binds the generic value tween to Rect as a concrete, non-generic type.
 */
using UnityEngine;

[System.Serializable]
public sealed class iTweenSettingValueRect : iTweenSettingValue<Rect>
{
}
