// GameObject.SetLocalPositionXYZ (missing from the first commit): the ranking screens call MenuUtility's
// SetLocalPositionXYZ(obj, x, y, z) as an extension of the GameObject.
using UnityEngine;

internal static class GameObjectPositionExtensions
{
	internal static void SetLocalPositionXYZ(this GameObject obj, float x, float y, float z)
	{
		MenuUtility.SetLocalPositionXYZ(obj, x, y, z);
	}
}
