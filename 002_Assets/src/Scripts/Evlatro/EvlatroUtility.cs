// Written from its caller (EvlatroNpcLookAtPlayerInRange, which names Evlatro.Utility): the Evlatro module's
// name for the game's Utility helpers it uses.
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
