using UnityEngine;

namespace Evlatro
{
	internal static class Utility
	{
		internal static GameObject SearchGameObjectInChildren(GameObject parent, string name)
		{
			return global::Utility.SearchGameObjectInChildren(parent, name);
		}

		internal static T Instantiate<T>(GameObject parent, GameObject source) where T : Component
		{
			return global::Utility.Instantiate<T>(parent, source);
		}
	}
}
