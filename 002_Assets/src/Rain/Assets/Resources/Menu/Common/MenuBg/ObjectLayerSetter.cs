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
