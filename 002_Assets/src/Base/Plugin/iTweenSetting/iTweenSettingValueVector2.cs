/*
 * Binds the generic value tween to Vector2 as a concrete, non-generic type.
 */
using UnityEngine;

[System.Serializable]
public sealed class iTweenSettingValueVector2 : iTweenSettingValue<Vector2>
{

}
