// Game helper (missing from the first commit), written from its callers: the award detail dialog places and
// scales its objects with gameObject.SetLocalPositionX/XY and SetLocalScaleXY, MenuUtility's helpers called as
// extension methods.
using UnityEngine;

internal static class GameObjectLocalTransformExtensions
{
	internal static void SetLocalPositionX(this GameObject obj, float x)
	{
		MenuUtility.SetLocalPositionX(obj, x);
	}

	internal static void SetLocalPositionXY(this GameObject obj, float x, float y)
	{
		MenuUtility.SetLocalPositionXY(obj, x, y);
	}

	internal static void SetLocalScaleXY(this GameObject obj, float x, float y)
	{
		MenuUtility.SetLocalScaleXY(obj, x, y);
	}
}
