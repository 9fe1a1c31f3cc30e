/*
 * Binds the generic value tween to Vector3 as a concrete, non-generic type.
 */
using UnityEngine;

[System.Serializable]
public sealed class iTweenSettingValueVector3 : iTweenSettingValue<Vector3>
{
}
