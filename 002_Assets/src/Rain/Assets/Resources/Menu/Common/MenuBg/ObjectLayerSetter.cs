// Game class ObjectLayerSetter (missing from the first commit), written from its callers: the root object of the
// item synth demo background, under which the map and the particles are put so that they take its layer.
using UnityEngine;

internal class ObjectLayerSetter : MonoBehaviour
{
	private void LateUpdate()
	{
		SetLayer(transform, gameObject.layer);
	}

	private static void SetLayer(Transform parent, int layer)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			child.gameObject.layer = layer;
			SetLayer(child, layer);
		}
	}
}
